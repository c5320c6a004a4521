/*
 * Plays the card reward animation and then moves to a given next state, possibly asking once about
 * notifications on the way. EnterState starts the overlay animation and disables resource info
 * popups. PerFrameUpdate waits for the animation to finish; for a free card it schedules the next
 * free-card notification and may show a Yes or No popup. Both popup buttons end in closePopup,
 * which hides the popup and changes state. m_promptShown stops the frame update from acting again
 * while the popup is open.
 */
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using CommonTypes;
using Kingdoms.Unity.Helper;
using UnityEngine;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{

    internal class ScreenState_GotCardReward : ScreenState
    {   
        ScreenState m_nextState;
        UICard m_card;
        bool m_isFreeCard;
        GotCardAnimation anim;
        bool m_promptShown;

        public ScreenState_GotCardReward(ScreenState nextState,UICard card, bool isFreeCard = false) : base()
        {
            m_nextState = nextState;
            m_card = card;
            m_isFreeCard = isFreeCard;
            
        }
        
        public override void EnterState(TouchInterfacePanel panel)
        {
            // Fix for not being able to open screentouchpanels
            ignoreDXInput = true;

            anim = InterfaceMgr.Instance.getTouchOverlay().ShowRewardAnim(m_card, SK.Text("Touch_GotFreeCard","You have received a strategy card!"));

            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {   
            if(anim.done && !m_promptShown)
            {
                if(m_isFreeCard)
                {
                    Program.notificationsBehaviour.SetNextFreeCard(GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds);
                    // The PlayerPrefs flag is set to 1 the first time this runs, whether or not
                    // the popup is then shown, so the question is asked at most once per stored
                    // preferences. With notifications already enabled, no popup appears.
                    if(PlayerPrefs.GetInt("MYSETTINGS_NotificationPromptDisabled",0) == 0)
                    {
                        PlayerPrefs.SetInt("MYSETTINGS_NotificationPromptDisabled",1);
                        if(!Program.notificationsBehaviour.NotificationsEnabled())
                        {
                            m_promptShown = true;
                            showNotificationPopup();
                            // Returning here skips the state change, which the popup's buttons
                            // perform instead.
                            return;
                        }
                    }
                }
                
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
            }

            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }
        
        public override void ExitState(TouchInterfacePanel panel)
        {
            // See above
            ignoreDXInput = false;
        }

        void showNotificationPopup()
        {
            CSDControl notificationContainer = new CSDControl();
            
            CSDLabel notificationLabel = CSDLabel.ButtonText();
            // The label is a fixed 300 by 250 scaled by UIScale, so at a scale of 2 it is 600 by
            // 500.
            notificationLabel.Size = new System.Drawing.Size(InterfaceMgr.UIScale * 300, InterfaceMgr.UIScale * 250);
            notificationLabel.Text = SK.Text("TOUCH_Y_Notification_Prompt","Would you like to be alerted when your next free card is available?");
            notificationLabel.Text += "\n\n" + SK.Text("TOUCH_Y_Notification_Hint","(Notifications can also be enabled in the settings menu)");
            notificationLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
            notificationLabel.Position = System.Drawing.Point.Empty;
            
            notificationContainer.addControl(notificationLabel);
            
            notificationContainer.fitContents();
            
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(notificationContainer, true);
            // With the close button hidden, Yes and No are the only ways out, and both end in
            // closePopup.
            popup.hideCloseButton();
            
            popup.AddButton(enableNotification, SK.Text("GENERIC_Yes","Yes"));
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_No","No"));
        }

        void enableNotification()
        {
            // Yes registers notifications before leaving; No goes straight to closePopup.
            Program.notificationsBehaviour.RegisterNotifications(true);
            closePopup();
        }

        void closePopup()
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
        }
    }
}
