/*
 * Holds polygons and supplies a comparison that orders them by descending Area for sorting.
 */
using System;
using System.Collections.ObjectModel;

namespace AnyMap.Geographics
{
    public class GeoPolygonCollection : Collection<GeoPolygon>
    {
        public static Comparison<GeoPolygon> GetCompareByArea()
        {
            return new Comparison<GeoPolygon>(CompareByArea);
        }
        private static int CompareByArea(GeoPolygon Polygon1, GeoPolygon Polygon2)
        {
            if (Polygon1.Area == Polygon2.Area) { return 0; }
            // A smaller first area returns 1, so larger areas sort first; areas 5 and 2 give -1.
            if (Polygon1.Area < Polygon2.Area) { return 1; }
            return -1;
        }
    }
}
