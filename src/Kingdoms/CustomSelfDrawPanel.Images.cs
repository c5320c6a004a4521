using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;

namespace Kingdoms
{
	public partial class CustomSelfDrawPanel
	{
		private static UnityEngine.Rect toRect(int x, int y, int width, int height)
		{
			return new UnityEngine.Rect(x, y, width, height);
		}

		/// <summary>
		/// An image stretched over the control, tinted by Colorise; it can be scaled about its
		/// centre, turned upside down, tiled or drawn through a material.
		/// </summary>
		public class CSDImage : CSDControl
		{
			protected UnityImage image;
			public Color Colorise = Color.White;
			public double Scale = 1.0;
			public bool flip180;
			public bool Tile;
			public object ExtraInfo;
			public UnityEngine.Material CustomMaterial;

			/// <summary>
			/// A control that has no size yet takes the size of its first image.
			/// </summary>
			public UnityImage Image
			{
				get { return image; }
				set
				{
					image = value;
					if (Size.IsEmpty && value != null && value.UnityTexture2D != null)
					{
						Size = value.Size;
					}
				}
			}

			public void setScale(double scale)
			{
				Scale = scale;
			}

			public override void SetColor(Color c)
			{
				Colorise = c;
			}

			public override Color GetColor()
			{
				return Colorise;
			}

			public override void draw(Point parentLocation)
			{
				if (image == null || image.UnityTexture2D == null)
				{
					return;
				}
				float width = Size.Width * (float)Scale;
				float height = Size.Height * (float)Scale;
				UnityEngine.Rect rect = new UnityEngine.Rect(parentLocation.X + Position.X - (width - Size.Width) / 2f, parentLocation.Y + Position.Y - (height - Size.Height) / 2f, width, height);

				UnityEngine.Matrix4x4 matrix = UnityEngine.GUI.matrix;
				if (flip180)
				{
					UnityEngine.GUIUtility.RotateAroundPivot(180f, rect.center);
				}

				if (CustomMaterial != null)
				{
					UnityEngine.Graphics.DrawTexture(rect, image.UnityTexture2D, CustomMaterial);
				}
				else
				{
					UnityEngine.Rect texCoords = image.uvArea;
					if (Tile && image.Width > 0 && image.Height > 0)
					{
						texCoords = new UnityEngine.Rect(texCoords.x, texCoords.y, texCoords.width * Size.Width / image.Width, texCoords.height * Size.Height / image.Height);
					}
					UnityEngine.Color colour = KingdomsUnity.UnityHelpers.ColorTransforms.SysDrawToUnityColor(Colorise);
					colour.a *= Enabled ? Alpha : 0.5f;
					UnityEngine.GUI.color = colour;
					UnityEngine.GUI.DrawTextureWithTexCoords(rect, image.UnityTexture2D, texCoords);
				}
				UnityEngine.GUI.matrix = matrix;
			}
		}

		/// <summary>
		/// Plays a row of images over a set time, then calls back.
		/// </summary>
		public class CSDAnimatedImage : CSDImage
		{
			public BaseImage[] Images;
			private CSD_ClickDelegate onFinished;
			private float duration;
			private float elapsed;
			private bool running;

			public void start(CSD_ClickDelegate callback, float seconds)
			{
				onFinished = callback;
				duration = seconds;
				elapsed = 0f;
				running = Images != null && Images.Length > 0;
				if (running)
				{
					image = Images[0];
				}
			}

			public override void unityOverridableUpdate(Point parentLocation)
			{
				if (!running)
				{
					return;
				}
				elapsed += UnityEngine.Time.deltaTime;
				int frame = duration > 0f ? (int)(elapsed / duration * Images.Length) : Images.Length;
				image = Images[Math.Min(frame, Images.Length - 1)];
				if (elapsed >= duration)
				{
					running = false;
					if (onFinished != null)
					{
						onFinished();
					}
				}
			}
		}

