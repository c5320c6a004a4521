using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// Where a two-finger pinch on the world map has got to.
	/// </summary>
	public enum PinchPhases
	{
		NOT_PINCHING,
		PINCHING,
		FINISHING_PINCH,
		AFTER_PINCH,
	}

	/// <summary>
	/// Converts between screen points and the orthographic camera's points. On a retina display
	/// the camera shows the screen enlarged by RetinaZoomAdjustment; elsewhere it is 1 and the
	/// points stay as they are.
	/// </summary>
	public static class OrthoZoomHelper
	{
		public static float RetinaZoomAdjustment = 1f;

		public static void AdjustPointForRetinaZoom(ref System.Drawing.Point p)
		{
			p = new System.Drawing.Point((int)(p.X * RetinaZoomAdjustment), (int)(p.Y * RetinaZoomAdjustment));
		}

		public static void AdjustPointForRetinaZoomInv(ref System.Drawing.Point p)
		{
			p = new System.Drawing.Point((int)(p.X / RetinaZoomAdjustment), (int)(p.Y / RetinaZoomAdjustment));
		}

		public static void AdjustPointForRetinaZoomInv(ref System.Drawing.PointF p)
		{
			p = new System.Drawing.PointF(p.X / RetinaZoomAdjustment, p.Y / RetinaZoomAdjustment);
		}

		public static void AdjustPointForRetinaZoomInv(ref Vector2 p)
		{
			p = p / RetinaZoomAdjustment;
		}

		public static void AdjustPointForRetinaZoomInv(ref Vector3 p)
		{
			p = new Vector3(p.x / RetinaZoomAdjustment, p.y / RetinaZoomAdjustment, p.z);
		}

		public static void AdjustPointForRetinaZoomInv(ref float x, ref float y)
		{
			x /= RetinaZoomAdjustment;
			y /= RetinaZoomAdjustment;
		}
	}
}
