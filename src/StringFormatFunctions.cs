/*
 * Static helpers that turn numbers and millisecond durations into short display strings. All
 * methods share one static StringBuilder and one static TimeSpan, emptied on entry, so calls must
 * not overlap. HMSMsTimeString relies on HMSTimeString leaving its text in that shared builder.
 */
using UnityEngine;
using System.Text;
using System;

public static class StringFormatFunctions
{
	#region Public Methods

	/// <summary>
	/// Floors x to fract decimals, writes '.' between thousands and ',' as the decimal mark, and
	/// drops trailing zero decimals while keeping at least forceFract. Example: x = 1234.5, fract 2
	/// gives val 123450, one zero dropped to 12345, whole 1234, result 1.234,5.
	/// </summary>
	public static string getValueString(float x, int fract = 2, int forceFract = 0)
	{
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		else
		{
			builder.Length = 0;
		}

		//calculate multiplicationfactor
		float factor = 1;
		for (int i = 0; i < fract; i++)
		{
			factor *= 10;
		}

		//let's floor that number, scaled in one multiplication so that 0.29 with fract 2 gives 29
		int val = Mathf.FloorToInt(x * factor);

		// cutting the fractional part off if the numbers are equal ( e. g. _,00 )
		int forceOffFract = fract;
		// Strips at most fract - forceFract trailing zeros; forceOffFract ends as the number of
		// decimals kept.
		for (int i = 0; i < (fract - forceFract); ++i)
		{
			if (val % 10 == 0)
			{
				val /= 10;
				forceOffFract--;
			}
			else
			{
				break;
			}
		}

		int whole = val;
		if (forceOffFract > 0)
		{
			whole /= Mathf.FloorToInt(Mathf.Pow(10, forceOffFract));
		}

		//seperate the whole numbers with a dot if it's bigger than 1000
		if (whole > 1000)
		{
			// Only one separator is written, after the thousands part.
			builder.Append(whole / 1000);
			builder.Append(".");
			whole %= 1000;

			// Zero-pads the last three digits: 1005 gives 1, then '.', then 005.
			if (whole / 100 == 0)
			{
				builder.Append("0");
				whole %= 100;

				if (whole / 10 == 0)
				{
					builder.Append("0");
					builder.Append(whole % 10);
				}
				else
				{
					builder.Append(whole);
				}
			}
			else
			{
				builder.Append(whole);
			}
		}
		else
		{
			builder.Append(whole);
		}

		// add the number behind the comma
		if (forceOffFract > 0)
		{
			builder.Append(",");
			// The kept decimals are val's last forceOffFract digits, left-padded: x = 7.0625 with
			// fract 2 gives val 706 and ,06.
			builder.Append((val % Mathf.Pow(10, forceOffFract)).ToString().PadLeft(forceOffFract, '0'));
		}

		return builder.ToString();
	}


	/// <summary>
	/// Scratch TimeSpan reused by the time formatters.
	/// </summary>
	private static TimeSpan t;
	/// <summary>
	/// Single buffer for all formatters, created on first use.
	/// </summary>
	private static StringBuilder builder;

