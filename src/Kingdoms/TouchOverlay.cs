/*
 * Draws a full-screen layer above the game that holds several things: a transition fill, a stack
 * of popups over a tinted background, a stack of popovers over a second, faint background, reward
 * animations and a single focus arrow. init must run after the panel has its Size, because every
 * background copies that size. Popups and popovers each keep a stack. Opening one hides the
 * current top, and closing the top shows the one below and restores that one's tap behaviour. A
 * tap on a background either closes the top item or goes to an empty handler; tapping out of a
 * popup also lets the touch interface step back a screen state.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using AssetLoading;
using Kingdoms.Unity.Game;

using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;
using KingdomsUnity.Interface.TouchUIComponents.Pizazz;

namespace Kingdoms
{
	public class TouchOverlay : CustomSelfDrawPanel
	{
		private CSDImage debugAnchor			= new CSDImage();
		
		private CSDImage transitionFill			= new CSDImage();
		private float transitionDelay;
		
		private CSDImage popupBgd				= new CSDImage();
		private CSDImage popoverBgd				= new CSDImage();
		
		private CSDImage lionIcon				= new CSDImage();
	
		public	TouchOverlay()
		{
		}
		
		/// <summary>
		/// The top of each stack is the only visible entry, and the entries below it are hidden but
		/// stay attached to their background.
		/// </summary>
		private Stack<Popover> popoverStack						= new Stack<Popover>();			
		private Stack<TouchPopup> popupStack 					= new Stack<TouchPopup>();	
		/// <summary>
		/// Popups opened with closeOnTapBackground false, so HidePopup can put back the blocking
		/// background handler when one becomes the top again.
		/// </summary>
		private HashSet<TouchPopup> nonClosablePopups			= new HashSet<TouchPopup>();
		
		/// <summary>
		/// Created on the first ShowFocusArrow and set back to null by HideFocusArrow.
		/// </summary>
		private FocusArrow focusArrow;
		
		/// <summary>
		/// clearControls lets init run again without doubling the controls. popoverBgd goes in last
		/// with addControlOnTop, after transitionFill and popupBgd.
		/// </summary>
		public void init()
		{
			clearControls();
			
			UnityEngine.Color fillColor								= UnityImage.ColourUnityConverter(AssetLoader.styleManager.DarkTextColor());
			// Forces full opacity, so the fill hides the screen whatever alpha the style colour
			// carries.
			fillColor.a												= 1.0f;
			
			transitionFill.Image									= new BaseImage(fillColor);
			transitionFill.Size										= this.Size;
			transitionFill.Visible									= false;
			addControl (transitionFill);		
			
			lionIcon.Image											= GFXLibrary.HouseIcon16;
			lionIcon.Size											= lionIcon.Image.Size * InterfaceMgr.UIScale;
			// Centres the icon on the fill, e.g. a 1024x768 fill with a 32x32 icon puts it at
			// (496, 368).
			lionIcon.Position										= new Point(transitionFill.Width / 2 - lionIcon.Width / 2, transitionFill.Height / 2 - lionIcon.Height / 2);
			transitionFill.addControl(lionIcon);
			
			popupBgd.Image											= AssetLoader.styleManager.LightTint();
			popupBgd.Alpha											= 0.5f;
			popupBgd.Size											= this.Size;
			popupBgd.Visible										= false;
			// The default tap-out handler; GetPopup and HidePopup later swap it for blockInput
			// when the top popup may not be closed by a tap.
			popupBgd.setClickDelegate(tapOutOfPopup);
			addControl(popupBgd);			

			popoverBgd.Image										= AssetLoader.styleManager.DarkTint();
			popoverBgd.Alpha										= 0.05f;
			popoverBgd.Size											= this.Size;
			popoverBgd.Visible										= false;
			popoverBgd.setClickDelegate(HidePopOver);
			addControlOnTop(popoverBgd);			
		}
		
		
		/// <summary>
		/// Closes only the top popup, then asks the touch interface to change to its previous
		/// state. That call does nothing during a frame in which the state just changed.
		/// </summary>
		private void tapOutOfPopup()
		{			
			global::UniversalDebugLog.Log("tapping out!!!!");
			HidePopup();
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
		
		/// <summary>
		/// Also starts closing the top popover, so no popover stays above the fill.
		/// </summary>
		public void showTransition()
		{
			global::UniversalDebugLog.Log("ENTERING TRANSITION");
			
			transitionFill.Visible									= true;
			transitionFill.Alpha									= 1.0f;
			lionIcon.Alpha											= 1.0f;
			transitionDelay											= 0.5f;
			
			HidePopOver();
		}
		
		/// <summary>
		/// Only hides the fill; alpha values are set again on the next showTransition.
		/// </summary>
		public void hideTransition()
		{
			if (transitionFill.Visible)
			{		
				global::UniversalDebugLog.Log("HIDE");
			
				transitionFill.Visible								= false;
								
				return;
			}
		}

		
		#region Popovers
		
		///<summary>Pass an empty rectangle to popover from the main take-off point</summary>
		public Popover GetPopOver(Rectangle targetRectangle, bool closeOnTap = true)
		{
			// Each call builds a fresh popover at a fixed 400x300 scaled by UIScale and places it
			// against targetRectangle.
			Popover newPopover										= new Popover();
			
			newPopover.CloseOnTap									= closeOnTap;
			newPopover.Size											= new Size(400 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);
			newPopover.adjustPosition(targetRectangle);
		
			popoverBgd.addControl(newPopover);
			popoverBgd.Visible										= true;

			if (closeOnTap)
			{
				popoverBgd.setClickDelegate(HidePopOver);
				newPopover.setClickDelegate(HidePopOver);
			}
			else
			{
				// A non-closable popover leaves the background with no handler, while the popover
				// itself gets the empty blockInput.
				popoverBgd.setClickDelegate(null);
				newPopover.setClickDelegate(blockInput);
			}
			
			//pop the last one
			if (popoverStack.Count > 0)
			{
				popoverStack.Peek().Visible							= false;
			}
			
			//push the new one
			popoverStack.Push(newPopover);
			
			return newPopover;
		}
		
		public Popover GetPopOver(Point position, bool closeOnTap = true)
		{
			// Centres the popover on the point after the default placement, e.g. point (500,400)
			// with a 400x300 popover gives (300,250).
			Popover newPopover										= GetPopOver(new Rectangle(), closeOnTap);
			
			newPopover.Position									    = new Point(position.X - newPopover.Width / 2, position.Y - newPopover.Height / 2);
			
			return newPopover;
		}

		public void HidePopOver()
		{
			// lockPopover stops a second hide from starting while the top popover is still
			// animating out; endPopoverHide, the animation's callback, clears it and does the pop.
			if (popoverStack.Count > 0 && lockPopover == false)
			{
				lockPopover = true;
				popoverStack.Peek().Hide(endPopoverHide);
			}
		}
		
		/// <summary>
		/// Closes everything at once with no animation and resets the lock, so HidePopOver works
		/// again right away.
		/// </summary>
		public void HideAllPopOvers()
		{
			foreach (Popover popover in popoverStack)
			{
				popover.Visible										= false;
			}
			
			lockPopover												= false;
			
			//clear
			popoverStack.Clear();
			popoverBgd.Visible										= false;
			popoverBgd.clearControls();
		}
		
		private bool lockPopover;
		private void endPopoverHide()
		{
			// Expects at least one popover on the stack, since the hide that led here started from
			// a non-empty stack.
			lockPopover												= false;
			
			Popover closedPopover									= popoverStack.Pop();
			closedPopover.Visible 									= false;
			popoverBgd.removeControl(closedPopover);
			
			if (popoverStack.Count > 0)
			{
				Popover nextPopover									= popoverStack.Peek();
				nextPopover.Visible									= true;
				
				// Restores the tap behaviour of the popover now on top, because the closed one may
				// have set different delegates.
				if (nextPopover.CloseOnTap)
				{
					popoverBgd.setClickDelegate(HidePopOver);
					nextPopover.setClickDelegate(HidePopOver);
				}
				else
				{
					popoverBgd.setClickDelegate(blockInput);
					nextPopover.setClickDelegate(blockInput);		
				}				
			}
			else
			{
				popoverBgd.Visible									= false;
			}
			
			global::UniversalDebugLog.Log("endPopoverHide");
		}
		
		
		public bool IsPopOverOpen()
		{
			// Also true while the background is still showing, even with an empty stack.
			if (popoverStack.Count > 0 || popoverBgd.Visible)
			{
				return true;
			}
			
			return false;
		}
		
		public bool IsOverPopover(System.Drawing.Point mousePos)
		{
			// With two or more popovers stacked, any point counts as over a popover; with one,
			// only points inside its rectangle do.
			if (popoverStack.Count > 1)
			{
				//it's an interactive (no background) popover covering popovers, don't allow drag!
				return true;
			}
			
			if (popoverStack.Count > 0)
			{
				if (popoverStack.Peek().Rectangle.Contains(mousePos))
				{
					return true;
				}
				
				//currently no restrictions allowed for any popovers: popovers are designed for game related actions
			}
			
			return false;
		}
		#endregion
		
		#region Popups
		
		public TouchPopup GetPopup(CSDControl content, bool closeOnTapBackground = true)
		{
			global::UniversalDebugLog.Log("Get popup");
			popupBgd.Visible										= true;
			
			//position popup
			TouchPopup newPopup										= new TouchPopup(content);
			
			// Starts centred horizontally and 3 button heights minus border below vertical centre.
			// The ease then lifts it 3 button heights, e.g. screen height 768, popup 400, button
			// 40, border 8 gives y 296, then 176, which is border above centre (184).
			newPopup.Position										= new Point(
																			UnityEngine.Screen.width/2 - newPopup.Width/2, 
																			UnityEngine.Screen.height/2 - newPopup.Height/2 + InterfaceMgr.minButtonSize.Height * 3 - InterfaceMgr.border);
			popupBgd.addControl(newPopup);
				
			newPopup.SetEasingController(new EaseMoveBy(
										  	EaseController.EaseEquation.BACK, 
										  	EaseController.EaseDirection.OUT, 
										  	EaseController.EaseLoop.NONE, 
										  	0.35f, 
											new Point(0, -InterfaceMgr.minButtonSize.Height * 3)));
			
			// Gives the popup body an empty click handler.
			newPopup.setClickDelegate(blockInput);
			
			//pop the last one
			if (popupStack.Count > 0)
			{
				popupStack.Peek().Visible							= false;
			}

			//push the new one
			popupStack.Push(newPopup);
			
			GameEngine.Instance.AudioEngine.playInterfaceSound("ios_alert");
			
			if (closeOnTapBackground)
			{
				popupBgd.setClickDelegate(tapOutOfPopup);
			}
			else
			{
				popupBgd.setClickDelegate(blockInput);
				// Stores the popup as non-closable.
				nonClosablePopups.Add(newPopup);
			}
			
			return newPopup;
		}

		/// <summary>
		/// A popup sized to its content, which the caller has already fitted; otherwise the same as
		/// GetPopup.
		/// </summary>
		public TouchPopup GetNarrowPopup(CSDControl content, bool closeOnTapBackground = true)
		{
			// Passes straight to GetPopup.
			return GetPopup(content, closeOnTapBackground);
		}

		/// <summary>
		/// Works the same as GetPopup, but builds the popup with the forward and delete handlers
		/// for a report.
		/// </summary>
		public TouchPopup GetReportPopup(TouchReportLayout content, 
										 CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate forward, 
										 CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate delete, 
										 bool closeOnTapBackground = true)
		{
			global::UniversalDebugLog.Log("Get popup");
			popupBgd.Visible										= true;
			
			//position popup
			TouchPopup newPopup										= new TouchPopup(content, forward, delete);
			
			newPopup.Position										= new Point(
																			UnityEngine.Screen.width/2 - newPopup.Width/2, 
																			UnityEngine.Screen.height/2 - newPopup.Height/2 + InterfaceMgr.minButtonSize.Height * 3 - InterfaceMgr.border);
			popupBgd.addControl(newPopup);
				
			newPopup.SetEasingController(new EaseMoveBy(
										  	EaseController.EaseEquation.BACK, 
										  	EaseController.EaseDirection.OUT, 
										  	EaseController.EaseLoop.NONE, 
										  	0.35f, 
											new Point(0, -InterfaceMgr.minButtonSize.Height * 3)));
			
			newPopup.setClickDelegate(blockInput);
			
			//pop the last one
			if (popupStack.Count > 0)
			{
				popupStack.Peek().Visible							= false;
			}

			//push the new one
			popupStack.Push(newPopup);
			
			GameEngine.Instance.AudioEngine.playInterfaceSound("ios_alert");
			
			if (closeOnTapBackground)
			{
				popupBgd.setClickDelegate(tapOutOfPopup);
			}
			else
			{
				popupBgd.setClickDelegate(blockInput);
				nonClosablePopups.Add(newPopup);
			}
			
			return newPopup;
		}
		
		/// <summary>
		/// Used as a click delegate that does nothing, so taps reach this handler and nothing more
		/// happens.
		/// </summary>
		private void blockInput()
		{
			
		}

		/// <summary>
		/// Removes the top popup and shows the one below. It chooses that popup's background
		/// handler from nonClosablePopups and plays the same upward ease again.
		/// </summary>
		public void HidePopup()
		{
			if (popupStack.Count > 0)
			{
				TouchPopup closedPopup								= popupStack.Pop();
				nonClosablePopups.Remove(closedPopup);
				closedPopup.Visible 								= false;
				popupBgd.removeControl(closedPopup);
				
				if (popupStack.Count > 0)
				{
					popupStack.Peek().Visible						= true;
					if (nonClosablePopups.Contains(popupStack.Peek()))
					{
						popupBgd.setClickDelegate(blockInput);
					}
					else
					{
						popupBgd.setClickDelegate(tapOutOfPopup);
					}
					popupStack.Peek().SetEasingController(new EaseMoveBy(
													  	EaseController.EaseEquation.BACK, 
													  	EaseController.EaseDirection.OUT, 
													  	EaseController.EaseLoop.NONE, 
													  	0.35f, 
														new Point(0, -InterfaceMgr.minButtonSize.Height * 3)));

				}
			}
			
			// Also runs when the stack was already empty, so the background is hidden either way.
			if (popupStack.Count == 0)
			{
				popupBgd.Visible									= false;				
			}
		}

		/// <summary>
		/// Closes every popup at once with no animation and forgets which were non-closable.
		/// </summary>
		public void HideAllPopups()
		{
			foreach (TouchPopup popup in popupStack)
			{
				popup.Visible										= false;
			}
			
			popupStack.Clear();
			nonClosablePopups.Clear();
			
			popupBgd.Visible										= false;		
			popupBgd.clearControls();
		}
		
		public bool IsOverPopup(System.Drawing.Point mousePos)
		{			
			// Only the top popup counts, because the ones below are hidden.
			if (popupStack.Count > 0)
			{
				if (popupStack.Peek().Rectangle.Contains(mousePos))
				{
					return true;
				}
			}
			
			return false;
		}
		#endregion
		
		#region Pizazz
		/// <summary>
		/// Each Show method adds a new animation to this overlay and starts it. The animation is
		/// returned to the caller and not removed here.
		/// </summary>
		public AchievementAnimation ShowAchievementAnim(int id)
		{
			AchievementAnimation anim = new AchievementAnimation();
			addControl(anim);
			
			anim.Begin(id);

			return anim;
		}
		
		public RankUpAnimation ShowRankupAnim(int rank, int subrank)
		{
			RankUpAnimation anim = new RankUpAnimation();
			addControl(anim);
			
			anim.Begin(rank, subrank);

			return anim;
		}
		
		public RewardAnimation ShowRewardAnim(GameResource resource, string bigtext, string subtext)
		{
			RewardAnimation anim = new RewardAnimation();
			addControl(anim);
			
			anim.Begin(resource, bigtext, subtext);
			
			return anim;
		}
		
		public GotCardAnimation ShowRewardAnim(global::UICard card, string subtext)
		{
			GotCardAnimation anim = new GotCardAnimation();
			addControl(anim);
			
			anim.Begin(card, subtext);
			
			return anim;
		}
		
		public GotTokenAnimation ShowRewardAnim(CommonTypes.CardTypes.PremiumToken token, string subtext)
		{
			GotTokenAnimation anim = new GotTokenAnimation();
			addControl(anim);
			
			anim.Begin(token, subtext);
			
			return anim;
		}
		
		/// <summary>
		/// Reuses the existing arrow if there is one. direction is the way the arrow points, so the
		/// arrow sits on the opposite side of the target, a border away and centred on that edge.
		/// </summary>
		public void ShowFocusArrow(Rectangle targetRectangle, FocusArrow.Direction direction)
		{
			if (focusArrow == null)
			{
				focusArrow = new FocusArrow();
			}
			
			focusArrow.SetDirection(direction);
			
			//center and position the focus arrow before showing it!
			switch (direction)
			{
				case FocusArrow.Direction.RIGHT:
							// RIGHT puts the arrow to the left of the target, e.g. target
							// (100,200,50,40) with a 30x20 arrow and border 8 gives (62,210).
							focusArrow.Position = new System.Drawing.Point(targetRectangle.X - focusArrow.Width - InterfaceMgr.border, 
																			targetRectangle.Y + targetRectangle.Height/2 - focusArrow.Height/2);
							break;
				case FocusArrow.Direction.LEFT:
							focusArrow.Position = new System.Drawing.Point(targetRectangle.Right + InterfaceMgr.border, 
																			targetRectangle.Y + targetRectangle.Height/2 - focusArrow.Height/2);
							break;
				case FocusArrow.Direction.UP:
							focusArrow.Position = new System.Drawing.Point(targetRectangle.X + targetRectangle.Width/2 - focusArrow.Width/2, 
																			targetRectangle.Bottom + InterfaceMgr.border);
							break;
				case FocusArrow.Direction.DOWN:
							focusArrow.Position = new System.Drawing.Point(targetRectangle.X + targetRectangle.Width/2 - focusArrow.Width/2, 
																			targetRectangle.Y - focusArrow.Height - InterfaceMgr.border);
							break;
			}
			
			
			focusArrow.StartAnimation();	
			
			addControl(focusArrow);
		}
		
		public void HideFocusArrow()
		{
			// Drops the arrow, so the next ShowFocusArrow builds a new one.
			removeControl(focusArrow);
			focusArrow												= null;
		}
		
		#endregion
	}
	
}
