// Stand-in for the rest of the Unity player API the scripts call (Time, Application, Handheld,
// Debug, Gizmos, PlayerPrefs, Renderer, ParticleSystem, Animation, scene loading): a plain
// replacement, not Unity itself. What the device would show or play is written to Engine.Out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float levelStart;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad => time - levelStart;

		/// <summary>
		/// The engine's own clock: frames are not tied to the wall clock here.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>
		/// Whether this machine has a network interface up, other than loopback.
		/// </summary>
		public static NetworkReachability internetReachability =>
			NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
				&& n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				? NetworkReachability.ReachableViaLocalAreaNetwork
				: NetworkReachability.NotReachable;

		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

		/// <summary>
		/// The device's browser: the address is printed.
		/// </summary>
		public static void OpenURL(string url) => Engine.Out.WriteLine("open url " + url);

		public static void Quit()
		{
			Engine.Out.WriteLine("quit");
			Engine.QuitRequested = true;
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Engine.Out.WriteLine("movie " + path);
			return true;
		}
	}

	public sealed class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		public static readonly Logger unityLogger = new Logger();

		public static void Log(object message)
		{
			if (unityLogger.logEnabled)
			{
				Engine.Out.WriteLine(message);
			}
		}
	}

	/// <summary>
	/// Editor drawing only: nothing is drawn.
	/// </summary>
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireSphere(Vector3 center, float radius) { }

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// <summary>
	/// Kept in a JSON file across runs; its path is the setting PLAYERPREFS_PATH (default
	/// playerprefs.json in the working folder). Each change is written at once.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p.Length > 0 ? p : "playerprefs.json";

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload() => values = null;

		static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		static string Get(string key) => Values.TryGetValue(key, out string v) ? v : null;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, value);

		public static int GetInt(string key, int defaultValue = 0) =>
			int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0) =>
			float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

		public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	/// <summary>
	/// Only particles given by Emit are made; each lives startLifetime seconds.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool loop = true;
		public float emissionRate = 10;
		public Color startColor = Color.white;
		public float startLifetime = 5;

		readonly List<float> lives = new List<float>();

		public int particleCount => lives.Count;

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				lives.Add(startLifetime);
			}
		}

		internal override void EngineUpdate(float deltaTime)
		{
			for (int i = 0; i < lives.Count; i++)
			{
				lives[i] -= deltaTime;
			}
			lives.RemoveAll(life => life <= 0);
		}
	}

	/// <summary>
	/// There are no animation clips here: Play starts nothing.
	/// </summary>
	public class Animation : Behaviour
	{
		public bool Play() => true;
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// A load happens at the end of the frame, with the builder the host registered for the name.
	/// </summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(sceneName, op);
			return op;
		}
	}
}
