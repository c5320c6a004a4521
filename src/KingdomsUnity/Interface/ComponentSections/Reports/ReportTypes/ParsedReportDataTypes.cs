/*
 * Turns a raw GetReport_ReturnType into a display-ready report object whose fields hold localized
 * text and decoded numbers. The static parse method switches on reportType and builds one
 * ParsedReport subclass, or returns null for any type it does not list. Each subclass constructor
 * runs the base constructor first, which copies the raw record, the type and the owner name. It
 * then reads the numbered genericData slots, whose meaning depends on the report type, and turns
 * them into fields through SK.Text lookups with English fallbacks. No state is shared between
 * reports beyond the GameEngine.Instance and RemoteServices.Instance singletons the constructors
 * read.
 */
using System.Collections.Generic;
using System;
using CommonTypes;
using Kingdoms;
using System.Globalization;

#region Documentation
/*	This file contains a class ParsedReportDataTypes full of ParsedReports ready for display.
	These reports are instantaited by the static method parse(GetReport_ReturnType) of the outer ParsedReportDataTypes
	class which uses a switch statement to work out which report type is inbound and instantiate the appropriatly.
	Each inner class corrisponds to a ReportType from the enum ReportTypes in ReportTypes.cs.
	The class ParsedReport is a base class which is the parent of each inner class.
	All strings etc which need parsing for presentability to the player, Only done should be in these inner classes.	
*/
#endregion

