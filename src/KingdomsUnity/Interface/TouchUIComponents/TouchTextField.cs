/*
 * Builds a text input on a rounded background that shows its placeholder as text inside the box.
 * Focusing an untouched field clears the placeholder and turns on password masking if requested.
 * Leaving the field empty puts the placeholder back without masking. Every Size assignment,
 * including the one each constructor makes, rebuilds the background and text box and resets their
 * color and font. IsValid reports whether the user has entered something other than the
 * placeholder.
 */
using System;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class TouchTextField : CSDControl
    {
        /// <summary>
        /// Background panel; TextBox is added as its child, so the text box moves and fades with
        /// it.
        /// </summary>
        CSDExtendingPanel m_bgd = new CSDExtendingPanel ();
        public CSDTextBoxUnity TextBox = new CSDTextBoxUnity ();
        /// <summary>
        /// Placeholder text; fields compare against it to tell an untouched field from real input.
        /// </summary>
        String m_defaultText = String.Empty;
        public bool PasswordField = false;

        public TouchTextField (EventHandler onChangeCallback, String defaultText)
        {
            PasswordField = false;
            m_defaultText = defaultText;
            // The placeholder starts unmasked, even for password fields, so the hint stays
            // readable.
            TextBox.Text = m_defaultText;
            
            //Textbox height
            Size = new Size(200*InterfaceMgr.UIScale, InterfaceMgr.textFieldheight);
                
            // The caller's change handler is attached to the inner text box.
            TextBox.TextChanged = onChangeCallback;
            TextBox.Alignment = CSD_Text_Alignment.CENTER_LEFT;  

            // Focus handlers swap the placeholder in and out; see onGotFocus and onLostFocus.
            TextBox.GotFocus = new EventHandler(onGotFocus);
            TextBox.LostFocus = new EventHandler(onLostFocus);
        }
        
        public TouchTextField(EventHandler onChangeCallback, String defaultText, bool isPassword)
        {
            PasswordField = isPassword;
            m_defaultText = defaultText;
            TextBox.Text = m_defaultText;

            // Assigning Size runs the setter, which builds the background and text box.
            Size = new Size(200 * InterfaceMgr.UIScale, InterfaceMgr.textFieldheight);

            TextBox.TextChanged = onChangeCallback;
            TextBox.Alignment = CSD_Text_Alignment.CENTER_LEFT;

            TextBox.GotFocus = new EventHandler(onGotFocus);
            TextBox.LostFocus = new EventHandler(onLostFocus);
        }

        /// <summary>
        /// The leading name is not kept: nothing looks a field up by its name.
        /// </summary>
        public TouchTextField(String name, EventHandler onChangeCallback, String defaultText)
            : this(onChangeCallback, defaultText)
        {
        }

        public TouchTextField(String name, EventHandler onChangeCallback, String defaultText, bool isPassword)
            : this(onChangeCallback, defaultText, isPassword)
        {
        }

        public bool IsValid
        {
            // False for both the placeholder and empty text. Input that exactly matches the
            // placeholder also counts as invalid.
            get { return TextBox.Text != m_defaultText && !string.IsNullOrEmpty(TextBox.Text);}
        }

        public CSD_Text_Alignment Alignment
        {
            set { TextBox.Alignment = value; }
        }

        public FontManager.FontUnityPackage Font
        {
            // The Size setter sets the font again, so a font set here is lost at the next Size
            // change; set it after sizing.
            set { TextBox.Font = value; }
        }
        
        protected virtual void onGotFocus(object sender, EventArgs e)
        {
            // Clears only when the placeholder is showing, so text the user already typed is kept
            // on refocus.
            if (TextBox.Text == m_defaultText)
            {
                TextBox.Text = String.Empty;
                TextBox.IsPassword = PasswordField;
            }
        }
        
        protected virtual void onLostFocus(object sender, EventArgs e)
        {
            // Puts back the unmasked placeholder when the user leaves the field empty.
            if (String.IsNullOrEmpty(TextBox.Text))
            {
                TextBox.IsPassword = false;
                TextBox.Text = m_defaultText;
            }
        }

        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                m_bgd.Size = Size;
                // Removes existing children before adding them again, so each size change rebuilds
                // the control's children.
                this.clearControls();
                
                m_bgd.tint = AssetLoader.styleManager.LightTintColor();
                m_bgd.CreateRounded();
                addControl(m_bgd);
               

                TextBox.Color = AssetLoader.styleManager.ButtonCancelColor();
                // Color and font are reset to the italic style on every size change.
                TextBox.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), System.Drawing.FontStyle.Italic);
                TextBox.Size = new Size(m_bgd.Width,
                                        m_bgd.Height);
                TextBox.subtractPadding();
                TextBox.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
                TextBox.HideBackground = true;
                // New lines are allowed only at two field heights or more. If textFieldheight is
                // 45, a 45-high field stays single-line and a 90-high field is multi-line.
                TextBox.DisableNewLines = Height < InterfaceMgr.textFieldheight * 2;
                m_bgd.addControl(TextBox);
            }
        }

        public string Text
        {
            get { return TextBox.Text; }
            set { TextBox.Text = value; }
        }

        public bool ReadOnly
        {
            get { return TextBox.ReadOnly; }
            set
            {
                TextBox.ReadOnly = value;
                // A read-only field shows its background at half opacity.
                if (TextBox.ReadOnly) m_bgd.Alpha = 0.5f;
                else m_bgd.Alpha = 1;

            }
        }
    }
}