		/// <summary>
		/// A rectangle filled with one colour.
		/// </summary>
		public class CSDFill : CSDControl
		{
			public Color FillColor = Color.White;

			public override void SetColor(Color c)
			{
				FillColor = c;
			}

			public override Color GetColor()
			{
				return FillColor;
			}

			public override void draw(Point parentLocation)
			{
				drawFill(toRect(parentLocation.X + X, parentLocation.Y + Y, Width, Height), FillColor, Alpha);
			}
		}

		/// <summary>
		/// A container whose children are seen only inside its ClipRect.
		/// </summary>
		public class CSDArea : CSDControl
		{
			// Hides every child; the caller then shows the ones it wants again.
			public void DisableSubControls()
			{
				foreach (CSDControl control in Controls)
				{
					control.Visible = false;
				}
			}
		}

		/// <summary>
		/// A faction flag in the four colours packed into the faction's flag data, drawn as
		/// stripes.
		/// </summary>
		public class CSDFactionFlagImage : CSDControl
		{
			private readonly Color[] colours = new Color[4];

			public CSDFactionFlagImage()
			{
				Size = new Size(40, 50);
			}

			public void createFromFlagData(int flagData)
			{
				int flag = 0;
				int colour1 = 0;
				int colour2 = 0;
				int colour3 = 0;
				int colour4 = 0;
				CommonTypes.FactionData.getFlagData(flagData, ref flag, ref colour1, ref colour2, ref colour3, ref colour4);
				colours[0] = CommonTypes.FactionData.getColour(colour1);
				colours[1] = CommonTypes.FactionData.getColour(colour2);
				colours[2] = CommonTypes.FactionData.getColour(colour3);
				colours[3] = CommonTypes.FactionData.getColour(colour4);
			}

			public override void draw(Point parentLocation)
			{
				int top = parentLocation.Y + Y;
				for (int i = 0; i < colours.Length; i++)
				{
					int bottom = parentLocation.Y + Y + Height * (i + 1) / colours.Length;
					drawFill(toRect(parentLocation.X + X, top, Width, bottom - top), colours[i], Alpha);
					top = bottom;
				}
			}
		}

		/// <summary>
		/// A panel that stretches to any size without stretching its corners: either nine images
		/// (corners, edges, middle) or one image cut into nine. Borders are drawn as rings around it,
		/// the first added innermost.
		/// </summary>
		public class CSDExtendingPanel : CSDControl
		{
			public Color tint = Color.White;
			private BaseImage[] parts;
			private BaseImage sliced;
			private readonly List<Color> borders = new List<Color>();

			public void Create(BaseImage topLeft, BaseImage top, BaseImage topRight, BaseImage left, BaseImage middle, BaseImage right, BaseImage bottomLeft, BaseImage bottom, BaseImage bottomRight)
			{
				parts = new BaseImage[] { topLeft, top, topRight, left, middle, right, bottomLeft, bottom, bottomRight };
				sliced = null;
			}

			public void CreateRounded()
			{
				sliced = AssetLoader.styleManager.ButtonNormal();
				parts = null;
			}

			public void CreateDark()
			{
				sliced = AssetLoader.styleManager.DarkTint();
				parts = null;
			}

			public void CreateInverseWhite()
			{
				sliced = AssetLoader.styleManager.LightTint();
				parts = null;
			}

			public void addBorder(Color colour)
			{
				borders.Add(colour);
			}

			public void removeBorders()
			{
				borders.Clear();
			}

			public override void SetColor(Color c)
			{
				tint = c;
			}

			public override Color GetColor()
			{
				return tint;
			}

