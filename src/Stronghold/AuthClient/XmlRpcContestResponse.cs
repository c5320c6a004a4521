/*
 * Turns the raw values of a contest reply into typed objects. The constructor copies the reply
 * values into a response struct. Prizes and ClaimedPrize parse the raw hashtables on first read
 * and cache the result, while EventHistory parses the raw history again on every read; prize
 * contents are filled by ContestPrizeContent.Generate. After sorting, the prize tiers in each rank
 * band get consecutive ranges of finishing positions. An exception that reaches one of these
 * properties gives an empty list or an empty prize content instead of partial data.
 */
using System.Collections.Generic;

namespace Stronghold.AuthClient {
	using System;
	using System.Collections;
	using System.Linq;
	using CommonTypes;

	/// <summary>
	/// 	XmlRpcContestResponse is the conrete Response for an XmlRpc implementation of
	/// 	IContest.
	/// </summary>
	public class XmlRpcContestResponse : IContestResponse {
		#region Protected Data
		protected XmlRpcRespStruct_Contests mResponse;
		List<ContestPrizeDefinition> mPrizes;
		ContestPrizeContent mClaimedPrize;
		List<ContestDefinition> mEventHistory;
		#endregion

		#region Public Entry Point
		/// <summary>
		/// 		<info on="XmlRpcContestResponse.XmlRpcContestResponse">
		/// 			Create a Contest response from the parsed reply values.
		/// 	</info>
		/// </summary>
		public XmlRpcContestResponse(int? success, object prizedata, object claimed, int? id, string name, string description, int? start, int? end, object eventHistory) {
			mResponse.mSuccessCode = success;
			mResponse.mRawPrizeData = prizedata;
			mResponse.mRawClaimedPrize = claimed;
			
			mResponse.mSuccessCode = success;

			mResponse.mContestID = id;
			mResponse.mContestName = name;
			mResponse.mContestDescription = description;
			mResponse.mStartTime = start;
			mResponse.mEndTime = end;

			mResponse.mEventHistory = eventHistory;
		}	// End of Public Constructor
		#endregion

		#region Public Properties
		public int? SuccessCode {
			get { return mResponse.mSuccessCode; }
		}

		public object RawPrizes {
			get { return mResponse.mRawPrizeData; }
		}

		public object RawEventHistory {
			get { return mResponse.mEventHistory; }
		}

		public List<ContestPrizeDefinition> Prizes {
			get { 
				// The list is built once, and later reads return the same list object.
				if (mPrizes == null) {
					mPrizes = new List<ContestPrizeDefinition>();

					if(mResponse.mRawPrizeData != null) {
						try {
							int maxRank = 0;

							// The as-cast gives null for anything other than a List<object>, which
							// makes the loop throw. That case, a non-Hashtable element and a
							// missing key all end in the catch below.
							foreach(Hashtable prize in RawPrizes as List < object > ){
								ContestPrizeDefinition def = new ContestPrizeDefinition();
								// Values go through ToString before int.Parse, so both boxed ints
								// and numeric strings are accepted.
								def.RankTier 			= int.Parse(prize["rank_band"].ToString());
								// maxRank starts at 0, so the position pass below covers only
								// bands 0 up to the highest band seen.
								maxRank					= def.RankTier > maxRank ? def.RankTier : maxRank;
								def.MinRank				= int.Parse(prize["rank_band_min_rank"].ToString());
								def.Tier					= int.Parse(prize["prize_tier"].ToString());
								def.TierWidth			= int.Parse(prize["tier_width"].ToString());
								def.QualifyingScore		= int.Parse(prize["tier_qualifier"].ToString());
								if(prize["prize"] != null) {
									def.Content.Generate((Hashtable)prize["prize"]);
								}
								mPrizes.Add(def);
							}

							// CompareTo puts higher rank bands first and, within a band, lower
							// tiers first.
							mPrizes.Sort();

							// Little calc to save a bunch of cycles on the combobox
							for(int x = 0; x <= maxRank; x++) {
								int lastMaxPosition = 1;

								foreach(ContestPrizeDefinition prize in mPrizes) {
									if(prize.RankTier != x) {
										continue;
									}

									// Worked example: one band whose tiers have widths 1, 3 and 5,
									// in tier order, gets MaxPosition/MinPosition of 1/1, 2/4 and
									// 5/9. lastMaxPosition restarts at 1 for each band.
									prize.MaxPosition = lastMaxPosition;
									lastMaxPosition += prize.TierWidth;
									prize.MinPosition = lastMaxPosition - 1;
								}
							}
						} catch(Exception) {
							// Any prizes already added are discarded, so a single bad entry
							// empties the whole list.
							mPrizes = new List<ContestPrizeDefinition>();
						}
					}
				}

				return mPrizes;
			}
		}

