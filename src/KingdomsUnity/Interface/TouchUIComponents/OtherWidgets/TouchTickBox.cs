using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	/// <summary>
	/// A tick box with its label to the right. A tap flips it and reports the new state through
	/// OnToggle; a locked box shows its state but ignores taps.
	/// </summary>
	public class TouchTickBox : CSDControl
	{
		public delegate void ToggleDelegate(bool ticked);

		public ToggleDelegate OnToggle;

		private bool m_locked;
		private bool m_ticked;
		private CSDImage box = new CSDImage();
		private CSDLabel label = CSDLabel.LabelText();

		public TouchTickBox(bool locked)
		{
			m_locked = locked;

			box.Image = GFXLibrary.TouchTickboxUnticked;
			box.Size = InterfaceMgr.IconSize;
			addControl(box);

			label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			addControl(label);

			Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height);
			setClickDelegate(toggle);
		}

		public bool Ticked
		{
			get { return m_ticked; }
			set
			{
				m_ticked = value;
				box.Image = m_ticked ? GFXLibrary.TouchTickboxTicked : GFXLibrary.TouchTickboxUnticked;
			}
		}

		public string Text
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		/// <summary>
		/// The box is centred down the left edge and the label fills the rest of the width.
		/// </summary>
		public override Size Size
		{
			get { return base.Size; }
			set
			{
				base.Size = value;
				box.Position = new Point(0, value.Height / 2 - box.Height / 2);
				label.Position = new Point(box.Rectangle.Right + InterfaceMgr.padding, 0);
				label.Size = new Size(value.Width - label.X, value.Height);
			}
		}

		/// <summary>
		/// The small size used on tile ribbons.
		/// </summary>
		public void Shrink()
		{
			box.Size = InterfaceMgr.MicroIconSize;
			Size = new Size(Width, InterfaceMgr.IconSize.Height);
		}

		public override void SetColor(Color c)
		{
			label.SetColor(c);
		}

		private void toggle()
		{
			if (m_locked)
			{
				return;
			}
			Ticked = !Ticked;
			if (OnToggle != null)
			{
				OnToggle(m_ticked);
			}
		}
	}
}
