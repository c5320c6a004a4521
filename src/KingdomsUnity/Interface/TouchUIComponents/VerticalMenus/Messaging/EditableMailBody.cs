/*
 * A side-menu row that hides its icon, action icon and label and holds a top-left-aligned text
 * field, exposing the field's text through Text. Setting Size resizes the field, inset by the
 * border width normally or by the padding on retina. Valid dims the row to 60% opacity when false.
 */
using System;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Helper;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Messaging
{
	
	
	internal class EditableMailBody: SideMenuItem
	{
		private TouchTextField	textField;
		
		public EditableMailBody() : base()
		{
			icon.Visible = false;
			
			actionIcon.Visible = false;
			
			label.Visible = false;
			
			textField = new TouchTextField(OnType, string.Empty);
			textField.Alignment = CSD_Text_Alignment.TOP_LEFT;
			
			addControl(textField);			
			
			// The row starts at the field's default height until Size is assigned.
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
				
				if(!PlatformSettings.RetinaDisplay)
				{
					textField.Size = new Size(Width - Kingdoms.InterfaceMgr.border, Height);
					textField.subtractPadding();
					// The left offset is 7 units scaled by UIScale in both modes.
					textField.Position = new Point(7*Kingdoms.InterfaceMgr.UIScale,0);
				}
				else
				{
					textField.Size = new Size(Width - Kingdoms.InterfaceMgr.padding, Height);
					textField.subtractPadding();
					textField.Position = new Point(7*Kingdoms.InterfaceMgr.UIScale,0);
				}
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
	}
}
