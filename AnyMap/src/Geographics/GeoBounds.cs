using System;

namespace AnyMap.Geographics
{
    /// <summary>
    /// Bounding box of a map, group, shape or polygon
    /// </summary>
    public sealed class GeoBounds
    {
        /// <summary>
        /// Minimal point of the box
        /// </summary>
        public GeoPoint Min = new GeoPoint(Double.MaxValue, Double.MaxValue);
        /// <summary>
        /// Maximal point of the box
        /// </summary>
        public GeoPoint Max = new GeoPoint(Double.MinValue, Double.MinValue);

        public GeoBounds()
        {
        }

        public GeoBounds(GeoPoint Min, GeoPoint Max)
        {
            this.Min = Min;
            this.Max = Max;
        }

        /// <summary>
        /// Width and height of the box
        /// </summary>
        public GeoSize Size
        {
            get { return Max - Min; }
        }

        /// <summary>
        /// Copies both points, so the copy can be changed without touching the original.
        /// </summary>
        public GeoBounds Clone()
        {
            return new GeoBounds(Min.Clone(), Max.Clone());
        }

        /// <summary>
        /// Extends the box to hold the point. Bounds that are never extended stay inverted, as
        /// MetaBounds do.
        /// </summary>
        public void Extend(GeoPoint Point)
        {
            if (Point.LongitudeX < Min.LongitudeX)
            {
                Min.LongitudeX = Point.LongitudeX;
            }
            if (Point.LatitudeY < Min.LatitudeY)
            {
                Min.LatitudeY = Point.LatitudeY;
            }
            if (Point.LongitudeX > Max.LongitudeX)
            {
                Max.LongitudeX = Point.LongitudeX;
            }
            if (Point.LatitudeY > Max.LatitudeY)
            {
                Max.LatitudeY = Point.LatitudeY;
            }
        }

        /// <summary>
        /// Merging only the two corners is enough, because they enclose the other bounds.
        /// </summary>
        public void Extend(GeoBounds Bounds)
        {
            Extend(Bounds.Min);
            Extend(Bounds.Max);
        }

        /// <summary>
        /// True when the two boxes overlap; boxes that only touch count as overlapping.
        /// </summary>
        public bool IntersectWith(GeoBounds Bounds)
        {
            return Min.LongitudeX <= Bounds.Max.LongitudeX && Bounds.Min.LongitudeX <= Max.LongitudeX &&
                   Min.LatitudeY <= Bounds.Max.LatitudeY && Bounds.Min.LatitudeY <= Max.LatitudeY;
        }
    }
}
