// Stand-in for the XML-RPC.NET library (CookComputing.XmlRpc): the members the client uses that the in-tree shim lacks.
using System;

namespace CookComputing.XmlRpc
{
	/// <summary>
	/// Names the XML-RPC struct member a field maps to; XMLRPCKingdomsHelper reads Member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class XmlRpcMemberAttribute : Attribute
	{
		public XmlRpcMemberAttribute(string member)
		{
			Member = member;
		}

		public string Member { get; private set; }
	}

	/// <summary>
	/// The default endpoint of a proxy interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
	public class XmlRpcUrlAttribute : Attribute
	{
		public XmlRpcUrlAttribute(string url)
		{
			Uri = url;
		}

		public string Uri { get; private set; }
	}

	/// <summary>
	/// Base of the proxy interfaces.
	/// </summary>
	public interface IXmlRpcProxy
	{
	}
}
