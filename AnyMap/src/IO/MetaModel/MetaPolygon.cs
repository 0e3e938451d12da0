/*
 * Collects a polygon's vertices while loading, dropping a point equal to the one just added, and
 * keeps its bounds in step. Key points are stored as indexes into Points. Init resets the
 * duplicate check and recomputes the cape points: the indexes of vertices whose Y equals the
 * highest or lowest Y, or whose X equals the rightmost or leftmost X.
 */
using System;
using System.Collections.Generic;
using AnyMap.Geographics;
using AnyMap.Utils.MathUtils;
using AnyMap.Utils.Debug;
using System.Collections.ObjectModel;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Полигон - структура, описывающая одну часть фигуры
    /// </summary>
    public sealed class MetaPolygon
    {
        public int ID;
        public MetaPointCollection Points = new MetaPointCollection();
        /// <summary>
        /// Indexes into Points, not points; AddKeyPoint skips an index already held and
        /// SortKeyPoints puts them in order.
        /// </summary>
        public List<int> KeyPoints = new List<int>();
        public Collection<int> CapesPoints = new Collection<int>();
        public MetaBounds Bounds = new MetaBounds();
        /// <summary>
        /// Only the previous point is compared, so a repeat further back is kept. It starts null,
        /// and MetaPoint.Equals returns false for null, so the first point is always added.
        /// </summary>
        private MetaPoint LastAddedPoint;

        public MetaPolygon(int ID)
        {
            this.ID = ID;
        }

        public bool AddPoint(MetaPoint Point)
        {
            if (Point.Equals(LastAddedPoint))
            {
                return false;
            }
            Bounds.Extend(Point);
            Points.Add(Point);
            LastAddedPoint = Point;
            return true;
        }

        public void AddKeyPoint(MetaPoint Point)
        {
            // IndexOf goes through MetaPoint.Equals, so this finds the first vertex with the same
            // coordinates.
            int i = this.Points.IndexOf(Point);
            if (!KeyPoints.Contains(i)) { KeyPoints.Add(i); }
        }
        /// <summary>
        /// Execute pre-optimization methods
        /// </summary>
        internal void Init()
        {
            // Once cleared, the next added point is not compared with the last point loaded before
            // Init.
            LastAddedPoint = null;
            InitCapes();
        }

        public void SortKeyPoints()
        {
            KeyPoints.Sort();
        }

        #region Capes
        private void InitCapes()
        {
            double Left = double.MaxValue;
            double Lower = double.MaxValue;
            double Right = double.MinValue;
            double Upper = double.MinValue;
            Collection<int> LeftList = new Collection<int>();
            Collection<int> RightList = new Collection<int>();
            Collection<int> UpperList = new Collection<int>();
            Collection<int> LowerList = new Collection<int>();

            int Size = this.Points.Count;
            for (int i = 0; i < Size; i++)
            {
                MetaPoint P = this.Points[i];
                // All four tests run for each point. For points (0,0), (2,1), (2,3), Right ends at
                // 2 with indexes [1,2] and Upper at 3 with [2].
                CheckIsNewCape(P.LatitudeY > Upper, P.LatitudeY, ref Upper, UpperList, i);
                CheckIsNewCape(P.LatitudeY < Lower, P.LatitudeY, ref Lower, LowerList, i);
                CheckIsNewCape(P.LongitudeX > Right, P.LongitudeX, ref Right, RightList, i);
                CheckIsNewCape(P.LongitudeX < Left, P.LongitudeX, ref Left, LeftList, i);
            }

            // Joined as upper, lower, left, right; an index extreme on two sides appears twice.
            CapesPoints.Clear();
            JoinCapes(UpperList);
            JoinCapes(LowerList);
            JoinCapes(LeftList);
            JoinCapes(RightList);
        }

        private void CheckIsNewCape(bool IsNewExtreme, double Value, ref double Extreme, Collection<int> CapeCollection, int PointNum)
        {
            if (IsNewExtreme)
            {
                CapeCollection.Clear();
                Extreme = Value;
                CapeCollection.Add(PointNum);
                return;
            }
            // Reached only when the value is not a new extreme, so a tie adds another index.
            if (Value == Extreme) { CapeCollection.Add(PointNum); }
        }

        private void JoinCapes(Collection<int> CapeCollection)
        {
            foreach (int i in CapeCollection)
            {
                CapesPoints.Add(i);
            }
        }
        #endregion
    }
}
