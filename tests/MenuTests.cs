/*
 * Drives the menu scene through the test host and checks play's press animation and scene change,
 * quitting on escape, and the cross-promo page, parent gate and store links. The cross-promo
 * buttons depend on net verification. StartMenuOnline starts a local NetServer and points
 * VERIFIER_URL at it before the menu starts, and Dispose tears the server down with the base
 * fixture. Web view, music, volume, url and scene actions are checked through the logged output
 * lines.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Null unless the test went online, which is why Dispose uses the null-conditional call.
	/// </summary>
	NetServer server;

	/// <summary>
	/// The menu with the net verified by a server on this machine, so the cross-promo buttons show.
	/// </summary>
	void StartMenuOnline()
	{
		server = new NetServer();
		// Must be set before StartMenu so the menu checks against the local server.
		Setting("VERIFIER_URL", server.Url);
		StartMenu();
	}

	public override void Dispose()
	{
		server?.Dispose();
		base.Dispose();
	}

	[Fact]
	public void PlayGrowsWhileHeldThenShrinksAndTheScreenFadesIntoLoadingAndTheGame()
	{
		StartMenu();
		Transform play = Find("play").transform;
		float biggest = 0;
		// play may be destroyed once the scene changes, so Unity's null check guards the scale
		// read.
		Engine.AfterUpdate += () => biggest = System.Math.Max(biggest, play ? play.localScale.x : 0);

		host.Drag("play", "play");
		host.Wait(0.5f);

		// Held, play peaks at scale 1.2. Released, it shrinks to 0 while the black fade begins,
		// and 1.5 seconds later music stops and loading leads into the game scene.
		Assert.Equal(1.2f, biggest, 2);
		Assert.Equal(0, play.localScale.x, 2);
		cameraAnimator fader = Find("Main Camera").GetComponent<cameraAnimator>();
		Assert.True(fader.getAlphaValue() > 0);
		Assert.Equal(Color.black, fader.overlayObject.GetComponent<tk2dSprite>().color with { a = 1 });
		host.Wait(1.5f);
		Assert.Matches("(?s)stop music.*scene sceneLoading.*scene sceneGame", Output);
	}

	[Fact]
	public void EscapeOnTheMenuQuits()
	{
		StartMenu();

		Assert.False(host.Run("key escape"));
		Assert.Contains("quit", Output);
	}

	[Fact]
	public void TheCrossPromoButtonsShowOnlyWhileTheNetIsVerified()
	{
		StartMenuOnline();
		Assert.True(Shown("moreApps"));
		Assert.True(Shown("forParents"));

		// With the server gone, both buttons are hidden within 11 seconds.
		server.Dispose();
		host.Wait(11);

		Assert.False(Shown("moreApps"));
		Assert.False(Shown("forParents"));
	}

	[Fact]
	public void MoreAppsOpensThePageWithStoreAndLanguageAndClosingBringsTheMenuBack()
	{
		StartMenuOnline();
		TakeOutput();

		host.Tap("moreApps");
		string opened = TakeOutput();
		// The page address carries campaign, store, source, version and language values.
		Assert.Contains("web view http://data.britevio.example/02/googleplay/moreapps.htm?utm_campaign=crosspromo&utm_medium=googleplay&utm_source=fireworks&version=1.0&lang=en", opened);
		// Opening pauses music, mutes master volume and hides play. The close link undoes all
		// three, and escape also closes the page.
		Assert.Contains("pause music", opened);
		Assert.Contains("master volume 0", opened);
		Assert.False(Shown("play"));

		host.Link("britevioapp://close");
		string closed = TakeOutput();
		Assert.Contains("web view closed", closed);
		Assert.Contains("master volume 1", closed);
		Assert.Contains("unpause music", closed);
		Assert.True(Shown("play"));

		host.Wait(1);
		host.Tap("moreApps");
		host.Key("escape");
		Assert.Contains("web view closed", TakeOutput());
		Assert.True(Shown("play"));
	}

	[Fact]
	public void TheParentGatePassesOnATwoFingerSwipeTheAskedWayAndFailsWhenAFingerIsLifted()
	{
		StartMenuOnline();
		Transform gate = Find("parentGate").transform;
		float shaken = 0;
		Engine.AfterUpdate += () => shaken = System.Math.Max(shaken, gate.position.magnitude);

		// Tapping the header is a wrong answer: the error sound plays, and the gate shakes off
		// zero and settles back at zero. Within a second the gate closes and play shows again.
		host.Tap("forParents");
		Assert.True(gate.Find("pg_header").gameObject.activeSelf);
		Assert.True(gate.Find("pg_right").gameObject.activeSelf);
		Assert.False(Shown("play"));
		host.Tap("pg_header");
		Assert.Contains("sound ui_error", TakeOutput());
		host.Wait(1);
		Assert.True(shaken > 0);
		Assert.Equal(Vector3.zero, gate.position);
		Assert.False(gate.Find("pg_header").gameObject.activeSelf);
		Assert.True(Shown("play"));

		host.Tap("forParents");
		// The asked direction changes between openings. The same Swipe(false) errors here and
		// passes on the third opening, which opens the parents page without an error sound.
		Assert.True(gate.Find("pg_left").gameObject.activeSelf);
		Assert.False(gate.Find("pg_right").gameObject.activeSelf);
		host.Swipe(false);
		Assert.Contains("sound ui_error", TakeOutput());
		host.Wait(1);

		host.Tap("forParents");
		host.Swipe(false);
		string passed = TakeOutput();
		Assert.Contains("web view http://data.britevio.example/02/googleplay/fireworks.htm?utm_campaign=forparents", passed);
		Assert.Contains("pause music", passed);
		Assert.DoesNotContain("ui_error", passed);
		Assert.False(gate.Find("pg_header").gameObject.activeSelf);
	}

	[Theory]
	[InlineData("britevioapp://ios?data=apps.example/app&at=a1&pt=p2&ct=c3", "http://apps.example/app?mt=8&ls=1&at=a1&pt=p2&ct=c3")]
	[InlineData("britevioapp://googleplay?data=com.example.app", "http://play.google.com/store/apps/details?id=com.example.app")]
	[InlineData("britevioapp://amazon?data=B00X", "http://www.amazon.com/gp/mas/dl/android?asin=B00X")]
	[InlineData("britevioapp://link?data=www.example.org/page", "http://www.example.org/page")]
	public void AStoreLinkClosesThePageAndOpensTheStoreOutsideOnceTheGateIsPassed(string link, string store)
	{
		// A store link closes the page and raises the parent gate. The store opens outside only
		// after the swipe, and the menu shows again.
		StartMenuOnline();
		host.Tap("moreApps");

		host.Link(link);
		Assert.Contains("web view closed", TakeOutput());
		Assert.True(Find("parentGate").transform.Find("pg_header").gameObject.activeSelf);
		host.Swipe(false);

		Assert.Contains("open url " + store, Output);
		Assert.True(Shown("play"));
	}

	[Fact]
	public void PrivacyOptOutOpensThePrivacyPageWhenTheServiceAnswers()
	{
		StartMenuOnline();
		host.Tap("moreApps");

		host.Link("britevioapp://privacyoptout");
		// Without PRIVACY_URL the opt-out link leaves the web view open. Once it is set, the same
		// link opens that address and the web view is gone.
		Assert.NotNull(UniWebView.Shown);

		Setting("PRIVACY_URL", "http://privacy.example/optout");
		host.Link("britevioapp://privacyoptout");
		Assert.Contains("open url http://privacy.example/optout", Output);
		Assert.Null(UniWebView.Shown);
	}
}
