using System.Collections.Generic;
using System.Drawing;

namespace Kingdoms
{
	public partial class CustomSelfDrawPanel
	{
		/// <summary>
		/// Base of every self-drawn control: a position relative to its parent, a size, children
		/// drawn over it in the order they were added, and click, mouse-down and mouse-up delegates.
		/// A plain CSDControl draws nothing itself and serves as a container.
		/// </summary>
		public class CSDControl
		{
			public delegate void CSD_ClickDelegate();
			public delegate void CSD_MouseDownDelegate();
			public delegate void CSD_ValueChangedDelegate();

			public enum ButtonAnimationTypes
			{
				NONE,
				EASE
			}

			/// <summary>
			/// Pixels a pressed animated control is drawn lower, so a tap shows.
			/// </summary>
			private const int PRESS_OFFSET = 2;

			// The control waiting for a second tap to confirm its action.
			private static CSDControl confirmingControl;

			private Point position;
			private Size size;
			private readonly List<CSDControl> controls = new List<CSDControl>();
			internal CSDControl parent;
			internal CustomSelfDrawPanel parentPanel;

			private CSD_ClickDelegate clickDelegate;
			private CSD_ClickDelegate confirmDelegate;
			private string confirmText;
			private CSD_MouseDownDelegate mouseDownDelegate;
			private CSD_MouseDownDelegate mouseUpDelegate;
			private EaseController easeController;
			private Color colour = Color.White;
			private bool enabled = true;
			protected bool mouseDown;

			public bool Visible = true;
			public int Data;
			public long DataL;
			public object dataObject;
			public float Alpha = 1f;
			public float Rotate;
			public PointF RotateCentre;
			public ButtonAnimationTypes animationType;
			public bool isAnimated;

			/// <summary>
			/// A colour filled behind the control's own drawing; none while empty.
			/// </summary>
			public Color BackColor = Color.Empty;

			/// <summary>
			/// Clip area in the control's own coordinates: when set, the control and its children are
			/// drawn (and take input) only inside it.
			/// </summary>
			public Rectangle ClipRect;

			public static CSDControl StaticClickedControl
			{
				get { return CustomSelfDrawPanel.StaticClickedControl; }
				set { CustomSelfDrawPanel.StaticClickedControl = value; }
			}

			public virtual Point Position
			{
				get { return position; }
				set { position = value; }
			}

			public virtual Size Size
			{
				get { return size; }
				set { size = value; }
			}

			public virtual bool Enabled
			{
				get { return enabled; }
				set { enabled = value; }
			}

			public Point Location
			{
				get { return Position; }
				set { Position = value; }
			}

			/// <summary>
			/// X and Y move the control without the Position setter, as an ease does each frame (a
			/// Position override restarts the control's ease).
			/// </summary>
			public int X
			{
				get { return Position.X; }
				set { position.X = value; }
			}

			public int Y
			{
				get { return Position.Y; }
				set { position.Y = value; }
			}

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

			/// <summary>
			/// The control's area in its parent's coordinates.
			/// </summary>
			public Rectangle Rectangle
			{
				get { return new Rectangle(Position, Size); }
			}

			/// <summary>
			/// The control's area on the screen.
			/// </summary>
			public Rectangle DrawRectangle
			{
				get
				{
					Point location = Position;
					CSDControl control = this;
					while (control.parent != null)
					{
						control = control.parent;
						location.Offset(control.Position);
					}
					if (control.parentPanel != null)
					{
						location.Offset(control.parentPanel.Location);
					}
					return new Rectangle(location, Size);
				}
			}

			public List<CSDControl> Controls
			{
				get { return controls; }
			}

			#region Children

			public void addControl(CSDControl control)
			{
				addControl(control, -1);
			}

			/// <summary>
			/// Adds a child at a drawing layer (its index among the children); -1 puts it on top. A
			/// control has one parent, so adding it again moves it.
			/// </summary>
			public void addControl(CSDControl control, int layer)
			{
				detach(control);
				control.attach(this, null);
				if (layer < 0 || layer > controls.Count)
				{
					controls.Add(control);
				}
				else
				{
					controls.Insert(layer, control);
				}
			}

			public void addControlAtBack(CSDControl control)
			{
				addControl(control, 0);
			}

			public void removeControl(CSDControl control)
			{
				if (controls.Remove(control))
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
				controls.Clear();
			}

			internal static void detach(CSDControl control)
			{
				if (control.parent != null)
				{
					control.parent.removeControl(control);
				}
				else if (control.parentPanel != null)
				{
					control.parentPanel.removeControl(control);
				}
			}

			internal void attach(CSDControl newParent, CustomSelfDrawPanel panel)
			{
				parent = newParent;
				parentPanel = panel;
			}

