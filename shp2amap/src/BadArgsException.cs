/*
 * Exception whose message always ends with the usage help, optionally preceded by an error
 * description.
 */
using System;

namespace shp2amap
{
    sealed class BadArgsException: Exception
    {
        public BadArgsException()
            : base(ArgumentsParser.GetUsageHelp())
        {
        }

        public BadArgsException(string message)
            : base("Error occured: " + message + "\n" + ArgumentsParser.GetUsageHelp())
        {
        }
    }
}
