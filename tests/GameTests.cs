/*
 * Drives the game scene through the test host by tapping, dragging and waiting in simulated
 * seconds. It then checks the controller state, which buttons are shown, sprite colours,
 * transforms and the logged output lines such as sounds and scene loads. Helpers read the live
 * game state, walk child paths and run the shared steps of choosing a firework and building and
 * storing one. Each test starts with StartGame and layers its own actions on top. The wait lengths
 * let fades and animations finish before the asserts, so changing them changes what each assert
 * sees.
 */
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	/// <summary>
	/// Looked up again on every read, so it reflects the state after each tap and wait.
	/// </summary>
	static gameController.gameState State => Find("gameController").GetComponent<gameController>().myGameState;

	static Color ColourOf(GameObject o) => o.GetComponent<tk2dSprite>().color;

	static Transform Part(Transform root, string path)
	{
		// Walks a slash-separated path one child name at a time, so the path must match the
		// hierarchy exactly or a null comes back.
		foreach (string name in path.Split('/'))
		{
			root = root.Find(name);
		}
		return root;
	}

	/// <summary>
	/// The firework being built, in the build area.
	/// </summary>
	static Transform BuildFirework => buildController.Instance.fireworkStorageTransform[0];

	/// <summary>
	/// Taps the slot's add button and waits out the move into Build, then picks a design and waits
	/// for it to appear. Slot 1 maps to index 0 of the storage arrays, slot 2 to index 1.
	/// </summary>
	void ChooseFirework(int slot, int choice)
	{
		host.Tap("button_add_" + slot);
		host.Wait(1.5f);
		host.Tap("button_choice_" + choice);
		host.Wait(0.5f);
	}

	/// <summary>
	/// Builds firework 1 (pattern pieces 1 and 2) in slot 1 and stores it.
	/// </summary>
	void BuildAndStore()
	{
		// Colour piece 1 and pattern piece 1 on the collider are enough to show the tick button.
		// The last wait covers the store transition back to Setup.
		ChooseFirework(1, 1);
		host.Drag("colour_1", "collider");
		host.Drag("pattern_1", "collider");
		host.Wait(0.5f);
		host.Tap("button_tick");
		host.Wait(1.5f);
	}

	[Fact]
	public void EachGameStateShowsItsOwnButtonsAndTheStatesFollowTheButtons()
	{
		StartGame();
		Assert.Equal(gameController.gameState.Setup, State);
		Assert.True(Shown("button_home") && Shown("button_add_1") && Shown("camera_setup"));
		Assert.False(Shown("button_back") || Shown("button_display") || Shown("button_choice_1") || Shown("button_store_1"));

		host.Tap("button_add_1");
		// Right after the tap the overlay is white at some alpha. Setting a to 1 compares only the
		// fade colour.
		Assert.Equal(Color.white, ColourOf(Find("overlay")) with { a = 1 });
		host.Wait(1.5f);
		Assert.Equal(gameController.gameState.Build, State);
		Assert.True(Shown("button_back") && Shown("button_choice_1") && Shown("camera_build"));
		Assert.False(Shown("button_home") || Shown("button_add_1") || Shown("button_tick"));

		host.Tap("button_back");
		host.Wait(1.5f);
		Assert.Equal(gameController.gameState.Setup, State);

		BuildAndStore();
		Assert.True(Shown("button_display"));
		host.Tap("button_display");
		// The sun is captured before the wait so its turn can be sampled part-way: after half a
		// second it is between 286 and 359.9 degrees, and it reaches 285 only after three seconds.
		Transform sun = Find("sun").transform;
		host.Wait(0.5f);
		Assert.InRange(sun.eulerAngles.z, 286f, 359.9f);
		host.Wait(2.5f);
		Assert.Equal(gameController.gameState.Display, State);
		Assert.Equal(285f, sun.eulerAngles.z, 1);
		Assert.True(Shown("button_back2") && Shown("button_store_1") && Shown("camera_display"));
		Assert.False(Shown("button_home") || Shown("button_add_2") || Shown("button_display"));

		host.Tap("button_back2");
		// Going back fades through black. The state is Setup after one second while the sun is
		// still between 1 and 65 degrees, and it settles at 0 two seconds later.
		Assert.Equal(Color.black, ColourOf(Find("overlay")) with { a = 1 });
		host.Wait(1);
		Assert.Equal(gameController.gameState.Setup, State);
		Assert.InRange(sun.eulerAngles.z, 1f, 65f);
		host.Wait(2);
		Assert.Equal(0f, sun.eulerAngles.z, 1);

		host.Tap("button_home");
		host.Wait(2);
		// Home, and later escape from the game after play, both pass through the loading scene
		// back to the menu. TakeOutput sits between the two checks so the second match covers only
		// the escape route.
		Assert.Matches("(?s)scene sceneLoading.*scene sceneMenu", TakeOutput());
		host.Tap("play");
		host.Wait(4);
		host.Key("escape");
		host.Wait(2);
		Assert.Matches("(?s)scene sceneLoading.*scene sceneMenu", TakeOutput());
	}

	[Fact]
	public void BuildingColoursTheFireworkAndTickStoresItOnItsStorageButton()
	{
		StartGame();
		buildController live = buildController.Instance;
		// A second buildController is destroyed at once: the Unity object turns false and the
		// first instance stays the one reachable through Instance.
		GameObject twin = new GameObject("buildController_twin");
		twin.AddComponent<buildController>();
		Assert.False(twin);
		Assert.Same(live, buildController.Instance);

		ChooseFirework(1, 1);
		fireworkObject fw = BuildFirework.GetComponent<fireworkObject>();
		Assert.True(Shown("colour_1") && Shown("colour_2") && Shown("pattern_1") && Shown("pattern_2"));
		Assert.False(Shown("pattern_3") || Shown("pattern_4") || Shown("button_tick"));

		Color body = Find("colour_1").GetComponent<draggableShape>().myColour;
		host.Drag("colour_1", "collider");
		host.Wait(0.5f);
		Assert.Contains("sound eat", Output);
		Assert.Equal(body, fw.spriteBody.color);
		// The plastic part gets the body colour at three quarters per channel with alpha 1; a body
		// of (0.8, 0.4, 0) gives (0.6, 0.3, 0).
		Assert.Equal(new Color(body.r * 0.75f, body.g * 0.75f, body.b * 0.75f), fw.spritePlasticPart.color);
		Assert.False(Shown("colour_1"));
		Assert.False(Shown("button_tick"));

		Color pattern = Find("pattern_2").GetComponent<draggableShape>().myColour;
		host.Drag("pattern_2", "collider");
		host.Wait(0.5f);
		Assert.True(fw.objPattern.activeSelf);
		// Firework 1 with pattern piece 2 uses the sprite named pattern1_2, and both pattern and
		// cap take the piece's colour.
		Assert.Equal("pattern1_2", fw.spritePattern.spriteName);
		Assert.Equal(pattern, fw.spritePattern.color);
		Assert.Equal(pattern, fw.spriteCap.color);
		Assert.True(Shown("button_tick"));

		host.Tap("button_tick");
		host.Wait(1.5f);
		// Storing reparents the firework under the slot's store button at half scale and hides
		// that slot's add button.
		Assert.Equal("button_store_1", fw.transform.parent.name);
		Assert.Equal(0.5f, fw.transform.localScale.x);
		Assert.False(Shown("button_add_1"));
	}

	[Fact]
	public void BackCancelsTheFireworkAndAPieceDroppedAwayPlaysTheDropSound()
	{
		StartGame();
		ChooseFirework(2, 3);
		Transform building = buildController.Instance.fireworkStorageTransform[1];
		// Choice 3 places a clone named firework3(Clone) in slot 2, index 1.
		Assert.Equal("firework3(Clone)", building.name);

		// Dropped on the tail instead of the collider, the piece misses: the drop sound plays and
		// the piece stays shown.
		host.Drag("colour_1", "tail");
		Assert.Contains("sound objectDrop", Output);
		Assert.True(Shown("colour_1"));

		host.Tap("button_back");
		host.Wait(1.5f);
		// Back deactivates the half-built firework rather than destroying it and clears its script
		// slot, and choosing again reuses the same transform.
		Assert.True(building && !building.gameObject.activeSelf);
		Assert.Null(buildController.Instance.fireworkStorageScript[1]);
		Assert.True(Shown("button_add_2"));
		Assert.False(Shown("button_display"));

		ChooseFirework(2, 3);
		Assert.Same(building, buildController.Instance.fireworkStorageTransform[1]);
	}

	[Fact]
	public void TheIdleHandPointsAtAPieceAfterFiveSecondsAndGlidesToTheMouth()
	{
		StartGame();
		ChooseFirework(1, 1);
		Transform hand = Find("hand").transform;
		Vector3 offscreen = hand.position;

		// The hand stays offscreen for 3.5 seconds and has moved by 4.6. One second later it is
		// within 0.01 of the mouth, and 0.6 seconds after that it is back offscreen.
		host.Wait(3.5f);
		Assert.Equal(offscreen, hand.position);
		host.Wait(1.1f);
		Assert.NotEqual(offscreen, hand.position);
		host.Wait(1);
		Assert.True(Vector3.Distance(BuildFirework.GetComponent<fireworkObject>().getMouthPos(), hand.position) < 0.01f);
		host.Wait(0.6f);
		Assert.Equal(offscreen, hand.position);
	}

	[Fact]
	public void AStoredFireworkStandsOnTheBoardAndItsDeleteButtonRemovesIt()
	{
		StartGame();
		BuildAndStore();
		fireworkObject stored = buildController.Instance.fireworkStorageScript[0];
		Color body = stored.colBody;
		// The stored firework also stands on the board under spawn_1 with the same body colour.
		Transform onBoard = Find("spawn_1").transform.Find("firework1(Clone)");
		Assert.Equal(body, onBoard.GetComponent<fireworkObject>().spriteBody.color);
		Assert.True(Shown("button_display"));

		host.Tap("button_startdelete_1");
		Assert.True(Shown("button_delete_1"));
		// Unless tapped, the delete button hides again by itself within 4.5 seconds.
		host.Wait(4.5f);
		Assert.False(Shown("button_delete_1"));

		host.Tap("button_startdelete_1");
		host.Tap("button_delete_1");
		Assert.Contains("sound trash", Output);
		Assert.False(onBoard.gameObject.activeInHierarchy);
		Assert.Null(buildController.Instance.fireworkStorageScript[0]);
		Assert.True(Shown("button_add_1"));
		Assert.False(Shown("button_display"));

		ChooseFirework(1, 1);
		// Building again reuses the stored fireworkObject, reset so no colour or pattern is set.
		Assert.Same(stored, buildController.Instance.fireworkStorageScript[0]);
		Assert.False(stored.haveSetColBody || stored.haveSetColPattern || stored.objPattern.activeSelf);
	}

	[Fact]
	public void ALaunchFiresTheEffectAndClosesTheEyesThatOpenASecondLater()
	{
		StartGame();
		BuildAndStore();
		host.Tap("button_display");
		host.Wait(3);
		Assert.True(Shown("button_store_1"));
		Assert.False(Shown("button_store_2"));
		GameObject lid = Part(Find("button_store_1").transform, "firework1(Clone)/face/eyes/eye_left/eyelid").gameObject;
		// Clears earlier sounds so the following checks see only the launch.
		TakeOutput();

		// The launch plays shoot and shows the left eyelid playing closed, which hides a second
		// later. Explode sounds by 1.3 seconds and crackle only after 1.8, in the order shoot,
		// explode, crackle.
		host.Tap("button_store_1");
		host.Wait(0.5f);
		Assert.Contains("sound shoot", Output);
		Assert.True(lid.activeSelf);
		Assert.True(lid.GetComponent<tk2dSpriteAnimator>().IsPlaying("closed"));
		host.Wait(1);
		Assert.False(lid.activeSelf);
		host.Wait(0.8f);
		Assert.Contains("sound explode", Output);
		Assert.DoesNotContain("sound crackle", Output);
		host.Wait(0.5f);
		Assert.Matches("(?s)sound shoot.*sound explode.*sound crackle", Output);
	}

	[Fact]
	public void TheFaceFollowsADraggedPieceEatsItSaysOuchAndBlinks()
	{
		StartGame();
		ChooseFirework(1, 1);
		Transform face = Part(BuildFirework, "face");
		mouthController mouth = face.Find("mouth").GetComponent<mouthController>();
		Transform pupil = Part(face, "eyes/eye_left/pupil");
		Transform piece = Find("colour_1").transform;
		bool opened = false, chewed = false, lookedAtPiece = false;
		int particles = 0;
		// Samples every frame because the mouth states and pupil moves are brief and fall between
		// waits. The flags are OR-ed, so a single frame is enough.
		Engine.AfterUpdate += () =>
		{
			opened |= mouth.myMouthState == mouthController.mouthState.Open;
			chewed |= mouth.myMouthState == mouthController.mouthState.Chew;
			particles = System.Math.Max(particles, mouth.myEatParticles.particleCount);
			Vector3 eye = pupil.parent.position;
			// Looking at the piece means the pupil is more than 0.1 from the eye centre and nearer
			// the piece than the eye centre is.
			lookedAtPiece |= Vector3.Distance(pupil.position, eye) > 0.1f
				&& Vector3.Distance(pupil.position, piece.position) < Vector3.Distance(eye, piece.position);
		};

		host.Drag("colour_1", "collider");
		host.Wait(1);
		Assert.True(opened && chewed && lookedAtPiece);
		Assert.True(particles > 0);
		Assert.Equal(mouthController.mouthState.Idle, mouth.myMouthState);

		opened = false;
		// A piece dropped on the tail still opens the mouth while dragged, then the mouth returns
		// to Idle playing idle.
		host.Drag("colour_2", "tail");
		Assert.True(opened);
		host.Wait(0.5f);
		Assert.Equal(mouthController.mouthState.Idle, mouth.myMouthState);
		Assert.True(mouth.anim.IsPlaying("idle"));

		TakeOutput();
		// Tapping the collider with no piece plays ouch.
		host.Tap("collider");
		host.Wait(0.5f);
		Assert.Contains("sound ouch", Output);

		GameObject lid = Part(face, "eyes/eye_left/eyelid").gameObject;
		bool blinked = false;
		Engine.AfterUpdate += () => blinked |= lid.activeSelf && lid.GetComponent<tk2dSpriteAnimator>().IsPlaying("blink");
		host.Wait(5);
		Assert.True(blinked);
	}
}
