// The host's part: starts the game, runs its frames and turns typed commands into the touches,
// keys and links that a device would hand to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Host
{
	// touches to raise, one list a frame, after that frame's Updates
	readonly Queue<Touch[]> touches = new Queue<Touch[]>();

	/// <summary>
	/// Builds the scenes anew and loads sceneIntro.
	/// </summary>
	public Host()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.AfterUpdate += RaiseTouches;
		Engine.LoadScene("sceneIntro");
	}

	void RaiseTouches()
	{
		if (touches.Count == 0)
		{
			return;
		}
		Touch[] frame = touches.Dequeue();
		// while a web view is shown, the touches go to it and not to the game
		if (UniWebView.Shown)
		{
			return;
		}
		foreach (Touch t in frame)
		{
			IT_Gesture.RaiseTouch(t);
		}
	}

	/// <summary>
	/// Runs frames for this many seconds of game time.
	/// </summary>
	public void Wait(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end - 0.0001f && !Engine.QuitRequested)
		{
			Engine.Frame();
		}
	}

	void RunTouches()
	{
		while (touches.Count > 0 && !Engine.QuitRequested)
		{
			Engine.Frame();
		}
	}

	static Touch At(int finger, TouchPhase phase, Vector2 pos) => new Touch { fingerId = finger, phase = phase, position = pos };

	/// <summary>
	/// The screen point of the named active object, through the active camera whose view holds it.
	/// </summary>
	public static Vector2? ScreenPoint(string name)
	{
		List<Camera> cameras = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).Where(c => c && c.enabled).ToList();
		foreach (GameObject o in Engine.Objects.Where(o => o.name == name && o.activeInHierarchy))
		{
			foreach (Camera cam in cameras)
			{
				Vector3 p = cam.WorldToScreenPoint(o.transform.position);
				if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
				{
					return p;
				}
			}
		}
		Engine.Out.WriteLine(name + " is not on screen");
		return null;
	}

	/// <summary>
	/// A finger goes down on the object in one frame and up in the next.
	/// </summary>
	public void Tap(string name)
	{
		if (ScreenPoint(name) is Vector2 p)
		{
			touches.Enqueue(new[] { At(0, TouchPhase.Began, p) });
			touches.Enqueue(new[] { At(0, TouchPhase.Ended, p) });
			RunTouches();
		}
	}

	/// <summary>
	/// A finger goes down on one object, moves to the other over ten frames, stays there for half a
	/// second and is lifted.
	/// </summary>
	public void Drag(string from, string to)
	{
		if (ScreenPoint(from) is Vector2 a && ScreenPoint(to) is Vector2 b)
		{
			touches.Enqueue(new[] { At(0, TouchPhase.Began, a) });
			for (int i = 1; i <= 10; i++)
			{
				touches.Enqueue(new[] { At(0, TouchPhase.Moved, a + (b - a) * (i / 10f)) });
			}
			for (int i = 0; i < 30; i++)
			{
				touches.Enqueue(new[] { At(0, TouchPhase.Stationary, b) });
			}
			touches.Enqueue(new[] { At(0, TouchPhase.Ended, b) });
			RunTouches();
		}
	}

	/// <summary>
	/// Two fingers together sweep across the middle of the screen.
	/// </summary>
	public void Swipe(bool left)
	{
		float step = (left ? -1 : 1) * Screen.width / 20f;
		Vector2 start = new Vector2(Screen.width / 2f - 3 * step, Screen.height / 2f);
		Vector2 apart = new Vector2(0, Screen.height / 8f);
		for (int i = 0; i <= 6; i++)
		{
			TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			Vector2 p = start + new Vector2(step * i, 0);
			touches.Enqueue(new[] { At(0, phase, p), At(1, phase, p + apart) });
		}
		Vector2 end = start + new Vector2(step * 6, 0);
		touches.Enqueue(new[] { At(0, TouchPhase.Ended, end), At(1, TouchPhase.Ended, end + apart) });
		RunTouches();
	}

	/// <summary>
	/// The key is held for one frame; while a web view is shown the back key (escape) goes to it.
	/// </summary>
	public void Key(string key)
	{
		if (UniWebView.Shown && key == "escape")
		{
			UniWebView.Shown.PressBack();
			Engine.Frame();
			return;
		}
		Engine.SetKey(key, true);
		Engine.Frame();
		Engine.SetKey(key, false);
		Engine.Frame();
	}

	/// <summary>
	/// The shown web view follows the link.
	/// </summary>
	public void Link(string url)
	{
		if (!UniWebView.Shown)
		{
			Engine.Out.WriteLine("no web view is shown");
			return;
		}
		UniWebView.Shown.FollowLink(url);
		Engine.Frame();
	}

	/// <summary>
	/// Every active object under the named one, or all: name, position, scale, sprite and colour.
	/// </summary>
	public void Show(string name = null)
	{
		IEnumerable<GameObject> roots = Engine.Objects.Where(o => o.activeInHierarchy
			&& (name == null ? o.transform.parent == null : o.name == name));
		foreach (GameObject root in roots.ToList())
		{
			Print(root, 0);
		}
	}

	static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

	static void Print(GameObject o, int depth)
	{
		Vector3 p = o.transform.position;
		Vector3 s = o.transform.lossyScale;
		string line = $"{new string(' ', 2 * depth)}{o.name} at ({F(p.x)}, {F(p.y)}) scale ({F(s.x)}, {F(s.y)})";
		tk2dBaseSprite sprite = o.GetComponent<tk2dBaseSprite>();
		if (sprite)
		{
			Color c = sprite.color;
			line += $" sprite {sprite.spriteName} colour ({F(c.r)}, {F(c.g)}, {F(c.b)}, {F(c.a)})";
		}
		Engine.Out.WriteLine(line);
		for (int i = 0; i < o.transform.childCount; i++)
		{
			if (o.transform.GetChild(i).gameObject.activeSelf)
			{
				Print(o.transform.GetChild(i).gameObject, depth + 1);
			}
		}
	}

	/// <summary>
	/// Runs one typed command; false once the game has quit.
	/// </summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : null;
		switch (words.Length > 0 ? words[0] : string.Empty)
		{
			case "":
				break;
			case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				Wait(seconds);
				break;
			case "tap" when arg != null:
				Tap(arg);
				break;
			case "drag" when arg != null && arg.Split(' ').Length == 2:
				Drag(arg.Split(' ')[0], arg.Split(' ')[1]);
				break;
			case "swipe" when arg == "left" || arg == "right":
				Swipe(arg == "left");
				break;
			case "key" when arg == "escape":
				Key(arg);
				break;
			case "link" when arg != null:
				Link(arg);
				break;
			case "show":
				Show(arg);
				break;
			case "quit":
				return false;
			default:
				Engine.Out.WriteLine("unknown command: " + line.Trim());
				break;
		}
		return !Engine.QuitRequested;
	}
}
