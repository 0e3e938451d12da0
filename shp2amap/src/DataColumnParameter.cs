/*
 * One requested data column: its number, an optional alias (null when none was given) and whether
 * it is a key.
 */
namespace shp2amap
{
    sealed class DataColumnParameter
    {
        public int ColumnId;
        public string AliasName;
        public bool IsKey;

        public DataColumnParameter(int ColumnId, string AliasName, bool IsKey)
        {
            this.ColumnId = ColumnId;
            this.AliasName = AliasName;
            this.IsKey = IsKey;
        }
    }
}
