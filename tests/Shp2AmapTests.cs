/*
 * Runs the shp2amap program with console output captured. It then reads the map.bin entry of the
 * produced zip field by field, in the order the program writes it. The reads cover the header,
 * fronts, polygons, groups, column list and first data row. The other facts check the usage and
 * error text, and call ArgumentsParser directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using shp2amap;
using Xunit;

namespace AnyMap.Tests
{
    /// <summary>
    /// shp2amap run through its entry point, as from the command line; it prints to the console.
    /// </summary>
    public class Shp2AmapTests
    {
        private static string RunConverter(params string[] Args)
        {
            // Output is captured by swapping Console.Out. The finally block restores it even when
            // the entry point throws, so later tests still print normally.
            StringWriter Printed = new StringWriter();
            TextWriter ConsoleOut = Console.Out;
            Console.SetOut(Printed);
            try
            {
                // The array is wrapped in an object[], so Invoke passes it as the single string[]
                // argument.
                typeof(ArgumentsParser).Assembly.EntryPoint.Invoke(null, new object[] { Args });
            }
            finally
            {
                Console.SetOut(ConsoleOut);
            }
            return Printed.ToString();
        }

        [Fact]
        public void ConvertsShapefileToAmap()
        {
            string Shp = TestMaps.WriteSampleMap();
            string Amap = Path.ChangeExtension(Shp, ".amap");

            // A successful run prints nothing. g=1 groups by column 1, NAME.
            Assert.Equal("", RunConverter("i=" + Shp + ";", "o=" + Amap + ";", "g=1;", "columns=0+[Region],2"));

            BinaryReader Reader;
            using (ZipFile Zip = new ZipFile(Amap))
            {
                // The entry is copied into memory so the reader stays usable after the ZipFile is
                // disposed.
                MemoryStream Bin = new MemoryStream();
                Zip.GetInputStream(Zip.GetEntry("map.bin")).CopyTo(Bin);
                Bin.Position = 0;
                Reader = new BinaryReader(Bin);
            }
            Assert.Equal("AMAP", new string(Reader.ReadChars(4)));
            Assert.Equal(1, Reader.ReadInt32());
            Assert.Equal("equirectangular", Reader.ReadString());
            Assert.False(Reader.ReadBoolean());
            // The four doubles are the extent of all sample shapes: x from 0 to 14 and y from 0 to
            // 11.
            Assert.Equal(new double[] { 0, 0, 14, 11 }, ReadDoubles(Reader, 4));

            // Fronts are read only to move past them: an id, a point count, then two doubles per
            // point.
            int FrontCount = Reader.ReadInt32();
            for (int i = 0; i < FrontCount; i++)
            {
                Reader.ReadInt32();
                ReadDoubles(Reader, 2 * Reader.ReadInt32());
            }

            // The border of A and B is one front, walked forward by one and backward by the other.
            Dictionary<int, List<bool>> FrontUses = new Dictionary<int, List<bool>>();
            int PolygonCount = Reader.ReadInt32();
            // The four polygons are A, B and the two parts of C.
            Assert.Equal(4, PolygonCount);
            for (int i = 0; i < PolygonCount; i++)
            {
                Reader.ReadInt32();
                Reader.ReadInt32();
                int Count = Reader.ReadInt32();
                for (int j = 0; j < Count; j++)
                {
                    int FrontId = Reader.ReadInt32();
                    if (!FrontUses.ContainsKey(FrontId))
                    {
                        FrontUses[FrontId] = new List<bool>();
                    }
                    FrontUses[FrontId].Add(Reader.ReadBoolean());
                }
            }
            // Every front is used by at least one polygon. Exactly one front, the shared border,
            // is used twice.
            Assert.Equal(FrontCount, FrontUses.Count);
            List<bool> Shared = FrontUses.Values.Single(Uses => Uses.Count == 2);
            Assert.NotEqual(Shared[0], Shared[1]);

            List<string> GroupNames = new List<string>();
            int GroupCount = Reader.ReadInt32();
            for (int i = 0; i < GroupCount; i++)
            {
                Reader.ReadInt32();
                GroupNames.Add(Reader.ReadString());
                ReadDoubles(Reader, 2);
                Assert.Equal(1, Reader.ReadInt32());
                Reader.ReadInt32();
            }
            // The group names come from NAME because of g=1, and each group counts one member.
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, GroupNames.OrderBy(Name => Name));

            Assert.Equal(1, Reader.ReadInt32());
            Assert.Equal(3, Reader.ReadInt32());
            // The group column comes first, as a key. Column 0 follows with its alias Region and
            // as a key, and column 2 keeps its name CODE and is not a key.
            Assert.Equal(Tuple.Create(1, "NAME", true), ReadColumn(Reader));
            Assert.Equal(Tuple.Create(0, "Region", true), ReadColumn(Reader));
            Assert.Equal(Tuple.Create(2, "CODE", false), ReadColumn(Reader));
            Assert.Equal(3, Reader.ReadInt32());
            Assert.Equal(0, Reader.ReadInt32());
            // The first row lists NAME, REGION and CODE in that same column order: Alpha, North,
            // A1.
            Assert.Equal(new[] { "Alpha", "North", "A1" }, new[] { Reader.ReadString(), Reader.ReadString(), Reader.ReadString() });
        }

        [Fact]
        public void PrintsErrorsAndUsage()
        {
            string Usage = ArgumentsParser.GetUsageHelp();
            // With no arguments or with help, only the usage text is printed.
            Assert.Equal(Usage, RunConverter());
            Assert.Equal(Usage, RunConverter("help"));

            string Missing = RunConverter("i=missing.shp; o=out.amap");
            // An error prints its message first and the usage text after it.
            Assert.StartsWith("Error occured: file \"missing.shp\" doesn't exist", Missing);
            Assert.EndsWith(Usage, Missing);

            string Shp = TestMaps.WriteSampleMap();
            // The output path points into a folder that does not exist.
            string Amap = Path.Combine(Path.GetDirectoryName(Shp), "no-such-folder", "map.amap");
            string WrongOutput = RunConverter("i=" + Shp + "; o=" + Amap);
            Assert.StartsWith("Error occured: output file path", WrongOutput);
            Assert.EndsWith(Usage, WrongOutput);

            string NotShp = Path.Combine(TestMaps.NewFolder(), "text.shp");
            // A .shp whose content is plain text.
            File.WriteAllText(NotShp, "not a map");
            Assert.Contains("is not an ESRI shapefile", RunConverter("i=" + NotShp));
        }

        [Fact]
        public void ParsesQuotesColumnsAndTolerance()
        {
            string Shp = TestMaps.WriteSampleMap();
            // All settings sit in one argument, separated by semicolons. Long and upper-case keys
            // are accepted, double or single quotes keep ; and = inside a value, and t=0,5 reads
            // as 0.5. In columns, 0+[Region name] becomes a key with that alias, while 1[x]+ does
            // not.
            ConverterParameters Parameters = ArgumentsParser.ParseParameters(new[] {
                "Input=\"" + Shp + "\"; o='a;b=c.amap'; t=0,5; G=2; columns=0+[Region name],3,1[x]+"
            });
            Assert.Equal(Shp, Parameters.InputShpFilePath);
            Assert.Equal("a;b=c.amap", Parameters.OutputAmapFilePath);
            Assert.Equal(0.5, Parameters.OptimizationTolerance);
            Assert.Equal(2, Parameters.GroupColumnId);
            Assert.False(Parameters.IsIncludeAllData);
            Assert.Equal(new[] { "0 Region name True", "3  False", "1 x False" },
                Parameters.DataColumns.Select(Column => Column.ColumnId + " " + Column.AliasName + " " + Column.IsKey));

            // Settings split across several arguments are read the same way, and the bare flag iad
            // sets IsIncludeAllData.
            Parameters = ArgumentsParser.ParseParameters(new[] { "i=" + Shp + ";", "tolerance=0.25;", "iad" });
            Assert.Equal(0.25, Parameters.OptimizationTolerance);
            Assert.True(Parameters.IsIncludeAllData);
        }

        /// <summary>
        /// Reads Count doubles in file order.
        /// </summary>
        private static double[] ReadDoubles(BinaryReader Reader, int Count)
        {
            double[] Values = new double[Count];
            for (int i = 0; i < Count; i++)
            {
                Values[i] = Reader.ReadDouble();
            }
            return Values;
        }

        /// <summary>
        /// Reads one column entry in file order: an int id, a string name and a bool flag.
        /// </summary>
        private static Tuple<int, string, bool> ReadColumn(BinaryReader Reader)
        {
            return Tuple.Create(Reader.ReadInt32(), Reader.ReadString(), Reader.ReadBoolean());
        }
    }
}
