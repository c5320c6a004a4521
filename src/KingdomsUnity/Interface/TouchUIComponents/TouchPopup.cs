/*
 * Wraps a content control in a rounded popup panel with a close button, and lets callers add
 * action buttons and a cards shortcut below the content. Both constructors offset the content by
 * two paddings and size the panel around it, leaving half a minimum button height beneath. The
 * report constructor also adds forward and delete icons to the left of the close button. Action
 * buttons line up right to left in the order they are added and slide up into place with growing
 * delays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

using Kingdoms;

using AssetLoading;

using KingdomsUnity.Interface.Screens;

using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;

using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class TouchPopup : CSDExtendingPanel
    {
		// Card filter categories for AddCardButton: TROOPS and RELIGION (CardFilters).
		public const int SHOW_CARD_TROOPS = (1 << 17) + 4;
		public const int SHOW_CARD_MONK = (1 << 18) + 2;

		CSDControl m_content;

        CSDButton closeButton;

        List<CSDButton> buttons = new List<CSDButton>();

        public TouchPopup(CSDControl content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("Popup content was null");
            }

            this.m_content = content;
            this.m_content.Position = new Point(InterfaceMgr.padding + InterfaceMgr.padding, InterfaceMgr.padding + InterfaceMgr.padding);
            // The panel reaches two paddings past the content's right and bottom edges, plus half
            // a minimum button height where added buttons come to rest.
            this.Size = new Size(content.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, content.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding + InterfaceMgr.minButtonSize.Height / 2);

            this.tint = AssetLoader.styleManager.LightTextColor();
            this.CreateRounded();

            this.addControl(m_content);

			closeButton = new CSDButton();
			closeButton.ImageNorm = GFXLibrary.TouchClose;
			closeButton.Size = InterfaceMgr.IconSize;
			closeButton.tint = AssetLoader.styleManager.ButtonNormalColor();
            // The close icon sits near the content's top right corner: at y 0 here, at y padding
            // in the report constructor.
            closeButton.Position = new Point(m_content.Rectangle.Right - InterfaceMgr.padding - InterfaceMgr.padding, 0);
			closeButton.setClickDelegate(closePopup);
			addControl(closeButton);
        }

		public TouchPopup(TouchReportLayout content, CSDControl.CSD_ClickDelegate forward, CSDControl.CSD_ClickDelegate delete)
		{
			if (content == null)
			{
				throw new ArgumentNullException("Report content was null");
			}
			
			this.m_content = content;
			this.m_content.Position = new Point(InterfaceMgr.padding + InterfaceMgr.padding, InterfaceMgr.padding + InterfaceMgr.padding);
			this.Size = new Size(content.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, content.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding + InterfaceMgr.minButtonSize.Height / 2);
			
			this.tint = AssetLoader.styleManager.LightTextColor();
			this.CreateRounded();
			
			this.addControl(m_content);
			
			closeButton = new CSDButton();
			closeButton.ImageNorm = GFXLibrary.TouchClose;
			closeButton.Size = InterfaceMgr.IconSize;
			closeButton.tint = AssetLoader.styleManager.ButtonNormalColor();
			closeButton.Position = new Point(m_content.Rectangle.Right - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.padding);
			closeButton.setClickDelegate(closePopup);
			addControl(closeButton);

			// Both icons are added when either delegate is given; each is placed one icon width
			// plus a padding to the left of the previous one.
			if (forward != null || delete != null)
			{
				CSDButton forwardBtn = new CSDButton();
				forwardBtn.ImageNorm = GFXLibrary.TouchMailForward;
				forwardBtn.Size = InterfaceMgr.IconSize;
				forwardBtn.tint = AssetLoader.styleManager.ButtonNormalColor();
				forwardBtn.Position = new Point(closeButton.Rectangle.Left - forwardBtn.Width - InterfaceMgr.padding, InterfaceMgr.padding);
				forwardBtn.setClickDelegate(forward);
				addControl(forwardBtn);

				CSDButton deleteBtn = new CSDButton();
				deleteBtn.ImageNorm = GFXLibrary.TouchDelete;
				deleteBtn.Size = InterfaceMgr.IconSize;
				deleteBtn.tint = AssetLoader.styleManager.ButtonNormalColor();
				deleteBtn.Position = new Point(forwardBtn.Rectangle.Left - deleteBtn.Width - InterfaceMgr.padding, InterfaceMgr.padding);
				deleteBtn.setClickDelegate(delete);
				addControl(deleteBtn);
			}
    	}

		public void showCloseButton()
		{
			if (closeButton != null)
			{
				closeButton.Visible = true;
			}
		}

		public void hideCloseButton()
		{
			if (closeButton != null)
			{
				closeButton.Visible = false;
			}
		}

		private void closePopup()
		{
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu ();
		}

		public CSDButton AddButton(CSDControl.CSD_ClickDelegate onConfirm, string confirmButtonLabel)
		{
			return addButton(onConfirm, confirmButtonLabel, AssetLoader.styleManager.ButtonConfirmColor());
		}

		public CSDButton AddButtonAlt(CSDControl.CSD_ClickDelegate onConfirm, string confirmButtonLabel)
		{
			return addButton(onConfirm, confirmButtonLabel, AssetLoader.styleManager.ButtonNormalColor());
		}

		public CSDButton AddButtonDelete(CSDControl.CSD_ClickDelegate onConfirm, string confirmButtonLabel)
		{
			return addButton(onConfirm, confirmButtonLabel, AssetLoader.styleManager.ButtonCancelColor());
		}

		/// <summary>
		/// Each new button goes to the left of those already added: its x is Width minus its own
		/// width and two paddings, minus each existing width plus a padding. For example, Width
		/// 400, padding 10, new width 100 and one existing button 120 wide give 400-100-20-130 =
		/// 150.
		/// </summary>
		private CSDButton addButton(CSDControl.CSD_ClickDelegate onConfirm, string confirmButtonLabel, System.Drawing.Color tint)
		{
			CSDButton addButton = CSDButton.StandardButton(confirmButtonLabel);
			addButton.tint = tint;

			int buttonStartX = this.Width - addButton.Width - InterfaceMgr.padding - InterfaceMgr.padding;

			foreach(CSDButton b in this.buttons)
			{
				buttonStartX -= b.Width + InterfaceMgr.padding;
			}

			int extraSlide = InterfaceMgr.padding * 2;

			// A button that would pass the screen bottom is pinned to the screen bottom instead;
			// in both cases it starts extraSlide lower than where it comes to rest.
			if (m_content.Rectangle.Bottom + InterfaceMgr.padding + addButton.Height > UnityEngine.Screen.height)
			{
				addButton.Position = new Point(buttonStartX, UnityEngine.Screen.height - addButton.Height + extraSlide);
			}
			else
			{
				addButton.Position = new Point(buttonStartX, m_content.Rectangle.Bottom + InterfaceMgr.padding + extraSlide);
			}

			addButton.setClickDelegate(onConfirm);
			addButton.sTag = "ios_btnup";
			addControl(addButton);
			buttons.Add(addButton);

			// Eases up by extraSlide over 0.35 s. The delay counts the new button, so the first
			// starts after 0.2 s and the second after 0.3 s.
			EaseController controller = new EaseMoveBy(EaseController.EaseEquation.BACK, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.35f, new Point(0, -extraSlide));
			controller.AddDelay(0.1f + buttons.Count * 0.1f);
			addButton.SetEasingController(controller);

			return addButton;
		}

		/// <summary>
		/// Replaces the default closePopup handler, which taps out of the menu.
		/// </summary>
		public void SetCloseButtonDelegate(CSDControl.CSD_ClickDelegate del)
        {
            if (closeButton != null)
            {
                closeButton.setClickDelegate(del);
            }
        }

		TouchSmallButton cardsButton;
		/// <summary>
		/// -1 means no category. AddCardButton overwrites it only with a value above -1, so a later
		/// call with the default keeps an earlier category.
		/// </summary>
		int m_CardCategory = -1;
		public void AddCardButton(int category = -1)
		{
			cardsButton = new TouchSmallButton(GFXLibrary.card_circles_card, CommonTypes.SK.Text("GENERIC_Cards", "Cards"));
			cardsButton.setClickDelegate(openCards);
			addControl(cardsButton);

			int extraSlide = InterfaceMgr.padding * 2;

			if (m_content.Rectangle.Bottom + InterfaceMgr.padding + cardsButton.Height > UnityEngine.Screen.height)
			{
				cardsButton.Position = new Point(InterfaceMgr.padding, UnityEngine.Screen.height - cardsButton.Height + extraSlide);
			}
			else
			{
				cardsButton.Position = new Point(InterfaceMgr.padding, m_content.Rectangle.Bottom + InterfaceMgr.padding + extraSlide);
			}

			EaseController controller = new EaseMoveBy(EaseController.EaseEquation.BACK, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.35f, new Point(0, -extraSlide));
			// The fixed 0.1 s delay starts the cards button before the first action button, which
			// waits 0.2 s.
			controller.AddDelay(0.1f);
			cardsButton.SetEasingController(controller);

			if (category > -1)
			{
				m_CardCategory = category;
			}
		}

		void openCards()
		{
			// Does nothing while another control is isolated. A stored category opens a nested
			// cards state for that category; otherwise the cards state opens as a reversible
			// change.
			if (IsolatedControl != null) { return; }
			if (m_CardCategory > -1)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_Cards(m_CardCategory));
			}
			else
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenState_Cards());
			}
		}
	}
}