			public override void draw(Point parentLocation)
			{
				int x = parentLocation.X + X;
				int y = parentLocation.Y + Y;
				if (parts != null)
				{
					drawParts(x, y);
				}
				else if (sliced != null)
				{
					drawSliced(x, y);
				}

				int thickness = Math.Max(1, InterfaceMgr.border);
				for (int i = 0; i < borders.Count; i++)
				{
					int outset = thickness * (i + 1);
					int width = Width + outset * 2;
					int height = Height + outset * 2;
					drawFill(toRect(x - outset, y - outset, width, thickness), borders[i], Alpha);
					drawFill(toRect(x - outset, y + Height + outset - thickness, width, thickness), borders[i], Alpha);
					drawFill(toRect(x - outset, y - outset, thickness, height), borders[i], Alpha);
					drawFill(toRect(x + Width + outset - thickness, y - outset, thickness, height), borders[i], Alpha);
				}
			}

			private void drawParts(int x, int y)
			{
				UnityImage topLeft = parts[0];
				UnityImage bottomRight = parts[8];
				int left = topLeft.Width;
				int top = topLeft.Height;
				int right = bottomRight.Width;
				int bottom = bottomRight.Height;
				int[] columns = { x, x + left, x + Width - right, x + Width };
				int[] rows = { y, y + top, y + Height - bottom, y + Height };
				for (int i = 0; i < 9; i++)
				{
					int column = i % 3;
					int row = i / 3;
					drawTexture(toRect(columns[column], rows[row], columns[column + 1] - columns[column], rows[row + 1] - rows[row]), parts[i], tint, Alpha);
				}
			}

			private void drawSliced(int x, int y)
			{
				UnityImage whole = sliced;
				if (whole == null || whole.UnityTexture2D == null)
				{
					return;
				}
				// Each corner is a third of the image, and never more than half the panel.
				int edge = Math.Min(Math.Min(whole.Width, whole.Height) / 3, Math.Min(Width, Height) / 2);
				float uEdge = whole.Width > 0 ? whole.uvArea.width * edge / whole.Width : 0f;
				float vEdge = whole.Height > 0 ? whole.uvArea.height * edge / whole.Height : 0f;
				UnityEngine.Rect uv = whole.uvArea;
				float[] us = { uv.x, uv.x + uEdge, uv.x + uv.width - uEdge, uv.x + uv.width };
				// Texture coordinates run upwards, so the top row of the image has the highest v.
				float[] vs = { uv.y + uv.height, uv.y + uv.height - vEdge, uv.y + vEdge, uv.y };
				int[] columns = { x, x + edge, x + Width - edge, x + Width };
				int[] rows = { y, y + edge, y + Height - edge, y + Height };

				UnityEngine.Color colour = KingdomsUnity.UnityHelpers.ColorTransforms.SysDrawToUnityColor(tint);
				colour.a *= Alpha;
				UnityEngine.GUI.color = colour;
				for (int i = 0; i < 9; i++)
				{
					int column = i % 3;
					int row = i / 3;
					UnityEngine.Rect texCoords = new UnityEngine.Rect(us[column], vs[row + 1], us[column + 1] - us[column], vs[row] - vs[row + 1]);
					UnityEngine.GUI.DrawTextureWithTexCoords(toRect(columns[column], rows[row], columns[column + 1] - columns[column], rows[row + 1] - rows[row]), whole.UnityTexture2D, texCoords);
				}
			}
		}

		/// <summary>
		/// A panel that stretches sideways: a left cap, a stretched middle and a right cap, tinted
		/// together.
		/// </summary>
		public class CSDHorzExtendingPanel : CSDControl
		{
			public Color tint = Color.White;
			public CSDImage Left = new CSDImage();
			private readonly CSDImage middle = new CSDImage();
			private readonly CSDImage right = new CSDImage();

			/// <summary>
			/// Adds the three images at their own sizes and lays them out over the current width.
			/// </summary>
			public void Create(BaseImage left, BaseImage mid, BaseImage right)
			{
				setCap(Left, left);
				setCap(middle, mid);
				setCap(this.right, right);
				addControl(Left);
				addControl(middle);
				addControl(this.right);
				resize();
			}

