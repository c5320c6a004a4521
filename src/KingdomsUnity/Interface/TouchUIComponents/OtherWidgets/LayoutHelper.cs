using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	//Add to a control to distribute the controls list correctly
	class LayoutHelper
	{
		public LayoutHelper()
		{

		}

		//We expect the caller to make the appropriate scale before calling, or to have pre-scaled final result
		public static List<CSDControl> DistributeButtonsHorizontal(List<CSDControl> buttons, Size size, CSDControl parent)
		{
			// An empty list leaves parent untouched and is returned as is.
			if (buttons.Count > 0)
			{
				int i = 0;
				// Usable width is split into equal slots, one per button. Width 500, padding 10
				// and 4 buttons give slots of 120, centred at 70, 190, 310 and 430.
				int distHorizontal = (size.Width - InterfaceMgr.padding - InterfaceMgr.padding) / buttons.Count;

				foreach (CSDControl control in buttons)
				{
					control.Position = new Point(InterfaceMgr.padding + (distHorizontal * i) + distHorizontal/2 - control.Width / 2, size.Height / 2 - control.Height / 2); //Make them fairly spread out length-wise
					parent.addControl(control);
					i++;
				}
			}

			return buttons;
		}
	}
}
