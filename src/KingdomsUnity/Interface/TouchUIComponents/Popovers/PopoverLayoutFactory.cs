/*
 * Chooses which popover content to show for a game resource.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    public class PopoverLayoutFactory
    {
        public static CSDControl GetPopoverLayout(GameResource resource)
        {
            switch (resource)
            {
                // REAL_CURRENCY and TIME get no popover, so callers must handle a null result.
                case GameResource.REAL_CURRENCY:
                case GameResource.TIME:
                    return null;

                default:
                    // Every other resource uses GameResourceLayout.
                    return new GameResourceLayout(resource);
            }
        }
    }
}
