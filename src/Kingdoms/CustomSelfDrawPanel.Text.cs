using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;

namespace Kingdoms
{
	public partial class CustomSelfDrawPanel
	{
		/// <summary>
		/// Smallest font size the fitting methods shrink a text to.
		/// </summary>
		private const int MIN_FONT_SIZE = 6;

		/// <summary>
		/// The size a text takes in a style: on one line, or wrapped when it is wider than a given
		/// width (0 for no limit).
		/// </summary>
		private static Size measureText(UnityEngine.GUIStyle style, string text, int width)
		{
			UnityEngine.GUIContent content = new UnityEngine.GUIContent(text);
			UnityEngine.Vector2 line = style.CalcSize(content);
			if (width > 0 && line.x > width)
			{
				return new Size(width, (int)Math.Ceiling(style.CalcHeight(content, width)));
			}
			return new Size((int)Math.Ceiling(line.x), (int)Math.Ceiling(line.y));
		}

		/// <summary>
		/// Draws a text placed in an area by its alignment, with an optional drop shadow one pixel
		/// down and right.
		/// </summary>
		private static void drawText(Rectangle area, string text, CSD_Text_Alignment alignment, UnityEngine.GUIStyle style, Size textSize, Color colour, Color shadow, float alpha)
		{
			// The alignments run left, centre, right along each of the rows top, centre, bottom.
			int column = (int)alignment % 3;
			int row = (int)alignment / 3;
			int x = area.X + (area.Width - textSize.Width) * column / 2;
			int y = area.Y + (area.Height - textSize.Height) * row / 2;
			if (!shadow.IsEmpty)
			{
				setGuiColour(shadow, alpha);
				UnityEngine.GUI.Label(toRect(x + 1, y + 1, textSize.Width, textSize.Height), text, style);
			}
			setGuiColour(colour, alpha);
			UnityEngine.GUI.Label(toRect(x, y, textSize.Width, textSize.Height), text, style);
		}

		private static void setGuiColour(Color colour, float alpha)
		{
			UnityEngine.Color unityColour = KingdomsUnity.UnityHelpers.ColorTransforms.SysDrawToUnityColor(colour);
			unityColour.a *= alpha;
			UnityEngine.GUI.color = unityColour;
		}

		private static void applyFont(UnityEngine.GUIStyle style, FontManager.FontUnityPackage font)
		{
			if (font != null && font.font != null)
			{
				style.fontSize = font.font.fontSize;
				style.fontStyle = font.font.fontStyle;
			}
		}

		/// <summary>
		/// A text in a font and colour, placed in the control's area by its alignment.
		/// </summary>
		public class CSDLabel : CSDControl
		{
			private string text = string.Empty;
			private FontManager.FontUnityPackage font;
			private FontStyle fontStyle = FontStyle.Regular;
			private readonly UnityEngine.GUIStyle fontUnityStyle = new UnityEngine.GUIStyle();
			private bool autoSize;
			public CSD_Text_Alignment Alignment = CSD_Text_Alignment.TOP_LEFT;
			public Color Color = Color.Black;
			public Color DropShadowColor = Color.Empty;
			public BaseImage BackgroundImage;

			#region Ready-styled labels

			private static CSDLabel styled(float size, FontStyle style)
			{
				CSDLabel label = new CSDLabel();
				label.fontStyle = style;
				label.Font = FontManager.GetFont("Arial", size, style);
				label.Color = AssetLoader.styleManager.DarkTextColor();
				return label;
			}

