/*
 * Converts between human-readable time text and TimeSpan values. The parser reads a number
 * followed by a unit word, matching units by substring in a fixed order. TimespanToRelativeString
 * renders a span in its largest unit with a total of at least one, rounded to the requested
 * decimals. TimespanToDurationString lists the day, hour, minute, second and millisecond
 * components, and drops the finer ones for longer spans. In both formatters, MinValue and MaxValue
 * act as markers for empty and infinite.
 */
using System;
using System.Text.RegularExpressions;

namespace MelroVel.Helper
{
    public class TimeHelper
    {
        /*
         * Parse and return relative time string 
         * (Spaces are allowed)
         * Examples:
         * 500sec/secs/second/seconds
         * 500ms/millisecond/milliseconds
         * 500min/minute/minutes
         * 500hr/hour/hours
         * 500day/days
         */
        public static TimeSpan ParseRelativeTimeString(string timeIndication)
        {
            /* Convert to lowercase and remove leading/trailing whitespaces */
            string timeIndicationCleanup = timeIndication.ToLower().Trim();

            /* Check empty */
            if (String.IsNullOrEmpty(timeIndicationCleanup))
                return TimeSpan.Zero;

            /* Check infinite */
            if (timeIndicationCleanup.Contains("infinite"))
                return TimeSpan.MaxValue;

            /* Find number */
            Match timeIndicationRegexMatch = Regex.Match(timeIndicationCleanup, @"(\d*)(\D*)");
            // Group 1 holds only the leading digits, so "500 ms" gives 500 and " ms". Input that
            // starts with a letter or a minus sign leaves group 1 empty, and int.Parse then
            // throws, as it does for numbers beyond int range.
            int timeAmount = int.Parse(timeIndicationRegexMatch.Groups[1].Value);
            // Group 2 keeps every non-digit after the number, including spaces and any extra
            // words, which is why the checks below use Contains and not equality.
            string timeUnit = timeIndicationRegexMatch.Groups[2].Value;

            /* Create TimeSpan object based on unit */
            if ((timeUnit.Contains("millisecond")) || (timeUnit.Contains("ms")))
                return new TimeSpan(0, 0, 0, 0, timeAmount);

            // This check must come after the millisecond test, because "milliseconds" also
            // contains "second"; e.g. "500 sec" gives 500 seconds.
            if ((timeUnit.Contains("second")) || (timeUnit.Contains("sec")))
                return new TimeSpan(0, 0, 0, timeAmount, 0);

            // "min" and "minute" map to minutes, e.g. "15min" gives a span of 15 minutes.
            if ((timeUnit.Contains("minute")) || (timeUnit.Contains("min")))
                return new TimeSpan(0, 0, timeAmount, 0, 0);

            // "hr", "hrs", "hour" and "hours" all match here, e.g. "2 hours" gives two hours.
            if ((timeUnit.Contains("hour")) || (timeUnit.Contains("hr")))
                return new TimeSpan(0, timeAmount, 0, 0, 0);

            // Amounts above TimeSpan's range of roughly 10.6 million days make the constructor
            // throw ArgumentOutOfRangeException.
            if (timeUnit.Contains("day"))
                return new TimeSpan(timeAmount, 0, 0, 0, 0);

            /* Can't parse .. throw unhelpful exception */
            throw new Exception("Couldn't parse time format:" + timeUnit);
        }

