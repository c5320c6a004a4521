using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using CommonTypes;

namespace CommonTypes
{
    /// <summary>
    ///     Contains the research levels of a village for RPC calls.
    /// </summary>
    [Serializable]
    public class CastleResearchData
    {
        public int conscription = 0;
        public int longBow = 0;
        public int pike = 0;
        public int sword = 0;
        public int catapult = 0;
        public int defences = 0;
        public int sallyForth = 0;
        public int vaults = 0;
        public int turrets = 0;
        public int tunnel = 0;
        public int ballista = 0;
        public int cardInPlay1 = 0;
        public int cardInPlay2 = 0;
        public int cardInPlay3 = 0;
        public int cardInPlay4 = 0;
        public int cardInPlay5 = 0;
        public int cardInPlay6 = 0;
        public int cardInPlay7 = 0;
        public int cardInPlay8 = 0;
        public int cardInPlay9 = 0;
        public int cardInPlay10 = 0;

     


        /// <summary>
        /// Write the basic data to the given BinaryWriter.
        /// </summary>
        public void Write(BinaryWriter w)
        {
            w.Write(conscription);
            w.Write(longBow);
            w.Write(pike);
            w.Write(sword);
            w.Write(catapult);
            w.Write(defences);
            w.Write(sallyForth);
            w.Write(vaults);
            w.Write(turrets);
            w.Write(tunnel);
            w.Write(ballista);
            w.Write(cardInPlay1);
            w.Write(cardInPlay2);
            w.Write(cardInPlay3);
            w.Write(cardInPlay4);
            w.Write(cardInPlay5);
            w.Write(cardInPlay6);
            w.Write(cardInPlay7);
            w.Write(cardInPlay8);
            w.Write(cardInPlay9);
            w.Write(cardInPlay10);
        }

        /// <summary>
        /// Read the basic data from the given BinaryReader.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            conscription = reader.ReadInt32();
            longBow = reader.ReadInt32();
            pike = reader.ReadInt32();
            sword = reader.ReadInt32();
            catapult = reader.ReadInt32();
            defences = reader.ReadInt32();
            sallyForth = reader.ReadInt32();
            vaults = reader.ReadInt32();
            turrets = reader.ReadInt32();
            tunnel = reader.ReadInt32();
            ballista = reader.ReadInt32();
            cardInPlay1 = reader.ReadInt32();
            cardInPlay2 = reader.ReadInt32();
            cardInPlay3 = reader.ReadInt32();
            cardInPlay4 = reader.ReadInt32();
            cardInPlay5 = reader.ReadInt32();
            cardInPlay6 = reader.ReadInt32();
            cardInPlay7 = reader.ReadInt32();
            cardInPlay8 = reader.ReadInt32();
            cardInPlay9 = reader.ReadInt32();
            cardInPlay10 = reader.ReadInt32();
        }