			/// <summary>
			/// Kept from the Windows Forms controls; the Unity GUI redraws every frame.
			/// </summary>
			public void invalidate()
			{
			}

			/// <summary>
			/// Kept from the Windows Forms controls; the Unity GUI redraws every frame.
			/// </summary>
			public void Update()
			{
			}

			/// <summary>
			/// Sizes the control to hold all its children.
			/// </summary>
			public virtual void fitContents()
			{
				int right = 0;
				int bottom = 0;
				foreach (CSDControl control in controls)
				{
					right = System.Math.Max(right, control.Rectangle.Right);
					bottom = System.Math.Max(bottom, control.Rectangle.Bottom);
				}
				Size = new Size(right, bottom);
			}

			#endregion

			#region Layout

			private Size parentSize()
			{
				if (parent != null)
				{
					return parent.Size;
				}
				if (parentPanel != null)
				{
					return parentPanel.Size;
				}
				return Size.Empty;
			}

			public void centerHorizontally()
			{
				X = parentSize().Width / 2 - Width / 2;
			}

			public void centerHorizontally(int y)
			{
				Position = new Point(parentSize().Width / 2 - Width / 2, y);
			}

			public void centerVertically()
			{
				Y = parentSize().Height / 2 - Height / 2;
			}

			public void centerVertically(int x)
			{
				Position = new Point(x, parentSize().Height / 2 - Height / 2);
			}

			public void centerOnParent()
			{
				Size parentArea = parentSize();
				Position = new Point(parentArea.Width / 2 - Width / 2, parentArea.Height / 2 - Height / 2);
			}

			/// <summary>
			/// Takes the interface padding off each side of the size; the position is left alone.
			/// </summary>
			public void subtractPadding()
			{
				Size = new Size(Width - InterfaceMgr.padding * 2, Height - InterfaceMgr.padding * 2);
			}

			#endregion

			#region Delegates

			public void setClickDelegate(CSD_ClickDelegate callback)
			{
				clickDelegate = callback;
			}

			public void setMouseDownDelegate(CSD_MouseDownDelegate down, CSD_MouseDownDelegate up)
			{
				mouseDownDelegate = down;
				mouseUpDelegate = up;
			}

			public void setConfirmationDelegate(CSD_ClickDelegate callback)
			{
				setConfirmationDelegate(callback, string.Empty);
			}

			/// <summary>
			/// The first tap shows the confirmation text, a second tap on the same control runs the
			/// callback; tapping any other control in between starts over.
			/// </summary>
			public void setConfirmationDelegate(CSD_ClickDelegate callback, string confirmationText)
			{
				confirmDelegate = callback;
				confirmText = string.IsNullOrEmpty(confirmationText) ? CommonTypes.SK.Text("TOUCH_TapAgainToConfirm", "Tap again to confirm") : confirmationText;
			}

			#endregion

			#region Colour and easing

			public virtual void SetColor(Color c)
			{
				colour = c;
			}

			public virtual Color GetColor()
			{
				return colour;
			}

			/// <summary>
			/// Starts an ease on this control (null stops the current one); it advances each frame
			/// and is dropped when it has finished.
			/// </summary>
			public void SetEasingController(EaseController controller)
			{
				easeController = controller;
				if (controller != null)
				{
					controller.Init(this);
				}
			}

			public bool IsEasing()
			{
				return easeController != null && !easeController.finished;
			}

			#endregion

			#region Update and drawing

			/// <summary>
			/// Per-frame hook, run before the control's easing and its children's updates.
			/// </summary>
			public virtual void unityOverridableUpdate(Point parentLocation)
			{
			}

			/// <summary>
			/// Draws the control itself at Position + parentLocation; children are drawn after it.
			/// </summary>
			public virtual void draw(Point parentLocation)
			{
			}

			internal void updateControl(Point parentLocation)
			{
				if (!Visible)
				{
					return;
				}
				unityOverridableUpdate(parentLocation);
				EaseController ease = easeController;
				if (ease != null)
				{
					ease.Update(UnityEngine.Time.deltaTime);
					if (ease.finished && easeController == ease)
					{
						easeController = null;
					}
				}
				Point location = new Point(parentLocation.X + Position.X, parentLocation.Y + Position.Y);
				for (int i = 0; i < controls.Count; i++)
				{
					controls[i].updateControl(location);
				}
			}

