/*
 * Shows whether the castle is enclosed, flashing when it is not.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class CastleEnclosedTracker : ResourceTracker
	{
		/// <summary>
		/// Starts true, so GetString returns the GENERIC_OK text before any castle loads; while
		/// Castle is null, the last known state is kept.
		/// </summary>
		bool enclosed = true;
		
		public CastleEnclosedTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Castle != null) {
				enclosed = GameEngine.Instance.Castle.Enclosed;
			}
			flashing = !enclosed;
		}
		
		public override string GetString ()
		{
			if (enclosed) {
				return SK.Text("GENERIC_OK", "OK");
			} else {
				return SK.Text("TOUCH_Y_NotEnclosed", "Not Enclosed");
			}
		}
		
	}
}
