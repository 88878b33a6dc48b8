// Stand-in for the Csv library (CsvReader, CsvOptions, ICsvLine): an RFC-4180 reader of text.
using System;
using System.Collections.Generic;
using System.Text;

namespace Csv
{
    public enum HeaderMode
    {
        HeaderPresent,
        HeaderAbsent
    }

    public sealed class CsvOptions
    {
        public int RowsToSkip { get; set; }
        /// <summary>Called with each record's first physical line and its 1-based line number.</summary>
        public Func<string, int, bool> SkipRow { get; set; } =
            (line, _) => string.IsNullOrWhiteSpace(line) || line[0] == '#';
        /// <summary>'\0' detects comma, semicolon or tab from the first line that holds one.</summary>
        public char Separator { get; set; }
        public bool TrimData { get; set; }
        public IEqualityComparer<string> Comparer { get; set; }
        public HeaderMode HeaderMode { get; set; } = HeaderMode.HeaderPresent;
        public bool ValidateColumnCount { get; set; }
        public bool ReturnEmptyForMissingColumn { get; set; }
    }

    public interface ICsvLine
    {
        string[] Headers { get; }
        string[] Values { get; }
        string Raw { get; }
        int Index { get; }
        int ColumnCount { get; }
        bool HasColumn(string name);
        string this[string name] { get; }
        string this[int index] { get; }
    }

    public static class CsvReader
    {
        private static readonly char[] Separators = { ',', ';', '\t' };

        public static IEnumerable<ICsvLine> ReadFromText(string text, CsvOptions options = null)
        {
            options ??= new CsvOptions();
            text ??= string.Empty;
            var separator = options.Separator != '\0' ? options.Separator : DetectSeparator(text);
            string[] headers = null;
            Dictionary<string, int> headerLookup = null;
            int pos = 0, lineNumber = 1;

            while (pos < text.Length)
            {
                var lineEnd = FindLineEnd(text, pos);
                var firstLine = text.Substring(pos, lineEnd - pos);
                if (lineNumber <= options.RowsToSkip || options.SkipRow != null && options.SkipRow(firstLine, lineNumber))
                {
                    pos = SkipNewLine(text, lineEnd, ref lineNumber);
                    continue;
                }

                var start = pos;
                var startLine = lineNumber;
                var values = ReadRecord(text, ref pos, ref lineNumber, separator, options.TrimData);
                var raw = text.Substring(start, pos - start).TrimEnd('\r', '\n');

                if (headers == null)
                {
                    var fromFile = options.HeaderMode == HeaderMode.HeaderPresent;
                    headers = new string[values.Length];
                    for (var i = 0; i < headers.Length; i++)
                        headers[i] = fromFile ? values[i] : i.ToString();
                    headerLookup = new Dictionary<string, int>(options.Comparer ?? StringComparer.Ordinal);
                    for (var i = 0; i < headers.Length; i++)
                        headerLookup.TryAdd(headers[i], i);
                    if (fromFile)
                        continue;
                }

                if (options.ValidateColumnCount && values.Length != headers.Length)
                    throw new InvalidOperationException($"Expected {headers.Length} columns, got {values.Length} on line {startLine}.");

                yield return new CsvLine(headers, headerLookup, values, raw, startLine, options.ReturnEmptyForMissingColumn);
            }
        }

        private static char DetectSeparator(string text)
        {
            var pos = 0;
            while (pos < text.Length)
            {
                var end = FindLineEnd(text, pos);
                var counts = new int[Separators.Length];
                var quoted = false;
                for (var i = pos; i < end; i++)
                {
                    if (text[i] == '"')
                        quoted = !quoted;
                    else if (!quoted)
                    {
                        var k = Array.IndexOf(Separators, text[i]);
                        if (k >= 0)
                            counts[k]++;
                    }
                }

                var best = 0;
                for (var k = 1; k < counts.Length; k++)
                    if (counts[k] > counts[best])
                        best = k;
                if (counts[best] > 0)
                    return Separators[best];

                var ignored = 0;
                pos = SkipNewLine(text, end, ref ignored);
            }

            return ',';
        }

        private static int FindLineEnd(string text, int pos)
        {
            var end = text.IndexOfAny(new[] { '\r', '\n' }, pos);
            return end < 0 ? text.Length : end;
        }

        private static int SkipNewLine(string text, int pos, ref int lineNumber)
        {
            if (pos >= text.Length)
                return pos;
            lineNumber++;
            return text[pos] == '\r' && pos + 1 < text.Length && text[pos + 1] == '\n' ? pos + 2 : pos + 1;
        }

        // Reads one record from pos; newlines inside quotes belong to the field. Leaves pos after the record's newline.
        private static string[] ReadRecord(string text, ref int pos, ref int lineNumber, char separator, bool trim)
        {
            var values = new List<string>();
            var field = new StringBuilder();

            while (true)
            {
                field.Clear();
                var fieldStart = pos;
                while (trim && pos < text.Length && (text[pos] == ' ' || text[pos] == '\t') && text[pos] != separator)
                    pos++;

                var quoted = pos < text.Length && text[pos] == '"';
                if (quoted)
                {
                    pos++;
                    while (pos < text.Length)
                    {
                        var c = text[pos];
                        if (c == '"')
                        {
                            if (pos + 1 < text.Length && text[pos + 1] == '"')
                            {
                                field.Append('"');
                                pos += 2;
                                continue;
                            }

                            pos++;
                            break;
                        }

                        // Quoted fields here keep newlines as part of the value and count them in
                        // the line numbers. The real Csv library only lets a quoted field span
                        // lines when its AllowNewLineInEnclosedFieldValues option is set, and that
                        // option defaults to off. This stub has no such option.
                        if (c == '\n' || c == '\r' && (pos + 1 >= text.Length || text[pos + 1] != '\n'))
                            lineNumber++;
                        field.Append(c);
                        pos++;
                    }
                }
                else
                {
                    pos = fieldStart;
                }

                // Unquoted text, or anything after a closing quote, runs to the separator or the line end.
                var tailStart = field.Length;
                while (pos < text.Length && text[pos] != separator && text[pos] != '\r' && text[pos] != '\n')
                    field.Append(text[pos++]);

                var value = field.ToString();
                if (trim)
                    value = quoted ? value.Substring(0, tailStart) + value.Substring(tailStart).Trim() : value.Trim();
                values.Add(value);

                if (pos < text.Length && text[pos] == separator)
                {
                    pos++;
                    continue;
                }

                pos = SkipNewLine(text, pos, ref lineNumber);
                return values.ToArray();
            }
        }

        private sealed class CsvLine : ICsvLine
        {
            private readonly Dictionary<string, int> _lookup;
            private readonly bool _emptyForMissing;

            public CsvLine(string[] headers, Dictionary<string, int> lookup, string[] values, string raw, int index, bool emptyForMissing)
            {
                Headers = headers;
                _lookup = lookup;
                Values = values;
                Raw = raw;
                Index = index;
                _emptyForMissing = emptyForMissing;
            }

            public string[] Headers { get; }
            public string[] Values { get; }
            public string Raw { get; }
            public int Index { get; }
            public int ColumnCount => Values.Length;

            public bool HasColumn(string name) => _lookup.ContainsKey(name);

            public string this[string name] =>
                _lookup.TryGetValue(name, out var index)
                    ? this[index]
                    : throw new ArgumentOutOfRangeException(nameof(name), $"Header '{name}' does not exist.");

            public string this[int index] =>
                index >= 0 && index < Values.Length || !_emptyForMissing ? Values[index] : string.Empty;

            public override string ToString() => Raw;
        }
    }
}
