/*
 * Serializable settings for world event generation: four feed-in switches, all off by default, and
 * a per-parish cap of 2.
 */
using System;

namespace CommonTypes {
	[Serializable]
	public class WorldEventGeneratorData {

		public bool feedInRat;
		public bool feedInSnake;
		public bool feedInPig;
		public bool feedInWolf;
		public int maxPerParish;


		public WorldEventGeneratorData() {
			feedInRat = false;
			feedInSnake = false;
			feedInPig = false;
			feedInWolf = false;
			maxPerParish = 2; // hard coded at the moment
		}
    }
}
