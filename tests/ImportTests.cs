using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AnyMap.Data;
using AnyMap.Geographics;
using AnyMap.Intermediate;
using AnyMap.IO.Import;
using AnyMap.IO.MetaModel;
using AnyMap.IO.MetaProjectAdapter;
using AnyMap.Utils.Geometry;
using AnyMap.Utils.MathUtils;
using Xunit;

namespace AnyMap.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Imports as shp2amap's Converter does, on the calling thread.
        /// </summary>
        internal static GeoProject LoadProject(string ShpPath)
        {
            ShpImport Importer = new ShpImport();
            Importer.AddSHPFileToList(ShpPath);
            EventDispatcher Dispatcher = new EventDispatcher();
            Importer.StartParsing(Dispatcher);
            return new MetaProjectToProject().GetProjectFromMetaProject(Importer.GetMetaProject(), Dispatcher);
        }

        [Fact]
        public void ImportsThroughProjectImporter()
        {
            // The handlers are attached before ImportFromSHP, which works on another thread and
            // raises ProjectLoaded when it is done.
            Workbench Workbench = new Workbench();
            EventDispatcher Dispatcher = new EventDispatcher();
            List<string> Progresses = new List<string>();
            ManualResetEvent Loaded = new ManualResetEvent(false);
            Dispatcher.ProjectProgressStart += (Sender, e) => Progresses.Add(e.ProgressName);
            Dispatcher.ProjectLoaded += (Sender, e) => Loaded.Set();

            new ProjectImporter().ImportFromSHP(TestMaps.WriteSampleMap(), "map", Workbench, Dispatcher);

            // Thirty seconds is only a ceiling; WaitOne returns as soon as the event is set.
            Assert.True(Loaded.WaitOne(30000));
            GeoProject Project = Workbench.Project;
            Assert.Contains("Building fronts", Progresses);
            Assert.Equal(3, Project.ShapeTable.Count);
            // C has two parts, so three shapes give four polygons.
            Assert.Equal(4, Project.PolygonTable.Count);
            // Four fronts for A, three more for B beside the shared one, four for each part of C.
            Assert.Equal(15, Project.FrontTable.Count);
            // Expected bounds run from (0, 0) to (14, 11); the Gamma group's upper corner below is
            // the same point.
            Assert.Equal(new[] { 0.0, 0, 14, 11 }, new[] { Project.Bounds.Min.LongitudeX, Project.Bounds.Min.LatitudeY, Project.Bounds.Max.LongitudeX, Project.Bounds.Max.LatitudeY });
            // Grouped by column 0 on import.
            Assert.Equal(new[] { "North", "South" }, Project.GroupTable.Values.Select(Group => Group.Name).OrderBy(Name => Name));
        }

        [Fact]
        public void ReportsLoadingErrorsButNotAStop()
        {
            string Path = System.IO.Path.Combine(TestMaps.NewFolder(), "text.shp");
            // Text in place of a shapefile header, so the import must fail with a loading error.
            File.WriteAllText(Path, "This is not a shapefile, but it is long enough to hold a shapefile header of one hundred bytes.");
            Workbench Workbench = new Workbench();
            EventDispatcher Dispatcher = new EventDispatcher();
            string Error = null;
            ManualResetEvent Failed = new ManualResetEvent(false);
            Dispatcher.ProjectLoadingError += (Sender, Message) => { Error = Message; Failed.Set(); };

            new ProjectImporter().ImportFromSHP(Path, "text", Workbench, Dispatcher);

            Assert.True(Failed.WaitOne(30000));
            Assert.Contains("is not an ESRI shapefile", Error);
            Assert.False(Workbench.IsLoaded);

            // A part with no points parses, but cannot be converted.
            Path = System.IO.Path.Combine(TestMaps.NewFolder(), "empty.shp");
            // Shape type 5. The second part of the only record is an empty point array.
            TestMaps.WriteShapefile(Path, 5, new[] { new[] { TestMaps.Square(0, 0, 1, 1), new double[0] } }, new[] { "NAME" }, new[] { new[] { "Empty" } });
            Error = null;
            // The event is still set from the first case. Without Reset, WaitOne would return at
            // once.
            Failed.Reset();
            new ProjectImporter().ImportFromSHP(Path, "empty", Workbench, Dispatcher);
            Assert.True(Failed.WaitOne(30000));
            Assert.NotNull(Error);
            Assert.False(Workbench.IsLoaded);

            // StopParsing while the shapefile is read ends the import without an error.
            Error = null;
            ProjectImporter Stopped = new ProjectImporter();
            Thread Worker = null;
            ManualResetEvent Started = new ManualResetEvent(false);
            // The error handler from above is still attached, so Error stays null only if no error
            // is reported. The first progress event records the worker thread and stops the
            // import.
            Dispatcher.ProjectProgressStart += (Sender, e) => { Worker = Thread.CurrentThread; Started.Set(); Stopped.StopParsing(); };
            Stopped.ImportFromSHP(TestMaps.WriteSampleMap(), "map", Workbench, Dispatcher);
            Assert.True(Started.WaitOne(30000));
            // Join makes sure the worker has ended before Error and IsLoaded are checked.
            Assert.True(Worker.Join(30000));
            Assert.Null(Error);
            Assert.False(Workbench.IsLoaded);
        }

        [Fact]
        public void ShpImportSkipsNullRecordsAndRefusesOtherTypes()
        {
            string Path = System.IO.Path.Combine(TestMaps.NewFolder(), "nulls.shp");
            // The first record is a null shape. The square after it still gets ID 0 and keeps its
            // own row, "Square".
            TestMaps.WriteShapefile(Path, 5, new[] { null, new[] { TestMaps.Square(0, 0, 1, 1) } },
                new[] { "NAME" }, new[] { new[] { "Empty" }, new[] { "Square" } });
            ShpImport Importer = new ShpImport();
            Importer.AddSHPFileToList(Path);
            Importer.StartParsing(new EventDispatcher());

            MetaProject MProject = Importer.GetMetaProject();
            MetaShape Shape = MProject.Shapes.Values.Single();
            Assert.Equal(0, Shape.ID);
            Assert.Equal(new object[] { "Square" }, Shape.Data);
            Assert.Equal("NAME", MProject.DataFormat[0]);
            // The closing repeat of the first point is left out.
            Assert.Equal(4, Shape.Polygons.Single().Points.Count);

            string Lines = System.IO.Path.Combine(TestMaps.NewFolder(), "lines.shp");
            // Type 3 is a polyline in the shapefile format. It is refused by StartParsing itself,
            // not reported through the dispatcher.
            TestMaps.WriteShapefile(Lines, 3, new[] { new[] { new double[] { 0, 0, 1, 1 } } }, new[] { "NAME" }, new[] { new[] { "Line" } });
            ShpImport LineImporter = new ShpImport();
            LineImporter.AddSHPFileToList(Lines);
            Exception Error = Assert.ThrowsAny<Exception>(() => LineImporter.StartParsing(new EventDispatcher()));
            Assert.Contains("type 3", Error.Message);
        }

        [Fact]
        public void GroupsByColumnWithLabelOnLargestPolygon()
        {
            GeoProject Project = LoadProject(TestMaps.WriteSampleMap());

            // Grouping by column 1 gives one group per distinct name, and it also makes that
            // column the primary one.
            GroupController.Grouping(Project, 1);

            Dictionary<string, GeoGroup> Groups = Project.GroupTable.Values.ToDictionary(Group => Group.Name);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Groups.Keys.OrderBy(Name => Name));
            // Alpha holds polygon 0, whose ID must not be taken for "no polygon".
            Assert.Same(Project.PolygonTable[0].LabelPoin, Groups["Alpha"].LabelPoint);
            // Gamma's label goes on its larger part.
            Assert.Equal(new GeoPoint(13, 10.5), Groups["Gamma"].LabelPoint);
            Assert.Equal(new GeoPoint(14, 11), Groups["Gamma"].Bounds.Max);
            Assert.Equal(1, Project.DataFormat.PrimaryColumn);
        }

        [Fact]
        public void OptimizeSimplifiesFrontsWithinTolerance()
        {
            GeoProject Project = LoadProject(TestMaps.WriteSampleMap());
            GeoPolygon PolygonA = Project.PolygonTable[0];
            GeoPolygon PolygonB = Project.PolygonTable[1];
            Assert.Equal(new[] { new GeoPoint(0, 0), new GeoPoint(0.1, 1), new GeoPoint(0, 2), new GeoPoint(2, 2), new GeoPoint(2, 0) },
                PolygonUtils.GetPointCollection(PolygonA, Project.FrontTable));

            // A tolerance of 0.5 exceeds the 0.1 bend, so the bend point is dropped.
            Project.Optimize(0.5);

            // The bend of 0.1 on A's left border goes; B walks the shared front backwards.
            Assert.Equal(new[] { new GeoPoint(0, 0), new GeoPoint(0, 2), new GeoPoint(2, 2), new GeoPoint(2, 0) },
                PolygonUtils.GetPointCollection(PolygonA, Project.FrontTable));
            Assert.Equal(new[] { new GeoPoint(2, 0), new GeoPoint(2, 2), new GeoPoint(4, 2), new GeoPoint(4, 0) },
                PolygonUtils.GetPointCollection(PolygonB, Project.FrontTable));
            Assert.Equal(4, PolygonA.CurrentPointNum);
            // OriginalPointNum keeps the count from before Optimize.
            Assert.Equal(5, PolygonA.OriginalPointNum);

            // A run of one repeated point keeps its two ends.
            GeoPointCollection Same = new GeoPointCollection();
            for (int i = 0; i < 3; i++)
                Same.Add(new GeoPoint(1, 1));
            Assert.Equal(2, DouglasPeuckerReduction.ProcessPoints(Same, 0).Count);
        }

        [Fact]
        public void DataFormatChoosesExportedColumns()
        {
            DataFormat Format = new DataFormat();
            Format.Add(0, "REGION");
            Format.Add(1, "NAME");
            Format.Add(2, "CODE");

            // Column 2 is included first, yet column 1 is listed first below.
            Format.IncludeColumn(2, false);
            Format.SetPrimaryColumn(1);
            Format.IncludeColumn(2, "Code", false);
            // Including a column again replaces it in place.
            Format.IncludeColumn(1, "Name", true);
            Assert.Equal(new[] { "1 Name True", "2 Code False" }, Format.DataToExport.Select(Column => Column.ColumnId + " " + Column.ColumnName + " " + Column.IsKey));
            Assert.Throws<KeyNotFoundException>(() => Format.IncludeColumn(5, false));

            // IncludeAllData drops the aliases and key flags set above: names go back to the
            // originals and IsKey to false.
            Format.IncludeAllData();
            Assert.Equal(new[] { "0 REGION False", "1 NAME False", "2 CODE False" }, Format.DataToExport.Select(Column => Column.ColumnId + " " + Column.ColumnName + " " + Column.IsKey));
        }
    }
}
