/*
 * Builds the premium settings screen that applies automation options and leaves the world: tiles
 * for auto scouting, auto trading, auto attack targets, an auto-recruit switch and one
 * recruitment-amount tile per unit type. Every control is seeded from the user options held by
 * RemoteServices, and edits only live in this menu's fields until the exit button is tapped.
 * onLogout then logs out of chat and sends all settings in one LogOut call; its callback expires
 * the local session, requests the world list and finally switches to the world-picking screen.
 * PremiumRecruitmentTile keeps one unit type's amount between zero and its cap.
 */
using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using CSDTrackBar = Kingdoms.CustomSelfDrawPanel.CSDTrackBar;
using CSDLabel = Kingdoms.CustomSelfDrawPanel.CSDLabel;
using CSDImage = Kingdoms.CustomSelfDrawPanel.CSDImage;
using CSDButton = Kingdoms.CustomSelfDrawPanel.CSDButton;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class PremiumControlsMenu : HorizontalTileMenu
    {
        private CSDTrackBar tradeSlider;
        private CSDLabel tradeAmount;
        private CSDImage tradeIcon;

        private TouchTickBox scoutTick;
        private TouchTickBox attackBandit;
        private TouchTickBox attackWolves;
        private TouchTickBox attackAI;
        private TouchTickBox recruitTick;

        /// <summary>
        /// Building type whose produced resource is traded; the icon resolves it through
        /// getResourceProducedByBuildingType. Stays at 6 until populateMenu reads the saved option.
        /// </summary>
        private int tradeResource = 6;
        /// <summary>
        /// Percentage shown on the trade tile, moved in steps of ten and held within 0 to 100 by
        /// the buttons; 0 is sent as trading switched off.
        /// </summary>
        private int tradeValue;

        /// <summary>
        /// Filled in a fixed order (peasant, archer, pike, sword, catapult) because onLogout reads
        /// indexes 0 to 4 by position.
        /// </summary>
        private List<PremiumRecruitmentTile> recruitmentTiles = new List<PremiumRecruitmentTile>();

        /// <summary>
        /// Cycle order for the Next Resource button; after the last entry it wraps to the first.
        /// </summary>
        private int[] resourceOrder = new int[]
        { 6, 7, 8, 9, 13, 14, 17, 16, 15, 18, 12, 22, 21, 19, 33, 23, 26, 24, 25, 29, 28, 31, 30, 32 };

        public PremiumControlsMenu()
        {

        }

        public void populateMenu()
        {
            this.MenuContent.clearControls();
            this.clearTopRow();

            // Emptied on each rebuild so the five recruitment tiles keep indexes 0 to 4 instead of
            // being appended after old ones.
            recruitmentTiles.Clear();

            List<MenuTile> tiles = new List<MenuTile>();
            CommonTypes.ResearchData research = GameEngine.Instance.World.GetResearchDataForCurrentVillage();

            #region Setup view tile components
            MenuTile autoScoutTile = new MenuTile();
            autoScoutTile.changeSize(new Size(314 * InterfaceMgr.UIScale, 380 * InterfaceMgr.UIScale));
            autoScoutTile.tileName.Text = CommonTypes.SK.Text("LogoutPanel_Auto_Scouting", "Auto Scouting");
            CircleFrame scoutCircle = autoScoutTile.addCircleFrame();
            CircleFramePage cardArtPage = new CircleFramePage(GFXLibrary.UnitIllustration_Scout, InterfaceMgr.CardArtSize);
            scoutCircle.addPage(cardArtPage);

            scoutTick = new TouchTickBox(false);
            scoutTick.Ticked = RemoteServices.Instance.UserOptions.autoScout;
            autoScoutTile.addControl(scoutTick);
            scoutTick.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - (scoutTick.Height * 2));
            tiles.Add(autoScoutTile);

            // Any negative saved value counts as unset and falls back to 6.
            tradeResource = (RemoteServices.Instance.UserOptions.autoTradeResource > -1) ?
                                   RemoteServices.Instance.UserOptions.autoTradeResource : 6;

            // Only a saved value of exactly 0 can still reach here, since negatives were already
            // replaced; with Merchant Guilds researched it is reset to 6 and written back to the
            // user options.
            if (research.Research_Merchant_Guilds > 0 && tradeResource <= 0)
            {
                RemoteServices.Instance.UserOptions.autoTradeResource = 6;
                tradeResource = 6;
            }

            MenuTile autoTradeTile = new MenuTile();
            autoTradeTile.changeSize(new Size(314 * InterfaceMgr.UIScale, 380 * InterfaceMgr.UIScale));
            autoTradeTile.tileName.Text = CommonTypes.SK.Text("LogoutPanel_Auto_Trading", "Auto Trading");

            tradeIcon = new CustomSelfDrawPanel.CSDImage();
            tradeIcon.Image = GFXLibrary.GameResourceImage(Kingdoms.VillageMap.getResourceProducedByBuildingType(tradeResource));
            tradeIcon.Position = new Point(InterfaceMgr.padding, this.Height - (InterfaceMgr.minButtonSize.Height * 4) + (10 * InterfaceMgr.UIScale));
            autoTradeTile.addControl(tradeIcon);


            CSDButton nextResourceBtn = CSDButton.StandardButton(CSDButton.splitStringAcrossTwoLines(CommonTypes.SK.Text("TOUCH_X_NextResource", "Next Resource")));
            nextResourceBtn.tint = AssetLoading.AssetLoader.styleManager.ButtonConfirmColor();

            nextResourceBtn.setClickDelegate(onNextResource);
            // Places the button right of the icon with a padding gap and centres it vertically on
            // the icon.
            nextResourceBtn.Position = new Point(tradeIcon.Rectangle.Right + InterfaceMgr.padding, tradeIcon.Y + (tradeIcon.Height) / 2 - (nextResourceBtn.Height) / 2);
            autoTradeTile.addControl(nextResourceBtn);


            autoTradeTile.addGenericButton("-10", decTradeAmount);
            autoTradeTile.addGenericButtonAlt("+10", incTradeAmount);

            // Shows the saved percentage only when auto trading was enabled; otherwise it starts
            // at 0, which onLogout sends as trading off.
            tradeValue = RemoteServices.Instance.UserOptions.autoTrade ? RemoteServices.Instance.UserOptions.autoTradePercent : 0;
            tradeAmount = autoTradeTile.addInfo(tradeValue + " %");
            autoTradeTile.addLabel(CommonTypes.SK.Text("Touch_Auto_Trade_Tip", "Set percentage to leave at the village"), false, autoTradeTile.tileName.Rectangle.Bottom);

            tiles.Add(autoTradeTile);

            MenuTile autoAttackTile = new MenuTile();
            autoAttackTile.changeSize(new Size(314 * InterfaceMgr.UIScale, 380 * InterfaceMgr.UIScale));
            autoAttackTile.tileName.Text = CommonTypes.SK.Text("LogoutPanel_Auto_Attack", "Auto Attack");

            attackBandit = new TouchTickBox(false);
            // Each target starts ticked only when both the master auto-attack option and that
            // target's own option are set.
            attackBandit.Ticked = RemoteServices.Instance.UserOptions.autoAttack && RemoteServices.Instance.UserOptions.autoAttackBandit;
            attackBandit.Text = CommonTypes.SK.Text("Premium_Attack_Bandits", "Bandit Camps");
            autoAttackTile.addControl(attackBandit);
            // The three boxes are stacked upwards from the icon row at three, two and one box
            // heights.
            attackBandit.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - (attackBandit.Height * 3));

            attackWolves = new TouchTickBox(false);
            attackWolves.Ticked = RemoteServices.Instance.UserOptions.autoAttack && RemoteServices.Instance.UserOptions.autoAttackWolf;
            attackWolves.Text = CommonTypes.SK.Text("Premium_Attack_Wolf", "Wolf Lairs");
            autoAttackTile.addControl(attackWolves);
            attackWolves.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - (attackWolves.Height * 2));

            attackAI = new TouchTickBox(false);
            attackAI.Ticked = RemoteServices.Instance.UserOptions.autoAttack && RemoteServices.Instance.UserOptions.autoAttackAI;
            attackAI.Text = CommonTypes.SK.Text("Premium_Attack_AI", "AI Castles");
            autoAttackTile.addControl(attackAI);
            attackAI.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - (attackAI.Height));
            tiles.Add(autoAttackTile);

            MenuTile autoRecruit = new MenuTile();
            autoRecruit.changeSize(new Size(314 * InterfaceMgr.UIScale, 380 * InterfaceMgr.UIScale));
            autoRecruit.tileName.Text = CommonTypes.SK.Text("PremiumCardsPanel_Auto_Recruit", "Auto Recruit");
            autoRecruit.addLabel(CommonTypes.SK.Text("Touch_Auto_Recruit_Tip", "Automatically recruit the set number of troops"), false, autoTradeTile.tileName.Rectangle.Bottom);
            recruitTick = new TouchTickBox(false);
            recruitTick.Ticked = RemoteServices.Instance.UserOptions.autoRecruit;
            autoRecruit.addControl(recruitTick);
            recruitTick.centerHorizontally(this.Height - InterfaceMgr.IconSize.Height - (recruitTick.Height * 2));
            tiles.Add(autoRecruit);

            // The saved cap is shown only when recruiting that unit was enabled, otherwise the
            // tile starts at 0; the same pattern repeats for each unit below.
            int currentPeasantValue = RemoteServices.Instance.UserOptions.autoRecruitPeasants ?
                                      RemoteServices.Instance.UserOptions.autoRecruitPeasants_Caps : 0;
            PremiumRecruitmentTile peasantTile = new PremiumRecruitmentTile(70, 500, currentPeasantValue); // peasants have no restrictions
            tiles.Add(peasantTile);
            recruitmentTiles.Add(peasantTile);

            int currentArcherValue = RemoteServices.Instance.UserOptions.autoRecruitArchers ?
                                     RemoteServices.Instance.UserOptions.autoRecruitArchers_Caps : 0;
            PremiumRecruitmentTile archerTile = new PremiumRecruitmentTile(72, 500, currentArcherValue);
            // The archer tile is shown only with Long Bow research, but it is always added to
            // recruitmentTiles so the indexes read by onLogout stay fixed; a hidden tile still
            // carries its saved amount into the logout call.
            if (research.Research_LongBow > 0) tiles.Add(archerTile);
            recruitmentTiles.Add(archerTile);

            int currentPikeValue = RemoteServices.Instance.UserOptions.autoRecruitPikemen ?
                                   RemoteServices.Instance.UserOptions.autoRecruitPikemen_Caps : 0;
            PremiumRecruitmentTile pikeTile = new PremiumRecruitmentTile(73, 500, currentPikeValue);
            if (research.Research_Pike > 0) tiles.Add(pikeTile);
            recruitmentTiles.Add(pikeTile);

            int currentSwordValue = RemoteServices.Instance.UserOptions.autoRecruitSwordsmen ?
                                    RemoteServices.Instance.UserOptions.autoRecruitSwordsmen_Caps : 0;
            PremiumRecruitmentTile swordTile = new PremiumRecruitmentTile(71, 500, currentSwordValue);
            if (research.Research_Sword > 0) tiles.Add(swordTile);
            recruitmentTiles.Add(swordTile);

            int currentCatValue = RemoteServices.Instance.UserOptions.autoRecruitCatapults ?
                                  RemoteServices.Instance.UserOptions.autoRecruitCatapults_Caps : 0;
            PremiumRecruitmentTile catTile = new PremiumRecruitmentTile(74, 250, currentCatValue); // catapults cap at 250
            if (research.Research_Catapult > 0) tiles.Add(catTile);
            recruitmentTiles.Add(catTile);

            layoutTiles(tiles);

            CSDButton logoutButton = new CSDButton();
            logoutButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3,
                GFXLibrary.PremiumTokens[4113][0]);

            logoutButton.Text.Text = CommonTypes.SK.Text("TOUCH_Y_Premium_Exit_World", "Apply Settings and Exit World");
            logoutButton.setClickDelegate(this.onLogout);
            this.addResource(logoutButton);

            TouchSmallButton infoBtn = new TouchSmallButton();
            infoBtn.ImageNorm = GFXLibrary.TouchHelpQuestionMark;
            infoBtn.Size = InterfaceMgr.minButtonSize;
            infoBtn.addLabel(CommonTypes.SK.Text("GENERIC_Info", "Info"));
            infoBtn.setClickDelegate(onShowInfo);
            this.addOption(infoBtn);
            #endregion
        }

        private void onShowInfo()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_PremiumFeatures());
        }

        private void incTradeAmount()
        {
            tradeValue += 10;

            // Clamps at 100: a saved 95 plus 10 gives 105, shown as 100.
            if (tradeValue > 100)
                tradeValue = 100;

            tradeAmount.Text = tradeValue + " %";
        }

        private void decTradeAmount()
        {
            tradeValue -= 10;

            // Clamps at 0, so 5 minus 10 shows 0 and is later sent as trading off.
            if (tradeValue < 0)
                tradeValue = 0;

            tradeAmount.Text = tradeValue + " %";
        }

        private void onLogout()
        {
            // The combined attack flag is true when any of the three targets is ticked; the
            // individual ticks are still sent separately.
            bool attackVillages = (attackBandit.Ticked || attackWolves.Ticked || attackAI.Ticked);

            // Each unit's enable flag is derived from its amount, so an amount of 0 disables
            // recruiting that unit.
            bool recruitPeasants = recruitmentTiles[0].RecruitAmount > 0;
            bool recruitArchers = recruitmentTiles[1].RecruitAmount > 0;
            bool recruitPikeMen = recruitmentTiles[2].RecruitAmount > 0;
            bool recruitSword = recruitmentTiles[3].RecruitAmount > 0;
            bool recruitCatapults = recruitmentTiles[4].RecruitAmount > 0;

            Sound.stopVillageEnvironmental();
            this.clearTopRow();

            // The logout callback is registered before the requests are sent, so the response has
            // a handler; the chat logout gets no callback.
            RemoteServices.Instance.set_LogOut_UserCallBack(LogoutCallBackUnity);
            RemoteServices.Instance.set_Chat_Logout_UserCallBack(null);
            RemoteServices.Instance.Chat_Logout();
            // Arguments are positional, so their order has to match LogOut's parameter list; the
            // trading flag is derived as tradeValue above 0, and tradeResource is the building
            // type chosen on the trade tile.
            RemoteServices.Instance.LogOut(true, scoutTick.Ticked, (tradeValue > 0), attackVillages, attackWolves.Ticked, attackBandit.Ticked, attackAI.Ticked, tradeResource,
                tradeValue, recruitTick.Ticked, recruitPeasants, recruitArchers, recruitPikeMen, recruitSword, recruitCatapults,
                recruitmentTiles[0].RecruitAmount, recruitmentTiles[1].RecruitAmount, recruitmentTiles[2].RecruitAmount, recruitmentTiles[3].RecruitAmount,
                recruitmentTiles[4].RecruitAmount);
            // The session ID is zeroed right after the request is issued, without waiting for the
            // callback.
            RemoteServices.Instance.SessionID = 0;
        }

        private void LogoutCallBackUnity(CommonTypes.LogOut_ReturnType returnData)
        {
            // Runs the engine's session-expiry and window-closing steps before asking for the
            // world list with the user and session GUIDs.
            GameEngine.Instance.sessionExpired(-1);
            GameEngine.Instance.windowClosing();
            WorldListProvider.beginGetWorldListOnline(RemoteServices.Instance.UserGuid.ToString(),
                RemoteServices.Instance.SessionGuid.ToString(), onWorldListResponse);
        }

        private void onWorldListResponse()
        {
            // Switches with ChangeState, not the nested variant used for the info screen, to the
            // world picker once the list request reports back.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new Screens.ScreenStates.General.ScreenState_PickWorld());
        }

        private void onNextResource()
        {
            // Linear search for the current resource: 6 at index 0 moves to 7, and 32 at the last
            // index wraps back to 6. A value not in the list is left unchanged, though the icon is
            // still redrawn.
            for (int i = 0; i < resourceOrder.Length; i++)
            {
                if (tradeResource == resourceOrder[i])
                {
                    if (i == (resourceOrder.Length - 1))
                    {
                        tradeResource = resourceOrder[0];
                    }
                    else
                    {
                        tradeResource = resourceOrder[i + 1];
                    }
                    break;
                }
            }

            tradeIcon.Image = GFXLibrary.GameResourceImage(Kingdoms.VillageMap.getResourceProducedByBuildingType(tradeResource));
        }
    }

    /// <summary>
    /// Recruitment tile for one unit type, showing an amount over its cap with ten-step buttons;
    /// onLogout reads RecruitAmount from it.
    /// </summary>
    class PremiumRecruitmentTile : MenuTile
    {
        public int UnitType = 70;
        private int RecruitCap = 500;

        private CSDLabel amountLabel;
        public int RecruitAmount = 0;

        public PremiumRecruitmentTile(int type, int cap, int currentValue)
        {
            // The starting amount is stored as passed; clamping to 0 and the cap only happens when
            // a button changes it.
            this.RecruitAmount = currentValue;
            this.RecruitCap = cap;
            this.UnitType = type;

            this.tileName.Text = CommonTypes.SK.Text("LogoutPanel_Auto_Recruit", "Auto Recruit");

            CircleFrame recruitCircle = this.addCircleFrame();
            CircleFramePage cardArtPage = null;

            // The unit type picks the card illustration; a type outside the five listed cases
            // leaves the page null.
            switch (this.UnitType)
            {
                case 70:
                    cardArtPage = new CircleFramePage(GFXLibrary.UnitIllustration_Peasant, (InterfaceMgr.CardArtSize));
                    break;
                case 72:
                    cardArtPage = new CircleFramePage(GFXLibrary.UnitIllustration_Archer, (InterfaceMgr.CardArtSize));
                    break;
                case 73:
                    cardArtPage = new CircleFramePage(GFXLibrary.UnitIllustration_Pikeman, (InterfaceMgr.CardArtSize));
                    break;
                case 71:
                    cardArtPage = new CircleFramePage(GFXLibrary.UnitIllustration_Swordsman, (InterfaceMgr.CardArtSize));
                    break;
                case 74:
                    cardArtPage = new CircleFramePage(GFXLibrary.UnitIllustration_Catapult, (InterfaceMgr.CardArtSize));
                    break;
                default:
                    break;

            }

            recruitCircle.addPage(cardArtPage);

             // The label reads amount over cap, for example 120/500, and every change below
             // rewrites it in the same format.
             this.amountLabel = this.addInfo(currentValue + "/" + this.RecruitCap);

             this.addGenericButton("-10", decAmount10);
             this.addGenericButtonAlt("+10", incAmount10);
        }

        private void incAmount10()
        {
            this.RecruitAmount += 10;

            // With a cap of 250, 245 plus 10 gives 255 and is clamped to 250.
            if (this.RecruitAmount > this.RecruitCap)
                this.RecruitAmount = this.RecruitCap;

            this.amountLabel.Text = this.RecruitAmount + "/" + this.RecruitCap;
        }

        private void decAmount10()
        {
            this.RecruitAmount -= 10;

            // Never goes below 0: 5 minus 10 becomes 0.
            if (this.RecruitAmount < 0)
                this.RecruitAmount = 0;

            this.amountLabel.Text = this.RecruitAmount + "/" + this.RecruitCap;
        }

        private void incAmount50()
        {
            this.RecruitAmount += 50;

            // Same clamp with a step of 50: 480 plus 50 with a cap of 500 becomes 500.
            if (this.RecruitAmount > this.RecruitCap)
                this.RecruitAmount = this.RecruitCap;

            this.amountLabel.Text = this.RecruitAmount + "/" + this.RecruitCap;
        }

        private void decAmount50()
        {
            this.RecruitAmount -= 50;

            // With a step of 50, 30 becomes 0 rather than -20.
            if (this.RecruitAmount < 0)
                this.RecruitAmount = 0;

            this.amountLabel.Text = this.RecruitAmount + "/" + this.RecruitCap;
        }
    }
}
