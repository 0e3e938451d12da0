using System.Collections.ObjectModel;

namespace AnyMap.Geographics
{
    /// <summary>
    /// Collection of GeoShapes
    /// </summary>
    public class GeoShapeCollection : Collection<GeoShape>
    {
    }
}
