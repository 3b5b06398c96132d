/*
 * Formats floats and millisecond durations as strings, using one GarbageFreeStringBuilder held by
 * the instance. Each public method first clears that builder (HMSMsTimeString does this through
 * HMSTimeString) and returns its ToString, so calls on one instance must not interleave. Numbers
 * use "." as the thousands separator and "," before the decimals. Durations are split with
 * TimeSpan into zero-padded two-digit day, hour, minute, second and hundredth fields, each
 * followed by a unit letter. HMSMsTimeString reuses the exact output of HMSTimeString and then
 * edits it.
 */
using System;
using System.Collections.Specialized;
using UnityEngine;

public class StringFormatter
{
    /// <summary>
    /// Scratch buffer shared by every method; what it holds is only meaningful until the next call
    /// on this instance.
    /// </summary>
    private readonly GarbageFreeStringBuilder garbageFreeStringBuilder;

    public StringFormatter(int size)
    {
        garbageFreeStringBuilder = new GarbageFreeStringBuilder(size);
    }

    /// <summary>
    /// Prints x with up to fract decimals, dropping trailing zero decimals but keeping at least
    /// forceFract of them. Example: 1234.5 with fract 2 gives compX 123450, one zero is stripped so
    /// tempFract is 1, the integer part 1234 prints as "1.234" and the fraction 5 as ",5", giving
    /// "1.234,5".
    /// </summary>
    public string GetValueString(float x, int fract = 2, int forceFract = 0)
    {
        garbageFreeStringBuilder.Length = 0;

        float factor = 1;
        // factor becomes 10 to the power fract, e.g. 100 for fract 2.
        for (int i = 0; i < fract; i++)
        {
            factor *= 10;
        }

        // Scaled to an integer so decimals can be peeled off with % 10, in one multiplication so
        // that 0.29 with fract 2 gives 29. Flooring truncates, so 1.999 with fract 2 becomes 199.
        int compX = Mathf.FloorToInt(x * factor);
        int tempFract = fract;

        // Strips at most fract - forceFract trailing zero digits and stops at the first nonzero
        // one; tempFract counts the decimals still held in compX.
        for (int i = 0; i < fract - forceFract; i++)
        {
            if (compX % 10 == 0)
            {
                compX /= 10;
                tempFract--;
            }
            else
            {
                break;
            }
        }

        // The integer part is compX divided by 10 to the power tempFract.
        int part = compX;

        if (tempFract > 0)
        {
            part /= Mathf.FloorToInt(Mathf.Pow(10, tempFract));
        }

        // Only values above 1000 get a separator, so 1000 itself prints as "1000". A single
        // separator splits off the last three digits.
        if (part > 1000)
        {
            garbageFreeStringBuilder.Append(part / 1000);
            garbageFreeStringBuilder.Append(".");
            part %= 1000;
            // The remainder below 1000 is padded to three digits, so 1005 prints "1", ".", "0",
            // "0", "5", giving "1.005".
            if (part / 100 == 0)
            {
                garbageFreeStringBuilder.Append("0");
                part %= 100;
                if (part / 10 == 0)
                {
                    garbageFreeStringBuilder.Append("0");
                    garbageFreeStringBuilder.Append(part % 10);
                }
                else
                {
                    garbageFreeStringBuilder.Append(part);
                }
            }
            else
            {
                garbageFreeStringBuilder.Append(part);
            }
        }
        else
        {
            garbageFreeStringBuilder.Append(part);
        }

        if (tempFract > 0)
        {
            garbageFreeStringBuilder.Append(",");
            // The decimals are the low tempFract digits of compX, and the loop writes one "0" per
            // leading zero. With tempFract 3 and fractionValue 5, divisors 100 and 10 both exceed
            // 5, so the result is "005".
            int fractionValue = compX % Mathf.FloorToInt(Mathf.Pow(10, tempFract));
            for (int divisor = Mathf.FloorToInt(Mathf.Pow(10, tempFract - 1)); divisor >= 10 && fractionValue >= 0 && fractionValue < divisor; divisor /= 10)
            {
                garbageFreeStringBuilder.Append("0");
            }
            garbageFreeStringBuilder.Append(fractionValue);
        }

        return garbageFreeStringBuilder.ToString();
    }

