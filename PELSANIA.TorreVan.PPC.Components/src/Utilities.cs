using System;
using System.Globalization;

namespace PELSANIA.TorreVan.PPC.Components
{
	/// <summary>
	/// Date stamps used in file names and call data.
	/// </summary>
	public class Utilities
	{
		const string DTSTAMP_FORMAT = "yyyyMMddHHmmss";
		const string DATE_FORMAT = "yyyyMMdd";

		/// <summary>
		/// blnTime true: "yyyyMMddHHmmss", the stamp appended to export file names (no "_" or ".").
		/// blnTime false: "yyyyMMdd", a Call's NewDate and the prefix of a new call ID.
		/// </summary>
		public static string DateTimeString(bool blnTime)
		{
			return DateTime.Now.ToString(blnTime ? DTSTAMP_FORMAT : DATE_FORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads back a DateTimeString(true) stamp; an extension left on it (".png", ".wav") is
		/// ignored. A text that holds no stamp throws a FormatException.
		/// </summary>
		public static DateTime ConvertToDateTime_DTStamp(string strStamp)
		{
			return DateTime.ParseExact(strStamp.Split('.')[0], DTSTAMP_FORMAT, CultureInfo.InvariantCulture);
		}
	}
}
