// Stand-in for the Unity engine (UnityEngine.dll): WWW, a real HTTP(S) request on a background thread (loopback self-signed certificates accepted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	// GET without post data, POST with it; a coroutine that yields it waits until isDone.
	public class WWW : IDisposable
	{
		private static readonly object setupLock = new object();
		private static bool networkReady;

		private readonly byte[] postData;
		private readonly Dictionary<string, string> requestHeaders;
		private volatile bool done;
		private volatile WebRequest request;
		private byte[] data;
		private string errorText;
		private Dictionary<string, string> headersReceived = new Dictionary<string, string>();
		private float progressValue;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			this.postData = postData;
			requestHeaders = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
			SetUpNetwork();
			Thread worker = new Thread(Perform);
			worker.IsBackground = true;
			worker.Name = "WWW " + url;
			worker.Start();
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : progressValue; }
		}

		public string error
		{
			get { return done ? errorText : null; }
		}

		public byte[] bytes
		{
			get { return done && data != null ? data : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
				{
					return Encoding.UTF8.GetString(b, 3, b.Length - 3);
				}
				return Encoding.UTF8.GetString(b);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return done ? headersReceived : new Dictionary<string, string>(); }
		}

		public Texture2D texture
		{
			get { return Texture2D.FromEncoded(bytes, ""); }
		}

		public void Dispose()
		{
			WebRequest r = request;
			if (r != null && !done)
			{
				r.Abort();
			}
		}

		private static bool IsLoopback(string host)
		{
			if (host == null)
			{
				return false;
			}
			host = host.Trim('[', ']');
			return host == "127.0.0.1" || host == "::1" || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase);
		}

		private static void SetUpNetwork()
		{
			lock (setupLock)
			{
				if (networkReady)
				{
					return;
				}
				networkReady = true;
				try
				{
					ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
				}
				catch (NotSupportedException)
				{
				}
				// Assigns the process-wide .NET certificate callback, so it applies to every
				// HttpWebRequest made in the process, not only to this class's requests. Unity's
				// own WWW does its networking natively and does not replace this callback.
				ServicePointManager.ServerCertificateValidationCallback = AcceptCertificate;
			}
		}

		// Any valid certificate; a failing one only from the loopback server stand-in.
		private static bool AcceptCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			if (errors == SslPolicyErrors.None)
			{
				return true;
			}
			HttpWebRequest web = sender as HttpWebRequest;
			string host = web != null ? web.RequestUri.Host : sender as string;
			return IsLoopback(host);
		}

		private void Perform()
		{
			try
			{
				WebRequest req = WebRequest.Create(url);
				request = req;
				HttpWebRequest http = req as HttpWebRequest;
				req.Method = postData != null ? "POST" : "GET";
				if (http != null)
				{
					http.ServicePoint.Expect100Continue = false;
					if (IsLoopback(http.RequestUri.Host))
					{
						http.Proxy = null;
					}
				}
				foreach (KeyValuePair<string, string> header in requestHeaders)
				{
					ApplyHeader(req, header.Key, header.Value);
				}
				if (postData != null)
				{
					if (string.IsNullOrEmpty(req.ContentType))
					{
						req.ContentType = "application/x-www-form-urlencoded";
					}
					req.ContentLength = postData.Length;
					using (Stream body = req.GetRequestStream())
					{
						body.Write(postData, 0, postData.Length);
					}
				}
				WebResponse response;
				try
				{
					response = req.GetResponse();
				}
				catch (WebException e) when (e.Response != null)
				{
					response = e.Response;
				}
				using (response)
				{
					ReadResponse(response);
				}
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		private static void ApplyHeader(WebRequest req, string name, string value)
		{
			HttpWebRequest http = req as HttpWebRequest;
			switch (name.ToLowerInvariant())
			{
				case "content-type":
					req.ContentType = value;
					return;
				case "content-length":
				case "connection":
				case "expect":
					return;
			}
			if (http != null)
			{
				switch (name.ToLowerInvariant())
				{
					case "user-agent":
						http.UserAgent = value;
						return;
					case "accept":
						http.Accept = value;
						return;
					case "referer":
						http.Referer = value;
						return;
					case "host":
						http.Host = value;
						return;
				}
			}
			req.Headers[name] = value;
		}

		private void ReadResponse(WebResponse response)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string key in response.Headers.AllKeys)
			{
				headers[key.ToUpperInvariant()] = response.Headers[key];
			}
			HttpWebResponse http = response as HttpWebResponse;
			int status = 200;
			if (http != null)
			{
				status = (int)http.StatusCode;
				headers["STATUS"] = "HTTP/" + http.ProtocolVersion + " " + status + " " + http.StatusDescription;
			}
			long expected = response.ContentLength;
			MemoryStream buffer = new MemoryStream();
			using (Stream stream = response.GetResponseStream())
			{
				byte[] chunk = new byte[16384];
				int read;
				while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
				{
					buffer.Write(chunk, 0, read);
					if (expected > 0)
					{
						progressValue = Math.Min(0.99f, (float)buffer.Length / expected);
					}
				}
			}
			data = buffer.ToArray();
			headersReceived = headers;
			if (status < 200 || status > 299)
			{
				errorText = status + " " + (http != null ? http.StatusDescription : "");
			}
		}
	}
}
