using System.IO;
using System.Text;
using AnyMap.Data;
using AnyMap.Geographics;
using AnyMap.IO.Zipper;

namespace AnyMap.IO.Export
{
    /// <summary>
    /// Writes a project as an .amap file: a zip holding "map.bin", version 1 of the layout that
    /// README.md describes. Numbers are little-endian, strings as BinaryWriter writes them.
    /// </summary>
    public sealed class Amap1_FormatExport
    {
        private const int FORMAT_VERSION = 1;

        public void Export(GeoProject Project, string Path)
        {
            using (MemoryStream Map = new MemoryStream())
            {
                // The writer is not disposed, because disposing it would close Map before it is
                // compressed.
                BinaryWriter Writer = new BinaryWriter(Map);
                // Written as four raw bytes with no length prefix, unlike the strings below.
                Writer.Write(Encoding.ASCII.GetBytes("AMAP"));
                Writer.Write(FORMAT_VERSION);

                // BinaryWriter throws on a null string, so DefaultProjectionName must be set, as
                // must every group Name.
                Writer.Write(Project.DefaultProjectionName);
                Writer.Write(Project.IsWorldMap);
                WritePoint(Writer, Project.Bounds.Min);
                WritePoint(Writer, Project.Bounds.Max);

                // Counts come before each list. Records carry their own IDs, so a reader cannot
                // assume ID order.
                Writer.Write(Project.FrontTable.Count);
                foreach (GeoFront Front in Project.FrontTable.Values)
                {
                    Writer.Write(Front.ID);
                    // ProcessedPoints is read here, so Optimize must have run.
                    Writer.Write(Front.ProcessedPoints.Count);
                    foreach (GeoPoint Point in Front.ProcessedPoints)
                    {
                        WritePoint(Writer, Point);
                    }
                }

                Writer.Write(Project.PolygonTable.Count);
                foreach (GeoPolygon Polygon in Project.PolygonTable.Values)
                {
                    Writer.Write(Polygon.ID);
                    Writer.Write(Polygon.ShapeID);
                    Writer.Write(Polygon.FrontIds.Count);
                    foreach (GeoFrontId FrontId in Polygon.FrontIds)
                    {
                        Writer.Write(FrontId.FrontId);
                        Writer.Write(FrontId.IsForward);
                    }
                }

                Writer.Write(Project.GroupTable.Count);
                foreach (GeoGroup Group in Project.GroupTable.Values)
                {
                    Writer.Write(Group.ID);
                    Writer.Write(Group.Name);
                    // LabelPoint must be set; a group whose label was never calculated has none.
                    WritePoint(Writer, Group.LabelPoint);
                    Writer.Write(Group.Shapes.Count);
                    foreach (GeoShape Shape in Group.Shapes)
                    {
                        Writer.Write(Shape.ID);
                    }
                }

                // GeoProject does not create Data and DataFormat, so both must be assigned before
                // export.
                DataToExport Columns = Project.DataFormat.DataToExport;
                Writer.Write(Project.DataFormat.PrimaryColumn);
                Writer.Write(Columns.Count);
                foreach (DataColumnSettings Column in Columns)
                {
                    Writer.Write(Column.ColumnId);
                    Writer.Write(Column.ColumnName);
                    Writer.Write(Column.IsKey);
                }
                Writer.Write(Project.ShapeTable.Count);
                foreach (int ShapeId in Project.ShapeTable.Keys)
                {
                    Writer.Write(ShapeId);
                    // Values follow the header's column order, with no column ID per value.
                    foreach (DataColumnSettings Column in Columns)
                    {
                        Writer.Write(Project.Data.GetDataField(ShapeId, Column.ColumnId));
                    }
                }
                // Flush so every buffered byte is in Map before it is compressed.
                Writer.Flush();

                using (FileStream Output = File.Create(Path))
                {
                    new Compressor().CompressStream(Map, Output);
                }
            }
        }

        private static void WritePoint(BinaryWriter Writer, GeoPoint Point)
        {
            Writer.Write(Point.LongitudeX);
            Writer.Write(Point.LatitudeY);
        }
    }
}
