/*
 * Draws a half-transparent black fill across the configured screen size, as a dimming layer inside
 * a grey-out window. init places the panel at the window's location, adds it to the window's
 * popup, then sizes and attaches the fill. ResizeGreyOutUnity must run after the screen size
 * changes so the fill keeps covering it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Kingdoms
{
    [System.Reflection.ObfuscationAttribute()]
	public class GreyOutPanel : CustomSelfDrawPanel
	{
		private System.ComponentModel.IContainer components = null;
		private CSDFill fillRect = new CSDFill();


		public GreyOutPanel()
		{
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint, true);
		}

		public void init(GreyOutWindow parent)
		{
			this.Location = new Point(parent.Location.X, parent.Location.Y);	

			parent.AddToPopUp(this);

			fillRect.Size = new Size(Program.mySettings.ScreenWidth, Program.mySettings.ScreenHeight);
			// Alpha 128 of 255 lets about half of what lies beneath show through.
			fillRect.FillColor = Color.FromArgb(128, 0, 0, 0);
			fillRect.Position = new Point(0, 0);

			this.Visible = true;
			this.addControl(fillRect);
		}

		public void ResizeGreyOutUnity()
		{
			fillRect.Size = new Size(Program.mySettings.ScreenWidth, Program.mySettings.ScreenHeight);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		}
	}
}