		public ContestPrizeContent ClaimedPrize {
			get { 
				// When no claimed prize was supplied this returns null rather than an empty
				// content. Once built, the content is cached.
				if(mClaimedPrize == null && mResponse.mRawClaimedPrize != null) {
					try {
						mClaimedPrize = new ContestPrizeContent();
						mClaimedPrize.Generate((Hashtable)mResponse.mRawClaimedPrize);
					} catch(Exception) {
						mClaimedPrize = new ContestPrizeContent();
					}
				}
				return mClaimedPrize;
			}
		}

		public string ContestName {
			get { return mResponse.mContestName; }
		}

		public string ContestDescription {
			get { return mResponse.mContestDescription; }
		}

		public int? StartTime {
			get { return mResponse.mStartTime; }
		}

		public int? EndTime {
			get { return mResponse.mEndTime; }
		}


		public List<ContestDefinition> EventHistory {
			get { 
				if (mEventHistory == null) {
					mEventHistory = new List<ContestDefinition>();
				} else {
					// The same list object is cleared and refilled on every read, so a list a
					// caller got earlier changes on the next read, unless the catch below replaces
					// it.
					mEventHistory.Clear();
				}

				try {
					// Responses built without an event history pass null here. The as-cast then
					// gives null, the loop throws, and the catch logs an error and returns an
					// empty list.
					foreach(Hashtable history in RawEventHistory as List < object > ){
						
						// The keys id, name, description, start_date and end_date must all be
						// present; a missing key throws on ToString and empties the whole history.
						int ContestID = int.Parse(history["id"].ToString());
						string ContestName = history["name"].ToString();
						string ContestDescr = history["description"].ToString();

						int ContestStartTime = int.Parse(history["start_date"].ToString());
						int ContestEndTime = int.Parse(history["end_date"].ToString());
						List<ContestPrizeDefinition> ContestPrizes = new List<ContestPrizeDefinition>();

						ContestType ContestType = default(ContestType);

						// The type key is optional and falls back to default(ContestType).
						// Enum.Parse accepts a member name or its numeric value, and an unknown
						// name throws.
						if(history["type"] != null) {
							ContestType = (ContestType)Enum.Parse(typeof(ContestType), history["type"].ToString());
						}

						int maxRank = 0;

						// A missing or non-list prizes entry makes this loop throw as well.
						foreach(Hashtable prize in history["prizes"] as List < object > ) {
							ContestPrizeDefinition def = new ContestPrizeDefinition();
							def.RankTier = int.Parse(prize["rank_band"].ToString());
							maxRank = def.RankTier > maxRank ? def.RankTier : maxRank;
							def.MinRank			= int.Parse(prize["rank_band_min_rank"].ToString());
							def.Tier = int.Parse(prize["prize_tier"].ToString());
							def.TierWidth = int.Parse(prize["tier_width"].ToString());
							def.QualifyingScore = int.Parse(prize["tier_qualifier"].ToString());

							if (prize["prize"] != null) {
								def.Content.Generate((Hashtable)prize["prize"]);
							}
							ContestPrizes.Add(def);
							// Sorting and the position pass run after every add. The pass after
							// the last add covers every band up to the final maxRank, so it sets
							// the positions that remain.
							ContestPrizes.Sort();

							// Little calc to save a bunch of cycles on the combobox
							for (int x = 0; x <= maxRank; x++) {
								int lastMaxPosition = 1;

								foreach (ContestPrizeDefinition contestPrize in ContestPrizes) {
									if (contestPrize.RankTier != x) {
										continue;
									}

									contestPrize.MaxPosition = lastMaxPosition;
									lastMaxPosition += contestPrize.TierWidth;
									contestPrize.MinPosition = lastMaxPosition - 1;
								}
							}
						}

						ContestDefinition ContestEntry = new ContestDefinition(
																ContestID,
																ContestName,
																ContestDescr,
																ContestStartTime,
																ContestEndTime,
																ContestPrizes,
																ContestType);
						mEventHistory.Add(ContestEntry);
					}
				} catch (Exception e) {
					UnityEngine.Debug.LogError("Cannot parse event history: " + e.Message);
					mEventHistory = new List<ContestDefinition>();
				}
				return mEventHistory;
			}
		}

