/*
 * Names the edit action applied to a charge (none, rotate, move or scale), with default values
 * zero to three.
 */
using Kingdoms;
using KingdomsUnity.UnityHelpers;
using UnityEngine;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public enum ChargeEditMode
    {
        NONE,
        ROTATE,
        MOVE,
        SCALE
    }
}
