// Replacement for the UniWebView asset-store plug-in, written from the game's calls. A browser is
// not rebuilt: no page is fetched, and the view prints what it shows. The host hands it the links
// the page follows and the device's back key.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebViewMessage
{
	public string Path { get; }
	public Dictionary<string, string> Args { get; } = new Dictionary<string, string>();

	/// <summary>
	/// "britevioapp://googleplay?data=x" gives Path "googleplay" and Args data=x.
	/// </summary>
	public UniWebViewMessage(string rawMessage)
	{
		int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
		string rest = rawMessage.Substring(schemeEnd + 3);
		int query = rest.IndexOf('?');
		Path = Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
		if (query < 0)
		{
			return;
		}
		foreach (string pair in rest.Substring(query + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
			Args[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
	}
}

public class UniWebView : MonoBehaviour
{
	public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
	public delegate bool ShouldCloseDelegate(UniWebView webView);
	public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);
	public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);

	// No page is fetched, so none finishes loading or fails: these two are never raised.
#pragma warning disable CS0067
	public event PageFinishedDelegate OnPageFinished;
	public event PageErrorReceivedDelegate OnPageErrorReceived;
#pragma warning restore CS0067
	public event ShouldCloseDelegate OnShouldClose;
	public event MessageReceivedDelegate OnMessageReceived;

	static UniWebView shown;

	readonly List<string> schemes = new List<string>();
	string url = string.Empty;

	public Rect Frame { get; set; }

	/// <summary>
	/// The web view on screen, if any: the host sends it links and the back key.
	/// </summary>
	public static UniWebView Shown => shown;

	public void Load(string address)
	{
		url = address;
		if (shown == this)
		{
			Engine.Out.WriteLine("web view " + url);
		}
	}

	public void Show()
	{
		shown = this;
		Engine.Out.WriteLine("web view " + url);
	}

	public void Hide()
	{
		if (shown == this)
		{
			shown = null;
			Engine.Out.WriteLine("web view closed");
		}
	}

	// Nothing is drawn: there is no cache, spinner, toolbar or back button to set up.
	public void CleanCache() { }
	public void SetShowSpinnerWhileLoading(bool flag) { }
	public void SetSpinnerText(string text) { }
	public void SetBackButtonEnabled(bool enabled) { }
	public void SetShowToolbar(bool show) { }

	public void AddUrlScheme(string scheme)
	{
		if (!schemes.Contains(scheme))
		{
			schemes.Add(scheme);
		}
	}

	/// <summary>
	/// The shown page follows a link: one with an added scheme comes back as a message, another
	/// is loaded.
	/// </summary>
	public void FollowLink(string link)
	{
		int schemeEnd = link.IndexOf("://", StringComparison.Ordinal);
		if (schemeEnd > 0 && schemes.Contains(link.Substring(0, schemeEnd)))
		{
			OnMessageReceived?.Invoke(this, new UniWebViewMessage(link));
		}
		else
		{
			Load(link);
		}
	}

	/// <summary>
	/// The device's back key: the view hides when OnShouldClose answers true.
	/// </summary>
	public void PressBack()
	{
		if (OnShouldClose == null || OnShouldClose(this))
		{
			Hide();
		}
	}
}
