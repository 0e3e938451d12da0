/*
 * Axis-aligned scale-then-shift mapping, x' = x*SX + DX and y' = y*SY + DY; with SX = 2 and DX =
 * 10 a point at x = 3 maps to 16.
 */
using System;
using System.Windows.Forms;

namespace AnyMap.Geographics
{
    public sealed class GeoTransformation
    {
        public double DX;
        public double DY;

        public double SX = 1;
        public double SY = 1;

        public GeoTransformation()
        {

        }

        /// <summary>
        /// Returns a new identity transform on each access, so changing it never affects other
        /// callers.
        /// </summary>
        public static GeoTransformation Empty { get { return new GeoTransformation(); } }

        public GeoPoint TransformPoint(GeoPoint Point)
        {
            return new GeoPoint(Point.LongitudeX * SX + DX, Point.LatitudeY * SY + DY);
        }

        public GeoPoint[] TransformPoints(GeoPoint[] Points)
        {
            GeoPoint[] RTPoints = new GeoPoint[Points.Length];
            for (int i = 0; i < Points.Length; i++)
            {
                RTPoints[i] = TransformPoint(Points[i]);
            }
            return RTPoints;
        }

        public override bool Equals(object obj)
        {

            if (obj is GeoTransformation)
            {
                GeoTransformation GTObj = (GeoTransformation)obj;
                // Compares the four doubles exactly; IsEmpty uses the same exact test against the
                // identity values.
                return (SX == GTObj.SX) && (SY == GTObj.SY) && (DX == GTObj.DX) && (DY == GTObj.DY);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Equal transforms give equal sums and so equal hashes; the fraction is truncated.
            return (int)(SX + DX + SY + DY);
        }

        public Boolean IsEmpty()
        {
            return ((SX == 1) && (SY == 1) && (DX == 0) && (DY == 0));
        }
    }
}
