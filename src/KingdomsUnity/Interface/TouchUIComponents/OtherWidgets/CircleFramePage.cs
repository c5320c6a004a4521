/*
 * A caller-sized page image that sits inside a CircleFrame. It falls back to a solid light-tinted
 * image when no card image is given, and can host a centred text overlay or play a bounce-in.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	public class CircleFramePage : CSDImage
	{
		public static Color widgetButtonColor = AssetLoading.AssetLoader.styleManager.DarkTextColor().LightTint();


		public CircleFramePage(BaseImage cardImage, Size size)
		{
			if (cardImage == null)
			{
				image = new BaseImage(widgetButtonColor.SysDrawToUnityColor());
			}
			else
			{
				image = cardImage;
			}

			Position = new Point(0, 0);
			Size = size;
		}

		public CircleTextOverlay addOverlay()
		{
			CircleTextOverlay textOverlay = new CircleTextOverlay();
			textOverlay.Position = new Point(Width / 2 - textOverlay.Width / 2, Height / 2 - textOverlay.Height / 2);
			addControl(textOverlay);

			return textOverlay;
		}

		//This drops the current control down and bounces it back up into place
		public void swipeUpAnimation(float delay)
		{
			int moveY = 20 * InterfaceMgr.UIScale; //Bigger = more pronounced

			// The page drops 20 UI-scaled pixels at once, and after the delay the ease moves it
			// back up by the same amount with a bounce over 0.5. It ends where it started once the
			// ease completes.
			Y += moveY;

			EaseMoveBy ease = new EaseMoveBy(EaseController.EaseEquation.BOUNCE, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.5f,
											 new Point(0, -moveY));
			ease.AddDelay(delay);

			SetEasingController(ease);
		}
	}
}
