/*
 * Builds a popover for cancelling the research in progress. When there is current research, it
 * shows that research item next to a Cancel button that runs the caller's callback, and the
 * popover is sized to fit both. When there is none, a centered "no current research" label fills
 * the default size.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.Screens;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    class CancelResearchPopoverLayout : CSDControl
    {
        public CancelResearchPopoverLayout(CSDControl.CSD_ClickDelegate callback)
        {
            // Default size of three buttons wide and two high; the no-research label fills it.
            Size = new System.Drawing.Size(InterfaceMgr.minButtonSize.Width * 3, InterfaceMgr.minButtonSize.Height * 2);

            int top = InterfaceMgr.minButtonSize.Height + InterfaceMgr.border;

            ResearchData res = GameEngine.Instance.World.UserResearchData;
            // A negative researchingType means nothing is being researched.
            if (res.researchingType >= 0)
            {
                TouchResearchItem item = new TouchResearchItem(new Research(res.researchingType, 0));
                item.Position = new System.Drawing.Point(0, 0);
                this.addControl(item);

                TouchSmallButton but = new TouchSmallButton();
                but.ImageNorm = GFXLibrary.TouchCross;
                but.Size = InterfaceMgr.minButtonSize;
                // Placed one border to the right of the research item.
                but.Position = new System.Drawing.Point(item.Rectangle.Right + InterfaceMgr.border, 0);
                but.addLabel(SK.Text("GENERIC_Cancel", "Cancel"));
                // The caller's callback does the actual cancelling; this layout changes no
                // research data.
                but.setClickDelegate(callback);
                this.addControl(but);

                // Resized to span from the item to the button, at the item's height.
                this.Size = new System.Drawing.Size(but.Rectangle.Right, item.Height);
            }
            else
            {
                CSDLabel noResearch = CSDLabel.ButtonText();
                noResearch.Size = Size;
                noResearch.Text = SK.Text("Research_No_Current", "No current research");
                noResearch.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                this.addControl(noResearch);
            }
        }
    }
}
