/*
 * Draws a ribbon as two copies of one image: a grey-tinted shadow underneath and a coloured top.
 * Both are sized from the control, each overhanging by two borders in one direction.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.UnityHelpers;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	//Bottom is the shadow, Top is the colour
	public class Ribbon : CSDControl
	{
		CSDImage bottom = new CSDImage();
		CSDImage top = new CSDImage();

		public Ribbon()
		{
			bottom.Image = AssetLoading.AssetLoader.styleManager.ButtonCancel();
			bottom.Colorise = Color.FromArgb(210, 210, 210);
			bottom.Position = new Point(-InterfaceMgr.border, -InterfaceMgr.border);

			top.Image = AssetLoading.AssetLoader.styleManager.ButtonCancel();
			// Positioned from bottom.X, so bottom must be placed first; with border 5 the top sits
			// at (-10, 0) and the shadow at (-5, -5).
			top.Position = new Point(bottom.X - InterfaceMgr.border, 0);

			bottom.Size = InterfaceMgr.minButtonSize;
			top.Size = InterfaceMgr.minButtonSize;

			addControl(bottom);
			addControl(top);

		}

		public override Size Size
		{
			set
			{
				base.Size = value;

				top.Size = new Size(Width + (InterfaceMgr.border + InterfaceMgr.border), Height);
				bottom.Size = new Size(Width , Height + (InterfaceMgr.border + InterfaceMgr.border));
			}
			get
			{
				return base.Size;
			}
		}

		private Color m_color;

		public Color color
		{
			set
			{
				m_color = value;

                top.Image = new AssetLoading.BaseImage(value.SysDrawToUnityColor());
				bottom.Image = top.Image;
				bottom.Colorise = Color.FromArgb(210, 210, 210);
				// Reassigning Size re-runs its setter, so both new images are resized.
				Size = Size;
			}
			get
			{
				return m_color;
			}
		}
	}
}
