using System;
using System.Drawing;
using AssetLoading;

namespace Kingdoms
{
	public partial class CustomSelfDrawPanel
	{
		/// <summary>
		/// An invisible area that reports drags: while it is held, XDiff and YDiff are the
		/// pointer's movement this frame and the value-changed delegate runs when it moves. A
		/// click-through panel lets taps reach the controls beneath it, until the pointer has moved
		/// far enough to count as a drag.
		/// </summary>
		public class CSDDragPanel : CSDControl
		{
			public bool clickThrough;
			public BaseImage BackgroundImage;
			private CSD_ValueChangedDelegate valueChangedDelegate;
			private int xDiff;
			private int yDiff;

			public int XDiff
			{
				get { return xDiff; }
			}

			public int YDiff
			{
				get { return yDiff; }
			}

			public Rectangle ScreenRectangle
			{
				get { return DrawRectangle; }
			}

			public void setValueChangeDelegate(CSD_ValueChangedDelegate callback)
			{
				valueChangedDelegate = callback;
			}

			internal override bool takesInput
			{
				get { return true; }
			}

			internal void startDrag()
			{
				xDiff = 0;
				yDiff = 0;
				// A click-through panel is not the pressed control, so it gets its own down and up.
				if (clickThrough)
				{
					press();
				}
			}

			internal void drag(int dx, int dy)
			{
				xDiff = dx;
				yDiff = dy;
				if ((dx != 0 || dy != 0) && valueChangedDelegate != null)
				{
					valueChangedDelegate();
				}
			}

			internal void endDrag()
			{
				xDiff = 0;
				yDiff = 0;
				if (clickThrough)
				{
					release(false);
				}
			}
		}

		/// <summary>
		/// A slider: dragging the tab along the track sets Value between Min and Max in whole steps
		/// of StepValue, calling the value-changed delegate on each change and the release delegate
		/// when let go.
		/// </summary>
		public class CSDTrackBar : CSDControl
		{
			public int Value;
			public int Max = 10;
			public int Min;
			public int StepValue = 1;
			private CSD_ValueChangedDelegate valueChangedDelegate;
			private CSD_ValueChangedDelegate releaseDelegate;
			private Color tabColour = Color.White;
			private Color trackColour = Color.White;
			private BaseImage tabIcon;
			private BaseImage trackImage;
			private BaseImage tabImage;
			private int steps;

			public void Create(int width, int height)
			{
				Size = new Size(width, height);
			}

			/// <summary>
			/// A track image and five tab images, of which the first is drawn.
			/// </summary>
			public void Create(BaseImage track, BaseImage tab, BaseImage tab2, BaseImage tab3, BaseImage tab4, BaseImage tab5)
			{
				trackImage = track;
				tabImage = tab;
			}

			public void setValueChangeDelegate(CSD_ValueChangedDelegate callback)
			{
				valueChangedDelegate = callback;
			}

			public void setOnReleaseDelegate(CSD_ValueChangedDelegate callback)
			{
				releaseDelegate = callback;
			}

			public void SetTabColor(Color colour)
			{
				tabColour = colour;
			}

			public void SetTrackColor(Color colour)
			{
				trackColour = colour;
			}

			public void SetTabIcon(BaseImage icon)
			{
				tabIcon = icon;
			}

			/// <summary>
			/// Marks the track with a number of evenly spaced steps.
			/// </summary>
			public void addSteps(int count)
			{
				steps = count;
			}

			internal override bool takesInput
			{
				get { return true; }
			}

			internal override void press()
			{
				base.press();
				hold(inputPos);
			}

			internal override void hold(Point point)
			{
				int travel = Width - Height;
				float fraction = travel > 0 ? (float)(point.X - DrawRectangle.X - Height / 2) / travel : 0f;
				fraction = Math.Max(0f, Math.Min(1f, fraction));
				int step = Math.Max(1, StepValue);
				int value = Min + (int)Math.Round((Max - Min) * fraction / step) * step;
				value = Math.Max(Min, Math.Min(Max, value));
				if (value != Value)
				{
					Value = value;
					if (valueChangedDelegate != null)
					{
						valueChangedDelegate();
					}
				}
			}

			internal override void release(bool clicked)
			{
				base.release(clicked);
				if (releaseDelegate != null)
				{
					releaseDelegate();
				}
			}

			public override void draw(Point parentLocation)
			{
				int x = parentLocation.X + X;
				int y = parentLocation.Y + Y;
				int trackHeight = Math.Max(1, Height / 4);
				int trackY = y + Height / 2 - trackHeight / 2;
				if (trackImage != null)
				{
					drawTexture(toRect(x, y, Width, Height), trackImage, trackColour, Alpha);
				}
				else
				{
					drawFill(toRect(x + Height / 2, trackY, Width - Height, trackHeight), trackColour, Alpha);
				}
				for (int i = 0; i <= steps && steps > 0; i++)
				{
					int stepX = x + Height / 2 + (Width - Height) * i / steps;
					drawFill(toRect(stepX - trackHeight / 2, trackY - trackHeight, trackHeight, trackHeight * 3), trackColour, Alpha);
				}

				int range = Max - Min;
				int tabX = x + (range > 0 ? (Width - Height) * (Value - Min) / range : 0);
				if (tabImage != null)
				{
					drawTexture(toRect(tabX, y, Height, Height), tabImage, tabColour, Alpha);
				}
				else
				{
					drawFill(toRect(tabX, y, Height, Height), tabColour, Alpha);
				}
				if (tabIcon != null)
				{
					int inset = Height / 5;
					drawTexture(toRect(tabX + inset, y + inset, Height - inset * 2, Height - inset * 2), tabIcon, Color.White, Alpha);
				}
			}
		}
	}
}
