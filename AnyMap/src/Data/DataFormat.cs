/*
 * Holds the column names of a data set keyed by column id, plus an ordered list of the columns
 * picked for export and the id of the primary column. Because settings compare by id alone,
 * picking an id a second time replaces the earlier entry in place instead of adding another one.
 */
using System;
using System.Collections.Generic;

namespace AnyMap.Data
{
    public sealed class DataFormat : Dictionary<int, string>
    {
        public DataToExport DataToExport = new DataToExport();
        public int PrimaryColumn = 0;

        public void IncludeColumn(int DataColumnId, Boolean IsKeyColumn)
        {
            // Uses the stored name as the alias, so an id missing from the dictionary throws
            // KeyNotFoundException.
            IncludeColumn(DataColumnId, this[DataColumnId], IsKeyColumn);
        }

        public void IncludeColumn(int DataColumnId, String ColumnAliasName, Boolean IsKeyColumn)
        {
            DataColumnSettings Settings = new DataColumnSettings(DataColumnId, ColumnAliasName, IsKeyColumn);

            if (DataToExport.Contains(Settings))
            {
                DataToExport[DataToExport.IndexOf(Settings)] = Settings;
            }
            else
            {
                DataToExport.Add(new DataColumnSettings(DataColumnId, ColumnAliasName, IsKeyColumn));
            }
        }

        public void IncludeAllData()
        {
            // Rebuilds the list from every known column with no key flag, so earlier aliases and
            // any key flag are dropped.
            DataToExport.Clear();
            Dictionary<int, string>.KeyCollection Keys = this.Keys;
            foreach (int ColumnId in Keys)
            {
                IncludeColumn(ColumnId, this[ColumnId], false);
            }
        }

        public DataColumnSettings GetColumn(int ColumnId, Boolean IsKeyColumn)
        {
            return new DataColumnSettings(ColumnId, this[ColumnId], IsKeyColumn);
        }

        public String GetColumnName(int ColumnNum)
        {
            if (!ContainsKey(ColumnNum))
            {
                return "";
            }
            return this[ColumnNum];
        }
        public void SetColumnName(int ColumnNum, String NewName)
        {
            this[ColumnNum] = NewName;
        }

        public void SetPrimaryColumn(int PrimaryColumnNum)
        {

            this.PrimaryColumn = PrimaryColumnNum;
            // Clearing first leaves the new primary column as the only exported column.
            DataToExport.Clear();
            IncludeColumn(PrimaryColumnNum, true);
        }
    }
}
