/*
 * Ordered list of the column settings picked for export; GetColumnIds copies their ids into a new
 * collection in the same order.
 */
using System.Collections.ObjectModel;

namespace AnyMap.Data
{
    public sealed class DataToExport : Collection<DataColumnSettings>
    {
        public Collection<int> GetColumnIds()
        {
            Collection<int> IDs = new Collection<int>();
            foreach (DataColumnSettings i in this)
            {
                IDs.Add(i.ColumnId);
            }
            return IDs;
        }
    }
}
