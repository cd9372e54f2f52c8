// Stand-in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject, and for
// Unity Analytics: the locale answers this machine's language; the ad service and the privacy
// service are not rebuilt. Not Unity itself.
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	/// <summary>
	/// java.util.Locale answers from LANG as Java reads it; com.mobbanana.host.MobAssist (an ad
	/// service) prints "ad METHOD ARGS"; any other class throws, as a missing Java class does.
	/// </summary>
	public class AndroidJavaObject
	{
		const string Locale = "java.util.Locale";
		const string AdService = "com.mobbanana.host.MobAssist";

		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (className != Locale && className != AdService)
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (className == AdService)
			{
				Engine.Out.WriteLine(("ad " + methodName + " " + string.Join(" ", args)).TrimEnd());
				return;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == Locale && methodName == "getDefault" && typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(Locale);
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == Locale && methodName == "getLanguage" && typeof(T) == typeof(string))
			{
				return (T)(object)Language();
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
		}

		/// <summary>
		/// "fr_FR.UTF-8" gives "fr"; C, POSIX or no LANG gives Java's default, "en".
		/// </summary>
		static string Language()
		{
			string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
			lang = lang.Split('.', '@')[0].Split('_', '-')[0].ToLowerInvariant();
			return lang.Length == 0 || lang == "c" || lang == "posix" ? "en" : lang;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static bool limitUserTracking { get; set; }
	}

	/// <summary>
	/// The privacy service is not rebuilt: it answers with the setting PRIVACY_URL when that is set,
	/// else with a failure.
	/// </summary>
	public static class DataPrivacy
	{
		public static void FetchPrivacyUrl(Action<string> success, Action<string> failure = null)
		{
			string url = Environment.GetEnvironmentVariable("PRIVACY_URL");
			if (!string.IsNullOrEmpty(url))
			{
				success(url);
			}
			else
			{
				failure?.Invoke("no privacy url");
			}
		}
	}
}
