/*
 * Defines the request and reply shapes of the profile server's sign-in calls, and the provider
 * that sends them. XmlRpcAuthRequest wraps an XmlRpcReqStruct whose wire names come from
 * XmlRpcMember attributes. The provider passes that struct to the inherited Call and wraps each
 * reply struct in an XmlRpcAuthResponse. The response returns scalars directly and builds its
 * typed collections anew on each read. It fills PremiumToken, CardOffer, UserCardPack and
 * WorldInfo objects from raw member tables by matching field names through reflection. Callers get
 * the response through an AuthEndResponseDelegate and can read it again later from Response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CommonTypes;
using static CommonTypes.CardTypes;
using CookComputing.XmlRpc;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	/// <summary>
	/// sender is the provider that made the call; response is null when clientLogin got no reply.
	/// </summary>
	public delegate void AuthEndResponseDelegate(IAuthProvider sender, IAuthResponse response);

	/// <summary>
	/// Declares no members; it only types the sender passed to AuthEndResponseDelegate.
	/// </summary>
	public interface IAuthProvider { }

	/// <summary>
	/// The read-only view of a reply that callbacks receive; nullable ints let a member the server
	/// left out read as null rather than zero.
	/// </summary>
	public interface IAuthResponse
	{
		int? SuccessCode { get; }
		string Message { get; }
		string UserGUID { get; }
		string SessionID { get; }
		string Username { get; }
		string EmailAddress { get; }
		string PresetURL { get; }
		int? OnVacation { get; }
		int? VacationsTaken { get; }
		int? VacationPossible { get; }
		int? VacationSecondsLeft { get; }
		int? VacationSecondsToCancel { get; }
		int? CancelVacation { get; }
		int? SaleStartTime { get; }
		int? SaleEndTime { get; }
		int? SalePercentage { get; }
		int? PremiumBox { get; }
		int? Crowns { get; }
		int? PremiumCards { get; }
		int? Cardpoints { get; }
		int? Friends { get; }
		bool isBigPoint { get; }
		Dictionary<int, PremiumToken> Tokens { get; }
		Dictionary<int, string> Cards { get; }
		Dictionary<int, CardOffer> CardOffers { get; }
		Dictionary<int, UserCardPack> UserCardPacks { get; }
		Dictionary<int, int> FreeCardDurations { get; }
	}

	/// <summary>
	/// With the Ignore mapping, a member left unset is not required, so one struct serves every
	/// call and each call fills only the fields it needs.
	/// </summary>
	[XmlRpcMissingMapping(MappingAction.Ignore)]
	public struct XmlRpcReqStruct
	{
		[XmlRpcMember("userguid")]
		public string mUserGUID;
		[XmlRpcMember("username")]
		public string mUsername;
		[XmlRpcMember("email")]
		public string mEmailAddress;
		[XmlRpcMember("password")]
		public string mPassword;
		[XmlRpcMember("sessionid")]
		public string mSessionID;
		[XmlRpcMember("steamid")]
		public string mSteamID;
		[XmlRpcMember("deviceid")]
		public string mDeviceID;
		[XmlRpcMember("guestid")]
		public string mGuestID;
		[XmlRpcMember("culture")]
		public string mCulture;
		[XmlRpcMember("admin")]
		public string mAdmin;
		/// <summary>
		/// The ids are nullable so that an unset id stays null instead of becoming 0.
		/// </summary>
		[XmlRpcMember("parishid")]
		public int? mParishID;
		[XmlRpcMember("worldid")]
		public int? mWorldID;
		[XmlRpcMember("endworld")]
		public int? mEndWorld;
		[XmlRpcMember("playing")]
		public int? mPlaying;
	}

	/// <summary>
	/// The profile server's answer to a sign-in call. The member names of the lists and tables
	/// are the ones XMLRPCKingdomsHelper reads as such.
	/// </summary>
	[XmlRpcMissingMapping(MappingAction.Ignore)]
	public struct XmlRpcRespStruct
	{
		[XmlRpcMember("successcode")]
		public int? mSuccessCode;
		[XmlRpcMember("message")]
		public string mMessage;
		[XmlRpcMember("userguid")]
		public string mUserGUID;
		[XmlRpcMember("sessionid")]
		public string mSessionID;
		[XmlRpcMember("username")]
		public string mUsername;
		[XmlRpcMember("email")]
		public string mEmailAddress;
		[XmlRpcMember("preseturl")]
		public string mPresetURL;
		[XmlRpcMember("specialurl")]
		public string mSpecialURL;
		[XmlRpcMember("onvacation")]
		public int? mOnVacation;
		[XmlRpcMember("vacationstaken")]
		public int? mVacationsTaken;
		[XmlRpcMember("vacationpossible")]
		public int? mVacationPossible;
		[XmlRpcMember("vacationsecondsleft")]
		public int? mVacationSecondsLeft;
		[XmlRpcMember("vacationsecondstocancel")]
		public int? mVacationSecondsToCancel;
		[XmlRpcMember("cancelvacation")]
		public int? mCancelVacation;
		[XmlRpcMember("salestarttime")]
		public int? mSaleStartTime;
		[XmlRpcMember("saleendtime")]
		public int? mSaleEndTime;
		[XmlRpcMember("salepercentage")]
		public int? mSalePercentage;
		[XmlRpcMember("premiumbox")]
		public int? mPremiumBox;
		[XmlRpcMember("crowns")]
		public int? mCrowns;
		[XmlRpcMember("premiumcards")]
		public int? mPremiumCards;
		[XmlRpcMember("cardpoints")]
		public int? mCardpoints;
		[XmlRpcMember("friends")]
		public int? mFriends;
		[XmlRpcMember("bigpoint")]
		public int? mBigPoint;
		[XmlRpcMember("veteranlevel1")]
		public int? mVeteranLevel1;
		[XmlRpcMember("veteranlevel2")]
		public int? mVeteranLevel2;
		[XmlRpcMember("veteranlevel3")]
		public int? mVeteranLevel3;
		[XmlRpcMember("veteranlevel4")]
		public int? mVeteranLevel4;
		[XmlRpcMember("veteranlevel5")]
		public int? mVeteranLevel5;
		[XmlRpcMember("veteranlevel6")]
		public int? mVeteranLevel6;
		[XmlRpcMember("veteranlevel7")]
		public int? mVeteranLevel7;
		[XmlRpcMember("veteranlevel8")]
		public int? mVeteranLevel8;
		[XmlRpcMember("veteranlevel9")]
		public int? mVeteranLevel9;
		[XmlRpcMember("veteranlevel10")]
		public int? mVeteranLevel10;
		[XmlRpcMember("veterancurrentlevel")]
		public int? mVeteranCurrentLevel;
		[XmlRpcMember("veteransecondsleft")]
		public int? mVeteranSecondsLeft;
		/// <summary>
		/// These take the reply's arrays and structs as they arrive; XmlRpcAuthResponse turns them
		/// into typed objects only when its properties are read.
		/// </summary>
		[XmlRpcMember("worlds")]
		public List<Hashtable> mWorlds;
		[XmlRpcMember("shields")]
		public Dictionary<string, object> mShields;
		[XmlRpcMember("rawcards")]
		public Dictionary<string, Hashtable> mRawCards;
		[XmlRpcMember("rawtokens")]
		public Dictionary<string, Hashtable> mRawTokens;
		[XmlRpcMember("rawoffers")]
		public Dictionary<string, Hashtable> mRawOffers;
		[XmlRpcMember("rawpacks")]
		public Dictionary<string, Hashtable> mRawPacks;
		[XmlRpcMember("secondsbetweencards")]
		public Dictionary<int, int> mSecondsBetweenCards;
	}

	public class XmlRpcAuthRequest
	{
		/// <summary>
		/// mRequest is a struct field, so the property setters below change it in place, while
		/// Request hands out a copy whose changes do not reach this request.
		/// </summary>
		protected XmlRpcReqStruct mRequest;

		public XmlRpcAuthRequest()
		{
		}

		/// <summary>
		/// Leaves the culture, admin, parish and world fields null.
		/// </summary>
		public XmlRpcAuthRequest(string userGUID, string username, string email, string password, string sessionID, string steamID, string deviceID, string guestID)
		{
			mRequest.mUserGUID = userGUID;
			mRequest.mUsername = username;
			mRequest.mEmailAddress = email;
			mRequest.mPassword = password;
			mRequest.mSessionID = sessionID;
			mRequest.mSteamID = steamID;
			mRequest.mDeviceID = deviceID;
			mRequest.mGuestID = guestID;
		}

		/// <summary>
		/// Chains to the eight-argument constructor, then adds the world fields; the parish id
		/// stays null.
		/// </summary>
		public XmlRpcAuthRequest(string userGUID, string username, string email, string password, string sessionID, string steamID, string deviceID, string guestID, int worldID, int endWorld, int playing)
			: this(userGUID, username, email, password, sessionID, steamID, deviceID, guestID)
		{
			mRequest.mWorldID = worldID;
			mRequest.mEndWorld = endWorld;
			mRequest.mPlaying = playing;
		}

		public XmlRpcReqStruct Request { get { return mRequest; } }
		public string Username { get { return mRequest.mUsername; } set { mRequest.mUsername = value; } }
		public string EmailAddress { get { return mRequest.mEmailAddress; } set { mRequest.mEmailAddress = value; } }
		public string Password { get { return mRequest.mPassword; } set { mRequest.mPassword = value; } }
		public string SessionID { get { return mRequest.mSessionID; } set { mRequest.mSessionID = value; } }
		public string SteamID { get { return mRequest.mSteamID; } set { mRequest.mSteamID = value; } }
		public string DeviceID { get { return mRequest.mDeviceID; } set { mRequest.mDeviceID = value; } }
		public string GuestID { get { return mRequest.mGuestID; } set { mRequest.mGuestID = value; } }
		public string Culture { get { return mRequest.mCulture; } set { mRequest.mCulture = value; } }
		public string Admin { get { return mRequest.mAdmin; } set { mRequest.mAdmin = value; } }
		/// <summary>
		/// An unset id reads as 0 through these getters, so 0 and "not set" look the same here.
		/// </summary>
		public int ParishID { get { return mRequest.mParishID.GetValueOrDefault(); } set { mRequest.mParishID = value; } }
		public int WorldID { get { return mRequest.mWorldID.GetValueOrDefault(); } set { mRequest.mWorldID = value; } }
	}

	public class XmlRpcAuthResponse : IAuthResponse
	{
		/// <summary>
		/// The struct is kept whole, and every property reads from it at the time of the call.
		/// </summary>
		protected XmlRpcRespStruct mResponse;

		public XmlRpcAuthResponse(XmlRpcRespStruct response)
		{
			mResponse = response;
		}

		public XmlRpcRespStruct Response { get { return mResponse; } }
		public int? SuccessCode { get { return mResponse.mSuccessCode; } }
		public string Message { get { return mResponse.mMessage; } }
		public string UserGUID { get { return mResponse.mUserGUID; } }
		public string SessionID { get { return mResponse.mSessionID; } }
		public string Username { get { return mResponse.mUsername; } }
		public string EmailAddress { get { return mResponse.mEmailAddress; } }
		public string PresetURL { get { return mResponse.mPresetURL; } }
		public string SpecialURL { get { return mResponse.mSpecialURL; } }
		public int? OnVacation { get { return mResponse.mOnVacation; } }
		public int? VacationsTaken { get { return mResponse.mVacationsTaken; } }
		public int? VacationPossible { get { return mResponse.mVacationPossible; } }
		public int? VacationSecondsLeft { get { return mResponse.mVacationSecondsLeft; } }
		public int? VacationSecondsToCancel { get { return mResponse.mVacationSecondsToCancel; } }
		public int? CancelVacation { get { return mResponse.mCancelVacation; } }
		public int? SaleStartTime { get { return mResponse.mSaleStartTime; } }
		public int? SaleEndTime { get { return mResponse.mSaleEndTime; } }
		public int? SalePercentage { get { return mResponse.mSalePercentage; } }
		public int? PremiumBox { get { return mResponse.mPremiumBox; } }
		public int? Crowns { get { return mResponse.mCrowns; } }
		public int? PremiumCards { get { return mResponse.mPremiumCards; } }
		public int? Cardpoints { get { return mResponse.mCardpoints; } }
		public int? Friends { get { return mResponse.mFriends; } }
		/// <summary>
		/// True only when bigpoint is exactly 1; a missing member or any other number gives false.
		/// </summary>
		public bool isBigPoint { get { return mResponse.mBigPoint == 1; } }
		public int? VeteranLevel1 { get { return mResponse.mVeteranLevel1; } }
		public int? VeteranLevel2 { get { return mResponse.mVeteranLevel2; } }
		public int? VeteranLevel3 { get { return mResponse.mVeteranLevel3; } }
		public int? VeteranLevel4 { get { return mResponse.mVeteranLevel4; } }
		public int? VeteranLevel5 { get { return mResponse.mVeteranLevel5; } }
		public int? VeteranLevel6 { get { return mResponse.mVeteranLevel6; } }
		public int? VeteranLevel7 { get { return mResponse.mVeteranLevel7; } }
		public int? VeteranLevel8 { get { return mResponse.mVeteranLevel8; } }
		public int? VeteranLevel9 { get { return mResponse.mVeteranLevel9; } }
		public int? VeteranLevel10 { get { return mResponse.mVeteranLevel10; } }
		public int? VeteranCurrentLevel { get { return mResponse.mVeteranCurrentLevel; } }
		public int? VeteranSecondsLeft { get { return mResponse.mVeteranSecondsLeft; } }
		/// <summary>
		/// A missing member gives a fresh empty dictionary, so callers need no null check.
		/// </summary>
		public Dictionary<int, int> FreeCardDurations { get { return mResponse.mSecondsBetweenCards ?? new Dictionary<int, int>(); } }

		/// <summary>
		/// The worlds of the list, each struct's members set on the WorldInfo fields of the same
		/// name (case ignored).
		/// </summary>
		public List<WorldInfo> WorldList
		{
			get
			{
				List<WorldInfo> worlds = new List<WorldInfo>();
				// A missing list yields an empty result, and each read builds new WorldInfo
				// objects.
				foreach (Hashtable raw in mResponse.mWorlds ?? new List<Hashtable>())
				{
					worlds.Add(Fill(new WorldInfo(), raw));
				}
				return worlds;
			}
		}

		/// <summary>
		/// The shield image addresses, by name ("profile", ...).
		/// </summary>
		public Dictionary<string, string> Shields
		{
			get
			{
				Dictionary<string, string> shields = new Dictionary<string, string>();
				foreach (KeyValuePair<string, object> shield in mResponse.mShields ?? new Dictionary<string, object>())
				{
					// Convert.ToString turns a null value into an empty string, so a shield with
					// no address maps to "".
					shields[shield.Key] = Convert.ToString(shield.Value);
				}
				return shields;
			}
		}

		/// <summary>
		/// The player's cards: card name by user card id.
		/// </summary>
		public Dictionary<int, string> Cards
		{
			get
			{
				Dictionary<int, string> cards = new Dictionary<int, string>();
				foreach (KeyValuePair<string, Hashtable> card in mResponse.mRawCards ?? new Dictionary<string, Hashtable>())
				{
					// Keys must be numeric text, or int.Parse throws; a key "42" becomes 42, and a
					// card struct without name maps to "".
					cards[int.Parse(card.Key)] = Convert.ToString(card.Value["name"]);
				}
				return cards;
			}
		}

		public Dictionary<int, PremiumToken> Tokens
		{
			// rawtokens arrives as Dictionary<string, Hashtable>, which implements IDictionary, so
			// parseRawTokens can take it as an object.
			get { return parseRawTokens(mResponse.mRawTokens); }
		}

		public Dictionary<int, CardOffer> CardOffers
		{
			get { return parseRaw<CardOffer>(mResponse.mRawOffers); }
		}

		public Dictionary<int, UserCardPack> UserCardPacks
		{
			get { return parseRaw<UserCardPack>(mResponse.mRawPacks); }
		}

		/// <summary>
		/// Premium tokens by user token id, from a table of token structs.
		/// </summary>
		public static Dictionary<int, PremiumToken> parseRawTokens(object rawTokens)
		{
			// Anything that is not a dictionary, null included, becomes null through "as" and
			// gives an empty result.
			return parseRaw<PremiumToken>(rawTokens as IDictionary);
		}

		private static Dictionary<int, T> parseRaw<T>(IDictionary raw) where T : new()
		{
			Dictionary<int, T> result = new Dictionary<int, T>();
			if (raw != null)
			{
				foreach (DictionaryEntry entry in raw)
				{
					// Keys go through Convert.ToInt32, so "15" becomes 15; two keys that convert
					// to the same id keep the last, and each value must be a Hashtable or the cast
					// throws.
					result[Convert.ToInt32(entry.Key)] = Fill(new T(), (Hashtable)entry.Value);
				}
			}
			return result;
		}

		/// <summary>
		/// Sets each public field whose name matches a member of the struct, converted to its type.
		/// </summary>
		private static T Fill<T>(T target, Hashtable raw)
		{
			// Boxed once so that, when T is a struct, every SetValue writes into the same box, and
			// the unboxed result carries all the changes; setting fields on target itself would
			// only change temporary copies.
			object boxed = target;
			foreach (DictionaryEntry member in raw)
			{
				// Matching ignores case, so a member "crowns" fills a field named Crowns; members
				// with no such public instance field are skipped.
				FieldInfo field = typeof(T).GetField(member.Key.ToString(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				// Null values are skipped, leaving the field as the new T had it.
				if (field != null && member.Value != null)
				{
					// ChangeType needs an IConvertible value: an int member fills a long field and
					// "3" fills an int field, but a struct or array value aimed at a field throws
					// InvalidCastException.
					field.SetValue(boxed, Convert.ChangeType(member.Value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return (T)boxed;
		}
	}

	/// <summary>
	/// Sign-in, world list, world choice and guest sign-up calls to the profile server.
	/// </summary>
	public class XmlRpcAuthProvider : XmlRpcProvider, IAuthProvider
	{
		/// <summary>
		/// Holds the last reply handled by this provider and is replaced on each callback; it is
		/// null after clientLogin got no reply.
		/// </summary>
		public IAuthResponse Response { get; private set; }

		public static XmlRpcAuthProvider CreateForEndpoint(string protocol, string server, string port, string path, XMLRPCComponent component)
		{
			// Create is inherited; this only fixes the provider type to build.
			return Create<XmlRpcAuthProvider>(protocol, server, port, path, component);
		}

		/// <summary>
		/// The sign-in screen tells a server that did not answer from a refused sign-in: when no
		/// reply came, the response is null.
		/// </summary>
		public void clientLogin(XmlRpcAuthRequest req, AuthEndResponseDelegate callbackHandler, object ctrl)
		{
			// This call uses the two-argument callback, which also receives the error.
			Call<XmlRpcRespStruct>("clientlogin", req.Request, (reply, error) =>
			{
				// A non-null error means no reply came; the callback then gets null instead of a
				// response built from an empty struct.
				Response = error == null ? new XmlRpcAuthResponse(reply) : null;
				callbackHandler(this, Response);
			});
		}

		public void GetWorlds(XmlRpcAuthRequest req, AuthEndResponseDelegate callbackHandler, object ctrl)
		{
			send("getworlds", req, callbackHandler);
		}

		public void ChooseWorld(XmlRpcAuthRequest req, AuthEndResponseDelegate callbackHandler, object ctrl)
		{
			send("chooseworld", req, callbackHandler);
		}

		public void LoginBetaUser(XmlRpcAuthRequest req, AuthEndResponseDelegate callbackHandler, object ctrl)
		{
			send("loginbetauser", req, callbackHandler);
		}

		public void CreateUserSteam(XmlRpcAuthRequest req, AuthEndResponseDelegate callbackHandler, object ctrl)
		{
			send("createusersteam", req, callbackHandler);
		}

		private void send(string method, XmlRpcAuthRequest req, AuthEndResponseDelegate callbackHandler)
		{
			// These calls use the one-argument callback, which always builds a response object
			// from the reply it is given.
			Call<XmlRpcRespStruct>(method, req.Request, reply =>
			{
				Response = new XmlRpcAuthResponse(reply);
				callbackHandler(this, Response);
			});
		}
	}
}
