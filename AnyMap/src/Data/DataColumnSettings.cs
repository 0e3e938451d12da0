/*
 * Describes one column picked for export: its id, display name and key flag. Equality and hashing
 * use only ColumnId, so two settings with the same id but different names count as the same entry.
 */
namespace AnyMap.Data
{
    public sealed class DataColumnSettings
    {
        public int ColumnId;
        public string ColumnName;
        public bool IsKey;

        public DataColumnSettings(int ColumnId, string ColumnName, bool IsKey)
        {
            this.ColumnId = ColumnId;
            this.ColumnName = ColumnName;
            this.IsKey = IsKey;
        }

        public override int GetHashCode()
        {
            return ColumnId;
        }

        public override bool Equals(object obj)
        {
            if (obj is DataColumnSettings)
            {
                return ((obj as DataColumnSettings).ColumnId == ColumnId);
            }

            return base.Equals(obj);

        }
    }
}
