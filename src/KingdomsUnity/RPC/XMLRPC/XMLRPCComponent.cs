/*
 * Sends XML-RPC calls over Unity's WWW and delivers each parsed XMLRPCResponse to a callback.
 * beginXMLRPC and Update share the waiting queue under a lock. Update turns each entry into a
 * coroutine that runs Post, waits for the transfer, then runs Read. writeValue recurses, so nested
 * tables and lists become nested structs and arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
using UnityEngine;

namespace WelneVan.Unity.XMLRPC
{
	public delegate void XMLRPCRequestDelegate(XMLRPCResponse response);

	/// <summary>
	/// Makes XML-RPC calls to the profile, cards and shield servers: the parameters go out as one
	/// struct, and the callback gets the parsed reply on the main thread. Calls may be started from
	/// any thread; they are queued and sent from Update.
	/// </summary>
	public class XMLRPCComponent : MonoBehaviour
	{
		private class Request
		{
			public string url;
			public string methodName;
			public Hashtable parameters;
			public XMLRPCRequestDelegate callback;
		}

		/// <summary>
		/// Both sides lock the queue itself, because other threads enqueue while the main thread
		/// dequeues.
		/// </summary>
		private readonly Queue<Request> waiting = new Queue<Request>();

		public void beginXMLRPC(string url, string methodName, Hashtable parameters, XMLRPCRequestDelegate callback)
		{
			lock (waiting)
			{
				waiting.Enqueue(new Request { url = url, methodName = methodName, parameters = parameters, callback = callback });
			}
		}

		public void Update()
		{
			lock (waiting)
			{
				while (waiting.Count > 0)
				{
					// Coroutines can only start on the main thread, so starting waits for Update;
					// dequeuing inside the lock means each request is started once.
					StartCoroutine(perform(waiting.Dequeue()));
				}
			}
		}

		private IEnumerator perform(Request request)
		{
			WWW www = Post(request.url, request.methodName, request.parameters);
			// Suspends the coroutine until the transfer ends, so Read always sees a finished
			// request.
			yield return www;
			XMLRPCResponse response = Read(www);
			if (request.callback != null)
			{
				request.callback(response);
			}
		}

		/// <summary>
		/// Starts the call: one methodCall with the parameters as its single struct.
		/// </summary>
		public static WWW Post(string url, string methodName, Hashtable parameters)
		{
			StringBuilder call = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>");
			call.Append(SecurityElement.Escape(methodName)).Append("</methodName><params><param>");
			// The table becomes one struct parameter: {"id": 7} is written as
			// <value><struct><member><name>id</name><value><int>7</int></value></member></struct></value>.
			writeValue(call, parameters);
			call.Append("</param></params></methodCall>");
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "text/xml";
			return new WWW(url, Encoding.UTF8.GetBytes(call.ToString()), headers);
		}

		/// <summary>
		/// The reply of a finished call.
		/// </summary>
		public static XMLRPCResponse Read(WWW www)
		{
			// A transport error returns a failed response without parsing the body.
			if (www.error != null)
			{
				Debug.LogWarning("XML-RPC call to " + www.url + " failed: " + www.error);
				return XMLRPCResponse.Failed(www.error);
			}
			return XMLRPCResponse.Parse(www.text);
		}

		private static void writeValue(StringBuilder xml, object value)
		{
			xml.Append("<value>");
			if (value == null)
			{
				xml.Append("<nil/>");
			}
			else if (value is string)
			{
				xml.Append("<string>").Append(SecurityElement.Escape((string)value)).Append("</string>");
			}
			else if (value is bool)
			{
				xml.Append("<boolean>").Append((bool)value ? "1" : "0").Append("</boolean>");
			}
			else if (value is int || value is short || value is byte || value is long)
			{
				xml.Append("<int>").Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append("</int>");
			}
			else if (value is double || value is float || value is decimal)
			{
				// "R" keeps enough digits to read back the same double, and the invariant culture
				// writes 1.5 with a dot, not a comma.
				xml.Append("<double>").Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture)).Append("</double>");
			}
			else if (value is DateTime)
			{
				xml.Append("<dateTime.iso8601>").Append(((DateTime)value).ToString("yyyyMMdd'T'HH':'mm':'ss", CultureInfo.InvariantCulture)).Append("</dateTime.iso8601>");
			}
			else if (value is byte[])
			{
				xml.Append("<base64>").Append(Convert.ToBase64String((byte[])value)).Append("</base64>");
			}
			else if (value is IDictionary)
			{
				xml.Append("<struct>");
				foreach (DictionaryEntry member in (IDictionary)value)
				{
					xml.Append("<member><name>").Append(SecurityElement.Escape(member.Key.ToString())).Append("</name>");
					writeValue(xml, member.Value);
					xml.Append("</member>");
				}
				xml.Append("</struct>");
			}
			else if (value is IEnumerable)
			{
				xml.Append("<array><data>");
				foreach (object item in (IEnumerable)value)
				{
					writeValue(xml, item);
				}
				xml.Append("</data></array>");
			}
			else
			{
				// Any other type goes out as its invariant-culture text.
				xml.Append("<string>").Append(SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture))).Append("</string>");
			}
			xml.Append("</value>");
		}
	}
}