        /*
         * TimespanToRelativeString()
         * Convert timespan to human-readable time string
         * roundingDecimals controls required precision
         * 
         * Example outputs:
         * 510 milliseconds                 (roundingDecimals = 0)
         * 8.51 seconds                     (roundingDecimals = 2)
         * 5.17 seconds                     (roundingDecimals = 2)
         * 27.47 seconds                    (roundingDecimals = 2)
         * 27 seconds                       (roundingDecimals = 0)
         * 4.12 minutes                     (roundingDecimals = 2)
         * 17.23 minutes                    (roundingDecimals = 2)
         * 1.27 hours                       (roundingDecimals = 2)
         * 30.21 days                       (roundingDecimals = 2)
         * 1 day                            (roundingDecimals = 0)
         * 2.5 days                         (roundingDecimals = 1)
         * 27 days                          (roundingDecimals = 0)
         * 
         */
        public static string TimespanToRelativeString(TimeSpan timespan, int roundingDecimals = 0, bool shortUnit = false)
        {

            /* Empty if not defined (negative indication) */
            if (timespan == TimeSpan.MinValue)
                return "";


            // MaxValue is the infinite marker, the same value the parser returns for any text
            // containing "infinite".
            if (timespan == TimeSpan.MaxValue)
                return "Infinite";

            // Units are tried from largest down, and the first with a total of at least one wins.
            // So 90 minutes becomes "1.5 hours" with roundingDecimals 1, or "2 hours" with 0,
            // since Math.Round rounds 1.5 to the even 2.
            if (timespan.TotalDays >= 1)
            {
                // The singular form is chosen from the unrounded total, so only a span of exactly
                // one day reads "day".
                if (timespan.TotalDays == 1)
                    return Math.Round(timespan.TotalDays, roundingDecimals).ToString() + " day";
                else
                    return Math.Round(timespan.TotalDays, roundingDecimals).ToString() + " days";
            }

            if (timespan.TotalHours >= 1)
            {
                if (timespan.TotalHours == 1)
                    return Math.Round(timespan.TotalHours, roundingDecimals).ToString() + (shortUnit ? " hr" : " hour");
                else
                    return Math.Round(timespan.TotalHours, roundingDecimals).ToString() + (shortUnit ? " hrs" : " hours");
            }

            // With shortUnit, minutes and seconds use one abbreviation for singular and plural,
            // while hours switch between "hr" and "hrs".
            if (timespan.TotalMinutes >= 1)
            {
                if (timespan.TotalMinutes == 1)
                    return Math.Round(timespan.TotalMinutes, roundingDecimals).ToString() + (shortUnit ? " min" : " minute");
                else
                    return Math.Round(timespan.TotalMinutes, roundingDecimals).ToString() + (shortUnit ? " min" : " minutes");
            }

            if (timespan.TotalSeconds >= 1)
            {
                if (timespan.TotalSeconds == 1)
                    return Math.Round(timespan.TotalSeconds, roundingDecimals).ToString() + (shortUnit ? " sec" : " second");
                else
                    return Math.Round(timespan.TotalSeconds, roundingDecimals).ToString() + (shortUnit ? " sec" : " seconds");
            }

            // Spans below one millisecond, including zero and negative ones, get no unit and fall
            // through to the final return.
            if (timespan.TotalMilliseconds >= 1)
            {
                if (timespan.TotalMilliseconds == 1)
                    return Math.Round(timespan.TotalMilliseconds, roundingDecimals).ToString() + (shortUnit ? " ms" : " millisecond");
                else
                    return Math.Round(timespan.TotalMilliseconds, roundingDecimals).ToString() + (shortUnit ? " ms" : " milliseconds");
            }

            /* Null if below one millisecond (or negative) */
            return null;
        }


        /*
         * TimespanToDurationString()
         * Convert timespan to human-readable duration (with multiple units)
         * Example outputs:
         * 510 milliseconds                 *
         * 8 seconds 510 milliseconds       *
         * 27 seconds                       *
         * 5 minutes 25 seconds             *
         * 1 day                            *
         * 1 day 7 hours                    *
         * 27 days                          *
         */
        public static string TimespanToDurationString(TimeSpan timespan, bool shortUnit = false)
        {

            /* Empty if not defined (negative indication) */
            if (timespan == TimeSpan.MinValue)
                return "";


            if (timespan == TimeSpan.MaxValue)
                return "Infinite";

            // Components are appended each with a trailing space, and the final Trim removes the
            // last one. A zero or negative span matches no component and yields an empty string,
            // e.g. minus 90 seconds has Minutes -1 and Seconds -30.
            string outputDurationString = "";

            // Days, Hours, Minutes, Seconds and Milliseconds are the span's component parts, not
            // its totals; e.g. 31 hours gives Days 1 and Hours 7.
            if (timespan.Days >= 1)
            {
                if (timespan.Days == 1)
                    outputDurationString += timespan.Days.ToString() + (shortUnit ? "d " : " day ");
                else
                    outputDurationString += timespan.Days.ToString() + (shortUnit ? "d " : " days ");
            }

            if (timespan.Hours >= 1)
            {
                if (timespan.Hours == 1)
                    outputDurationString += timespan.Hours.ToString() + (shortUnit ? "h " : " hour ");
                else
                    outputDurationString += timespan.Hours.ToString() + (shortUnit ? "h " : " hours ");
            }

            if (timespan.Minutes >= 1)
            {
                if (timespan.Minutes == 1)
                    outputDurationString += timespan.Minutes.ToString() + (shortUnit ? "m " : " minute ");
                else
                    outputDurationString += timespan.Minutes.ToString() + (shortUnit ? "m " : " minutes ");
            }

            // Seconds are left out once the span has whole days, so 1 day 7 hours 3 minutes 20
            // seconds reads "1 day 7 hours 3 minutes".
            if ((timespan.Seconds >= 1) && (timespan.Days == 0))
            {
                if (timespan.Seconds == 1)
                    outputDurationString += timespan.Seconds.ToString() + (shortUnit ? "s " : " second ");
                else
                    outputDurationString += timespan.Seconds.ToString() + (shortUnit ? "s " : " seconds ");
            }

            // Milliseconds depend only on the Hours component, so 2 minutes 5 seconds 250 ms reads
            // "2 minutes 5 seconds 250 milliseconds", while 1 hour 2 minutes 250 ms drops the 250.
            if ((timespan.Milliseconds >= 1) && (timespan.Hours == 0))
            {
                if (timespan.Milliseconds == 1)
                    outputDurationString += timespan.Milliseconds.ToString() + (shortUnit ? "ms " : " millisecond ");
                else
                    outputDurationString += timespan.Milliseconds.ToString() + (shortUnit ? "ms " : " milliseconds ");
            }

            // Trim removes the trailing space left by the last component that was appended.
            return outputDurationString.Trim();
        }

    }
}
