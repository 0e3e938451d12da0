/*
 * Point list with geometry helpers for a polygon outline: bounding box, enclosed area and mean
 * vertex. The area treats the points as a ring in list order, closing from the last point back to
 * the first, in the units of the coordinates themselves.
 */
using System;
using System.Collections.ObjectModel;
using AnyMap.Geographics;

namespace AnyMap.Geographics
{
    public class GeoPointCollection : Collection<GeoPoint>
    {
        public GeoBounds GetBound()
        {
            GeoBounds Bounds = new GeoBounds();
            foreach (GeoPoint Point in this)
            {
                Bounds.Extend(Point);
            }
            return Bounds;
        }


        public double GetPolygonArea()
        {
            if (this.Count < 3)
            {
                return 0;
            }
            double Area = 0;
            
            GeoPoint Previous;
            GeoPoint Current;

            Current = new GeoPoint(base[0].LongitudeX, base[0].LatitudeY);

            // The first pass pairs point 0 with itself, so dx is 0 and it adds nothing.
            foreach (GeoPoint Point in this)
            {
                Previous = Current;
                Current = new GeoPoint(Point.LongitudeX, Point.LatitudeY);

                double dx = Current.LongitudeX - Previous.LongitudeX;
                if (dx > 0)
                {
                    // For dx > 0 this adds the trapezoid under the edge, dx*(y1+y2)/2, split into
                    // triangle plus rectangle; the else branch subtracts the same area for edges
                    // going left, which gives the signed shoelace sum.
                    Area +=     Math.Abs(dx * (Current.LatitudeY - Previous.LatitudeY) / 2) + dx * Math.Min(Current.LatitudeY, Previous.LatitudeY);
                }
                else
                {
                    Area -=     Math.Abs(dx * (Current.LatitudeY - Previous.LatitudeY) / 2) - dx * Math.Min(Current.LatitudeY, Previous.LatitudeY);
                }


            }
            
            GeoPoint Start = new GeoPoint(base[0].LongitudeX, base[0].LatitudeY);
            double dx1 = Start.LongitudeX - Current.LongitudeX;
            if (dx1 > 0)
            {
                Area += Math.Abs(dx1 * (Start.LatitudeY - Current.LatitudeY) / 2) + dx1 * Math.Min(Start.LatitudeY, Current.LatitudeY);
            }
            else
            {
                Area -= Math.Abs(dx1 * (Start.LatitudeY - Current.LatitudeY) / 2) - dx1 * Math.Min(Start.LatitudeY, Current.LatitudeY);
            }

            // The sign depends on the winding direction, so it is dropped; (0,0),(1,0),(1,1),(0,1)
            // sums to -1 and returns 1.
            return Math.Abs(Area);
        }
        public GeoPoint GetAverangePoint()
        {
            // Avoids division by zero: an empty collection yields (0,0).
            int Count = Math.Max(this.Count, 1);

            double xSum = 0;
            double ySum = 0;
            foreach (GeoPoint Point in this)
            {
                xSum += Point.LongitudeX;
                ySum += Point.LatitudeY;

            }

            return new GeoPoint(xSum / Count, ySum / Count);
            
        }
    }
}
