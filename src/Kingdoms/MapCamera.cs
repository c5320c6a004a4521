using System;
using System.Drawing;

namespace Kingdoms
{
	/// <summary>
	/// The view onto a tile map (a village or a castle). World space is the map in pixels, tile
	/// (x,y) covering tileSize from (x*w, y*h); screen space is world space less the camera
	/// position, which is kept inside the map.
	/// </summary>
	public class MapCamera
	{
		private Size tileSize;
		private Size mapSize;
		private Point position = new Point();

		public MapCamera(Size tileSize, int tilesWide, int tilesHigh)
		{
			this.tileSize = tileSize;
			mapSize = new Size(tileSize.Width * tilesWide, tileSize.Height * tilesHigh);
			MoveToPosition(new Point(mapSize.Width / 2, mapSize.Height / 2));
		}

		public Point MapTileToWorldSpace(Point tile)
		{
			return new Point(tile.X * tileSize.Width + tileSize.Width / 2, tile.Y * tileSize.Height + tileSize.Height / 2);
		}

		public Point WorldSpaceToMapTile(Point world)
		{
			return new Point((int)Math.Floor((double)world.X / tileSize.Width), (int)Math.Floor((double)world.Y / tileSize.Height));
		}

		public Point ScreenToWorldSpace(Point screen)
		{
			return new Point(screen.X + position.X, screen.Y + position.Y);
		}

		public Point MapTileToScreenSpace(Point tile)
		{
			Point world = MapTileToWorldSpace(tile);
			return new Point(world.X - position.X, world.Y - position.Y);
		}

		public Point ScreenSpaceToMapTile(Point screen)
		{
			return WorldSpaceToMapTile(ScreenToWorldSpace(screen));
		}

		/// <summary>
		/// The map follows the finger: a drag to the right shows more of the map's left side.
		/// </summary>
		public void Drag(Point delta)
		{
			setPosition(position.X - delta.X, position.Y - delta.Y);
		}

		/// <summary>
		/// Centres the screen on a point of the map.
		/// </summary>
		public void MoveToPosition(Point world)
		{
			setPosition(world.X - UnityEngine.Screen.width / 2, world.Y - UnityEngine.Screen.height / 2);
		}

		private void setPosition(int x, int y)
		{
			position.X = Math.Max(0, Math.Min(x, mapSize.Width - UnityEngine.Screen.width));
			position.Y = Math.Max(0, Math.Min(y, mapSize.Height - UnityEngine.Screen.height));
		}
	}
}
