/*
 * Ordered list of meta points; polygons keep their vertices in one.
 */
using System.Collections.ObjectModel;

namespace AnyMap.IO.MetaModel
{
    public sealed class MetaPointCollection : Collection<MetaPoint>
    {

    }
}