		#endregion
	}	// End of Class
	
	/// <summary>
	/// Describes one prize tier within a rank band. Its sort order drives the position pass in
	/// XmlRpcContestResponse, and MinPosition and MaxPosition stay 0 unless that pass reaches its
	/// band.
	/// </summary>
	public class ContestPrizeDefinition : IComparable<ContestPrizeDefinition> {
		public int RankTier;
		public int MinRank;
		public int Tier;
		public int TierWidth;
		public int QualifyingScore;
		public int MinPosition = 0;
		public int MaxPosition = 0;
		
		public ContestPrizeContent Content = new ContestPrizeContent();

		/// <summary>
		/// Example: band 2 tier 1 sorts before band 1 tier 1, and band 1 tier 1 sorts before band 1
		/// tier 2. Entries with equal band and tier compare as 0.
		/// </summary>
		public int CompareTo(ContestPrizeDefinition other) {
			if(RankTier > other.RankTier) {
				return -1;
			} else if(other.RankTier > RankTier) {
				return 1;
			} else if(Tier < other.Tier) {
				return -1;
			} else if(Tier > other.Tier) {
				return 1;
			} else {
				return 0;
			}
		}
	}

	public class ContestPrizeContent {
		public int ID = 0;
		public string Name = string.Empty;
		public int Gold = 0;
		public int Honour = 0;
		public int FaithPoints = 0;
		public int RepPoints = 0;
		public List<ContestPrizeCardDefinition> Cards = new List<ContestPrizeCardDefinition>();
		public List<ContestPrizeTokenDefinition> Tokens = new List<ContestPrizeTokenDefinition>();
		public List<ContestPrizePackDefinition> Packs = new List<ContestPrizePackDefinition>();
		public List<int> WheelSpins = new List<int>();
		public List<int> ShieldCharges = new List<int>();

