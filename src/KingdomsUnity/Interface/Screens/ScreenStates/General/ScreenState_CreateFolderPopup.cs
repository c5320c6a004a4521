/*
 * Collects a name for a new mail folder and asks MailManager to create it. showPopup builds a
 * title, a text field with a placeholder label inside it, and a Close / Create Folder button pair.
 * The Create button starts in the cancel colour, and its click only shows an invalid-name alert.
 * Each edit of the field runs onType, which toggles the placeholder and rewires the Create button
 * according to isFolderNameValid. createFolder locks the field and button, then passes closePopup
 * to MailManager as its callback.
 */
using System;
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{

    public class ScreenState_CreateFolderPopup : ScreenState
    {
        /// <summary>
        /// Recoloured and rewired by onType on every edit, so it always holds the click action that
        /// the current name allows.
        /// </summary>
        private CSDButton createButton;
        /// <summary>
        /// A placeholder drawn inside the text field; onType shows it only while the field is
        /// empty.
        /// </summary>
        private CSDLabel defaultLabel;
        private TouchTextField folderNameTextfield;

        public ScreenState_CreateFolderPopup()
            : base()
        {

        }

        /// <summary>
        /// Only DX input is suppressed here; Escape handling is left unchanged.
        /// </summary>
        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
        }

        private void showPopup()
        {
            CSDControl main_panel = new CSDControl();
            // The width is the screen width divided by 3.5 and truncated by the int cast. For
            // example, a 1400-pixel screen gives 400.
            main_panel.Width = (int)(UnityEngine.Screen.width / 3.5f);

            CSDLabel title = CSDLabel.HeaderText();
            title.Text = SK.Text("MailScreen_Create_New_Folder", "Create New Folder");
            title.Size = new Size(main_panel.Width, title.TextSize.Height);
            title.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            title.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            main_panel.addControl(title, -1);

            folderNameTextfield = new TouchTextField("txtFolderName", this.onType, string.Empty);
            folderNameTextfield.Size = new Size(main_panel.Width, InterfaceMgr.minButtonSize.Height);
            folderNameTextfield.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
            main_panel.addControl(folderNameTextfield, -1);

            defaultLabel = CSDLabel.ButtonText();
            defaultLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            defaultLabel.Text = SK.Text("TOUCH_Z_ChooseFolderName", "Choose a folder name");
            defaultLabel.Size = new Size(folderNameTextfield.Width - InterfaceMgr.padding * 2, defaultLabel.TextSize.Height);
            // Added as a child of the text field rather than the main panel. It therefore overlays
            // the input area, is inset by padding on both sides, and is centred vertically inside
            // the field.
            folderNameTextfield.addControl(defaultLabel, -1);
            defaultLabel.centerVertically(InterfaceMgr.padding);

            main_panel.Height = folderNameTextfield.Rectangle.Bottom;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(main_panel, true);
            popup.hideCloseButton();
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_Close", "Close"));
            // Registered with a null action. The real click delegate is set just below, and onType
            // replaces it as the text changes.
            createButton = popup.AddButton(null, SK.Text("MailScreen_Create_Folder", "Create Folder"));
            createButton.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
            createButton.setClickDelegate(delegate
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_InvalidName", "Please use a valid name") + ".");
            }
            );
        }

        /// <summary>
        /// Runs on each change to the field. The alert text is chosen before the button is wired.
        /// It is the generic invalid-name message, or the already-exists message when a non-empty
        /// name matches an existing folder. The delegate captures that local string, so a click
        /// shows the message that fitted the text at the last edit.
        /// </summary>
        private void onType(object sender, EventArgs e)
        {
            String enteredText = folderNameTextfield.Text;

            defaultLabel.Visible = String.IsNullOrEmpty(enteredText);

            if (!isFolderNameValid(enteredText))
            {
                String alert = SK.Text("TOUCH_Z_InvalidName", "Please use a valid name") + ".";
                // The empty-string test keeps an empty field on the generic message even if the
                // folder lookup matched it.
                if (MailManager.Instance.DoesFolderAlreadyExist(enteredText) && enteredText != String.Empty)
                {
                    alert = SK.Text("TOUCH_Z_FolderExists", "This folder name already exists") + ".";
                }

                createButton.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
                createButton.setClickDelegate(delegate
                {
                    InterfaceMgr.Instance.showAlert(alert);
                }
                );
            }
            else
            {
                createButton.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
                createButton.setClickDelegate(createFolder);
            }
        }

        /// <summary>
        /// A name is valid only if it is non-empty, shorter than 15 characters, not already a
        /// folder, and accepted by StringValidation.isValidGameString. For example, a 14-character
        /// unused game string passes, while a 15-character one fails on length alone.
        /// </summary>
        private bool isFolderNameValid(String name)
        {
            return !(String.IsNullOrEmpty(name) ||
                name.Length >= 15 ||
                MailManager.Instance.DoesFolderAlreadyExist(name) ||
                !StringValidation.isValidGameString(name));
        }

        /// <summary>
        /// The field is made read-only and the button disabled before the request. This blocks
        /// further edits and a second create while MailManager works. closePopup is passed as its
        /// callback.
        /// </summary>
        private void createFolder()
        {
            folderNameTextfield.ReadOnly = true;
            createButton.Enabled = false;
            MailManager.Instance.CreateFolder(folderNameTextfield.Text, closePopup);
        }

        /// <summary>
        /// Shared by the Close button and the folder-creation callback; both leave the menu the
        /// same way.
        /// </summary>
        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
