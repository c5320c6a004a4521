/*
 * Horizontal tile menu whose populateMenu adds no controls.
 */
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class PremiumAdvert : HorizontalTileMenu
    {
        public PremiumAdvert()
        {

        }

        public void populateMenu()
        {

        }
    }
}
