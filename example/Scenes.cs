// The host's part: the game's four scenes, built in code with the objects, names, tags, layers and
// inspector values that the scripts in src/ look for. Sprites are blank: there is no art.
using UnityEngine;

/// <summary>
/// Registers a builder for each scene name and holds the builders themselves; a builder makes every
/// object of its scene from nothing when the engine loads that name, so each load starts fresh.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Firework prefabs and their children sit on this layer, and the game input's raycast mask
	/// includes it.
	/// </summary>
	public const int FireworkLayer = 8;
	/// <summary>
	/// Each button moves to this layer, and both input scripts see the GUI through the mask 1
	/// &lt;&lt; 5, which is 32.
	/// </summary>
	const int UiLayer = 5;

	/// <summary>
	/// Must run before any of these names is loaded; Host calls it after Engine.Reset and before
	/// loading sceneIntro.
	/// </summary>
	public static void Register()
	{
		Engine.AddLayer(FireworkLayer, "firework");
		Engine.RegisterScene("sceneIntro", BuildIntro);
		Engine.RegisterScene("sceneMenu", BuildMenu);
		Engine.RegisterScene("sceneLoading", BuildLoading);
		Engine.RegisterScene("sceneGame", BuildGame);
	}

	#region Helpers

	/// <summary>
	/// A child takes its parent's layer only at creation, so a later change to the parent's layer
	/// does not reach it. The position is local and set after parenting, with z always 0:
	/// piece_place_1 at (-5, -3) under graphics_build at (-50, 0) lands at world (-55, -3).
	/// </summary>
	static GameObject Obj(string name, float x, float y, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static tk2dSprite Sprite(GameObject go, string spriteName)
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(spriteName);
		return sprite;
	}

	/// <summary>
	/// With no sprite name given, the sprite is named after the object.
	/// </summary>
	static GameObject SpriteObj(string name, float x, float y, GameObject parent = null, string spriteName = null)
	{
		GameObject go = Obj(name, x, y, parent);
		Sprite(go, spriteName ?? name);
		return go;
	}

	/// <summary>
	/// The collider is solid unless trigger is set.
	/// </summary>
	static CircleCollider2D Collider(GameObject go, float radius, bool trigger = false)
	{
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// The layer is set after Obj, so a button is on UiLayer whatever its parent's layer is. The
	/// sprite carries the button's own name.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent = null, float radius = 0.8f)
	{
		GameObject go = SpriteObj(name, x, y, parent);
		go.tag = "gui";
		go.layer = UiLayer;
		Collider(go, radius);
		return go;
	}

	/// <summary>
	/// z is -10, so the camera sits in front of the scene's objects, which all have z 0. Only a
	/// main camera gets the MainCamera tag.
	/// </summary>
	static GameObject Cam(string name, float x, float y, bool main = false)
	{
		GameObject go = Obj(name, x, y);
		go.transform.localPosition = new Vector3(x, y, -10);
		go.AddComponent<Camera>().orthographicSize = 5;
		if (main)
		{
			go.tag = "MainCamera";
		}
		return go;
	}

	/// <summary>
	/// The camera's fade overlay, drawn on top of everything.
	/// </summary>
	static cameraAnimator Fader(GameObject cam, sceneController sceneControl)
	{
		// As a child of the camera, the overlay moves with it and takes the camera's layer.
		GameObject overlay = SpriteObj("overlay", 0, 0, cam);
		overlay.AddComponent<customSortingLayer>().set("GUI", 100);
		cameraAnimator anim = cam.AddComponent<cameraAnimator>();
		anim.overlayObject = overlay;
		anim.sceneControlScript = sceneControl;
		return anim;
	}

	/// <summary>
	/// Every cloud shares the sprite "cloud"; only the object names differ.
	/// </summary>
	static void Cloud(string name, float x, float y, GameObject parent = null)
	{
		SpriteObj(name, x, y, parent, "cloud").AddComponent<cloudObject>();
	}

	/// <summary>
	/// Each clip runs at 12 fps. Only the frame at eventFrame carries eventInfo, so the defaults
	/// leave every frame's event empty. Clip("ouch", 6, true, "ouch", 1) gives six frames, and only
	/// frame 1 carries "ouch".
	/// </summary>
	static tk2dSpriteAnimationClip Clip(string name, int frames, bool once, string eventInfo = "", int eventFrame = 0)
	{
		var clip = new tk2dSpriteAnimationClip { name = name, fps = 12, frames = new tk2dSpriteAnimationFrame[frames] };
		clip.wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
		for (int i = 0; i < frames; i++)
		{
			clip.frames[i] = new tk2dSpriteAnimationFrame { eventInfo = i == eventFrame ? eventInfo : "" };
		}
		return clip;
	}

	/// <summary>
	/// The result keeps the order of the objects; an object without T gives a null entry.
	/// </summary>
	static T[] Components<T>(GameObject[] objects) where T : Component => System.Array.ConvertAll(objects, o => o.GetComponent<T>());

	#endregion

	static void BuildIntro()
	{
		Cam("Main Camera", 0, 0, true);
		GameObject intro = Obj("intro", 0, 0);
		intro.AddComponent<introScript>();
		intro.AddComponent<autoRunTest>();
	}

	static void BuildLoading()
	{
		Cam("Main Camera", 0, 0, true);
		GameObject animated = SpriteObj("loading_animation", 0, 0);
		animated.AddComponent<fbxEvents>();
		// The sparkles are a child of the animation one unit above it, and animEvents reaches them
		// through particleObjects.
		GameObject sparkles = Obj("sparkles", 0, 1, animated);
		sparkles.AddComponent<ParticleSystem>();
		animated.AddComponent<animEvents>().particleObjects = new[] { sparkles };
		Obj("loading", 0, 0).AddComponent<loadingController>().animatedObject = animated;
	}

	static void BuildMenu()
	{
		// These objects carry no sprite or collider; they only host the menu's scripts.
		GameObject settings = Obj("appSettings", 0, 0);
		appSettings app = settings.AddComponent<appSettings>();
		app.thisAppCustomUrl = "fireworks";
		app.thisAppVersion = "1.0";
		settings.AddComponent<briteVioAppController>();
		Obj("soundManager", 0, 0).AddComponent<soundManager>();
		Obj("appAnalytics", 0, 0).AddComponent<appAnalytics>();
		Obj("InternetReachabilityVerifier", 0, 0).AddComponent<InternetReachabilityVerifier>();
		Obj("menuController", 0, 0).AddComponent<menuController>();

		GameObject cam = Cam("Main Camera", 0, 0, true);
		GameObject title = SpriteObj("title", 0, 3, null, "title_en");
		title.AddComponent<logoChange>();
		// The play button gets a larger touch circle than the default 0.8.
		GameObject play = Button("play", 0, -0.5f, null, 1.2f);
		play.AddComponent<Animation>();
		GameObject moreApps = Button("moreApps", -5, -3.5f);
		GameObject forParents = Button("forParents", 5, -3.5f);
		// Host.ScreenPoint only finds active objects, so these two can't be tapped until something
		// activates them; crossPromo holds both.
		moreApps.SetActive(false);
		forParents.SetActive(false);
		GameObject fanclub = Button("fanclub", 0, -3.8f);
		fanclub.AddComponent<hideFromDesktop>();
		Cloud("cloud_1", -8, 3.5f);
		Cloud("cloud_2", 6, 4);

		GameObject gate = Obj("parentGate", 0, 0);
		parentGate pg = gate.AddComponent<parentGate>();
		// All parts of the gate lie on its origin except the header, three units up.
		pg.backObj = SpriteObj("pg_back", 0, 0, gate);
		pg.headerObj = SpriteObj("pg_header", 0, 3, gate);
		pg.leftObj = SpriteObj("pg_left", 0, 0, gate);
		pg.rightObj = SpriteObj("pg_right", 0, 0, gate);
		pg.overlayObj = SpriteObj("pg_overlay", 0, 0, gate);

		crossPromo promo = Obj("crossPromo", 0, 0).AddComponent<crossPromo>();
		promo.buttonMoreApps = moreApps;
		promo.buttonForParents = forParents;
		promo.objectsHideWhenUrlOpen = new[] { title, play, fanclub };

		sceneController sceneControl = Obj("sceneController", 0, 0).AddComponent<sceneController>();
		sceneControl.cameraScene = cam;
		Fader(cam, sceneControl);

		inputMenu input = Obj("input", 0, 0).AddComponent<inputMenu>();
		input.transformPlay = play.transform;
		// With only UiLayer in the mask, the menu input can hit buttons but not the title or the
		// clouds.
		input.layerMask = 1 << UiLayer;
		input.crossPromoScript = promo;
		input.sceneControl = sceneControl;
	}

	#region Game

	/// <summary>
	/// The areas lie 50 to 100 units apart, and each camera sits at its own area's x and y.
	/// </summary>
	static readonly Vector3 BuildArea = new Vector3(-50, 0, 0);
	static readonly Vector3 DisplayArea = new Vector3(50, 0, 0);
	static readonly Vector3 GuiArea = new Vector3(0, 100, 0);

	static void BuildGame()
	{
		Obj("colourManager", 0, 0).AddComponent<colourManager>();

		// cameras: each area far from the others, seen by its own camera
		GameObject camSetup = Cam("camera_setup", 0, 0);
		// camera_setup stays at the origin, where graphics_setup lies.
		GameObject camBuild = Cam("camera_build", BuildArea.x, BuildArea.y);
		GameObject camDisplay = Cam("camera_display", DisplayArea.x, DisplayArea.y);
		GameObject camGui = Cam("camera_gui", GuiArea.x, GuiArea.y);

		// setup area: the board with five spawn points, each with its delete touchable
		GameObject graphicsSetup = Obj("graphics_setup", 0, 0);
		SpriteObj("background_setup", 0, 0, graphicsSetup);
		Cloud("cloud_1", -6, 4, graphicsSetup);
		Cloud("cloud_2", 5, 3.5f, graphicsSetup);
		var spawns = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// Spawns fall at x -4, -2, 0, 2 and 4 with y -1. The touch circles have radius 0.9, so
			// neighbours two units apart don't overlap (0.9 + 0.9 = 1.8).
			GameObject spawn = Obj("spawn_" + (i + 1), -4 + 2 * i, -1, graphicsSetup);
			spawns[i] = spawn.transform;
			GameObject touch = Obj("button_startdelete_" + (i + 1), 0, 0, spawn);
			touch.tag = "touchable";
			Collider(touch, 0.9f);
		}

		// build area
		GameObject graphicsBuild = Obj("graphics_build", BuildArea.x, BuildArea.y);
		SpriteObj("background_build", 0, 0, graphicsBuild);
		// Both colour pieces carry number 0; the patterns carry 0 to 3, so their graphics are
		// pattern_1 to pattern_4.
		GameObject[] colours = { Piece("colour_1", draggableShape.shapeType.Colour, 0), Piece("colour_2", draggableShape.shapeType.Colour, 0) };
		var patterns = new GameObject[4];
		for (int i = 0; i < patterns.Length; i++)
		{
			patterns[i] = Piece("pattern_" + (i + 1), draggableShape.shapeType.Pattern, i);
		}
		// The cap gets draggableHat besides the usual piece scripts and starts inactive.
		GameObject cap = Piece("cap_1", draggableShape.shapeType.Cap, 0);
		cap.AddComponent<draggableHat>();
		cap.SetActive(false);
		var piecePlaces = new Transform[4];
		float[] placesX = { -5, -3, 3, 5 };
		for (int i = 0; i < piecePlaces.Length; i++)
		{
			piecePlaces[i] = Obj("piece_place_" + (i + 1), placesX[i], -3, graphicsBuild).transform;
		}
		// The hand has no parent, so these are world coordinates: it sits 20 units above the build
		// area's centre.
		GameObject hand = SpriteObj("hand", BuildArea.x, 20);
		GameObject guide = Obj("guide", BuildArea.x + 3, 2);
		guide.AddComponent<hideMeOnStart>();
		tk2dSprite tail = SpriteObj("tail", 0, 0, guide).GetComponent<tk2dSprite>();
		tk2dSprite explosion = SpriteObj("explosion", 0, 1, guide).GetComponent<tk2dSprite>();

		// display area: the night sky and five launch points
		GameObject graphicsDisplay = Obj("graphics_display", DisplayArea.x, DisplayArea.y);
		GameObject stars = Obj("stars", 0, 0, graphicsDisplay);
		// The twelve stars all start at the stars object's origin with the shared sprite "star".
		for (int i = 0; i < 12; i++)
		{
			SpriteObj("star_" + (i + 1), 0, 0, stars, "star").AddComponent<starObject>();
		}
		var launchPoints = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Launch points are relative to graphics_display: launch_1 is at world (46, -3) and
			// launch_5 at (54, -3).
			launchPoints[i] = Obj("launch_" + (i + 1), -4 + 2 * i, -3, graphicsDisplay);
		}

		// prefabs: inactive objects that nothing shows
		var fireworks = new Transform[6];
		var particles = new Transform[6];
		// Index k - 1 holds firework k and its particles, so both arrays line up from 0 to 5.
		for (int k = 1; k <= 6; k++)
		{
			fireworks[k - 1] = Firework(k).transform;
			particles[k - 1] = Particles(k).transform;
		}

		// GUI, seen by its own camera
		GameObject gui = Obj("gui", GuiArea.x, GuiArea.y);
		// This must come before the children are made: buttons_storage, buttons_choices and
		// buttons_add inherit UiLayer from it through Obj.
		gui.layer = UiLayer;
		GameObject buttonHome = Button("button_home", -5.5f, 4, gui);
		GameObject buttonBack = Button("button_back", -3.5f, 4, gui);
		GameObject buttonBack2 = Button("button_back2", -1.5f, 4, gui);
		GameObject buttonTick = Button("button_tick", 5.5f, 4, gui);
		GameObject buttonDisplay = Button("button_display", 5.5f, -4, gui);
		GameObject storage = Obj("buttons_storage", 0, 0, gui);
		GameObject choices = Obj("buttons_choices", 0, 0, gui);
		GameObject adds = Obj("buttons_add", 0, 0, gui);
		var stores = new GameObject[5];
		var addButtons = new GameObject[5];
		var deletes = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			stores[i] = Button("button_store_" + (i + 1), -4 + 2 * i, -3.5f, storage);
			// The plus sprite is made after the store button, so it inherits UiLayer.
			SpriteObj("plus", 0, 0, stores[i]);
			stores[i].AddComponent<buttonStore>();
			addButtons[i] = Button("button_add_" + (i + 1), -4 + 2 * i, -3, adds);
			// Delete buttons hang straight under gui, not under one of the group objects, at y 2
			// above the store row.
			deletes[i] = Button("button_delete_" + (i + 1), -4 + 2 * i, 2, gui);
		}
		for (int i = 0; i < 6; i++)
		{
			// The six choice buttons are reached only through their parent buttons_choices, at x
			// -5 to 5.
			Button("button_choice_" + (i + 1), -5 + 2 * i, -4, choices);
		}

		sceneController sceneControl = Obj("sceneController", 0, 0).AddComponent<sceneController>();
		sceneControl.cameraScene = camGui;
		// In this scene the fade overlay and sceneController work through the GUI camera.
		cameraAnimator camAnim = Fader(camGui, sceneControl);

		buildController build = Obj("buildController", 0, 0).AddComponent<buildController>();
		build.fireworkPrefabs = fireworks;
		build.buttonAdd = addButtons;
		build.buttonTick = buttonTick;
		// Every store button has a buttonStore, so this array has no null entries.
		build.buttonStorage = Components<buttonStore>(stores);
		build.objectsColour = colours;
		build.objectsPattern = patterns;
		build.objectsCap = new[] { cap };
		build.transformObjectSpawnPos = piecePlaces;
		build.guideObject = guide;
		build.spriteGuideTail = tail;
		build.spriteGuideExplosion = explosion;
		build.handTransform = hand.transform;

		setupController setup = Obj("setupController", 0, 0).AddComponent<setupController>();
		setup.spawnLocations = spawns;
		setup.buttonDisplay = buttonDisplay;
		setup.buttonDelete = deletes;

		displayController display = Obj("displayController", 0, 0).AddComponent<displayController>();
		// The display controller gets the same store buttons that the build controller holds as
		// storage.
		display.launchButtonsObj = stores;
		display.spawnposObject = launchPoints;
		display.particlePrefabTransform = particles;

		GameObject inputObj = Obj("input", 0, 0);
		inputGame input = inputObj.AddComponent<inputGame>();
		// Layer 0 plus the firework layer gives 1 + 256 = 257, so a raycast can hit the setup
		// touchables and firework colliders but not the GUI.
		input.layerMask = (1 << 0) | (1 << FireworkLayer);
		input.layerMaskGui = 1 << UiLayer;
		// Game touches are read through the setup camera, GUI touches through the GUI camera.
		input.cameraGame = camSetup.GetComponent<Camera>();
		input.cameraGui = camGui.GetComponent<Camera>();
		inputGameProcess process = inputObj.AddComponent<inputGameProcess>();
		inputSetup inSetup = inputObj.AddComponent<inputSetup>();
		inputBuild inBuild = inputObj.AddComponent<inputBuild>();
		inputDisplay inDisplay = inputObj.AddComponent<inputDisplay>();

		GameObject sunObj = SpriteObj("sun", 0, -6);
		// The sun is drawn on the background sorting layer at order 1.
		sunObj.AddComponent<customSortingLayer>().set("background", 1);
		sunObject sun = sunObj.AddComponent<sunObject>();
		sun.inputScript = input;
		sun.camAnimScript = camAnim;

		// created last, so that its Start runs after the Starts it relies on
		gameController game = Obj("gameController", 0, 0).AddComponent<gameController>();
		game.buttonHome = buttonHome;
		game.buttonBack = buttonBack;
		game.buttonBackSmall = buttonBack2;
		game.buttonTick = buttonTick;
		game.buttonDisplay = buttonDisplay;
		game.buttonsStorage = storage;
		game.buttonsChoices = choices;
		game.buttonsAdd = adds;
		game.cameraSetup = camSetup;
		game.cameraBuild = camBuild;
		game.cameraDisplay = camDisplay;
		game.graphicsBuild = graphicsBuild;
		game.graphicsSetup = graphicsSetup;
		game.graphicsDisplay = graphicsDisplay;
		game.inputScript = input;
		game.setupScript = setup;
		game.displayScript = display;
		game.sunScript = sun;
		game.camAnimator = camAnim;

		// These links need the controllers above, so they are set once every object exists.
		process.gameControl = game;
		process.displayControl = display;
		process.sceneControl = sceneControl;
		process.inputBuildScript = inBuild;
		process.inputDisplayScript = inDisplay;
		process.inputSetupScript = inSetup;
		inSetup.gameControl = game;
		inSetup.setupControl = setup;
		inBuild.gameControl = game;
		inDisplay.gameControl = game;
		inDisplay.displayControl = display;
	}

	/// <summary>
	/// A colour, pattern or cap piece of the build area, with a large touch circle and a small body.
	/// </summary>
	static GameObject Piece(string name, draggableShape.shapeType type, int number)
	{
		// Every piece starts at world (-50, -3). Zero gravity keeps the rigidbody from falling,
		// and the two circles on one object give a 1.2 touch area and a 0.3 body.
		GameObject go = Obj(name, BuildArea.x, BuildArea.y - 3);
		go.tag = "draggableObject";
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		Collider(go, 1.2f);
		Collider(go, 0.3f);
		SpriteObj("Sprite", 0, 0, go, "piece");
		SpriteObj("bubble", 0, 0, go);
		// A pattern shows pattern_ plus its number plus one, so number 2 shows pattern_3; another
		// type shows its lower-case name, such as "colour" or "cap".
		SpriteObj("graphic", 0, 0, go, type == draggableShape.shapeType.Pattern ? "pattern_" + (number + 1) : type.ToString().ToLower());
		draggableShape shape = go.AddComponent<draggableShape>();
		shape.myShapeType = type;
		shape.whichNumber = number;
		go.AddComponent<draggableObject>();
		return go;
	}

	static GameObject Firework(int k)
	{
		GameObject root = Obj("firework" + k, 0, 0);
		// The layer is set before any child exists, so every child made through Obj is on the
		// firework layer too.
		root.layer = FireworkLayer;
		root.SetActive(false);
		fireworkObject fw = root.AddComponent<fireworkObject>();
		GameObject body = SpriteObj("body", 0, 1, root, "body" + k);
		GameObject plastic = SpriteObj("plastic", 0, -0.2f, root, "plastic" + k);
		GameObject pattern = SpriteObj("pattern", 0, 1, root, "pattern" + k + "_1");
		GameObject cap = SpriteObj("cap", 0, 2.4f, root, "cap0");
		GameObject[] wicks = { SpriteObj("wick_1", -0.2f, 2.9f, root, "wick"), SpriteObj("wick_2", 0.2f, 2.9f, root, "wick") };
		fw.spriteBody = body.GetComponent<tk2dSprite>();
		fw.spritePlasticPart = plastic.GetComponent<tk2dSprite>();
		fw.objPattern = pattern;
		fw.spritePattern = pattern.GetComponent<tk2dSprite>();
		fw.objCap = cap;
		fw.spriteCap = cap.GetComponent<tk2dSprite>();
		fw.objWicks = wicks;
		fw.middleTransform = Obj("middle", 0, 1, root).transform;
		fw.buttonOffesetTransform = Obj("buttonOffset", 0, 1, root).transform;
		// patternName is a prefix, and the two numbers wrap at four: firework 1 gets 0 and 1,
		// firework 4 gets 3 and 0, firework 5 gets 0 and 1 again.
		fw.patternName = "pattern" + k + "_";
		fw.patternNumOne = (k - 1) % 4;
		fw.patternNumTwo = k % 4;
		GameObject bodyCollider = Obj("collider", 0, 1, root);
		bodyCollider.tag = "firework";
		// This trigger is tagged firework and on the firework layer, so the game input's mask 257
		// can hit it; it sits at (0, 1), as do middle and buttonOffset.
		Collider(bodyCollider, 1.5f, true);
		fw.bodyCollider = bodyCollider;

		GameObject face = Obj("face", 0, 1, root);
		// The eyes sit 0.3 above the face, so 1.3 above the root.
		GameObject eyes = Obj("eyes", 0, 0.3f, face);
		eyeManager eyeMan = eyes.AddComponent<eyeManager>();
		eyeMan.eyes = new[] { Eye("eye_left", -0.35f, eyes), Eye("eye_right", 0.35f, eyes) };
		GameObject mouth = SpriteObj("mouth", 0, -0.4f, face);
		// Only "idle" and "closed" in the eyelid have one frame and loop; "ouch" raises its event
		// on frame 1.
		mouth.AddComponent<tk2dSpriteAnimator>().library = new[]
		{
			Clip("idle", 1, false), Clip("idle_open", 3, true), Clip("open_idle", 3, true), Clip("open_eat", 6, true),
			Clip("ouch", 6, true, "ouch", 1), Clip("idle_sad", 4, true)
		};
		GameObject eat = Obj("eat_particles", 0, 0, mouth);
		ParticleSystem eatParticles = eat.AddComponent<ParticleSystem>();
		eatParticles.startLifetime = 0.5f;
		mouth.AddComponent<mouthController>().myEatParticles = eatParticles;
		faceController faceControl = face.AddComponent<faceController>();
		faceControl.mouthTransform = mouth.transform;
		// faceController gets the eyes object, not the eyeManager component.
		faceControl.eyeMan = eyes;
		fw.myFace = faceControl;

		// The six sorted objects are the body's sprites in drawing order; the face sprites are not
		// among them.
		root.AddComponent<fireworkSorter>().spritesObj = new[] { body, plastic, pattern, cap, wicks[0], wicks[1] };
		return root;
	}

	static eyeController Eye(string name, float x, GameObject parent)
	{
		// Eyes at x -0.35 and 0.35 with radius 0.25 leave a gap of 0.2 between them.
		GameObject eye = SpriteObj(name, x, 0, parent, "eye");
		SpriteObj("pupil", 0, 0, eye);
		GameObject lid = SpriteObj("eyelid", 0, 0, eye);
		lid.AddComponent<tk2dSpriteAnimator>().library = new[]
		{
			Clip("blink", 3, true), Clip("open", 3, true), Clip("close", 3, true), Clip("closed", 1, false)
		};
		eyeController control = eye.AddComponent<eyeController>();
		control.eyeRadius = 0.25f;
		control.pupilSize = 0.1f;
		control.eyelidObject = lid;
		return control;
	}

	static GameObject Particles(int k)
	{
		// Particle prefabs stay on layer 0, unlike fireworks, and start inactive like them.
		GameObject root = Obj("particles" + k, 0, 0);
		root.SetActive(false);
		ParticleSystem main = root.AddComponent<ParticleSystem>();
		main.startLifetime = 1.5f;
		ParticleSystem pattern = Obj("pattern_particles", 0, 0, root).AddComponent<ParticleSystem>();
		fireworksParticle fp = root.AddComponent<fireworksParticle>();
		fp.particlesBodyColour = new[] { main };
		fp.particlesPatternColour = new[] { pattern };
		particleSound sound = root.AddComponent<particleSound>();
		// These group names are the keys MasterAudio uses to keep each group's volume and state.
		sound.shootGroupName = "shoot";
		sound.explodeGroupName = "explode";
		sound.crackleGroupName = "crackle";
		return root;
	}

	#endregion
}
