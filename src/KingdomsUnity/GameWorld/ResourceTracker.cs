/*
 * Keeps one numeric value per game resource and builds the right tracker type for each resource.
 * Callers get a tracker from Create, which sets Resource and runs Update once before returning it.
 * They then read the cached value through GetValue, GetString, GetFlashing, GetFull or
 * RequirementMet, calling Update again to refresh it. GoldTracker is the subclass shown here: its
 * Update takes the current gold total and subtracts gold already committed locally to captains and
 * newly made troops.
 */
using KingdomsUnity;
using CommonTypes;
using Kingdoms;


namespace KingdomsUnity.GameWorld
{
/// <summary>
/// Base tracker whose fields are shared with subclasses. The base code never sets full or flashing,
/// so they read false unless a subclass sets them.
/// </summary>
public class ResourceTracker {

    // direct resource value:
	protected double dr;
	protected bool full;
	protected bool flashing;

	protected Kingdoms.GameResource m_resource;

	public ResourceTracker() {
	}
	
	public Kingdoms.GameResource Resource {
		get {
			return m_resource;
		}
		set {
			m_resource = value;
		}
	}
	public double GetValue()
	{
		return dr;
	}
	
	public virtual string GetString()
	{
		// The "N" format adds group separators and decimal places as set by GameEngine.NFI, unlike
		// GoldTracker.ToString, which uses default formatting.
		return dr.ToString("N",Kingdoms.GameEngine.NFI);
	}
	
	public virtual bool GetFlashing()
	{
		return flashing;
	}
	
	public virtual bool GetFull()
	{
		return full;
	}
	public virtual void Update()
	{
		dr = 123; //Fatal Error as this function should be overridden!
	}
	
	/// <summary>
	/// Compares against the value cached by the last Update, not live game data. The bound is
	/// inclusive: with a value of 100, a requirement of 100 is met and 100.5 is not.
	/// </summary>
	public bool RequirementMet(
		double requirement)
	{
		return (requirement <= (GetValue()));
	}
	
	//Resource Factory
	public static ResourceTracker Create(
		Kingdoms.GameResource resource)
	{
		ResourceTracker result;
		// Several resources share one tracker type, for example all four building materials map to
		// StockpileResourceTracker, so the tracker alone does not identify the resource.
		switch(resource)
		{
		case Kingdoms.GameResource.MAIL:
		case Kingdoms.GameResource.REPORTS:
		case Kingdoms.GameResource.ATTACKS:
			result = new NotificationsTracker();
			break;
		case Kingdoms.GameResource.HONOUR:
			result = new HonourTracker();
			break;
		case Kingdoms.GameResource.GOLD:
			result = new GoldTracker();
			break;
		case Kingdoms.GameResource.FAITHPOINTS:
			result = new FaithpointTracker();
			break;
		case Kingdoms.GameResource.PREMIUM_TOKEN:
		case Kingdoms.GameResource.PREMIUM_IN_PLAY:
			result = new PremiumTracker();
			break;
		case Kingdoms.GameResource.CROWNS:
			result = new CrownsTracker();
			break;
		case Kingdoms.GameResource.RESEARCH_POINTS:
            result = new ResearchPointsTracker();
			break;
		case Kingdoms.GameResource.CURRENT_RESEARCH:
		case Kingdoms.GameResource.RESEARCH_QUEUE:
		case Kingdoms.GameResource.RESEARCH_QUEUE1:
		case Kingdoms.GameResource.RESEARCH_QUEUE2:
		case Kingdoms.GameResource.RESEARCH_QUEUE3:
		case Kingdoms.GameResource.RESEARCH_QUEUE4:
		case Kingdoms.GameResource.RESEARCH_QUEUE5:
			result = new CurrentResearchTracker();
			break;
		case Kingdoms.GameResource.VOTES:
			result = new VotesTracker();
			break;
		case Kingdoms.GameResource.FLAGS:
			result = new FlagsTracker();
			break;
		case Kingdoms.GameResource.GLORY_POINTS:
			result = new GloryPointsTracker();
			break;
		case Kingdoms.GameResource.WOOD:
		case Kingdoms.GameResource.STONE:
		case Kingdoms.GameResource.PITCH:
		case Kingdoms.GameResource.IRON:
			result = new StockpileResourceTracker();
			break;
		case Kingdoms.GameResource.BOWS:
		case Kingdoms.GameResource.PIKES:
		case Kingdoms.GameResource.ARMOUR:
		case Kingdoms.GameResource.SWORDS:
		case Kingdoms.GameResource.CATAPULTS:
			result = new ArmouryResourceTracker();
			break;
		case Kingdoms.GameResource.TOTAL_FOOD:
		case Kingdoms.GameResource.APPLES:
		case Kingdoms.GameResource.CHEESE:
		case Kingdoms.GameResource.MEAT:
		case Kingdoms.GameResource.VEGETABLES:
		case Kingdoms.GameResource.BREAD:
		case Kingdoms.GameResource.FISH:
		case Kingdoms.GameResource.ALE:
			result = new GranaryResourceTracker();
			break;
		case Kingdoms.GameResource.HONOUR_MULTIPLIER:
		case Kingdoms.GameResource.POPULARITY:
		case Kingdoms.GameResource.POPULATION_CHANGE:
		case Kingdoms.GameResource.TIME:
			result = new HappinessTracker();
			break;
		case Kingdoms.GameResource.IDLE_VILLAGERS:
		case Kingdoms.GameResource.TOTAL_VILLAGERS:
			result = new VillagersTracker();
			break;
		case Kingdoms.GameResource.BED_CAPACITY:
			result = new BedCapacityTracker();
			break;
		case Kingdoms.GameResource.VENISON:
		case Kingdoms.GameResource.FURNITURE:
		case Kingdoms.GameResource.METALWARE:
		case Kingdoms.GameResource.CLOTHING:
		case Kingdoms.GameResource.WINE:
		case Kingdoms.GameResource.SALT:
		case Kingdoms.GameResource.SPICES:
		case Kingdoms.GameResource.SILK:
			result = new BanquetingGoodTracker();
			break;
		case Kingdoms.GameResource.GUARDHOUSE_CAPACITY:
		case Kingdoms.GameResource.SMELTER_CAPACITY:
			result = new DefenceCapacityTracker();
			break;
		case Kingdoms.GameResource.ARMY_CAPACITY:
		case Kingdoms.GameResource.UNIT_SPACE:
		case Kingdoms.GameResource.CAPTAINS:
		case Kingdoms.GameResource.IDLE_TROOPS:
			result = new ArmySizeTracker();
			break;
		case Kingdoms.GameResource.IDLE_SCOUTS:
		case Kingdoms.GameResource.IDLE_MERCHANTS:
		case Kingdoms.GameResource.IDLE_MONKS:
		case Kingdoms.GameResource.TOTAL_SCOUTS:
		case Kingdoms.GameResource.TOTAL_MERCHANTS:
			result = new PeopleTracker();
			break;
		case Kingdoms.GameResource.CARDPOINTS:
			result = new CardPointsTracker();
			break;
		case Kingdoms.GameResource.DISCARD_PILE:
			result = new DiscardPileTracker();
			break;
		case Kingdoms.GameResource.TITLE_STEWARD:
		case Kingdoms.GameResource.TITLE_SHERIFF:
		case Kingdoms.GameResource.TITLE_GOVERNOR:
		case Kingdoms.GameResource.TITLE_KING:
			result = new TitleTracker();
			break;
		case Kingdoms.GameResource.VILLAGES:
			result = new VillageCountTracker();
			break;
        		case Kingdoms.GameResource.CASTLE_ENCLOSED:
			result = new CastleEnclosedTracker();
			break;
		default:
			// Unlisted resources get a plain ResourceTracker returned early. Resource is never
			// assigned and Update is never called, so its value stays 0.
			return new ResourceTracker();
		}
		// Resource is assigned before Update, so any Update that reads Resource sees the requested
		// value.
		result.Resource = resource;
		result.Update();
		return result;
		
	}
	
} //End Class ResourceTracker



public class GoldTracker : ResourceTracker
{
	
