/*
 * Holds the options parsed from the command line and read by Converter; DataColumns starts empty,
 * never null.
 */
using System.Collections.ObjectModel;

namespace shp2amap
{
    sealed class ConverterParameters
    {
        public string InputShpFilePath;
        public string OutputAmapFilePath;
        public double OptimizationTolerance;
        public Collection<DataColumnParameter> DataColumns = new Collection<DataColumnParameter>();
        public bool IsIncludeAllData;
        public int GroupColumnId;
    }
}
