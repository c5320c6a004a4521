/*
 * Keeps shields in memory: one static shield for the player, static thumbnail parts for every
 * element id, a lazily made empty shield per AI id, and per-world instances that hold one world's
 * shields keyed by user id. downloadWorldShieldsAsync registers the instance under its world id
 * and asks ShieldBehaviour for the world file. RespWorldCallbackUnity later parses the bytes and
 * swaps in the whole set at once. The player shield takes the same route through
 * RespPlayerCallbackUnity, which replaces the static PlayerShield. Callers check WorldAvailable or
 * WorldsRequireRefresh before reading with getWorldShield.
 */
using System;
using System.Collections.Generic;
using Kingdoms;

namespace Stronghold.ShieldClient
{
    /// <summary>
    /// Holds the player's shield, the shields of one world's players (downloaded as one file of
    /// records: user id and length as Int32, then that many bytes of the shield's binary form),
    /// and the thumbnails of every part for the shield designer.
    /// </summary>
    public class ShieldFactory
    {
        /// <summary>
        /// Callback run after a download's data is stored; a null callback is skipped.
        /// </summary>
        public delegate void AsyncDelegate();

        /// <summary>
        /// The shield image addresses from the sign-in answer, by name ("profile", ...).
        /// </summary>
        public static Dictionary<string, string> ShieldURL = new Dictionary<string, string>();
        /// <summary>
        /// The empty shield until a player download replaces it.
        /// </summary>
        public static Shield PlayerShield = new Shield(constants.GetEmptyShield());

        /// <summary>
        /// Keyed by element id and filled by CreateThumbnails; calling it again replaces the parts
        /// of ids still in the tables but keeps those of ids no longer there.
        /// </summary>
        public static Dictionary<int, Field> fieldThumbnails = new Dictionary<int, Field>();
        public static Dictionary<int, Ordinary> ordinaryThumbnails = new Dictionary<int, Ordinary>();
        public static Dictionary<int, Subordinary> subordinaryThumbnails = new Dictionary<int, Subordinary>();
        public static Dictionary<int, Charge> chargeThumbnails = new Dictionary<int, Charge>();

        /// <summary>
        /// One factory per world id, set when its download starts; a later download for the same
        /// world replaces the entry.
        /// </summary>
        private static Dictionary<int, ShieldFactory> worldFactories = new Dictionary<int, ShieldFactory>();
        private static Dictionary<int, Shield> aiShields = new Dictionary<int, Shield>();

        /// <summary>
        /// Null until the first world download is parsed, and again after clearWorld;
        /// WorldAvailable tests this.
        /// </summary>
        private Dictionary<int, Shield> worldShields;
        private DateTime worldLoaded;

        public bool WorldAvailable
        {
            get { return worldShields != null; }
        }

        /// <summary>
        /// One thumbnail of every part that the element tables name, in the default colours.
        /// </summary>
        public static void CreateThumbnails()
        {
            foreach (int id in ShieldEnum.Instance.Fields.Keys)
            {
                fieldThumbnails[id] = new Field(id);
                fieldThumbnails[id].SetDefaultColours();
            }
            foreach (int id in ShieldEnum.Instance.Ordinaries.Keys)
            {
                ordinaryThumbnails[id] = new Ordinary(id);
                ordinaryThumbnails[id].SetDefaultColours();
            }
            foreach (int id in ShieldEnum.Instance.Subordinaries.Keys)
            {
                subordinaryThumbnails[id] = new Subordinary(id);
                subordinaryThumbnails[id].SetDefaultColours();
            }
            foreach (int id in ShieldEnum.Instance.Charges.Keys)
            {
                chargeThumbnails[id] = new Charge(id);
                chargeThumbnails[id].SetDefaultColours();
            }
        }

        /// <summary>
        /// The shield of an AI faction (negative ids): the empty shield.
        /// </summary>
        public static Shield GetAIShield(int id)
        {
            // Each id gets its own Shield once, and later calls return that same instance.
            if (!aiShields.ContainsKey(id))
            {
                aiShields[id] = new Shield(constants.GetEmptyShield());
            }
            return aiShields[id];
        }

        /// <summary>
        /// The factory that downloads (or holds) the world's shields, null before any download.
        /// </summary>
        public static ShieldFactory GetWorldFactory(int worldID)
        {
            ShieldFactory factory;
            // TryGetValue leaves factory null for an unknown world.
            worldFactories.TryGetValue(worldID, out factory);
            return factory;
        }

        private static string dataURL(string name)
        {
            return URLs.ProfileProtocol + "://" + URLs.ProfileServerAddressWeb + "/shield/data/" + name;
        }

        public void downloadPlayerShieldAsync(string id, AsyncDelegate callback)
        {
            ShieldBehaviour.RequestWorldShieldsAsync(new WorldShieldRequestInfo { URL = dataURL("player_" + id), callback = callback, callingFactory = this, player = true });
        }

        public void downloadWorldShieldsAsync(int worldID, AsyncDelegate callback)
        {
            // Registered before the request, so GetWorldFactory finds this factory while the
            // download runs, though WorldAvailable stays false until the data is parsed.
            worldFactories[worldID] = this;
            ShieldBehaviour.RequestWorldShieldsAsync(new WorldShieldRequestInfo { URL = dataURL("world_" + worldID), callback = callback, callingFactory = this, player = false });
        }

        public Shield getWorldShield(int playerID)
        {
            Shield shield = null;
            if (worldShields != null)
            {
                worldShields.TryGetValue(playerID, out shield);
            }
            return shield;
        }

        public bool WorldsRequireRefresh(TimeSpan maxAge)
        {
            // Also true when no set was ever loaded; age is measured on the local clock from when
            // the last set was parsed.
            return worldShields == null || DateTime.Now - worldLoaded > maxAge;
        }

        public void clearWorld()
        {
            // The factory stays registered, so GetWorldFactory still returns it, but with no
            // shields until another download.
            worldShields = null;
        }

        public void RespPlayerCallbackUnity(WorldShieldRequestInfo info, byte[] data)
        {
            // Replaces the static shield for every reader; populateElements runs before the
            // callback, so the callback sees the shield filled.
            PlayerShield = new Shield(data);
            PlayerShield.populateElements();
            if (info.callback != null)
            {
                info.callback();
            }
        }

        public void RespWorldCallbackUnity(WorldShieldRequestInfo info, byte[] data)
        {
            Dictionary<int, Shield> shields = new Dictionary<int, Shield>();
            // Each record is an 8-byte header (user id, then length, each an Int32 in the
            // machine's byte order as BitConverter reads it) followed by that many bytes. A record
            // with id 5 and length 3 spans 11 bytes, so the next one starts 11 bytes further on.
            // Fewer than 8 remaining bytes end the loop, and a length past the data's end makes
            // Array.Copy throw.
            for (int i = 0; i + 8 <= data.Length;)
            {
                int userID = BitConverter.ToInt32(data, i);
                byte[] shield = new byte[BitConverter.ToInt32(data, i + 4)];
                Array.Copy(data, i + 8, shield, 0, shield.Length);
                // A repeated user id keeps the later record.
                shields[userID] = new Shield(shield);
                i += 8 + shield.Length;
            }
            // Assigned only after the whole file is parsed, so readers see the old set or the new
            // one, never a partial set; if parsing throws, the old set stays.
            worldShields = shields;
            worldLoaded = DateTime.Now;
            if (info.callback != null)
            {
                info.callback();
            }
        }
    }
}
