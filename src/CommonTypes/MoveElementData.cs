/*
 * Serializable move request: a long element id, -1 by default, and byte x and y positions limited
 * to 0 through 255.
 */
using System;

namespace CommonTypes {
	[Serializable]
	public class MoveElementData {

		public long elementID;
		public byte xPos;
		public byte yPos;


		public MoveElementData() {
			elementID = -1;
			xPos = 0;
			yPos = 0;
		}
	}
}
