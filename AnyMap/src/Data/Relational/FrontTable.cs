using System.Collections.Generic;
using AnyMap.Geographics;

namespace AnyMap.Data.Relational
{
    /// <summary>
    /// Table of GeoFronts
    /// </summary>
    public sealed class FrontTable : Dictionary<int, GeoFront>
    {
        /// <summary>
        /// Add GeoFront to table
        /// </summary>
        /// <param name="Front"></param>
        public void AddFront(GeoFront Front)
        {
            // Dictionary.Add throws on a repeated front ID.
            this.Add(Front.ID, Front);
        }
        /// <summary>
        /// Return GeoFront from table by the Id
        /// </summary>
        /// <param name="FrontId"></param>
        /// <returns></returns>
        public GeoFront GetFront(int FrontId)
        {
            return this[FrontId];
        }
    }
}
