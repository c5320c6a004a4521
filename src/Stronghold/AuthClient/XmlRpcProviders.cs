using System;
using System.Collections;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using System.Threading;
using KingdomsUnity.RPC.XMLRPC.KingdomsHelper;
using UnityEngine;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	public delegate void GuestEndResponseDelegate(IGuestProvider sender, IGuestResponse response);
	public delegate void AdvertsEndResponseDelegate(IAdProvider sender, IAdResponse response);
	public delegate void BPEndResponseDelegate(IBPProvider sender, IBPResponse response);

	// The providers and requests of the calls below, used as types only.
	public interface IShieldProvider { }
	public interface IPremiumOffersProvider { }
	public interface IPurchaseCountryProvider { }
	public interface IContestProvider { }
	public interface IContestRequest { }
	public interface IClaimFriendRewardsProvider { }
	public interface IClaimFriendRewardsRequest { }
	public interface IFriendInviteProvider { }
	public interface IFriendInviteRequest { }
	public interface INewPolicyProvider { }
	public interface INewPolicyRequest { }
	public interface IAdProvider { }
	public interface IAdRequest { }
	public interface IAdResponse { }

	/// <summary>
	/// What every XML-RPC provider of the profile site shares: its endpoint and the component
	/// that carries its calls. The endpoint is protocol://server:port + path.
	/// </summary>
	public abstract class XmlRpcProvider
	{
		public string EndpointProtocol { get; set; }
		public string EndpointServerName { get; set; }
		public string EndpointServerPort { get; set; }
		public string EndpointServerPath { get; set; }
		public XMLRPCComponent Component { get; set; }

		public string EndpointUri
		{
			get { return EndpointProtocol + "://" + EndpointServerName + ":" + EndpointServerPort + EndpointServerPath; }
		}

		protected static T Create<T>(string protocol, string server, string port, string path, XMLRPCComponent component) where T : XmlRpcProvider, new()
		{
			return new T { EndpointProtocol = protocol, EndpointServerName = server, EndpointServerPort = port, EndpointServerPath = path, Component = component };
		}

		/// <summary>
		/// Sends the request struct as the call's parameters; the reply struct comes back filled
		/// in, or, when no reply came, with only its success code (0) and message set.
		/// </summary>
		protected void Call<T>(string method, object request, Action<T> onReply) where T : struct
		{
			Call<T>(method, request, (reply, error) => onReply(reply));
		}

		/// <summary>
		/// The same call; the callback also gets why no reply came (null when one came).
		/// </summary>
		protected void Call<T>(string method, object request, Action<T, string> onReply) where T : struct
		{
			Component.beginXMLRPC(EndpointUri, method, XMLRPCKingdomsHelper.StructToHashtable(request), response => onReply(Fill<T>(response), response.Error));
		}

		/// <summary>
		/// The same call, waiting for the reply for at most timeout milliseconds.
		/// </summary>
		protected T CallAndWait<T>(string method, object request, int timeout) where T : struct
		{
			WWW www = XMLRPCComponent.Post(EndpointUri, method, XMLRPCKingdomsHelper.StructToHashtable(request));
			DateTime giveUp = DateTime.Now.AddMilliseconds(timeout);
			while (!www.isDone && DateTime.Now < giveUp)
			{
				Thread.Sleep(10);
			}
			return Fill<T>(www.isDone ? XMLRPCComponent.Read(www) : XMLRPCResponse.Failed("no reply"));
		}

		private static T Fill<T>(XMLRPCResponse response) where T : struct
		{
			object reply = XMLRPCKingdomsHelper.PopulateCookResponse(response, new T());
			if (response.Error != null)
			{
				Hashtable failure = new Hashtable();
				failure["successcode"] = 0;
				failure["message"] = response.Error;
				reply = XMLRPCKingdomsHelper.PopulateCookResponse(XMLRPCResponse.FromMembers(failure), reply);
			}
			return (T)reply;
		}

		/// <summary>
		/// Reads an XML-RPC list reply (an array or a struct keyed by position) as strings.
		/// </summary>
		public static List<string> StringList(object raw)
		{
			List<string> result = new List<string>();
			IEnumerable values = raw is IDictionary ? ((IDictionary)raw).Values : raw as IEnumerable;
			if (values != null && !(raw is string))
			{
				foreach (object value in values)
				{
					result.Add(Convert.ToString(value));
				}
			}
			return result;
		}
	}
}
