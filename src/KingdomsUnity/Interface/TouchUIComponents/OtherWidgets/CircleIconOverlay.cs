using System.Drawing;
using Kingdoms;
using Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    /// <summary>
    /// Dark, half-transparent circle badge placed at a frame's centre or corner by
    /// CircleFrame.addIconOverlay.
    /// </summary>
    public class CircleIconOverlay : CSDImage
    {

        public CircleIconOverlay()
        {
            //No icon for the moment as we're using this for notifications
            Image = GFXLibrary.TouchResourceCircle;
            Size = InterfaceMgr.minButtonSize;

            Colorise = Color.Black;
            Alpha = 0.5f;
        }
    }
}
