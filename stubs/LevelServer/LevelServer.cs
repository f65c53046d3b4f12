// Stand-in for the game's level server (get.php, dynamicField.php, update.php): a small local HTTP server.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class LevelServer
{
	private HttpListener listener = new HttpListener();
	private string levels;

	public string Url { get; private set; }
	// For tests: the JsonData last posted to update.php (null until then).
	public string Uploaded { get; private set; }

	// Serves the levels of the bundled levels file until the first upload.
	public static LevelServer Start(string bundledLevelsPath)
	{
		LevelServer server = new LevelServer();
		server.levels = JObject.Parse(File.ReadAllText(bundledLevelsPath))["data"]["JsonData"].ToString();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.Url = "http://127.0.0.1:" + port;
		server.listener.Prefixes.Add(server.Url + "/");
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try
			{
				string answer = Answer(context.Request);
				Reply(context.Response, answer == null ? 404 : 200, answer ?? "Not found");
			}
			catch (Exception e)
			{
				Reply(context.Response, 500, e.Message);
			}
		}
	}

	private string Answer(HttpListenerRequest request)
	{
		switch (request.Url.Segments.Last())
		{
		case "get.php":
			JArray data = new JArray(JObject.Parse(levels).Properties().Select(p => new JObject(new JProperty("JsonData", p.Value.ToString(Formatting.None)))));
			return new JObject(new JProperty("data", data)).ToString(Formatting.None);
		case "dynamicField.php":
			JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LevelServer", "settings.json")));
			return new JObject(new JProperty("data", settings)).ToString(Formatting.None);
		case "update.php":
			string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			string posted = System.Web.HttpUtility.ParseQueryString(body)["JsonData"];
			levels = posted;
			Uploaded = posted;
			return "{\"status\":\"success\"}";
		default:
			return null;
		}
	}

	private static void Reply(HttpListenerResponse response, int status, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		response.StatusCode = status;
		response.ContentType = "application/json";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}
}
