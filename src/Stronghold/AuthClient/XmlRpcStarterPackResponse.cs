/*
 * Wraps the reply to a starter-pack claim: success code, message, card points, crowns, premium
 * tokens, charges and card-pack counts. The reply is either filled from the server or built from
 * just a code and message on failure. Charges and card packs are converted on first read and then
 * cached. Premium tokens are re-parsed through XmlRpcAuthResponse.parseRawTokens on every read.
 * parseStringList turns a hashtable of strings into a list and falls back to an empty list on null
 * or unreadable input.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using static CommonTypes.CardTypes;

namespace Stronghold.AuthClient
{
    class XmlRpcStarterPackResponse : IStarterPackResponse
    {

        #region Member Variables
        protected XmlRpcRespStruct_StarterPack mResponse;

        #endregion
        #region Contructors
        /// <summary>
        /// Used on the error path; all other response fields keep their default values.
        /// </summary>
        public XmlRpcStarterPackResponse(int? success, string message)
		{
            this.mResponse.mSuccessCode = success;
            this.mResponse.mMessage = message;
		}

        public XmlRpcStarterPackResponse(XmlRpcRespStruct_StarterPack res)
        {
            this.mResponse = res;
        }
        #endregion

        #region Methods; member variable accessors
        public XmlRpcRespStruct_StarterPack Response
        {
            get { return mResponse; }
        }

        public int? SuccessCode
        {
            get
            {
                return mResponse.mSuccessCode;
            }
        }

        public string Message
        {
            get
            {
                return mResponse.mMessage;
            }
        }

        public int? CardPoints
        {
            get
            {
                return mResponse.mCardPoints;
            }
            set
            {
                mResponse.mCardPoints = value;
            }
        }

        public int? Crowns
        {
            get
            {
                return mResponse.mCrowns;
            }
            set
            {
                mResponse.mCrowns = value;
            }
        }

        /// <summary>
        /// this parses a hashtable that is actually an array, which is all the props get sent as
        /// we assume that there are no keys
        /// </summary>
        public static List<string> parseStringList(object ht)
        {
            List<string> retVal = new List<string>();

            if (ht != null)
            {
                try
                {
                    // An argument that is not a Hashtable, or a value that is not a string, throws
                    // here. The catch then logs it and returns an empty list, never a partial one.
                    Hashtable htbl = (Hashtable)ht;

                    // The list follows the Hashtable's key enumeration order, which is not
                    // guaranteed to match the order the server sent.
                    foreach (object key in htbl.Keys)
                    {
                        retVal.Add((string)htbl[key]);
                    }
                }
                catch (Exception e)
                {
                    UniversalDebugLog.Log("Got exception when parsing string list: " + e.Message);
                    retVal = new List<string>();
                }

            }
            return retVal;
        }

        public Dictionary<int, PremiumToken> PremiumTokens
        {
            get
            {
                // Unlike Charges and UserCardPacks, this is not cached: each read parses again and
                // overwrites the tokens field.
                this.tokens = XmlRpcAuthResponse.parseRawTokens(mResponse.mTokens);
                return tokens;
            }
        }
        private Dictionary<int, PremiumToken> tokens;


        public List<string> Charges
        {
            get
            {
                // parseStringList never returns null, so the parse runs at most once and later
                // reads return the same list.
                if (this.mCharges == null)
                {
                    this.mCharges = parseStringList(mResponse.mCharges);
                }
                return this.mCharges;
            }
        }
        List<string> mCharges;


        public List<UserCardPack> UserCardPacks
        {
            get
            {
                if (this.mPacks == null)
                {
                    // A mapping of offer ID to pack count; for example, {12: 3} becomes one pack
                    // with OfferID 12 and Count 3.
                    Dictionary<int, int> packs = this.mResponse.mCardPacks;
                    // The list is created before the null check, so a reply with no packs caches
                    // an empty list instead of returning null.
                    this.mPacks = new List<UserCardPack>();

                    if (packs != null)
                    {
                        foreach (KeyValuePair<int, int> p in packs)
                        {
                            UserCardPack rawPack = new UserCardPack();
                            rawPack.OfferID = p.Key;
                            rawPack.Count = p.Value;
                            mPacks.Add(rawPack);
                        }
                    }
                }
                return this.mPacks;
            }
        }
        List<UserCardPack> mPacks;


        #endregion
    }
}
