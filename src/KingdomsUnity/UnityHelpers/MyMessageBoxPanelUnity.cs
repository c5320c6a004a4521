/*
 * Builds a message box form that holds one MyMessageBoxPanelPanel. The constructor sizes the form
 * and the panel, and init then sets the title, the left-button handler and the message.
 */
using System.Drawing;
using System.Windows.Forms;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.UnityHelpers
{
    class MyMessageBoxPanelUnity : Kingdoms.MyFormBase
    {
        MyMessageBoxPanelPanel panel;

        public MyMessageBoxPanelUnity()
        {
            // The base size of 400 by 200 is scaled by UIScale, so at a scale of 2 the client area
            // is 800 by 400.
            this.ClientSize = new Size(400 * Kingdoms.InterfaceMgr.UIScale, 200 * Kingdoms.InterfaceMgr.UIScale);
            panel = new MyMessageBoxPanelPanel();
            // The panel starts 34 down and is 34 shorter, leaving a strip at the top.
            panel.Size = new Size(this.Size.Width, this.Size.Height - 34);
            panel.Location = new Point(0, 34);
        }

        public void init(string message, string title, int type, Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate leftButton)
        {
            this.Text = this.Title = title;
            panel.buttonLeft.setClickDelegate(leftButton);
            panel.init(this, message, type);
        }

    }
}
