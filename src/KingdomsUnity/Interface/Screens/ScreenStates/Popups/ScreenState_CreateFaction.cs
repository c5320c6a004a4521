/*
 * Collects a faction name, short name and motto plus a randomly generated flag, and asks the
 * faction manager to create the faction. showPopup builds three text fields with instruction
 * labels above them and the flag image between the name and short-name fields. Every edit runs one
 * shared change handler, which rechecks all three fields and recolours the Create button. Tapping
 * the flag rolls a new one. Create validates again before sending; success leaves the menu, while
 * invalid input or a failed creation shows an alert and keeps the popup open. Only ignoreDXInput
 * and the overlay popup are set and cleared; the panel's popup background is left as it is.
 */
using UnityEngine;
using System;
using AssetLoading;
using Kingdoms;
using System.Drawing;
using FontStyle = System.Drawing.FontStyle;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_CreateFaction : ScreenState
    {
        TouchTextField nameInput;
        TouchTextField shortInput;
        TouchTextField mottoInput;

        CSDButton createButton;
        /// <summary>
        /// Holds the packed flag value from the last generateFlag call. It is sent unchanged to
        /// createFaction.
        /// </summary>
        int flagData;
        CSDFactionFlagImage flagImage = new CSDFactionFlagImage();
        public ScreenState_CreateFaction()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;
            showPopup();
        }

        void showPopup()
        {
            CSDControl popup = new CSDControl();

            // All three fields share onChange, so any edit rechecks the whole form.
            nameInput = new TouchTextField(onChange, String.Empty);
            shortInput = new TouchTextField(onChange, String.Empty);
            mottoInput = new TouchTextField(onChange, String.Empty);

            //Create Faction
            CSDLabel createFactionLabel = CSDLabel.HeaderText();
            createFactionLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            createFactionLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
            createFactionLabel.Height = InterfaceMgr.minButtonSize.Height;
            createFactionLabel.Text = CommonTypes.SK.Text("Touch_CreateFaction", "Create Faction");
            popup.addControl(createFactionLabel);


            nameInput.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            nameInput.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            // The name field starts 100*UIScale from the top, which leaves room for the header and
            // its instruction label above.
            nameInput.Position = new Point(InterfaceMgr.padding, 100 * InterfaceMgr.UIScale);
            nameInput.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.textFieldheight);
            popup.addControl(nameInput);

            CSDLabel nameInputInstruct = CSDLabel.LabelText();
            nameInputInstruct.Alignment = CSD_Text_Alignment.TOP_LEFT;
            nameInputInstruct.Width = InterfaceMgr.minButtonSize.Width * 6;
            nameInputInstruct.Text = CommonTypes.SK.Text("CreateFactionPopup_Faction_Name", "Faction Name");
            nameInputInstruct.Text += " ";
            nameInputInstruct.Text += CommonTypes.SK.Text("CreateFactionPopup_Faction_Name_Length", "(between 4 - 49 characters)");
            // Each instruction label ends 20*UIScale above its field. For example, a field at Y
            // 100 with a 30-high label and scale 1 puts the label at Y 50.
            nameInputInstruct.Position = new Point(nameInput.X, nameInput.Y - nameInputInstruct.Height - 20 * InterfaceMgr.UIScale);
            popup.addControl(nameInputInstruct);

            // A flag is generated once when the popup opens, so flagData is set even if the player
            // never taps it.
            generateFlag();
            flagImage.Position = new Point(nameInput.X + 100 * InterfaceMgr.UIScale, nameInput.Rectangle.Bottom + 5 * InterfaceMgr.UIScale);
            flagImage.setClickDelegate(generateFlag);
            popup.addControl(flagImage);

            //short name 
            shortInput.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            shortInput.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            // The 150*UIScale gap below the name field holds the flag image and the short-name
            // label.
            shortInput.Position = new Point(InterfaceMgr.padding, nameInput.Rectangle.Bottom + 150 * InterfaceMgr.UIScale);
            shortInput.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.textFieldheight);
            popup.addControl(shortInput);

            CSDLabel labelInputInstruct = CSDLabel.LabelText();
            labelInputInstruct.Alignment = CSD_Text_Alignment.TOP_LEFT;
            labelInputInstruct.Width = InterfaceMgr.minButtonSize.Width * 6;
            labelInputInstruct.Text = CommonTypes.SK.Text("CreateFactionPopup_Faction_Short_Name", "Faction Short Name");
            labelInputInstruct.Text += " ";
            labelInputInstruct.Text += CommonTypes.SK.Text("CreateFactionPopup_Faction_Short_Name_Length", "(between 4 - 10 characters)");
            labelInputInstruct.Position = new Point(shortInput.X, shortInput.Y - labelInputInstruct.Height - 20 * InterfaceMgr.UIScale);
            popup.addControl(labelInputInstruct);

            mottoInput.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            mottoInput.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            mottoInput.Position = new Point(InterfaceMgr.padding, shortInput.Rectangle.Bottom + 30 * InterfaceMgr.UIScale);
            mottoInput.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.textFieldheight);
            popup.addControl(mottoInput);

            CSDLabel mottoInputInstruct = CSDLabel.LabelText();
            mottoInputInstruct.Alignment = CSD_Text_Alignment.TOP_LEFT;
            mottoInputInstruct.Width = InterfaceMgr.minButtonSize.Width * 6;
            mottoInputInstruct.Text = CommonTypes.SK.Text("CreateFactionPopup_Faction_Motto", "Faction Motto");
            mottoInputInstruct.Text += " ";
            mottoInputInstruct.Text += CommonTypes.SK.Text("CreateFactionPopup_Faction_Motto_Length", "(between 4 - 49 characters)");
            mottoInputInstruct.Position = new Point(mottoInput.X, mottoInput.Y - mottoInputInstruct.Height - 20 * InterfaceMgr.UIScale);
            popup.addControl(mottoInputInstruct);

            // The popup is sized to fit its children before it is wrapped in a TouchPopup.
            popup.fitContents();


            TouchPopup container = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, true);

            createButton = container.AddButtonAlt(createFaction, CommonTypes.SK.Text("GENERIC_Create", "Create"));
            // The button starts in the cancel colour because the empty fields fail validation.
            // onChange switches it to the normal colour once all three fields pass.
            createButton.SetColor(AssetLoader.styleManager.ButtonCancelColor());
        }

        void createFaction()
        {
            // Invalid input never reaches the faction manager. The button colour alone does not
            // block the tap, so validation is checked again here.
            if (validateText())
            {
                GameEngine.Instance.factionManager.createFaction(nameInput.Text, shortInput.Text, mottoInput.Text, flagData, creationResponse);
            }
            else
            {
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_Z_FactionInvalid", "Please use a valid name for your faction."));
            }
        }

        void creationResponse(bool success)
        {
            // Only success leaves the menu. On failure the popup stays open so the player can try
            // again.
            if (success)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
            else
            {
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("FactionsPanel_Faction_Create_Error", "Faction Create Error"));
            }
        }

        void onChange(object sender, EventArgs e)
        {
            if (validateText())
            {
                createButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            }
            else
            {
                createButton.SetColor(AssetLoader.styleManager.ButtonCancelColor());
            }
        }

        /// <summary>
        /// The length bounds match the instruction labels and are inclusive: 4–49 for name and
        /// motto, 4–10 for the short name. Each field must also pass isValidGameString. For
        /// example, a short name "ABC" (3 characters) or "ABCDEFGHIJK" (11) fails. Checking stops
        /// at the first field that fails.
        /// </summary>
        bool validateText()
        {
            if (nameInput.Text.Length < 4 || nameInput.Text.Length > 49 ||
                !CommonTypes.StringValidation.isValidGameString(nameInput.Text))
                return false;
            if (shortInput.Text.Length < 4 || shortInput.Text.Length > 10 ||
                !CommonTypes.StringValidation.isValidGameString(shortInput.Text))
                return false;
            if (mottoInput.Text.Length < 4 || mottoInput.Text.Length > 49 ||
                !CommonTypes.StringValidation.isValidGameString(mottoInput.Text))
                return false;
            return true;
        }

        void generateFlag()
        {
            // Unity's integer Random.Range excludes its maximum, so the shape is 1–63 and each
            // colour 0–31.
            int shapeIndex = UnityEngine.Random.Range(1, 64);
            int c1 = UnityEngine.Random.Range(0, 32);
            int c2 = UnityEngine.Random.Range(0, 32);
            int c3 = UnityEngine.Random.Range(0, 32);
            int c4 = UnityEngine.Random.Range(0, 32);
            flagData = CommonTypes.FactionData.createFlagData(shapeIndex, c1, c2, c3, c4);
            flagImage.createFromFlagData(flagData);
            // The flag image is scaled by UIScale after it is built from the flag data.
            flagImage.Size *= InterfaceMgr.UIScale;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
    }
}
