/*
 * Converts lengths given in PDF points, at 72 per inch, to and from other units.
 */
using System;


namespace brilaLio
{
    public static class UnitConverter
    {
        /// <summary>
        /// Scales by 100/72 and rounds to the nearest integer: 72 points give 100, and 10 points
        /// give 13.89, which rounds to 14.
        /// </summary>
        public static int PointsToHundredthInches(float points)
        {
            float pointsToHundredthInches = 100.0f / 72.0f;
            return (int)Math.Round(points * pointsToHundredthInches);
        }

        /// <summary>
        /// One hundredth of an inch is 0.72 points, so 100 gives 72; the result is rounded to an
        /// integer.
        /// </summary>
        public static int HundredthInchesToPoints(float hundredthInches)
        {
            float hundredthInchesToPoints = 0.72f;
            return (int)Math.Round(hundredthInches * hundredthInchesToPoints);
        }

        /// <summary>
        /// Converts to inches and keeps two decimals: 100 points give 1.3889 inches, scaled to
        /// 138.89, rounded to 139 and returned as 1.39.
        /// </summary>
        public static float PointsToInches(float points)
        {
            float pointsToInches = (100.0f / 72.0f) / 100.0f;
            return ((float)Math.Round(points * pointsToInches * 100)) / 100.0f;
        }


        public static float PointsToTwips(float points)
        {
            float pointsToTwips = 20;
            return points * pointsToTwips;
        }

        public static float PointsToMms(float points)
        {
            float pointsToMms = 0.352777778f;
            return points * pointsToMms;
        }

        /// <summary>
        /// 25.4 millimetres, one inch, give 72 points.
        /// </summary>
        public static float MmsToPoints(float mms)
        {
            float mmsToPoints = 72.0f / 25.4f;
            return mms * mmsToPoints;
        }

        public static float PointsToPixels(float point)
        {
            return 0;
        }

        public static float InchToPoints(float inch)
        {
            return 72 * inch;
        }
    }
}
