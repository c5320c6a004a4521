/*
 * Touch-screen states for sending troops, holding a banquet menu and opening the castle build
 * menu. ScreenState_Reinforce picks one of three modes in its constructor: plain reinforcement,
 * sending to a capital, or managing a vassal's troops. Plain reinforcement builds its slider popup
 * as soon as the state is entered. The capital and vassal modes first ask the server for barracks
 * space or vassal army data, and build the popup only when that reply arrives. Moving a slider
 * refreshes the count labels, and in vassal mode it also enforces the send limit. The Send button
 * makes one of three remote calls, and each reply callback closes the menu and updates the local
 * village and army data. The banquet and castle-build states show a docked menu on entry and hide
 * it on exit; the build menu hands off to the placement states.
 */
using System;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
		class ScreenState_Reinforce: ScreenState
		{
				/// <summary>
				/// Popup returned by the touch overlay in showPopup; it holds the whole layout and
				/// the Send button.
				/// </summary>
				TouchPopup popup;

				/// <summary>
				/// Icon buttons whose label onHandleDragged sets to "selected/available" for one
				/// troop type, for example "12/40".
				/// </summary>
				TouchArtButton peasantsCount;
				TouchArtButton archersCount;
				TouchArtButton pikemenCount;
				TouchArtButton swordsmenCount;
				TouchArtButton catapultsCount;
				/// <summary>
				/// One slider per troop type, assigned through ref parameters in
				/// createSendTroopsRow. The catapult slider stays null in plain reinforcement mode,
				/// so code that may run in that mode checks it for null. The vassal branch of
				/// onHandleDragged reads it unchecked, which works because vassal mode always
				/// creates it.
				/// </summary>
				CSDTrackBar peasantsBar;
				CSDTrackBar archersBar;
				CSDTrackBar pikemenBar;
				CSDTrackBar swordsmenBar;
				CSDTrackBar catapultsBar;
				/// <summary>
				/// Send button added to the popup; sendTroops disables it, and in vassal mode
				/// onHandleDragged toggles it.
				/// </summary>
				CSDButton confirmButton;
				/// <summary>
				/// Only created in capital or vassal mode; onHandleDragged touches it only in
				/// vassal mode.
				/// </summary>
				CSDLabel warningLabel;	

				/// <summary>
				/// Base popup width is seven minimum button widths; vassal mode widens it by
				/// stationed_containerWidth to make room for the stationed-troops column on the
				/// left.
				/// </summary>
				int popup_width = InterfaceMgr.minButtonSize.Width * 7;
				int stationed_containerWidth = InterfaceMgr.minButtonSize.Width * 4;
				/// <summary>
				/// Both flags are set once in the constructor. Because every branch tests toCapital
				/// first, capital mode wins if both are true.
				/// </summary>
				bool toVassal = false;
				bool toCapital = false;
				private int m_targetVillageID;
				private int m_sourceVillageID;
				/// <summary>
				/// Vassal-only totals filled by getVassalArmyInfoCallback before the popup is
				/// built; each one adds stationed, attacking and en-route troops of that type.
				/// </summary>
				private int m_stationedPeasants = 0;
				private int m_stationedArchers = 0;
				private int m_stationedPikemen = 0;
				private int m_stationedSwordsmen = 0;
				private int m_stationedCatapults = 0;
				private int m_totalStationedTroops = 0;
				private int m_maxStationedTroops = 0;
				/// <summary>
				/// Vassal send limit, the research maximum minus the server's troop total: a
				/// maximum of 500 with 320 present gives 180.
				/// </summary>
				private int m_maxCanSend = 0;
				/// <summary>
				/// Capital barracks space from the server, clamped at zero in its callback and
				/// shown in the warning label.
				/// </summary>
				private int m_barrackSpace = 0;
				
				/// <summary>
				/// Each callback is registered before its request is sent, so the reply is routed
				/// to this instance. In capital or vassal mode nothing is shown until that reply
				/// arrives. If the reply reports failure, or names a different vassal village, the
				/// popup never appears.
				/// </summary>
				public ScreenState_Reinforce (int sourceVillageID, int targetVillageID)
				{
						m_targetVillageID = targetVillageID;
						m_sourceVillageID = sourceVillageID;
						toCapital = GameEngine.Instance.World.isCapital (m_targetVillageID);
						toVassal = GameEngine.Instance.World.isVassal (m_sourceVillageID, m_targetVillageID);
						if (toCapital) {
								RemoteServices.Instance.set_GetCapitalBarracksSpace_UserCallBack (new RemoteServices.GetCapitalBarracksSpace_UserCallBack (getCapitalBarracksSpaceCallBack));
								RemoteServices.Instance.GetCapitalBarracksSpace (m_sourceVillageID, m_targetVillageID);
						} else if (toVassal) {
								RemoteServices.Instance.set_GetVassalArmyInfo_UserCallBack (new RemoteServices.GetVassalArmyInfo_UserCallBack (getVassalArmyInfoCallback));
								RemoteServices.Instance.GetVassalArmyInfo (m_targetVillageID, 0, -1);
						}
				}
		
				/// <summary>
				/// Keyboard or mouse input is ignored while this state is active. Only plain
				/// reinforcement builds the popup here; the other modes build it in their server
				/// callbacks. Calling onHandleDragged right away sets every count label to its
				/// starting "0/N" text.
				/// </summary>
				public override void EnterState (TouchInterfacePanel panel)
				{
						panel.popupBgd.Visible = true;					
						ignoreDXInput = true;
						if (!toVassal && !toCapital) {
								showPopup ();
								onHandleDragged ();
						}
				}
		
				/// <summary>
				/// Hides the popup and background and restores input handling, undoing EnterState
				/// in whichever mode was used.
				/// </summary>
				public override void ExitState (TouchInterfacePanel panel)
				{
						InterfaceMgr.Instance.getTouchOverlay ().HidePopup ();
						panel.popupBgd.Visible = false;
						ignoreDXInput = false;
				}

				/// <summary>
				/// Builds the layout top-down: title, a rounded panel of slider rows, then (capital
				/// or vassal only) a warning panel. Vassal mode also adds a stationed-troops
				/// column. Row panels start at border height and grow as each row is appended, so
				/// their final height is only known after the rows are added.
				/// </summary>
				private void showPopup()
				{
						int time_till_next_free_time = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
						double totalFreeCardTime = GameEngine.Instance.World.FreeCardInfo.durationHours () * 3600;
						var village = GameEngine.Instance.Village;
						CSDControl layout = new CSDControl ();
						layout.Width = popup_width;

						CSDLabel titleLabel = CSDLabel.ButtonText ();
						titleLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
						// The title follows the same capital, then vassal, then plain order used
						// everywhere else in this class.
						if (toCapital) {
								titleLabel.Text = SK.Text ("CapitalSendTroops_Send_Troops_To_Capital", "Send Troops to Capital");
						} else if (toVassal) {
								titleLabel.Text = SK.Text ("Vassal_Manage_Vassal_Troops", "Manage Vassal Troops");
						} else {
								titleLabel.Text = SK.Text ("GENERIC_Reinforcements", "Reinforcements");
						}
						titleLabel.Size = new System.Drawing.Size (layout.Width, titleLabel.TextSize.Height);
						layout.addControl (titleLabel);

						CSDExtendingPanel regionLayout = new CSDExtendingPanel ();
						regionLayout.CreateRounded ();
						regionLayout.SetColor (AssetLoading.AssetLoader.styleManager.ButtonNormalColor ());
						regionLayout.Size = new System.Drawing.Size (layout.Width, InterfaceMgr.border);
						regionLayout.Position = new System.Drawing.Point (0, titleLabel.Rectangle.Bottom + InterfaceMgr.padding);

						// Slider maximums come from the troops in the currently loaded village, so
						// a player cannot select more troops than are in that village.
						createSendTroopsRow (regionLayout, GFXLibrary.Btn_Peasant, ref peasantsCount, ref peasantsBar, village.m_numPeasants);
						createSendTroopsRow (regionLayout, GFXLibrary.Btn_Archer, ref archersCount, ref archersBar, village.m_numArchers);
						createSendTroopsRow (regionLayout, GFXLibrary.Btn_Pikeman, ref pikemenCount, ref pikemenBar, village.m_numPikemen);
						createSendTroopsRow (regionLayout, GFXLibrary.Btn_Swordsman, ref swordsmenCount, ref swordsmenBar, village.m_numSwordsmen);
		
						//if the target village is a capital or a vassal create the catapult slider
						if (toCapital || toVassal) {
								createSendTroopsRow (regionLayout, GFXLibrary.Btn_Catapult, ref catapultsCount, ref catapultsBar, village.m_numCatapults);
						}
		
						regionLayout.Size = new System.Drawing.Size (regionLayout.Width, regionLayout.Height);
						layout.Height = titleLabel.Height + regionLayout.Height + InterfaceMgr.padding;
						layout.addControl (regionLayout);

						// The warning panel sits one border below the slider panel and matches its
						// width.
						if (toCapital || toVassal) {
								CSDExtendingPanel warningRegionLayout = new CSDExtendingPanel ();
								warningRegionLayout.CreateRounded ();
								warningRegionLayout.SetColor (AssetLoading.AssetLoader.styleManager.ButtonNormalColor ());
								warningRegionLayout.Size = new System.Drawing.Size (regionLayout.Width, (int)(InterfaceMgr.minButtonSize.Height * 1.25));
								warningRegionLayout.Position = new System.Drawing.Point (0, regionLayout.Rectangle.Bottom + InterfaceMgr.border);
								layout.addControl (warningRegionLayout);

								warningLabel = CSDLabel.LabelText ();
								warningLabel.SetColor (AssetLoading.AssetLoader.styleManager.LightTextColor ());
								warningLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
								if (toCapital) {
										// Capital text shows the clamped barracks space from
										// getCapitalBarracksSpaceCallBack and warns that troops
										// beyond it are lost.
										warningLabel.Text = SK.Text ("CapitalSendTroops_Current_Barracks_Space", "Current Barracks Space") + ": " + m_barrackSpace + Environment.NewLine;
										warningLabel.Text += SK.Text ("CapitalSendTroops_Warning", "Warning: Once the barracks is full any other troops sent will be lost");
								} else {
										warningLabel.SetFontStyle (FontStyle.Regular);
										// Starts with the full send limit; onHandleDragged
										// rewrites this text with the limit minus the current
										// selection.
										warningLabel.Text = SK.Text ("Vassal_AvailableToSend", "Troops Available to Send") + ": " + m_maxCanSend;
								}
								warningLabel.Size = new System.Drawing.Size (warningRegionLayout.Width - InterfaceMgr.padding * 2, warningRegionLayout.Height - InterfaceMgr.padding * 2);
								warningLabel.Position = new System.Drawing.Point (InterfaceMgr.padding, InterfaceMgr.padding);
								warningRegionLayout.addControl (warningLabel);
								layout.Height = titleLabel.Height + regionLayout.Height + warningRegionLayout.Height + InterfaceMgr.padding;
			
								// Vassal mode shifts the title, slider panel and warning panel
								// right by stationed_containerWidth, so the new read-only column
								// fits at x = 0.
								if (toVassal) {
										layout.Width += stationed_containerWidth;
										titleLabel.Position = new Point (stationed_containerWidth, 0);					
										regionLayout.Position = new Point (stationed_containerWidth, titleLabel.Rectangle.Bottom + InterfaceMgr.padding);
										warningRegionLayout.Position = new Point (stationed_containerWidth, regionLayout.Rectangle.Bottom + InterfaceMgr.border);
				
										CSDLabel stationedTroopsLabel = CSDLabel.ButtonText ();
										stationedTroopsLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
										stationedTroopsLabel.Text = SK.Text ("Vassal_StationedTroops", "Stationed Troops");
										layout.addControl (stationedTroopsLabel);
				
										CSDExtendingPanel stationedTroopsContainer = new CSDExtendingPanel ();
										stationedTroopsContainer.CreateRounded ();
										stationedTroopsContainer.SetColor (AssetLoading.AssetLoader.styleManager.ButtonNormalColor ());
										// The column is one padding narrower than its reserved
										// width, which leaves a gap before the shifted slider
										// panel.
										stationedTroopsContainer.Size = new System.Drawing.Size (stationed_containerWidth - InterfaceMgr.padding, InterfaceMgr.border);
										stationedTroopsContainer.Position = new System.Drawing.Point (0, stationedTroopsLabel.Rectangle.Bottom + InterfaceMgr.padding);

										// Read-only rows from the vassal totals gathered in
										// getVassalArmyInfoCallback; all five troop types are
										// always listed here.
										createStationedTroopsRow (stationedTroopsContainer, GFXLibrary.Btn_Peasant, SK.Text ("GENERIC_Peasants", "Peasants"), m_stationedPeasants);
										createStationedTroopsRow (stationedTroopsContainer, GFXLibrary.Btn_Archer, SK.Text ("GENERIC_Archers", "Archers"), m_stationedArchers);
										createStationedTroopsRow (stationedTroopsContainer, GFXLibrary.Btn_Pikeman, SK.Text ("GENERIC_Pikemen", "Pikemen"), m_stationedPikemen);
										createStationedTroopsRow (stationedTroopsContainer, GFXLibrary.Btn_Swordsman, SK.Text ("GENERIC_Swordsmen", "Swordsmen"), m_stationedSwordsmen);
										createStationedTroopsRow (stationedTroopsContainer, GFXLibrary.Btn_Catapult, SK.Text ("GENERIC_Catapults", "Catapults"), m_stationedCatapults);
				
										stationedTroopsContainer.Size = new System.Drawing.Size (stationedTroopsContainer.Width, stationedTroopsContainer.Height);
										layout.addControl (stationedTroopsContainer);
				
										CSDExtendingPanel totalTroopsContainer = new CSDExtendingPanel ();
										totalTroopsContainer.CreateRounded ();
										totalTroopsContainer.SetColor (AssetLoading.AssetLoader.styleManager.ButtonNormalColor ());
										// Holds two labels, the server's troop total pinned
										// top-left and the research maximum pinned bottom-left.
										totalTroopsContainer.Size = new System.Drawing.Size (stationedTroopsContainer.Width, (int)(InterfaceMgr.minButtonSize.Height * 1.25));
										totalTroopsContainer.Position = new System.Drawing.Point (0, stationedTroopsContainer.Rectangle.Bottom + InterfaceMgr.border);
										layout.addControl (totalTroopsContainer);
				
										CSDLabel totalTroopsLabel = CSDLabel.LabelText ();
										totalTroopsLabel.SetColor (AssetLoading.AssetLoader.styleManager.LightTextColor ());
										totalTroopsLabel.SetFontStyle (FontStyle.Regular);
										totalTroopsLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
										totalTroopsLabel.Text = SK.Text ("Formations_Troop_Count", "Total Troops") + ": " + m_totalStationedTroops;
										totalTroopsLabel.Size = new System.Drawing.Size (totalTroopsContainer.Width - InterfaceMgr.padding * 2, totalTroopsLabel.TextSize.Height);
										totalTroopsLabel.Position = new System.Drawing.Point (InterfaceMgr.padding, InterfaceMgr.padding);
										totalTroopsContainer.addControl (totalTroopsLabel);

										CSDLabel maxTroopsLabel = CSDLabel.LabelText ();
										maxTroopsLabel.SetColor (AssetLoading.AssetLoader.styleManager.LightTextColor ());
										maxTroopsLabel.SetFontStyle (FontStyle.Regular);
										maxTroopsLabel.Alignment = CSD_Text_Alignment.BOTTOM_LEFT;
										maxTroopsLabel.Text = SK.Text ("GENERIC_Max_Troops", "Max Troops") + ": " + m_maxStationedTroops;
										maxTroopsLabel.Size = new System.Drawing.Size (totalTroopsContainer.Width - InterfaceMgr.padding * 2, maxTroopsLabel.TextSize.Height);
										maxTroopsLabel.Position = new System.Drawing.Point (InterfaceMgr.padding, totalTroopsContainer.Height - maxTroopsLabel.Height - InterfaceMgr.padding);
										totalTroopsContainer.addControl (maxTroopsLabel);
				
										// The layout height is recomputed from the left column's
										// label and panels.
										layout.Height = stationedTroopsLabel.Height + stationedTroopsContainer.Height + totalTroopsContainer.Height + InterfaceMgr.padding;
								}
						}

						// The close button is hidden, so the popup offers only the Send button
						// added below.
						popup = InterfaceMgr.Instance.getTouchOverlay ().GetPopup (layout, true);
						popup.hideCloseButton ();
						confirmButton = popup.AddButton (new CSDControl.CSD_ClickDelegate (sendTroops), SK.Text ("MarketTradeScreen_Send", "Send"));
				}

				/// <summary>
				/// Adds one icon-and-slider row at the panel's current height and then grows the
				/// panel, so rows stack in call order. The ref parameters store the new controls in
				/// the caller's fields. The slider fills the width left after the icon and three
				/// paddings: with width 700, icon 60 and padding 10, it is 610 wide.
				/// </summary>
				private void createSendTroopsRow (CSDControl layout, BaseImage image, ref TouchArtButton count, ref CSDTrackBar slider, int max)
				{
						count = new TouchArtButton ();
						count.ImageNorm = image;
						count.Position = new System.Drawing.Point (InterfaceMgr.padding, layout.Height);
						count.Size = new System.Drawing.Size ((int)(InterfaceMgr.minButtonSize.Height / 1.3), (int)(InterfaceMgr.minButtonSize.Width / 1.3));
						layout.addControl (count);

						slider = new CSDTrackBar ();
						slider.Create (layout.Width - count.Width - InterfaceMgr.padding * 3, (int)(InterfaceMgr.minButtonSize.Height / 1.3));
						slider.SetTabColor (AssetLoading.AssetLoader.styleManager.LightTextColor ());
						slider.SetTrackColor (AssetLoading.AssetLoader.styleManager.DarkTextColor ());
						// The slider starts at zero and its maximum is the troops available, so
						// every step selects one unit.
						slider.Value = 0;
						slider.Min = 0;
						slider.StepValue = 1;
						slider.Max = max;
						// Every slider change runs onHandleDragged, which keeps the labels and the
						// vassal limit in sync.
						slider.setValueChangeDelegate (new CSDControl.CSD_ValueChangedDelegate (this.onHandleDragged));
						slider.Position = new System.Drawing.Point (count.Rectangle.Right + InterfaceMgr.padding, layout.Height);
						// With no troops of this type, the tab gets a light tint of the track
						// colour so the slider looks inactive; its range is 0 to 0.
						if (max == 0) {
								slider.SetTabColor (ColorTransforms.LightTint (AssetLoading.AssetLoader.styleManager.DarkTextColor ()));
						}
						layout.Height += slider.Height + InterfaceMgr.border;
						layout.addControl (slider);
				}

				/// <summary>
				/// Display-only row of an icon and a "name: count" label; it has no slider. The
				/// panel grows by one icon height plus a border per row.
				/// </summary>
				private void createStationedTroopsRow (CSDControl layout, BaseImage image, string labelText, int troopsNum)
				{
						TouchArtButton insignia = new TouchArtButton ();
						insignia.ImageNorm = image;
						insignia.Position = new System.Drawing.Point (InterfaceMgr.padding, layout.Height);
						// The icon shrinks from its own default size by a factor of 1.3.
						insignia.Size = new System.Drawing.Size ((int)(insignia.Width / 1.3), (int)(insignia.Height / 1.3));
						layout.addControl (insignia);

						CSDLabel troopsLabel = CSDLabel.LabelText ();
						troopsLabel.SetColor (AssetLoading.AssetLoader.styleManager.LightTextColor ());
						troopsLabel.Text = labelText + ": " + troopsNum;
						// Centres the label vertically on the icon: icon top plus half the icon
						// height minus half the label height.
						troopsLabel.Position = new System.Drawing.Point (insignia.Rectangle.Right + InterfaceMgr.padding, insignia.Rectangle.Top + insignia.Height / 2 - troopsLabel.Height / 2);
						layout.addControl (troopsLabel);
						layout.Height += insignia.Height + InterfaceMgr.border;
				}

				/// <summary>
				/// Runs on every slider change and once after each popup build. Capital mode gets
				/// no limit check here.
				/// </summary>
				private void onHandleDragged ()
				{
						var nfi = GameEngine.NFI;
						var village = GameEngine.Instance.Village;

						if (toVassal) {
								// Vassal mode sums all five sliders and compares the sum with
								// m_maxCanSend. Over the limit, Send is disabled and the text
								// turns the cancel colour. With a limit of 180 and 200 selected,
								// the label reads -20 and Send is disabled.
								int numOfTroopsSelected = peasantsBar.Value + archersBar.Value + pikemenBar.Value + swordsmenBar.Value + catapultsBar.Value;

								if (numOfTroopsSelected > m_maxCanSend) {
										confirmButton.Enabled = false;
										warningLabel.SetColor (AssetLoading.AssetLoader.styleManager.ButtonCancelColor ());
								} else {
										confirmButton.Enabled = true;
										warningLabel.SetColor (AssetLoading.AssetLoader.styleManager.LightTextColor ());
								}				
								warningLabel.Text = SK.Text ("Vassal_AvailableToSend", "Troops Available to Send") + ": " + (m_maxCanSend - numOfTroopsSelected);
						}
						// Labels show the slider value against the village's current count, for
						// example "12/40".
						peasantsCount.addLabel (peasantsBar.Value + "/" + village.m_numPeasants);
						archersCount.addLabel (archersBar.Value + "/" + village.m_numArchers);
						pikemenCount.addLabel (pikemenBar.Value + "/" + village.m_numPikemen);
						swordsmenCount.addLabel (swordsmenBar.Value + "/" + village.m_numSwordsmen);
						if (catapultsBar != null) {
								catapultsCount.addLabel (catapultsBar.Value + "/" + village.m_numCatapults);
						}
				}

				/// <summary>
				/// Adds up all sliders and sends nothing when the total is zero, leaving the button
				/// enabled. Otherwise it disables Send so the request cannot be sent twice while
				/// waiting for the reply. A missing catapult slider is sent as zero catapults.
				/// </summary>
				private void sendTroops ()
				{
						int total_troops = peasantsBar.Value + archersBar.Value + pikemenBar.Value + swordsmenBar.Value;
						if (catapultsBar != null) {
								total_troops += catapultsBar.Value;
						}
						if (total_troops > 0) {
								confirmButton.Enabled = false;
								if (toCapital) {
										RemoteServices.Instance.set_SendTroopsToCapital_UserCallBack (new RemoteServices.SendTroopsToCapital_UserCallBack (sendTroopsToCapitalCallback));
										RemoteServices.Instance.SendTroopsToCapital (m_sourceVillageID, m_targetVillageID, peasantsBar.Value, archersBar.Value, pikemenBar.Value, swordsmenBar.Value, catapultsBar == null ? 0 : catapultsBar.Value);
								} else if (toVassal) {
										RemoteServices.Instance.set_SendTroopsToVassal_UserCallBack (new RemoteServices.SendTroopsToVassal_UserCallBack (sendTroopsToVassalCallback));
										RemoteServices.Instance.SendTroopsToVassal (m_sourceVillageID, m_targetVillageID, peasantsBar.Value, archersBar.Value, pikemenBar.Value, swordsmenBar.Value, catapultsBar == null ? 0 : catapultsBar.Value);
								} else {
										RemoteServices.Instance.set_SendReinforcements_UserCallBack (new RemoteServices.SendReinforcements_UserCallBack (sendReinforcementsCallback));
										RemoteServices.Instance.SendReinforcements (m_sourceVillageID, m_targetVillageID, peasantsBar.Value, archersBar.Value, pikemenBar.Value, swordsmenBar.Value, catapultsBar == null ? 0 : catapultsBar.Value);
								}
						} 
				}

				/// <summary>
				/// Every reply closes the menu first, whatever the result. On success the single
				/// returned army is wrapped in a one-element array for doGetArmyData. The sent
				/// counts are then taken off the source village by passing their negatives to
				/// addTroops, but only if that village is loaded.
				/// </summary>
				private void sendTroopsToCapitalCallback (SendTroopsToCapital_ReturnType returnData)
				{
						InterfaceMgr.Instance.GetTouchInterface ().TapOutOfMenu ();
						if (returnData.Success) {		
								CommonTypes.ArmyReturnData[] ardata = new CommonTypes.ArmyReturnData[1];
								ardata [0] = returnData.armyData;
								GameEngine.Instance.World.doGetArmyData (ardata, null, false);
								// Switches the main tab bar to tab 9 and then straight back to tab
								// 0.
								InterfaceMgr.Instance.getMainTabBar ().changeTab (9);
								InterfaceMgr.Instance.getMainTabBar ().changeTab (0);
								var movedVillage = GameEngine.Instance.getVillage (returnData.villageID);
								if (movedVillage != null) {
										movedVillage.addTroops (-returnData.numPeasants, -returnData.numArchers, -returnData.numPikemen, -returnData.numSwordsmen, -returnData.numCatapults);
								}
						} else {
								InterfaceMgr.Instance.showAlert (SK.Text ("TOUCH_X_ErrorSendTroopsCapitalFailed", "Error: send troops to capital failed"));
						}
				}
		
				/// <summary>
				/// Mirrors the capital callback, except that a success with no army data changes
				/// nothing locally, and the tab bar is left alone.
				/// </summary>
				private void sendTroopsToVassalCallback (SendTroopsToVassal_ReturnType returnData)
				{
						InterfaceMgr.Instance.GetTouchInterface ().TapOutOfMenu ();
						if (returnData.Success) {											
								if (returnData.armyData != null) {
										CommonTypes.ArmyReturnData[] ardata = new CommonTypes.ArmyReturnData[1];
										ardata [0] = returnData.armyData;
										GameEngine.Instance.World.doGetArmyData (ardata, null, false);
										var movedVillage = GameEngine.Instance.getVillage (returnData.villageID);
										if (movedVillage != null) {
												movedVillage.addTroops (-returnData.numPeasants, -returnData.numArchers, -returnData.numPikemen, -returnData.numSwordsmen, -returnData.numCatapults);
										}
								}
						} else {
								InterfaceMgr.Instance.showAlert (SK.Text ("TOUCH_X_ErrorSendVassalTroopsFailed", "Error: send vassal troops failed"));
						}
				}

				/// <summary>
				/// On success, resource and stat data are imported only when the returned village
				/// is the one currently shown. The reinforcement army is added to the world in
				/// every successful case.
				/// </summary>
				private void sendReinforcementsCallback (SendReinforcements_ReturnType returnData)
				{
						InterfaceMgr.Instance.GetTouchInterface ().TapOutOfMenu ();
						if (returnData.Success) {
								var village = GameEngine.Instance.Village;
								if (village != null && village.VillageID == returnData.villageID) {
										village.importResourcesAndStats (returnData.villageResourcesAndStats, returnData.currentTime);
								}
								GameEngine.Instance.World.addReinforcementArmy (returnData.armyData);
						} else {
								InterfaceMgr.Instance.showAlert (SK.Text ("TOUCH_X_ErrorReinforceFailed", "Error: reinforce failed"));
						}
				}

				/// <summary>
				/// Ignores failed replies and replies for a different vassal village, so a stale
				/// reply cannot fill in this popup. The maximum comes from a research table indexed
				/// by the player's command research level. The total uses the server's TotalTroops
				/// field, not the sum of the five per-type values. It then builds the popup,
				/// because EnterState skipped it in vassal mode.
				/// </summary>
				private void getVassalArmyInfoCallback (GetVassalArmyInfo_ReturnType returnData)
				{
						if (returnData != null && returnData.Success && m_targetVillageID == returnData.vassalVillageID) {
								m_stationedPeasants = returnData.numStationedTroops_Peasants + returnData.numAttackingTroops_Peasants + returnData.numEnrouteTroops_Peasants;
								m_stationedArchers = returnData.numStationedTroops_Archers + returnData.numAttackingTroops_Archers + returnData.numEnrouteTroops_Archers;
								m_stationedPikemen = returnData.numStationedTroops_Pikemen + returnData.numAttackingTroops_Pikemen + returnData.numEnrouteTroops_Pikemen;
								m_stationedSwordsmen = returnData.numStationedTroops_Swordsmen + returnData.numAttackingTroops_Swordsmen + returnData.numEnrouteTroops_Swordsmen;
								m_stationedCatapults = returnData.numStationedTroops_Catapults + returnData.numAttackingTroops_Catapults + returnData.numEnrouteTroops_Catapults;
								m_maxStationedTroops = ResearchData.commandResearchTroopLevels [(int)GameEngine.Instance.World.userResearchData.Research_Command];
								m_totalStationedTroops = returnData.TotalTroops;
								m_maxCanSend = m_maxStationedTroops - m_totalStationedTroops;

								showPopup ();
								onHandleDragged ();
						}
				}

				/// <summary>
				/// Negative space is shown as zero, so a reported -15 becomes 0. A failed reply
				/// leaves the state with no popup.
				/// </summary>
				private void getCapitalBarracksSpaceCallBack (GetCapitalBarracksSpace_ReturnType returnData)
				{
						if (returnData.Success) {
								m_barrackSpace = Math.Max (0, returnData.currentBarracksSpace);
								showPopup ();
								onHandleDragged ();
						}
				}
		}

		/// <summary>
		/// Docked banquet menu state; entering fills and docks the menu over the popup background.
		/// </summary>
		class ScreenState_Banquet: ScreenState
		{

				public ScreenState_Banquet ()
				{
				}
		
				public override void EnterState (TouchInterfacePanel panel)
				{
						// The menu is filled before it is docked, so it already has its content
						// when shown.
						panel.banquetMenu.populateMenu (true);
						enableDockedMenu (panel.banquetMenu, true);
						panel.popupBgd.Visible = true;
				}
		
				/// <summary>
				/// Hides the menu and background and closes any open popover.
				/// </summary>
				public override void ExitState (TouchInterfacePanel panel)
				{
						panel.banquetMenu.Hide ();
						panel.popupBgd.Visible = false;
						InterfaceMgr.Instance.closePopover ();
				}
		}
	
		/// <summary>
		/// Castle build menu state; its two handlers hand control to the placement states.
		/// </summary>
		class ScreenState_CastleBuildMenu : ScreenState
		{
				public ScreenState_CastleBuildMenu ()
				{
				}
		
				public override void EnterState (TouchInterfacePanel panel)
				{
						// One delegate handles picking a building entry and the other starts oil
						// pot placement.
						panel.castleBuildMenu.populateBuildMenu (new CSDControl.CSD_ClickDelegate (placeBuilding), new CSDControl.CSD_ClickDelegate (startPlacingOil));
						enableDockedMenu (panel.castleBuildMenu, true);
						panel.popupBgd.Visible = true;
				}
		
				public override void ExitState (TouchInterfacePanel panel)
				{
						panel.castleBuildMenu.Hide ();
						panel.popupBgd.Visible = false;
						InterfaceMgr.Instance.closePopover ();
				}
		
				/// <summary>
				/// The clicked control's Data value is used as the building category. Nothing
				/// happens if no control was clicked or no castle is loaded. Placement starts at
				/// the screen centre before the state changes to defence placement.
				/// </summary>
				private void placeBuilding ()
				{
						CSDControl clickableItem = CustomSelfDrawPanel.StaticClickedControl;
						if (null != clickableItem) {		
								int category = clickableItem.Data;
								if (GameEngine.Instance.Castle != null) {
										GameEngine.Instance.Castle.BeginPlacementScreenCenter (category);
										InterfaceMgr.Instance.GetTouchInterface ().ChangeState (new ScreenState_PlaceCastleDefence ());
								}
						}
				}
		
				/// <summary>
				/// Goes straight to the oil pot placement state with no castle check.
				/// </summary>
				private void startPlacingOil ()
				{
						InterfaceMgr.Instance.GetTouchInterface ().ChangeState (new ScreenState_PlaceOilPots ());
				}
		}
}