	public GoldTracker() 
	{
	}
	
	/// <summary>
	/// dr changes only when both the village map and the world data exist. Otherwise the previous
	/// value stays, which is 0 on a new tracker.
	/// </summary>
	public override void Update() 
	{
		WorldData wd = GameEngine.Instance.LocalWorldData;
		VillageMap LocalMap = GameEngine.Instance.Village;
		if ((LocalMap != null) && (wd != null)) {
			int candidate = 0;
			// A capital reads its gold from the village map, and any other village reads it from
			// the world. Both are truncated to int.
			if (InterfaceMgr.Instance.isSelectedVillageACapital()) {
				candidate = (int)LocalMap.m_capitalGold;
			} else { 
				candidate = (int)GameEngine.Instance.World.getCurrentGold();
			}
			candidate -= LocalMap.LocalGoldSpentOnCaptains;			
			int unassignedPeasants = LocalMap.LocallyMade_Peasants;
			int unassignedArchers = LocalMap.LocallyMade_Archers;
			int unassignedPikemen = LocalMap.LocallyMade_Pikemen;
			int unassignedSwordsmen = LocalMap.LocallyMade_Swordsmen;
			int unassignedCatapults = LocalMap.LocallyMade_Catapults;
			int unassignedCaptains = LocalMap.LocallyMade_Captains;
			// In a capital each troop cost is scaled by MercenaryCostMultiplier. For example, 3
			// archers costing 10 each with a multiplier of 2 subtract 60, but only 30 elsewhere.
			// Captains were already covered by LocalGoldSpentOnCaptains above.
			if (InterfaceMgr.Instance.isSelectedVillageACapital()) { 
				candidate -= unassignedPeasants * wd.Barracks_GoldCost_Peasant * wd.MercenaryCostMultiplier;
				candidate -= unassignedArchers * wd.Barracks_GoldCost_Archer * wd.MercenaryCostMultiplier;
				candidate -= unassignedPikemen * wd.Barracks_GoldCost_Pikeman * wd.MercenaryCostMultiplier;
				candidate -= unassignedSwordsmen * wd.Barracks_GoldCost_Swordsman * wd.MercenaryCostMultiplier;
				candidate -= unassignedCatapults * wd.Barracks_GoldCost_Catapult * wd.MercenaryCostMultiplier;
			} else {
				candidate -= unassignedPeasants * wd.Barracks_GoldCost_Peasant;
				candidate -= unassignedArchers * wd.Barracks_GoldCost_Archer;
				candidate -= unassignedPikemen * wd.Barracks_GoldCost_Pikeman;
				candidate -= unassignedSwordsmen * wd.Barracks_GoldCost_Swordsman;
				candidate -= unassignedCatapults * wd.Barracks_GoldCost_Catapult;
			}
			// No lower bound is applied, so dr can go negative when committed costs exceed the
			// available gold.
			this.dr = candidate;
		}
		
	}
	
	public override string ToString()
	{
		// Values above long.MaxValue are shown as that maximum. Everything else uses double's
		// default ToString, not the NFI formatting used by GetString.
		if (dr > 9223372036854775807)
		{
			return 9223372036854775807.ToString();
		}
		else
		{
			return dr.ToString();
		}
	}
	 
}
}
