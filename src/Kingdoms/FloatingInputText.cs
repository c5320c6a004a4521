/*
 * Shows a borderless 500x19 form at a given screen point as one floating numeric input, kept in a
 * static field so only one exists at a time. When the form loses focus it parses its last stored
 * text and hands the number to the interface manager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Kingdoms
{
	[System.Reflection.ObfuscationAttribute()]
	public class FloatingInputText : MyFormBaseNoTopBarUnity
	{
		private static FloatingInputText Instance = null;
		private int maxValue = 1;
		public string lastString = string.Empty;
		bool inChange = false;
		private System.ComponentModel.IContainer components = null;

		public FloatingInputText()
		{
			InitializeComponent();
		}

		static public void open(int x, int y, int startingValue, int maxV, CustomSelfDrawPanel parent)
		{
			// Closing first means a second open replaces the current box instead of stacking
			// another one.
			close();
			Instance = new FloatingInputText();
			Instance.Location = new Point(x, y);
			Instance.init(startingValue, maxV);
			Instance.Show(parent);
		}

		static public void close()
		{
			if (Instance != null)
			{
				Instance.Close();
				// Clearing the field lets close be called again with no effect.
				Instance = null;
			}
		}

		public void init(int startingValue, int maxV)
		{
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
		}

		public Int32 getInt32FromString(string text)
		{
			// Empty text and any text Convert.ToInt32 rejects, such as "abc" or a value beyond
			// Int32 range, both give 0.
			if (text.Length == 0)
			{
				return 0;
			}

			try
			{
				return System.Convert.ToInt32(text);
			}
			catch (Exception)
			{
			}

			return 0;
		}

		private void FloatingInputText_Deactivate(object sender, EventArgs e)
		{
			InterfaceMgr.Instance.closeTextInput(getInt32FromString(lastString));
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
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(61, 38, 22);
			this.ClientSize = new System.Drawing.Size(500, 19);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximumSize = new System.Drawing.Size(500, 19);
			this.MinimumSize = new System.Drawing.Size(500, 19);
			this.Name = "FloatingInputText";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "FloatingInputText";
			this.ResumeLayout(false);
		}
	}
}
