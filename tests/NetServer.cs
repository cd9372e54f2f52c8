using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// A local HTTP server on this machine that answers every GET with 200, for the net check.
/// </summary>
public sealed class NetServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();

	public string Url { get; }

	public NetServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = $"http://127.0.0.1:{port}/";
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			try
			{
				HttpListenerContext context = await listener.GetContextAsync();
				context.Response.StatusCode = 200;
				context.Response.Close();
			}
			catch (Exception)
			{
				return;
			}
		}
	}

	public void Dispose() => listener.Close();
}
