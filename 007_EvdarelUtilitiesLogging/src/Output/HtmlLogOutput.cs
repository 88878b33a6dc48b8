/*
 * Collects log entries and writes them as an HTML page with one table row per distinct entry and a
 * count of its repeats. Log only tallies entries in a dictionary keyed by message, stack trace and
 * severity. Flush rewrites the whole file from that tally each time, since entries are never
 * removed. Clicking a row runs the embedded script, which shows or hides that row's stack trace.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


namespace Evdarel.Utilities.Logging.Output
{
    public sealed class HtmlLogOutput : ILogOutput
    {
        /// <summary>
        /// Switches the element whose id is passed between shown and hidden; each row calls it with
        /// its own number.
        /// </summary>
        private const string TOGGLE_FUNC =
            "function toggle(id) {var x = document.getElementById(id); if (x.style.display === \"none\") {x.style.display = \"block\";} else {x.style.display = \"none\";}}";

        /// <summary>
        /// Counts per entry. Equal entries with different times share one key, so the row shows the
        /// time of the key stored first.
        /// </summary>
        private readonly Dictionary<LogEntry, int> _entries;

        private readonly string _targetPath;


        public HtmlLogOutput(string targetPath)
        {
            _entries = new Dictionary<LogEntry, int>();
            _targetPath = targetPath;
        }

        public void Log(LogEntry entry)
        {
            if (_entries.TryGetValue(entry, out var count))
            {
                _entries[entry] = count + 1;
            }
            else
            {
                _entries.Add(entry, 1);
            }
        }

        public void Flush()
        {
            // Fragment conformance with no declaration lets the writer emit a bare html element;
            // text written through it is still escaped.
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                ConformanceLevel = ConformanceLevel.Fragment,
                CloseOutput = false,
            };

            // Creating the writer on a path overwrites any existing file.
            using (var writer = XmlWriter.Create(_targetPath, settings))
            {
                WriteHeader(writer);
                // Pre-increment numbers rows from 1, and each number ties a row to its hidden
                // stack-trace paragraph.
                var id = 0;
                foreach (var kVp in _entries)
                    WriteEntry(writer, kVp.Key, kVp.Value, ++id);
                WriteFooter(writer);
            }
        }

        private static void WriteHeader(XmlWriter writer)
        {
            // Leaves html, body and table open; WriteFooter closes those three.
            writer.WriteStartElement("html");
            writer.WriteStartElement("head");
            WriteInTag(writer, "script", TOGGLE_FUNC);
            writer.WriteEndElement();
            writer.WriteStartElement("body");
            WriteInTag(writer, "h1", $"{UnityEngine.Application.productName} ({UnityEngine.Application.version}) log:");
            writer.WriteStartElement("table");
            writer.WriteAttributeString("style", "margin: 0px; width: 100%;");
            WriteInTag(writer, "th", "Severity");
            WriteInTag(writer, "th", "Time");
            WriteInTag(writer, "th", "Count");
            WriteInTag(writer, "th", "Message (click to expand stack trace)");
        }

        private static void WriteEntry(XmlWriter writer, LogEntry entry, int instancesCount, int id)
        {
            // The row carries a severity color and the click handler. Its last cell holds the
            // message lines, followed by the hidden stack-trace paragraph.
            writer.WriteStartElement("tr");
            writer.WriteAttributeString("bgcolor", GetBackgroundColor(entry.Severity));
            writer.WriteAttributeString("onclick", $"toggle({id})");
            writer.WriteStartElement("td");
            writer.WriteAttributeString("style", "width: 5%;");
            writer.WriteString(entry.Severity.ToString());
            CloseTag(writer);
            writer.WriteStartElement("td");
            writer.WriteAttributeString("style", "width: 5%;");
            // Shows only hour, minute and second in 24-hour form, with no date.
            writer.WriteString($"{entry.Time:HH:mm:ss}");
            CloseTag(writer);
            writer.WriteStartElement("td");
            writer.WriteAttributeString("style", "width: 5%;");
            writer.WriteString($"{instancesCount}");
            CloseTag(writer);
            writer.WriteStartElement("td");
            writer.WriteAttributeString("style", "width: 85%;");
            WriteAllLines(writer, entry.Message);
            writer.WriteStartElement("p");
            writer.WriteAttributeString("style", "display: none;");
            writer.WriteAttributeString("id", id.ToString());
            WriteAllLines(writer, entry.Stacktrace);
            // Closes the paragraph, then the message cell, then the row.
            writer.WriteEndElement();
            CloseTag(writer);
            CloseTag(writer);
        }

        private static void WriteFooter(XmlWriter writer)
        {
            CloseTag(writer);
            CloseTag(writer);
            CloseTag(writer);
        }

        private static void WriteAllLines(XmlWriter writer, string multilineText)
        {
            // A CRLF pair splits only once, so a two-line message gives two strings, each followed
            // by a br. Empty pieces are kept, so a trailing newline adds one more br.
            var lines = multilineText.Split(new[] {"\r\n", "\r", "\n"}, StringSplitOptions.None);
            foreach (var line in lines)
            {
                writer.WriteString(line);
                SimpleTag(writer, "br");
            }
        }

        private static void CloseTag(XmlWriter writer)
        {
            writer.WriteEndElement();
            // The newline after each closing tag only makes the file easier to read; browsers
            // ignore it.
            writer.WriteWhitespace(Environment.NewLine);
        }

        private static void SimpleTag(XmlWriter writer, string tag)
        {
            // An element started and ended with no content, so the writer emits a self-closing
            // tag.
            writer.WriteStartElement(tag);
            CloseTag(writer);
        }

        private static void WriteInTag(XmlWriter writer, string tag, string content)
        {
            writer.WriteStartElement(tag);
            writer.WriteString(content);
            CloseTag(writer);
        }

        private static string GetBackgroundColor(LogSeverity severity)
        {
            // Normal and Success share Info's value, so they get Info's color; values outside the
            // enum get the fallback color.
            switch (severity)
            {
                case LogSeverity.Error:
                case LogSeverity.Fatal:
                    return "#fadbd8";
                case LogSeverity.Info:
                    return "#d4e6f1";
                case LogSeverity.Debug:
                    return "#d5f5e3";
                case LogSeverity.Warning:
                    return "#fcf3cf";
                default:
                    return "#ffffff";
            }
        }
    }
}
