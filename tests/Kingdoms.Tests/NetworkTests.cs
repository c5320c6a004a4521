/*
 * Tests the game's two RPC components against a real HTTP server on the loopback address that
 * answers exactly one request. Serve hands each request body to a function the test supplies, and
 * that function runs on a background thread. RunFramesUntil then pumps engine frames until the
 * component's callback has filled in a result. The game-server test checks that a call begun on
 * another thread delivers its reply on the thread that runs the frames. The XML-RPC test checks
 * the encoded request, the decoded reply and the typed accessors of XMLRPCResponse.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using CommonTypes;
using Stronghold.AuthClient;
using UnityEngine;
using UnityEngine.Internal;
using WelneVan.Unity.HTTP;
using WelneVan.Unity.XMLRPC;
using Xunit;

namespace Kingdoms.Tests
{
	// The engine loop is one for the whole program: tests that run frames share this collection and so never run at once.
	[Collection("EngineLoop")]
	public class NetworkTests
	{
		// A one-request HTTP server on 127.0.0.1; answer gets the request body and gives the reply.
		private static string Serve(Func<byte[], byte[]> answer)
		{
			// Binding to port 0 lets the OS choose a free port. The probe is stopped at once so
			// that HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			// The listener is started before the URL is returned, so a request sent right away
			// still finds it. The thread is a background thread, so if no request ever comes, its
			// blocked GetContext call does not keep the process alive.
			new Thread(() =>
			{
				// Only one request is taken. The listener is stopped afterwards, so each call to
				// Serve answers exactly one call.
				HttpListenerContext context = listener.GetContext();
				MemoryStream body = new MemoryStream();
				context.Request.InputStream.CopyTo(body);
				byte[] reply = answer(body.ToArray());
				// The length is set before the body is written, so the reply is sent with a fixed
				// length.
				context.Response.ContentLength64 = reply.Length;
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
				listener.Stop();
			}) { IsBackground = true }.Start();
			return url;
		}

		/// <summary>
		/// Runs a frame every 5 ms until done returns true or 20 seconds have passed. A stuck call
		/// therefore fails the test instead of hanging it.
		/// </summary>
		private static void RunFramesUntil(Func<bool> done)
		{
			DateTime giveUp = DateTime.Now.AddSeconds(20);
			while (!done() && DateTime.Now < giveUp)
			{
				EngineLoop.RunFrame();
				Thread.Sleep(5);
			}
			// done is checked once more after the loop, so a result that arrives on the last frame
			// still passes.
			Assert.True(done());
		}

		[Fact]
		public void GameServerCallSendsMethodAndArgumentsAndGivesBackTheReturnObjectOnTheMainThread()
		{
			EngineLoop.Reset();
			HTTPComponent http = new GameObject("RPC").AddComponent<HTTPComponent>();
			object[] sent = null;
			string url = Serve(body =>
			{
				// The request body is a BinaryFormatter-serialized object[]: the method name
				// first, then the argument array, as the asserts below check.
				sent = (object[])new BinaryFormatter().Deserialize(new MemoryStream(body));
				GetResourceLevel_ReturnType reply = new GetResourceLevel_ReturnType();
				// The reply is marked as succeeded, so the client reads Success as true.
				reply.SetAsSucceeded();
				MemoryStream stream = new MemoryStream();
				new BinaryFormatter().Serialize(stream, reply);
				return stream.ToArray();
			});
			Response response = null;
			Thread mainThread = Thread.CurrentThread;
			Thread callbackThread = null;
			// Started from another thread, as the world download does.
			Thread worker = new Thread(() => http.beginRPC(url, "GetResourceLevel", new object[] { 7, 8, 12, 3 }, r => { response = r; callbackThread = Thread.CurrentThread; }));
			worker.Start();
			// Join makes sure beginRPC has returned before Processing is checked. Processing is
			// still true here because the reply has not yet been handled.
			worker.Join();
			Assert.True(http.Processing);

			// response is set only by the callback, which runs only while frames are pumped on
			// this thread.
			RunFramesUntil(() => response != null);

			Assert.Equal(200, response.status);
			Assert.True(((GetResourceLevel_ReturnType)response.ReturnedObject).Success);
			Assert.Equal("GetResourceLevel", sent[0]);
			Assert.Equal(new object[] { 7, 8, 12, 3 }, (object[])sent[1]);
			// The callback ran on the thread that pumps frames, not on the worker that started the
			// call.
			Assert.Same(mainThread, callbackThread);
			Assert.False(http.Processing);
		}

		[Fact]
		public void XmlRpcCallSendsTheRequestStructAndReadsTheReplyStruct()
		{
			EngineLoop.Reset();
			XMLRPCComponent xmlrpc = new GameObject("RPC").AddComponent<XMLRPCComponent>();
			string request = null;
			string url = Serve(body =>
			{
				request = Encoding.UTF8.GetString(body);
				// The message value has no type tag, which XML-RPC reads as a string. "&amp;"
				// decodes to "&".
				return Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><methodResponse><params><param><value><struct>" +
					"<member><name>successcode</name><value><int>1</int></value></member>" +
					"<member><name>message</name><value>Name &amp; e-mail set</value></member>" +
					"</struct></value></param></params></methodResponse>");
			});
			Uri endpoint = new Uri(url);
			// The provider is pointed at the local server by scheme, host, port as a string, and
			// path. It sends its calls through the XMLRPC component.
			XmlRpcGuestProvider provider = XmlRpcGuestProvider.CreateForEndpoint("http", endpoint.Host, endpoint.Port.ToString(), "/services/auth.php", xmlrpc);
			XmlRpcGuestRequest guest = new XmlRpcGuestRequest();
			guest.UserGUID = "abc";
			// The angle brackets check that the request escapes them, giving "Tom &lt;T&gt;".
			guest.Username = "Tom <T>";
			IGuestResponse answer = null;
			provider.SetUsernameAndEmail(guest, (sender, r) => answer = r, null);

			RunFramesUntil(() => answer != null);

			Assert.Equal(1, answer.SuccessCode);
			Assert.Equal("Name & e-mail set", answer.Message);
			Assert.Contains("<methodName>setusernameandemail</methodName>", request);
			Assert.Contains("<member><name>username</name><value><string>Tom &lt;T&gt;</string></value></member>", request);
			Assert.Contains("<member><name>userguid</name><value><string>abc</string></value></member>", request);

			// The reply is parsed directly, with no network call, to test the typed accessors on
			// their own.
			XMLRPCResponse reply = XMLRPCResponse.Parse("<?xml version=\"1.0\"?><methodResponse><params><param><value><struct>" +
				"<member><name>secondsbetweencards</name><value><struct><member><name>3</name><value><i4>3600</i4></value></member></struct></value></member>" +
				"<member><name>worlds</name><value><array><data><value><struct><member><name>id</name><value><int>5</int></value></member></struct></value></data></array></value></member>" +
				"</struct></value></param></params></methodResponse>");
			// Member names become integer keys: "3" maps to the i4 value 3600.
			Assert.Equal(3600, reply.GetIntDictionary("secondsbetweencards")[3]);
			// Each array element becomes one dictionary, so the first struct's "id" is 5.
			Assert.Equal(5, reply.GetVectorList("worlds")[0]["id"]);
			// A member that is missing reads as null through GetScalarString.
			Assert.Null(reply.GetScalarString("message"));
			// This reply has no "successcode" member, and GetScalarInt throws rather than
			// returning a default.
			Assert.ThrowsAny<Exception>(() => reply.GetScalarInt("successcode"));
		}
	}
}
