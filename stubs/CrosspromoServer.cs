// Stand-in for the cross-promotion web server: answers each request on 127.0.0.1 with the file of
// that name from a data folder (X.php is served from X.xml, where "{server}" reads as this server's
// address), and prints each report that ReportReceiver.php receives, answering "OK".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class CrosspromoServer : IDisposable {

	readonly HttpListener Listener = new HttpListener();
	readonly string DataFolder;
	public readonly string BaseUrl;

	public CrosspromoServer (string dataFolder, int port = 0)
	{
		DataFolder = dataFolder;
		if (port == 0)
		{
			TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
			Probe.Start();
			port = ((IPEndPoint)Probe.LocalEndpoint).Port;
			Probe.Stop();
		}
		BaseUrl = "http://127.0.0.1:" + port + "/";
		Listener.Prefixes.Add(BaseUrl);
		Listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve ()
	{
		while (true)
		{
			HttpListenerContext Context;
			try { Context = Listener.GetContext(); }
			catch (Exception) { return; }
			string Name = Context.Request.Url.AbsolutePath.TrimStart('/');
			string DataFile = Path.Combine(DataFolder, Name.EndsWith(".php") ? Name.Substring(0, Name.Length - 4) + ".xml" : Name);
			byte[] Body = new byte[0];
			if (Name == "ReportReceiver.php")
			{
				Console.WriteLine("[server] report " + Context.Request.Url.Query.TrimStart('?'));
				Body = Encoding.UTF8.GetBytes("OK");
			}
			else if (File.Exists(DataFile) && DataFile.EndsWith(".xml"))
				Body = Encoding.UTF8.GetBytes(File.ReadAllText(DataFile).Replace("{server}", BaseUrl.TrimEnd('/')));
			else if (File.Exists(DataFile))
				Body = File.ReadAllBytes(DataFile);
			else
				Context.Response.StatusCode = 404;
			Context.Response.OutputStream.Write(Body, 0, Body.Length);
			Context.Response.Close();
		}
	}

	public void Dispose ()
	{
		Listener.Close();
	}
}