			internal void drawControl(Point parentLocation)
			{
				if (!Visible)
				{
					return;
				}
				Point origin = parentLocation;
				if (mouseDown && (isAnimated || animationType == ButtonAnimationTypes.EASE))
				{
					origin.Y += PRESS_OFFSET;
				}
				Point location = new Point(origin.X + Position.X, origin.Y + Position.Y);

				Point savedOffset = Point.Empty;
				Rectangle savedClip = Rectangle.Empty;
				bool clipped = !ClipRect.IsEmpty;
				if (clipped)
				{
					Rectangle clip = new Rectangle(location.X + ClipRect.X, location.Y + ClipRect.Y, ClipRect.Width, ClipRect.Height);
					if (!beginClip(clip, out savedOffset, out savedClip))
					{
						Program.numCulled++;
						return;
					}
					// Inside the group, coordinates start at the clip area's corner.
					origin = new Point(origin.X - clip.X, origin.Y - clip.Y);
					location = new Point(location.X - clip.X, location.Y - clip.Y);
				}

				// A rotated control turns its children with it, about RotateCentre.
				UnityEngine.Matrix4x4 matrix = UnityEngine.GUI.matrix;
				if (Rotate != 0f)
				{
					UnityEngine.GUIUtility.RotateAroundPivot(Rotate, new UnityEngine.Vector2(location.X + RotateCentre.X, location.Y + RotateCentre.Y));
				}

				if (Size.Width > 0 && Size.Height > 0 && !isOnScreen(new Rectangle(location, Size)))
				{
					Program.numCulled++;
				}
				else
				{
					if (!BackColor.IsEmpty)
					{
						drawFill(toRect(location.X, location.Y, Size.Width, Size.Height), BackColor, Alpha);
					}
					draw(origin);
				}
				for (int i = 0; i < controls.Count; i++)
				{
					controls[i].drawControl(location);
				}
				if (Rotate != 0f)
				{
					UnityEngine.GUI.matrix = matrix;
				}

				if (clipped)
				{
					endClip(savedOffset, savedClip);
				}
			}

			#endregion

			#region Input

			/// <summary>
			/// Whether a press on this control is taken by it rather than passed to what lies below.
			/// </summary>
			internal virtual bool takesInput
			{
				get { return clickDelegate != null || confirmDelegate != null || mouseDownDelegate != null || mouseUpDelegate != null; }
			}

			/// <summary>
			/// Finds the top-most control at a screen point that takes input, children before their
			/// parent and later children before earlier ones. A click-through drag panel under the
			/// point is handed back separately and the search goes on beneath it.
			/// </summary>
			internal CSDControl hitTest(Point parentLocation, Point point, bool isolated, ref CSDDragPanel dragTarget)
			{
				if (!Visible || !Enabled)
				{
					return null;
				}
				Point location = new Point(parentLocation.X + Position.X, parentLocation.Y + Position.Y);
				if (!ClipRect.IsEmpty && !new Rectangle(location.X + ClipRect.X, location.Y + ClipRect.Y, ClipRect.Width, ClipRect.Height).Contains(point))
				{
					return null;
				}
				isolated = isolated || this == IsolatedControl;
				for (int i = controls.Count - 1; i >= 0; i--)
				{
					CSDControl hit = controls[i].hitTest(location, point, isolated, ref dragTarget);
					if (hit != null)
					{
						return hit;
					}
				}
				if ((IsolatedControl == null || isolated) && takesInput && new Rectangle(location, Size).Contains(point))
				{
					CSDDragPanel drag = this as CSDDragPanel;
					if (drag != null)
					{
						if (dragTarget == null)
						{
							dragTarget = drag;
						}
						if (drag.clickThrough)
						{
							return null;
						}
					}
					return this;
				}
				return null;
			}

			/// <summary>
			/// Whether the control is in a visible panel with every control up to it shown and enabled.
			/// </summary>
			internal bool isLive()
			{
				for (CSDControl control = this; control != null; control = control.parent)
				{
					if (!control.Visible || !control.Enabled)
					{
						return false;
					}
					if (control.parent == null)
					{
						return control.parentPanel != null && control.parentPanel.Visible;
					}
				}
				return false;
			}

			internal virtual void press()
			{
				mouseDown = true;
				if (mouseDownDelegate != null)
				{
					StaticClickedControl = this;
					mouseDownDelegate();
				}
			}

			internal virtual void hold(Point point)
			{
			}

			internal virtual void release(bool clicked)
			{
				mouseDown = false;
				if (mouseUpDelegate != null)
				{
					StaticClickedControl = this;
					mouseUpDelegate();
				}
				if (clicked)
				{
					click();
				}
			}

			internal virtual void click()
			{
				if (confirmDelegate != null)
				{
					if (confirmingControl != this)
					{
						confirmingControl = this;
						InterfaceMgr.Instance.showAlert(confirmText);
						return;
					}
					confirmingControl = null;
					runClick(this, confirmDelegate);
					return;
				}
				confirmingControl = null;
				if (clickDelegate != null)
				{
					runClick(this, clickDelegate);
				}
			}

			#endregion
		}
	}
}