    public string GetTimeStringForce0Values(double _ms, int sectorsToShow = 2, bool milliseconds = true, bool seconds = true, bool minutes = true, bool hours = true, bool days = true, bool removeEmptySectors = true)
    {
        garbageFreeStringBuilder.Length = 0;

        // A zero duration returns a fixed string before any flag handling.
        if (_ms == 0)
        {
            return "00.00s";
        }

        // One bit per unit. The chained CreateMask calls give days the lowest bit and milliseconds
        // the highest.
        BitVector32 shownUnits = new BitVector32(0);

        int daysMask = BitVector32.CreateMask();
        int hoursMask = BitVector32.CreateMask(daysMask);
        int minutesMask = BitVector32.CreateMask(hoursMask);
        int secondsMask = BitVector32.CreateMask(minutesMask);
        int millisecondsMask = BitVector32.CreateMask(secondsMask);

        shownUnits[daysMask] = days;
        shownUnits[hoursMask] = hours;
        shownUnits[minutesMask] = minutes;
        shownUnits[secondsMask] = seconds;
        shownUnits[millisecondsMask] = milliseconds;

        // When a smaller and a larger unit are both requested, the units between them are forced
        // on, so minutes plus milliseconds without seconds still prints seconds.
        if (!seconds && milliseconds)
        {
            if (minutes || hours || days)
            {
                shownUnits[secondsMask] = true;
            }
        }

        if (!minutes && (hours || days))
        {
            if (seconds || milliseconds)
            {
                shownUnits[minutesMask] = true;
            }
        }

        if (!hours && days)
        {
            if (minutes || seconds || milliseconds)
            {
                shownUnits[hoursMask] = true;
            }
        }

        TimeSpan timeSpan = TimeSpan.FromMilliseconds(_ms);

        // Working down from days, a unit stays on only if it is requested, nonzero or below a unit
        // already shown, and sectors remain. Each shown unit spends one sector, so leading zero
        // units are skipped and at most sectorsToShow units print.
        shownUnits[daysMask] &= (int)(timeSpan.TotalDays) > 0 && sectorsToShow > 0;
        if (shownUnits[daysMask])
        {
            sectorsToShow--;
        }

        shownUnits[hoursMask] &= (timeSpan.Hours > 0 || shownUnits[daysMask]) && sectorsToShow > 0;
        if (shownUnits[hoursMask])
        {
            sectorsToShow--;
        }

        shownUnits[minutesMask] &= (timeSpan.Minutes > 0 || shownUnits[hoursMask]) && sectorsToShow > 0;
        if (shownUnits[minutesMask])
        {
            sectorsToShow--;
        }

        shownUnits[secondsMask] &= (timeSpan.Seconds > 0 || shownUnits[minutesMask]) && sectorsToShow > 0;
        if (shownUnits[secondsMask])
        {
            sectorsToShow--;
        }
        shownUnits[millisecondsMask] &= (timeSpan.Milliseconds > 0 || shownUnits[secondsMask]) && sectorsToShow > 0;
        if (shownUnits[millisecondsMask])
        {
            sectorsToShow--;
        }

        // When sectors are left and removeEmptySectors is false, the loop scans upward from
        // milliseconds to hours, never days. After it finds the smallest shown unit, it turns on
        // each hidden larger unit as a zero field until sectors run out, regardless of the
        // caller's flags. Example: 5300 ms with sectorsToShow 3 shows seconds and milliseconds,
        // then turns on minutes, giving "00m05.30s".
        if (sectorsToShow > 0 && !removeEmptySectors)
        {
            bool shownUnitFound = false;

            for (int i = 4; i > 0; i--)
            {
                int mask = 0;

                switch (i)
                {
                    case 4:
                        mask = millisecondsMask;
                        break;
                    case 3:
                        mask = secondsMask;
                        break;
                    case 2:
                        mask = minutesMask;
                        break;
                    case 1:
                        mask = hoursMask;
                        break;
                }

                if (!shownUnitFound)
                {
                    shownUnitFound = shownUnits[mask];
                }
                else if (!shownUnits[mask])
                {
                    shownUnits[mask] = true;
                    sectorsToShow--;
                    if (sectorsToShow == 0)
                        break;
                }
            }
        }

        if (shownUnits[daysMask])
        {
            // prefix number with zero
            garbageFreeStringBuilder.Append(timeSpan.Days < 10 ? "0" : string.Empty);
           
            garbageFreeStringBuilder.Append(timeSpan.Days);
            garbageFreeStringBuilder.Append("d");
        }

        if (shownUnits[hoursMask])
        {
            // When the next larger unit is hidden, the total is used instead of the component so
            // no time is lost; 26 hours without days prints "26h".
            int val = shownUnits[daysMask] ? timeSpan.Hours : (int)(timeSpan.TotalHours);

            // prefix number with zero
            garbageFreeStringBuilder.Append(val < 10 ? "0" : string.Empty);

            garbageFreeStringBuilder.Append(val);
            garbageFreeStringBuilder.Append("h");
        }

        if (shownUnits[minutesMask])
        {
            int val = shownUnits[hoursMask] ? timeSpan.Minutes : (int)(timeSpan.TotalMinutes);

            // prefix number with zero
            garbageFreeStringBuilder.Append(val < 10 ? "0" : string.Empty);

            garbageFreeStringBuilder.Append(val);
            garbageFreeStringBuilder.Append("m");
        }

        if (shownUnits[secondsMask])
        {
            int val = shownUnits[minutesMask] ? timeSpan.Seconds : (int)(timeSpan.TotalSeconds);

            // prefix number with zero
            garbageFreeStringBuilder.Append(val < 10 ? "0" : string.Empty);

            garbageFreeStringBuilder.Append(val);
            // Seconds end in "." when hundredths follow, so the two read as one field such as
            // "05.30s".
            garbageFreeStringBuilder.Append(shownUnits[millisecondsMask] ? "." : "s");
        }

        if (shownUnits[millisecondsMask])
        {
            int val = shownUnits[secondsMask] ? timeSpan.Milliseconds : (int)(timeSpan.TotalMilliseconds);
            // Milliseconds are truncated to hundredths, so 300 ms prints "30".
            val /= 10;

            // When seconds are hidden, "00." stands in for the seconds field.
            if (!shownUnits[secondsMask])
            {
                garbageFreeStringBuilder.Append("00.");
            }

            // prefix number with zero
            garbageFreeStringBuilder.Append(val < 10 ? "0" : string.Empty);

            garbageFreeStringBuilder.Append(val);
            garbageFreeStringBuilder.Append("s");
        }

        return garbageFreeStringBuilder.ToString();
    }

