/*
 * Indexes polygons by ID and keeps a running sum of their original point counts as each one is
 * added; GetPolygon throws for an unknown ID.
 */
using System.Collections.Generic;

using AnyMap.Geographics;

namespace AnyMap.Data.Relational
{
    public sealed class PolygonTable : Dictionary<int, GeoPolygon>
    {
        public int OriginalPointNum = 0;
        public int CurrentPointNum = 0;

        public void AddPolygon(GeoPolygon Polygon)
        {
            OriginalPointNum += Polygon.OriginalPointNum;
            Add(Polygon.ID, Polygon);
        }

        public GeoPolygon GetPolygon(int PolygonID)
        {
            return this[PolygonID];
        }

    }
}
