using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	/// <summary>
	/// A choice with its label to the right. A tap selects it, clears every button linked to it and
	/// runs OnSelect with this button as the clicked control; a tap on a selected one does nothing.
	/// </summary>
	public class TouchRadioButton : CSDControl
	{
		public CSD_ClickDelegate OnSelect;

		private bool m_selected;
		private List<TouchRadioButton> m_linked = new List<TouchRadioButton>();
		private CSDImage box = new CSDImage();
		private CSDLabel label = CSDLabel.LabelText();

		public TouchRadioButton() : this(new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.IconSize.Height))
		{
		}

		public TouchRadioButton(Size size)
		{
			box.Image = GFXLibrary.TouchTickboxUnticked;
			addControl(box);

			label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			addControl(label);

			Size = size;
			setClickDelegate(select);
		}

		public bool IsSelected
		{
			get { return m_selected; }
			set
			{
				m_selected = value;
				box.Image = m_selected ? GFXLibrary.TouchTickboxTicked : GFXLibrary.TouchTickboxUnticked;
			}
		}

		public string Text
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		/// <summary>
		/// The box is a square of the row height (at most an icon), centred down the left edge.
		/// </summary>
		public override Size Size
		{
			get { return base.Size; }
			set
			{
				base.Size = value;
				int side = System.Math.Min(value.Height, InterfaceMgr.IconSize.Height);
				box.Size = new Size(side, side);
				box.Position = new Point(0, value.Height / 2 - side / 2);
				label.Position = new Point(box.Rectangle.Right + InterfaceMgr.padding, 0);
				label.Size = new Size(value.Width - label.X, value.Height);
			}
		}

		/// <summary>
		/// Makes the two buttons exclusive, both ways.
		/// </summary>
		public void Link(TouchRadioButton other)
		{
			if (other != this && !m_linked.Contains(other))
			{
				m_linked.Add(other);
				other.Link(this);
			}
		}

		private void select()
		{
			if (m_selected)
			{
				return;
			}
			IsSelected = true;
			foreach (TouchRadioButton other in m_linked)
			{
				other.IsSelected = false;
			}
			if (OnSelect != null)
			{
				OnSelect();
			}
		}
	}
}
