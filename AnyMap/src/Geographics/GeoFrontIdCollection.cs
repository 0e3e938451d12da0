using System.Collections.ObjectModel;

namespace AnyMap.Geographics
{
    /// <summary>
    /// Collection of GeoFrontIds
    /// </summary>
    public sealed class GeoFrontIdCollection : Collection<GeoFrontId>
    {
        /// <summary>
        /// Create instance of GeoFrontIdCollection
        /// </summary>
        public GeoFrontIdCollection()
            : base()
        {
        }

        /// <summary>
        /// Add front id to collection
        /// </summary>
        /// <param name="FrontId"></param>
        /// <param name="IsForwardDirection"></param>
        public void AddFrontId(int FrontId, bool IsForwardDirection)
        {
            // Order matters: fronts are traced in the order they are added.
            this.Add(new GeoFrontId(FrontId, IsForwardDirection));
        }
    }
}
