/*
 * Drives a set of touch-interface screen states and two tween controllers used for UI motion. The
 * tweens record a control's starting position, colour or rotation when they start, then ease each
 * value toward start plus delta on every update. Each screen state reacts to EnterState, the
 * per-frame or per-tick updates, and ExitState, usually by showing or populating a panel menu on
 * entry and hiding it on exit. Several states move on through InterfaceMgr's ChangeState when an
 * animation finishes, when the player taps Continue, or when a RemoteServices or account callback
 * returns. Callbacks are registered before the matching request is sent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using CommonTypes;
using static CommonTypes.CardTypes;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;
using KingdomsUnity.Interface.Screens.ScreenStates;
using Stronghold.AuthClient;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms.Unity.Helper;
using Kingdoms.Unity.Game;

namespace Kingdoms
{
    /// <summary>
    /// Tweens a control's position by a fixed offset while fading its colour from whatever it has
    /// at start to a fixed end colour, with all four channels, alpha included, interpolated.
    /// </summary>
    public class EaseMoveByColorTo : EaseController
    {
        Point m_delta;
        Point m_endPosition;
        Point m_startPosition;
        Color m_endColor;
        Color m_startColor;
        /// <summary>
        /// Signed distance per channel from start to end colour, in R, G, B, A order. For a start
        /// red of 200 and an end red of 50 the entry is -150, so the eased red moves downward.
        /// </summary>
        int[] m_deltaColor;

        public EaseMoveByColorTo( EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Point delta, Color endColor )
        {
            m_equation = equation;
            m_direction = direction;
            m_duration = duration;
            m_delta = delta;
            m_loop = loop;
            m_endColor = endColor;
        }

        /// <summary>
        /// Start values are taken when the tween begins rather than in the constructor, so the
        /// controller follows the control from wherever it is at that moment.
        /// </summary>
        protected override void onStart()
        {
            m_startPosition = m_control.Position;
            m_endPosition = m_startPosition + new Size( m_delta );

            m_startColor = m_control.GetColor();

            m_deltaColor = new int[4] { m_endColor.R - m_startColor.R, m_endColor.G - m_startColor.G, m_endColor.B - m_startColor.B, m_endColor.A - m_startColor.A };
        }

        /// <summary>
        /// Scratch channel values reused on every update, each truncated to int before the colour
        /// is built.
        /// </summary>
        int r, g, b, a;
        /// <summary>
        /// Each value is eased from its start by its delta over m_duration. With a start X of 100,
        /// a delta of 40 and elapsed equal to duration, X ends at 140. The colour is rebuilt on
        /// every call, and Color.FromArgb takes alpha first, hence the a, r, g, b order.
        /// </summary>
        protected override void applyEasing()
        {
            m_control.X = (int)Ease( m_elapsed, m_startPosition.X, m_delta.X, m_duration );
            m_control.Y = (int)Ease( m_elapsed, m_startPosition.Y, m_delta.Y, m_duration );
            r = (int)Ease( m_elapsed, m_startColor.R, m_deltaColor[0], m_duration );
            g = (int)Ease( m_elapsed, m_startColor.G, m_deltaColor[1], m_duration );
            b = (int)Ease( m_elapsed, m_startColor.B, m_deltaColor[2], m_duration );
            a = (int)Ease( m_elapsed, m_startColor.A, m_deltaColor[3], m_duration );

            m_control.SetColor( Color.FromArgb( a, r, g, b ) );
        }
    }

    /// <summary>
    /// Tweens a control's position by an offset and its rotation by a relative amount. m_rotation
    /// is added to the rotation the control has when the tween starts; it is not an absolute
    /// target.
    /// </summary>
    public class EaseMoveByRotateBy : EaseController
    {
        Point m_delta;
        float m_rotation;

        float m_startRotation;
        Point m_startPosition;

        public EaseMoveByRotateBy( EaseEquation equation, EaseDirection direction, EaseLoop loop, float duration, Point delta, float rotation )
        {
            m_equation = equation;
            m_direction = direction;
            m_duration = duration;
            m_delta = delta;
            m_loop = loop;
            m_rotation = rotation;
        }

        protected override void onStart()
        {
            m_startPosition = m_control.Position;
            m_startRotation = m_control.Rotate;
        }

        protected override void applyEasing()
        {
            m_control.X = (int)Ease( m_elapsed, m_startPosition.X, m_delta.X, m_duration );
            m_control.Y = (int)Ease( m_elapsed, m_startPosition.Y, m_delta.Y, m_duration );
            // With a start rotation of 30 and m_rotation of 90, the control ends at 120.
            m_control.Rotate = (float)Ease( m_elapsed, m_startRotation, m_rotation, m_duration );
        }
    }
}

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    /// <summary>
    /// Shows the reward animation for one premium token while desktop input and resource info
    /// popups are blocked, then hands over to m_nextState once the animation reports done. Clone
    /// lets the starter-pack flow build chains of these states.
    /// </summary>
    class ScreenState_GotTokenItem : ScreenState, ICloneable
    {
        ScreenState m_nextState;
        PremiumToken m_token;
        GotTokenAnimation anim;

        public ScreenState_GotTokenItem( ScreenState nextState, PremiumToken token )
        {
            m_nextState = nextState;
            m_token = token;
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            ignoreDXInput = true;
            anim = InterfaceMgr.Instance.getTouchOverlay().ShowRewardAnim( m_token, SK.Text( "Touch_GotFreeCard", "You have received a strategy card!" ) );
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void PerFrameUpdate( TouchInterfacePanel panel )
        {
            // Polled every frame. The state change waits until the overlay animation sets done, so
            // the next state is entered only after the reward has played.
            if( anim.done )
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( m_nextState );
            }
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            ignoreDXInput = false;
        }

        /// <summary>
        /// The copy shares the same next state and token, so it continues the chain exactly as the
        /// original would.
        /// </summary>
        public object Clone()
        {
            return new ScreenState_GotTokenItem( m_nextState, m_token );
        }
    }

    /// <summary>
    /// Same flow as the token reward, but for an amount of a game resource.
    /// </summary>
    class ScreenState_GotResourceReward : ScreenState
    {
        ScreenState m_nextState;
        GameResource m_resource;
        double m_amount;
        RewardAnimation anim;

        public ScreenState_GotResourceReward( ScreenState nextState, GameResource resource, double amount )
        {
            m_nextState = nextState;
            m_resource = resource;
            m_amount = amount;
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            ignoreDXInput = true;
            // The caption is the amount formatted with the N numeric format and GameEngine.NFI,
            // followed by the resource's display name.
            anim = InterfaceMgr.Instance.getTouchOverlay().ShowRewardAnim( m_resource, m_amount.ToString( "N", GameEngine.NFI ) + " " + KingdomsUnity.Interface.TouchUIComponents.Popovers.GameResourceLayout.getResourceName( m_resource ), SK.Text( "TOUCH_X_ReceivedReward", "You have received a reward!" ) );
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void PerFrameUpdate( TouchInterfacePanel panel )
        {
            if( anim.done )
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( m_nextState );
            }
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            ignoreDXInput = false;
        }
    }
}

namespace KingdomsUnity.Interface.Screens
{
    /// <summary>
    /// Opens the capital build menu at a chosen category. Tapping an entry starts placing that
    /// building in the current village and switches to the placement state.
    /// </summary>
    class ScreenState_CapitalBuildMenu : ScreenState
    {
        int m_startCategory;
        CapitalBuildTileMenu m_buildMenu;

        public ScreenState_CapitalBuildMenu( int category )
        {
            m_startCategory = category;
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            m_buildMenu = panel.capitalBuildMenu;
            // placeBuilding is handed to the menu as its click handler, so it runs for each
            // building entry tapped.
            m_buildMenu.populateBuildMenu( m_startCategory, placeBuilding );
            enableDockedMenu( m_buildMenu, true );
            panel.popupBgd.Visible = true;
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            panel.capitalBuildMenu.Hide();
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }

        /// <summary>
        /// Reads the tapped control from the static click slot and passes its Data as the building
        /// to place. When no control was clicked, nothing happens and the menu stays open.
        /// </summary>
        public void placeBuilding()
        {
            CustomSelfDrawPanel.CSDControl button = CustomSelfDrawPanel.StaticClickedControl;
            if( button != null )
            {
                GameEngine.Instance.Village.startPlaceBuilding( button.Data, false );
                // The placement is started, the sprite centred and the grid refreshed before the
                // state change, so the placement state opens with the sprite already positioned.
                GameEngine.Instance.Village.centerPlacementSprite();
                GameEngine.Instance.Village.updatePlacementGrid();
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_PlaceVillageBuilding() );
            }
        }

        public override void PerTickUpdate( TouchInterfacePanel panel )
        {
            panel.capitalBuildMenu.Update();
        }
    }
}

namespace KingdomsUnity.Interface.Screens.ScreenStates.Capital
{
    /// <summary>
    /// Lets the player donate to a capital building. As an int requester, it receives a village ID
    /// chosen elsewhere and refreshes the menu for that choice.
    /// </summary>
    class ScreenState_Donation : ScreenState_IntRequester
    {
        VillageMapBuilding m_building;
        int m_sourceVillageID;
        TouchInterfacePanel m_panel;

        public ScreenState_Donation( VillageMapBuilding building )
        {
            m_building = building;
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            m_panel = panel;
            enableDockedMenu( panel.donationMenu, true );
            panel.donationMenu.populateMenu( m_building, GameEngine.Instance.Village );
        }

        /// <summary>
        /// Stores the picked village as the current child village before repopulating, so the
        /// donation menu is rebuilt after the selection changes.
        /// </summary>
        public override void ReceiveInt( int data )
        {
            InterfaceMgr.Instance.ChildVillageID = data;
            m_panel.donationMenu.populateMenu( m_building, GameEngine.Instance.Village );
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            panel.donationMenu.Hide();
        }
    }
}

namespace KingdomsUnity.Interface.Screens
{
    /// <summary>
    /// Walks the player through the parish capital in four popups: voting, tithe, building, then
    /// capital buildings. Each Continue button calls the next step, which hides the previous button
    /// and focus arrow before showing its own.
    /// </summary>
    public class ScreenState_ParishFTUE : ScreenState
    {
        TouchInterfacePanel panel;
        TouchPopup popup;
        CustomSelfDrawPanel.CSDLabel tutorialLabel;
        /// <summary>
        /// Highlight state of the vote button on entry, put back when the tour moves past the
        /// voting step.
        /// </summary>
        bool voteButtonWasHighlighted;
     
        public ScreenState_ParishFTUE()
        {
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            // Desktop input and Escape are suppressed so that input goes through the tutorial
            // popups.
            ignoreDXInput = true;
            ignoreEscape = true;
            this.panel = panel;
            this.voteButtonWasHighlighted = panel.voteButton.Highlighted;

            startFTUE();
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            ignoreDXInput = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void startFTUE()
        {
            // One label is created here and reused by every step; updatePopup swaps its text and
            // size.
            tutorialLabel = CustomSelfDrawPanel.CSDLabel.LabelText();
            tutorialLabel.Position = new Point( InterfaceMgr.padding, InterfaceMgr.padding );
            tutorialLabel.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
      
            voteIntroduction();
        }

        private void voteIntroduction()
        {
            String text = SK.Text( "TOUCH_Z_ParishHint1", "Welcome to the parish capital, the center of political life!" ) + " "
                + SK.Text( "TOUCH_Z_ParishHint2", "For each village you own in the parish, you receive 3 votes each day." ) + " "
                + SK.Text( "TOUCH_Z_ParishHint3", "Any player with a village in the parish who is ranked highly enough can be elected as steward." );

            // The callback becomes the Continue handler, chaining to the tithe step.
            updatePopup( text, taxIntroduction );

            panel.voteButton.Visible = true;
            panel.voteButton.Highlighted = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow( panel.voteButton.Rectangle, TouchUIComponents.FocusArrow.Direction.DOWN );
        }

        private void taxIntroduction()
        {
            panel.voteButton.Visible = false;
            panel.voteButton.Highlighted = voteButtonWasHighlighted;
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            
            String text = SK.Text( "TOUCH_Z_ParishHint4", "The steward can set the tithe rate and build the parish castle, as well as use the troops at the parish." );

            updatePopup( text, buildIntroduction );
            
            panel.taxButton.Visible = true;
            panel.taxButton.Highlighted = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow( panel.taxButton.Rectangle, TouchUIComponents.FocusArrow.Direction.DOWN );
        }

        private void buildIntroduction()
        {
            panel.taxButton.Visible = false;
            panel.taxButton.Highlighted = false;
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            
            String text = SK.Text( "TOUCH_Z_ParishHint5", "The steward can also construct buildings in the parish capital, using parish flags and parish gold." );

            updatePopup( text, capitalBuildingsIntroduction );

            panel.buildButton.Visible = true;
            panel.buildButton.Highlighted = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow( panel.buildButton.Rectangle, TouchUIComponents.FocusArrow.Direction.DOWN );
        }

        private void capitalBuildingsIntroduction()
        {
            panel.buildButton.Visible = false;
            panel.buildButton.Highlighted = false;
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            
            String text = SK.Text( "TOUCH_Z_ParishHint6", "Some capital buildings will boost the productivity of all villages in the parish." ) + " "
                + SK.Text( "TOUCH_Z_ParishHint7", "Others allow access to defensive technologies for all castles in the parish." ) + " "
                + SK.Text( "TOUCH_Z_ParishHint8", "You can help your parish by donating to the capital buildings. (tap on the building you wish to donate to)" );

            updatePopup( text, closePopup );
        }

        /// <summary>
        /// Hides any popup left from the previous step before requesting a new one, so steps do not
        /// stack. The label is sized 475 by 125 scaled by UIScale, and the close button is hidden
        /// so Continue advances the tour.
        /// </summary>
        private void updatePopup( String text, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate clickCallback )
        {
            tutorialLabel.Text = text;
            tutorialLabel.Size = new Size( 475 * InterfaceMgr.UIScale, 125 * InterfaceMgr.UIScale );
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup( tutorialLabel, false );
            popup.AddButton( clickCallback, SK.Text( "GENERIC_Continue", "Continue" ) );
            popup.hideCloseButton();
        }

        /// <summary>
        /// Final step. It records the disable flag both in PlayerPrefs and in Program.mySettings,
        /// then leaves the menu through TapOutOfMenu.
        /// </summary>
        private void closePopup()
        {
            UnityEngine.PlayerPrefs.SetInt( "MYSETTINGS_DisableParishFTUE", 1 );
            Program.mySettings.DisableParishFTUE = true;
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }

    /// <summary>
    /// Shows the parish wall for the current village, or falls back to the world view when no
    /// village is loaded yet.
    /// </summary>
    class ScreenState_ParishWall : ScreenState
    {
        public ScreenState_ParishWall()
        {
        }
 
        public override void EnterState( TouchInterfacePanel panel )
        {
            panel.popupBgd.Visible = true;
            
            if( GameEngine.Instance.Village != null )
            {
                panel.parishWallMenu.populateMenu( GameEngine.Instance.Village.VillageID );
                enableDockedMenu( panel.parishWallMenu, true );
            }
            else
            {
                // Without village data there is nothing to populate. The player is told loading is
                // in progress, a best-guess village is selected and the world view is shown
                // instead.
                InterfaceMgr.Instance.showAlert( SK.Text( "TOUCH_X_LoadingWorldData", "Still loading world data..." ) );
                InterfaceMgr.Instance.selectVillageChildBestGuess();
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_WorldNormal() );
            }
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            panel.popupBgd.Visible = false;
            panel.parishWallMenu.Hide();
        }

        public override void PerTickUpdate( TouchInterfacePanel panel )
        {
            panel.parishWallMenu.Update();
        }
    }

    public class ScreenState_Voting : ScreenState
    {
        public ScreenState_Voting()
        {
        }
 
        public override void EnterState( TouchInterfacePanel panel )
        {
            enableDockedMenu( panel.votingMenu, true );
            panel.votingMenu.PopulateMenu();
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            panel.votingMenu.Hide();
        }
    }

    /// <summary>
    /// Presets menu for one preset type. Edits are uploaded to the server when the state exits, not
    /// while editing.
    /// </summary>
    class ScreenState_CastlePresets : ScreenState
    {
        PresetType m_Type;

        public ScreenState_CastlePresets( PresetType type )
        {
            m_Type = type;
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            panel.popupBgd.Visible = true;
            panel.presetsMenu.populateMenu();
            panel.presetsMenu.populateItems(m_Type);
            enableDockedMenu(panel.presetsMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            panel.popupBgd.Visible = false;
            panel.presetsMenu.Hide();

            // Leaving while a preset is being previewed puts the display back into castle mode.
            if (GameEngine.Instance.GameDisplayModeSubMode == GameEngine.GameDisplaySubModes.SUBMODE_PREVIEW)
            {
                GameEngine.Instance.GameDisplayMode = GameEngine.GameDisplays.DISPLAY_CASTLE;
            }

            // The modified flag and update marker are reset right after the send is issued, before
            // the server answers. onServerResponse only reports the outcome to the player.
            if (panel.presetsMenu.uploadNeeded())
            {
                PresetManager.Instance.SendMobilePresetsToServer(onServerResponse);
                panel.presetsMenu.ListModified = false;
                panel.presetsMenu.setAsUpdated();
            }
        }

        private void onServerResponse(bool success)
        {
            if (success) InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Preset_Success", "Changes to presets successfully stored"));
            else InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Preset_Failure", "Unable to store changes to presets"));
        }
    }

    /// <summary>
    /// Claims the starter pack from the account service on entry and, on success, queues the reward
    /// animations as a chain of states.
    /// </summary>
    class ScreenState_FTUEClaimStarterPack : ScreenState
    {
        public ScreenState_FTUEClaimStarterPack()
        {
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            claimStarterPack();
            ignoreDXInput = true;
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            ignoreDXInput = false;
        }

        private void claimStarterPack()
        {
            GuestAccount.Instance.ClaimStarterPack( onStarterPackClaimed );
        }

        private void onStarterPackClaimed( IStarterPackResponse response )
        {
            // A SuccessCode of 1 is handled as success. Any other value shows the code and
            // message, then goes straight to the advisors step.
            if( response.SuccessCode == 1 )
            {
                ScreenState nextScreenState = new ScreenState_FTUEOpenAdvisors();

                // create a chain of animated reward tiles in the following order: tokens first, then cards, then cardpoints, then crowns
                foreach( KeyValuePair<int, PremiumToken> pair in response.PremiumTokens )
                {
                    // Each token state wraps the one built before it, so the last token enumerated
                    // plays first among the tokens. With tokens A then B, the chain becomes B, A,
                    // advisors.
                    ScreenState_GotTokenItem tempGotItemState = new ScreenState_GotTokenItem( nextScreenState, pair.Value ) as ScreenState_GotTokenItem;
                    nextScreenState = tempGotItemState.Clone() as ScreenState_GotTokenItem;
                }

                // Pack counts are summed into one reward, so packs of 2 and 3 give a single reward
                // of 5 card packs.
                int totalPackCount = 0;
                foreach( UserCardPack pack in response.UserCardPacks )
                {
                    totalPackCount += pack.Count;
                }

                // The chain is built back to front. This state shows the CARD_PACKS total and runs
                // after the card points and before the tokens.
                ScreenState gotCrownReward = new ScreenState_GotResourceReward( nextScreenState, GameResource.CARD_PACKS, totalPackCount );

                ScreenState gotCardPointsReward = new ScreenState_GotResourceReward( gotCrownReward, GameResource.CARDPOINTS, (double)response.CardPoints );

                ScreenState gotPackReward = new ScreenState_GotResourceReward( gotCardPointsReward, GameResource.CROWNS, (double)response.Crowns );

                // Entered first, the chain plays the quest reward for ID 10007, then crowns, card
                // points, card packs, the token rewards, and finally the advisors step.
                ScreenState goToQuestReward = new ScreenStates.General.ScreenState_GetQuestReward( gotPackReward, 10007 );

                InterfaceMgr.Instance.GetTouchInterface().ChangeState( goToQuestReward );

                // Logged only on the success path.
                KingdomsAnalytics.behaviour.logMajorEvent( "TUTORIAL_STANDARD_COMPLETE" );
            }
            else
            {
                InterfaceMgr.Instance.showAlert( SK.Text("GENERIC_Error", "Error") + " (" + response.SuccessCode + "): " + response.Message );
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_FTUEOpenAdvisors() );
            }
        }
    }

    /// <summary>
    /// Shows the tutorial guide announcing the starter pack, passing the claim state as the state
    /// that follows the message.
    /// </summary>
    class ScreenState_FTUEStarterPackAvailable : ScreenState
    {
        public ScreenState_FTUEStarterPackAvailable()
        {
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            makeSureWorldIsShowing();
            panel.showTutorialGuy( SK.Text( "Touch_FTUEStarterPack", "To help get your kingdom off to a solid start, you have been awarded a few valuable items!" ), new ScreenState_FTUEClaimStarterPack() );
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            panel.hideTutorialGuy();
        }
    }

    /// <summary>
    /// Tutorial battle result screen. Of its constructor arguments, only the victory flag and
    /// village ID are kept, and the message shown is the fixed victory text.
    /// </summary>
    class ScreenState_FTUEBattleResults : ScreenState
    {
        bool m_attackerVictory = false;
        int m_villageID;

        public ScreenState_FTUEBattleResults()
        {
        }

        public ScreenState_FTUEBattleResults( bool attackerVictory, BattleTroopNumbers startingTroops,
                    BattleTroopNumbers endingTroops, int villageID, GetReport_ReturnType reportReturnData )
        {
            m_attackerVictory = attackerVictory;
            m_villageID = villageID;
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            Kingdoms.Sound.playBattleEndVictoryMusic();
            panel.showTutorialGuy( SK.Text( "Touch_FTUEBattleWon", "Congratulations! The castle held firm. Let's look at the detailed battle report." ), new ScreenState_FTUEViewResult() );
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            // Clears the battle sprites from the renderer when leaving.
            DXGraphics.UnitySpriteRenderer.Instance.ClearSprites();
            panel.hideTutorialGuy();
        }
    }

    /// <summary>
    /// Shows a loading overlay while a battle replay is fetched, and reuses replay data when
    /// InterfaceMgr already holds it for this report.
    /// </summary>
    class ScreenState_LoadBattle : ScreenState
    {
        TouchSmallButton toggleWallsButton;
        TouchSmallButton changespeedbtn = null;
        TouchSmallButton pausebtn = null;
        long m_reportID;
        GetReport_ReturnType reportData = null;
        /// <summary>
        /// Starts at MinValue so the first entry always passes the two-second check.
        /// </summary>
        DateTime lastViewTime = DateTime.MinValue;

        public ScreenState_LoadBattle( GetReport_ReturnType report )
        {
            reportData = report;
            m_reportID = reportData.reportID;
        }

        private void viewBattle( ViewBattle_ReturnType battleData )
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_WatchBattle(reportData, battleData) );
        }

        /// <summary>
        /// On success, the report is marked read and its data is cached under the report ID, so a
        /// later entry skips the server request. On failure, only the report's snapshot flag is
        /// cleared and no state change is made here.
        /// </summary>
        private void viewBattleCallback( ViewBattle_ReturnType battleData )
        {
            if( battleData.Success )
            {
                InterfaceMgr.Instance.setReportAlreadyRead( m_reportID );
                InterfaceMgr.Instance.setReportData( battleData, m_reportID );
                viewBattle( battleData );
            }
            else
            {
                reportData.snapshotAvailable = false;
            }
        }

        public override void EnterState( TouchInterfacePanel panel )
        {
            //create a message to say that things are being loaded.
            panel.selectedVillageOverlay.ResetName( SK.Text( "TOUCH_X_LoadingBattle", "Loading battle" ), SK.Text( "TOUCH_X_PleaseWait", "Please wait" ) );
            panel.selectedVillageOverlay.Visible = true;
            panel.popupBgd.Visible = true;

            ViewBattle_ReturnType battleData = (ViewBattle_ReturnType)InterfaceMgr.Instance.getReportData(m_reportID);
            if( battleData == null )
            {
                // The callback is registered before the request so that the response is routed to
                // this state.
                RemoteServices.Instance.set_ViewBattle_UserCallBack( new RemoteServices.ViewBattle_UserCallBack( viewBattleCallback ) );
                RemoteServices.Instance.ViewBattle( m_reportID );
            }
            else
            {
                DateTime now = DateTime.Now;
                // A repeat entry within two seconds of the last view is ignored, which keeps one
                // state instance from opening the replay twice in quick succession.
                if( (now - lastViewTime).TotalSeconds > 2 )
                {
                    lastViewTime = now;
                    viewBattle( battleData );
                }
            }
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            panel.selectedVillageOverlay.Visible = false;
            panel.popupBgd.Visible = false;
        }
    }
}

namespace KingdomsUnity.Interface.Screens.ScreenStates.Castle
{
    /// <summary>
    /// Requests a castle snapshot for a village and shows a transition until the reply moves to the
    /// target-castle view, or back to the world view on failure.
    /// </summary>
    public class ScreenState_LoadCastleReport : ScreenState
    {
        int m_villageID;

        public ScreenState_LoadCastleReport( int villageID )
        {
            m_villageID = villageID;
        }
      
        public override void EnterState( TouchInterfacePanel panel )
        {
            // The callback is set before the request, as with the other RemoteServices calls.
            RemoteServices.Instance.set_ViewCastle_UserCallBack( new RemoteServices.ViewCastle_UserCallBack( viewCastleCallback ) );
            RemoteServices.Instance.ViewCastle_Village( m_villageID );

            InterfaceMgr.Instance.getTouchOverlay().showTransition();
        }

        public override void ExitState( TouchInterfacePanel panel )
        {
            InterfaceMgr.Instance.getTouchOverlay().hideTransition();
        }

        public void viewCastleCallback( ViewCastle_ReturnType returnData )
        {
            if( returnData.Success )
            {
                // The castle view is initialised from the snapshot before the state change, so
                // ViewTargetCastle opens on loaded data.
                GameEngine.Instance.InitCastleView( returnData.castleMapSnapshot, returnData.castleTroopsSnapshot, returnData.keepLevel, 0, returnData.defencesLevel, returnData.villageID, returnData.landType );
                InterfaceMgr.Instance.castleBattleTimes( returnData.lastCastleTime, returnData.lastTroopTime );
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_ViewTargetCastle( returnData.villageID, true ) );
            }
            else
            {
                InterfaceMgr.Instance.showAlert( SK.Text( "TOUCH_X_ErrorCantLoadCastleReport", "Error: Couldn't load castle report" ) );
                InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_WorldNormal() );
            }
        }
    }
}
