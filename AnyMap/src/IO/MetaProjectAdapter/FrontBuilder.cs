/*
 * Converts the meta model into the project's shapes, polygons and fronts, a front being the run of
 * points between two neighbouring key points of a polygon. BuildFronts walks every shape, GetShape
 * every polygon and GetPolygon every pair of neighbouring key points. AddFront looks each run up
 * in Fronts, reusing one whose key matches an earlier run and otherwise storing a new GeoFront in
 * FrontTable. A timer reports the progress counters every 100 ms while the walk updates them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using AnyMap.IO.MetaModel;
using AnyMap.Geographics;
using AnyMap.Intermediate;
using System.Timers;

namespace AnyMap.IO.MetaProjectAdapter
{
    internal sealed class FrontBuilder : EventDispatcherContainer
    {
        private Dictionary<FrontSourceId, GeoFront> Fronts = new Dictionary<FrontSourceId, GeoFront>();
        private GeoProject Project;

        private const double EVENT_DISPATCHING_INTERVAL = 100;

        /// <summary>
        /// Id counters are not reset by BuildFronts, so ids keep rising across calls on the same
        /// instance.
        /// </summary>
        private int CurrentGeoPolygonId = 0;
        private int CurrentGeoFrontId = 0;
        private int CurrentMajor = 0;
        private int MinorMin = 0;
        private int MinorMax = 1;
        private int MinorValue = 0;

        public void BuildFronts(GeoProject Project, MetaProject MProject, EventDispatcher EventDispatcher)
        {
            SetEventDispatcher(EventDispatcher);

            Fronts = new Dictionary<FrontSourceId, GeoFront>();
            this.Project = Project;
            Dictionary<int, MetaShape>.ValueCollection Shapes = MProject.Shapes.Values;

            // Setting up timer for event dispatching
            Timer EventDispatcherTimer = new Timer(EVENT_DISPATCHING_INTERVAL);
            // System.Timers raises Elapsed on a pool thread, so the counters are read there while
            // the loop below changes them.
            EventDispatcherTimer.Elapsed += new ElapsedEventHandler(EventDispatcherTimer_Elapsed);

            // Notifying UI
            CurrentMajor = 0;
            EventDispatcher.RaiseProjectProgressStart("Building fronts", 0, Shapes.Count);
            EventDispatcherTimer.Start();
            try
            {
                foreach(MetaShape Shape in Shapes)
                {
                    GetShape(Shape);
                }

                // One direct report after the loop sends the final counts even if the run ends
                // between ticks.
                EventDispatcherTimer_Elapsed(this, null);
            }
            finally
            {
                // Notifying UI; the reports stop also when building a shape throws.
                EventDispatcherTimer.Stop();
                EventDispatcherTimer.Dispose();
            }

            Fronts = null;
            this.Project = null;
        }

        private void EventDispatcherTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            EventDispatcher.RaiseProgressState(CurrentMajor, MinorMin, MinorMax, MinorValue);
        }

        private GeoShape GetShape(MetaShape MShape)
        {
            GeoShape Shape = new GeoShape(MShape.ID);

            MetaPolygonCollection Polygons = MShape.Polygons;
            foreach (MetaPolygon Polygon in Polygons)
            {
                Shape.AddPolygon(GetPolygon(Shape, Polygon));
            }

            Project.ShapeTable.AddShape(Shape);
            CurrentMajor++;

            return Shape;
        }

        private GeoPolygon GetPolygon(GeoShape Shape, MetaPolygon MPolygon)
        {
            MPolygon.SortKeyPoints();
            List<int> KeyPoints = MPolygon.KeyPoints;
            Collection<MetaPoint> Points = MPolygon.Points;

            GeoPolygon Polygon = new GeoPolygon(Shape.ID, CurrentGeoPolygonId++);
            Polygon.OriginalPointNum = Points.Count;
            Polygon.Bounds = GetGeoBounds(MPolygon.Bounds);

            int KeyPointsCount = KeyPoints.Count;
            MinorValue = 0;
            MinorMax = KeyPointsCount;

            // Each neighbouring pair of key point indices bounds one front, and the call after the
            // loop closes the ring from the last key point to the first; an empty key point list
            // makes that call throw.
            for (int j = 1; j < KeyPointsCount; j++)
            {
                AddFront(Polygon, Points, KeyPoints[j - 1], KeyPoints[j]);
                MinorValue++;
            }

            // With a single key point p, this front runs from p around the whole ring back to p
            // and holds PointsCount + 1 points.
            AddFront(Polygon, Points, KeyPoints[KeyPointsCount - 1], KeyPoints[0]);
            MinorValue++;

            GeoPointCollection OPoints = new GeoPointCollection();
            foreach (MetaPoint Point in Points) {
                OPoints.Add(GetGeoPoint(Point));
            }

            Polygon.Area = OPoints.GetPolygonArea();

            // The label point is the plain mean of the vertices, not the area centroid.
            Polygon.LabelPoin = OPoints.GetAverangePoint();
            
            Project.PolygonTable.AddPolygon(Polygon);

            return Polygon;
        }

        private void AddFront(GeoPolygon Polygon, Collection<MetaPoint> Points, int PointNum1, int PointNum2)
        {
            int PointsCount = Points.Count;

            // The key holds both end points, their inner neighbours and the run's point count;
            // with 10 points, a run from 8 to 1 counts 10 - 8 + 1 + 1 = 4 points (8, 9, 0, 1), and
            // when PointNum2 is 0 the end's neighbour wraps to index 9.
            FrontSourceId Key = new FrontSourceId(Points[PointNum1], Points[(PointNum1 + 1) % PointsCount],
                                                  Points[(PointNum2 > 0 ? PointNum2 - 1 : PointsCount - 1)],
                                                  Points[PointNum2], 
                                                  (PointNum2 > PointNum1 ? PointNum2 - PointNum1 + 1 : PointsCount - PointNum1 + PointNum2 + 1));

            GeoFront Front;
            // A front is reused only when FrontSourceId judges the keys equal; otherwise it is
            // built and stored under this key.
            if (!Fronts.TryGetValue(Key, out Front))
            {
                Front = GetNewFront(Points, PointNum1, PointNum2);
                Fronts.Add(Key, Front);
            }

            // The flag is true when the stored front starts at this polygon's PointNum1 point, so
            // the polygon walks it in stored order, and false when it starts elsewhere.
            Polygon.AddFrontId(Front.ID, Front.OriginalPoints[0].Equals(GetGeoPoint(Points[PointNum1])));

        }

        private GeoFront GetNewFront(Collection<MetaPoint> Points, int PointNum1, int PointNum2)
        {
            GeoFront Front = new GeoFront(CurrentGeoFrontId++);
            Front.OriginalPoints = new GeoPointCollection();

            // Both ends are copied inclusively; when PointNum1 is not below PointNum2 the run
            // wraps past the last index to index 0.
            if (PointNum1 < PointNum2)
            {
                for (int i = PointNum1; i <= PointNum2; i++)
                {
                    Front.OriginalPoints.Add(GetGeoPoint(Points[i]));
                }
            }
            else
            {
                int Count = Points.Count;
                for (int i = PointNum1; i < Count; i++)
                {
                    Front.OriginalPoints.Add(GetGeoPoint(Points[i]));
                }

                for (int i = 0; i <= PointNum2; i++)
                {
                    Front.OriginalPoints.Add(GetGeoPoint(Points[i]));
                }
            }

            Project.FrontTable.AddFront(Front);
            return Front;
        }

        private GeoPoint GetGeoPoint(MetaPoint Point)
        {
            return new GeoPoint(Point.LongitudeX, Point.LatitudeY);
        }

        private GeoBounds GetGeoBounds(MetaBounds MBounds) {
            return new GeoBounds(GetGeoPoint(MBounds.Min), GetGeoPoint(MBounds.Max));
        }

    }
}
