using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// The cards of the packs just opened, face down in a row: each turns over when tapped, or all
	/// of them at once. When every card has turned, the player closes the reveal or opens more
	/// packs of the same kind; those buttons' Data is the number of packs asked for (1 or 5).
	/// </summary>
	class DynamicPackRevealMenu : CustomSelfDrawPanel.CSDControl
	{
		public CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate NextPackCallback;

		private CardRevealEffect[] revealEffect;
		private UICard[] m_cards;
		private CustomSelfDrawPanel.CSDButton revealAllButton;
		private CustomSelfDrawPanel.CSDControl afterRevealButtons;

		public void show(UICard[] cards, string category)
		{
			clearControls();
			m_cards = cards;

			// The cards overlap when there are more than fit across the screen.
			Size cardSize = new Size(201 * InterfaceMgr.UIScale, 278 * InterfaceMgr.UIScale);
			int maxWidth = Screen.width - InterfaceMgr.padding * 8;
			int spacing = (cards.Length > 1) ? Math.Min(cardSize.Width + InterfaceMgr.padding, (maxWidth - cardSize.Width) / (cards.Length - 1)) : 0;
			int rowWidth = spacing * Math.Max(cards.Length - 1, 0) + cardSize.Width;
			Size = new Size(Math.Max(rowWidth, InterfaceMgr.minButtonSize.Width * 6), cardSize.Height + InterfaceMgr.minButtonSize.Height + InterfaceMgr.padding * 2);

			revealEffect = new CardRevealEffect[cards.Length];
			for (int i = 0; i < cards.Length; i++)
			{
				revealEffect[i] = new CardRevealEffect();
				revealEffect[i].Data = i;
				revealEffect[i].setMouseDownDelegate(reveal, null);
				revealEffect[i].Position = new Point(Width / 2 - rowWidth / 2 + i * spacing, 0);
				addControl(revealEffect[i]);
			}

			int buttonsY = cardSize.Height + InterfaceMgr.padding * 2;
			revealAllButton = CustomSelfDrawPanel.CSDButton.StandardButton(SK.Text("FreeCardsPanel_Reveal", "Reveal"));
			revealAllButton.tint = AssetLoader.styleManager.ButtonConfirmColor();
			revealAllButton.setClickDelegate(revealAll);
			revealAllButton.Position = new Point(Width / 2 - revealAllButton.Width / 2, buttonsY);
			addControl(revealAllButton);

			afterRevealButtons = new CustomSelfDrawPanel.CSDControl();
			afterRevealButtons.Visible = false;
			CustomSelfDrawPanel.CSDButton okButton = CustomSelfDrawPanel.CSDButton.StandardButton(SK.Text("GENERIC_OK", "OK"));
			okButton.tint = AssetLoader.styleManager.ButtonNormalColor();
			okButton.setClickDelegate(close);
			afterRevealButtons.addControl(okButton);
			int x = okButton.Rectangle.Right + InterfaceMgr.padding;
			int packsLeft = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(category);
			foreach (int packs in new int[] { 1, 5 })
			{
				if (packsLeft >= packs && NextPackCallback != null)
				{
					CustomSelfDrawPanel.CSDButton nextButton = CustomSelfDrawPanel.CSDButton.StandardButton(SK.Text("ConfirmOpenPack_OpenPacks", "Open Packs") + " (" + packs + ")");
					nextButton.tint = AssetLoader.styleManager.ButtonConfirmColor();
					nextButton.Data = packs;
					nextButton.setClickDelegate(NextPackCallback);
					nextButton.Position = new Point(x, 0);
					afterRevealButtons.addControl(nextButton);
					x = nextButton.Rectangle.Right + InterfaceMgr.padding;
				}
			}
			afterRevealButtons.Size = new Size(x - InterfaceMgr.padding, okButton.Height);
			afterRevealButtons.Position = new Point(Width / 2 - afterRevealButtons.Width / 2, buttonsY);
			addControl(afterRevealButtons);
		}

		private void reveal()
		{
			int index = CustomSelfDrawPanel.StaticClickedControl.Data;
			revealEffect[index].flip(m_cards[index], 0f);
			checkAllRevealed();
		}

		private void revealAll()
		{
			for (int i = 0; i < revealEffect.Length; i++)
			{
				revealEffect[i].flip(m_cards[i], i * 0.25f);
			}
			checkAllRevealed();
		}

		/// <summary>
		/// The close and more-packs buttons take the reveal button's place once every card has
		/// begun to turn over.
		/// </summary>
		private void checkAllRevealed()
		{
			foreach (CardRevealEffect effect in revealEffect)
			{
				if (!effect.FlipStarted)
				{
					return;
				}
			}
			revealAllButton.Visible = false;
			afterRevealButtons.Visible = true;
		}

		private void close()
		{
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
	}
}
