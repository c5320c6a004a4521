/*
 * Supplies the phone style: fonts, text sizes, colours, and flat images for buttons and tints.
 * Every font method returns the one shared Arial font. Text sizes are fixed point values
 * multiplied by InterfaceMgr.UIScale, read at each call. The button images are built from the
 * matching colour methods, so a button's image and its colour always agree.
 */
using System.Drawing;
using AssetLoading;
using KingdomsUnity.UnityHelpers;

namespace Kingdoms
{
	/// <summary>
	/// The phone look behind AssetLoader.styleManager: one font family, text sizes that follow the
	/// UI scale, and flat fills for buttons and tints, each fill in its matching colour.
	/// </summary>
	public class StyleManagerPhone : IStyleManager
	{
		/// <summary>
		/// Created once for the type; every weight and style method below returns this same object,
		/// so bold or italic requests get the plain font.
		/// </summary>
		private static readonly UnityEngine.Font font = new UnityEngine.Font("Arial");

		public UnityEngine.Font regular() { return font; }
		public UnityEngine.Font italic() { return font; }
		public UnityEngine.Font bold() { return font; }
		public UnityEngine.Font lightweight() { return font; }
		public UnityEngine.Font heavy() { return font; }
		public UnityEngine.Font ultrabold() { return font; }
		public UnityEngine.Font boldItalic() { return font; }

		/// <summary>
		/// The scale is read at each call, so a UIScale of 1.5 turns the body size 14 into 21
		/// without any reload.
		/// </summary>
		public float BodyTextSize() { return 14f * InterfaceMgr.UIScale; }
		public float LabelTextSize() { return 12f * InterfaceMgr.UIScale; }
		public float ButtonTextSize() { return 16f * InterfaceMgr.UIScale; }
		public float TutorialTextSize() { return 14f * InterfaceMgr.UIScale; }
		public float HeaderTextSize() { return 20f * InterfaceMgr.UIScale; }
		public float TitleTextSize() { return 26f * InterfaceMgr.UIScale; }

		/// <summary>
		/// A new image is made at each call from the colour method below, converted to a Unity
		/// colour, so changing ButtonNormalColor changes both.
		/// </summary>
		public BaseImage ButtonNormal() { return new BaseImage(ButtonNormalColor().SysDrawToUnityColor()); }
		public BaseImage ButtonConfirm() { return new BaseImage(ButtonConfirmColor().SysDrawToUnityColor()); }
		public BaseImage ButtonCancel() { return new BaseImage(ButtonCancelColor().SysDrawToUnityColor()); }

		public Color ButtonNormalColor() { return Color.FromArgb(64, 96, 150); }
		public Color ButtonConfirmColor() { return Color.FromArgb(60, 140, 60); }
		public Color ButtonCancelColor() { return Color.FromArgb(170, 50, 40); }

		/// <summary>
		/// Black at alpha 160 of 255 covers about 63% of what lies beneath; the card overlays use
		/// this tint.
		/// </summary>
		public BaseImage DarkTint() { return new BaseImage(Color.FromArgb(160, 0, 0, 0).SysDrawToUnityColor()); }
		public BaseImage LightTint() { return new BaseImage(LightTintColor().SysDrawToUnityColor()); }
		public BaseImage WhiteTint() { return new BaseImage(Color.White.SysDrawToUnityColor()); }
		/// <summary>
		/// Alpha 220 of 255 lets a little of the background show through the warm off-white.
		/// </summary>
		public Color LightTintColor() { return Color.FromArgb(220, 245, 240, 230); }

		public Color LightTextColor() { return Color.FromArgb(250, 250, 245); }
		public Color DarkTextColor() { return Color.FromArgb(40, 32, 24); }
	}
}
