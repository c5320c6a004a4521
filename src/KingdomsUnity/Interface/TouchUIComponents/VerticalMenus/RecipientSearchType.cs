/*
 * Names four ways to look up recipients: search, recent, favourites and allies.
 */
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    enum RecipientSearchType
    {
        Search,
        Recent,
        Favourites,
        Allies
    }
}
