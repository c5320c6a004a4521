using System;
using System.Drawing;
using System.Windows.Forms;
using AssetLoading;

namespace Kingdoms
{
	/// <summary>
	/// A window drawn with CSD controls where the desktop client had a form: a client area of
	/// ClientSize, centred on the screen, filled with BackColor, shown as a popup (while one is
	/// open only popups take input) until Close. The form settings that shaped only a desktop
	/// window are kept as plain values.
	/// </summary>
	public class MyFormBaseNoTopBarUnity : UnityPopUps
	{
		private readonly CSDFill background = new CSDFill();

		public string Text = string.Empty;
		public string Name = string.Empty;
		public bool ControlBox = true;
		public bool ShowIcon = true;
		public bool ShowInTaskbar = true;
		public Size MaximumSize;
		public Size MinimumSize;
		public AutoScaleMode AutoScaleMode;
		public FormBorderStyle FormBorderStyle;
		public FormStartPosition StartPosition;

		public MyFormBaseNoTopBarUnity()
		{
			background.FillColor = AssetLoader.styleManager.DarkTextColor();
			addControl(background);
		}

		public Color BackColor
		{
			get { return background.FillColor; }
			set { background.FillColor = value; }
		}

		public Size ClientSize
		{
			get { return Size; }
			set
			{
				Size = value;
				background.Size = value;
				Location = new Point((UnityEngine.Screen.width - value.Width) / 2, (UnityEngine.Screen.height - value.Height) / 2);
			}
		}

		public void ResumeLayout(bool performLayout)
		{
		}

		public void Show(CustomSelfDrawPanel parent)
		{
			Visible = true;
		}

		/// <summary>
		/// Takes the window and its popup state away; it is not drawn again.
		/// </summary>
		public void Close()
		{
			ClosePopup();
			Dispose();
		}
	}

	/// <summary>
	/// A window with a top bar that shows its Title; the content sits below the bar.
	/// </summary>
	public class MyFormBase : MyFormBaseNoTopBarUnity
	{
		public const int TOP_BAR_HEIGHT = 34;

		private readonly CSDLabel titleLabel = CSDLabel.TitleText();

		public MyFormBase()
		{
			titleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			titleLabel.Color = AssetLoader.styleManager.LightTextColor();
			addControl(titleLabel);
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set
			{
				titleLabel.Size = new Size(Width, TOP_BAR_HEIGHT);
				titleLabel.Text = value;
			}
		}
	}

	/// <summary>
	/// The help link of a window: a question-mark button that opens the help page of a topic.
	/// </summary>
	public static class WikiLinkControl
	{
		public static void init(CustomSelfDrawPanel form, int pageID, Point position)
		{
			CustomSelfDrawPanel.CSDButton button = new CustomSelfDrawPanel.CSDButton();
			button.ImageNorm = GFXLibrary.TouchHelpQuestionMark;
			button.Size = InterfaceMgr.MicroIconSize;
			button.Position = position;
			button.setClickDelegate(delegate
			{
				UnityEngine.Application.OpenURL(URLs.ProfileProtocol + "://" + URLs.ProfileServerAddressWeb + "/help/?page=" + pageID);
			});
			form.addControl(button);
		}
	}
}
