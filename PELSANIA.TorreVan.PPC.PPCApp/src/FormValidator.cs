using System;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Checks for typed keys and entered strings. The key filters are assigned to
	/// KeyPressEventArgs.Handled, so they return true for a key that must be blocked; Backspace
	/// always passes so the driver can correct an entry.
	/// </summary>
	public class FormValidator
	{
		private const char BACKSPACE = (char)8;

		private FormValidator()
		{
		}

		#region Key filters
		/// <summary>
		/// Blocks every key but the digits 0-9.
		/// </summary>
		public static bool isNotNumeric(char chrKey)
		{
			if (chrKey == BACKSPACE)
				return false;
			return !Char.IsDigit(chrKey);
		}

		/// <summary>
		/// Blocks every key but digits and a single decimal point. A second point is blocked, and
		/// so is a digit typed behind the point when one decimal is already there (intSelStart is
		/// the caret, where the key goes). The callers themselves refuse a point with more than one
		/// digit after the caret.
		/// </summary>
		public static bool isNotNumericDecimal(char chrKey, string strText, int intSelStart)
		{
			if (chrKey == BACKSPACE)
				return false;
			int intDot = strText.IndexOf('.');
			if (chrKey == '.')
				return intDot >= 0;
			if (!Char.IsDigit(chrKey))
				return true;
			// Example: "12.5" with the caret at 4 would give "12.55" and is blocked; at 1 it gives
			// "172.5" and passes.
			if (intDot >= 0 && intSelStart > intDot && strText.Length - intDot > 1)
				return true;
			return false;
		}

		/// <summary>
		/// Blocks every key but digits, and a digit that would make the value reach intMax. The
		/// key is taken as added at the end of strText; for example with a maximum of 9999 the
		/// text "999" blocks a further "9".
		/// </summary>
		public static bool isNotNumericLessThan(char chrKey, string strText, int intMax)
		{
			if (chrKey == BACKSPACE)
				return false;
			if (!Char.IsDigit(chrKey))
				return true;
			string strNew = (strText + chrKey).TrimStart('0');
			if (strNew.Length > intMax.ToString().Length)
				return true;
			if (strNew.Length == 0)
				return false;
			return Convert.ToInt64(strNew) >= intMax;
		}

		/// <summary>
		/// Initials of the person who signs: letters only.
		/// </summary>
		public static bool isAlpha_UpperSign(char chrKey)
		{
			if (chrKey == BACKSPACE)
				return false;
			return !isAsciiLetter(chrKey);
		}

		/// <summary>
		/// Plant and device IDs: letters and digits; the text box upper-cases the letters.
		/// </summary>
		public static bool isNotAllChar_Upper(char chrKey)
		{
			if (chrKey == BACKSPACE)
				return false;
			return !(isAsciiLetter(chrKey) || (chrKey >= '0' && chrKey <= '9'));
		}

		/// <summary>
		/// A scanned or typed location code: letters, digits and the dash.
		/// </summary>
		public static bool isNotBarcode(char chrKey)
		{
			if (chrKey == BACKSPACE)
				return false;
			return !(isAsciiLetter(chrKey) || (chrKey >= '0' && chrKey <= '9') || chrKey == '-');
		}
		#endregion

		#region String checks
		/// <summary>
		/// True for a non-empty string of the digits 0-9 only.
		/// </summary>
		public static bool isNumeric(string strValue)
		{
			if (strValue == null || strValue.Length == 0)
				return false;
			foreach (char chr in strValue)
			{
				if (chr < '0' || chr > '9')
					return false;
			}
			return true;
		}

		/// <summary>
		/// True for a whole number, signed or not, with spaces around it allowed: exactly what
		/// Convert.ToInt64 accepts, so callers may convert after this check.
		/// </summary>
		public static bool isAnyNumeric(string strValue)
		{
			if (strValue == null)
				return false;
			string strTrim = strValue.Trim();
			if (strTrim.StartsWith("-") || strTrim.StartsWith("+"))
				strTrim = strTrim.Substring(1);
			if (!isNumeric(strTrim))
				return false;
			long lngValue;
			return Int64.TryParse(strValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out lngValue);
		}
		#endregion

		private static bool isAsciiLetter(char chrKey)
		{
			return (chrKey >= 'A' && chrKey <= 'Z') || (chrKey >= 'a' && chrKey <= 'z');
		}
	}
}
