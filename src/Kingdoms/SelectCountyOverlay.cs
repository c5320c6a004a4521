using System.Drawing;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms
{
	/// <summary>
	/// The key shown while picking a start county: the colour for each share of free villages,
	/// in the order WorldMap gives the county colours (0 over half free, 3 over a seventh, 2 less,
	/// 1 full).
	/// </summary>
	public class SelectCountyOverlay : CSDControl
	{
		static readonly Color[] keyColours = new Color[] { Color.FromArgb(255, 40, 170, 40), Color.FromArgb(255, 170, 40, 40), Color.FromArgb(255, 230, 130, 30), Color.FromArgb(255, 230, 210, 40) };
		static readonly int[] keyOrder = new int[] { 0, 3, 2, 1 };

		public SelectCountyOverlay()
		{
			string[] texts = new string[]
			{
				SK.Text("TOUCH_PickCounty_Many", "Many villages free"),
				SK.Text("TOUCH_PickCounty_Some", "Some villages free"),
				SK.Text("TOUCH_PickCounty_Few", "Few villages free"),
				SK.Text("TOUCH_PickCounty_None", "No villages free"),
			};
			int rowHeight = 30 * InterfaceMgr.UIScale;
			Size = new Size(220 * InterfaceMgr.UIScale, rowHeight * texts.Length);
			for (int i = 0; i < texts.Length; i++)
			{
				CSDFill swatch = new CSDFill();
				swatch.FillColor = keyColours[keyOrder[i]];
				swatch.Position = new Point(0, i * rowHeight + rowHeight / 4);
				swatch.Size = new Size(rowHeight / 2, rowHeight / 2);
				addControl(swatch);

				CSDLabel label = CSDLabel.LabelText();
				label.Text = texts[i];
				label.Position = new Point(rowHeight, i * rowHeight);
				label.Size = new Size(Width - rowHeight, rowHeight);
				addControl(label);
			}
		}
	}
}