			/// <summary>
			/// As Create, with the caps scaled to the panel's height.
			/// </summary>
			public void CreateTouchscreenButton(BaseImage left, BaseImage mid, BaseImage right)
			{
				Create(left, mid, right);
				fitCapsToHeight(Left.Image.Width * Height / Math.Max(1, Left.Image.Height), this.right.Image.Width * Height / Math.Max(1, this.right.Image.Height));
			}

			/// <summary>
			/// As Create, for round caps: each cap is half as wide as the panel is high.
			/// </summary>
			public void CreateTouchscreenButtonHack(BaseImage left, BaseImage mid, BaseImage right)
			{
				Create(left, mid, right);
				fitCapsToHeight(Height / 2, Height / 2);
			}

			private static void setCap(CSDImage cap, BaseImage baseImage)
			{
				UnityImage capImage = baseImage;
				cap.Image = capImage;
				if (capImage != null && capImage.UnityTexture2D != null)
				{
					cap.Size = capImage.Size;
				}
			}

			private void fitCapsToHeight(int leftWidth, int rightWidth)
			{
				Left.Size = new Size(leftWidth, Height);
				middle.Height = Height;
				right.Size = new Size(rightWidth, Height);
				resize();
			}

			/// <summary>
			/// Lays the caps at the two ends and stretches the middle between them.
			/// </summary>
			public void resize()
			{
				Left.Position = new Point(0, 0);
				right.Position = new Point(Width - right.Width, 0);
				middle.Position = new Point(Left.Width, 0);
				middle.Size = new Size(Math.Max(0, Width - Left.Width - right.Width), Left.Height);
			}

			public override void SetColor(Color c)
			{
				tint = c;
			}

			public override Color GetColor()
			{
				return tint;
			}

			public override void draw(Point parentLocation)
			{
				Left.Colorise = middle.Colorise = right.Colorise = tint;
				Left.Alpha = middle.Alpha = right.Alpha = Alpha;
			}
		}

		/// <summary>
		/// A bar filled in proportion to a value against a maximum: sideways from the left, or
		/// upwards from the bottom. A value past the maximum fills it with the over-max image and a
		/// negative one with the negative image.
		/// </summary>
		public class CSDFillBar : CSDControl
		{
			public enum CSDFillBarDirection
			{
				HORIZONTAL,
				VERTICAL
			}

			public CSDFillBarDirection direction = CSDFillBarDirection.HORIZONTAL;
			public BaseImage underMaxImage;
			public BaseImage overMaxImage;
			public BaseImage negativeImage;
			public CSDLabel Text;
			private double current;
			private double maximum;

			public void setValues(double cur, double max)
			{
				current = cur;
				maximum = max;
			}

			public override void draw(Point parentLocation)
			{
				int x = parentLocation.X + X;
				int y = parentLocation.Y + Y;
				drawTexture(toRect(x, y, Width, Height), AssetLoader.styleManager.DarkTint(), Color.White, Alpha);

				BaseImage fill;
				double fraction;
				if (current < 0)
				{
					fill = negativeImage != null ? negativeImage : AssetLoader.styleManager.ButtonCancel();
					fraction = 1.0;
				}
				else if (current > maximum)
				{
					fill = overMaxImage != null ? overMaxImage : AssetLoader.styleManager.ButtonNormal();
					fraction = 1.0;
				}
				else
				{
					fill = underMaxImage != null ? underMaxImage : AssetLoader.styleManager.ButtonConfirm();
					fraction = maximum > 0 ? current / maximum : 0.0;
				}

				if (direction == CSDFillBarDirection.VERTICAL)
				{
					int filled = (int)(Height * fraction);
					drawTexture(toRect(x, y + Height - filled, Width, filled), fill, Color.White, Alpha);
				}
				else
				{
					drawTexture(toRect(x, y, (int)(Width * fraction), Height), fill, Color.White, Alpha);
				}
			}
		}
	}
}
