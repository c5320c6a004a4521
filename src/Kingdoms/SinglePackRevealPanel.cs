/*
 * Shows a list of cards five at a time as face-down reveal effects fanned across a frame. Tapping
 * a card flips it, and the OK button appears once all five have started flipping. setCards must
 * run before show, because show reads cardIndex and m_cardsToReveal. OK moves to the next batch of
 * five, or leaves the menu after the last one.
 */
using System;
using System.Drawing;

using CommonTypes;
using AssetLoading;

namespace Kingdoms
{
	class SinglePackRevealPanel : CustomSelfDrawPanel.CSDControl
	{
		/// <summary>
		/// Five slots, rebuilt by every show; slot i displays card cardIndex + i.
		/// </summary>
		CardRevealEffect[] revealEffect;
		CustomSelfDrawPanel.CSDButton okButton;
		CustomSelfDrawPanel.CSDButton nextButton;
		
		UICard[] m_cardsToReveal;
		/// <summary>
		/// Index of the first card in the current batch; it grows by five per batch.
		/// </summary>
		int cardIndex;

		public SinglePackRevealPanel()
		{
			
		}
		
		
		void onCloseDelegate ()
		{
			// With ten cards, the first OK moves this to 5 and redraws; the second reaches 10 and
			// taps out of the menu.
			cardIndex += 5;
			UniversalDebugLog.Log(cardIndex + "/" + m_cardsToReveal.Length);
			
			if(cardIndex == m_cardsToReveal.Length)
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
			else
				show();
		}

		public void setCards(UICard[] cardsToReveal)
		{
			this.m_cardsToReveal = cardsToReveal;
			cardIndex = 0;
		}
		
		public void show()
		{
			clearControls();
			
			revealEffect = new CardRevealEffect[5];
			
			// Panel width less four paddings, capped at five card widths.
			int defaultWidth = Math.Min( 
			   (Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.padding), 
			( InterfaceMgr.CardArtSize.Width * 5 ) );
			int nTiles = 6;

			int hSpacing = ((defaultWidth - InterfaceMgr.padding) / 5);
			
			// The outer cards tilt 15 degrees and sit 80 pixels lower, so the five cards form a
			// fan.
			float[] rotations =    new float[]{-15, -10, 0, +10, +15};
			int[] verticalOffset = new int[]{+80, +25, 0, +25, +80};
			
			int panelHeightOffset = 50;
			int y = 0;
			
			int frameY = (Height / 2) - (InterfaceMgr.CardArtSize.Height / 2);
			
			CustomSelfDrawPanel.CSDImage frame = new CustomSelfDrawPanel.CSDImage();
			frame.Size = new Size(defaultWidth, InterfaceMgr.CardArtSize.Height+panelHeightOffset);
			frame.Position = new Point((Width / 2) - (frame.Width / 2), frameY );
			addControl(frame);
			
			for(int i = 0; i < revealEffect.Length; i++)
			{
				revealEffect[i] = new CardRevealEffect();
				// reveal reads this slot number back from the clicked control.
				revealEffect[i].Data = i;
				revealEffect[i].setMouseDownDelegate(reveal, null);
				revealEffect[i].Rotate = rotations[ i ];
				revealEffect[i].Position = new Point(i * hSpacing, verticalOffset[i] );
				frame.addControl(revealEffect[i]);
			}
			
			okButton = CustomSelfDrawPanel.CSDButton.StandardButton(
			      SK.Text("GENERIC_OK", "OK"));
			okButton.tint = AssetLoader.styleManager.ButtonConfirmColor();
			okButton.setClickDelegate(onCloseDelegate);
			okButton.Position = new Point((frame.Width / 2) - (okButton.Width/2), revealEffect[2].Rectangle.Bottom );
			okButton.Visible = false;
			frame.addControl(okButton);
			
			nextButton = CustomSelfDrawPanel.CSDButton.StandardButton(
			      SK.Text("GENERIC_OK", "OK"));
			nextButton.tint = AssetLoader.styleManager.ButtonConfirmColor();
			nextButton.setClickDelegate(onCloseDelegate);
			nextButton.Position = new Point(okButton.Rectangle.Right + InterfaceMgr.padding, okButton.Y );
			nextButton.Visible = false;
			frame.addControl(nextButton);
			
			
		}

		void reveal()
		{
			int cardId = CustomSelfDrawPanel.StaticClickedControl.Data;
			// The slot number is added to cardIndex to pick the card from the current batch.
			revealEffect[cardId].flip(m_cardsToReveal[cardIndex + cardId], 0f);
			int nCardsFlipping = 0;
			foreach(var c in revealEffect)
			{
				if(c.FlipStarted)
					nCardsFlipping++;
			}
			okButton.Visible = (nCardsFlipping >= 5);
		}

		public void revealAll()
		{
			for(int i = 0; i < revealEffect.Length; i++)
			{
				// Each card starts half a second after the one before it.
				revealEffect[i].flip(m_cardsToReveal[cardIndex + i], i * .5f);
			}
			okButton.Visible = true;
		}
	}
}
