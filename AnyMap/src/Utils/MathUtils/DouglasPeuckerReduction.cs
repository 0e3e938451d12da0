using System;
using System.Collections.Generic;
using AnyMap.Geographics;

namespace AnyMap.Utils.MathUtils
{
    /// <summary>
    /// Алгоритм "Дугласа-Пекера" для оптимизации кривых по точности
    /// </summary>
    public static class DouglasPeuckerReduction
    {
        /// <summary>
        /// Оптимизирует геометрию
        /// </summary>
        /// <param name="Points"></param>
        /// <param name="Tolerance"></param>
        /// <returns></returns>
        public static GeoPointCollection ProcessPoints(GeoPointCollection Points, Double Tolerance)
        {
            // Fewer than three points cannot be reduced, so the same collection is returned.
            if (Points == null || Points.Count < 3) return Points;

            Int32 firstPoint = 0;
            Int32 lastPoint = Points.Count - 1;
            List<Int32> pointIndexsToKeep = new List<Int32>();
            pointIndexsToKeep.Add(firstPoint);
            // Both ends are always kept, including the original last index when it repeats the
            // first.
            pointIndexsToKeep.Add(lastPoint);

            // For a closed ring the repeated end points are skipped, since a base line of zero
            // length would give no perpendicular distance. An all-equal input stops at the first
            // point.
            while (lastPoint > firstPoint && Points[firstPoint].Equals(Points[lastPoint]))
            {
                lastPoint--;
            }

            ProcessPoints(Points, firstPoint, lastPoint, Tolerance, ref pointIndexsToKeep);
            GeoPointCollection returnPoints = new GeoPointCollection();
            pointIndexsToKeep.Sort();
            foreach (Int32 pointIndex in pointIndexsToKeep)
            {
                returnPoints.Add(Points[pointIndex]);
            }
            return returnPoints;
        }

        /// <summary>
        /// Рекурсивная подфункция оптимизации
        /// </summary>
        /// <param name="Points"></param>
        /// <param name="FirstPoint"></param>
        /// <param name="LastPoint"></param>
        /// <param name="Tolerance"></param>
        /// <param name="PointIndexsToKeep"></param>
        private static void ProcessPoints(GeoPointCollection Points, Int32 FirstPoint, Int32 LastPoint, Double Tolerance, ref List<Int32> PointIndexsToKeep)
        {
            Double maxDistance = 0;
            Int32 indexFarthest = 0;

            // The last point is excluded. The first is included but lies at distance 0.
            for (Int32 index = FirstPoint; index < LastPoint; index++)
            {
                Double distance = PerpendicularDistance(Points[FirstPoint], Points[LastPoint], Points[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            // The range's first point as farthest means no split: rounding can give it a tiny
            // distance from its own base line, and splitting there would recurse on the same range
            // forever.
            if (maxDistance > Tolerance && indexFarthest != FirstPoint)
            {
                //The farthes point is out, just add to output list
                PointIndexsToKeep.Add(indexFarthest);
                // The split point is kept and both halves are reduced, with the split point as the
                // shared end.
                ProcessPoints(Points, FirstPoint, indexFarthest, Tolerance, ref PointIndexsToKeep);
                ProcessPoints(Points, indexFarthest, LastPoint, Tolerance, ref PointIndexsToKeep);
            }
        }


        /// <summary>
        /// Длина перпендикуляра
        /// </summary>
        /// <param name="Point1"></param>
        /// <param name="Point2"></param>
        /// <param name="Point"></param>
        /// <returns></returns>
        private static Double PerpendicularDistance(GeoPoint Point1, GeoPoint Point2, GeoPoint Point)
        {
            double x = Point.LongitudeX;
            double y = Point.LatitudeY;
            double x1 = Point1.LongitudeX;
            double y1 = Point1.LatitudeY;
            double x2 = Point2.LongitudeX;
            double y2 = Point2.LatitudeY;
            // Twice the triangle area divided by the base length gives the height. For base (0;
            // 0)-(2; 0) and point (1; 3), the area is 3 and the height is 3.
            double area = Math.Abs(.5 * (x1 * y2 + x2 * y + x * y1 - x2 * y1 - x * y2 - x1 * y));
            double bottom = Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));
            double height = area / bottom * 2;
            return height;
        }
    }
}
