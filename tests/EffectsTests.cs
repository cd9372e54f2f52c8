/*
 * Each test drives the game through GameTest's host and checks the engine's text output or the
 * state of a probe: sound stays silent from endScene until startScene, interstitial and video ad
 * requests share one 20-second cool-down, and animEvents.enableParticles restarts a particle
 * object and tells its parent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	[Fact]
	public void AfterEndSceneNoSoundPlaysMusicIncludedUntilStartScene()
	{
		StartMenu();
		soundManager sound = soundManager.Instance;
		TakeOutput();

		sound.endScene();
		sound.PlaySoundAndForget("ui_high");
		sound.playMusic();
		host.Wait(0.5f);
		Assert.DoesNotContain("sound", TakeOutput());

		sound.startScene();
		sound.playMusic();
		Assert.Contains("sound music 1", TakeOutput());
	}
}

public class AdTests : GameTest
{
	[Fact]
	public void AnInterstitialOrVideoRequestGoesOutAtMostOncePer20SecondsSharedBetweenThem()
	{
		StartMenu();
		// With adcoldtime at 0 and the clock about 2 s in after StartMenu, the first request is
		// expected to be refused, so the 20-second window counts from game time 0.
		xiangjiaoad.adcoldtime = 0;

		xiangjiaoad.showOtherInsert1();
		Assert.DoesNotContain("ad ", Output);

		// This brings game time to exactly 20 s, when the insert is expected to go out.
		host.Wait(20 - Time.time);
		xiangjiaoad.showOtherInsert1();
		xiangjiaoad.showvideo1();
		Assert.Contains("ad showOtherInsert", TakeOutput());

		// At 39 s, 19 s after the insert, a video is still refused; at 40 s it goes out. The
		// insert therefore restarted the window for videos too.
		host.Wait(19);
		xiangjiaoad.showvideo1();
		Assert.DoesNotContain("ad ", TakeOutput());
		host.Wait(1);
		xiangjiaoad.showvideo1();
		Assert.Contains("ad showRewardVideo reward", TakeOutput());
	}
}

/// <summary>
/// Counts its object's OnEnable calls and keeps the custom animation calls it is sent.
/// </summary>
public class AnimationProbe : MonoBehaviour
{
	/// <summary>
	/// Counts OnEnable calls on whichever object the probe is added to.
	/// </summary>
	public int enables;
	public List<string> calls = new List<string>();

	void OnEnable() => enables++;

	void customAnimFunctionParent(string name) => calls.Add(name);
}

public class AnimationEventTests : GameTest
{
	[Fact]
	public void EnableParticlesRestartsTheChosenParticleObjectAndTellsTheParent()
	{
		StartMenu();
		PlayerPrefs.SetString("sceneToLoad", "sceneMenu");
		Engine.LoadScene("sceneLoading");
		animEvents events = Find("loading_animation").GetComponent<animEvents>();
		AnimationProbe parent = events.gameObject.AddComponent<AnimationProbe>();
		// Over both calls, the probe on particleObjects[0] expects three OnEnable calls in all,
		// and the parent expects one customAnimFunctionParent message per call.
		AnimationProbe particles = events.particleObjects[0].AddComponent<AnimationProbe>();

		events.enableParticles(1);
		events.enableParticles(0);

		Assert.Equal(3, particles.enables);
		Assert.Equal(new[] { "enableParticles", "enableParticles" }, parent.calls);

		// With an empty array the parent gets no further message, and the call is expected to
		// return without throwing.
		events.particleObjects = new GameObject[0];
		events.enableParticles(1);
		Assert.Equal(2, parent.calls.Count);
	}
}
