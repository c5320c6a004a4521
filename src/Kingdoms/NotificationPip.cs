/*
 * Small badge image drawn with a tint and transparency. Setting Count stores the number, writes it
 * to the label and shows the badge at full opacity in the confirm colour, while Enabled switches
 * it between full and quarter opacity. It starts disabled, so it is faint until enabled or given a
 * count. draw paints only the texture, tinted by Colorise with Alpha, and logs any drawing error
 * instead of throwing.
 */
using System;
using Kingdoms;
using System.Drawing;
using KingdomsUnity;
using KingdomsUnity.UnityHelpers;
using AssetLoading;
using UnityEngine;

namespace Kingdoms
{
    public class NotificationPip : CustomSelfDrawPanel.CSDImage
    {
        private int m_count =0;
        public NotificationPip(): base()
        {
            image = GFXLibrary.NotificationPip;
            // The badge is 20 by 20 scaled by UIScale, and the label is sized to match so its
            // centred text fills the badge.
            Size = new System.Drawing.Size(20 *InterfaceMgr.UIScale, 20 *InterfaceMgr.UIScale);

            label.Size = this.Size;
            label.Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            label.Text = "0";
            label.Font = FontManager.GetFont("Arial", 8.25f * Kingdoms.InterfaceMgr.UIScale,System.Drawing.FontStyle.Regular);
            label.Color = AssetLoader.styleManager.LightTextColor();
            Enabled = false;
            
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so label already exists when the
        /// constructor sets it up.
        /// </summary>
        private CustomSelfDrawPanel.CSDLabel label = new CustomSelfDrawPanel.CSDLabel();
        public int Count
        {
            get { return m_count; }
            set
            {
                m_count = value;
                label.Text = value.ToString();
                System.Drawing.Color goodColor = AssetLoader.styleManager.ButtonConfirmColor();
                Colorise = goodColor;
                // Alpha is set to 1 even when disabled; the next Enabled change sets it again.
                Alpha = 1.0f;
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (Enabled)
                {
                    Alpha = 1.0f;
                }else{
                    // A quarter alpha keeps a disabled badge visible but faint.
                    Alpha = 0.25f;
                }
            }
        }


        public override void draw(System.Drawing.Point parentLocation)
        {
            try
            {
                UnityEngine.Rect drawRect = new UnityEngine.Rect(this.Position.X + parentLocation.X,
                                                            this.Position.Y + parentLocation.Y,
                                                            this.Size.Width,
                                                            this.Size.Height);

                UnityEngine.Color colour = ColorTransforms.SysDrawToUnityColor(this.Colorise);
                // The tint's own alpha is replaced by Alpha, so the Enabled and Count setters
                // control transparency.
                colour.a = this.Alpha;
                UnityEngine.GUI.color = colour;

                UnityEngine.GUI.DrawTextureWithTexCoords(drawRect, image.UnityTexture2D, image.uvArea);
            }
            catch (System.Exception ex)
            {
                global::UniversalDebugLog.Log("pip drawing error " + ex.Message + " " + ex.StackTrace);
            }
        }


    }
}
