using System.Drawing;
using DXGraphics;

namespace Kingdoms
{
	/// <summary>
	/// Draws one village's map icon with the zoom, screen size and pulse that were current when
	/// the call was made. draw takes the position as a fraction of the screen (0..1).
	/// </summary>
	public class MapIconDrawCall
	{
		GraphicsMgr gfx;
		SpriteWrapper sprite;
		double worldZoomInverted;
		double worldScale;
		bool mapEditing;
		Size screenSize;
		int pulse;
		int pulseValue;
		bool xmasPresents;

		public MapIconDrawCall(GraphicsMgr gfx, SpriteWrapper sprite, double worldZoomInverted, double worldScale, bool mapEditing, Size screenSize, int pulse, int pulseValue, bool xmasPresents)
		{
			this.gfx = gfx;
			this.sprite = sprite;
			this.worldZoomInverted = worldZoomInverted;
			this.worldScale = worldScale;
			this.mapEditing = mapEditing;
			this.screenSize = screenSize;
			this.pulse = pulse;
			this.pulseValue = pulseValue;
			this.xmasPresents = xmasPresents;
		}

		/// <summary>
		/// The icon grows with the village size and with the scale, up to full size at
		/// WORLD_SCALE_MAX; an invisible village is not drawn.
		/// </summary>
		public void draw(VillageData village, double x, double y)
		{
			if (sprite == null || village == null || !village.visible)
			{
				return;
			}
			sprite.TextureID = GFXLibrary.Instance.WorldMapIconsTexID;
			sprite.SpriteNo = GameEngine.Instance.World.getVillageSize(village.id);
			sprite.PosX = (float)(x * screenSize.Width);
			sprite.PosY = (float)(y * screenSize.Height);
			sprite.Center = new PointF(44, 44);
			sprite.RotationAngle = 0;
			sprite.Scale = (float)System.Math.Max(0.25, System.Math.Min(1.0, worldScale / WorldMap.WORLD_SCALE_MAX));
			sprite.Update();
			sprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_MAPVILLAGE, village.id, 0);
			sprite.DrawAndClear();
		}
	}
}
