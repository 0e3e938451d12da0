using System.Collections.Generic;
using AnyMap.Geographics;

namespace AnyMap.Data.Relational
{
    /// <summary>
    /// Table of GeoShapes
    /// </summary>
    public sealed class ShapeTable : Dictionary<int, GeoShape>
    {
        /// <summary>
        /// Add GeoShape to table
        /// </summary>
        /// <param name="Shape"></param>
        public void AddShape(GeoShape Shape)
        {
            // Dictionary.Add throws on a duplicate ID, so shape IDs must be unique.
            this.Add(Shape.ID, Shape);
        }
        /// <summary>
        /// Return GeoShape from table by the Id
        /// </summary>
        /// <param name="ShapeID"></param>
        /// <returns></returns>
        public GeoShape GetShape(int ShapeID)
        {
            // An unknown ID throws KeyNotFoundException.
            return this[ShapeID];
        }

    }
}
