/*
 * Turns the command line into a ConverterParameters object. ParseParameters joins all arguments
 * into one string, GetArgumentHash splits it into key/value pairs, and each recognized key
 * (matched case-insensitively) is converted by a helper into a field; unknown keys are ignored.
 * Errors surface as BadArgsException, or as the FormatException, OverflowException or
 * ArgumentException thrown by the conversion and dictionary calls, all of which reach the caller.
 * Parsing ends by requiring that the input path names an existing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Collections.ObjectModel;

namespace shp2amap
{
    static class ArgumentsParser
    {
        static string NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        internal static string GetUsageHelp()
        {
            return "You can read about posible usage in documentation. Also you can read \"readme.txt\" to get basic info about posible keys.";
        }

        /// <summary>
        /// Scans the text char by char: ';' ends a pair, the first '=' in a pair splits key from
        /// value, and text inside double or single quotes is copied with its quotes, so it may hold
        /// ';' or '='. For example " i="a;b.shp"; t=0.5" gives i -&gt; a;b.shp and t -&gt; 0.5
        /// after GetStripped. A pair without '=' becomes a key with an empty value, which is the
        /// form flags like iad use. Dictionary.Add throws ArgumentException if the same stripped
        /// key appears twice.
        /// </summary>
        static ArgumentHash GetArgumentHash(string ArgumentString)
        {
            ArgumentHash Result = new ArgumentHash();
            int length = ArgumentString.Length;
            // Set while inside "..." and '...' respectively; an unclosed quote takes the rest of
            // the string into the value.
            bool stringInverted = false;
            bool charInverted = false;
            bool IsValueStarted = false;
            string Key = "";
            string Value = "";
            for (int i = 0; i < length; i++)
            {
                char sym = ArgumentString[i];
                if (stringInverted)
                {
                    Value += sym;
                    if (sym == '"')
                        stringInverted = false;
                }
                else
                    if (charInverted)
                    {
                        Value += sym;
                        if (sym == '\'')
                            charInverted = false;
                    }
                    else
                        if (sym == '"')
                        {
                            Value += sym;
                            stringInverted = true;
                        }
                        else
                            if (sym == '\'')
                            {
                                Value += sym;
                                charInverted = true;
                            }
                            else
                                if (!IsValueStarted && sym == '=')
                                {
                                    // Later '=' characters in the same pair stay part of the value
                                    // because IsValueStarted is already set.
                                    Key = Value;
                                    Value = "";
                                    IsValueStarted = true;
                                }
                                else
                                    if (sym == ';')
                                    {
                                        // No '=' was seen in this pair, so the collected text is
                                        // the key.
                                        if (Key == "")
                                        {
                                            Key = Value;
                                            Value = "";
                                        }
                                        Result.Add(GetStripped(Key), GetStripped(Value));
                                        Key = "";
                                        Value = "";
                                        IsValueStarted = false;
                                    }
                                    else
                                        Value += sym;
            }
            // Flushes the last pair, which has no closing ';'.
            if (Key == "")
            {
                Key = Value;
                Value = "";
            }
            Result.Add(GetStripped(Key), GetStripped(Value));

            return Result;
        }

        /// <summary>
        /// Rejoins the shell-split arguments with a space before each, so "i=a.shp;" and "o=b.amap"
        /// become " i=a.shp; o=b.amap"; GetStripped later trims those spaces. No arguments at all
        /// yields the plain usage message.
        /// </summary>
        static string GetArgumentString(string[] Args)
        {
            string Result = "";
            int n = Args.Length;
            if (n == 0)
                throw new BadArgsException();
            for (int i = 0; i < n; i++)
                Result += " " + Args[i];
            return Result;
        }

        public static ConverterParameters ParseParameters(string[] Args)
        {
            string ArgumentString = GetArgumentString(Args);
            ArgumentHash Hash = GetArgumentHash(ArgumentString);
            Dictionary<string, string>.KeyCollection Keys = Hash.Keys;
            ConverterParameters Parameters = new ConverterParameters();
            foreach (string key in Keys)
            {
                switch (key.ToLower())
                {
                    case "shp":
                    case "input":
                    case "i":
                        Parameters.InputShpFilePath = GetStripped(Hash[key]);
                        break;

                    case "amap":
                    case "output":
                    case "out":
                    case "o":
                        Parameters.OutputAmapFilePath = GetStripped(Hash[key]);
                        break;

                    case "tolerance":
                    case "t":
                        Parameters.OptimizationTolerance = GetTolerance(Hash[key]);
                        break;

                    case "groupcolumn":
                    case "g":
                        Parameters.GroupColumnId = GetGroupColumn(Hash[key]);
                        break;

                    case "includealldata":
                    case "iad":
                        // The flag is set whatever value follows the key.
                        Parameters.IsIncludeAllData = true;
                        break;

                    case "columns":
                        Parameters.DataColumns = GetDataColumns(Hash[key]);
                        break;

                    // Any help key aborts with just the usage text.
                    case "help":
                        throw new BadArgsException();
                }
            }

            // Fields never set keep their defaults: tolerance and group column 0, no columns,
            // IsIncludeAllData false. A missing input key leaves the path null; File.Exists then
            // returns false and the message shows an empty path.
            if (!CheckParameters(Parameters))
                throw new BadArgsException("file \"" + Parameters.InputShpFilePath + "\" doesn't exist");

            return Parameters;
        }

        static bool CheckParameters(ConverterParameters Parameters)
        {
            return File.Exists(Parameters.InputShpFilePath);
        }

        /// <summary>
        /// Trims whitespace, then removes one pair of surrounding double quotes and after that one
        /// pair of surrounding single quotes, so "'a'" ends as a. A lone quote or an unmatched pair
        /// is left as it is.
        /// </summary>
        private static string GetStripped(string Text)
        {
            Text = Text.Trim();
            if (Text.Length < 2)
                return Text;
            if (Text[0] == '"' && Text[Text.Length - 1] == '"')
                Text = Text.Substring(1, Text.Length - 2);
            if (Text.Length >= 2 && Text[0] == '\'' && Text[Text.Length - 1] == '\'')
                Text = Text.Substring(1, Text.Length - 2);
            return Text;
        }

        private static double GetTolerance(string ToleranceString)
        {
            // Example in a culture using ',': "0.25" becomes "0,25" and parses as 0.25. Every ','
            // and '.' is read as the decimal point; unparsable text throws FormatException.
            return Convert.ToDouble(GetStripped(ToleranceString).Replace(",", NumberDecimalSeparator).Replace(".", NumberDecimalSeparator));
        }

        private static int GetGroupColumn(string GroupColumnString)
        {
            // Convert.ToInt32 throws FormatException for empty or non-numeric text and
            // OverflowException beyond the int range.
            return Convert.ToInt32(GetStripped(GroupColumnString));
        }

        /// <summary>
        /// Parses a comma-separated list whose items are a column number, an optional '+' marking a
        /// key column and an optional alias in square brackets. For example "3+[Name],5" gives (3,
        /// Name, key) and (5, no alias, not key).
        /// </summary>
        private static Collection<DataColumnParameter> GetDataColumns(string ColumnsString)
        {
            Collection<DataColumnParameter> Result = new Collection<DataColumnParameter>();
            foreach (string Item in ColumnsString.Split(','))
            {
                int Length = Item.Length;
                bool IsReadingColumnId = true;
                bool isStringStarted = false;
                string ColumnDigits = "";
                int Column = 0;
                string AliasName = null;
                bool isKey = false;
                for (int i = 0; i < Length; i++)
                {
                    char Symbol = Item[i];
                    // The first non-digit ends the number and is then handled below in the same
                    // pass, which lets '+' or '[' follow the digits directly.
                    if (IsReadingColumnId)
                    {
                        // Digits only, '0' through '9'.
                        if (Symbol >= '0' && Symbol <= '9')
                            ColumnDigits += Symbol;
                        else
                        {
                            IsReadingColumnId = false;
                            try
                            {
                                Column = Convert.ToInt32(ColumnDigits);
                            }
                            catch
                            {
                                // No digits before the first other character, as in " 2" or "[x]",
                                // or too many digits: reading stops and the item becomes column 0
                                // with no alias and not a key.
                                break;
                            }
                        }
                    }
                    if (isStringStarted)
                    {
                        if (Symbol == ']')
                        {
                            isStringStarted = false;
                            // Anything after ']' is ignored; an unclosed '[' takes the rest of the
                            // item as the alias.
                            break;
                        }
                        AliasName += Symbol;
                    }
                    else
                        if (Symbol == '+')
                            isKey = true;
                        else
                            if (Symbol == '[')
                            {
                                // An empty string rather than null, so "4[]" yields an empty alias
                                // and Converter uses the alias overload.
                                AliasName = "";
                                IsReadingColumnId = false;
                                isStringStarted = true;
                            }
                }
                // Item made only of digits, like "5": the loop never reached the parse above.
                // TryParse leaves 0 for an empty item or on overflow.
                if (IsReadingColumnId)
                    int.TryParse(ColumnDigits, out Column);
                Result.Add(new DataColumnParameter(Column, AliasName, isKey));
            }
            return Result;
        }
    }
}
