/*
 * Defines the data records a battle uses: troop counts for each side, buildings and troops that
 * extend CastleElement, arrow trail points and fires. The classes are mostly public mutable
 * fields, so any code holding a reference reads and changes their state directly. The only logic
 * is equality by elementID, a movement-progress ratio, and a distance check that pairs a troop
 * with a distance.
 */
using System.Drawing;


namespace CommonTypes
{
	public class BattleTroopNumbers
	{
		public int numDefendingPeasants;
		public int numDefendingArchers;
		public int numDefendingPikemen;
		public int numDefendingSwordsmen;
		public int numDefendingCaptains;
		public int numAttackingPeasants;
		public int numAttackingArchers;
		public int numAttackingPikemen;
		public int numAttackingSwordsmen;
		public int numAttackingCatapults;
		public int numAttackingCaptains;

		public BattleTroopNumbers()
		{
		}
	}

	public class BattleBuilding : CastleElement
	{
		public bool animating;
		public bool openPit;
		public bool visible;
		public int animFrame;
		public int animClock;
		public int facing;
		public int endingTick;
		public int turretClock = 1;

		/// <summary>
		/// Two buildings are equal when their elementID values match, whatever their animation or
		/// visibility state.
		/// </summary>
		public override bool Equals (object obj)
		{
			BattleBuilding test = obj as BattleBuilding;
			return elementID == test.elementID;
		}

	}

	public class BattleTroop : CastleElement
	{
		public bool defender = true;
		public bool listRemoved;
		public bool dying;
		public bool moving;
		public int blockClock = 10000;
		public int moveTime;
		public int moveTimeDelay;
		public int moveMaxTime;
		public int homeX = -1;
		public int homeY = -1;
		public int otherX;
		public int otherY;
		public int facing;
		public int targetFacing;
		public int facingClock;
		public bool attackingIntrastructure;
		public bool attackingMoat;
		public bool attackingEnemy;
		public bool dyingArrowAttack;
		public int blockedClock;
		public bool dyingOnFire;
		public bool pouring;
		public bool firingRock;
		public bool shootingArrow;
		public BattleArrow arrow;
		public int arrowTilt;
		public int animFrame;
		public int animClock;
		public int walkAnimOffset;
		public long knightTarget  = -1;
		public bool hitByArrow;
		public bool moved;
		public bool aggressiveDefending;
		public bool returningHome;
		public bool tunnellor;
		public int numArrowsTargettedAt;
		public int routeStep;
		public System.Drawing.Point[] route;
		public bool pillageCarry;
		public int captainsTimerTicks;
		public int captainsBonusDamageClock;
		public int captainsHealAnimClock;
		public RouteCoord[] currentRoute;
		public int currentRouteLocation;
		public bool onPit;
		public int onPitClock;

		/// <summary>
		/// Equality looks only at elementID, so a troop's movement, combat and animation fields
		/// play no part.
		/// </summary>
		public override bool Equals (object obj)
		{
			BattleTroop test = obj as BattleTroop;
			return elementID == test.elementID;
		}
		/// <summary>
		/// Returns (moveMaxTime + 1 - moveTime) / (moveMaxTime + 1); for example, moveMaxTime 9
		/// gives 0.1 at moveTime 9 and 1.0 at moveTime 0, and the +1 keeps the divisor nonzero when
		/// moveMaxTime is 0.
		/// </summary>
		public float getMoveRatio(){
			float f = (float)(moveTime);
			float total = (moveMaxTime+1);
			return (total - f)/total;
		}
	}
	class PillageSortClass{
		public BattleTroop troop;
		public int dist;
		/// <summary>
		/// Returns true when no troop is stored yet or testDist is strictly greater than dist; for
		/// example, with dist 5, testDist 7 gives true and testDist 5 gives false.
		/// </summary>
		public bool test(int testDist){
			if (testDist > dist || troop==null)
				return true;
			return false;
		}
	}
	public class ArrowTrailItem
	{
		public PointF pos;
		public int height;
		public int gfx;
		public int tilt;
		public bool visible = true;
	}

	public class BattleFire
	{
		public int xPos;
		public int yPos;
		public int state;
		public int maxLoops;
		public int animClock;
		public int animFrame;
		public int randValue;
	}

}
