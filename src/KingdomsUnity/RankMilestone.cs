/*
 * Rank milestones whose values equal the rank number: 4 to 8, 11 to 15 and 23. Casting any other
 * rank gives an unnamed value.
 */
namespace KingdomsUnity
{
    internal enum RankMilestone
    {
        Achieved_Rank4 = 4,
        Achieved_Rank5 = 5,
        Achieved_Rank6 = 6,
        Achieved_Rank7 = 7,
        Achieved_Rank8 = 8,
        Achieved_Rank11 = 11,
        Achieved_Rank12 = 12,
        Achieved_Rank13 = 13,
        Achieved_Rank14 = 14,
        Achieved_Rank15 = 15,
        Achieved_Rank23 = 23
    }
}
