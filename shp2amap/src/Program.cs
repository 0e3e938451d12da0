/*
 * Entry point: parses the arguments, runs the conversion, and writes any exception message to the
 * console instead of letting it escape.
 */
using System;
using System.Text;

namespace shp2amap
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                ConverterParameters Parameters = ArgumentsParser.ParseParameters(args);
                Converter.Convert(Parameters);
            }
            catch (Exception Ex)
            {
                Console.Write(Ex.Message);
            }
        }
    }
}
