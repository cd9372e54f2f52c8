// Replacement for Dark Tonic's MasterAudio asset-store plug-in, written from the game's calls. It
// keeps each sound group's volume and playing or paused state and the master volume; there are no
// sound files, so each sound prints one line as it plays: "sound NAME VOLUME".
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation
	{
		public event Action SoundFinished;

		internal void Finish() => SoundFinished?.Invoke();
	}

	public class PlaySoundResult
	{
		public bool SoundPlayed;
		public SoundGroupVariation ActingVariation;
	}

	/// <summary>
	/// Lives on a hidden object kept across scenes, which runs the fades and plays delayed sounds
	/// when they are due.
	/// </summary>
	public class MasterAudio : MonoBehaviour
	{
		class SoundGroup
		{
			public float volume = 1;
			public bool paused;
			public readonly List<SoundGroupVariation> playing = new List<SoundGroupVariation>();
		}

		static MasterAudio instance;

		readonly Dictionary<string, SoundGroup> groups = new Dictionary<string, SoundGroup>();
		readonly List<(float due, string name, float volume)> delayed = new List<(float, string, float)>();
		readonly List<(string name, float from, float to, float start, float duration, Action done)> fades = new List<(string, float, float, float, float, Action)>();
		float masterVolume = 1;

		static MasterAudio Instance
		{
			get
			{
				if (!instance)
				{
					var go = new GameObject("MasterAudio");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MasterAudio>();
				}
				return instance;
			}
		}

		static SoundGroup Group(string name)
		{
			if (!Instance.groups.TryGetValue(name, out SoundGroup g))
			{
				Instance.groups[name] = g = new SoundGroup();
			}
			return g;
		}

		static void Print(string line) => Engine.Out.WriteLine(line);

		static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

		public static float MasterVolumeLevel
		{
			get => Instance.masterVolume;
			set
			{
				Instance.masterVolume = value;
				Print("master volume " + Number(value));
			}
		}

		static SoundGroupVariation Play(string name, float volumePercentage)
		{
			SoundGroup g = Group(name);
			var variation = new SoundGroupVariation();
			g.playing.Add(variation);
			g.paused = false;
			Print($"sound {name} {Number(volumePercentage * g.volume * Instance.masterVolume)}");
			return variation;
		}

		/// <summary>
		/// A delayed sound plays when its time comes.
		/// </summary>
		public static void PlaySoundAndForget(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null, Transform sourceTrans = null)
		{
			if (delaySoundTime > 0)
			{
				Instance.delayed.Add((Time.time + delaySoundTime, sType, volumePercentage));
				return;
			}
			Play(sType, volumePercentage);
		}

		public static PlaySoundResult PlaySound(string sType)
		{
			return new PlaySoundResult { SoundPlayed = true, ActingVariation = Play(sType, 1) };
		}

		/// <summary>
		/// The group's volume goes linearly to the new one over the fade time; a new fade of the group
		/// replaces the one running.
		/// </summary>
		static void Fade(string sType, float newVolume, float fadeTime, Action done)
		{
			Instance.fades.RemoveAll(f => f.name == sType);
			Instance.fades.Add((sType, Group(sType).volume, newVolume, Time.time, fadeTime, done));
		}

		public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime, Action completionCallback = null, bool willStopAfterFade = false, bool willResetVolumeAfterFade = false)
		{
			float from = Group(sType).volume;
			Fade(sType, newVolume, fadeTime, () =>
			{
				if (willStopAfterFade)
				{
					StopAllOfSound(sType);
				}
				if (willResetVolumeAfterFade)
				{
					Group(sType).volume = from;
				}
				completionCallback?.Invoke();
			});
		}

		/// <summary>
		/// The group's sounds fade out and stop; the group keeps its volume for the next sound.
		/// </summary>
		public static void FadeOutAllOfSound(string sType, float fadeTime)
		{
			float from = Group(sType).volume;
			Fade(sType, 0, fadeTime, () =>
			{
				StopAllOfSound(sType);
				Group(sType).volume = from;
			});
		}

		public static void SetGroupVolume(string sType, float volumeLevel) => Group(sType).volume = volumeLevel;

		public static void PauseSoundGroup(string sType)
		{
			if (Group(sType).playing.Count > 0)
			{
				Group(sType).paused = true;
				Print("pause " + sType);
			}
		}

		public static void UnpauseSoundGroup(string sType)
		{
			if (Group(sType).paused)
			{
				Group(sType).paused = false;
				Print("unpause " + sType);
			}
		}

		/// <summary>
		/// Each playing sound of the group finishes now.
		/// </summary>
		public static void StopAllOfSound(string sType)
		{
			SoundGroup g = Group(sType);
			List<SoundGroupVariation> stopped = new List<SoundGroupVariation>(g.playing);
			g.playing.Clear();
			g.paused = false;
			if (stopped.Count > 0)
			{
				Print("stop " + sType);
			}
			stopped.ForEach(v => v.Finish());
		}

		void Update()
		{
			foreach ((string name, float from, float to, float start, float duration, Action done) fade in fades.ToArray())
			{
				float t = fade.duration > 0 ? Mathf.Clamp((Time.time - fade.start) / fade.duration, 0, 1) : 1;
				Group(fade.name).volume = fade.from + (fade.to - fade.from) * t;
				if (t >= 1)
				{
					fades.Remove(fade);
					fade.done();
				}
			}
			for (int i = 0; i < delayed.Count; i++)
			{
				if (delayed[i].due <= Time.time)
				{
					(float _, string name, float volume) = delayed[i];
					delayed.RemoveAt(i--);
					Play(name, volume);
				}
			}
		}
	}
}
