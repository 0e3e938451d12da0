using System;
using AnyMap.Geographics;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Точка, принадлежащая полигону (точная идентификация обоих значений)
    /// </summary>
    public sealed class MetaPointId
    {
        /// <summary>
        /// Point Index
        /// </summary>
        public int PointID;
        /// <summary>
        /// Polygon Index
        /// </summary>
        public int PolygonID;

        public MetaPointId(int PolygonID, int PointID)
        {
            // Identifies a point by its polygon and its index within that polygon.
            this.PolygonID = PolygonID;
            this.PointID = PointID;
        }
    }
}
