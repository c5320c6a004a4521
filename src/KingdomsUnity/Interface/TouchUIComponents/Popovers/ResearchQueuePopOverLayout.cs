/*
 * Builds the research queue popover, with six rows: the current research first, then five queue
 * slots. Each row has a resource circle, the research item and a Cancel button. Each button's Data
 * holds -1 for the current row or 0 to 4 for a queue slot. cancelResearch reads that value from
 * the clicked control to choose which cancel call to make, then closes the popover. When the world
 * calls back, the current touch state restarts.
 */
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using DXGraphics;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    class ResearchQueuePopoverLayout : CSDControl
    {
        CSDLabel name = CSDLabel.ButtonText();
        CSDImage queue = new CSDImage();

        public ResearchQueuePopoverLayout()
        {
            // Starting size; the height is then replaced by the caption's bottom.
            Size = new System.Drawing.Size(325 * InterfaceMgr.UIScale, 220 * InterfaceMgr.UIScale);

            int buttonHeight = InterfaceMgr.minButtonSize.Height;

            // Six button-heights tall, one row for the current research and one for each of the
            // five queue slots.
            queue.Size = new System.Drawing.Size(Width, buttonHeight * 6);
            this.addControl(queue);

            name.Size = new System.Drawing.Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = SK.Text("PremiumCardsPanel_Research_Queue", "Research Queue");
            name.Position = new System.Drawing.Point(0, queue.Rectangle.Bottom);
            name.Height = name.TextSize.Height;
            this.addControl(name);

            this.Height = name.Rectangle.Bottom;

            // Current Research
            Research cur = new Research(-1, 0);

            TouchResourceCircle resStatic = new TouchResourceCircle(GameResource.CURRENT_RESEARCH);
            resStatic.Position = System.Drawing.Point.Empty;
            queue.addControl(resStatic);
            resStatic.tint = AssetLoader.styleManager.LightTintColor();

            if (GameEngine.Instance.World.UserResearchData.researchingType > -1)
            {
                cur.type = GameEngine.Instance.World.UserResearchData.researchingType;
            }
            
            TouchResearchItem curItem = new TouchResearchItem(cur);
            curItem.Position = new System.Drawing.Point(resStatic.Rectangle.Right, 0);
            curItem.SetColor(AssetLoader.styleManager.LightTintColor());
            queue.addControl(curItem);

            TouchSmallButton but = new TouchSmallButton();
            but.ImageNorm = GFXLibrary.TouchCross;
            but.Size = InterfaceMgr.minButtonSize;
            but.Position = new System.Drawing.Point(curItem.Rectangle.Right + InterfaceMgr.border, 0);
            but.addLabel(SK.Text("GENERIC_Cancel", "Cancel"));
            but.setClickDelegate(cancelResearch);
            // -1 marks the current-research row for cancelResearch.
            but.Data = -1;
            queue.addControl(but);

            // Research Queue
            for (int i = 0; i < 5; ++i)
            {
                // When the queue array is null or shorter than five, the remaining slots keep type
                // -1.
                Research res = new Research(-1, 0);
                if (GameEngine.Instance.World.UserResearchData.research_queueEntries != null &&
                    i < GameEngine.Instance.World.UserResearchData.research_queueEntries.Length)
                {
                    res.type = GameEngine.Instance.World.UserResearchData.research_queueEntries[i];
                }

                // Row i sits i + 1 button-heights down: i = 0 is one row below the current
                // research.
                int top = InterfaceMgr.minButtonSize.Height * (i + 1);
                TouchResourceCircle resRect;
                switch (i)
                {
                    case 0:
                        resRect = new TouchResourceCircle(GameResource.RESEARCH_QUEUE1);
                        break;
                    case 1:
                        resRect = new TouchResourceCircle(GameResource.RESEARCH_QUEUE2);
                        break;
                    case 2:
                        resRect = new TouchResourceCircle(GameResource.RESEARCH_QUEUE3);
                        break;
                    case 3:
                        resRect = new TouchResourceCircle(GameResource.RESEARCH_QUEUE4);
                        break;
                    case 4:
                        resRect = new TouchResourceCircle(GameResource.RESEARCH_QUEUE5);
                        break;
                    // The loop bounds keep i within 0 to 4, so the default branch is not taken.
                    default:
                        return;
                }
                resRect.Position = new System.Drawing.Point(0, top);
                queue.addControl(resRect);

                TouchResearchItem item = new TouchResearchItem(res);
                item.Position = new System.Drawing.Point(resRect.Rectangle.Right, top);
                queue.addControl(item);

                but = new TouchSmallButton();
                but.ImageNorm = GFXLibrary.TouchCross;
                but.Size = InterfaceMgr.minButtonSize;
                but.Position = new System.Drawing.Point(item.Rectangle.Right + InterfaceMgr.border, top);
                but.addLabel(SK.Text("GENERIC_Cancel", "Cancel"));
                but.setClickDelegate(cancelResearch);
                // The queue slot index, read back in cancelResearch.
                but.Data = i;
                queue.addControl(but);
            }
        }

        private void cancelResearch()
        {
            // The control whose click triggered this call, which is one of the Cancel buttons.
            CSDControl sender = CSDControl.StaticClickedControl;
            if (sender == null) return;
            int index = sender.Data;
            ResearchData data = GameEngine.Instance.World.UserResearchData;
            if (data == null) return;

            // -1 cancels the current research through doResearch(-1, ...), but only when something
            // is being researched.
            if (index == -1 && data.researchingType > -1)
            {
                InterfaceMgr.Instance.showAlert(ResearchData.getResearchName(data.researchingType) + " " + SK.Text("Touch_Cancelled", "cancelled"));
                GameEngine.Instance.World.doResearch(-1, onResearchChanged);
                InterfaceMgr.Instance.closePopover();
            }
            else if (data.research_queueEntries != null && index >= 0 && index < data.research_queueEntries.Length)
            {
                // Slots holding a negative entry are empty, so nothing is cancelled and the
                // popover stays open.
                int research = data.research_queueEntries[index];
                if (research >= 0)
                {
                    // Passes both the research type and its slot index.
                    GameEngine.Instance.World.CancelQueuedResearch(research, index, onResearchChanged);
                    InterfaceMgr.Instance.showAlert(ResearchData.getResearchName(research) + " " + SK.Text("Touch_Cancelled", "cancelled"));
                    InterfaceMgr.Instance.closePopover();
                }
            }
        }

        private void onResearchChanged()
        {
            // Restarts the active touch state so the screen is rebuilt from the updated research
            // data.
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }
    }
}
