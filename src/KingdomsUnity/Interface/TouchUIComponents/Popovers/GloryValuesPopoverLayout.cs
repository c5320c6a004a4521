/*
 * Builds a fixed-size rounded panel that lists the glory earned per day for each leadership
 * position. A title runs across the top, and two column headings split the width in half. Below
 * them, four rows each pair a position name on the left with its glory value on the right. Each
 * cell is positioned from the bottom of the cell above it in the same column, so the two columns
 * advance in step.
 */
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using System.Drawing;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    public class GloryValuesPopoverLayout : CSDExtendingPanel
    {
        public GloryValuesPopoverLayout() 
        {
            // Both dimensions scale with the UI scale, so at a scale of 1 the panel is 600 by 500.
            this.Size = new Size(600 * InterfaceMgr.UIScale, 500 * InterfaceMgr.UIScale);
            this.CreateRounded();
            this.tint = AssetLoader.styleManager.DarkTextColor();

            var headerText = CSDLabel.TitleText();
            headerText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            headerText.SetColor(AssetLoader.styleManager.LightTextColor());
            headerText.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize(), FontStyle.Regular);
            headerText.Text = SK.Text("GLORY_VALUES", "Glory Values");
            headerText.Size = new Size(this.Width, headerText.TextSize.Height);
            headerText.Position = new Point(0, InterfaceMgr.padding);
            this.addControl(headerText);

            var text1 = CSDLabel.ButtonText();
            text1.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text1.SetColor(AssetLoader.styleManager.LightTextColor());
            text1.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            text1.Text = SK.Text("TOUCH_Z_LeaderPosition", "Leader Position");
            // Each column is half the panel width, and the right-hand heading starts where the
            // left one ends.
            text1.Size = new Size(Width / 2, text1.TextSize.Height);
            text1.Position = new Point(0, headerText.Rectangle.Bottom + InterfaceMgr.padding * 4);
            this.addControl(text1);

            var text2 = CSDLabel.ButtonText();
            text2.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text2.SetColor(AssetLoader.styleManager.LightTextColor());
            text2.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            text2.Text = SK.Text("TOUCH_Z_GloryPerDay", "Glory per day");
            text2.Size = new Size(Width / 2, text2.TextSize.Height);
            text2.Position = new Point(text1.Rectangle.Right, headerText.Rectangle.Bottom + InterfaceMgr.padding * 4);
            this.addControl(text2);

            // The space left below the headings is split evenly across the four rows. With a
            // height of 500 and headings ending at 140, each row is 90 tall and the last one ends
            // at 500. Integer division can leave a few pixels unused at the bottom.
            int height = (Height - text1.Rectangle.Bottom) / 4;

            var text3 = CSDLabel.ButtonText();
            text3.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            // Row cells set no font, so they keep the one that ButtonText gives them.
            text3.SetColor(AssetLoader.styleManager.LightTextColor());                    
            text3.Text = SK.Text("UserinfoScreenLine_Parish_Steward", "Parish Steward");            
            text3.Size = new Size(Width / 2, height);
            text3.Position = new Point(0, text1.Rectangle.Bottom);
            this.addControl(text3);

            var text4 = CSDLabel.ButtonText();
            text4.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text4.SetColor(AssetLoader.styleManager.LightTextColor());            
            // The "N" format adds group separators and decimal places according to GameEngine.NFI
            // rather than the device's culture.
            text4.Text = GameEngine.Instance.LocalWorldData.ParishGloryPoints.ToString("N", GameEngine.NFI);
            text4.Size = new Size(Width / 2, height);
            // Right-hand cells chain from the previous right-hand cell, mirroring the left
            // column's chain, so each value lines up with its position name.
            text4.Position = new Point(Width / 2, text2.Rectangle.Bottom);
            this.addControl(text4);

            var text5 = CSDLabel.ButtonText();
            text5.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text5.SetColor(AssetLoader.styleManager.LightTextColor());
            text5.Text = SK.Text("UserinfoScreenLine_County_Sheriff", "County Sheriff");
            text5.Size = new Size(Width / 2, height);
            text5.Position = new Point(0, text3.Rectangle.Bottom);
            this.addControl(text5);

            var text6 = CSDLabel.ButtonText();
            text6.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text6.SetColor(AssetLoader.styleManager.LightTextColor());            
            text6.Text = GameEngine.Instance.LocalWorldData.CountyGloryPoints.ToString("N", GameEngine.NFI);
            text6.Size = new Size(Width / 2, height);
            text6.Position = new Point(Width / 2, text4.Rectangle.Bottom);
            this.addControl(text6);

            var text7 = CSDLabel.ButtonText();
            text7.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text7.SetColor(AssetLoader.styleManager.LightTextColor());            
            text7.Text = SK.Text("UserinfoScreenLine_Province_Governor", "Province Governor");
            text7.Size = new Size(Width / 2, height);
            text7.Position = new Point(0, text5.Rectangle.Bottom);
            this.addControl(text7);

            var text8 = CSDLabel.ButtonText();
            text8.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text8.SetColor(AssetLoader.styleManager.LightTextColor());            
            text8.Text = GameEngine.Instance.LocalWorldData.ProvinceGloryPoints.ToString("N", GameEngine.NFI);
            text8.Size = new Size(Width / 2, height);
            text8.Position = new Point(Width / 2, text6.Rectangle.Bottom);
            this.addControl(text8);

            var text9 = CSDLabel.ButtonText();
            text9.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text9.SetColor(AssetLoader.styleManager.LightTextColor());            
            // The country row label is built from two separate localized strings joined by a
            // space.
            text9.Text = SK.Text("GENERIC_Country", "Country") + " ";

            text9.Text += SK.Text("UserinfoScreenLine_King", "King");

            text9.Size = new Size(Width / 2, height);
            text9.Position = new Point(0, text7.Rectangle.Bottom);
            this.addControl(text9);

            var text10 = CSDLabel.ButtonText();
            text10.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text10.SetColor(AssetLoader.styleManager.LightTextColor());            
            text10.Text = GameEngine.Instance.LocalWorldData.Country1GloryPoints.ToString("N", GameEngine.NFI);
            text10.Size = new Size(Width / 2, height);
            // The labels are not kept in fields, so the figures shown are the ones read when the
            // panel was built.
            text10.Position = new Point(Width / 2, text8.Rectangle.Bottom);
            this.addControl(text10);

        }
    }
}
