/*
 * Case-sensitive map from option key to its stripped text value.
 */
using System.Collections.Generic;

namespace shp2amap
{
    sealed class ArgumentHash: Dictionary<string, string>
    {
        public ArgumentHash()
            : base()
        {
        }
    }
}
