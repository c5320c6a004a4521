/*
 * Describes a faction and packs its flag design into one int: a 7-bit flag index and four 6-bit
 * colour indices. createFlagData packs the fields and getFlagData unpacks them. getColourMap turns
 * the colour fields into System.Drawing ColorMap entries that replace five fixed source colours
 * with palette colours found through getColour. The palette is a private table of 32 colours, and
 * any index outside it falls back to entry 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;


namespace CommonTypes {
	[Serializable]
	public class FactionData {

		public int factionID;
		public int houseID;
		public int points;
		public int numMembers;
		public int houseRank;
		public int houseLeaderVote;
		public DateTime lastHouseDate;
		public bool openForApplications;
		public bool active;
		/// <summary>
		/// Packed in the layout createFlagData builds; the default 0 decodes to flag 0 with all
		/// four colours at index 0.
		/// </summary>
		public int flagData;
		public string factionName;
		public string factionNameAbrv;
		public string factionMotto;


		public FactionData() {
			factionID = -1;
			houseID = 0;
			points = 0;
			numMembers = 0;
			houseRank = 0;
			houseLeaderVote = -1;
			lastHouseDate = DateTime.MinValue;
			openForApplications = false;
			active = true;
			factionName = string.Empty;
			factionNameAbrv = string.Empty;
			factionMotto = string.Empty;
			flagData = 0;
		}


		/// <summary>
		/// Layout: flag in bits 0-6, colour1 in bits 7-12, colour2 in 13-18, colour3 in 19-24 and
		/// colour4 in 25-30. Inputs are not masked, so flag must stay below 128 and each colour
		/// below 64, or it spills into the next field. Example: (3, 1, 2, 0, 0) gives 3 | 128 |
		/// 16384 = 16515.
		/// </summary>
		public static int createFlagData(int flag, int colour1, int colour2, int colour3, int colour4) {
			return (flag | (colour1 << 7) | (colour2 << 13) | (colour3 << 19) | (colour4 << 25));
		}


		/// <summary>
		/// Reverses createFlagData by shifting each field down and masking it: 16515 &amp; 127 = 3,
		/// (16515 &gt;&gt; 7) &amp; 63 = 1, and (16515 &gt;&gt; 13) &amp; 63 = 2.
		/// </summary>
		public static void getFlagData(int flagData, ref int flag, ref int colour1, ref int colour2, ref int colour3, ref int colour4) {
			flag = (flagData & 127);
			colour1 = ((flagData >> 7) & 63);
			colour2 = ((flagData >> 13) & 63);
			colour3 = ((flagData >> 19) & 63);
			colour4 = ((flagData >> 25) & 63);
		}


		/// <summary>
		/// A 6-bit colour field can hold 0 to 63, but the table has only 32 entries, so indices 32
		/// to 63, and negative ones, all resolve to index 0.
		/// </summary>
		public static Color getColour(int colourID) {
			if (colourID < 0) {
				colourID = 0;
			}
			if (colourID >= colours.Length) {
				colourID = 0;
			}

			return colours[colourID];
		}


		public static ColorMap[] getColourMap(int flagData) {
			int flag = 0;
			int colour1 = 0;
			int colour2 = 0;
			int colour3 = 0;
			int colour4 = 0;
			// The flag index is unpacked, but only the four colours are passed on, at full opacity
			// (alpha 255).
			FactionData.getFlagData(flagData, ref flag, ref colour1, ref colour2, ref colour3, ref colour4);
			return getColourMap(colour1, colour2, colour3, colour4, 255);
		}


		/// <summary>
		/// Returns five entries in a fixed order, and the first two source colours both map to
		/// colour1. Each new colour takes the given alpha, which Color.FromArgb rejects with an
		/// ArgumentException if it lies outside 0 to 255.
		/// </summary>
		public static ColorMap[] getColourMap(int colour1, int colour2, int colour3, int colour4, int alpha) {
			List<ColorMap> colourMapList = new List<ColorMap>();

			ColorMap cm1 = new ColorMap();
			cm1.OldColor = Color.FromArgb(255, 0, 19); // 255,0,19
			cm1.NewColor = Color.FromArgb(alpha, FactionData.getColour(colour1));
			colourMapList.Add(cm1);

			ColorMap cm2 = new ColorMap();
			cm2.OldColor = Color.FromArgb(255, 12,0); // 255,12,0
			cm2.NewColor = Color.FromArgb(alpha, FactionData.getColour(colour1));
			colourMapList.Add(cm2);

			ColorMap cm3 = new ColorMap();
			cm3.OldColor = Color.FromArgb(0, 90, 255); // 0,90,255
			cm3.NewColor = Color.FromArgb(alpha, FactionData.getColour(colour2));
			colourMapList.Add(cm3);

			ColorMap cm4 = new ColorMap();
			cm4.OldColor = Color.FromArgb(255, 216, 0); // 255,216,0
			cm4.NewColor = Color.FromArgb(alpha, FactionData.getColour(colour3));
			colourMapList.Add(cm4);

			ColorMap cm5 = new ColorMap();
			cm5.OldColor = Color.FromArgb(32, 169, 0); // 32,169,0
			cm5.NewColor = Color.FromArgb(alpha, FactionData.getColour(colour4));
			colourMapList.Add(cm5);

			return colourMapList.ToArray();
		}


		private static Color[] colours =
		{
			Color.FromArgb(255, 255, 255), // WHITE		0
			Color.FromArgb(0, 0, 0), // BLACK		1
			Color.FromArgb(154, 102, 0), // BROWN		2
			Color.FromArgb(204, 153, 0), // BROWN		3
			Color.FromArgb(255, 216, 0), // YELLOW		4
			Color.FromArgb(254, 255, 153), // YELLOW		5
			Color.FromArgb(255, 219, 157), // ORANGE		6
			Color.FromArgb(255, 204, 102), // ORANGE		7
			Color.FromArgb(255, 154, 50), // ORANGE		8
			Color.FromArgb(255, 12, 0), // RED		9
			Color.FromArgb(219, 18, 8), // RED		10
			Color.FromArgb(154, 0, 0), // RED		11
			Color.FromArgb(210, 38, 66), // RED		12
			Color.FromArgb(237, 43, 84), // MAGENTA	13
			Color.FromArgb(0, 51, 153), // BLUE		14
			Color.FromArgb(0, 90, 255), // BLUE		15
			Color.FromArgb(0, 153, 255), // BLUE		16
			Color.FromArgb(181, 226, 255), // BLUE		17
			Color.FromArgb(223, 254, 255), // BLUE		18
			Color.FromArgb(254, 204, 255), // PINK		19
			Color.FromArgb(204, 204, 255), // PINK		20
			Color.FromArgb(154, 153, 255), // PURPLE	21
			Color.FromArgb(103, 102, 204), // PURPLE	22
			Color.FromArgb(153, 153, 205), // PURPLE	23
			Color.FromArgb(232, 0, 191), // PURPLE	24
			Color.FromArgb(123, 0, 193), // PURPLE	25
			Color.FromArgb(72, 17, 103), // PURPLE	26
			Color.FromArgb(0, 102, 0), // GREEN		27
			Color.FromArgb(32, 169, 0), // GREEN		28
			Color.FromArgb(103, 203, 51), // GREEN		29
			Color.FromArgb(154, 254, 102), // GREEN		30
			Color.FromArgb(205, 255, 204), // GREEN		31
		};
	}
}
