/*
 * Holds the static HTTP and XML-RPC components and the server address strings the client uses for
 * its RPC calls.
 */
using System.Xml.Serialization;
using Kingdoms;
using System.Reflection.Emit;

namespace Kingdoms
{
	public class RPCGlobals
	{
		public static WelneVan.Unity.HTTP.HTTPComponent HTTP;
		public static WelneVan.Unity.XMLRPC.XMLRPCComponent XMLRPC;


        /// <summary>
        /// Reads straight through to HTTP, so HTTP must be assigned before this is read or the read
        /// throws NullReferenceException.
        /// </summary>
        public static bool ProcessingHTTP
        {
            get
            {
                return HTTP.Processing;
            }
        }



        public const string RPC_ENDPOINT = "rpc.aspx";
        public const string RPC_PATH = "KingdomsRPC";

        /// <summary>
        /// Static rather than const, so it can be reassigned at run time while the other addresses
        /// stay fixed.
        /// </summary>
        public static string URL_CURRENT_GAME_WEB_SERVER = "http://game-server.example/KingdomsRPC/rpc.aspx";

        public const string URL_DEV_PROFILE_SITE = "http://dev-login.example/services/auth.php";
        public const string URL_DEV_ENGLISH_WEBSERVER = "http://game-server.example/KingdomsRPC/rpc.aspx";

    }
}
