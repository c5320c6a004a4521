using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Kingdoms
{
	/// <summary>
	/// A self-drawn panel: a tree of CSD controls that is updated, hit-tested and drawn once a frame
	/// through Program's panel lists. A panel joins Program.GetControlsList when it is created,
	/// moves to Program.GetOnTopControlsList when it gets on-top controls, and leaves both on
	/// Dispose.
	/// </summary>
	public partial class CustomSelfDrawPanel : IDisposable
	{
		public enum CSD_Text_Alignment
		{
			TOP_LEFT,
			TOP_CENTER,
			TOP_RIGHT,
			CENTER_LEFT,
			CENTER_CENTER,
			CENTER_RIGHT,
			BOTTOM_LEFT,
			BOTTOM_CENTER,
			BOTTOM_RIGHT
		}

		/// <summary>
		/// The control whose click (or mouse-down) delegate is running; the delegates take no
		/// arguments, so they read the control from here.
		/// </summary>
		public static CSDControl StaticClickedControl;

		/// <summary>
		/// While set, only this control and its children take input. A control that is in no panel
		/// blocks every control.
		/// </summary>
		public static CSDControl IsolatedControl;

		/// <summary>
		/// Set by the map input states while the camera is dragged or pinched.
		/// </summary>
		public static bool isMovingCamera;

		/// <summary>
		/// True once a click delegate has run in the current frame; Program clears it each frame.
		/// </summary>
		public static bool triggeredClickDelegateThisFrame;

		/// <summary>
		/// True while the pointer is held on a CSD control; Program clears it when the button is up.
		/// </summary>
		public static bool MouseIsOverCSDControl;

		/// <summary>
		/// Pointer travel, in pixels, after which a press on a click-through drag panel counts as a
		/// drag and no longer clicks the control beneath it.
		/// </summary>
		private const int DRAG_THRESHOLD = 10;

		// Every panel is handed the same InputState in a frame, so a new object marks a new frame.
		private static InputState frameInput;
		private static bool inputDown;
		private static bool inputPressed;
		private static bool inputReleased;
		private static Point inputPos;
		private static Point inputLastPos;
		private static Point pressPos;
		private static CSDControl pressedControl;
		private static CSDDragPanel draggedPanel;
		private static bool clickCancelled;
		private static CSDTextBoxUnity focusedTextBox;

		// Drawing state: the GUI group origin in screen space and the visible screen area.
		private static Point drawOffset;
		private static Rectangle drawClip;

		private readonly List<CSDControl> controls = new List<CSDControl>();
		private readonly List<CSDControl> onTopControls = new List<CSDControl>();

		public bool isPopUp;

		public bool Visible = true;

		public Point Location { get; set; }

		public Size Size { get; set; }

		public int Width
		{
			get { return Size.Width; }
			set { Size = new Size(value, Size.Height); }
		}

		public int Height
		{
			get { return Size.Height; }
			set { Size = new Size(Size.Width, value); }
		}

		public CustomSelfDrawPanel()
		{
			Program.GetControlsList.Add(this);
		}

		/// <summary>
		/// Kept from the Windows Forms panel; the Unity GUI always paints the whole panel.
		/// </summary>
		protected void SetStyle(ControlStyles flag, bool value)
		{
		}

		public void addControl(CSDControl control)
		{
			CSDControl.detach(control);
			control.attach(null, this);
			controls.Add(control);
		}

		/// <summary>
		/// Adds a control above every normal control of this panel, and puts the panel on Program's
		/// on-top list, so that it takes input before and draws after the main panels.
		/// </summary>
		public void addControlOnTop(CSDControl control)
		{
			CSDControl.detach(control);
			control.attach(null, this);
			onTopControls.Add(control);
			if (!Program.GetOnTopControlsList.Contains(this))
			{
				Program.GetControlsList.Remove(this);
				Program.GetOnTopControlsList.Add(this);
			}
		}

		public void removeControl(CSDControl control)
		{
			if (controls.Remove(control) || onTopControls.Remove(control))
			{
				control.attach(null, null);
			}
		}

		public void clearControls()
		{
			foreach (CSDControl control in controls)
			{
				control.attach(null, null);
			}
			foreach (CSDControl control in onTopControls)
			{
				control.attach(null, null);
			}
			controls.Clear();
			onTopControls.Clear();
		}

		public bool IsControlStillInList()
		{
			return Program.GetControlsList.Contains(this) || Program.GetOnTopControlsList.Contains(this) || Program.GetLoginControlsList.Contains(this);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Takes the panel off Program's lists, so it is neither updated nor drawn again.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			Program.GetControlsList.Remove(this);
			Program.GetOnTopControlsList.Remove(this);
			Program.GetLoginControlsList.Remove(this);
		}

		/// <summary>
		/// Runs each visible control's per-frame update (its own hook first, then its easing, then
		/// its children).
		/// </summary>
		public void updateUnity()
		{
			if (!Visible)
			{
				return;
			}
			for (int i = 0; i < controls.Count; i++)
			{
				controls[i].updateControl(Location);
			}
			for (int i = 0; i < onTopControls.Count; i++)
			{
				onTopControls[i].updateControl(Location);
			}
		}

		/// <summary>
		/// A press goes to the top-most control under the pointer that takes input, in the first
		/// panel (in Program's order) that has one; the click delegate runs once, on release, if
		/// the pointer is still over that control. Hidden or disabled controls take no input, and
		/// while a popup is open only popup panels do.
		/// </summary>
		public void UnityHandleInputUpdate(InputState input)
		{
			readInput(input);

			if (!Visible || (UnityPopUps.PopUpOpened && !isPopUp))
			{
				return;
			}
			if (!inputPressed || pressedControl != null || draggedPanel != null)
			{
				return;
			}

			CSDDragPanel dragTarget = null;
			CSDControl target = null;
			for (int i = onTopControls.Count - 1; i >= 0 && target == null; i--)
			{
				target = onTopControls[i].hitTest(Location, inputPos, false, ref dragTarget);
			}
			for (int i = controls.Count - 1; i >= 0 && target == null; i--)
			{
				target = controls[i].hitTest(Location, inputPos, false, ref dragTarget);
			}
			if (target == null && dragTarget == null)
			{
				return;
			}

			MouseIsOverCSDControl = true;
			if (dragTarget != null)
			{
				draggedPanel = dragTarget;
				InterfaceMgr.mouseDownOnDraggable = true;
				dragTarget.startDrag();
			}
			if (target != null)
			{
				pressedControl = target;
				target.press();
			}
		}

		/// <summary>
		/// Reads the frame's input once: press and release edges, drag updates, the release click
		/// and typing into the focused text box.
		/// </summary>
		private static void readInput(InputState input)
		{
			if (input == frameInput)
			{
				return;
			}
			frameInput = input;

			bool down = input.leftdown;
			inputPressed = down && !inputDown;
			inputReleased = !down && inputDown;
			inputDown = down;
			inputLastPos = inputPos;
			// A released touch reports no position, so the last held one is kept.
			if (down)
			{
				inputPos = input.mousePos;
			}

			if (inputPressed)
			{
				inputLastPos = inputPos;
				pressPos = inputPos;
				pressedControl = null;
				draggedPanel = null;
				clickCancelled = false;
				if (focusedTextBox != null && !focusedTextBox.DrawRectangle.Contains(inputPos))
				{
					focusedTextBox.blur();
				}
			}
			else if (inputDown)
			{
				if (pressedControl != null || draggedPanel != null)
				{
					MouseIsOverCSDControl = true;
				}
				if (draggedPanel != null)
				{
					if (draggedPanel.clickThrough && (Math.Abs(inputPos.X - pressPos.X) > DRAG_THRESHOLD || Math.Abs(inputPos.Y - pressPos.Y) > DRAG_THRESHOLD))
					{
						clickCancelled = true;
					}
					draggedPanel.drag(inputPos.X - inputLastPos.X, inputPos.Y - inputLastPos.Y);
				}
				if (pressedControl != null)
				{
					pressedControl.hold(inputPos);
				}
			}
			else if (inputReleased)
			{
				if (draggedPanel != null)
				{
					draggedPanel.endDrag();
					draggedPanel = null;
					InterfaceMgr.mouseDownOnDraggable = false;
				}
				if (pressedControl != null)
				{
					CSDControl released = pressedControl;
					pressedControl = null;
					released.release(!clickCancelled && released.isLive() && released.DrawRectangle.Contains(inputPos));
				}
			}

			if (focusedTextBox != null)
			{
				focusedTextBox.readKeys();
			}
		}

		/// <summary>
		/// Runs a control's click delegate as the clicked control of this frame.
		/// </summary>
		private static void runClick(CSDControl control, CSDControl.CSD_ClickDelegate click)
		{
			StaticClickedControl = control;
			triggeredClickDelegateThisFrame = true;
			click();
		}

		/// <summary>
		/// Draws every visible control through the Unity GUI; controls whose own rectangle lies
		/// outside the screen (or outside their clip area) are not drawn and are counted in
		/// Program.numCulled.
		/// </summary>
		public void drawUnity()
		{
			if (!Visible)
			{
				return;
			}
			drawOffset = Point.Empty;
			drawClip = new Rectangle(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
			for (int i = 0; i < controls.Count; i++)
			{
				controls[i].drawControl(Location);
			}
			for (int i = 0; i < onTopControls.Count; i++)
			{
				onTopControls[i].drawControl(Location);
			}
		}

		/// <summary>
		/// Whether a rectangle in the current GUI group's coordinates can be seen.
		/// </summary>
		private static bool isOnScreen(Rectangle rect)
		{
			rect.Offset(drawOffset);
			return drawClip.IntersectsWith(rect);
		}

		/// <summary>
		/// Opens a GUI group over a clip rectangle given in the current group's coordinates; returns
		/// false (opening nothing) when the area cannot be seen.
		/// </summary>
		private static bool beginClip(Rectangle clip, out Point savedOffset, out Rectangle savedClip)
		{
			savedOffset = drawOffset;
			savedClip = drawClip;
			Rectangle screenClip = clip;
			screenClip.Offset(drawOffset);
			screenClip.Intersect(drawClip);
			if (screenClip.Width <= 0 || screenClip.Height <= 0)
			{
				return false;
			}
			UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(clip.X, clip.Y, clip.Width, clip.Height));
			drawOffset = new Point(drawOffset.X + clip.X, drawOffset.Y + clip.Y);
			drawClip = screenClip;
			return true;
		}

		private static void endClip(Point savedOffset, Rectangle savedClip)
		{
			UnityEngine.GUI.EndGroup();
			drawOffset = savedOffset;
			drawClip = savedClip;
		}

		/// <summary>
		/// Draws a texture area tinted by a colour and faded by an alpha.
		/// </summary>
		private static void drawTexture(UnityEngine.Rect rect, UnityImage image, Color tint, float alpha)
		{
			if (image == null || image.UnityTexture2D == null)
			{
				return;
			}
			UnityEngine.Color colour = KingdomsUnity.UnityHelpers.ColorTransforms.SysDrawToUnityColor(tint);
			colour.a *= alpha;
			UnityEngine.GUI.color = colour;
			UnityEngine.GUI.DrawTextureWithTexCoords(rect, image.UnityTexture2D, image.uvArea);
		}

		private static UnityImage whiteFill;

		/// <summary>
		/// Fills a rectangle with one colour.
		/// </summary>
		private static void drawFill(UnityEngine.Rect rect, Color colour, float alpha)
		{
			if (whiteFill == null)
			{
				UnityEngine.Texture2D texture = new UnityEngine.Texture2D(1, 1);
				texture.SetPixel(0, 0, UnityEngine.Color.white);
				texture.Apply();
				whiteFill = new UnityImage(texture);
			}
			drawTexture(rect, whiteFill, colour, alpha);
		}
	}
}
