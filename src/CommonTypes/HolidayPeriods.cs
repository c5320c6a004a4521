using System;

namespace CommonTypes
{
	public class HolidayPeriods
	{
		/// <summary>
		/// The Christmas season: 1 December to Twelfth Night (6 January), both days included.
		/// </summary>
		public static bool xmas(DateTime date)
		{
			return (date.Month == 12) || (date.Month == 1 && date.Day <= 6);
		}
	}
}
