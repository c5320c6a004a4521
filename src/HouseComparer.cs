/*
 * Orders houses for display: house ID 0 (unaligned factions) goes after the others, then losers go
 * after non-losers, and the rest sort by the world's glory points, highest first.
 */
using System;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;

class HouseComparer : IComparer<HouseData>
{
    public HouseComparer()
    {

    }

    public int Compare(HouseData left, HouseData right)
    {
        if (left.houseID == 0)
        {
            //left is unaligned factions
            return 1;
        }

        if (right.houseID == 0)
        {
            //right is unaligned factions
            return -1;
        }

        if (left.loser && !right.loser)
        {
            return 1;
        }

        if (right.loser && !left.loser)
        {
            return -1;
        }

        int leftScore = GameEngine.Instance.World.HouseGloryPoints[left.houseID];
        int rightScore = GameEngine.Instance.World.HouseGloryPoints[right.houseID];

        // The arguments are swapped so that higher scores come first: left 500 against right 300
        // gives a negative result.
        return rightScore.CompareTo(leftScore);
    }
}