	/// <summary>
	/// Formats a millisecond duration as up to sectorsToShow consecutive units, from days down to
	/// hundredths of a second, starting at the largest nonzero enabled unit.
	/// </summary>
	public static string getTimeStringForce0Values(double _ms, int sectorsToShow = 2,
		bool milliseconds = true, bool seconds = true, bool minutes = true, bool hours = true, bool days = true,
		bool removeEmptySectors = true)
	{
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		else
		{
			builder.Length = 0;
		}

		// Index order is days, hours, minutes, seconds, milliseconds; the later steps rely on it.
		bool[] showSectors = { days, hours, minutes, seconds, milliseconds };

		// dependent subsections
		if (!seconds && milliseconds && (minutes || hours || days))
		{
			// Enabled units may not skip a middle unit: a gap below a larger enabled unit and
			// above a smaller one is switched on, e.g. minutes and milliseconds without seconds
			// enables seconds.
			showSectors[3] = true;
		}

		if (!minutes && (hours || days) && (seconds || milliseconds))
		{
			showSectors[2] = true;
		}

		if (!hours && days && (minutes || seconds || milliseconds))
		{
			showSectors[1] = true;
		}

		t = TimeSpan.FromMilliseconds(_ms);

		// A unit stays on only if it is nonzero or the unit above is shown, and only while budget
		// remains. Example: 90061000 ms (1d 1h 1m 1s) with budget 2 gives 01d01h.
		showSectors[0] &= ((int)t.TotalDays > 0 && sectorsToShow > 0); if (showSectors[0]) sectorsToShow--;
		showSectors[1] &= ((t.Hours > 0 || showSectors[0]) && sectorsToShow > 0); if (showSectors[1]) sectorsToShow--;
		showSectors[2] &= ((t.Minutes > 0 || showSectors[1]) && sectorsToShow > 0); if (showSectors[2]) sectorsToShow--;
		showSectors[3] &= ((t.Seconds > 0 || showSectors[2]) && sectorsToShow > 0); if (showSectors[3]) sectorsToShow--;
        showSectors[4] &= ((t.Milliseconds > 0 || showSectors[3]) && sectorsToShow > 0); if (showSectors[4]) sectorsToShow--;

		// Leftover budget switches on units from milliseconds upward, never days, so 0 ms yields
		// an empty string by default but 00.00s when removeEmptySectors is false.
		if (sectorsToShow > 0 && !removeEmptySectors)
		{
			for (int i = 4; i > 0; --i)
			{
				if (!showSectors[i])
				{
					showSectors[i] = true;
					sectorsToShow--;

					if (sectorsToShow == 0)
						break;
				}
			}
		}

		if (showSectors[0])
		{
			builder.Append(t.Days < 10 ? "0" : string.Empty);
			builder.Append(t.Days);
			builder.Append("d");
		}

		if (showSectors[1])
		{
			// When the larger unit is hidden, the whole total is used, so 26 hours with days off
			// prints 26h.
			int dH = showSectors[0] ? t.Hours : (int)t.TotalHours;
			builder.Append(dH < 10 ? "0" : string.Empty);
			builder.Append(dH);
			builder.Append("h");
		}

		if (showSectors[2])
		{
			int dM = showSectors[1] ? t.Minutes : (int)t.TotalMinutes;
			builder.Append(dM < 10 ? "0" : string.Empty);
			builder.Append(dM);
			builder.Append("m");
		}

		if (showSectors[3])
		{
			int dS = showSectors[2] ? t.Seconds : (int)t.TotalSeconds;
			builder.Append(dS < 10 ? "0" : string.Empty);
			builder.Append(dS);
			builder.Append(showSectors[4] ? "." : "s");
		}

        if (showSectors[4])
        {
            int dMS = showSectors[3] ? t.Milliseconds : (int) t.TotalMilliseconds;

            // Milliseconds are shown as hundredths, so 345 ms becomes 34.
            dMS /= 10;
            // With seconds hidden, the hundredths follow a literal 0., so 345 ms alone gives
            // 0.34s.
            if (!showSectors[3])
                builder.Append("0.");

            builder.Append(dMS < 10 ? "0" : string.Empty);
            builder.Append(dMS);
            builder.Append("s");
        }

		return builder.ToString();
	}

	/// <summary>
	/// Writes two-digit hours, minutes and seconds, omitting zero hours and zero minutes but always
	/// writing seconds. For example, 3725000 ms gives 01h02m05s and 3600000 gives 01h00s. Only the
	/// 0 to 23 hour component is used, so whole days are not shown.
	/// </summary>
	public static string HMSTimeString(float ms)
	{
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		else
		{
			builder.Length = 0;
		}

		t = TimeSpan.FromMilliseconds(ms);

		if (t.Hours > 0)
		{
			builder.Append(t.Hours < 10 ? "0" : string.Empty);
			builder.Append(t.Hours);
			builder.Append("h");
		}

		if (t.Minutes > 0)
		{
			builder.Append(t.Minutes < 10 ? "0" : string.Empty);
			builder.Append(t.Minutes);
			builder.Append("m");
		}

		builder.Append(t.Seconds < 10 ? "0" : string.Empty);
		builder.Append(t.Seconds);
		builder.Append("s");

		return builder.ToString();
	}

	/// <summary>
	/// Builds on HMSTimeString's text and appends hundredths, e.g. 65340 ms gives 01m05.34s.
	/// </summary>
	public static string HMSMsTimeString(float ms)
	{
		t = TimeSpan.FromMilliseconds(ms);
		// remove the last "s" to fit the input of HMSTimeString
		StringFormatFunctions.HMSTimeString(ms);
		// The return value above is unused; this works because the text is still in the shared
		// builder and ends with s.
		builder.Remove(builder.Length - 1, 1);

		builder.Append(".");
		builder.Append(t.Milliseconds / 10 < 10 ? "0" : string.Empty);
		builder.Append(t.Milliseconds / 10);
		builder.Append("s");

		return builder.ToString();
	}

	#endregion
}
