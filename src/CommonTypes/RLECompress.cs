using System.Collections.Generic;

namespace CommonTypes
{
	/// <summary>
	/// Run-length coding of castle maps as (count, value) byte pairs, each run 1 to 255 long.
	/// </summary>
	public class RLECompress
	{
		public static byte[] EncodeData(byte[] data)
		{
			List<byte> output = new List<byte>();
			int i = 0;
			while (i < data.Length)
			{
				int run = 1;
				while (i + run < data.Length && run < 255 && data[i + run] == data[i])
				{
					run++;
				}
				output.Add((byte)run);
				output.Add(data[i]);
				i += run;
			}
			return output.ToArray();
		}

		public static byte[] DecodeData(byte[] data)
		{
			List<byte> output = new List<byte>();
			for (int i = 0; i + 1 < data.Length; i += 2)
			{
				for (int run = 0; run < data[i]; run++)
				{
					output.Add(data[i + 1]);
				}
			}
			return output.ToArray();
		}
	}
}
