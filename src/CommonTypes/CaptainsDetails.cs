/*
 * Holds a captain's element ID and seconds, defaulting to -1 and 5.
 */
namespace CommonTypes
{
	public class CaptainsDetails{
		public long elemID = -1;
		public byte seconds = 5;
	}
}
