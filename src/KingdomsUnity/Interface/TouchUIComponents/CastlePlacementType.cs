/*
 * Lists castle placement categories as explicit integers zero to five, from tutorial walls up to
 * reinforcements.
 */
using Kingdoms;

using CommonTypes;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    enum CastlePlacementType
    {
        TutorialWalls = 0,
        WoodStructures = 1,
        StoneStructures = 2,
        Defences = 3,
        Troops = 4,
        Reinforcements = 5,
    }
}
