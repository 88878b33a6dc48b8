/*
 * Turns CSV text into tables in a DataRepository, picking one of two layouts by the first cell of
 * the first row. If that cell does not start with '>', the document becomes one table named after
 * the document, with the first row as value headers and column 0 as instance ids. Otherwise each
 * row starting with '>' opens a new single-instance table and each following row is a value header
 * with its values. Exceptions are caught and mapped to a ParseStatus, and tables created before
 * the failure stay in the repository.
 */
using System;
using System.Collections.Generic;
using Ralvevik.DataManagement.TableStructure;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;
using Csv;

namespace Ralvevik.DataManagement.Parsers
{
    public static class CsvDataParser
    {
        public static ParseStatus Parse(DataRepository dataRepository, string docName, string text)
        {
            try
            {
                var options = new CsvOptions
                {
                    HeaderMode = HeaderMode.HeaderAbsent
                };

                using var lines = CsvReader.ReadFromText(text, options).GetEnumerator();
                
                lines.MoveNext();
                var firstRecord = BlindAssertions.AssertNotNull(lines.Current);

                // An empty first cell makes [0][0] throw IndexOutOfRangeException, which falls
                // through to the WrongFormat handler.
                if (firstRecord.Values[0][0] != '>')
                    ParseSingleTable(dataRepository, docName, lines);
                else
                    ParseMultipleTables(dataRepository, lines);
            }
            catch (InvalidOperationException e)
            {
                BlindLog.Error($"Error while parsing csv: {docName}\nError message: {e.Message}\nStack Trace:\n{e.StackTrace}");
                return ParseStatus.InvalidOperation;
            }
            catch (ArgumentException e)
            {
                // ArgumentException comes from adding an existing key, such as a repeated table
                // name, instance or header.
                BlindLog.Error($"Found duplicate in csv: {docName}\nError message: {e.Message}\nStack Trace:\n{e.StackTrace}");
                return ParseStatus.Duplicate;
            }
            catch (Exception e)
            {
                BlindLog.Error($"Wrong CSV Format in csv: {docName}\nError message: {e.Message}\nStack Trace:\n{e.StackTrace}");
                return ParseStatus.WrongFormat;
            }
           
            return ParseStatus.Ok;
        }

        private static void ParseSingleTable(DataRepository dataRepository, string docName, IEnumerator<ICsvLine> lines)
        {
            // Tracks the current instance so rows with an empty first cell add to the instance
            // above them.
            var lastInstance = string.Empty;
            var table = dataRepository.CreateTable(docName);
            var headerRecord = BlindAssertions.AssertNotNull(lines.Current);
            IReadOnlyList<string> headers = headerRecord.Values;
            
            // Starts at 1 because column 0 of the header row labels the instance column.
            for (var i = 1; i < headers.Count; i++)
                table.CreateValueHeader(headers[i]);

            while (lines.MoveNext())
            {
                var currentRecord = BlindAssertions.AssertNotNull(lines.Current);
                var instance = currentRecord[0];
                var isInstanceEmpty = string.IsNullOrEmpty(instance);
                
                // Rows with no instance cell are skipped until the first instance appears.
                if(isInstanceEmpty && string.IsNullOrEmpty(lastInstance))
                    continue;
                
                // Example: instance cells a, (empty), b append the second row's values to a and
                // create b; a non-consecutive repeat such as a, b, a makes CreateInstance throw,
                // reported as Duplicate.
                if (!isInstanceEmpty && instance != lastInstance)
                {
                    lastInstance = instance;
                    table.CreateInstance(instance);
                }
                
                for (var i = 1; i < headers.Count; i++)
                {
                    var value = currentRecord[i];
                    
                    // Blank or whitespace-only cells are skipped, so an instance's list holds only
                    // the non-blank cells gathered across its rows.
                    if(!string.IsNullOrWhiteSpace(value))
                        table.AppendValues(lastInstance, headers[i], value);
                }
            }
        }

        private static void ParseMultipleTables(DataRepository dataRepository, IEnumerator<ICsvLine> lines)
        {
            // This path is taken only when the first row starts with '>', so the table is set on
            // the first pass.
            ITable currentTable = null;
            var valueList = new List<string>();
            
            // The do-while handles the row Parse already made current before advancing.
            do
            {
                var currentRecord = BlindAssertions.AssertNotNull(lines.Current);
                var header = currentRecord[0];

                if (string.IsNullOrEmpty(header))
                    continue;

                if (header[0] == '>')
                {
                    // Strips the leading '>', so ">Settings" names the table "Settings".
                    var tableName = header.Substring(1, header.Length - 1);
                    currentTable = dataRepository.CreateTable(tableName).MakeSingleInstance();
                }
                else if (currentTable != null)
                {
                    // One buffer is reused across rows; ToArray copies it before it is cleared for
                    // the next row.
                    valueList.Clear();
                    currentTable.CreateValueHeader(header);

                    for (var i = 1; i < currentRecord.Values.Length; i++)
                    {
                        var value = currentRecord.Values[i];
                        
                        // Stops at the first empty cell, so values after a gap in the row are not
                        // read.
                        if(string.IsNullOrEmpty(value))
                            break;

                        valueList.Add(value);
                    }

                    currentTable.AppendInstanceValues(header, valueList.ToArray());
                }
            } 
            while (lines.MoveNext());
        }
    }
}
