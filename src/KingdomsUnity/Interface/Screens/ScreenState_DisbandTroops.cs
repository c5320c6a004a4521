/*
 * Shows a popup for disbanding some of the village's units of one type, chosen by the ID passed to
 * the constructor. showPopup reads how many of that type are available and uses that as the
 * slider's upper bound. It then builds a header, a count circle and a slider, plus +, - and
 * Disband buttons. The slider and the +/- buttons both update m_numDisbanding and the count text.
 * confirmDisband sends that number to the village and closes the menu once the village reports it
 * has reloaded.
 */
using System;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_DisbandTroops : ScreenState
	{
		/// <summary>
		/// ID from the constructor; it selects both the label and whether disbandTroops or
		/// disbandPeople is called.
		/// </summary>
		int m_troopType;
		int m_numDisbanding;
		/// <summary>
		/// False for monks, merchants and scouts, which go through disbandPeople; true for the
		/// other listed IDs.
		/// </summary>
		bool m_isTroops;
		/// <summary>
		/// Upper bound for the slider and for clickMore, read from the village when the popup is
		/// built.
		/// </summary>
		int maxTroops;
		
		CSDTrackBar trackBar;
		CircleTextOverlay count;
		
		public ScreenState_DisbandTroops(int troopID)
		{
            m_troopType = troopID;
		}

        public override void EnterState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.OpenPackMultiple = 1;

            showPopup();
			
            panel.popupBgd.Visible = true;		
			ignoreDXInput = true;
        }

        private void showPopup()
        {
			VillageMap village = GameEngine.Instance.Village;			
			string message = string.Empty;
			
			m_isTroops = true;
			
			// For monks, merchants and scouts the count includes only those at home. An ID not
			// listed leaves message empty and maxTroops unchanged.
			switch(m_troopType)
			{
				case 1: 					
					message = SK.Text("GENERIC_Monks", "Monks");
					maxTroops = village.calcTotalMonksAtHome();
					m_isTroops = false;
					break;
					
				case 2: 					
					message = SK.Text("GENERIC_Merchants", "Merchants");
					maxTroops = village.calcTotalTradersAtHome();
					m_isTroops = false;
					break;
					
                case 4: 					
					message = SK.Text("GENERIC_Scouts", "Scouts");
					maxTroops = village.calcTotalScoutsAtHome();
					m_isTroops = false;
					break;					
					
				case 70: 					
					message = SK.Text("GENERIC_Peasants", "Peasants");
					maxTroops = village.m_numPeasants;
					break;
					
				case 72: 					
					message = SK.Text("GENERIC_Archers", "Archers");
					maxTroops = village.m_numArchers;
					break;
					
				case 73: 					
					message = SK.Text("GENERIC_Pikemen", "Pikemen");
					maxTroops = village.m_numPikemen;
					break;
					
				case 71: 					
					message = SK.Text("GENERIC_Swordsmen", "Swordsmen");
					maxTroops = village.m_numSwordsmen;
					break;
					
				case 74: 			
					message = SK.Text("GENERIC_Catapults", "Catapults");
					maxTroops = village.m_numCatapults;
					break;

                case 100:
                    message = SK.Text("GENERIC_Captains", "Captains");
                    maxTroops = village.m_numCaptains;
                    break;
            }
			
			// Construct popup			
			CSDControl holder = new CSDControl();
			
			// Header
			CSDLabel header = CSDLabel.ButtonText();
			header.Alignment = CSD_Text_Alignment.TOP_LEFT;
			header.Width = InterfaceMgr.minButtonSize.Width * 6;
			header.Text = SK.Text("GENERIC_Disband", "Disband") + " "+message;
			header.Height = header.TextSize.Height;	// enough to fit one line of text and no more
			
			holder.addControl(header);
			
			count = new CircleTextOverlay();
			// Starts at whatever m_numDisbanding holds, which is 0 on a new instance.
			count.Text = m_numDisbanding.ToString();			
			count.Position = new Point(header.Width/2 - count.Width/2, header.Rectangle.Bottom+InterfaceMgr.padding);
			
			holder.addControl(count);
			
			trackBar = new CSDTrackBar();	
            trackBar.Create(InterfaceMgr.minButtonSize.Width * 5, InterfaceMgr.minButtonSize.Height);
			holder.addControl(trackBar);
			
			holder.Size = new Size(header.Width, trackBar.Rectangle.Bottom);
			
			// The slider runs from 0 to maxTroops in steps of 1 and reports each change to
			// dragHandle.
			trackBar.Max = maxTroops;
			trackBar.Min = 0;
			trackBar.StepValue = 1;
			trackBar.setValueChangeDelegate(dragHandle);
			trackBar.centerHorizontally(count.Rectangle.Bottom + InterfaceMgr.border);
			
			// The final height is set after the slider has been placed under the count circle.
			holder.Height = trackBar.Rectangle.Bottom + InterfaceMgr.padding;
			

			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(holder, true);
			
			CSDButton confirmButton	= popup.AddButtonDelete(confirmDisband, SK.Text("GENERIC_Disband", "Disband"));
			popup.AddButtonAlt(clickMore, "+");
			popup.AddButtonAlt(clickFewer, "-");
        }
		
		void dragHandle()
		{
			// The slider value replaces the count directly, overriding any +/- clicks made before.
			m_numDisbanding = trackBar.Value;
			count.Text =  m_numDisbanding.ToString();
		}
		
		void clickFewer()
		{
			// Decrements, then clamps at 0; e.g. a count of 0 becomes -1 and is put back to 0. The
			// slider's own position is not moved.
			m_numDisbanding = Math.Max(m_numDisbanding-=1, 0);
			count.Text =  m_numDisbanding.ToString();
        }
		
		void clickMore()
		{
			// Increments, then clamps at maxTroops; e.g. with maxTroops 5, a count of 5 becomes 6
			// and is put back to 5.
			m_numDisbanding = Math.Min(m_numDisbanding+=1, maxTroops);
			count.Text =  m_numDisbanding.ToString();
		}

        private void confirmDisband()
        {
            if (GameEngine.Instance.Village == null)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VillageStillLoading", "Still loading village, please wait..."));
                return;
            }

            VillageMap village = GameEngine.Instance.Village;
            // The reload callback is registered before the disband call, so the menu closes when
            // the village data comes back.
            RemoteServices.Instance.SetVillageLoadedDelegate(onComplete);

            GameEngine.Instance.playInterfaceSound("DisbandTroopsPopup_disband");
			
			if(m_isTroops)
			{	
				village.disbandTroops(m_troopType, m_numDisbanding);
			}
			else
			{	
				village.disbandPeople(m_troopType, m_numDisbanding);
			}
        }

        private void onComplete()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            ignoreDXInput = false;

            panel.popupBgd.Visible = false;
        }
	}
}
