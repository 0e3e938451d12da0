using AnyMap.Data.Relational;
using AnyMap.Geographics;

namespace AnyMap.Utils.Geometry
{
    public static class PolygonUtils
    {
        /// <summary>
        /// Traces the polygon's ring through its fronts' processed points in FrontIds order,
        /// reversing fronts used backwards. A front's last point is the next front's first, so it
        /// is left out and each shared end point comes once; the ring is not closed by a repeat.
        /// </summary>
        public static GeoPointCollection GetPointCollection(GeoPolygon Polygon, FrontTable Fronts)
        {
            GeoPointCollection Points = new GeoPointCollection();
            foreach (GeoFrontId FrontId in Polygon.FrontIds)
            {
                GeoPointCollection FrontPoints = Fronts.GetFront(FrontId.FrontId).ProcessedPoints;
                int Count = FrontPoints.Count;
                for (int i = 0; i < Count - 1; i++)
                {
                    Points.Add(FrontPoints[FrontId.IsForward ? i : Count - 1 - i]);
                }
            }
            return Points;
        }
    }
}