			public static CSDLabel ButtonText()
			{
				return styled(AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
			}

			public static CSDLabel LabelText()
			{
				return styled(AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
			}

			public static CSDLabel HeaderText()
			{
				return styled(AssetLoader.styleManager.HeaderTextSize(), FontStyle.Bold);
			}

			public static CSDLabel BodyText()
			{
				return styled(AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
			}

			public static CSDLabel TitleText()
			{
				return styled(AssetLoader.styleManager.HeaderTextSize(), FontStyle.Bold);
			}

			public static CSDLabel TutorialText()
			{
				return styled(AssetLoader.styleManager.TutorialTextSize(), FontStyle.Regular);
			}

			#endregion

			public string Text
			{
				get { return text; }
				set
				{
					text = value == null ? string.Empty : value;
					if (autoSize)
					{
						Size = TextSize;
					}
				}
			}

			/// <summary>
			/// While set, the label keeps the size of its text.
			/// </summary>
			public bool AutoSize
			{
				get { return autoSize; }
				set
				{
					autoSize = value;
					if (autoSize)
					{
						Size = TextSize;
					}
				}
			}

			public FontManager.FontUnityPackage Font
			{
				get { return font; }
				set
				{
					font = value;
					applyFont(fontUnityStyle, value);
					if (autoSize)
					{
						Size = TextSize;
					}
				}
			}

			/// <summary>
			/// The style the text is measured and drawn with.
			/// </summary>
			public UnityEngine.GUIStyle FontUnityStyle
			{
				get { return fontUnityStyle; }
			}

			/// <summary>
			/// The size of the text, wrapped at the label's width when it has one.
			/// </summary>
			public Size TextSize
			{
				get { return measureText(fontUnityStyle, text, Width); }
			}

			public void SetFontSize(float size)
			{
				Font = FontManager.GetFont("Arial", size, fontStyle);
			}

			public void SetFontStyle(FontStyle style)
			{
				fontStyle = style;
				Font = FontManager.GetFont("Arial", fontUnityStyle.fontSize > 0 ? fontUnityStyle.fontSize : AssetLoader.styleManager.LabelTextSize(), style);
			}

			public void clearDropShadow()
			{
				DropShadowColor = Color.Empty;
			}

			/// <summary>
			/// Shrinks the font until the text fits on one row of the label's width.
			/// </summary>
			public void FitTextOnRow()
			{
				while (fontUnityStyle.fontSize > MIN_FONT_SIZE && measureText(fontUnityStyle, text, 0).Width > Width)
				{
					fontUnityStyle.fontSize--;
				}
			}

			/// <summary>
			/// Shrinks the font until the text, wrapped at the label's width, fits its height.
			/// </summary>
			public void FitTextInSize()
			{
				while (fontUnityStyle.fontSize > MIN_FONT_SIZE && TextSize.Height > Height)
				{
					fontUnityStyle.fontSize--;
				}
			}

			/// <summary>
			/// Sets the width and takes the height of the text wrapped at it.
			/// </summary>
			public void fitIntoWidth(int width)
			{
				Width = width;
				Height = TextSize.Height;
			}

			public override void fitContents()
			{
				Size = TextSize;
			}

			public override void SetColor(Color c)
			{
				Color = c;
			}

			public override Color GetColor()
			{
				return Color;
			}

			public override void draw(Point parentLocation)
			{
				Rectangle area = new Rectangle(parentLocation.X + X, parentLocation.Y + Y, Width, Height);
				if (BackgroundImage != null)
				{
					drawTexture(toRect(area.X, area.Y, area.Width, area.Height), BackgroundImage, Color.White, Alpha);
				}
				if (text.Length > 0)
				{
					drawText(area, text, Alignment, fontUnityStyle, TextSize, Color, DropShadowColor, Alpha);
				}
			}
		}

		/// <summary>
		/// A button: an image tinted by tint (ImageNormAndOver also while pressed) with a text
		/// label over it, and optionally an icon left of the text. It plays its sounds on press and
		/// on click.
		/// </summary>
		public class CSDButton : CSDControl
		{
			private readonly CSDLabel text = new CSDLabel();
			private CSDImage icon;
			private BaseImage imageOver;
			private BaseImage imageNorm;
			public Color tint = Color.White;
			public string buttonDownSFX = string.Empty;
			public string buttonUpSFX = string.Empty;
			public string sTag;

			public CSDButton()
			{
				text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				text.Color = Color.White;
				addControl(text);
			}

			public static CSDButton StandardButton(string label)
			{
				CSDButton button = StandardButton(InterfaceMgr.minButtonSize.Width * 3, InterfaceMgr.minButtonSize.Height);
				button.Text.Text = label;
				return button;
			}

			public static CSDButton StandardButton(int width)
			{
				return StandardButton(width, InterfaceMgr.minButtonSize.Height);
			}

			public static CSDButton StandardButton(int width, int height)
			{
				CSDButton button = new CSDButton();
				button.SetAsStandardButton();
				button.Size = new Size(width, height);
				return button;
			}

			/// <summary>
			/// Breaks a text at the space nearest its middle; a text without spaces is kept whole.
			/// </summary>
			public static string splitStringAcrossTwoLines(string line)
			{
				int middle = line.Length / 2;
				int before = line.LastIndexOf(' ', middle);
				int after = line.IndexOf(' ', middle);
				int split = before < 0 ? after : (after < 0 || middle - before <= after - middle ? before : after);
				if (split < 0)
				{
					return line;
				}
				return line.Substring(0, split) + "\n" + line.Substring(split + 1);
			}

			public CSDLabel Text
			{
				get { return text; }
			}

			/// <summary>
			/// A button that has no size yet takes the size of its first image.
			/// </summary>
			public BaseImage ImageNorm
			{
				get { return imageNorm; }
				set
				{
					imageNorm = value;
					if (Size.IsEmpty && value != null)
					{
						Size = value.Size;
					}
				}
			}

			/// <summary>
			/// Resets the button to the image's own size.
			/// </summary>
			public BaseImage ImageNormAndOver
			{
				get { return ImageNorm; }
				set
				{
					ImageNorm = value;
					imageOver = value;
					Size = value.Size;
				}
			}

			public bool MouseDownFlag
			{
				get { return mouseDown; }
			}

			public bool Active
			{
				get { return isLive(); }
			}

			public override Size Size
			{
				get { return base.Size; }
				set
				{
					base.Size = value;
					layoutText();
				}
			}

			private void layoutText()
			{
				if (icon == null)
				{
					text.Position = new Point(0, 0);
					text.Size = Size;
					return;
				}
				int iconSide = Math.Max(0, Height - InterfaceMgr.border * 2);
				icon.Size = new Size(iconSide, iconSide);
				icon.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
				text.Position = new Point(icon.Rectangle.Right, 0);
				text.Size = new Size(Math.Max(0, Width - icon.Rectangle.Right - InterfaceMgr.border), Height);
			}

			public void SetAsStandardButton()
			{
				ImageNorm = AssetLoader.styleManager.ButtonNormal();
				text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
				text.Color = AssetLoader.styleManager.LightTextColor();
			}

			public void SetAsWideCircle(int width)
			{
				SetAsWideCircle(width, InterfaceMgr.minButtonSize.Height);
			}

			/// <summary>
			/// A rounded bar holding a line of text.
			/// </summary>
			public void SetAsWideCircle(int width, int height)
			{
				SetAsStandardButton();
				Size = new Size(width, height);
			}

			/// <summary>
			/// A rounded bar with an icon at its left end and the text beside it.
			/// </summary>
			public void SetAsWideResourceCircle(int width, BaseImage iconImage)
			{
				if (icon == null)
				{
					icon = new CSDImage();
					addControl(icon);
				}
				icon.Image = iconImage;
				SetAsWideCircle(width);
			}

			public void SetWideResouceCircleTextColor(Color colour)
			{
				text.Color = colour;
			}

			public void setRoundImage()
			{
				ImageNorm = GFXLibrary.TouchFilledCircle;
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
				BaseImage shown = mouseDown && imageOver != null ? imageOver : ImageNorm;
				if (shown != null)
				{
					drawTexture(toRect(parentLocation.X + X, parentLocation.Y + Y, Width, Height), shown, tint, Enabled ? Alpha : Alpha * 0.5f);
				}
			}

			internal override void press()
			{
				base.press();
				if (!string.IsNullOrEmpty(buttonDownSFX))
				{
					GameEngine.Instance.playInterfaceSound(buttonDownSFX);
				}
			}

			internal override void click()
			{
				if (!string.IsNullOrEmpty(buttonUpSFX))
				{
					GameEngine.Instance.playInterfaceSound(buttonUpSFX);
				}
				base.click();
			}
		}

		/// <summary>
		/// An editable text: a tap gives it the keyboard, typed characters go in until another
		/// place is tapped (or Return, when new lines are off). GotFocus, LostFocus and
		/// TextChanged are called with the text box as sender.
		/// </summary>
		public class CSDTextBoxUnity : CSDControl
		{
			private string text = string.Empty;
			private FontManager.FontUnityPackage font;
			private readonly UnityEngine.GUIStyle style = new UnityEngine.GUIStyle();
			public CSD_Text_Alignment Alignment = CSD_Text_Alignment.TOP_LEFT;
			public Color Color = Color.Black;
			public EventHandler GotFocus;
			public EventHandler LostFocus;
			public EventHandler TextChanged;
			public bool HideBackground;
			public bool ReadOnly;
			public bool IsPassword;
			public bool DisableNewLines;
			public int MaxLength;

			public string Text
			{
				get { return text; }
				set
				{
					string newText = value == null ? string.Empty : value;
					if (newText == text)
					{
						return;
					}
					text = newText;
					if (TextChanged != null)
					{
						TextChanged(this, EventArgs.Empty);
					}
				}
			}

			public void SetText(string newText)
			{
				Text = newText;
			}

			public FontManager.FontUnityPackage Font
			{
				get { return font; }
				set
				{
					font = value;
					applyFont(style, value);
				}
			}

			public Size TextSize
			{
				get { return measureText(style, shownText(), Width); }
			}

			private string shownText()
			{
				return IsPassword ? new string('*', text.Length) : text;
			}

			internal override bool takesInput
			{
				get { return !ReadOnly; }
			}

			internal override void click()
			{
				if (focusedTextBox != this)
				{
					if (focusedTextBox != null)
					{
						focusedTextBox.blur();
					}
					focusedTextBox = this;
					if (GotFocus != null)
					{
						GotFocus(this, EventArgs.Empty);
					}
				}
				base.click();
			}

			internal void blur()
			{
				if (focusedTextBox != this)
				{
					return;
				}
				focusedTextBox = null;
				if (LostFocus != null)
				{
					LostFocus(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Takes the characters typed this frame: backspace deletes, Return ends the editing or
			/// starts a new line.
			/// </summary>
			internal void readKeys()
			{
				string typed = UnityEngine.Input.inputString;
				if (string.IsNullOrEmpty(typed) || ReadOnly)
				{
					return;
				}
				string edited = text;
				foreach (char c in typed)
				{
					if (c == '\b')
					{
						if (edited.Length > 0)
						{
							edited = edited.Substring(0, edited.Length - 1);
						}
					}
					else if (c == '\n' || c == '\r')
					{
						if (DisableNewLines)
						{
							Text = edited;
							blur();
							return;
						}
						edited += "\n";
					}
					else if (MaxLength <= 0 || edited.Length < MaxLength)
					{
						edited += c;
					}
				}
				Text = edited;
			}

			public override void draw(Point parentLocation)
			{
				Rectangle area = new Rectangle(parentLocation.X + X, parentLocation.Y + Y, Width, Height);
				if (!HideBackground)
				{
					drawFill(toRect(area.X, area.Y, area.Width, area.Height), Color.White, Alpha);
				}
				if (text.Length > 0)
				{
					drawText(area, shownText(), Alignment, style, TextSize, Color, Color.Empty, Alpha);
				}
			}
		}

		/// <summary>
		/// A tick box with a label beside it; a tap flips Checked.
		/// </summary>
		public class CSDCheckBox : CSDControl
		{
			public bool Checked;
			public CSDLabel CBLabel = new CSDLabel();

			public CSDCheckBox()
			{
				addControl(CBLabel);
			}

			/// <summary>
			/// A square box as high as the control, with the label filling the rest of the width.
			/// </summary>
			public void SetAsStandardCheckBox()
			{
				CBLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
				CBLabel.Position = new Point(Height + InterfaceMgr.padding, 0);
				CBLabel.Size = new Size(Math.Max(0, Width - Height - InterfaceMgr.padding), Height);
			}

			internal override bool takesInput
			{
				get { return true; }
			}

			internal override void click()
			{
				Checked = !Checked;
				base.click();
			}

			public override void draw(Point parentLocation)
			{
				int x = parentLocation.X + X;
				int y = parentLocation.Y + Y;
				drawFill(toRect(x, y, Height, Height), Color.White, Alpha);
				if (Checked)
				{
					int inset = Height / 4;
					drawFill(toRect(x + inset, y + inset, Height - inset * 2, Height - inset * 2), Color.Black, Alpha);
				}
			}
		}

		/// <summary>
		/// One entry of a list box.
		/// </summary>
		public class CSDListItem
		{
			public string Text;
		}

		/// <summary>
		/// A list of text rows of fixed height; a tap selects the row under it.
		/// </summary>
		public class CSDListBox : CSDControl
		{
			private List<CSDListItem> items = new List<CSDListItem>();
			private readonly UnityEngine.GUIStyle style = new UnityEngine.GUIStyle();
			private int rowHeight = 1;
			private int selected = -1;

			public void Create(int visibleRows, int height)
			{
				rowHeight = Math.Max(1, height);
			}

			public void populate(List<CSDListItem> list)
			{
				items = list;
				selected = -1;
			}

			public CSDListItem getSelectedItem()
			{
				return selected >= 0 && selected < items.Count ? items[selected] : null;
			}

			internal override bool takesInput
			{
				get { return true; }
			}

			internal override void click()
			{
				int row = (inputPos.Y - DrawRectangle.Y) / rowHeight;
				if (row >= 0 && row < items.Count)
				{
					selected = row;
				}
				base.click();
			}

			public override void draw(Point parentLocation)
			{
				int x = parentLocation.X + X;
				int y = parentLocation.Y + Y;
				drawFill(toRect(x, y, Width, Height), Color.White, Alpha);
				for (int i = 0; i < items.Count && (i + 1) * rowHeight <= Height; i++)
				{
					Rectangle row = new Rectangle(x, y + i * rowHeight, Width, rowHeight);
					if (i == selected)
					{
						drawFill(toRect(row.X, row.Y, row.Width, row.Height), Color.LightBlue, Alpha);
					}
					string rowText = items[i].Text == null ? string.Empty : items[i].Text;
					drawText(row, rowText, CSD_Text_Alignment.CENTER_LEFT, style, measureText(style, rowText, 0), Color.Black, Color.Empty, Alpha);
				}
			}
		}
	}
}
