using System;

namespace DeviceSettingsTool.App.Models
{
	public static class Calculation
	{
		public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
		{
			if (val.CompareTo(min) < 0)
				return min;
			if (val.CompareTo(max) > 0)
				return max;
			return val;
		}

		/// <summary>
		/// Wraps around instead of clamping: below min gives max and above max gives min, as with a
		/// clock value stepping past its range.
		/// </summary>
		public static T ClampTime<T>(this T val, T min, T max) where T : IComparable<T>
		{
			if (val.CompareTo(min) < 0)
				return max;
			if (val.CompareTo(max) > 0)
				return min;
			return val;
		}

		// convert mm into dot.
		public static int ConvertMmIntoDot(long lMm, int resolution)
		{
			// mm times resolution times 10 over 254 gives dots scaled by 1000; the final rounding
			// drops those three digits, so 10 at resolution 203 gives 10*2030/254 = 79, which
			// rounds to 0.
			return ((int)(RoundLongDown((lMm * ((long)resolution * 10)) / 254, 3)));
		}

		// convert inch into dot
		public static int ConvertInchIntoDot(long lInch, int resolution)
		{
			return ((int)(RoundLongDown(lInch * resolution, 3)));
		}

		// convert dot into mm.
		public static float ConvertDotIntoMm(int dot, int resolution)
		{
			return RoundF2(((float)dot * 254 / ((float)resolution * 10)), 1);
		}

		// convert dot into inch
		public static float ConvertDotIntoInch(int dot, int resolution)
		{
			return RoundF2(((float)dot / (float)resolution), 2);
		}

		// convert mm into inch
		public static float ConvertMmIntoInch(float fMm)
		{
			return RoundF2((float)(fMm / 25.4), 2);
		}

		// convert inch into mm
		public static float ConvertInchIntoMm(float fInch)
		{
			return RoundF2((float)(fInch * 25.4), 1);
		}

		/// <summary>
		/// Rounds half away from zero while removing ulDown decimal digits: 1500 with 3 gives 2,
		/// -1500 gives -2; 0 returns the value unchanged.
		/// </summary>
		public static float RoundLongDown(long lValue, ulong ulDown)
		{
			// Divide the digits to round down.
			long lWk;
			if (ulDown != 0)
			{
				if (lValue >= 0)
				{
					lWk = ((lValue + (long)(5 * Math.Pow(10, ulDown - 1))) / (long)Math.Pow(10, ulDown));
				}
				else
				{
					lWk = ((lValue - (long)(5 * Math.Pow(10, ulDown - 1))) / (long)Math.Pow(10, ulDown));
				}
			}
			else
			{
				lWk = lValue;
			}
			return lWk;
		}

		// Round up float number to designated place
		// fValue:converted value
		// iDecimalMarker:2:down to 2 decimal, 1:down to1 decimal, 0:down to integer
		public static float RoundF2(float fValue, int iDecimalMarker)
		{
			float fWk;
			bool bMinus = false;
			if (fValue < 0.0f)
			{
				bMinus = true;
				fValue *= -1f;
			}

			if (iDecimalMarker == 2)
			{
				// Truncation keeps one extra digit for the half-up check: 1.235 becomes 1235, then
				// rounds to 124 and gives 1.24, subject to float error.
				ulong lWk = (ulong)(fValue * 1000);			// Multiplying 1000, avoiding dot
				if ((lWk % 10) >= 5)							// decimal 1 column
				{
					lWk += 10;										// carry decimal 2 column
				}
				lWk /= 10;
				fWk = (float)lWk / (float)100;
			}
			else if (iDecimalMarker == 1)
			{
				ulong lWk = (ulong)(fValue * 100);			// Multiplying 100, avoiding decimal dot
				if ((lWk % 10) >= 5)							// decimal 1 column
				{
					lWk += 10;										// carry decimal 2 column
				}
				lWk /= 10;
				fWk = (float)lWk / (float)10;
			}
			else
			{
				ulong lWk = (ulong)(fValue * 10);			// Multiplying 10, avoiding decimal dot
				if ((lWk % 10) >= 5)							// decimal 1 column
				{
					lWk += 10;										// carry decimal 2 column
				}
				lWk /= 10;
				fWk = (float)lWk;
			}
			// The sign is stripped above and restored here, so negative values round away from
			// zero.
			if (bMinus)
			{
				fWk = fWk * -1;
			}
			return fWk;
		}

	}
}
