/* Invarinats after building key points for shape:
 * 
 * 1. each point thet contains more than one polygon or 1 polygon 2 times is a key
 * 2. Specified by user invariant
 * 
 * 
 * */

using System;
using System.Collections.Generic;
using AnyMap.IO.MetaModel;

using AnyMap.Intermediate;
using System.Collections.ObjectModel;
using System.Timers;

namespace AnyMap.IO.MetaProjectAdapter
{
    /// <summary>
    /// Marks the key points of every polygon in the meta model, the vertices where FrontBuilder
    /// later cuts the boundary into fronts. Every polygon point must already be registered in
    /// MProject.Coordinator, since GetPoint throws for unknown coordinates.
    /// </summary>
    internal sealed class KeyPointsBuilder : EventDispatcherContainer
    {
        private MetaProject MProject;
        private const double EVENT_DISPATCHING_INTERVAL = 100;

        private int CurrentMajor = 0;
        private int MinorMin    = 0;
        private int MinorMax    = 0;
        private int MinorValue  = 0;

        public void BuildKeyPoints(MetaProject MProject, EventDispatcher EventDispatcher)
        {
            SetEventDispatcher(EventDispatcher);

            // Setting up timer for event dispatching
            Timer EventDispatcherTimer = new Timer(EVENT_DISPATCHING_INTERVAL);
            EventDispatcherTimer.Elapsed += new ElapsedEventHandler(EventDispatcherTimer_Elapsed);


            this.MProject = MProject;
            Dictionary<int, MetaShape>.ValueCollection Shapes = MProject.Shapes.Values;

            // Counters are reset before the timer starts, so the first tick reports the new phase
            // from zero.
            EventDispatcher.RaiseProjectProgressStart("Analizing meta model for key point", 0, Shapes.Count);
            CurrentMajor = 0; MinorMin = 0; MinorMax = 0; MinorValue = 0;

            EventDispatcherTimer.Start();
            try
            {
                foreach (MetaShape Shape in Shapes)
                {
                    BuildKeyPointToShape(Shape);
                    CurrentMajor++;

                }
                // Direct final report, as the timer may not tick after the last shape.
                EventDispatcherTimer_Elapsed(this, null);
            }
            finally
            {
                // The reports stop also when a shape throws.
                EventDispatcherTimer.Stop();
                EventDispatcherTimer.Dispose();
            }
        }

        private void EventDispatcherTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            EventDispatcher.RaiseProgressState(CurrentMajor, MinorMin, MinorMax, MinorValue);
        }

        private void BuildKeyPointToShape(MetaShape MShape)
        {
            MetaPolygonCollection Polygons = MShape.Polygons;

            foreach (MetaPolygon Polygon in Polygons)
            {
                BuildKeyPointsToPolygon(Polygon);
            }
        }

        private void BuildKeyPointsToPolygon(MetaPolygon Polygon)
        {
            MetaPointCollection Points = Polygon.Points;           

            MinorValue  = 0;
            // Minor progress counts the points checked in this polygon.
            MinorMax    = Points.Count;


            MetaCoordinator Coordinator = MProject.Coordinator;
            // Points[0] must exist: an empty polygon throws here.
            MetaCoordinatorPoint Previous  = Coordinator.GetPoint(Points[0]), Current;
            
            int PolygonID = Polygon.ID;
            int PointsCount = Points.Count;

            // Allways include capes
            Collection<int> CapesPoints = Polygon.CapesPoints;
            // Cape points are always key, whatever sharing the walk below finds.
            foreach (int CapePointNum in CapesPoints)
            {
                SetKeyPoint(Polygon, CapePointNum);
            }

            // Each vertex i is checked against vertex i-1; the step after the loop checks vertex 0
            // against the last vertex, closing the ring.
            for (int i = 1; i < PointsCount; i++)
            {
                Current = Coordinator.GetPoint(Points[i]);
                CheckForKeyPoint(Polygon, Previous, Current, PolygonID, i);

                Previous = Current;


                MinorValue++;
            }

            Current = Coordinator.GetPoint(Points[0]);

            CheckForKeyPoint(Polygon, Previous, Current, PolygonID, 0);
            
            MinorValue++;

        }

        private void CheckForKeyPoint(MetaPolygon Polygon, MetaCoordinatorPoint Previous, 
                                      MetaCoordinatorPoint Current, int PolygonID, int PointNum)
        {
            // A point that is already key, for example one set from another polygon through the
            // shared coordinate, is left alone.
            if (Current.IsKeyPoint) { return; }
            // Count - 1 counts the entries beyond one; a point with a single entry gives 0.
            int LocalPolyCounter = Current.Count - 1;
            int PrevPolyCounter = Previous.Count - 1;
           
            // 2 and more different polygons or 1 polygon several times
            if ((LocalPolyCounter > 1) || 
                (PrevPolyCounter == 0 && LocalPolyCounter == 1) || 
                (LocalPolyCounter == 1 && PrevPolyCounter == 1 && Current.IsDifferentByPolygon(Previous, PolygonID))) 
            {              
                // Marked when three or more entries meet here, when the walk steps from a point
                // with one entry onto a point with two (previous Count 1, current Count 2), or
                // when both have two entries and IsDifferentByPolygon reports a difference for
                // PolygonID; a point with a single entry is never marked here.
                SetKeyPoint(Polygon, PointNum);
            }
        }

        private void SetKeyPoint(MetaPolygon Polygon, int PointNum)
        {
            // Goes through the coordinator so every polygon at this coordinate gets the key point,
            // not only Polygon.
            MProject.Coordinator.SetKeyPoint(Polygon.Points[PointNum]);
        }
    }
}
