/*
 * Copies the village's housing capacity into dr on each Update; with no village loaded, dr keeps
 * its last value.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class BedCapacityTracker : ResourceTracker
	{
		public BedCapacityTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Village != null)
			{
				VillageMap villageMap = GameEngine.Instance.Village;
				dr = villageMap.m_housingCapacity;
			}
		}
	}
}