namespace KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes 
{	
	using ReportTypes = CommonTypes.ReportTypes;
	/// <summary>
	/// Outer holder for the static parse dispatcher and every parsed report class, so callers reach
	/// them as ParsedReportDataTypes.ParsedXxx.
	/// </summary>
	public class ParsedReportDataTypes 
	{
		/// <summary>
		/// The caller must handle a null result: any reportType not named in a case, including new
		/// server types, falls through to default. Several groups map to the same class (two vassal
		/// groups, the scout group plus the separate SCOUT_SUCCESS case), so adding a type means
		/// adding a case label here and handling it inside that class's constructor. C# rejects
		/// duplicate case values, so each numeric type can appear only once across the whole
		/// switch.
		/// </summary>
		public static ParsedReport parse(GetReport_ReturnType returnData)
		{
			// reportType arrives as a short, so every enum constant is cast to short to match it
			// as a case label.
			switch(returnData.reportType)
			{
				// All these attack variants, including AI attacks and the treasure, field and
				// adventure attacks, share ParsedAttackReport, which branches internally on
				// reportType.
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_STARTED):
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_FAILED):
				case ((short)ReportTypes.REPORT_TYPE_GOT_ATTACKED):
				case ((short)ReportTypes.REPORT_TYPE_RAT_ATTACKED):
				case ((short)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED):
				case ((short)ReportTypes.REPORT_TYPE_PIG_ATTACKED):
				case ((short)ReportTypes.REPORT_TYPE_WOLF_ATTACKED):
				case ((short)ReportTypes.REPORT_TYPE_RAT_ATTACKED_RAT):
				case ((short)ReportTypes.REPORT_TYPE_PIG_ATTACKED_RAT):
				case ((short)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED_RAT):
				case ((short)ReportTypes.REPORT_TYPE_WOLF_ATTACKED_RAT):
				case ((short)ReportTypes.REPORT_TYPE_RAT_ATTACKED_ENEMY):
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_VFIELD_STARTED):   
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_VFIELD_FAILED):     
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_VTERRAIN_STARTED):  
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_VTERRAIN_FAILED):   
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_ADVENTURE_STARTED): 
				case ((short)ReportTypes.REPORT_TYPE_ATTACK_ADVENTURE_FAILED):
					return new ParsedAttackReport(returnData);
					
				case((short)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_OFFERS_TO_BE_LIEGE_LORD):
				case((short)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_WITHDRAW_LIEGE_LORD_OFFER):
					return new ParsedVassalReport(returnData);
				
				case((short)ReportTypes.REPORT_TYPE_VASSAL_EXPULSION):
				case((short)ReportTypes.REPORT_TYPE_VASSAL_GUTTLESS_COWARD):
				case((short)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_ACCEPTED_VASSALAGE):
				case((short)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_REJECTED_VASSALAGE):
					return new ParsedVassalReport(returnData);
				
				case ((short)ReportTypes.REPORT_TYPE_REINFORCEMENT_SENT):
				case ((short)ReportTypes.REPORT_TYPE_REINFORCEMENT_LOST):
				case ((short)ReportTypes.REPORT_TYPE_REINFORCEMENT_RETRIEVED):
					return new ParsedReinforcementReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_RESEARCH_COMPLETE):
					return new ParsedResearchReport(returnData);
	
				case ((short)ReportTypes.REPORT_TYPE_QUEST_SUCCESS):
	            case ((short)ReportTypes.REPORT_TYPE_QUEST_FAILED):
	            case ((short)ReportTypes.REPORT_TYPE_WHEEL_SPIN):
	            case ((short)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_FORAGE):
	            case ((short)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_RAZE):
	            case ((short)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_CAPTURE):
					return new ParsedQuestReport(returnData);
					
				// Scouting, foraging, incursions and participant reports all land in
				// ParsedScoutReport, whose fields are read from the same slots for every one of
				// these types.
				case((short)ReportTypes.REPORT_TYPE_SCOUT_SENT):
				case((short)ReportTypes.REPORT_TYPE_RAT_SCOUT_SENT):
				case((short)ReportTypes.REPORT_TYPE_SNAKE_SCOUT_SENT):
				case((short)ReportTypes.REPORT_TYPE_PIG_SCOUT_SENT):
				case((short)ReportTypes.REPORT_TYPE_WOLF_SCOUT_SENT):
				case((short)ReportTypes.REPORT_TYPE_FORAGE_SCOUT_SENT):
				case((short)ReportTypes.REPORT_TYPE_OTHER_BAGGED):
				case((short)ReportTypes.REPORT_TYPE_WOLFENSTEIN_INCURSION):
				case((short)ReportTypes.REPORT_TYPE_GOT_FORAGED):
				case ((short)ReportTypes.REPORT_TYPE_PARTICIPANT_OTHER_ATTACK_FROM):
				case ((short)ReportTypes.REPORT_TYPE_PARTICIPANT_OTHER_ATTACK_TO): 
				case ((short)ReportTypes.REPORT_TYPE_PARTICIPANT_OTHER_ATTACK_BENEFICIARY):
                case ((short)ReportTypes.REPORT_TYPE_VFIELD_SCOUT_SENT):
                case ((short)ReportTypes.REPORT_TYPE_VTERAIN_SCOUT_SENT):
                case ((short)ReportTypes.REPORT_TYPE_VADVENTURE_SCOUT_SENT):
				case ((short)ReportTypes.REPORT_TYPE_PALADIN_SCOUT_SENT):
				case ((short)ReportTypes.REPORT_TYPE_PALADIN_ATTACK_BAGGED_GEM):
					return new ParsedScoutReport(returnData);
					
				// Being scouted has its own class, whose village and user roles run opposite to
				// the outgoing scout reports.
				case((short)ReportTypes.REPORT_TYPE_GOT_SCOUTED):
					return new ParsedGotScoutedReport(returnData);
					
				case((short)ReportTypes.REPORT_TYPE_SCOUT_SUCCESS):
                    return new ParsedScoutReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_VACANCY_ARISES): 
				case ((short)ReportTypes.REPORT_TYPE_VACANCY_ELECTED): 
				case ((short)ReportTypes.REPORT_TYPE_PARISH_ELECTING_SYSTEM_ACTIVE):
				case ((short)ReportTypes.REPORT_TYPE_PARISH_ELECTED_YOUR_VILLAGE):
					return new ParsedParishElectionReport(returnData);	
					
				case ((short)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_RECEIVED):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DISMISSAL):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_PLAYER_APPLICATION_RECEIVED):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_RECRUITER_SUCCESS):
					return new ParsedFactionApplicationReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_GLORY_DONATED_TO_FACTION):
				case ((short)ReportTypes.REPORT_TYPE_ROYAL_TOWER_CONVERTED):
				case ((short)ReportTypes.REPORT_TYPE_ROYAL_TOWER_LOST):
					return new ParsedGloryActivityReport(returnData);
													
				case ((short)ReportTypes.REPORT_TYPE_HOUSE_JOINED):
					return new ParsedHouseApplicationReport(returnData);
				
				case ((short)ReportTypes.REPORT_TYPE_INVITE_RECEIVED):		
				case ((short)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_PROMOTION):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DEMOTION):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_MEMBER_EXPELLED):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_ACCEPED):
				case ((short)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_REJECTED):
					return new ParsedFactionInviteReport(returnData);
				
				case ((short)ReportTypes.REPORT_TYPE_FACTION_WAR_DECLARE):
					return new ParsedFactionRelationshipReport(returnData);
				
				case ((short)ReportTypes.REPORT_TYPE_HOUSE_WAR_DECLARE):
					return new ParsedHouseRelationshipReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_VILLAGE_LOST):		
				case ((short)ReportTypes.REPORT_TYPE_VILLAGE_ABANDONED):		
					return new ParsedVillageLostReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOUR_PARISH_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOU_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_BLESSING_YOUR_PARISH_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_VOTING_INFLUENCED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOUR_PARISH_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOU_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOUR_PARISH_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOU_REQUESTED):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_REMOVED_DISEASE):	
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_INTERNAL):	
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL):
				case ((short)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL_CANCEL):
					return new ParsedReligiousReport(returnData);
				
				case ((short)ReportTypes.REPORT_TYPE_TRADE_ROUTE_COMPLETE):
				case ((short)ReportTypes.REPORT_TYPE_MARKET_TRADE_COMPLETE):
					return new ParsedTradeReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_CARD_EXPIRES):
				case ((short)ReportTypes.REPORT_TYPE_CARD_USED_EXPIRED):
				case ((short)ReportTypes.REPORT_CARD_INSTANT_BONUS):
					return new ParsedCardExpiryReport(returnData);
				
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_WARNING):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_FIRST_ATTACK):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_NORMAL_ATTACK):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_PREFINAL_ATTACK):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_FINAL_ATTACK):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_LEAVE_MAP):
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_RAT):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_SNAKE):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_PIG):		
				case ((short)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_WOLF):
					return new ParsedEnemyWarningReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_ACHIEVEMENT_ATTAINED):
					return new ParsedAchievementReport(returnData);
					
				case ((short)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_PURCHASED):
				case ((short)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_FAILED_BOUGHT):
				case ((short)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_FAILED_INSUFFICIENT_GOLD):
				case ((short)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_FAILED_TOO_MANY):
					return new ParsedVillageCharterReport(returnData);
					
				// Contest prize types come from the nested ReportData enum rather than
				// CommonTypes.ReportTypes, yet they share this switch and must differ from every
				// CommonTypes value.
				case ((short)ReportData.ReportType.ContestPrizeWon):
				case ((short)ReportData.ReportType.ContestPrizeSent):
					return new ParsedContestPrizeReport(returnData);
					
				// Unknown types yield null rather than a generic report, so nothing is shown for
				// them unless the caller supplies a fallback.
				default:
					return null;	
			}
		}
		
		/// <summary>
		/// Base of every parsed report. It keeps the raw record in ReturnData so views can read
		/// slots that no subclass decodes.
		/// </summary>
		public class ParsedReport
		{
			public int reportType;
			/// <summary>
			/// Subclasses that never assign a title keep this default, for example the parish
			/// election, vassal, reinforcement, religious, scout and attack reports.
			/// </summary>
			public string title = "A Report";
			public string reportOwner;
			public GetReport_ReturnType ReturnData;
			/// <summary>
			/// Captured at construction from the engine's shared NumberFormatInfo.
			/// ParsedQuestReport passes it to Wheel.getRewardText so numbers follow the engine's
			/// format.
			/// </summary>
			protected NumberFormatInfo nfi = Kingdoms.GameEngine.NFI;
			
			public ParsedReport(GetReport_ReturnType returnData)
			{
				ReturnData = returnData;
				reportType = returnData.reportType;
				reportOwner = returnData.reportAboutUser;
				// An empty or null reportAboutUser means the report concerns the local player, so
				// the name comes from RemoteServices.Instance.UserName instead. Subclasses use
				// reportOwner as the owner's side without checking it again.
				if (reportOwner==null || reportOwner.Length==0) reportOwner = RemoteServices.Instance.UserName;
			}
		}
		
		/// <summary>
		/// Siege-camp and diplomacy notices. Title and body depend only on reportType, and
		/// genericData1 holds honour.
		/// </summary>
		public class ParsedEnemyWarningReport : ParsedReport
		{
			// to be set by constructor:
			public string bodyText;
			/// <summary>
			/// Read from genericData1 for every enemy type, even those whose text does not mention
			/// honour.
			/// </summary>
			public int honour;
			public int defendingVillage;
			
			
			public ParsedEnemyWarningReport(GetReport_ReturnType returnData) :base(returnData)
			{
				title = getTitle(returnData.reportType);
				bodyText = getBody(returnData.reportType);
				honour = returnData.genericData1;
				// Only the diplomacy variants and the initial warning copy defendingVillage. The
				// attack-stage and leave-map reports leave it at 0.
				if (reportType == (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY || reportType == (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_RAT
				 || reportType == (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_SNAKE || reportType == (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_PIG
				 || reportType == (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_WOLF || reportType == (int)ReportTypes.REPORT_TYPE_ENEMY_WARNING )
				{
					defendingVillage = returnData.defendingVillage;
				}
			}
			
			/// <summary>
			/// Each routed enemy type has a title. Any other value yields an empty string rather
			/// than null.
			/// </summary>
			static string getTitle(short reportType)
			{
				switch(reportType)
				{
					case (int)ReportTypes.REPORT_TYPE_ENEMY_WARNING:
						return SK.Text( "Reports_Enemy_Warning_1" , "The enemy arrives in our parish!" );
					case (int)ReportTypes.REPORT_TYPE_ENEMY_FIRST_ATTACK:      
						return SK.Text( "Reports_Enemy_First_Attack_1" , "Enemy probes castle defences.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_NORMAL_ATTACK:      
						return SK.Text( "Reports_Enemy_Normal_Attack_1" , "Enemy launches attack.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_PREFINAL_ATTACK:      
						return SK.Text( "Reports_Enemy_Prefinal_Attack_1" , "Enemy troops advancing in large numbers.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_FINAL_ATTACK:      
						return SK.Text( "Reports_Enemy_Final_Attack_1" , "Enemy launches final attack.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_LEAVE_MAP:      
						return SK.Text( "Reports_Enemy_Leave_Map_1" , "The enemy is vanquished!.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY:      
						return SK.Text( "Reports_Enemy_Diplomacy_1" , "Enemy Attack stopped by Diplomacy.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_RAT:      
						return SK.Text( "Reports_Enemy_Diplomacy_Rat_1" , "Rat's Attack stopped by Diplomacy.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_SNAKE:      
						return SK.Text( "Reports_Enemy_Diplomacy_Snake_1" , "Snake's Attack stopped by Diplomacy.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_PIG:      
						return SK.Text( "Reports_Enemy_Diplomacy_Pig_1" , "Pig's Attack stopped by Diplomacy.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_WOLF:      
						return SK.Text( "Reports_Enemy_Diplomacy_Wolf_1" , "Wolf Attack stopped by Diplomacy.");		
				}
				return String.Empty;
			}
			
			/// <summary>
			/// Paired with getTitle: the same type switch picks the body text from the matching key
			/// with the _2 suffix.
			/// </summary>
			static string getBody(short reportType)
			{
				switch(reportType)
				{
					case (int)ReportTypes.REPORT_TYPE_ENEMY_WARNING:
						return SK.Text( "Reports_Enemy_Warning_2" , 
							"Our countries enemies have set up a siege camp in the parish. It is too well defended to attack. We must do our bit for the country and make sure our castle holds firm." );
					case (int)ReportTypes.REPORT_TYPE_ENEMY_FIRST_ATTACK:      
						return SK.Text( "Reports_Enemy_First_Attack_2" , 
							"The enemy has sent a small force to test our castle defences." );
					case (int)ReportTypes.REPORT_TYPE_ENEMY_NORMAL_ATTACK:      
						return SK.Text( "Reports_Enemy_Normal_Attack_2" , 
							"Enemy troops are advancing on our castle." );
					case (int)ReportTypes.REPORT_TYPE_ENEMY_PREFINAL_ATTACK:      
						return SK.Text( "Reports_Enemy_Prefinal_Attack_2" , 
							"The enemy is intensifying its efforts and has sent a large force against our castle. ");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_FINAL_ATTACK:      
						return SK.Text( "Reports_Enemy_Final_Attack_2" , 
							"The enemy has thrown all their troops against our castle in one final siege.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_LEAVE_MAP:      
						return SK.Text( "Reports_Enemy_Leave_Map_2" , 
							"Our parish has stood firm, the few remaining enemy troops have fled. Our castle is safe... for now!");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY:      
						return SK.Text( "Reports_Enemy_Diplomacy_2" , 
							"Your diplomacy skills have prevented an attack from the enemy.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_RAT:      
						return SK.Text( "Reports_Enemy_Diplomacy_Rat_2" , 
							"Your diplomacy skills have prevented an attack from the Rat.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_SNAKE:      
						return SK.Text( "Reports_Enemy_Diplomacy_Snake_2" , 
							"Your diplomacy skills have prevented an attack from the Snake.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_PIG:      
						return SK.Text( "Reports_Enemy_Diplomacy_Pig_2" , 
							"Your diplomacy skills have prevented an attack from the Pig.");
					case (int)ReportTypes.REPORT_TYPE_ENEMY_DIPLOMACY_WOLF:      
						return SK.Text( "Reports_Enemy_Diplomacy_Wolf_2" , 
							"Your diplomacy skills have prevented an attack from the Wolf.");		
				}
				return String.Empty;
			}
		}
		
		/// <summary>
		/// Battle result report. The constructor decodes names, the outcome text, spoils or razed
		/// buildings, treasure spins and four troop snapshots from the generic slots. The meaning
		/// of genericData20 through genericData29 depends on genericData20, so the order of the
		/// checks below matters.
		/// </summary>
		public class ParsedAttackReport : ParsedReport
		{
			// to be set by constructor :
			public int attackingVillage;
			public int defendingVillage;
			public string attackerName; 
			public string defenderName;
			public TroopCount attackersInitial;
			public TroopCount attackersRemaining;
			public TroopCount defendersInitial;
			public TroopCount defendersRemaining;
			public string subtitle;
			public string battleResult;
			/// <summary>
			/// Starts empty and is replaced wholesale when getSpoils runs. Gold and treasure spins
			/// are added to it in place.
			/// </summary>
			public Dictionary<GameResource, int> spoils = new Dictionary<GameResource, int>();
			/// <summary>
			/// Filled only when genericData20 is above 1000. Otherwise it stays an empty list.
			/// </summary>
			public List<int> buildingsRazed = new List<int>();
			public int attackType;
			public bool attackerWon;
			public string effectOnTarget;
			public int honourCost;
			public int remainingChests;
			
			/// <summary>
			/// genericData30 is the attack type, genericData11 the honour cost and genericData1 to
			/// 19 plus 32 to 35 the troop counts. getEffectOnTarget reads genericData20, 21 and 30
			/// itself, so it does not depend on the field assignments around it.
			/// </summary>
			public ParsedAttackReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// Runs first but only sets attackerName and defenderName. Nothing later in the
				// constructor reads those names.
				getAttackerDefenderNames(returnData);
				attackingVillage = returnData.attackingVillage;
				defendingVillage = returnData.defendingVillage;
				attackerWon = returnData.successStatus;
				attackType = returnData.genericData30;
				effectOnTarget = getEffectOnTarget(returnData);
				honourCost = returnData.genericData11;
				
				// Only this value selects the per-attack-type goods list. getSpoils then reads
				// genericData22 onward according to genericData30.
				if(returnData.genericData20 == 2)
				{
					spoils = getSpoils(returnData); 
				}
				else if(returnData.genericData20 == 6) 
				{/*Gold*/
					// With genericData20 equal to 6 the single gold amount sits in genericData21,
					// the slot that other cases use as a status code.
					spoils.Add(GameResource.GOLD, returnData.genericData21); 
				}			
				else if ( returnData.genericData20 > 1000 ) /* Assume Buildings are being Razed */ 
				{
					// The eight building slots genericData22 to 29 are each offered.
					// addRazedBuilding drops negatives, so slots 7, -1, 12 and then -1s give the
					// list [7, 12].
					addRazedBuilding ( returnData.genericData22 ) ;
					addRazedBuilding ( returnData.genericData23 ) ;
					addRazedBuilding ( returnData.genericData24 ) ;
					addRazedBuilding ( returnData.genericData25 );
					addRazedBuilding ( returnData.genericData26 );
					addRazedBuilding ( returnData.genericData27 );
					addRazedBuilding ( returnData.genericData28 );
					addRazedBuilding ( returnData.genericData29 );	
				}
				
				// -1 means no chest count is known. Views should treat it as "do not show".
				remainingChests = -1;
				// Treasure-spin prizes apply only to the terrain attack report. For these,
				// genericData20 is 700 to 704 and so never hits the 2, 6 or >1000 branches, which
				// leaves spoils empty before getTreasureSpins adds its single key.
				if(reportType == (int)ReportTypes.REPORT_TYPE_ATTACK_VTERRAIN_STARTED)
				{
					// add treasure spins won
					getTreasureSpins(returnData);
					// genericData29 carries the count offset by 100. For example 103 gives 3
					// remaining chests, but only once the report has been read before. A value
					// below 100 leaves -1.
					if(returnData.genericData29 >= 100 && returnData.wasAlreadyRead)
					{
						remainingChests = (returnData.genericData29 - 100);
					}
				}
				
				// Runs last and overwrites nothing set above. The four TroopCount objects are
				// always created, even for AI or already-cleared reports.
				getTroopNumbers(returnData);
			}
			
			/// <summary>
			/// The attacker's initial and remaining counts each use five consecutive slots plus a
			/// captains slot (32 and 33). The defender snapshots have no catapult slot, so their
			/// catapults field is never assigned here.
			/// </summary>
			void getTroopNumbers(GetReport_ReturnType returnData)
			{
				attackersInitial = new TroopCount();
				attackersInitial.peasants = returnData.genericData1;
				attackersInitial.archers = returnData.genericData2;
				attackersInitial.pikemen = returnData.genericData3;
				attackersInitial.swordsmen = returnData.genericData4;
				attackersInitial.catapults = returnData.genericData5;
				attackersInitial.captains = returnData.genericData32;
				
				attackersRemaining = new TroopCount();
				attackersRemaining.peasants = returnData.genericData6;
				attackersRemaining.archers = returnData.genericData7;
				attackersRemaining.pikemen = returnData.genericData8;
				attackersRemaining.swordsmen = returnData.genericData9;
				attackersRemaining.catapults = returnData.genericData10;
				attackersRemaining.captains = returnData.genericData33;
				
				defendersInitial = new TroopCount();
				defendersInitial.peasants = returnData.genericData12;
				defendersInitial.archers = returnData.genericData13;
				defendersInitial.pikemen = returnData.genericData14;
				defendersInitial.swordsmen = returnData.genericData15;
				defendersInitial.captains = returnData.genericData34;
				
				defendersRemaining = new TroopCount();
				defendersRemaining.peasants = returnData.genericData16;
				defendersRemaining.archers = returnData.genericData17;
				defendersRemaining.pikemen = returnData.genericData18;
				defendersRemaining.swordsmen = returnData.genericData19;
				defendersRemaining.captains = returnData.genericData35;
			}
			
			/// <summary>
			/// Maps genericData20 700 to 704 to spin tiers 1 to 5, with genericData29 minus 100 as
			/// the count. For example 702 with 103 adds TREASURE_SPIN_TIER3 = 3. Any other
			/// genericData20 adds nothing.
			/// </summary>
			void getTreasureSpins(GetReport_ReturnType returnData)
			{
				// Dictionary.Add throws on a repeated key. That is safe here only because at most
				// one case runs and spoils was empty before the call.
				switch(returnData.genericData20)
				{
					case 700: // tier 1
						spoils.Add(GameResource.TREASURE_SPIN_TIER1, returnData.genericData29 - 100);	
						break;
					case 701: // tier 2
						spoils.Add(GameResource.TREASURE_SPIN_TIER2, returnData.genericData29 - 100);	
						break;
					case 702: // tier 3
						spoils.Add(GameResource.TREASURE_SPIN_TIER3, returnData.genericData29 - 100);	
						break;
					case 703: // tier 4
						spoils.Add(GameResource.TREASURE_SPIN_TIER4, returnData.genericData29 - 100);	
						break;
					case 704: // tier 5
						spoils.Add(GameResource.TREASURE_SPIN_TIER5, returnData.genericData29 - 100);	
						break;
				}
				
			}
			
			/// <summary>
			/// Names come from three layouts. For AI attacks on the player, an AI label attacks the
			/// owner. For GOT_ATTACKED, otherUser attacks the owner. For every other attack type,
			/// the owner attacks otherUser. An empty owner name falls back to the local user, but
			/// otherUser is used as given.
			/// </summary>
			void getAttackerDefenderNames(GetReport_ReturnType returnData)
			{
				// attackedByAI covers only the *_ATTACKED_RAT and RAT_ATTACKED_ENEMY types. Plain
				// RAT_ATTACKED and similar go to the last branch, with the owner as attacker.
				if(attackedByAI(returnData.reportType))
				{
					attackerName = getAIName(returnData.reportType);
					defenderName = returnData.reportAboutUser;
					if (defenderName==null || defenderName.Length == 0) defenderName = RemoteServices.Instance.UserName;
				}
				else if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_GOT_ATTACKED)
				{
					attackerName = returnData.otherUser;
					defenderName = returnData.reportAboutUser;
					if (defenderName==null || defenderName.Length == 0) defenderName = RemoteServices.Instance.UserName;
				}
				else
				{
					attackerName = returnData.reportAboutUser;
					if (attackerName==null || attackerName.Length == 0) attackerName = RemoteServices.Instance.UserName;
					defenderName = returnData.otherUser;	
				}
			}
			
			/// <summary>
			/// Negative slot values mean "no building" and are skipped. The null check recreates
			/// the list if something cleared it.
			/// </summary>
			void addRazedBuilding(int building)
			{
					if(building >= 0)
					{
						if(buildingsRazed == null)
						{
							buildingsRazed = new List<int>();
						}
						buildingsRazed.Add(building);
					}
			}
			
			/// <summary>
			/// Builds the one-line outcome. The checks run in order: "already cleared", then
			/// defender wins, then the capture, vassal, raze, raid and peace-time codes in
			/// genericData20 and 21, and finally a village-name fallback. For example,
			/// ATTACK_STARTED with success, genericData20 = 0, genericData21 = 3 and a conquest
			/// attack type gives "Captured".
			/// </summary>
			static string getEffectOnTarget(GetReport_ReturnType returnData)
			{
					// True for the types where the owner is the defender. successStatus is then
					// compared against this flag, so one test covers both viewpoints.
					bool attackingPlayersRaptor = false;
					switch(returnData.reportType)
					{
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_PIG_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_GOT_ATTACKED): 
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_ENEMY): 
							attackingPlayersRaptor = true;
							break;
					}

					// A genericData21 of 1 means "already cleared" unless genericData20 is in 700
					// to 709, where the slots carry treasure data. The place name follows the
					// attack type, and every other type reports a castle.
					if(returnData.genericData21 == 1 && (returnData.genericData20 < 700 ||  returnData.genericData20 >= 710))
					{
						switch(returnData.reportType)
						{
							case((int)ReportTypes.REPORT_TYPE_ATTACK_ADVENTURE_STARTED):
								return SK.Text("Reports_Bandit_Camp_Cleared", "The Bandit Camp had already been cleared.");
							case((int)ReportTypes.REPORT_TYPE_ATTACK_VFIELD_STARTED):
								return SK.Text("Reports_Wolf_Lair_Cleared", "The Wolf Lair had already been cleared.");
							default:
								return SK.Text("Reports_Castle_Cleared", "The Castle had already been cleared.");
						}
					}
					
					// With the owner attacking (flag false), a false status means the defender
					// won. With the owner defending (flag true), a true status does.
					if(returnData.successStatus == attackingPlayersRaptor)
					{
						return SK.Text("GENERIC_The_Defender_Wins", "The Defender Wins");
					}
					else if(returnData.genericData20 == 0 && returnData.genericData21 >= 0)
					{
						// Gold raids and clear-local attacks report plain success. Every other
						// attack type with genericData20 = 0 counts as a capture.
						if(returnData.genericData30 == (int)AttackTypes.CASTLE_ATTACK_GOLD_RAID || returnData.genericData30 == (int)AttackTypes.CLEAR_LOCAL_RAID)
							return SK.Text("GENERIC_Successfully_Attacked", "Successfully attacked");
						else
							return SK.Text("GENERIC_Captured", "Captured");
					}
					else if(returnData.genericData20 == 10 && returnData.genericData21 >= 0)
					{
						return SK.Text("GENERIC_Made_a_Vassal", "Made a vassal");
					}
					else if(returnData.genericData20 == 5 && returnData.genericData21 >= 0)
					{
						return SK.Text("GENERIC_Has_Been_Razed", "Has been razed");
					}
					else if(returnData.genericData20 == 6)
					{
						return SK.Text("GENERIC_Has_Been_Raided", "Has been raided");
					}
					else if(returnData.genericData20 == 0 && returnData.genericData21 == -25) //PEACE TIME
					{
						// Only reached when genericData20 is 0 and genericData21 is exactly -25.
						// Any other negative genericData21 with 0 skips every branch and ends at
						// the village-name fallback.
						return SK.Text("GENERIC_Peacetime_Fail", "Attack Failed, village under Peace Time");
					}
					// The fallback looks up the defending village's name through
					// GameEngine.Instance.World and prefixes it to the success text.
					return GameEngine.Instance.World.getVillageName( returnData.defendingVillage ) + " - " + SK.Text("GENERIC_Successfully_Attacked", "Successfully attacked");
					
			}
			
			/// <summary>
			/// Names the AI side for AI attack types. RAT_ATTACKED_ENEMY names "The Enemy", and
			/// anything unlisted gets the unknown-player text.
			/// </summary>
			static string getAIName(short reportType)
			{
					switch(reportType)
					{
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED):
							return SK.Text("GENERIC_CharacterName_Rat", "Rat");
						case((int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED):
							return SK.Text("GENERIC_CharacterName_Snake", "Snake");
						case((int)ReportTypes.REPORT_TYPE_PIG_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_PIG_ATTACKED):
							return SK.Text("GENERIC_CharacterName_Pig", "Pig");
						case((int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED):
							return SK.Text("GENERIC_CharacterName_Wolf", "Wolf");
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_ENEMY):
							return SK.Text("GENERIC_CharacterName_The_Enemy", "The Enemy");
					}
					return SK.Text("GENERIC_An_Unknown_Player", "An Unknown Player");
			}
			
			static string getAICastle(short reportType)
			{
					switch(reportType)
					{
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_RAT_ATTACKED):
							return SK.Text("GENERIC_Rats_Castle", "Rat's Castle");
						case((int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED):
							return SK.Text("GENERIC_Snakes_Castle", "Snake's Castle");
						case((int)ReportTypes.REPORT_TYPE_PIG_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_PIG_ATTACKED):
							return SK.Text("GENERIC_Pigs_Castle", "Pig's Castle");
						case((int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED_RAT):
						case((int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED):
							return SK.Text("GENERIC_Wolfs_Castle", "Wolf's Castle");
					}
					return SK.Text("GENERIC_An_Empty_Village", "An empty village");
				}
			
			/// <summary>
			/// True only for the five types where an AI force attacked the owner.
			/// getAttackerDefenderNames uses it to choose the AI-name layout.
			/// </summary>
			bool attackedByAI(short reportType)
			{
				return (
					   reportType == (int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_RAT
					|| reportType == (int)ReportTypes.REPORT_TYPE_PIG_ATTACKED_RAT  
					|| reportType == (int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED_RAT
					|| reportType == (int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED_RAT
					|| reportType == (int)ReportTypes.REPORT_TYPE_RAT_ATTACKED_ENEMY);
			}
			
			bool attackedAI(short reportType)
			{
				return (
					   reportType == (int)ReportTypes.REPORT_TYPE_RAT_ATTACKED
					|| reportType == (int)ReportTypes.REPORT_TYPE_PIG_ATTACKED  
					|| reportType == (int)ReportTypes.REPORT_TYPE_SNAKE_ATTACKED
					|| reportType == (int)ReportTypes.REPORT_TYPE_WOLF_ATTACKED);
			}
			
			/// <summary>
			/// Returns a fresh dictionary keyed by the goods each pillage type takes, read from
			/// consecutive slots starting at genericData22. For example, CASTLE_ATTACK_RAID yields
			/// only ALE from genericData22. An attack type not listed returns an empty dictionary,
			/// so spoils ends up empty.
			/// </summary>
			Dictionary<GameResource, int> getSpoils(GetReport_ReturnType data)
			{
				Dictionary<GameResource, int> spoils = new Dictionary<GameResource, int>();
				// Keyed on the attack type in genericData30, the same slot copied to attackType.
				switch(data.genericData30)
				{
					case((int)AttackTypes.CASTLE_ATTACK_CONQUEST):
						spoils.Add(GameResource.WOOD, data.genericData22);
						spoils.Add(GameResource.STONE, data.genericData23);
						spoils.Add(GameResource.PITCH, data.genericData24);
						spoils.Add(GameResource.IRON, data.genericData25);
						break;
					case((int)AttackTypes.CASTLE_ATTACK_PLUNDERING):
						spoils.Add(GameResource.APPLES, data.genericData22);
						spoils.Add(GameResource.BREAD, data.genericData23);
						spoils.Add(GameResource.CHEESE, data.genericData24);
						spoils.Add(GameResource.MEAT, data.genericData25);
						spoils.Add(GameResource.FISH, data.genericData26);
						spoils.Add(GameResource.VEGETABLES, data.genericData27);
						break;
					case((int)AttackTypes.CASTLE_ATTACK_RAID):
						spoils.Add(GameResource.ALE, data.genericData22);
						break;
					case((int)AttackTypes.CASTLE_ATTACK_LOOTING):
						spoils.Add(GameResource.FURNITURE, data.genericData22);
						spoils.Add(GameResource.CLOTHING, data.genericData23);
						spoils.Add(GameResource.VENISON, data.genericData24);
						spoils.Add(GameResource.WINE, data.genericData25);
						spoils.Add(GameResource.SALT, data.genericData26);
						spoils.Add(GameResource.METALWARE, data.genericData27);
						spoils.Add(GameResource.SPICES, data.genericData28);
						spoils.Add(GameResource.SILK, data.genericData29);
						break;
					case((int)AttackTypes.CASTLE_ATTACK_DESTRUCTION):
						spoils.Add(GameResource.BOWS, data.genericData22);
						spoils.Add(GameResource.PIKES, data.genericData23);
						spoils.Add(GameResource.SWORDS, data.genericData24);
						spoils.Add(GameResource.ARMOUR, data.genericData25);
						spoils.Add(GameResource.CATAPULTS, data.genericData26);
						break;
				}
				return spoils;
			}
			
		}
		
		/// <summary>
		/// Someone scouted the owner. The title reads "A Scouts B", with A the scout's name
		/// (otherUser, or the unknown-player text when empty) and B the report owner.
		/// </summary>
		public class ParsedGotScoutedReport : ParsedReport
		{
			/// To be set by constructor :
			public string result;
			public int fromVillage;
			public int toVillage;
			public string fromPlayer;
			public string toPlayer;
			
			public ParsedGotScoutedReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// Note the crosswise slots: toVillage takes attackingVillage and fromVillage takes
				// defendingVillage, the reverse of ParsedScoutReport. Views must not assume
				// attackingVillage is the sender here.
				toVillage = returnData.attackingVillage;
				fromVillage = returnData.defendingVillage;
				if(returnData.otherUser.Length == 0)
				{
					fromPlayer = SK.Text("GENERIC_An_Unknown_Player", "An Unknown Player");
				}else {
					fromPlayer = returnData.otherUser;
				}
				toPlayer = reportOwner;
				title = fromPlayer + " " + SK.Text("Reports_Scouts_Out", "Scouts") + " " + toPlayer;
				
				// successStatus false shows the defender winning and true the attacker.
				if(!returnData.successStatus)
				{
					result = SK.Text("GENERIC_The_Defender_Wins", "The Defender Wins");
				}else {
					result = SK.Text("GENERIC_The_Attacker_Wins", "The Attacker Wins");
				}
				
			}
		}
		
		/// <summary>
		/// Outgoing scout and forage results, plus incursion, bagged-item and participant reports.
		/// targetName, forage resource and amount, wolves and chests come from slots chosen by
		/// reportType and by genericData3.
		/// </summary>
		public class ParsedScoutReport : ParsedReport
		{
			// to be set by constructor:
			public string fromUser;
			public string toUser;
			public int fromVillage;
			public int toVillage;
			public string targetName;
			public int wolvesSpotted;
			public int treasureChestsSpotted;
			public bool success;
			public string verb;
			public GameResource foraged;
			public int forageAmount;
			public int honour;
			public int scoutsRemaining;
			public int scoutsSent;
			
			public ParsedScoutReport(GetReport_ReturnType returnData) :base(returnData)
			{
				success = returnData.successStatus;
				// Only SCOUT_SUCCESS reads as foraging. Every other type routed here uses the
				// scouting verb.
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_SCOUT_SUCCESS)
				{
					verb = SK.Text("Reports_Forages", "Forages");
				}else {
					verb = SK.Text("Reports_Scouts_Out", "Scouts");
				}
				
				fromVillage = returnData.attackingVillage;
				toVillage = returnData.defendingVillage;
				targetName = getTargetName(returnData);
				// Defaults first: the local user as sender and the unknown-player text as target.
				// They are replaced only by non-empty otherUser and reportAboutUser.
				fromUser = RemoteServices.Instance.UserName;
				toUser = SK.Text("GENERIC_An_Unknown_Player", "An Unknown Player");
				if(returnData.otherUser.Length > 0) toUser = returnData.otherUser;
				if(returnData.reportAboutUser.Length > 0) fromUser = returnData.reportAboutUser;
				
				// The chest count in genericData32 is read only for the terrain scout type. Other
				// types leave it 0.
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_VTERAIN_SCOUT_SENT)
				{
					treasureChestsSpotted = returnData.genericData32;
				}
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_SCOUT_SUCCESS)
				{
					// genericData6 picks the seasonal spin tier: 2 and 3 give tiers 2 and 3, and
					// any other value (0, 1, 7) gives tier 1. The amount is always 1.
					switch(returnData.genericData6)
					{
						default:
							foraged = GameResource.XMAS_SPIN_TIER1;
							forageAmount = 1;
							break;
						case(2):
							foraged = GameResource.XMAS_SPIN_TIER2;
							forageAmount = 1;
							break;
						case(3):
							foraged = GameResource.XMAS_SPIN_TIER3;
							forageAmount = 1;
							break;
					}
				}
				
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_WOLFENSTEIN_INCURSION )
				{
					wolvesSpotted = returnData.genericData6;
				}
				// A genericData3 in 100 to 199 marks a special target, with the building type
				// offset by 100. Because this runs after the SCOUT_SUCCESS block, it overrides
				// both foraged and forageAmount. For example, 105 gives the resource of building
				// type 5, with the amount from genericData4.
				if(returnData.genericData3 >= 100 && returnData.genericData3 <= 199)
				{
					int building = (returnData.genericData3 - 100);	
					foraged = VillageMap.getResourceProducedByBuildingType(building);
					forageAmount = returnData.genericData4;
				}
				
				
				// Honour and the scout counts come from the same slots for every scout type,
				// whether or not the view shows them.
				honour = returnData.genericData5;
				scoutsRemaining = returnData.genericData2;
				scoutsSent = returnData.genericData1;
			}
			
			/// <summary>
			/// Chooses the target label. The special-village range wins over the type, then the
			/// fixed AI and camp labels apply, and otherwise the defending village's name is used,
			/// or "An empty village" when its id is negative.
			/// </summary>
			string getTargetName(GetReport_ReturnType returnData)
			{
				if(returnData.genericData3 >= 100 && returnData.genericData3 <= 199)
				{
					// The offset is counted from DRUID_HERB_PATCH, so genericData3 = 100 names
					// DRUID_HERB_PATCH itself and 101 the next special type, in the user's
					// language.
					return SpecialVillageTypes.getName(returnData.genericData3 - 100 + (int)SpecialVillageTypes.Type.DRUID_HERB_PATCH, Program.mySettings.LanguageIdent);
				}
				switch(returnData.reportType)
				{
					case((int)ReportTypes.REPORT_TYPE_VFIELD_SCOUT_SENT):
					   return SK.Text( "GENERIC_A_Bandit_Camp", "A Bandit Camp" );
					case((int)ReportTypes.REPORT_TYPE_WOLFENSTEIN_INCURSION):
					    return SK.Text( "GENERIC_A_Wolf_Lair", "A Wolf Lair" );
					case((int)ReportTypes.REPORT_TYPE_RAT_SCOUT_SENT):
						return SK.Text( "GENERIC_Rats_Castle", "Rat's Castle" );
					case((int)ReportTypes.REPORT_TYPE_SNAKE_SCOUT_SENT):
						return SK.Text( "GENERIC_Snakes_Castle", "Snake's Castle" );
					case((int)ReportTypes.REPORT_TYPE_PIG_SCOUT_SENT):
						return SK.Text( "GENERIC_Pigs_Castle", "Pig's Castle" );
					case((int)ReportTypes.REPORT_TYPE_WOLF_SCOUT_SENT):
						return SK.Text( "GENERIC_Wolfs_Castle", "Wolf's Castle" );
					case((int)ReportTypes.REPORT_TYPE_VTERAIN_SCOUT_SENT):
						// genericData31 is zero-based, so 0 shows "Level : 1".
						return SK.Text( "GENERIC_Treasure_Castle", "Treasure Castle" ) + " " + SK.Text( "GENERIC_TREASURE_CASTLE_LEVEL", "Level" ) + " : "+(returnData.genericData31 + 1);
						
					case((int)ReportTypes.REPORT_TYPE_PALADIN_SCOUT_SENT):
					case((int)ReportTypes.REPORT_TYPE_PALADIN_ATTACK_BAGGED_GEM):
						return SK.Text( "GENERIC_Paladin_Castle", "Paladin's Castle" );
							
					case((int)ReportTypes.REPORT_TYPE_ROYAL_TOWER_VISIT):
						return SK.Text( "CommonDataTypes_Royal_Tower", "Royal Tower" );
					default:
                        if (returnData.defendingVillage < 0) return SK.Text("GENERIC_An_Empty_Village", "An empty village");	
                        else return GameEngine.Instance.World.getVillageName(returnData.defendingVillage);
				}
			}
		}

		/// <summary>
		/// Card and premium-token notices. genericData1 holds the card id and genericData2 the
		/// amount for instant cards.
		/// </summary>
		public class ParsedCardExpiryReport : ParsedReport
		{
			/// To be set by constructor :
			public string effect;
			public int cardType;
			public int amountFromCard;
			public bool canReplay;
			public GameResource resource;
			
			public ParsedCardExpiryReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// The card type and description are both derived from the same card id in
				// genericData1 through CardTypes.
				cardType = CardTypes.getCardType(returnData.genericData1);
				effect = CardTypes.getDescriptionFromCard(returnData.genericData1);
                switch (returnData.reportType)
                {
                    case ((int)ReportTypes.REPORT_TYPE_CARD_EXPIRES):
                        // Banner popularity cards inside this inclusive range are presented as
                        // premium tokens. Every other expiring card gets the generic title.
                        if (cardType >= CardTypes.CARD_LAYED_TYPE_BANNER_POPULARITY_BASIC 
                            && cardType <= CardTypes.CARD_LAYED_TYPE_BANNER_POPULARITY_INSANE)
                        {
                            title = SK.Text("LogoutPanel_Expiration", "Premium Token Expired");
                        }
                        else
                        {
                            title = SK.Text("Reports_Card_Expires", "Card Expires");
                        }
                        break;
                    case ((int)ReportTypes.REPORT_TYPE_CARD_USED_EXPIRED):
                        title = SK.Text("ReportsPanel_Card_Used", "Card Used and Expired");
                        break;
                    case (int)ReportTypes.REPORT_CARD_INSTANT_BONUS:
                        title = SK.Text("Reports_Instant_Card_Played", "Instant Card Played");
                        break;
                }
				// Computed for every card report, not only instant bonuses, and amountFromCard is
				// always copied from genericData2.
				resource = CardsManager.getInstantCardGameResource(cardType);
				amountFromCard = returnData.genericData2;
			}
		}
		
		/// <summary>
		/// Reinforcement movements. The troop counts come from genericData1 to 5, and the roles of
		/// owner and otherUser depend on the type.
		/// </summary>
		public class ParsedReinforcementReport : ParsedReport
		{
			/// To be set by constructor :
			public string sourceUser;
			public string targetUser;
			public int sourceVillage;
			public int targetVillage;
			/// <summary>
			/// Private, so views cannot read it. It is set only inside the constructor's switch.
			/// </summary>
			string verb;
			public TroopCount reinforcements;
			
			public ParsedReinforcementReport(GetReport_ReturnType returnData) :base(returnData)
			{
				reinforcements = new TroopCount();
				reinforcements.peasants = returnData.genericData1;
				reinforcements.archers = returnData.genericData2;
				reinforcements.pikemen = returnData.genericData3;
				reinforcements.swordsmen = returnData.genericData4;
				reinforcements.catapults = returnData.genericData5;
				// Reinforcement reports carry no captain slot, so the count is fixed at zero.
				reinforcements.captains = 0;
				switch(returnData.reportType)
				{
					case((int)ReportTypes.REPORT_TYPE_REINFORCEMENT_SENT):
					
						sourceUser = returnData.otherUser;
						targetUser = reportOwner;
						sourceVillage = returnData.attackingVillage;
						targetVillage = returnData.defendingVillage;
						verb = SK.Text("Reports_Sent_Reinforcements_To", "sent reinforcements to");
						break;
						
					case((int)ReportTypes.REPORT_TYPE_REINFORCEMENT_RETRIEVED):
						sourceUser = returnData.otherUser;
						targetUser = reportOwner;
						sourceVillage = returnData.attackingVillage;
						targetVillage = returnData.defendingVillage;
						verb = SK.Text("Reports_Retrieved_Reinforcements", "has retrieved reinforcements from");
						break;
					// For a lost reinforcement, the sender is blank and otherUser is the target.
					// The sent and retrieved cases make the owner the target.
					case((int)ReportTypes.REPORT_TYPE_REINFORCEMENT_LOST):
						sourceUser = String.Empty;
						targetUser = returnData.otherUser;
						sourceVillage = returnData.attackingVillage;
						targetVillage = returnData.defendingVillage;
						verb = SK.Text("Reports_Retrieved_Reinforcements", "has retrieved reinforcements from");
						break;
				}
			}
		}
		
		/// <summary>
		/// Monk actions. It decides who acted on whom, whether the target is a whole parish, the
		/// verb, an effect line and honour for disease removal.
		/// </summary>
		public class ParsedReligiousReport : ParsedReport
		{
			/// To be set by constructor :
			public string fromUser;
			public string toUser;
			public string verb;
			public int fromVillage;
			public int toVillage;
			public string effect;
			public int honour;
			public int monkCommand;
			public bool targetIsParish;
			
			
			
			public ParsedReligiousReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// For these four types otherUser is the actor and the owner the target. Every
				// other religious type reverses the roles.
				if (returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOUR_PARISH_REQUESTED ||
					returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOU_REQUESTED ||
					returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOU_REQUESTED ||
					returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL )
						{
							fromUser = returnData.otherUser;
							toUser = returnData.reportAboutUser;
						}
				else {
							fromUser = returnData.reportAboutUser;
							toUser = returnData.otherUser;
						}
				// Only an exact empty string falls back to the local user. A null name is left
				// null, because null does not equal string.Empty.
				if(fromUser == string.Empty)
				{
					fromUser = RemoteServices.Instance.UserName;
				}
				if(toUser == string.Empty)
				{
					toUser = RemoteServices.Instance.UserName;
				}
				
				monkCommand = getMonkCommand(returnData.reportType);
				
				// Parish-wide actions blank toUser after the fallback above, so views show the
				// parish instead of a player name.
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_VOTING_INFLUENCED || 
					returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_REMOVED_DISEASE
					|| returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_BLESSING_YOUR_PARISH_REQUESTED)
				{
					toUser = string.Empty;
					targetIsParish = true;
				}else {
					targetIsParish = false;
				}
				
				
				fromVillage = returnData.attackingVillage;
				toVillage = returnData.defendingVillage;
				
				verb = getVerb(returnData);
				effect = initFurtherInfo(returnData);
				
				// Honour is earned only for positive disease removal. For example, 3 points
				// removed with a per-point value of 50 gives 150. Otherwise honour stays 0.
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_REMOVED_DISEASE && returnData.genericData1 > 0)
				{
					honour = returnData.genericData1 * GameEngine.Instance.LocalWorldData.HonourForClearingDisease;
				}
					
			}
			
			/// Matches the event with a monk command string
			int getMonkCommand(int reportType)
			{
				// Types not listed return 0.
				switch(reportType)
				{
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOU_REQUESTED):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOUR_PARISH_REQUESTED):
						return (int)MonkCommandTypes.ABSOLUTION;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_BLESSING_YOUR_PARISH_REQUESTED):
						return (int)MonkCommandTypes.BLESS;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOUR_PARISH_REQUESTED):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOU_REQUESTED):
						return (int)MonkCommandTypes.INQUISITION;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_VOTING_INFLUENCED):
						return (int)MonkCommandTypes.INFLUENCE;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_INTERNAL):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL_CANCEL):
						return (int)MonkCommandTypes.INTERDICT;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_REMOVED_DISEASE):
						return (int)MonkCommandTypes.CURE_DISEASE;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOUR_PARISH_REQUESTED):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOU_REQUESTED):
						return (int)MonkCommandTypes.EXCOMMUNICATION;
				}
				return 0;
			}
			
			String getVerb(GetReport_ReturnType returnData)
			{
				switch(returnData.reportType)
				{
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOU_REQUESTED):
						return SK.Text("Reports_Has_Absolved", "Has Absolved");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOUR_PARISH_REQUESTED):
						return SK.Text("Reports_Has_Absolved", "Has Absolved");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_BLESSING_YOUR_PARISH_REQUESTED):
						return SK.Text("Reports_Has_Blessed", "Has Blessed");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOUR_PARISH_REQUESTED):
						return SK.Text("Reports_Has_Inquisited", "Has Inquisited");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOU_REQUESTED):
						return SK.Text("Reports_Has_Inquisited", "Has Inquisited");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOUR_PARISH_REQUESTED):
						return SK.Text("Reports_Has_Excommunicated", "Has Excommunicated");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOU_REQUESTED):
						return SK.Text("Reports_Has_Excommunicated", "Has Excommunicated");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_VOTING_INFLUENCED):
						return SK.Text("Reports_Has_Influenced_Voting", "Has Influenced Voting at");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_INTERNAL):
						return SK.Text("Reports_Has_Interdicted", "Has Interdict Protected");
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL):
						return SK.Text("Reports_Has_Interdicted", "Has Interdict Protected");
					// The cancel type chooses its wording from genericData1: 0 means the
					// interdiction ran out, and any other value means it was cut short.
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL_CANCEL):
						if(returnData.genericData1 == 0)
						{
							return SK.Text("Reports_Interdiction_Has_Ended", "Interdiction Has Ended");
						}else {
							return SK.Text("Reports_Interdiction_Termination", "Interdiction Was Terminated");
						}
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_REMOVED_DISEASE):
						return SK.Text("Reports_Removed_Disease", "Has Removed Disease From");
					
				}
				return string.Empty;
			}
			
			/// <summary>
			/// Returns an empty string for types it does not list, such as the interdict cancel.
			/// Most durations arrive in tenths of an hour.
			/// </summary>
			string initFurtherInfo(GetReport_ReturnType m_returnData)
			{
				string t_effect = string.Empty;
				switch(m_returnData.reportType)
				{
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOU_REQUESTED):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_ABSOLUTION_YOUR_PARISH_REQUESTED):
						// 10 tenths is exactly one hour and gets the singular text. A multiple of
						// 10 uses integer division (30 gives "3 hours"). Any other value divides
						// as a double, so 25 gives "2.5", formatted by the current culture.
						if(m_returnData.genericData1 != 10)
						{
							string t_value = string.Empty;
							if(m_returnData.genericData1 % 10 == 0)
							{
								t_value = (m_returnData.genericData1 / 10).ToString();
							}else {
								t_value = (m_returnData.genericData1 / 10.0).ToString();
							}
							t_effect = SK.Text("Reports_Absolution", "Absolution") + " : "+ t_value + " " + SK.Text("Reports_Hours", "hours");
						}else {
							t_effect = SK.Text("Reports_Absolution", "Absolution") + " : "+ SK.Text("Reports_1_hour", "1 hour");
						}
						break;
					
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_BLESSING_YOUR_PARISH_REQUESTED):
						// Blessing and inquisition keep the duration in genericData2 and the
						// popularity amount in genericData1, unlike absolution and
						// excommunication, which use genericData1 for the duration.
						if(m_returnData.genericData2 != 10)
						{	
							string t_value = string.Empty;
							if(m_returnData.genericData2 % 10 == 0)
							{
								t_value = (m_returnData.genericData2 / 10).ToString();
							}else {
								t_value = (m_returnData.genericData2 / 10.0).ToString();
							}
							t_effect = SK.Text("Reports_Popularity_Bonus", "Popularity Bonus") + " : " + m_returnData.genericData1.ToString() + " (" + t_value + " " + SK.Text("Reports_Hours", "hours") + ")";
						}else {
							t_effect = SK.Text("Reports_Popularity_Bonus", "Popularity Bonus") + " : " + m_returnData.genericData1.ToString() + " (" + SK.Text("Reports_1_hour", "1 hour") + ")";
						}
						break;
					
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOUR_PARISH_REQUESTED):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INQUISITION_YOU_REQUESTED):
						if(m_returnData.genericData2 != 10)
						{
							string t_value = string.Empty;
							if(m_returnData.genericData2 % 10 == 0)
							{
								t_value = (m_returnData.genericData2 / 10).ToString();
							}else {
								t_value = (m_returnData.genericData2 / 10.0).ToString();
							}
							t_effect = SK.Text("Reports_Popularity_Penalty", "Popularity Penalty") + " : " + m_returnData.genericData1.ToString() + " (" + t_value + " " + SK.Text("Reports_Hours", "hours") + ")";
						}else {
							t_effect = SK.Text("Reports_Popularity_Penalty", "Popularity Penalty") + " : " + m_returnData.genericData1.ToString() + " (" + SK.Text("Reports_1_hour", "1 hour") + ")";
						}
						break;
					
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOUR_PARISH_REQUESTED):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_EXCOMMUNICATION_YOU_REQUESTED):
						if(m_returnData.genericData1 != 10)
						{
							string t_value = string.Empty;
							if(m_returnData.genericData1 % 10 == 0)
							{
								t_value = (m_returnData.genericData1 / 10).ToString();
							}else {
								t_value = (m_returnData.genericData1 / 10.0).ToString();
							}
							t_effect = SK.Text("Reports_Excommunication", "Excommunication") + " : " + t_value + " " + SK.Text("Reports_Hours", "hours");
						}else {
							t_effect = SK.Text("Reports_Excommunication", "Excommunication") + " : "+ SK.Text("Reports_1_hour", "1 hour");
						}
						break;
					
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_VOTING_INFLUENCED):
						// Positive counts are votes given, with 1 as the singular form. Any value
						// that is not positive and not -1 takes the next branch, so -4 shows "4
						// Votes" lost and 0 shows "0 Votes" lost.
						if(m_returnData.genericData1 > 0)
						{
							if(m_returnData.genericData1 != 1)
							{
								t_effect = SK.Text("Reports_Votes_Given", "Votes Given") + " : " + m_returnData.otherUser + " (" + m_returnData.genericData1.ToString() + " " + SK.Text("Reports_Votes", "Votes") + ")";
							}else {
								t_effect = SK.Text("Reports_Votes_Given", "Votes Given") + " : " + m_returnData.otherUser + " (" + SK.Text("Reports_1_Vote", "1 Vote") + ")";								
							}	
						}else if(m_returnData.genericData1 != -1)
						{
							
							// The count is negated for display, so it shows as a positive number.
							t_effect = SK.Text("Reports_Votes_Lost", "Votes Lost") + " : " + m_returnData.otherUser + " (" + (-m_returnData.genericData1).ToString()  + " " + SK.Text("Reports_Votes", "Votes") + ")";
						}else{
							t_effect = SK.Text("Reports_Votes_Lost", "Votes Lost") + " : " + m_returnData.otherUser + " (" + SK.Text("Reports_1_Vote", "1 Vote")  + ")";
						}
						break;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_INTERNAL):
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_INTERDICT_EXTERNAL):
						// Interdict protection arrives in whole hours, not tenths: 5 shows "5
						// hours" and 1 the singular text.
						if(m_returnData.genericData1 != 1)
						{
							t_effect = SK.Text("Reports_Protection", "Protection") + " : " + m_returnData.genericData1.ToString() + " " + SK.Text("Reports_Hours", "hours");
						}else {
							t_effect = SK.Text("Reports_Protection", "Protection") + " : " + SK.Text("Reports_1_hour", "1 hour");
						}
						break;
					case((int)ReportTypes.REPORT_TYPE_SPIRITUAL_EVENT_REMOVED_DISEASE):
						t_effect = SK.Text("Reports_Disease_Points_Removed", "Disease points removed") + " : " + m_returnData.genericData1.ToString();
						break;
				}
				return t_effect;
			}
			
		}
		
		/// <summary>
		/// Research finished. genericData1 and genericData2 are passed to the Research constructor.
		/// </summary>
		public class ParsedResearchReport : ParsedReport
		{
			public Research research;
			
			public ParsedResearchReport(GetReport_ReturnType returnData) :base(returnData)
			{
				this.title = SK.Text("Reports_Research_Complete", "Research Complete") ;
				// The second argument is genericData2 plus one, so a slot value of 0 becomes 1.
				this.research = new Research(returnData.genericData1, returnData.genericData2+1);
			}
		}
		
		/// <summary>
		/// Completed trade. The two villages come from attackingVillage and defendingVillage, with
		/// the amount in genericData2.
		/// </summary>
		public class ParsedTradeReport : ParsedReport
		{
			// to be set by constructor :
			
			public int fromVillage;
			public int toVillage;
			public GameResource resource;
			public int amount;
			
			public ParsedTradeReport(GetReport_ReturnType returnData) :base(returnData)
			{
				this.title =  SK.Text("TOUCH_Y_TradeComplete", "Trade Complete");
				this.fromVillage = returnData.attackingVillage;
				this.toVillage = returnData.defendingVillage;
				// genericData1 holds a building type, which VillageMap maps to the resource it
				// produces.
				this.resource = VillageMap.getResourceProducedByBuildingType(returnData.genericData1);
				this.amount = returnData.genericData2; 
				
			}
		}
		
		/// <summary>
		/// Achievement earned. The achievement id in genericData1 is resolved to a title and rank
		/// through CustomTooltipManager.
		/// </summary>
		public class ParsedAchievementReport : ParsedReport
		{
			// to be set by constructor :
			public string achievement;
			public string rank;
			public int achievementID;
			public int honour;
			
			public ParsedAchievementReport(GetReport_ReturnType returnData) :base(returnData)
			{
				this.title =  SK.Text("ReportsPanel_Achievement_Attained", "Achievement Attained"); //"Achievement Attained";
				this.achievementID = returnData.genericData1;
				this.achievement = CustomTooltipManager.getAchievementTitle(returnData.genericData1);
				this.rank = CustomTooltipManager.getAchievementRank(returnData.genericData1);
				this.honour = returnData.genericData2; 
			}
		}
		
		/// <summary>
		/// Loss or abandonment of a village. The reason text depends on otherUser and the type, and
		/// the village id comes from defendingVillage.
		/// </summary>
		public class ParsedVillageLostReport : ParsedReport
		{
			// to be set by constructor :
			public string reason;
			public int villageID;
			
			
			public ParsedVillageLostReport(GetReport_ReturnType returnData) :base(returnData)
			{
				this.title =  SK.Text("Reports_VillageLost", "Village Lost"); //"Village Lost"
				// An empty otherUser is tested first, so an abandoned village with no other user
				// still reads as lost to inactivity.
				if(returnData.otherUser.Length == 0)
				{
					this.reason =  SK.Text("Reports_VillageLost_inactivity", "Village Lost due to Inactivity"); 
				} else if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_VILLAGE_ABANDONED)
				{
				   this.reason =  SK.Text("Reports_VillageLost_abandoned", "Village Abandoned"); 
				}
				else
				{
					this.reason =  SK.Text("Reports_VillageLost_attacked by", "Attacked By") + " : " + returnData.otherUser;
				}
				this.villageID = returnData.defendingVillage; 
			}
		}
		
		/// <summary>
		/// Quest results and wheel-spin prizes. QuestID is set only for quest types and wheelText
		/// only for spin types, and each field stays at its default otherwise.
		/// </summary>
		public class ParsedQuestReport : ParsedReport
		{
			// to be set by constructor :
			public int QuestID;
			public string wheelText;

			
			public ParsedQuestReport(GetReport_ReturnType returnData) :base(returnData)
			{
				this.title =  getTitle(returnData.reportType); 
				
                switch (reportType)
                {
                    case ((int)ReportTypes.REPORT_TYPE_QUEST_SUCCESS):
                    case ((int)ReportTypes.REPORT_TYPE_QUEST_FAILED):
                        QuestID = returnData.genericData1;
                        break;
                    // Wheel.getRewardText turns the reward kind and amount slots into text, using
                    // the base class's number format.
                    case ((int)ReportTypes.REPORT_TYPE_WHEEL_SPIN):
                        wheelText = Wheel.getRewardText(returnData.genericData1, returnData.genericData2, nfi);
                        break;
					case ((int)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_FORAGE):
						case ((int)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_RAZE):
					case ((int)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_CAPTURE):
					           // Seasonal spins name a tier from genericData1: 2 to 5 pick tiers 2
					           // to 5, and any other value (0, 1, 9) gives tier 1.
					           switch(returnData.genericData1)
						                        {
						                       default:
						                        	
						                            wheelText = SK.Text("REPORTS_SeasonalWheelSpins1", "Tier 1 Wheel Spin");
						                        	break;
						                        	
						                        case(2):
						                            wheelText = SK.Text("REPORTS_SeasonalWheelSpins2", "Tier 2 Wheel Spin"); 
						                        	break;
						                        	
						                        case(3):
						                           wheelText = SK.Text("REPORTS_SeasonalWheelSpins3", "Tier 3 Wheel Spin"); 
						                        	break;
						                        	
						                        case(4):
						                            wheelText = SK.Text("REPORTS_SeasonalWheelSpins4", "Tier 4 Wheel Spin");
						                                    break;
						                        case(5):
						                            wheelText = SK.Text("REPORTS_SeasonalWheelSpins5", "Tier 5 Wheel Spin");
						                                    break;
						                        	}
						break;
                }
			}
			
			/// <summary>
			/// Each quest and spin type has its own title. Any unlisted type gets the literal
			/// "Report".
			/// </summary>
			string getTitle(int reportType)
			{
				switch(reportType)
				{
					case((int)ReportTypes.REPORT_TYPE_QUEST_SUCCESS) :
						return SK.Text("Reports_Quest_Complete", "Completed Quest");
					case((int)ReportTypes.REPORT_TYPE_QUEST_FAILED) :
						return SK.Text("Reports_Quest Failed", "Failed Quest");
					case((int)ReportTypes.REPORT_TYPE_WHEEL_SPIN) :
						return SK.Text("Reports_Spins", "Wheel Spin Prize");
						case((int)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_FORAGE) :
						return SK.Text("Reports_AI_Spins", "Wheel Spin Bonus from AI Razing");
						
						case((int)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_CAPTURE) :
						return SK.Text("Reports_AI_Spins_capture", "Wheel Spin Bonus from AI Capture");
						
						case((int)ReportTypes.REPORT_TYPE_SEASONAL_WHEEL_SPIN_RAZE) :
						return SK.Text("Reports_Forage_Spins", "Wheel Spin Bonus from Foraging");
						
						
				}
				return "Report";
			}
		}
		
		 /// <summary>
		 /// Village charter purchases. The title prefixes the buyer's name, and failureReason
		 /// explains each failure type.
		 /// </summary>
		 public class ParsedVillageCharterReport : ParsedReport
		{
			// to be set by constructor :
            public int targetVillage;
			public string failureReason; 
			public ParsedVillageCharterReport(GetReport_ReturnType returnData)
                : base(returnData)
			{
				// The buyer's name falls back to the local user when reportAboutUser is null or
				// empty, then a space separates it from the phrase.
				this.title = returnData.reportAboutUser;
                if (string.IsNullOrEmpty(returnData.reportAboutUser))
                {
                    this.title = RemoteServices.Instance.UserName;
                }
				this.title += " ";
				
                if (returnData.reportType == (int)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_PURCHASED)
                {
                    this.targetVillage = returnData.defendingVillage;
                    this.title += SK.Text("Reports_purchased_charter", "Has Purchased Village Charter"); 
                }
                else
                {
                    // Every failure type clears the target village to 0. Only a successful
                    // purchase copies defendingVillage.
                    this.targetVillage = 0;
                    this.title += SK.Text("Reports_purchased_charter_Failed", "Has Failed to Purchase Village Charter");
                }
                // A successful purchase takes the default case, which leaves failureReason empty
                // rather than null.
                switch (returnData.reportType)
                {
                    case (int)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_FAILED_BOUGHT:
                        failureReason = SK.Text("Reports_purchased_charter_Failed_bought", "Someone has purchased this Charter before your captain arrived.");
                        break;
                    case (int)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_FAILED_INSUFFICIENT_GOLD:
                        failureReason = SK.Text("Reports_purchased_charter_Failed_gold", "You had insufficient Gold to purchase this Charter when your Captain arrived at the village.");
                        break;
                    case (int)ReportTypes.REPORT_TYPE_VILLAGE_CHARTER_FAILED_TOO_MANY:
                        failureReason = SK.Text("Reports_purchased_charter_Failed_too_many", "You already have your maximum number of villages and cannot buy this Charter.");
                        break;

                    default:
                        failureReason = string.Empty;
                        break;
                }

			}
		}
		
		/// <summary>
		/// Parish election news. It sets no title, so the base default remains.
		/// </summary>
		public class ParsedParishElectionReport : ParsedReport
		{
			// to be set by constructor :
			public int capitalVillageID;
			public string electedUser; 
			public ParsedParishElectionReport(GetReport_ReturnType returnData) :base(returnData)
			{
				this.electedUser = returnData.otherUser;
				// The capital village id travels in genericData8 rather than in either village
				// field.
				capitalVillageID = returnData.genericData8;
			}
		}
		
		
		/// <summary>
		/// Vassal changes. The constructor maps the two village slots and the user names per type,
		/// and playerVillage marks which of the two belongs to the owner.
		/// </summary>
		public class ParsedVassalReport : ParsedReport
		{
			// to be set by constructor : 
			public int fromVillage;
			public int toVillage;
			public int playerVillage;
			public string fromUser = string.Empty;
			public string toUser = string.Empty;
			public string relationShipChange = string.Empty;
			
			public ParsedVassalReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// Types not listed leave the villages at 0 and both names empty, though
				// relationShipChange is still set below.
				switch(returnData.reportType)
				{
					case (int)ReportTypes.REPORT_TYPE_VASSAL_EXPULSION :
						this.fromVillage = returnData.attackingVillage;
						this.toVillage = returnData.defendingVillage;
						this.fromUser = reportOwner;
						this.toUser = returnData.otherUser;
						// For expulsion and the coward report, the owner's village is the
						// attacking one. Guttless coward fills no target village or user.
						this.playerVillage = fromVillage;
						break;
					case (int)ReportTypes.REPORT_TYPE_VASSAL_GUTTLESS_COWARD:
						this.fromVillage = returnData.attackingVillage;
						this.fromUser = reportOwner;
						this.playerVillage = fromVillage;
						break;
					// Acceptance and rejection read the villages crosswise: fromVillage takes
					// defendingVillage and toVillage takes attackingVillage, which is the owner's.
					// toUser stays empty.
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_ACCEPTED_VASSALAGE:
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_REJECTED_VASSALAGE :
						this.fromVillage = returnData.defendingVillage;
						this.toVillage = returnData.attackingVillage;
						this.fromUser = returnData.otherUser;
						this.playerVillage = toVillage;
						break;
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_OFFERS_TO_BE_LIEGE_LORD:
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_WITHDRAW_LIEGE_LORD_OFFER:
						this.fromVillage = returnData.attackingVillage;
						this.toVillage = returnData.defendingVillage;
						this.fromUser = returnData.otherUser;
						this.toUser = reportOwner;
						this.playerVillage = toVillage;
						break;
				}
				// The phrase depends only on the type and is worded to sit between the two names.
				this.relationShipChange = getRelationShipString(returnData.reportType);
			}
			
			String getRelationShipString(int reportType)
			{
				switch(reportType)
				{
					case (int)ReportTypes.REPORT_TYPE_VASSAL_EXPULSION:
						return SK.Text("Reports_Has_Lost_Vassal","Has Lost a Vassal");
					case (int)ReportTypes.REPORT_TYPE_VASSAL_GUTTLESS_COWARD:
						return SK.Text("Reports_No_Longer_Liege_Lord","No longer has a liege lord");
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_ACCEPTED_VASSALAGE:
						return SK.Text("Reports_Accepted_Liege_Lord", "has accepted your liege lord offer and becomes your vassal to");
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_REJECTED_VASSALAGE:
						return SK.Text("Reports_Has_declined_Liege_lord_Offer", "has declined your liege lord offer from");
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_OFFERS_TO_BE_LIEGE_LORD:
						return SK.Text("Reports_Offers_Liege_lord", "offers to be liege lord of");
					case (int)ReportTypes.REPORT_TYPE_VASSAL_VILLAGE_WITHDRAW_LIEGE_LORD_OFFER:
						return SK.Text("Reports_Withdrawn_Liege_Lord_Offer", "has withdrawn the liege lord offer for");
				}
				return "no change";
			}
		}
		
		/// <summary>
		/// Faction invitations, promotions, demotions, expulsions and application outcomes. The
		/// faction in genericData1 is looked up in the world, and the outcome phrase is built from
		/// the rank slots.
		/// </summary>
		public class ParsedFactionInviteReport : ParsedReport
		{
			// to be set by constructor : 
			public FactionData faction;
			public string effectString;
			public string leaderName;
			public string affectedUser;
			
			public ParsedFactionInviteReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// getFaction is called with whatever genericData1 holds, for every type routed
				// here.
				faction = GameEngine.Instance.World.getFaction(returnData.genericData1);
				effectString = getEffectString(returnData);
				// leaderName is filled only for expulsions and affectedUser only for dismissals,
				// and only when otherUser is non-empty. Otherwise both stay null.
				if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_FACTION_MEMBER_EXPELLED)
				{
					if(returnData.otherUser != string.Empty) leaderName = returnData.otherUser;
				}
				else if(returnData.reportType == (int)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DISMISSAL)
				{
					if(returnData.otherUser != string.Empty) affectedUser = returnData.otherUser;
				}
			}
			
			/// <summary>
			/// Returns an empty string for types it does not list.
			/// </summary>
			String getEffectString(GetReport_ReturnType returnData)
			{
				String effectString = string.Empty;
				switch(returnData.reportType)
				{
					case ((int)ReportTypes.REPORT_TYPE_INVITE_RECEIVED):
						effectString = SK.Text("Reports_Invite_to", "You have an Invitation To");
						break;
					
					case((int)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_PROMOTION):
					{
						// A new rank of 2 means officer. Any other value is shown as promotion to
						// leader.
						int promotedTo = returnData.genericData2;
						
						if(promotedTo == 2)
						{
							effectString = SK.Text("Reports_Faction_Promotion_Officer", "You have been promoted To Officer");
						}else {
							effectString = SK.Text("Reports_Faction_Promotion_Leader", "You have been promoted To Leader");
						}
					}
						break;
					
					case((int)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DEMOTION):
					{
						int demotedTo = returnData.genericData2;
						if(demotedTo == 2)
						{
							effectString = SK.Text("Reports_Faction_Demotion_Officer", "You have been demoted To Officer");
						}else {
							effectString = SK.Text("Reports_Faction_Demotion_Leader" , "You have been demoted To Commoner");
						}
					}
						break;
					
					// genericData3 says who acted: 2 an officer, 1 the leader, and any other value
					// gives the neutral "member dismissed" text.
					case((int)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DISMISSAL):
					case((int)ReportTypes.REPORT_TYPE_FACTION_MEMBER_EXPELLED):
					{
						int whoDismissed = returnData.genericData3;
						if(whoDismissed == 2)
						{
							effectString = SK.Text("Reports_Faction_Member_Dismissed_Officer", "You were dismissed by an officer of the faction");
						}else if(whoDismissed == 1)
						{
							effectString = SK.Text("Reports_Faction_Member_Dismissed_Leader", "You were dismissed by the leader of the faction");
						}else {
							effectString = SK.Text("Reports_Faction_Member_Dismissed", "Faction Member Dismissed");
						}
					}
						break;
						
					 case((int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_ACCEPED):
						effectString = SK.Text("Reports_Faction_Application_accepted", "Your Faction Application has been Accepted." ); 
						break;
					
					case((int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_REJECTED):
						effectString = SK.Text("Reports_Faction_Application_rejected", "Your Faction Application has been Rejected." ); 
						break;
				}
				
				return effectString;
			}
			
		}
		
		/// <summary>
		/// Faction diplomacy change. The stance in genericData3 sets effectText, and both factions
		/// are looked up by id.
		/// </summary>
		public class ParsedFactionRelationshipReport : ParsedReport
		{
			// to be set by constructor : 
			public FactionData fromFaction;
			public FactionData toFaction;
			public string effectText;
			
			public ParsedFactionRelationshipReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// Only 1, 0 and -1 produce text. Any other value leaves effectText null.
				switch(returnData.genericData3)
				{
					case 1: effectText = SK.Text("Reports_Faction_Friend", "has set the following Faction as a Friend") + " :";
						break;
					
					case 0: effectText = SK.Text("Reports_Faction_Neutral", "has set the following Faction as neutral") + " :";
						break;
					
					case -1:
						effectText = SK.Text("Reports_Faction_Enemy", "has set the following Faction as an Enemy") + " :";
						break;
				}
				
				fromFaction = GameEngine.Instance.World.getFaction(returnData.genericData1);
				toFaction = GameEngine.Instance.World.getFaction(returnData.genericData2);
			}
			
		}
		
		/// <summary>
		/// House version of the faction stance report. The houses stay as raw ids from genericData1
		/// and genericData2, with no lookup.
		/// </summary>
		public class ParsedHouseRelationshipReport : ParsedReport
		{
			// to be set by constructor : 
			public int fromHouse;
			public int toHouse;
			public string effectText;
			
			public ParsedHouseRelationshipReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// The same 1, 0, -1 stance mapping as the faction report. Other values leave
				// effectText null.
				switch(returnData.genericData3)
				{
					case 1: effectText = SK.Text("Reports_House_Friend", "has set the following House as a Friend") + " :";
						break;
					
					case 0: effectText = SK.Text("Reports_House_Neutral", "has set the following House as Neutral") + " :";
						break;
					
					case -1:
						effectText = SK.Text("Reports_House_Enemy", "has set the following House as an Enemy") + " :";
						break;
				}
				
				fromHouse = returnData.genericData1;
				toHouse = returnData.genericData2;
			}
			
		}
		
		public class ParsedFactionApplicationReport : ParsedReport
		{
			// to be set by constructor : 
			public string otherUser;
			/// <summary>
			/// The otherUser field declared above is a field of this class, separate from
			/// returnData.otherUser, and is set only when a user is named.
			/// </summary>
			public FactionData faction;
			
			public ParsedFactionApplicationReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// Recruiter and player-application reports always copy the user. For the other
				// types, an empty otherUser means the owner's own faction change, so the faction
				// is looked up instead of a user being stored.
				switch(reportType)
				{
					case (int)ReportTypes.REPORT_TYPE_FACTION_RECRUITER_SUCCESS :
					case (int)ReportTypes.REPORT_TYPE_FACTION_PLAYER_APPLICATION_RECEIVED:
							otherUser = returnData.otherUser;
						break;
					case (int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_RECEIVED:
					case (int)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DISMISSAL:
					case (int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_ACCEPED:
					case (int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_REJECTED:
						if(returnData.otherUser == string.Empty)
						{
							faction = GameEngine.Instance.World.getFaction(returnData.genericData1);
						}else {
							otherUser = returnData.otherUser;
						}
								
						break;
				}
				// Replaces the base title outright. For the types routed here, it is always one of
				// the strings built in getTitle.
				title = getTitle(returnData);
			}
			
			/// <summary>
			/// Starts from an empty string, so any type it does not cover would get an empty title
			/// rather than the base default.
			/// </summary>
			String getTitle(GetReport_ReturnType returnData)
			{
				string title = string.Empty;
				switch(returnData.reportType)
				{
					case (int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_ACCEPED :
						 title = SK.Text("Reports_Faction_Application_accepted", "Your Faction Application has been Accepted." ); 
						break;
					
					case (int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_REJECTED:
						title = SK.Text("Reports_Faction_Application_rejected", "Your Faction Application has been Rejected." ); 
						break;
					
					case (int)ReportTypes.REPORT_TYPE_FACTION_RECRUITER_SUCCESS:
						title = SK.Text( "Reports_Faction_New_Member", "New Faction Member" );
						break;
					case (int)ReportTypes.REPORT_TYPE_FACTION_PLAYER_APPLICATION_RECEIVED:
						title = SK.Text( "Reports_Faction_Application", "A Player Has Applied to your Faction" );
						break;
					
					case (int)ReportTypes.REPORT_TYPE_FACTION_APPLICATION_RECEIVED :
					
						if(returnData.otherUser == string.Empty)
						{
							title = SK.Text("Reports_Faction_Member_Leave_Self", "You are no longer a member of this Faction");
						}else {
							title = SK.Text( "Reports_Faction_Member_Leave" , "Member Leaving Faction" );
						}
						break;
					
					// With no other user, the owner was dismissed, and genericData3 names who did
					// it. -1 yields a single space, and values outside 2, 1 and -1 leave the title
					// empty.
					case (int)ReportTypes.REPORT_TYPE_FACTION_WAR_MEMBER_DISMISSAL:
						if(returnData.otherUser == string.Empty)
						{
							switch(returnData.genericData3)
							{
								case(2):
									title = SK.Text("Reports_Faction_Member_Dismissed_Officer", "You were dismissed by an officer of the faction");
									break;
								
								case(1):
									title = SK.Text("Reports_Faction_Member_Dismissed_Leader", "You were dismissed by the leader of the faction");
									break;
								
								case(-1):
									title = " ";
									break;
							}
						}else {
							title = SK.Text("Reports_Faction_Member_Dismissed", "Faction Member Dismissed");
						}
						break;
				}
				
				return title;
			}
		}
		
		/// <summary>
		/// A faction joining or leaving a house. genericData3 gives the direction, genericData1 the
		/// faction and genericData2 the house id.
		/// </summary>
		public class ParsedHouseApplicationReport : ParsedReport
		{
			// to be set by constructor : 
			public string verb;
			public FactionData faction;
			public int houseID;
			
			public ParsedHouseApplicationReport(GetReport_ReturnType returnData) :base(returnData)
			{
				// -1 means left and 1 means joined. Any other value leaves verb null.
				switch(returnData.genericData3)
				{
					case(-1):
					    verb = SK.Text("Reports_Faction_LeaveHouse", "has left");
						break;
					
					case(1):
					    verb = SK.Text("Reports_Faction_JoinHouse", "has joined");
						break;
				}
				
				faction = GameEngine.Instance.World.getFaction(returnData.genericData1);
				houseID = returnData.genericData2;
			}
		}
		
		/// <summary>
		/// Glory and royal tower events. The fields set depend on the type, and resource is fixed
		/// to glory points for display.
		/// </summary>
		public class ParsedGloryActivityReport : ParsedReport
        {
            // to be set by constructor : 
            public string OtherUser;
            public string activityDescription;
            public int royalTowerVillageID;
            public int amount;
            public GameResource resource = GameResource.GLORY_POINTS;
            public ParsedGloryActivityReport(GetReport_ReturnType returnData)
                : base(returnData)
            {
                // A converted tower records the village and the capturing user. A lost tower
                // records only the village, so OtherUser stays null for it.
                switch(returnData.reportType)
                {
					case((int)ReportTypes.REPORT_TYPE_ROYAL_TOWER_CONVERTED):
					    royalTowerVillageID = returnData.defendingVillage;
					    OtherUser = returnData.otherUser;
					    activityDescription = SK.Text("Reports_Royal_Tower_Gained", "has captured a Royal Tower for your House!");
					    break;
					
						case((int)ReportTypes.REPORT_TYPE_ROYAL_TOWER_LOST):
						royalTowerVillageID = returnData.defendingVillage;
						activityDescription = SK.Text("ReportsPanel_Royal_Tower_Lost", "Royal Tower Lost!");
						break;
					
					 case((int)ReportTypes.REPORT_TYPE_GLORY_DONATED_TO_FACTION):
					    // genericData2 = 0 means another player claimed the glory and is named.
					    // Any other value means the owner claimed it. In both cases genericData1
					    // is the amount.
					    if(returnData.genericData2 == 0)
					    {
					       OtherUser = returnData.otherUser;
					       activityDescription = SK.Text("Reports_Faction_Glory_Obtained", "This player claimed glory points for your house");
					       amount = returnData.genericData1;
					    }else {
					       activityDescription = SK.Text("Reports_Faction_Glory_You_Obtained", "You claimed glory points for your house");
					       amount = returnData.genericData1;
					   }
				        break;
                }
			
            }
        }

		/// <summary>
		/// The attack types of genericData30, as CastlesCommon numbers them: the five pillage
		/// targets by the spoils they take, the gold raid, and the plain attack used to clear
		/// camps and lairs.
		/// </summary>
		public enum AttackTypes
		{
			/// <summary>
			/// getSpoils matches genericData30 against these five pillage values to choose which
			/// goods slots to read.
			/// </summary>
			CASTLE_ATTACK_CONQUEST = CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_stockpile,
			CASTLE_ATTACK_PLUNDERING = CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_granary,
			CASTLE_ATTACK_LOOTING = CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_hall,
			CASTLE_ATTACK_RAID = CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_inn,
			CASTLE_ATTACK_DESTRUCTION = CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_armoury,
			/// <summary>
			/// getEffectOnTarget reports success instead of "Captured" for this type and for
			/// CASTLE_ATTACK_GOLD_RAID.
			/// </summary>
			CLEAR_LOCAL_RAID = CastlesCommon.CASTLE_ATTACK_TYPE_GENERIC_ATTACK,
			CASTLE_ATTACK_GOLD_RAID = CastlesCommon.CASTLE_ATTACK_TYPE_RAID
		}

		/// <summary>
		/// Report types of the contest prize reports, numbered after the last type of
		/// CommonTypes.ReportTypes (REPORT_TYPE_VADVENTURE_SCOUT_SENT, 143).
		/// </summary>
		public class ReportData
		{
			public enum ReportType
			{
				/// <summary>
				/// parse casts these to short beside the CommonTypes constants in one switch, so
				/// they must stay distinct from every value there or the switch will not compile.
				/// </summary>
				ContestPrizeWon = 144,
				ContestPrizeSent = 145
			}
		}

		/// <summary>
		/// A contest prize won or sent: genericData1 is the prize, genericData2 the contest. The
		/// prize content is filled in by whoever holds the contest's prize list.
		/// </summary>
		public class ParsedContestPrizeReport : ParsedReport
		{
			public int PrizeID;
			public int ContestID;
			public Stronghold.AuthClient.ContestPrizeContent prize;

			public ParsedContestPrizeReport(GetReport_ReturnType returnData) : base(returnData)
			{
				// Both ContestPrizeWon and ContestPrizeSent get this same title, whichever type
				// arrived.
				title = SK.Text("Reports_Prize_Won", "Prize Won!");
				PrizeID = returnData.genericData1;
				ContestID = returnData.genericData2;
			}
		}
    }
}
