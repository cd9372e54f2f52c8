// Replacement for the Internet Reachability Verifier asset-store plug-in, written from the game's
// calls: it checks with an HTTP GET to the URL in the setting VERIFIER_URL, again every few
// seconds. With no URL set it sends nothing and stays offline.
using System;
using System.Net.Http;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status
	{
		Offline,
		NetVerified
	}

	const float secondsBetweenChecks = 5;

	static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

	public static InternetReachabilityVerifier Instance { get; private set; }

	public Status status { get; private set; } = Status.Offline;

	float lastCheck = float.NegativeInfinity;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (Time.time - lastCheck < secondsBetweenChecks)
		{
			return;
		}
		lastCheck = Time.time;
		string url = Environment.GetEnvironmentVariable("VERIFIER_URL");
		status = !string.IsNullOrEmpty(url) && Answers(url) ? Status.NetVerified : Status.Offline;
	}

	/// <summary>
	/// A success status within the timeout verifies the net.
	/// </summary>
	static bool Answers(string url)
	{
		try
		{
			using HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
			return response.IsSuccessStatusCode;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
