/*
 * Scrolls a single row of menu tiles sideways inside a bottom touch menu. A dark background sets
 * the visible area. A content image holds the tiles. A drag overlay is added on top of both and
 * reports how far the pointer has moved. On each update, BuildMenuDragged moves the content in one
 * of three ways: by following a drag, by easing toward a page target set by the arrow buttons or
 * arrow keys, or by letting leftover momentum fade. It then keeps the content inside the
 * background. Content narrower than the background, or a set lockPosition, is kept centred
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using UnityEngine;

using KingdomsUnity.Interface.TouchUIComponents; 

using AssetLoading;
using KingdomsUnity;


namespace Kingdoms
{
	internal class HorizontalTileMenu : TouchBottomMenu
	{
		// Background
		public CustomSelfDrawPanel.CSDImage	MenuBackground		= new CustomSelfDrawPanel.CSDImage();
		public CustomSelfDrawPanel.CSDImage	MenuContent			= new CustomSelfDrawPanel.CSDImage();

		private TouchSmallButton leftArrow;
		private TouchSmallButton rightArrow;

		private readonly CustomSelfDrawPanel.CSDDragPanel	m_dragOverlay		= new CustomSelfDrawPanel.CSDDragPanel();

		private int m_rows = 1;
		public bool lockPosition = false;
		int scrollVelocity = 0;
		int targetX = 0;
		bool scrollToTarget = false;

		public HorizontalTileMenu()
		{
			MenuBackground.Image	= AssetLoader.styleManager.DarkTint();
			MenuBackground.Size		= new Size(Screen.width, 430 * InterfaceMgr.UIScale);
			MenuBackground.Position = new Point(0,0);

			addControl(MenuBackground);

			MenuContent.Position = new Point(0,0);
			addControl(MenuContent);

			//setups dragging and snapping
			setDragOverlay();
			addControl(m_dragOverlay);
			// Size has to be set before the arrows are placed, because their positions are worked
			// out from Width and Height.
			Size = MenuBackground.Size;

			leftArrow = new TouchSmallButton(GFXLibrary.TouchArrowLeft, shiftLeft);
			leftArrow.Position = new Point(InterfaceMgr.border , Height/2 - leftArrow.Height/2);
			leftArrow.Visible = false;
			leftArrow.setClickDelegate(shiftLeft);
			addControl(leftArrow);


			rightArrow = new TouchSmallButton(GFXLibrary.TouchArrowRight, shiftRight);
			rightArrow.Position = new Point(Width - rightArrow.Width-InterfaceMgr.border, Height/2 - rightArrow.Height/2);
			rightArrow.Visible = false;
			rightArrow.setClickDelegate(shiftRight);
			addControl(rightArrow);

		}

		public void setDragOverlay()
		{
			m_dragOverlay.Position = new Point (0, 0);
			m_dragOverlay.Size = MenuBackground.Size;
			m_dragOverlay.clickThrough = true;
			m_dragOverlay.setValueChangeDelegate (BuildMenuDragged);
		}

		public int rows {
			get { return m_rows; }
			set {
				m_rows = value;
				// Each row adds 290 scaled pixels, replacing the 430-pixel height the constructor
				// used; the overlay and the panel follow the new height.
				MenuBackground.Size = new Size(Screen.width, 290 * InterfaceMgr.UIScale * m_rows);
				m_dragOverlay.Size = MenuBackground.Size;
				Size = MenuBackground.Size;
			}
		}

		public void changeSize(Size size) {
			MenuBackground.Size = size;
			m_dragOverlay.Size = size;
			Size = size;
		}

		public void shorten(int newHeight)
		{
			// All children are removed and only the background, content and overlay are added
			// back, at the new height.
			clearControls();
			
			MenuBackground.Image	= AssetLoader.styleManager.DarkTint();
			MenuBackground.Size		= new Size(Screen.width, newHeight);
			MenuBackground.Position = new Point(0,0);
			
			addControl(MenuBackground);
			
			MenuContent.Height = newHeight;
			MenuContent.Position = new Point(0,0);
			addControl(MenuContent);
			
			m_dragOverlay.BackgroundImage = null;
			setDragOverlay();
			addControl(m_dragOverlay);
			Size = MenuBackground.Size;
		}

		public void centerMenu ()
		{
			MenuContent.Position = new Point (MenuBackground.Width / 2 - MenuContent.Width / 2, MenuContent.Y);
		}

		// - over ride for ordered updates - 
		// we need this update to execute before our munu updates

		public override void unityOverridableUpdate(Point parentLocation)
		{
			BuildMenuDragged();
		}

		private void BuildMenuDragged()
		{
			// While CustomSelfDrawPanel.IsolatedControl is set, the content stays exactly where it
			// is.
			if(CustomSelfDrawPanel.IsolatedControl != null)
				return;
			if (MenuContent.Width < MenuBackground.Width || lockPosition) {
				MenuContent.Position = new Point (MenuBackground.Width / 2 - MenuContent.Width / 2, MenuContent.Y);
				return;
			}else if(Input.GetKeyDown(KeyCode.LeftArrow)){
				shiftLeft();
				return;
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				shiftRight();
				return;
			}else{
				if(InterfaceMgr.mouseDownOnDraggable){
					scrollToTarget = false;
					// The drag delta becomes the velocity, limited to plus or minus
					// minButtonSize.Width per frame, and any page scroll is cancelled.
					scrollVelocity = Mathf.Clamp(m_dragOverlay.XDiff, -InterfaceMgr.minButtonSize.Width, InterfaceMgr.minButtonSize.Width);
				}else if(scrollToTarget){

					float dif = (float) targetX - MenuContent.Position.X;
					// The step is proportional to the remaining gap: 800 px left at a deltaTime of
					// 0.016 gives a step of 128. Once rounding gives 0, the content jumps exactly
					// onto targetX.
					scrollVelocity = Mathf.RoundToInt(dif * Time.deltaTime * 10);

					if(scrollVelocity == 0)
					{
						MenuContent.Position = new Point(targetX, MenuContent.Position.Y);
						scrollToTarget = false;
					}

				}else{
					// Momentum loses 3% per frame and is then truncated, so 100 becomes 97 and 10
					// becomes 9, and it reaches 0.
					scrollVelocity = (int) Mathf.Lerp(scrollVelocity, 0, .03f);
				}
				
				// snap back when passed limits
				MenuContent.Position = new Point (Mathf.Clamp(MenuContent.X + scrollVelocity, MenuBackground.Width - MenuContent.Width, 0), MenuContent.Position.Y);
			}

			// X is clamped to between background width minus content width and 0, so with a
			// 1000-wide background and 2500-wide content it stays within -1500..0. Each arrow
			// shows only when more than 10 px of content is hidden past its edge.
			leftArrow.Visible  = MenuContent.X < - 10;
			rightArrow.Visible = MenuContent.Rectangle.Right > MenuBackground.Width + 10;

			MenuContent.invalidate();
			invalidate();
		}




		public void layoutTiles(List<MenuTile> tiles)
		{
			m_tiles = tiles.ToArray();

			int x = 0;
			
			for(int i = 0; i < tiles.Count; i++)
			{
				// Each tile takes its own width plus 24 px; two 200-px tiles give x = 448 and a
				// content width of 458.
				tiles[i].Position = new Point(x + InterfaceMgr.padding, InterfaceMgr.padding);
				MenuContent.addControl( tiles[i]);

				x += tiles[i].Width + 10 + 14;
			}
			MenuContent.Size = new Size(10 + x , Height);

			if (MenuContent.Width < MenuBackground.Width)
			{
				centerMenu ();
			}
		}

		public void resetPosition()
		{
		}

		public void revealTiles(List<MenuTile> tiles, bool resetAnchors = true)
		{
			if(resetAnchors)
				resetPosition();
			// Tile X values are relative to the content, so comparing them with the background
			// width picks the tiles that start inside the view. Those tiles show after staggered
			// delays of 0.2 s, 0.4 s and so on.
			MenuContent.X = InterfaceMgr.padding;

			int order = 1;
			for(int i = 0; i < tiles.Count; i++)
			{
				if (tiles [i].X < MenuBackground.Width) {
					tiles[i].Show(order*.2f);
					order ++;
				}
			}
		}

		private MenuTile[] m_tiles;
		public MenuTile[] GetTiles()
		{
			return m_tiles;
		}

		void shiftRight ()
		{
			if (scrollToTarget)
				return;
			scrollToTarget = true;
			// The target is one view width further left, but never beyond the rightmost limit. A
			// request made while a page scroll is still running is ignored.
			targetX = Math.Max (MenuBackground.Width - MenuContent.Width, MenuContent.X - MenuBackground.Width);
		}

		void shiftLeft ()
		{
			if (scrollToTarget)
				return;
			scrollToTarget = true;
			// This is the mirror of shiftRight: one view width to the right, never past X = 0.
			targetX = Math.Min (0, MenuContent.X + MenuBackground.Width);
		}
	}
}
