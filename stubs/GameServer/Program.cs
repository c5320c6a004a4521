// Stand-in for the game's servers (game RPC, profile sign-in, cards, shield designer): answers every call successfully with little data, on 127.0.0.1 over HTTPS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// One HTTPS listener for all the servers: POST /KingdomsRPC/rpc.aspx is the game server
	/// (BinaryFormatter), any other POST is an XML-RPC call to the profile, cards or shield server,
	/// and /shield/data/... gives the (empty) shield files.
	/// Options: --port=8443, --pfx=server.pfx (password "kingdoms"), --password=kingdoms (the
	/// password every e-mail address signs in with), --tutorial-stage=0 (14: tutorial done),
	/// --new-player (the player has no village yet), --rank=0 (the player's rank), --armies (the player's
	/// units on the move), --stocked (goods, troops, merchants, research points and honour), --quest-done=2
	/// (the player's quest 2 is reached, until handed in), --monks (a monk at home, ready to send),
	/// --advent (today's advent calendar doors are shut, and the one chance wins),
	/// --plough (the Plough researched, the research advisor's first task),
	/// --barracks (Conscription researched, gold and idle villagers, troops kept as they change),
	/// --invited (another faction invites the player), --faction (the player leads a faction in a house),
	/// --market (a market in the village and a second village, 4),
	/// --new-account (the account is under 30 days old, too young for vacation mode),
	/// --vassal-invite (the other player's village asks the player's village to be its vassal),
	/// --steward (the player is the parish's steward, holding its capital),
	/// --seventh-age (the world is in its seventh age, the age of the royal towers).
	/// </summary>
	public static class Program
	{
		public static int Port = 8443;
		public static string Password = "kingdoms";

		/// <summary>
		/// False drops every request unanswered, as a server that has gone down.
		/// </summary>
		public static bool Answering = true;

		public static int Main(string[] args)
		{
			string pfx = "server.pfx";
			foreach (string arg in args)
			{
				if (arg.StartsWith("--port=")) Port = int.Parse(arg.Substring(7));
				else if (arg.StartsWith("--pfx=")) pfx = arg.Substring(6);
				else if (arg.StartsWith("--password=")) Password = arg.Substring(11);
				else if (arg.StartsWith("--tutorial-stage=")) GameRpc.TutorialStage = int.Parse(arg.Substring(17));
				else if (arg == "--new-player") GameRpc.NewPlayer = true;
				else if (arg.StartsWith("--quest-done=")) GameRpc.QuestDone = int.Parse(arg.Substring(13));
				else if (arg.StartsWith("--rank=")) GameRpc.Rank = int.Parse(arg.Substring(7));
				else if (arg == "--monks") GameRpc.Monks = true;
				else if (arg == "--armies") GameRpc.Armies = true;
				else if (arg == "--stocked") GameRpc.Stocked = true;
				else if (arg == "--market") GameRpc.Market = true;
				else if (arg == "--advent") ProfileRpc.Advent = true;
				else if (arg == "--plough") GameRpc.Plough = true;
				else if (arg == "--invited") GameRpc.Invited = true;
				else if (arg == "--faction") GameRpc.InFaction = true;
				else if (arg == "--barracks") GameRpc.Barracks = true;
				else if (arg == "--vassal-invite") GameRpc.VassalInvite = true;
				else if (arg == "--steward") GameRpc.Steward = true;
				else if (arg == "--new-account") ProfileRpc.NewAccount = true;
				else if (arg == "--seventh-age") ProfileRpc.SeventhAge = true;
			}
			X509Certificate2 certificate = new X509Certificate2(pfx, "kingdoms");
			TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Console.WriteLine("Game server stand-in on https://127.0.0.1:" + Port + "/");
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client, certificate)) { IsBackground = true }.Start();
			}
		}

		private static void Serve(TcpClient client, X509Certificate2 certificate)
		{
			if (!Answering)
			{
				client.Close();
				return;
			}
			try
			{
				using (client)
				using (SslStream ssl = new SslStream(client.GetStream()))
				{
					ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
					string path;
					byte[] body = ReadRequest(ssl, out path);
					string type = "text/xml";
					string status = "200 OK";
					byte[] reply;
					if (path.StartsWith("/shield/data/", StringComparison.OrdinalIgnoreCase))
					{
						// No player has a shield yet.
						type = "application/octet-stream";
						reply = new byte[0];
					}
					else if (path.StartsWith("/KingdomsRPC/rpc.aspx", StringComparison.OrdinalIgnoreCase))
					{
						type = "application/octet-stream";
						reply = GameRpc.Answer(body);
					}
					else if (path.StartsWith("/christmas/api/", StringComparison.OrdinalIgnoreCase))
					{
						type = "application/json";
						reply = Encoding.UTF8.GetBytes(ProfileRpc.AdventCalendar(Encoding.UTF8.GetString(body)));
					}
					else if (body.Length > 0)
					{
						reply = Encoding.UTF8.GetBytes(ProfileRpc.Answer(Encoding.UTF8.GetString(body)));
					}
					else
					{
						status = "404 Not Found";
						reply = new byte[0];
					}
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
					ssl.Write(head, 0, head.Length);
					ssl.Write(reply, 0, reply.Length);
					ssl.Flush();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("request failed: " + e.Message);
			}
		}

		/// <summary>
		/// Reads the request line, the headers and a body of Content-Length bytes.
		/// </summary>
		private static byte[] ReadRequest(Stream stream, out string path)
		{
			StringBuilder head = new StringBuilder();
			while (!head.ToString().EndsWith("\r\n\r\n"))
			{
				int b = stream.ReadByte();
				if (b < 0)
				{
					throw new IOException("connection closed");
				}
				head.Append((char)b);
			}
			string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			path = lines[0].Split(' ')[1];
			int length = 0;
			foreach (string line in lines)
			{
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
				{
					length = int.Parse(line.Substring(15).Trim());
				}
			}
			byte[] body = new byte[length];
			for (int read = 0; read < length;)
			{
				int n = stream.Read(body, read, length - read);
				if (n <= 0)
				{
					throw new IOException("connection closed");
				}
				read += n;
			}
			Console.WriteLine(lines[0] + " (" + length + " bytes)");
			return body;
		}
	}
}
