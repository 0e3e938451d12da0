using System;
using System.Collections.Generic;
using AnyMap.Data;
using AnyMap.Data.Relational;
using AnyMap.Geographics;
using AnyMap.IO.MetaModel;

namespace AnyMap.IO.MetaProjectAdapter
{
    /// <summary>
    /// Переносит атрибуты фигур и их формат из метамодели в проект
    /// </summary>
    internal static class MetaDataAdapter
    {
        /// <summary>
        /// Sets the project's Data (each shape's values as strings, by shape ID) and DataFormat
        /// (column ID to name).
        /// </summary>
        public static void ConvertData(GeoProject Project, MetaProject MProject)
        {
            Project.Data = new ShapeDataTable();
            foreach (MetaShape Shape in MProject.Shapes.Values)
            {
                object[] Values = Shape.Data;
                string[] Row = new string[Values.Length];
                for (int i = 0; i < Values.Length; i++)
                {
                    Row[i] = Convert.ToString(Values[i]);
                }
                Project.Data.SetData(Shape.ID, Row);
            }

            Project.DataFormat = new DataFormat();
            foreach (KeyValuePair<int, string> Column in MProject.DataFormat)
            {
                Project.DataFormat.Add(Column.Key, Column.Value);
            }
        }
    }
}
