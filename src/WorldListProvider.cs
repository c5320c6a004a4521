/*
 * Fetches the game world list from the profile server over XML-RPC and stores it in
 * GameState.WorldList, which the WorldList property reads and writes. Offline requests send only
 * the device identifier. Online requests also send the user GUID and session ID with hyphens
 * removed. Both end handlers replace the stored list only when the reply carries one, and they log
 * exceptions. Only the online handler then calls the optional callback, which is kept in a static
 * field set by the three-argument overload.
 */
using System;
using System.Collections.Generic;

using Stronghold.AuthClient;

using CommonTypes;

using Kingdoms;

public class WorldListProvider
{

    public delegate void WorldListResponseCallback();


    /// <summary>
    /// Never cleared after firing. Once set, it is called again after later online fetches, even
    /// those started through the two-argument overload.
    /// </summary>
    static WorldListResponseCallback responseCallback;

    

    #region properties and methods
    public static List<WorldInfo> WorldList
    {
        get
        {
            return global::Kingdoms.Unity.Game.GameState.WorldList;
        }
        set
        {
            global::Kingdoms.Unity.Game.GameState.WorldList = value;
        }
    }
    public static WorldInfo GetWorld(int worldID)
    {
        // Linear search by KingdomsWorldID; returns null when no world matches.
        foreach (WorldInfo world in WorldList)
        {
            if (world.KingdomsWorldID == worldID)
            {
                return world;
            }
        }
        return null;
    }

    public static string GetWorldShortDesc(WorldInfo world)
    {
        // Only worlds with both cultures set to "ru" get the translated word. For example, "World
        // 3*" becomes "Мир 3" there and "World 3" elsewhere.
        if (world.Supportculture == "ru" && world.MapCulture == "ru")
        {
            string shortDesc = world.ShortDesc.Replace("*", string.Empty);
            shortDesc = shortDesc.Replace("World", "Мир");
            return shortDesc;
        }
        else
        {
            return world.ShortDesc.Replace("*", string.Empty);
        }
    }


    public static void beginGetWorldListOffline()
    {

        XmlRpcAuthProvider pro = XmlRpcAuthProvider.CreateForEndpoint(
                 URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, 
                 RPCGlobals.XMLRPC);

        XmlRpcAuthRequest req = new XmlRpcAuthRequest(string.Empty, string.Empty, string.Empty, string.Empty, null, string.Empty,
            UnityEngine.SystemInfo.deviceUniqueIdentifier, string.Empty);
        

        pro.GetWorlds(req, endGetWorldsOffline, null);
    }



    public static void beginGetWorldListOnline(string userGUID, string sessionGUID)
    {
        XmlRpcAuthProvider pro = XmlRpcAuthProvider.CreateForEndpoint(
                  URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath,
                  RPCGlobals.XMLRPC);

        // Hyphens are stripped from both identifiers, so "ab-cd" is sent as "abcd".
        XmlRpcAuthRequest req = new XmlRpcAuthRequest(userGUID.Replace("-", string.Empty), string.Empty, string.Empty, string.Empty, 
            null, string.Empty, UnityEngine.SystemInfo.deviceUniqueIdentifier, string.Empty);
        req.SessionID = sessionGUID.Replace("-", string.Empty);
        

        pro.GetWorlds(req, endGetWorldsOnline, null);
    }

    public static void beginGetWorldListOnline(string userGUID, string sessionGUID, WorldListResponseCallback callback)
    {
        // Stored before the request starts, so it is already in place when the reply handler runs.
        responseCallback = callback;
        beginGetWorldListOnline(userGUID, sessionGUID);
    }

    public static void endGetWorldsOffline(IAuthProvider sender, IAuthResponse response)
    {
        XmlRpcAuthResponse rpcResponse = (XmlRpcAuthResponse)response;

        try
        {
            // A reply without a list leaves the previously stored list untouched.
            if (rpcResponse.WorldList != null)
            {
                WorldList = rpcResponse.WorldList;

            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
        }




    }
    public static void endGetWorldsOnline(IAuthProvider sender, IAuthResponse response)
    {
        XmlRpcAuthResponse rpcResponse = (XmlRpcAuthResponse)response;

        try
        {
            if (rpcResponse.WorldList != null)
            {
                WorldList = rpcResponse.WorldList;

            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
        }

        // if someone asked to be called back, well, call them back
        if (responseCallback != null)
        {
            responseCallback(); 
        }
    }
    #endregion
}
