using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew through the example's host, with its own PlayerPrefs file and
/// settings, and reads what the device would show or play.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly Dictionary<string, string> savedSettings = new Dictionary<string, string>();
	protected Host host;

	protected GameTest()
	{
		Setting("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
		Setting("VERIFIER_URL", null);
		Setting("PRIVACY_URL", null);
		Setting("LANG", "en_GB.UTF-8");
		Engine.Out = output;
	}

	protected void Setting(string name, string value)
	{
		if (!savedSettings.ContainsKey(name))
		{
			savedSettings[name] = Environment.GetEnvironmentVariable(name);
		}
		Environment.SetEnvironmentVariable(name, value);
	}

	protected string Output => output.ToString();

	/// <summary>
	/// What was written since the last call.
	/// </summary>
	protected string TakeOutput()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>
	/// The intro, then the menu, ready for input.
	/// </summary>
	protected void StartMenu()
	{
		host = new Host();
		host.Wait(2);
	}

	/// <summary>
	/// Play from the menu, then wait for the loading scene, sceneGame and its sunrise.
	/// </summary>
	protected void StartGame()
	{
		StartMenu();
		host.Tap("play");
		host.Wait(4);
	}

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static bool Shown(string name) => GameObject.Find(name) != null;

	public virtual void Dispose()
	{
		string text = Output;
		Engine.Out = Console.Out;
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"));
		foreach (KeyValuePair<string, string> s in savedSettings)
		{
			Environment.SetEnvironmentVariable(s.Key, s.Value);
		}
		Assert.DoesNotContain("error:", text);
	}
}
