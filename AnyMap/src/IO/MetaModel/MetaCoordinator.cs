/*
 * Index over the meta model recording, for each exact coordinate pair, which polygons pass through
 * it, plus every polygon seen by ID. AddPoint must register a point before GetPoint or SetKeyPoint
 * can find it; SetKeyPoint then flags the coordinate and hands the point to every polygon
 * registered there, so one call marks the vertex in all polygons sharing it.
 */
using System;
using System.Collections.Generic;

namespace AnyMap.IO.MetaModel
{
    public sealed class MetaCoordinator
    {
        /// <summary>
        /// Keyed by longitude, then latitude; lookups need exactly equal doubles, so nearly equal
        /// coordinates get separate entries.
        /// </summary>
        private Dictionary<Double, Dictionary<Double, MetaCoordinatorPoint>> Coordinates = new Dictionary<double, Dictionary<double, MetaCoordinatorPoint>>();
        private Dictionary<int, MetaPolygon> Polygons = new Dictionary<int, MetaPolygon>();

        public void AddPoint(MetaPoint Point, MetaPolygon Polygon)
        {
            Dictionary<Double, MetaCoordinatorPoint> LongitudeCoordinate;
            MetaCoordinatorPoint CoordinatorPoint;

            int PolygonID = Polygon.ID;

            if (!Coordinates.TryGetValue(Point.LongitudeX, out LongitudeCoordinate))
            {
                CoordinatorPoint = new MetaCoordinatorPoint();
                LongitudeCoordinate = new Dictionary<double, MetaCoordinatorPoint>();
                LongitudeCoordinate.Add(Point.LatitudeY, CoordinatorPoint);
                Coordinates.Add(Point.LongitudeX, LongitudeCoordinate);
            }
            else
            {
                if (!LongitudeCoordinate.TryGetValue(Point.LatitudeY, out CoordinatorPoint))
                {
                    CoordinatorPoint = new MetaCoordinatorPoint();
                    LongitudeCoordinate.Add(Point.LatitudeY, CoordinatorPoint);
                } 
            }

            // Guarding with Contains keeps repeat visits by one polygon from adding its ID again.
            if (!CoordinatorPoint.Contains(PolygonID))
            {
                CoordinatorPoint.Add(PolygonID);
            }

            // The first polygon object registered under an ID is the one SetKeyPoint later
            // updates.
            if(!Polygons.ContainsKey(PolygonID)) {
                Polygons.Add(PolygonID, Polygon);
            }

        }

        public MetaCoordinatorPoint GetPoint(MetaPoint Point)
        {
            // Throws KeyNotFoundException for a coordinate never passed to AddPoint.
            Dictionary<Double, MetaCoordinatorPoint> LongitudeCoordinate = Coordinates[Point.LongitudeX];
            return LongitudeCoordinate[Point.LatitudeY];
        }

        public void SetKeyPoint(MetaPoint Point)
        {
            MetaCoordinatorPoint CoordinatorPoint = GetPoint(Point);
            CoordinatorPoint.IsKeyPoint = true;

            foreach(int PolygonID in CoordinatorPoint)
            {
                Polygons[PolygonID].AddKeyPoint(Point);
            }

        }
    }
}
