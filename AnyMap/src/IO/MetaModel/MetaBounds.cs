/*
 * Tracks a bounding box that grows as points are added. Min starts at double.MaxValue and Max at
 * double.MinValue, so the first Extend sets both corners to that point; before it, Min lies above
 * Max. Each axis and each corner is tested on its own.
 */
using System;
using AnyMap.Geographics;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Границы фигуры или полигона
    /// </summary>
    public sealed class MetaBounds
    {
        /// <summary>
        /// Минимальная точка границы
        /// </summary>
        public MetaPoint Min = new MetaPoint(0, Double.MaxValue, Double.MaxValue);
        /// <summary>
        /// Максимальная точка границы
        /// </summary>
        public MetaPoint Max = new MetaPoint(0, Double.MinValue, Double.MinValue);
        /// <summary>
        /// Расширяет границу до указанного размера
        /// </summary>
        /// <param name="Point"></param>
        public void Extend(MetaPoint Point)
        {
            if (Point.LongitudeX < Min.LongitudeX)
            {
                Min.LongitudeX = Point.LongitudeX;
            }
            if (Point.LatitudeY < Min.LatitudeY)
            {
                Min.LatitudeY = Point.LatitudeY;
            }
            // Not an else of the Min tests, since the first point must update both Min and Max.
            if (Point.LongitudeX > Max.LongitudeX)
            {
                Max.LongitudeX = Point.LongitudeX;
            }
            if (Point.LatitudeY > Max.LatitudeY)
            {
                Max.LatitudeY = Point.LatitudeY;
            }
        }

        public void Extend(MetaBounds Bound)
        {
            // Enclosing the other box's two corners is enough, since every point it holds lies
            // between them.
            Extend(Bound.Min);
            Extend(Bound.Max);
        }

        public override string ToString()
        {
            return "[MetaBound Min=" + this.Min + "; Max=" + this.Max + "]";
        }
    }
}