        /// <summary>
        ///  clone the data and return the result.
        /// </summary>
        public CastleResearchData Clone()
        {
            // Every field is an int, so this copy fully separates the clone from the source.
            CastleResearchData result = new CastleResearchData();
            result.conscription = conscription;
            result.longBow = longBow;
            result.pike = pike;
            result.sword = sword;
            result.catapult = catapult;
            result.defences = defences;
            result.sallyForth = sallyForth;
            result.vaults = vaults;
            result.turrets = turrets;
            result.tunnel = tunnel;
            result.ballista = ballista;

            result.cardInPlay1 = cardInPlay1;
            result.cardInPlay2 = cardInPlay2;
            result.cardInPlay3 = cardInPlay3;
            result.cardInPlay4 = cardInPlay4;
            result.cardInPlay5 = cardInPlay5;
            result.cardInPlay6 = cardInPlay6;
            result.cardInPlay7 = cardInPlay7;
            result.cardInPlay8 = cardInPlay8;
            result.cardInPlay9 = cardInPlay9;
            result.cardInPlay10 = cardInPlay10;

            return result;
        }
    }  



    /// <summary>
    /// Research represents a single research level, and the name of the research. 
    /// </summary>
    public class Research
    {
        public int level;
        public int type = -1;

        /// <summary>
        /// The constructor always overwrites the -1 default of type with researchType.
        /// </summary>
        public Research(int researchType, int researchLevel)
        {
            type = researchType;
            level = researchLevel;
        }

        public string GetName()
        {
            // The name lookup goes by type only; level plays no part in it.
            return ResearchData.getResearchName(type);
        }
    }




    /// <summary>
    ///     Point data from the RPC server
    /// </summary>    
    [Serializable]
    public struct RPCPoint
    {
        public int X;
        public int Y;
        public RPCPoint(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
        /// <summary>
        /// These implicit conversions let Point and RPCPoint be assigned to each other directly.
        /// Only X and Y are carried across.
        /// </summary>
        public static implicit operator RPCPoint(System.Drawing.Point p) { return new RPCPoint(p.X, p.Y); }
        public static implicit operator System.Drawing.Point(RPCPoint p) { return new System.Drawing.Point(p.X, p.Y); }
    }

	[Serializable]
	public class Common_ReturnData
	{
        /// <summary>
        /// This can only be changed through SetAsSucceeded and SetAsFailed, so a new instance
        /// reports failure until SetAsSucceeded is called.
        /// </summary>
        private bool m_success;

        /// <summary>
        ///     A bitfield containing alerts for the new data.
        /// </summary>
        public byte m_flags;

        public int m_errorID = 0;
        /// <summary>
        /// This starts as UNKNOWN_FAILURE. SetAsSucceeded switches it to OK, but SetAsFailed leaves
        /// it unchanged, so a caller that wants a specific failure code must set it directly.
        /// </summary>
        public ErrorCodes.ErrorCode m_errorCode = ErrorCodes.ErrorCode.UNKNOWN_FAILURE;

        public bool Success
        {
            get { return m_success; }
        }

        /// <summary>
        ///     Bit 1 - New Report Alert
        ///     Bit 2 - New Mail Alert
        ///     Bit 3 - Flush Local Cache
        ///     Bit 4 - New Message In The Forum
        ///     Bit 5 - New Ingame Message
        /// </summary>
        public bool NewReports
        {
            // Each flag property tests one bit and clears it with the inverse mask. The masks are
            // 1/0xFE, 2/0xFD, 4/0xFB, 8/0xF7, 16/0xEF and 32/0xDF, so each setter changes only its
            // own bit. For example, m_flags = 0x03 with NewMail set to false gives 0x03 & 0xFD =
            // 0x01, and NewReports stays true.
            get { return (m_flags & 1) == 1; }
            set
            {
                // The byte and int operands combine as an int, and the compound assignment narrows
                // the result back to a byte. Any mask must therefore fit in the low 8 bits.
                if (value) m_flags |= 1;
                else m_flags &= 0xFE;
            }
        }

        /// <summary>
        ///     Bit 1 - New Report Alert
        ///     Bit 2 - New Mail Alert
        ///     Bit 3 - Flush Local Cache
        ///     Bit 4 - New Message In The Forum
        ///     Bit 5 - New Ingame Message
        /// </summary>
        public bool NewMail
        {
            get { return (m_flags & 2) == 2; }
            set
            {
                if (value) m_flags |= 2;
                else m_flags &= 0xFD;
            }
        }

        /// <summary>
        ///     Bit 1 - New Report Alert
        ///     Bit 2 - New Mail Alert
        ///     Bit 3 - Flush Local Cache
        ///     Bit 4 - New Message In The Forum
        ///     Bit 5 - New Ingame Message
        /// </summary>
        public bool FlushCache
        {
            get { return (m_flags & 4) == 4; }
            set
            {
                if (value) m_flags |= 4;
                else m_flags &= 0xFB;
            }
        }

        /// <summary>
        ///     Bit 1 - New Report Alert
        ///     Bit 2 - New Mail Alert
        ///     Bit 3 - Flush Local Cache
        ///     Bit 4 - New Message In The Forum
        ///     Bit 5 - New Ingame Message
        /// </summary>
        public bool NewPoliticsForumPost
        {
            get { return (m_flags & 8) == 8; }
            set
            {
                if (value) m_flags |= 8;
                else m_flags &= 0xF7;
            }
        }

        /// <summary>
        ///     Bit 1 - New Report Alert
        ///     Bit 2 - New Mail Alert
        ///     Bit 3 - Flush Local Cache
        ///     Bit 4 - New Message In The Forum
        ///     Bit 5 - New Ingame Message
        /// </summary>
        public bool NewIngameMessage
        {
            get { return (m_flags & 16) == 16; }
            set
            {
                if (value) m_flags |= 16;
                else m_flags &= 0xEF;
            }
        }

        /// <summary>
        ///     Bit 6 - No More Villages
        /// </summary>
        public bool NoVillages
        {
            // Bit 6 uses the value 32. Bits 7 and 8 (64 and 128) are not read or written by any
            // property here.
            get { return (m_flags & 32) == 32; }
            set
            {
                if (value) m_flags |= 32;
                else m_flags &= 0xDF;
            }
        }

        public void SetAsSucceeded()
        {
            m_success = true;
            // Success is always paired with OK, so the two can never disagree after this call.
            m_errorCode = ErrorCodes.ErrorCode.OK;
        }

        public void SetAsFailed()
        {
            m_success = false;
        }
	}

    /// <summary>
    ///     This is data for a login 'personality'.  
    /// </summary>
    [Serializable]
    public class LoginLeaderData
    {
        public int ID = -1;
        public string name = string.Empty;
        public int points = 0;
        public int count = 0;
    }


    /// <summary>
    /// This contains all of the current leaders, and also when the next 
    /// personality will be selected.
    /// </summary>
    [Serializable]
    public class LoginLeadersInfo
    {
        public ParishFlagLoginLeaderboardInfo[] parishFlagLeaderboard;
        public int winningHouseID = -1;

        public TimeSpan winningTimeLeft = TimeSpan.Zero;
    }
	


    /// <summary>
    ///     The changes which occurred.
    /// </summary>
    [Serializable]
    public class AreaUpdateListItem
    {
        public int areaID;
        public int newFactionID;
        public int newOwnerID;
        public int connectorID;
        public int special;
        public int mapTerrain;
    }

    /// <summary>
    ///     The changes which occured.
    /// </summary>
    [Serializable]
    public class NameUpdateListItem
    {
        public int areaID;
        public string newName;
    }
    

	/// <summary>
    ///     This contains the army data.
	/// </summary>
	[Serializable]
	public class ArmyReturnData
	{
        public int userID = -1;
        public int aiPlayer = -1;

        public long armyID;

        public bool reinforcements;

        public int homeVillageID;
        public int targetVillageID = -1;
        public int travelFromVillageID;

        // we need this one for the client - so that it can work out the correct path to walk for the army.
        public int attackType;

        public System.DateTime startTime;
        public System.DateTime endTime;
        public System.DateTime curTime;

        public int numPeasants;
        public int numArchers;
        public int numPikemen;
        public int numSwordsmen;
        public int numCatapults;
        public int numScouts;

        public int captainsCommand;
        public int numCaptains;

        public int pillagePercent;

        public int lootType;
        public double lootLevel;

        public long snapshotID;

        
        /// <summary>
        /// Does this army contain a dead captain or is the game in an invalid state
        /// to have a captain with this army?
        /// </summary>
        public bool dead;


        /// <summary>
        /// Does this army contain a captain who is carrying the parish flag.
        /// if so, the client must start the captain holding the parish flag.
        /// </summary>
        public bool carryingFlag;

        /// <summary>
        /// If null there is no loot, which is the case for the very first packet.
        /// Later packets have non-null loot data.
        /// </summary>
        public ArmyLootData lootData;

        /// <summary>
        ///     An in game reference system
        /// </summary>
        public Int64 transientID = -1;
    }

    /// <summary>
    /// describes what loot a train of trade carts will carry.
    /// </summary>
    [Serializable]
    public class ArmyLootData
    {
        public int woodLevel = 0;
        public int stoneLevel = 0;
        public int ironLevel = 0;
        public int pitchLevel = 0;
        public int aleLevel = 0;
        public int applesLevel = 0;
        public int breadLevel = 0;
        public int meatLevel = 0;
        public int cheeseLevel = 0;
        public int vegLevel = 0;
        public int fishLevel = 0;
        public int saltLevel = 0;
        public int venisonLevel = 0;
        public int wineLevel = 0;
        public int furnitureLevel = 0;
        public int clothesLevel = 0;
        public int spicesLevel = 0;
        public int silkLevel = 0;
        public int metalwareLevel = 0;
        public int bowsLevel = 0;
        public int pikesLevel = 0;
        public int swordsLevel = 0;
        public int armourLevel = 0;
        public int catapultLevel = 0;

        public int buildingTypeRansacked1 = -1;
        public int buildingTypeRansacked2 = -1;
        public int buildingTypeRansacked3 = -1;
        public int buildingTypeRansacked4 = -1;
        public int buildingTypeRansacked5 = -1;
        public int buildingTypeRansacked6 = -1;
        public int buildingTypeRansacked7 = -1;
        public int buildingTypeRansacked8 = -1;

    }



	/// <summary>
    ///     A group of reports.
	/// </summary>
	[Serializable]
	public class ReportListItem
	{
        public long reportID;
        public long folderID = -1;
        public int otherUserID = -1;
        public string otherUser = string.Empty;
        public System.DateTime reportTime;
        public Int16 reportType;
        public bool readStatus;
        public string reportAboutUser = string.Empty;
        public int reportAboutUserID = -1;
        public int sourceVillage = -1;
        public int targetVillage = -1;
        public bool successStatus;        
	}

	/// <summary>
    ///     The list of filters.
	/// </summary>
	[Serializable]
	public class ReportFilterList
	{
        public bool attacks = true;
        public bool defense = true;
        public bool areaChanges= true;
        public bool vassals = true;
        public bool reinforcements = true;
        public bool research = true;
        public bool scouting = true;
        public bool foraging = true;
        public bool elections = true;
        public bool factions = true;
        public bool religion = true;
        public bool trade = true;
        public bool cards = true;
        public bool enemyWarnings = true;
        public bool achievements = true;
        public bool buyVillages = true;
        public bool house = true;
        public bool diplomacyActive = true;
        public bool quests = true;
        public bool spins = true;  
	}

    /// <summary>
    ///     The game options.
    /// </summary>
    [Serializable]
    public class GameOptionsData
    {
        public bool autoScout;
        public bool autoAttack;
        public bool autoTrade;
        public bool autoRecruit;
        public bool profanityFilter;
        public bool autoAttackBandit;
        public bool autoAttackWolf;
        public bool autoAttackAI;

        public int autoTradePercent = 100;
        public int autoTradeResource = 0;

        public bool autoRecruitPeasants;
        public int autoRecruitPeasants_Caps = 500;

        public bool autoRecruitArchers;
        public int autoRecruitArchers_Caps = 500;

        public bool autoRecruitSwordsmen;
        public int autoRecruitSwordsmen_Caps = 500;

        public bool autoRecruitPikemen;
        public int autoRecruitPikemen_Caps = 500;

        public bool autoRecruitCatapults;
        public int autoRecruitCatapults_Caps = 250;
       
    }

	[Serializable]
	public class MailThreadListItem
	{
        public long mailThreadID;
        public bool readOnly ;
        public bool readStatus = true;
        public string subject = string.Empty;
        public string[] otherUser ;
        public DateTime mailTime;
        public double mailTimeAsDouble;
		public int specialType;
        public int specialArea;
        public long folderID = -1;
	}

	[Serializable]
	public class MailThreadItem
	{
        public long mailID;
        public string otherUser;
        public DateTime mailTime;
        public double mailTimeAsDouble;
        public string body;
        public bool readStatus = true;
        public int otherUserID = -1;

        public override string ToString()
        {
            return otherUser;
        }
	}

	[Serializable]
	public class MailItem
	{
        public long mailID;
        public long mailThreadID;
        public string otherUser;
        public DateTime mailTime;
        public string body = string.Empty;
	}

	[Serializable]
	public class MailFolderItem
	{
        public long mailFolderID;
        public string title = string.Empty;
	}


    [Serializable]
    public class MailLink
    {
        public string objectName = string.Empty;
        public int objectID = -1;
        public int linkType = -1;

        public const int LINKTYPE_None = 0;
        public const int LINKTYPE_Player = 1;
        public const int LINKTYPE_Village = 2;
        public const int LINKTYPE_Region = 3;
    }


        

	/// <summary>
    ///     Return data for the village buildings.
	/// </summary>    
	[Serializable]
	public class VillageBuildingReturnData
	{
        public long buildingID;
        public int buildingType;
        public RPCPoint buildingLocation;
        public System.DateTime completionTime;
        public System.DateTime lastCalcTime;
        public double calcRate;
        public double journeyTime;
        public double lastDataLevel;
		public RPCPoint storageLocation;
        public bool gotEmployee;
        public bool active;
        public bool deleting;
		public Int16 buildingOrderNumber;
        public System.DateTime deletionTime;

        public int[] capitalResourceLevels;
	}

	[Serializable]
	public class VillageResourceReturnData
	{
        public int villageID = -1;
        public double woodLevel;
        public double stoneLevel;
        public double ironLevel;
        public double pitchLevel;
        public double aleLevel;
        public double applesLevel;
        public double breadLevel;
        public double meatLevel;
        public double cheeseLevel;
        public double vegLevel;
        public double fishLevel;
        public double saltLevel;
        public double venisonLevel;
        public double wineLevel;
        public double furnitureLevel;
        public double clothesLevel;
        public double spicesLevel;
        public double silkLevel;
        public double metalwareLevel;
        public double bowsLevel;
        public double pikesLevel;
        public double swordsLevel;
        public double armourLevel;
	}

	[Serializable]
	public class VillageResourceAndStatsReturnData
	{
        public double woodLevel;
        public double stoneLevel;
        public double ironLevel;
        public double pitchLevel;
        public double aleLevel;
        public double applesLevel;
        public double breadLevel;
        public double meatLevel;
        public double cheeseLevel;
        public double vegLevel;
        public double fishLevel;
        public double saltLevel;
        public double venisonLevel;
        public double wineLevel;
        public double furnitureLevel;
        public double clothesLevel;
        public double spicesLevel;
        public double silkLevel;
        public double metalwareLevel;
        public double bowsLevel;
        public double pikesLevel;
        public double swordsLevel;
        public double armourLevel;
        public double catapultLevel;
        public int taxLevel;
        public int rationsLevel;
        public int aleRationsLevel;
        public int popularityLevel;
        public int housingCapacity;
        public int totalPeople;
        public int sparePeople;
        public System.DateTime immigrationChangeTime;

        // Consumption Data from Immigration thread

        //The consumption rates for each food type. 
        //If the entry is 0, then the food type is not being eaten.
        public double applesConsumption;
        public double breadConsumption;
        public double cheeseConsumption;
        public double meatConsumption;
        public double vegConsumption;
        public double fishConsumption;
        ///What time was the consumption last updated (This is the rebase time).
        public System.DateTime consumptionLastTime = System.DateTime.MinValue;
        //What ratios do people want to eat (one outcome)
        public double effectiveRationsLevel;
        //do we need to pass back a time to the client to help them guess their consumption changes.
        public bool consumptionChangeTimeNeeded = false;
        //when is this client's building layout going to produce a consumption change.
        public System.DateTime consumptionChangeTime = System.DateTime.MinValue;
        //how many food types are
        public int numFoodTypesEaten = 0;

        //ale stuff:
        public double aleConsumption;
        public double effectiveAleRationsLevel;



        // pop buildings.
        public int numPositiveBuildings;
        public int numNegativeBuildings;
        public int numPopularityBuildings;

        // pop events.
        public CommonTypes.PopEventData[] popEventList;
        

        // production.
        public double toBeMade_Bows;
        public double toBeMade_Pikes;
        public double toBeMade_Swords;
        public double toBeMade_Armour;
        public double toBeMade_Catapults;

        public System.DateTime productionStart_Bows;
        public System.DateTime productionStart_Pikes;
        public System.DateTime productionStart_Swords;
        public System.DateTime productionStart_Armour;
        public System.DateTime productionStart_Catapults;

        public System.DateTime productionEnd_Bows;
        public System.DateTime productionEnd_Pikes;
        public System.DateTime productionEnd_Swords;
        public System.DateTime productionEnd_Armour;
        public System.DateTime productionEnd_Catapults;

        public double productionRate_Bows;
        public double productionRate_Pikes;
        public double productionRate_Swords;
        public double productionRate_Armour;
        public double productionRate_Catapults;

        public System.DateTime nextWeaponsCheck;

        // Troops
        public int numTroops_Peasants;
        public int numTroops_Pikemen;
        public int numTroops_Swordsmen;
        public int numTroops_Archers;
        public int numTroops_Catapults;
        public int numTroops_Scouts;
        public int numTroops_Captains;

        public int numStationedTroops_Peasants;
        public int numStationedTroops_Pikemen;
        public int numStationedTroops_Swordsmen;
        public int numStationedTroops_Archers;
        public int numStationedTroops_Catapults;

        public bool captainCreating;
        public System.DateTime captainCreationTime = System.DateTime.MinValue;

        // wonder stuff.
       // interdict period ends.
        public System.DateTime interdictProtectionEndTime = System.DateTime.MinValue;

        // excom period ends.
        public System.DateTime excommunicationEndTime = System.DateTime.MinValue;

        // castle building.
        public System.DateTime peaceTime = System.DateTime.MinValue;

        // honour/feast stuff in the town hall.
        public bool lastBanquetStored;
        public double lastBanquetHonour;
        public DateTime lastBanquetDate;
        public bool lastBattleStored;
        public double lastBattleHonour;
        public DateTime lastBattleDate;

        // Capital-specific
        public double capitalGold;
        public int capitalTaxRate;
        public int lastCapitalTaxRate;
        public int parentCapitalTaxRate;
        public int numOfActiveChildrenAreas;

        //Capital Resource Levels:
        public ResearchData capitalResearchData;

        // parish flags.
        public int numParishFlags;

        // capital number of buildings built
        public int[] capitalBuildingsBuilt;

        // number of traders
        public int numTraders;

        // castle is enclosed.
        public bool castleEnclosed;

        // village change type data.
        public int numMadeCaptains = -1;
        public DateTime nextMapTypeChange = DateTime.MinValue;

        // delete time - when the capital deletes itself.
        public DateTime nextCapitalDelete = DateTime.MinValue;

        // date owned data.
        public DateTime ownedDate = DateTime.MinValue;
    }

    /// <summary>
    ///     Pop event data container.
    /// </summary>
    [Serializable]
    public class PopEventData
    {
        public int eventID = -1;
        public int villageID = -1;
        public int parishID = -1;
        public DateTime endTime;
        public int eventType;
        public int eventEffect;
        public int numIndividualEvents = 1;
    }
    

    /// <summary>
    ///     Return data for the castle elements
    /// </summary>
    [Serializable]
    public class CastleElement
    {
        public long elementID = -1;
        public System.DateTime completionTime;
        public byte xPos;
        public byte yPos;
        public byte elementType;
        public bool aggressiveDefender;
        public bool reinforcement;
        public bool vassalReinforcements;
        public float damage;
    }


    public class CampCastleElement
    {
        public byte xPos;
        public byte yPos;
        public byte elementType;
        public bool aggressiveDefender;
    }

    public class CampCastleElementLL
    {
        public byte xPos;
        public byte yPos;
        public byte elementType;
        public bool aggressiveDefender;
        public bool reinforcement;
    }

    public class PopFeederEventData
    {
        public int feederID = -1;
        public int parishID = -1;
        public DateTime eventTime;
        public int eventType;
        public int duration;
    }

    /// <summary>
    ///     trader data.
    /// </summary>
    [Serializable]
    public class MarketTraderData
    {
        public long traderID = -1;
        public int homeVillageID;
        public int targetVillageID = -1;
        public DateTime startTime = DateTime.MinValue;
        public DateTime endTime = DateTime.MinValue;
        public int resource;
        public int amount;
        public int traderState;
        public int goldCost;
        public int numTraders;
    }
    
    /// <summary>
    ///     Person data
    /// </summary>
    [Serializable]
    public class PersonData
    {
        public long personID = -1;
        public int homeVillageID;
        public int targetVillageID = -1;
        public DateTime startTime;
        public DateTime endTime;
        public int personType;
        public int state;
        public int spyCommandsDone;
        public int command;
        public DateTime lastSpyTime = DateTime.MinValue;
    }
    

    /// <summary>
    ///     Counterspy info.
    /// </summary>
    [Serializable]
    public class CounterSpyInfo
    {
        public int userID = -1;
        public int targetVillageID = -1;
        public int data = -1;
        public int commandType = -1;
        public int targetUserID = -1;
        public string targetUserName = string.Empty;
        public DateTime lastTime;
    }

	/// <summary>
    ///     A history entry for a village.
	/// </summary>
	[Serializable]
	public class GenericVillageHistoryData
	{
        public long ID = -1;
        public int villageID;
        public int userID;
        public DateTime addedTime;
    }

    /// <summary>
    ///     Contains info on a vassal
    /// </summary>
    [Serializable]
    public class VassalInfo
    {
        public int yourVillageID = -1;
        public int villageID = -1;
        public string liegelordname = string.Empty;
        public string vassalPlayerName = string.Empty;
        public double honourPerSecond; // honour generated per second.
        public int stationed_Peasants = 0;
        public int stationed_Archers = 0;
        public int stationed_Pikemen = 0;
        public int stationed_Swordsmen = 0;
        public int stationed_Catapults = 0;
        public bool male = true;
        public int rank;
        public int subrank;
    }

    public class NewsReportEntry
    {
        public int reportType;
        public DateTime createdTime = DateTime.MinValue;
        public int priority = 9;
        public int userID = -1;
        public string userName = string.Empty;
        public int villageID = -1;
        public string villageName = string.Empty;
        public int targetUserID = -1;
        public string targetUserName = string.Empty;
        public int targetVillageId = -1;
        public string targetVillageName = string.Empty;
        public int data1 = 0;
    }
    
    public class WebPlayerInfo
    {
        public string VillageName = string.Empty;
        public int villageID = -1;
    }

    /// <summary>
    /// Contains an entire character's clothes 
    /// </summary>
    [Serializable]
    public class AvatarData
	{
        /// model data.
        public bool male = true;
        public int floor;
        public int body;
        public int legs;
        public int feet;
        public int torso;
        public int tabard = -1;
        public int arms;
        public int hands;
        public int shoulder;
        public int head = -1;
        public int face;
        public int hair;
        public int weapon = -1;

        // colour data.
        public int bodyColour = 0x12345678;
        public int legsColour = 0x12345678;
        public int feetColour = 0x12345678;
        public int torsoColour = 0x12345678;
        public int tabardColour = 0x12345678;
        public int armsColour = 0x12345678;
        public int handsColour = 0x12345678;
        public int shouldersColour = 0x12345678;
        public int hairColour = 0x12345678;
        public int headColour = 0x12345678;
        public int weaponColour = 0x12345678;
        

        //all the colour ranges (note that they are not defined in CommonFunctions.cs) 
        // because of dependancy problems with regards to prebuilding the serialisation assembly.

        // Some Metal colours for uses in the clothes system.
        public static Color[] MetalColours = new Color[]
                                             {
                                                 Color.FromArgb(190, 195, 200),	// Bright Steel
                                                Color.FromArgb(115, 130, 140),		// Dark Steel
                                                Color.FromArgb(60, 65, 70),			// Gunmetal
                                                Color.FromArgb(200, 195, 190),       // Bright Silver
                                                Color.FromArgb(135, 130, 115),		// Dark Silver
                                                Color.FromArgb(70, 65, 60),			// Gun Silver
                                                Color.FromArgb(175, 125, 120),		// Bright Copper
                                                Color.FromArgb(125, 80, 75),			// Dark Copper
                                                Color.FromArgb(195, 180, 130),		// Bright Gold
                                                Color.FromArgb(150, 140, 85),		// Dark Gold
                                                Color.FromArgb(130, 155, 125),		// Bright Bronze
                                                Color.FromArgb(90, 115, 85),			// Dark Bronze
                                                Color.FromArgb(115, 140, 165),		// Bright Blued steel
                                                Color.FromArgb(75, 100, 125),		// Dark Blued steel
                                                Color.FromArgb(185, 145, 115),		// Bright Brass
                                                Color.FromArgb(140, 100, 75)			// Dark Brass
                                             };

        // All the Hair Colours.
        public static Color[] HairColours = new Color[]
                                            {
                                                Color.FromArgb(45, 45, 40),		// brunette
                                                Color.FromArgb(200, 200, 190),	// white
                                                Color.FromArgb(220, 180, 80),	// blonde
                                                Color.FromArgb(180, 80, 10),	// redhead
                                                Color.FromArgb(155, 120, 90),	// light brown
                                                Color.FromArgb(90, 60, 40)		// brown
                                            };

        // All the Skin Colours
        public static Color[] SkinColours = new Color[]
                                            {
                                                Color.FromArgb(220, 200, 165),	// light
                                                Color.FromArgb(180, 165, 115),	// beige
                                                Color.FromArgb(195, 155, 125),	// rosy
                                                Color.FromArgb(160, 120, 90),	// tanned
                                                Color.FromArgb(140, 110, 60),	// dark
                                                Color.FromArgb(95, 80, 55)		// darkest
                                            };

        // All the natural colours (no name?)
        public static Color[] NaturalColours = new Color[]
                                                {
                                                    Color.FromArgb(215, 210, 205),	// grey
                                                    Color.FromArgb(95, 95, 95),		// grey
                                                    Color.FromArgb(30, 30, 30),		// black
                                                    Color.FromArgb(160, 125, 90),	// natural light
                                                    Color.FromArgb(115, 90, 80),	// natural medium
                                                    Color.FromArgb(95, 85, 60),	    // natural dark
                                                    Color.FromArgb(90, 50, 45)	    // natural brown
                                                };

        /// <summary>
        /// All the Colours.
        /// </summary>
        public static Color[] NormalColours = new Color[]
                                        {
                                            Color.FromArgb(215, 210, 205),	// grey
                                            Color.FromArgb(95, 95, 95),	    // grey
                                            Color.FromArgb(30, 30, 30),	    // black
                                            Color.FromArgb(160, 125, 90),   // natural light
                                            Color.FromArgb(115, 90, 80),	// natural medium
                                            Color.FromArgb(95, 85, 60),	    // natural dark
                                            Color.FromArgb(90, 50, 45),	    // natural brown
                                            Color.FromArgb(250, 185, 65),	// yellow1
                                            Color.FromArgb(220, 110, 30),	// orange1
                                            Color.FromArgb(170, 55, 50),	// red1
                                            Color.FromArgb(40, 130, 165),	// blue grey
                                            Color.FromArgb(55, 75, 145),	// blue
                                            Color.FromArgb(65, 140, 70),	// green
                                            Color.FromArgb(215, 120, 205),	// magenta
                                            Color.FromArgb(105, 75, 120),	// purple
                                            Color.FromArgb(40, 70, 5),		// dark green
                                            Color.FromArgb(235, 145, 195),	// Pink
                                            Color.FromArgb(250, 230, 70),	// Bright Yellow
                                            Color.FromArgb(30, 65, 175),	// Bright Blue
                                            Color.FromArgb(35, 125, 100),	// Aquamarine
                                            Color.FromArgb(200, 35, 10),	// Bright Red
                                            Color.FromArgb(85, 45, 155),	// Bright Purple
                                            Color.FromArgb(150, 65, 145),	// Bright Magenta
                                            Color.FromArgb(25, 185, 190),	// Bright Cyan
                                            Color.FromArgb(105, 155, 50),	// Bright Grass Green
                                            Color.FromArgb(175, 190, 30),	// Bright Lime Green
                                        };

        /// <summary>
        /// Clone the clothes data and return the result.
        /// </summary>
        public AvatarData clone()
        {
            // The copy also includes face, which sits out of declaration order here. Any new model
            // or colour field must be added to this list by hand, or clones will keep its default
            // value.
            AvatarData result = new AvatarData();

            // model data.
            result.male = this.male;
            result.floor = this.floor;
            result.body = this.body;
            result.legs = this.legs;
            result.feet = this.feet;
            result.torso = this.torso;
            result.tabard = this.tabard;
            result.arms = this.arms;
            result.hands = this.hands;
            result.shoulder = this.shoulder;
            result.face = this.face;
            result.hair = this.hair;
            result.head = this.head;
            result.weapon = this.weapon;

            // colour data.
            result.bodyColour = this.bodyColour;
            result.legsColour = this.legsColour;
            result.feetColour = this.feetColour;
            result.torsoColour = this.torsoColour;
            result.tabardColour = this.tabardColour;
            result.armsColour = this.armsColour;
            result.handsColour = this.handsColour;
            result.shouldersColour = this.shouldersColour;
            result.hairColour = this.hairColour;
            result.headColour = this.headColour;
            result.weaponColour = this.weaponColour;

            return result;
        }



        // the colours as colours and not ints.
        public System.Drawing.Color BodyColour { get { return Color.FromArgb(bodyColour); } set { bodyColour = value.ToArgb(); } }
        public System.Drawing.Color LegsColour { get { return Color.FromArgb(legsColour); } set { legsColour = value.ToArgb(); } }
        public System.Drawing.Color FeetColour { get { return Color.FromArgb(feetColour); } set { feetColour = value.ToArgb(); } }
        public System.Drawing.Color TorsoColour { get { return Color.FromArgb(torsoColour); } set { torsoColour = value.ToArgb(); } }
        public System.Drawing.Color TabardColour { get { return Color.FromArgb(tabardColour); } set { tabardColour = value.ToArgb(); } }
        public System.Drawing.Color ArmsColour { get { return Color.FromArgb(armsColour); } set { armsColour = value.ToArgb(); } }
        public System.Drawing.Color HandsColour { get { return Color.FromArgb(handsColour); } set { handsColour = value.ToArgb(); } }
        public System.Drawing.Color ShouldersColour { get { return Color.FromArgb(shouldersColour); } set { shouldersColour = value.ToArgb(); } }
        public System.Drawing.Color HairColour { get { return Color.FromArgb(hairColour); } set { hairColour = value.ToArgb(); } }
        public System.Drawing.Color HeadColour { get { return Color.FromArgb(headColour); } set { headColour = value.ToArgb(); } }
        public System.Drawing.Color WeaponColour { get { return Color.FromArgb(weaponColour); } set { weaponColour = value.ToArgb(); } }

        /// <summary>
        ///     The range of body colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getBodyColourRange()
        {
            // Body colour always comes from the skin tones, whatever body model is chosen.
            return SkinColours;            
        }
        /// <summary>
        ///     The range of legs colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getLegsColourRange()
        {
            // Leg models 1, 2, 3 and 5 take metal colours. Any other value, including an unset 0,
            // takes the normal colours.
            if (legs == 1 || legs == 2 || legs == 3 || legs == 5)
                return MetalColours;
            else
                return NormalColours;
        }
        /// <summary>
        ///     The range of feet colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getFeetColourRange()
        {
            // Feet models 2 and 3 take metal colours. Every other feet value takes the normal
            // colours.
            if (feet == 2 || feet == 3)
                return MetalColours;
            else
                return NormalColours;
        }
        /// <summary>
        ///     The range of torso colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getTorsoColourRange()
        {
            // Only the studded torso takes metal colours.
            if (torso == (int)NormalArmourStrings.Torso.Medieval_Studded)
                return MetalColours;
            else
                return NormalColours;
        }
        /// <summary>
        ///     The range of tabard colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getTabardColourRange()
        {
            return NormalColours;                
        }
        /// <summary>
        ///     The range of arms colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getArmsColourRange()
        {
            return NormalColours;                
        }
        /// <summary>
        ///     The range of hands colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getHandsColourRange()
        {
            // Only gauntlets take metal colours.
            if (hands == (int)NormalArmourStrings.Hands.Gauntlets)
                return MetalColours;
            else
                return NormalColours;
        }
        /// <summary>
        ///     The range of shoulders colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getShouldersColourRange()
        {
            // Shoulder models 0, 1 and 2 take metal colours, so the default shoulder value of 0
            // falls in the metal range.
            if (shoulder == 0 || shoulder == 1 || shoulder == 2)
                return MetalColours;
            else
                return NormalColours;
        }
        /// <summary>
        ///     The range of hair colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getHairColourRange()
        {
            return HairColours;            
        }
        /// <summary>
        ///     The range of head colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getHeadColourRange()
        {
            // The chain and helmet head models listed take metal colours. The default head of -1
            // and every other head take the normal colours.
            if (head == (int)NormalArmourStrings.Head.Chainmail_HoodStudArmour
                || head == (int)NormalArmourStrings.Head.Chainmail_ChainHood
                || head == (int)NormalArmourStrings.Head.Chainmail_NasalHelmet
                || head == (int)NormalArmourStrings.Head.Chainmail_GreatHelm
                || head == (int)NormalArmourStrings.Head.Chainmail_LoutHelmet
                || head == (int)NormalArmourStrings.Head.ChainmailBasic
                || head == (int)NormalArmourStrings.Head.Chainmail_Coif)
                return MetalColours;
            else
                return NormalColours;
        }
        /// <summary>
        ///     The range of weapon colours that are needed by the current floor etc.
        /// </summary>
        public System.Drawing.Color[] getWeaponColourRange()
        {                        
            // Weapons always use the natural colours, whatever weapon is chosen.
            return NaturalColours;            
        }

        /// <summary>
        ///     Validate a piece of clothing. i.e. make sure the chosen colour is one of the valid one and
        /// if not convert it to a valid colour.
        /// </summary>
        public void validateColours()
        {
            // Each range depends on the current model fields. Any change to legs, feet, torso,
            // hands, shoulder or head should be made before this method runs, or the wrong range
            // is checked.
            Color[] bodyColours = getBodyColourRange();
            // Matching uses Color equality. This only matches colours created the same way, which
            // holds here because the getters rebuild the colour from the stored int, and the
            // tables hold FromArgb values that are not named colours.
            if (!contains(BodyColour, bodyColours))
                BodyColour = AvatarData.SkinColours[0];

            Color[] legsColours = getLegsColourRange();
            if (!contains(LegsColour, legsColours))
                LegsColour = AvatarData.NormalColours[1];

            Color[] feetColours = getFeetColourRange();
            if (!contains(FeetColour, feetColours))
                FeetColour = AvatarData.NormalColours[0];

            Color[] torsoColours = getTorsoColourRange();
            if (!contains(TorsoColour, torsoColours))
                TorsoColour = AvatarData.NormalColours[5];

            Color[] tabardColours = getTabardColourRange();
            if (!contains(TabardColour, tabardColours))
                TabardColour = AvatarData.NormalColours[4];

            Color[] armsColours = getArmsColourRange();
            if (!contains(ArmsColour, armsColours))
                ArmsColour = AvatarData.NormalColours[3];

            Color[] handsColours = getHandsColourRange();
            if (!contains(HandsColour, handsColours))
                HandsColour = AvatarData.NormalColours[0];

            Color[] shouldersColours = getShouldersColourRange();
            if (!contains(ShouldersColour, shouldersColours))
                ShouldersColour = AvatarData.MetalColours[0];

            Color[] hairColours = getHairColourRange();
            if (!contains(HairColour, hairColours))
                HairColour = AvatarData.HairColours[4];

            Color[] headColours = getHeadColourRange();
            if (!contains(HeadColour, headColours))
                HeadColour = AvatarData.NormalColours[3];

            Color[] weaponColours = getWeaponColourRange();
            if (!contains(WeaponColour, weaponColours))
                WeaponColour = AvatarData.NaturalColours[3];
        }

        /// <summary>
        ///     true cotnains the given colour.
        /// </summary>
        public bool contains(Color colour, Color[] colours)
        {
            // A linear scan; the tables hold at most 26 entries. A null colours array throws on
            // enumeration.
            foreach (Color testColour in colours)
            {
                if (testColour == colour)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when both arrays have the same length and every entry of colours1 appears
        /// somewhere in colours2, in any order. A null on either side always returns false.
        /// </summary>
        public static bool compare(Color[] colours1, Color[] colours2)
        {
            if (colours1 == null || colours2 == null)
                return false;
            if (colours1.Length != colours2.Length)
                return false;
            // Membership is only checked in one direction. Together with the equal-length test,
            // two arrays that are the same set in a different order compare as equal.
            foreach (Color colour1 in colours1)
            {
                bool validColour = false;
                foreach (Color colour2 in colours2)
                {
                    // The inner loop does not stop at the first match, so each check always scans
                    // all of colours2.
                    if (colour1 == colour2)
                        validColour = true;
                }
                if (!validColour)
                    return false;
            }
            return true;
        }
	}
}
