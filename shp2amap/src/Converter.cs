/*
 * Runs the conversion: the shapefile is imported into a meta project, adapted into a GeoProject,
 * simplified with the tolerance, grouped by the chosen column, given the requested data columns
 * and exported as an amap file. The steps share one EventDispatcher and run in this order because
 * each works on the previous step's result. Only export failures are rewrapped as
 * BadArgsException; errors from the earlier steps pass to the caller unchanged.
 */
using System;
using AnyMap.IO.Export;
using System.IO;
using System.Data;
using AnyMap.Data;
using AnyMap.IO.Import;
using AnyMap.Intermediate;
using AnyMap.IO.MetaProjectAdapter;
using AnyMap.IO.MetaModel;
using AnyMap.Geographics;

namespace shp2amap
{
    static class Converter
    {
        public static void Convert(ConverterParameters Parameters)
        {
            ShpImport Importer = new ShpImport();
            Importer.AddSHPFileToList(Parameters.InputShpFilePath);

            EventDispatcher Dispatcher = new EventDispatcher();
            Importer.StartParsing(Dispatcher);

            MetaProject MProject = Importer.GetMetaProject();

            MetaProjectToProject Adapter = new MetaProjectToProject();
            GeoProject Project = Adapter.GetProjectFromMetaProject(MProject, Dispatcher);
            Project.Optimize(Parameters.OptimizationTolerance);

            GroupController.Grouping(Project, Parameters.GroupColumnId);

            AnyMap.Data.DataFormat DataFormat = Project.DataFormat;
            // IncludeAllData takes precedence, and any listed columns are then ignored.
            if (Parameters.IsIncludeAllData)
                DataFormat.IncludeAllData();
            else
            {
                // A null alias, meaning the item had no brackets, uses the overload without a
                // name.
                foreach (DataColumnParameter DataColumn in Parameters.DataColumns)
                    if (DataColumn.AliasName == null)
                        DataFormat.IncludeColumn(DataColumn.ColumnId, DataColumn.IsKey);
                    else
                        DataFormat.IncludeColumn(DataColumn.ColumnId, DataColumn.AliasName, DataColumn.IsKey);
            }

            Amap1_FormatExport Export = new Amap1_FormatExport();
            try
            {
                Export.Export(Project, Parameters.OutputAmapFilePath);
            }
            catch (IOException)
            {
                throw new BadArgsException("output file path (\"" + Parameters.OutputAmapFilePath + "\") is wrong");
            }
            catch (Exception Ex)
            {
                throw new BadArgsException(Ex.Message);
            }
        }
    }
}
