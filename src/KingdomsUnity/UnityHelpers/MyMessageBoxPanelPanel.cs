using System.Drawing;
using AssetLoading;
using Kingdoms;

namespace KingdomsUnity.UnityHelpers
{
    /// <summary>
    /// The content of a message box: the message above one button. Its Location is set relative
    /// to the box and becomes a screen position in init; it goes with the box when that closes.
    /// </summary>
    class MyMessageBoxPanelPanel : CustomSelfDrawPanel
    {
        public CSDButton buttonLeft = new CSDButton();
        private CSDLabel messageLabel = CSDLabel.BodyText();

        /// <summary>
        /// A button left without a click delegate closes the box.
        /// </summary>
        public void init(MyFormBase form, string message, int type)
        {
            Location = new Point(form.Location.X + Location.X, form.Location.Y + Location.Y);
            form.AddToPopUp(this);

            buttonLeft.SetAsStandardButton();
            buttonLeft.Size = new Size(InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
            buttonLeft.Position = new Point((Width - buttonLeft.Width) / 2, Height - buttonLeft.Height - InterfaceMgr.border);
            buttonLeft.Text.Text = CommonTypes.SK.Text("GENERIC_OK", "OK");
            if (!buttonLeft.takesInput)
            {
                buttonLeft.setClickDelegate(form.Close);
            }
            addControl(buttonLeft);

            messageLabel.Color = AssetLoader.styleManager.LightTextColor();
            messageLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            messageLabel.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            messageLabel.Size = new Size(Width - InterfaceMgr.border * 2, buttonLeft.Y - InterfaceMgr.border * 2);
            messageLabel.Text = message;
            addControl(messageLabel);
        }
    }
}
