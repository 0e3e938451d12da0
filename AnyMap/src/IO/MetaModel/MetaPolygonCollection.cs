using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// List of MetaPolygons
    /// </summary>
    public sealed class MetaPolygonCollection : Collection<MetaPolygon>
    {

    }
}
