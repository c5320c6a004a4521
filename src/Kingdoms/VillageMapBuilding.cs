using System;
using System.Drawing;
using CommonTypes;
using DXGraphics;

namespace Kingdoms
{
	/// <summary>
	/// One building of a village map, as the server last described it (VillageBuildingReturnData)
	/// plus what the client does to it meanwhile (a delete asked for, a move under way).
	/// </summary>
	public class VillageMapBuilding
	{
		public long buildingID = -1;
		public int buildingType;
		public Point buildingLocation;
		public DateTime completionTime;
		public DateTime deletionTime;
		/// <summary>
		/// Seconds per production trip, as the server worked it out; serverCalcRate keeps the
		/// server's figure while calcRate may be changed by the client.
		/// </summary>
		public double calcRate;
		public double serverCalcRate;
		public bool buildingActive = true;
		public bool serverDeleting;
		public int[] capitalResourceLevels;
		public SpriteWrapper baseSprite = new SpriteWrapper();
		private bool deleting;

		public VillageMapBuilding(VillageBuildingReturnData data, Size tileSize)
		{
			update(data);
			int size = VillageMap.getBuildingSize(buildingType);
			baseSprite.Size = new SizeF(tileSize.Width * size, tileSize.Height * size);
		}

		public void update(VillageBuildingReturnData data)
		{
			buildingID = data.buildingID;
			buildingType = data.buildingType;
			buildingLocation = data.buildingLocation;
			completionTime = data.completionTime;
			deletionTime = data.deletionTime;
			calcRate = data.calcRate;
			serverCalcRate = data.calcRate;
			buildingActive = data.active;
			serverDeleting = data.deleting;
			deleting = data.deleting;
			capitalResourceLevels = data.capitalResourceLevels;
		}

		public bool isComplete()
		{
			return completionTime <= VillageMap.getCurrentServerTime();
		}

		public bool isDeleting()
		{
			return deleting;
		}

		public void setDeleting(bool state)
		{
			deleting = state;
		}

		public GameResource ProducesResource
		{
			get { return VillageMap.getResourceProducedByBuildingType(buildingType); }
		}
	}
}
