/*
 * Serializable result of completing a village castle: four counts that start at 0, and cardData,
 * which starts at -1.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class CompleteVillageCastle_ReturnType : Common_ReturnData {

		public int armies;
		public int traders;
		public int monks;
		public int cards;
		public int cardData;


		public CompleteVillageCastle_ReturnType() {
			armies = 0;
			traders = 0;
			monks = 0;
			cards = 0;
			cardData = -1;
		}
	}
}
