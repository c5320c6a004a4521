/*
 * A side-menu row that lays out a mail icon, a "Subject" label and a single-line text field from
 * left to right. Text and ReadOnly pass straight through to the field. Each Size assignment
 * re-lays the row: the icon sits at the padding, the label is three minimum button widths wide
 * just after it, and the field fills the rest from the label's right edge. Valid dims the row to
 * 60% opacity when false.
 */
using System;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Helper;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Messaging
{
	internal class EditableMailSubject : SideMenuItem
	{
		private TouchTextField	textField;
		
		public EditableMailSubject() : base()
		{
			icon.Image = Kingdoms.GFXLibrary.TouchMailIcon;
			icon.Size = Kingdoms.InterfaceMgr.IconSize;
			icon.centerVertically(Kingdoms.InterfaceMgr.padding);
			
			actionIcon.Visible = false;
			
			label.Width = 3000;
			label.Text = CommonTypes.SK.Text("MailScreen_Subject","Subject");
			// The label is sized to its measured text here. A later Size assignment replaces this
			// with the fixed three-button width.
			label.Size = label.TextSize;
			
			textField = new TouchTextField(OnType, string.Empty);
			textField.Height = Kingdoms.InterfaceMgr.textFieldheight;
			textField.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			
			addControl(textField);			
			textField.centerVertically(label.Rectangle.Right);
			
			Height = textField.Height;
		}
		
		public string Text
		{
			get
			{
				return textField.Text;
			}
			set
			{
				textField.Text = value;
			}
		}
		
		private void OnType(object obj, EventArgs args)
		{
		}
		
		override public Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
				
				icon.centerVertically(Kingdoms.InterfaceMgr.padding);
				
				label.Size = new Size(Kingdoms.InterfaceMgr.minButtonSize.Width * 3, Height);
				label.subtractPadding();
				label.centerVertically(icon.Rectangle.Right + Kingdoms.InterfaceMgr.padding);
				
				// For example, a Width of 600 with the label ending at 250 gives a field 350 wide.
				textField.Size = new Size(Width - label.Rectangle.Right, Height);
				textField.Alignment = CSD_Text_Alignment.CENTER_LEFT;
				textField.centerVertically(label.Rectangle.Right);
			}
		}
		
		public virtual bool Valid
		{
			set
			{
				if(value)
				{
					Alpha = 1f;
				}
				else
				{
					Alpha = 0.6f;
				}
			}
		}
		
		public bool ReadOnly
		{
			get
			{
				return textField.ReadOnly;
			}
			set
			{
				textField.ReadOnly = value;
			}
		}
		
	}
}