    /// <summary>
    /// Prints only the hours, minutes and seconds components, so days are dropped. Hours and
    /// minutes appear only when nonzero: 3,605,000 ms prints "01h05s" and 65,000 ms prints
    /// "01m05s". Seconds are always printed and end with "s".
    /// </summary>
    public string HMSTimeString(float ms)
    {
        garbageFreeStringBuilder.Length = 0;
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(ms);

        if (timeSpan.Hours > 0)
        {
            garbageFreeStringBuilder.Append(timeSpan.Hours < 10 ? "0" : string.Empty);
            garbageFreeStringBuilder.Append(timeSpan.Hours);
            garbageFreeStringBuilder.Append("h");
        }
        
        if (timeSpan.Minutes > 0)
        {
            garbageFreeStringBuilder.Append(timeSpan.Minutes < 10 ? "0" : string.Empty);
            garbageFreeStringBuilder.Append(timeSpan.Minutes);
            garbageFreeStringBuilder.Append("m");
        }

        garbageFreeStringBuilder.Append(timeSpan.Seconds < 10 ? "0" : string.Empty);
        garbageFreeStringBuilder.Append(timeSpan.Seconds);
        garbageFreeStringBuilder.Append("s");

        return garbageFreeStringBuilder.ToString();
    }

    /// <summary>
    /// Relies on HMSTimeString leaving its result in the shared builder with "s" as the last
    /// character; that "s" is replaced by "." and two-digit hundredths, so 65,430 ms gives
    /// "01m05.43s".
    /// </summary>
    public string HMSMsTimeString(float ms)
    {
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(ms);

        //use HMSTimeString to have the formatpart up to seconds right
        HMSTimeString(ms);
        //remove the "s" at the end of the HMSTimeString
        garbageFreeStringBuilder.Remove(garbageFreeStringBuilder.Length-1, 1);

        garbageFreeStringBuilder.Append(".");
        //truncate ms to two decimal places
        int hundredths = timeSpan.Milliseconds / 10;
        // Hundredths below 10 get a leading zero, so 5 prints as "05".
        garbageFreeStringBuilder.Append(hundredths < 10 ? "0" : string.Empty);
        garbageFreeStringBuilder.Append(hundredths);
        garbageFreeStringBuilder.Append("s");

        return garbageFreeStringBuilder.ToString();
    }
}
