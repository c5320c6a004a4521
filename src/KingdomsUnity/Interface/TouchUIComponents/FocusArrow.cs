/*
 * A direction-aware arrow image. SetDirection picks one of four building-handle graphics, sizes it
 * at half the image's pixel size times the UI scale, and tints it with the confirm-button colour.
 * StartAnimation attaches a looping ping-pong easing controller whose start offset and travel lie
 * along the arrow's axis. Both methods use the stored m_direction, so call SetDirection before
 * StartAnimation whenever the direction changes. The constructor applies the default, RIGHT.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class FocusArrow : CSDImage
    {
        public enum Direction
        {
            LEFT,
            RIGHT,
            UP,
            DOWN
        }

        private Direction m_direction = Direction.RIGHT;

        public FocusArrow()
        {            
            SetDirection(m_direction);
        }

        public void SetDirection(Direction dir)
        {
            m_direction = dir;

            switch (dir)
            {
                case Direction.LEFT:
                    Image = GFXLibrary.TouchBuildingHandleW;
                    break;
                case Direction.RIGHT:
                    Image = GFXLibrary.TouchBuildingHandleE;
                    break;
                case Direction.UP:
                    Image = GFXLibrary.TouchBuildingHandleN;
                    break;
                case Direction.DOWN:
                    Image = GFXLibrary.TouchBuildingHandleS;
                    break;
            }

            // The art is drawn at double size, so it is halved before scaling. For example, a
            // 64x48 image at UIScale 2 ends up 64x48.
            Size = new Size(Image.Size.Width / 2, Image.Size.Height / 2) * InterfaceMgr.UIScale;
            SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
        }

        public void StartAnimation()
        {
            Point startOffset = Point.Empty;
            Size animSize = Size.Empty;

            switch (m_direction)
            {
                case Direction.RIGHT:
                    // The start offset is two minimum-button widths on the side opposite the
                    // pointing direction. A RIGHT arrow gets a negative X and an UP arrow a
                    // positive Y. The travel size is twice the padding on that same axis, with
                    // zero on the other.
                    startOffset = new Point(-((InterfaceMgr.minButtonSize.Width) * 2), 0);
                    animSize = new Size(InterfaceMgr.padding * 2, 0);
                    break;
                case Direction.LEFT:
                    startOffset = new Point(((InterfaceMgr.minButtonSize.Width) * 2), 0);
                    animSize = new Size(InterfaceMgr.padding * 2, 0);
                    break;
                case Direction.UP:
                    startOffset = new Point(0, ((InterfaceMgr.minButtonSize.Height) * 2));
                    animSize = new Size(0, InterfaceMgr.padding * 2);
                    break;
                case Direction.DOWN:
                    startOffset = new Point(0, -((InterfaceMgr.minButtonSize.Height) * 2));
                    animSize = new Size(0, InterfaceMgr.padding * 2);
                    break;
            }

            // Quadratic in-out easing loops ping-pong with a factor of 2, a yellow colour, and the
            // offset and size chosen above.
            EaseController con = new EaseFocusArrowSquidge(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.INOUT, EaseController.EaseLoop.PINGPONG, 2f, ARGBColors.Yellow, startOffset, animSize);

            SetEasingController(con);
        }
    }
}
