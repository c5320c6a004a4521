/*
 * Lists user categories from None, the zero default, to Search, each taking the default value of
 * its declared position.
 */
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    internal enum UserCategory
    {
        None,
        CurrentRecipients,
        Recent,
        Favourites,
        Allies,
        Blocked,
        Search
    }
}
