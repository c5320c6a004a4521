using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using UnityEngine;

namespace WelneVan.Unity.HTTP
{
	public delegate void WebRequestDelegate(Response response);

	/// <summary>
	/// One finished web request. status is the HTTP status code, 0 when no server answered.
	/// </summary>
	public class Response
	{
		public int status;
		public object ReturnedObject;
		public string Text;
		public Texture2D texture;
	}

	/// <summary>
	/// Sends the game's web requests with WWW. Requests may be started from any thread (the world
	/// download runs on its own); they are queued, sent from Update, and every callback runs on
	/// the main thread. A game server call (beginRPC) posts the method name and its arguments and
	/// gets back the call's return object, both serialized with the BinaryFormatter.
	/// </summary>
	public class HTTPComponent : MonoBehaviour
	{
		private class Request
		{
			public string url;
			public byte[] body;
			public Dictionary<string, string> headers;
			public WebRequestDelegate callback;
			public bool rpc;
			public bool texture;
		}

		private readonly Queue<Request> waiting = new Queue<Request>();
		private int pending;

		/// <summary>
		/// True from the moment a request is started until its callback has returned.
		/// </summary>
		public bool Processing
		{
			get { return Thread.VolatileRead(ref pending) > 0; }
		}

		public void beginRPC(string url, string method, object[] args, WebRequestDelegate callback)
		{
			MemoryStream body = new MemoryStream();
			new BinaryFormatter().Serialize(body, new object[] { method, args });
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/octet-stream";
			send(new Request { url = url, body = body.ToArray(), headers = headers, callback = callback, rpc = true });
		}

		/// <summary>
		/// A GET; with texture set the reply is read as an image into Response.texture.
		/// </summary>
		public void beginGetRequest(string url, WebRequestDelegate callback, bool texture)
		{
			send(new Request { url = url, callback = callback, texture = texture });
		}

		/// <summary>
		/// A form POST; the reply's text comes back in Response.Text.
		/// </summary>
		public void beginPostRequest(string url, WebRequestDelegate callback, Dictionary<string, string> form)
		{
			StringBuilder body = new StringBuilder();
			foreach (KeyValuePair<string, string> field in form)
			{
				if (body.Length > 0)
				{
					body.Append('&');
				}
				body.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value ?? string.Empty));
			}
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/x-www-form-urlencoded";
			send(new Request { url = url, body = Encoding.UTF8.GetBytes(body.ToString()), headers = headers, callback = callback });
		}

		private void send(Request request)
		{
			lock (waiting)
			{
				Interlocked.Increment(ref pending);
				waiting.Enqueue(request);
			}
		}

		public void Update()
		{
			lock (waiting)
			{
				while (waiting.Count > 0)
				{
					StartCoroutine(perform(waiting.Dequeue()));
				}
			}
		}

		private IEnumerator perform(Request request)
		{
			WWW www = request.body == null ? new WWW(request.url) : new WWW(request.url, request.body, request.headers);
			yield return www;
			try
			{
				Response response = new Response();
				response.status = statusOf(www);
				if (response.status == 200)
				{
					if (request.rpc)
					{
						response.ReturnedObject = new BinaryFormatter().Deserialize(new MemoryStream(www.bytes));
					}
					else if (request.texture)
					{
						response.texture = www.texture;
					}
					else
					{
						response.Text = www.text;
					}
				}
				else
				{
					Debug.LogWarning("HTTP request to " + request.url + " failed: " + www.error);
				}
				if (request.callback != null)
				{
					request.callback(response);
				}
			}
			finally
			{
				Interlocked.Decrement(ref pending);
			}
		}

		/// <summary>
		/// The status code from the "HTTP/1.1 200 OK" status line, 0 when none came back.
		/// </summary>
		private static int statusOf(WWW www)
		{
			string line;
			int status;
			if (www.responseHeaders.TryGetValue("STATUS", out line))
			{
				string[] parts = line.Split(' ');
				if (parts.Length > 1 && int.TryParse(parts[1], out status))
				{
					return status;
				}
			}
			return www.error == null ? 200 : 0;
		}
	}
}
