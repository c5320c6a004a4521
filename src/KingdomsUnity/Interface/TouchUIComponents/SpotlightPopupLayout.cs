/*
 * Holds a spotlight message parsed from a "##"-separated list of key:value entries, with
 * per-language overrides. It sorts spotlights by descending ID and lays one out as a
 * half-screen-wide popup. In the popup, an optional title, an optional image with an overlay, and
 * the body text are stacked top to bottom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace KingdomsUnity.Interface.TouchUIComponents {
    public class SpotlightData {
        public int ID;
        public string Title = String.Empty;
        public string Body = String.Empty;
        public string ImageName = String.Empty;
        
        /// <summary>
        /// Set outside Parse, since Parse only fills ImageName. The layout draws it when it is not
        /// null.
        /// </summary>
        public Texture2D Image;
        public bool IsReady;

        public SpotlightData() { }

        /// <summary>
        /// Returns true only when a non-empty body and a positive ID were read. A malformed ID or
        /// any exception returns false.
        /// </summary>
        public bool Parse(string data) {
            // Empty pieces, such as those from a leading, trailing or doubled "##", are dropped.
            string[] parts = data.Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);

            string titlePattern = "title-" + Program.mySettings.LanguageIdent;
            string bodyPattern = "body-" + Program.mySettings.LanguageIdent;
            string imagePattern = "image-" + Program.mySettings.LanguageIdent;

            foreach (string part in parts) {
                try {
                    string[] level2 = part.Split(new char[] { ':' });
                    if (level2 == null || level2.Length < 2)
                        continue;

                    // The key is lowercased before matching. The value is everything after the
                    // first colon, so values may themselves contain colons.
                    string typeKey = level2[0].ToLower();
                    string keyData = part.Remove(0, typeKey.Length + 1);

                    // A language-specific key always sets the field. A plain key sets it only
                    // while the field is still empty. For example, with language "en",
                    // "body:A##body-en:B" gives "B", and "body-en:B##body:A" also gives "B".
                    if (typeKey == titlePattern || (typeKey == "title" && String.IsNullOrEmpty(Title))) {
                        Title = keyData;
                    }
                    else if (typeKey == bodyPattern || (typeKey == "body" && String.IsNullOrEmpty(Body))) {
                        Body = keyData;
                    }
                    else if (typeKey == imagePattern || (typeKey == "image" && String.IsNullOrEmpty(ImageName))) {
                        ImageName = keyData;
                    }
                    else if (typeKey == "id") {
                        if (!Int32.TryParse(keyData, out ID))
                            return false;
                    }
                }
                catch (Exception ex) {
                    Debug.LogError("Error reading spotlight data: " + ex.Message);
                    return false;
                }
            }

            // For example, "id:5##body:Hi" returns true, but "body:Hi" alone leaves ID at 0 and
            // returns false.
            return (!String.IsNullOrEmpty(Body) && ID > 0);
        }
    }

    /// <summary>
    /// Orders by ID descending, so IDs 7 and 3 sort as 7 then 3.
    /// </summary>
    public class SpotlightComparer : IComparer<SpotlightData> {
        public SpotlightComparer() { }

        public int Compare(SpotlightData x, SpotlightData y) {
            return y.ID.CompareTo(x.ID);
        }
    }

    class SpotlightPopupLayout : CSDControl {
        public SpotlightPopupLayout(SpotlightData data) {
            // Starts at half the screen width. It may grow below to fit a wider image.
            Width = Screen.width / 2;
            int currentY = 0;

            CSDLabel titleLabel = CSDLabel.HeaderText();
            // The title label is added even when there is no title, but it is only sized and
            // positioned when text exists. In that case currentY stays at 0.
            if (!String.IsNullOrEmpty(data.Title)) {
                titleLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
                titleLabel.Text = data.Title;
                titleLabel.Width = Width;
                titleLabel.Height = titleLabel.TextSize.Height;
                // The title is nudged up by one padding, and the next element starts one border
                // below it.
                titleLabel.Position = new Point(Width / 2 - titleLabel.Width / 2, -InterfaceMgr.padding);
                titleLabel.SetColor(AssetLoader.styleManager.LightTextColor());
                currentY = titleLabel.Rectangle.Bottom + InterfaceMgr.border;
            }
            addControl(titleLabel);

            RuntimeImage image = null;
            if (data.Image != null) {
                image = new RuntimeImage(data.Image);

                CSDExtendingPanel overlay = new CSDExtendingPanel();
                overlay.Size = image.Size;
                overlay.CreateInverseWhite();
                overlay.SetColor(AssetLoader.styleManager.DarkTextColor());
                image.addControl(overlay);

                image.Position = new Point(Width / 2 - image.Width / 2, currentY);
                addControl(image);
                currentY = image.Rectangle.Bottom + InterfaceMgr.border;

                // Widens the popup so the image plus a border fits. The body and final re-centring
                // use this wider width.
                Width = Math.Max(Width, image.Width + InterfaceMgr.border);
            }

            CSDLabel bodyLabel = CSDLabel.LabelText();
            bodyLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            bodyLabel.Text = data.Body;
            bodyLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            bodyLabel.Width = Width;
            bodyLabel.Size = new Size(bodyLabel.Width, bodyLabel.TextSize.Height);
            bodyLabel.Position = new Point(0, currentY);
            addControl(bodyLabel);
            // The height ends one padding short of the body's bottom edge.
            Height = bodyLabel.Rectangle.Bottom - InterfaceMgr.padding;

            // Re-centres every element because Width may have grown after the title and image were
            // placed.
            titleLabel.centerHorizontally();
            if (image != null)
                image.centerHorizontally();
            bodyLabel.centerHorizontally();
        }
    }
}
