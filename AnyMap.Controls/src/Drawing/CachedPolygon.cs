/*
 * Pairs a polygon's point collection with its bounds in two public, mutable fields; each
 * constructor sets only the values it is given and leaves any other field at its default value.
 */
using AnyMap.Geographics;

namespace AnyMap.Drawing
{
    /// <summary>
    /// An object for representing a cached polygon.
    /// </summary>
    internal sealed class CachedPolygon
    {
        public GeoPointCollection Points;
        public GeoBounds Bounds;
        public CachedPolygon()
        {

        }
        public CachedPolygon(GeoPointCollection Points)
        {
            this.Points = Points;
        }
        public CachedPolygon(GeoBounds Bounds)
        {
            this.Bounds = Bounds;
        }
        public CachedPolygon(GeoPointCollection Points, GeoBounds Bounds)
        {
            this.Points = Points;
            this.Bounds = Bounds;
        }
    }
}
