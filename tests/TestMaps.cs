/*
 * Writes ESRI shapefiles by hand into new temporary folders. Shape records are built in memory
 * first, so the file length for the 100-byte header is known before the header is written. A dBASE
 * table of fixed-width text fields is then written beside the .shp. WriteSampleMap passes three
 * shapes and three rows.
 */
using System;
using System.IO;
using System.Text;

namespace AnyMap.Tests
{
    /// <summary>
    /// Writes small ESRI shapefiles (.shp with a .dbf of text columns) for the tests.
    /// </summary>
    internal static class TestMaps
    {
        /// <summary>
        /// Three shapes: A with a near-straight left border, B sharing A's right border, C of two
        /// parts, the second one larger. Columns REGION, NAME, CODE.
        /// </summary>
        public static string WriteSampleMap()
        {
            // Each call uses a new folder, so tests never share files.
            string Path = System.IO.Path.Combine(NewFolder(), "map.shp");
            // A's ring is (0,0), (0.1,1), (0,2), (2,2), (2,0), (0,0). Its middle left point sits
            // 0.1 off the straight edge.
            double[][][] Shapes = {
                new[] { new double[] { 0, 0, 0.1, 1, 0, 2, 2, 2, 2, 0, 0, 0 } },
                new[] { Square(2, 0, 4, 2) },
                new[] { Square(10, 10, 11, 11), Square(12, 10, 14, 11) },
            };
            string[][] Rows = {
                new[] { "North", "Alpha", "A1" },
                new[] { "North", "Beta", "B1" },
                new[] { "South", "Gamma", "C1" },
            };
            // Shape type 5 is the shapefile polygon type.
            WriteShapefile(Path, 5, Shapes, new[] { "REGION", "NAME", "CODE" }, Rows);
            return Path;
        }

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            string Folder = Path.Combine(Path.GetTempPath(), "anymap-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            return Folder;
        }

        /// <summary>
        /// A closed ring (first point repeated last), clockwise from the lower left corner.
        /// </summary>
        public static double[] Square(double X0, double Y0, double X1, double Y1)
        {
            // Square(2,0,4,2) gives (2,0), (2,2), (4,2), (4,0), (2,0).
            return new[] { X0, Y0, X0, Y1, X1, Y1, X1, Y0, X0, Y0 };
        }

        /// <summary>
        /// Each shape is a list of parts, each part X, Y pairs; a null shape is written as a null
        /// record. Every record gets the shape type given.
        /// </summary>
        public static void WriteShapefile(string ShpPath, int ShapeType, double[][][] Shapes, string[] Columns, string[][] Rows)
        {
            MemoryStream Records = new MemoryStream();
            BinaryWriter Writer = new BinaryWriter(Records);
            for (int i = 0; i < Shapes.Length; i++)
            {
                MemoryStream Content = new MemoryStream();
                BinaryWriter ContentWriter = new BinaryWriter(Content);
                if (Shapes[i] == null)
                {
                    // A null record's content is only its shape type, 0.
                    ContentWriter.Write(0);
                }
                else
                {
                    int PointCount = 0;
                    foreach (double[] Part in Shapes[i])
                    {
                        PointCount += Part.Length / 2;
                    }
                    ContentWriter.Write(ShapeType);
                    // The record's bounding box is written as 32 zero bytes.
                    ContentWriter.Write(new byte[32]);
                    ContentWriter.Write(Shapes[i].Length);
                    ContentWriter.Write(PointCount);
                    // Each part's start is its first point's index across the whole shape. For C's
                    // two five-point squares, the starts are 0 and 5 and the point count is 10.
                    int First = 0;
                    foreach (double[] Part in Shapes[i])
                    {
                        ContentWriter.Write(First);
                        First += Part.Length / 2;
                    }
                    foreach (double[] Part in Shapes[i])
                    {
                        foreach (double Value in Part)
                        {
                            ContentWriter.Write(Value);
                        }
                    }
                }
                WriteBigEndian(Writer, i + 1);
                // Content length is counted in 16-bit words. A one-square record holds 44 + 4 + 80
                // = 128 bytes, so 64 is written.
                WriteBigEndian(Writer, (int)Content.Length / 2);
                Writer.Write(Content.ToArray());
            }

            using (BinaryWriter Shp = new BinaryWriter(File.Create(ShpPath)))
            {
                // The header is 9994, 20 unused bytes and the file length in words (the 100-byte
                // header included), all big-endian so far. Then come version 1000 and the shape
                // type, little-endian, and 64 zero bytes of bounds: 100 bytes in all.
                WriteBigEndian(Shp, 9994);
                Shp.Write(new byte[20]);
                WriteBigEndian(Shp, (int)(100 + Records.Length) / 2);
                Shp.Write(1000);
                Shp.Write(ShapeType);
                Shp.Write(new byte[64]);
                Shp.Write(Records.ToArray());
            }

            const int FieldLength = 10;
            using (BinaryWriter Dbf = new BinaryWriter(File.Create(Path.ChangeExtension(ShpPath, ".dbf"))))
            {
                // The leading 3 marks a dBASE III table.
                Dbf.Write(new byte[] { 3, 126, 1, 1 });
                Dbf.Write(Rows.Length);
                // The header length is 32 bytes plus 32 per field plus the 0x0D terminator, so 129
                // for three columns. A record is 1 deletion-flag byte plus 10 per field, so 31.
                Dbf.Write((short)(32 + 32 * Columns.Length + 1));
                Dbf.Write((short)(1 + FieldLength * Columns.Length));
                Dbf.Write(new byte[20]);
                foreach (string Column in Columns)
                {
                    // The field name takes 11 NUL-padded bytes, followed by type C (character) and
                    // length 10.
                    Dbf.Write(Encoding.ASCII.GetBytes(Column.PadRight(11, '\0')));
                    Dbf.Write((byte)'C');
                    Dbf.Write(new byte[4]);
                    Dbf.Write((byte)FieldLength);
                    Dbf.Write(new byte[15]);
                }
                Dbf.Write((byte)0x0D);
                foreach (string[] Row in Rows)
                {
                    // A space marks a record that is not deleted, and each value is padded with
                    // spaces to 10 bytes.
                    Dbf.Write((byte)' ');
                    foreach (string Value in Row)
                    {
                        Dbf.Write(Encoding.ASCII.GetBytes(Value.PadRight(FieldLength)));
                    }
                }
                // 0x1A ends the dBASE file.
                Dbf.Write((byte)0x1A);
            }
        }

        private static void WriteBigEndian(BinaryWriter Writer, int Value)
        {
            // On a little-endian machine, reversing BitConverter's bytes gives the big-endian
            // order the shapefile header uses.
            byte[] Bytes = BitConverter.GetBytes(Value);
            Array.Reverse(Bytes);
            Writer.Write(Bytes);
        }
    }
}
