/*
 * Identifies a front by its count and end points, plus the points next to each end. One run of
 * points seen from two polygons, even in opposite directions, then compares equal. The hash adds
 * the hashes of First and Last to the count. Its value stays the same whichever way round the
 * front is read, so reversed fronts match as dictionary or set keys.
 */
using System;
using AnyMap.IO.MetaModel;

namespace AnyMap.IO.MetaProjectAdapter
{
    /// <summary>
    /// Идентификаторы исходного фронта
    /// </summary>
    internal sealed class FrontSourceId
    {
        internal MetaPoint First;
        internal MetaPoint Second;
        internal MetaPoint PreLast;
        internal MetaPoint Last;
        internal int PointCount;
        /// <summary>
        /// Создает экземпляр класса FrontSourceId
        /// </summary>
        /// <param name="First"></param>
        /// <param name="Second"></param>
        /// <param name="PreLast"></param>
        /// <param name="Last"></param>
        /// <param name="PointCount"></param>
        public FrontSourceId(MetaPoint First, MetaPoint Second, MetaPoint PreLast, MetaPoint Last, int PointCount)
        {
            this.First = First;
            this.Second = Second;
            this.PreLast = PreLast;
            this.Last = Last;
            this.PointCount = PointCount;
        }

        public override bool Equals(object obj)
        {
            if (obj is FrontSourceId)
            {
                FrontSourceId M = obj as FrontSourceId;
                // Different counts never match; the count then decides which stored points take
                // part.
                if (this.PointCount != M.PointCount) { return false; }
                // Two points: only the ends count, in either order, so A-B equals B-A.
                if (this.PointCount == 2)
                {
                    return
                        (this.First.Equals(M.First) && this.Last.Equals(M.Last)) ||
                        (this.First.Equals(M.Last) && this.Last.Equals(M.First));
                }
                else if (this.PointCount == 3)
                {
                    // Three points: Second is the middle point in both directions, so it must
                    // match directly while the ends may swap.
                    return
                        (this.Second.Equals(M.Second)) &&
                        ((this.First.Equals(M.First) && this.Last.Equals(M.Last)) ||
                        (this.First.Equals(M.Last) && this.Last.Equals(M.First)));
                }
                else 
                {
                    // Four or more: all four points match in order, or reversed with First and
                    // Last swapped and Second and PreLast swapped.
                    return (this.First.Equals(M.First) && this.Second.Equals(M.Second)
                            && this.PreLast.Equals(M.PreLast) && this.Last.Equals(M.Last))
                            ||
                            (this.Last.Equals(M.First) && this.PreLast.Equals(M.Second)
                            && this.Second.Equals(M.PreLast) && this.First.Equals(M.Last));
                }
            }
            // Any other object falls back to reference equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return this.PointCount + this.First.GetHashCode() + this.Last.GetHashCode();
        }
        public override string ToString()
        {
            return this.First+" <--> "+this.Last+"("+this.PointCount+")" + "\r\n" + this.Second + " (*) " + this.PreLast+ "\r\n";
        }
    }
}