		public void Generate(Hashtable source) {
			// These unboxing casts need the values as boxed ints. A missing key or a value of
			// another numeric type throws, while a missing name just gives null.
			ID = (int)source["id"];
			Name = (string)source["name"];
			Gold = (int)source["gold"];
			Honour = (int)source["honour"];
			FaithPoints = (int)source["faith_points"];
			RepPoints = (int)source["reputation_points"];

			if(source["cards"] != null) {
				Hashtable cards = (Hashtable)source["cards"];
				// Clearing before filling means a second Generate replaces the cards. Sections
				// whose key is absent keep their earlier contents.
				Cards.Clear();

				foreach(string cardType in cards.Keys) {
					ContestPrizeCardDefinition card = new ContestPrizeCardDefinition();
					card.ID = CardTypes.getCardTypeFromString(cardType);
					card.Name = CardTypes.getDescriptionFromCard(card.ID);
					card.Amount = (int)cards[cardType];
					Cards.Add(card);
				}
			}

			// This is read after cards because it attaches unique IDs to the card entries created
			// above. Each value is a comma-separated list, so "12,15" adds 12 and 15.
			if(source["cardMap"] != null) {
				Hashtable cardMap = (Hashtable)source["cardMap"];

				foreach(string cardType in cardMap.Keys) {
					int currentID = CardTypes.getCardTypeFromString(cardType);
					
					// Only the first card with a matching ID receives the unique IDs.
					ContestPrizeCardDefinition currentCard = Cards.FirstOrDefault(X => X.ID == currentID);
					
					if(currentCard != null) {
						try {
							string[] uniqueIDs = ((string)cardMap[cardType]).Split(',');

							foreach(string uniqueID in uniqueIDs) {
								currentCard.UniqueIDs.Add(int.Parse(uniqueID));
							}
						} catch(Exception) {
							// A bad number stops that card's list and is logged, without failing
							// the whole prize. IDs added before the bad one are kept.
							UnityEngine.Debug.LogError("Could not parse cardMap value: " + cardMap[cardType]);
						}
					} else {
						// A cardMap key with no matching card entry is logged and skipped.
						UnityEngine.Debug.LogError("CardDef not found: " + currentID);
					}
				}
			}

			if(source["tokens"] != null) {
				Hashtable tokens = (Hashtable)source["tokens"];
				Tokens.Clear();

				foreach(string cardType in tokens.Keys) {
					ContestPrizeTokenDefinition token = new ContestPrizeTokenDefinition();
					token.TokenType = CardTypes.getCardTypeFromString(cardType);
					token.Name = CardTypes.getDescriptionFromCard(token.TokenType);
					token.Amount = (int)tokens[cardType];
					Tokens.Add(token);
				}
			}

			if(source["card_packs"] != null) {
				Hashtable cards = (Hashtable)source["card_packs"];
				Packs.Clear();

				foreach(string cardType in cards.Keys) {
					// Packs with amount 0 are left out. Keys are parsed as integer offer IDs, and
					// a non-numeric key throws out of Generate.
					if((int)cards[cardType]==0)
					{
						continue;
					}
					ContestPrizePackDefinition token = new ContestPrizePackDefinition();
					token.OfferID = int.Parse(cardType);
					token.Amount = (int)cards[cardType];
					Packs.Add(token);
				}
			}

			if(source["wheel_spins"] != null) {
				Hashtable wheelSpins = (Hashtable)source["wheel_spins"];
				WheelSpins.Clear();

				// Only the hashtable's values are kept, in its enumeration order, which Hashtable
				// does not define.
				foreach(int spins in wheelSpins.Values) {
					WheelSpins.Add(spins);
				}
			}

			if(source["shield_charges"] != null) {
				ShieldCharges.Clear();

				// Unlike the other sections, shield charges arrive as a list, and each element is
				// unboxed to int.
				List<object> charges = (List<object>)source["shield_charges"];

				foreach(int charge in charges) {
					ShieldCharges.Add(charge);
				}
			}
		}
	}

	public class ContestPrizeCardDefinition {
		public int ID = 0;
		public int Amount = 0;
		public string Name = string.Empty;
		public List<int> UniqueIDs = new List<int>();
	}

	public class ContestPrizeTokenDefinition {
		public int TokenType = 0;
		public int Amount = 0;
		public string Name = string.Empty;
		public List<int> UniqueIDs = new List<int>();
	}

	public class ContestPrizePackDefinition {
		public int OfferID = 0;
		public int Amount = 0;
		public string Name = string.Empty;
	}

	/// <summary>
	/// This is a value type, so copies of a definition share the same Prizes list.
	/// </summary>
	public struct ContestDefinition {
		public int ContestID;
		public string ContestName;
		public string ContestDescription;
		public int ContestStartTime;
		public int ContestEndTime;
		public List<ContestPrizeDefinition> Prizes;
		public ContestType Type;

		public ContestDefinition(int contestID, string contestName, string contestDescr, int contestStartTime, int contestEndTime, List<ContestPrizeDefinition> prizes, ContestType contestType) {
			ContestID = contestID;
			ContestName = contestName;
			ContestDescription = contestDescr;
			ContestStartTime = contestStartTime;
			ContestEndTime = contestEndTime;
			Prizes = prizes;
			Type = contestType;
		}
	}
}		// End of Namespace
