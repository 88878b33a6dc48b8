/*
 * EvdarelLogger takes a severity level and a map from log inputs to their outputs. It passes each
 * entry at or above the level to every output of the input that emitted it, one frame later.
 * HtmlLogOutput gathers entries and writes them as an HTML table when flushed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evdarel.Utilities.Logging;
using Evdarel.Utilities.Logging.Input;
using Evdarel.Utilities.Logging.Output;
using UnityEngine;
using Xunit;

namespace Tests.Libraries
{
    [Collection(EngineCollection.NAME)]
    public class LoggingTests
    {
        public LoggingTests() => EngineLoop.Reset();

        /// <summary>
        /// Raises entries on demand, with a fixed trace text.
        /// </summary>
        private sealed class TestInput : ILogInput
        {
            public event Action<ILogInput, LogEntry> LogEntryEmitted;
            public void Emit(string message, LogSeverity severity) =>
                LogEntryEmitted?.Invoke(this, new LogEntry(message, "trace", severity));
        }

        /// <summary>
        /// Records messages and counts flushes, so that delivery and flushing can be checked.
        /// </summary>
        private sealed class TestOutput : ILogOutput
        {
            public readonly List<string> Messages = new List<string>();
            public int Flushes;
            public void Log(LogEntry entry) => Messages.Add(entry.Message);
            public void Flush() => Flushes++;
        }

        [Fact]
        public void EntriesAtOrAboveTheLevelReachTheirInputsOutputsOnTheNextFrameUntilDisposed()
        {
            TestInput first = new TestInput(), second = new TestInput();
            TestOutput own = new TestOutput(), shared = new TestOutput();
            var logger = new EvdarelLogger(LogSeverity.Warning, new Dictionary<ILogInput, ILogOutput[]>
            {
                { first, new ILogOutput[] { own, shared } },
                { second, new ILogOutput[] { shared } },
            });

            // Info is below the Warning level and is dropped. The warning goes to both outputs of
            // first, the fatal entry goes only to shared, and nothing arrives before a frame step.
            first.Emit("info", LogSeverity.Info);
            first.Emit("warning", LogSeverity.Warning);
            second.Emit("fatal", LogSeverity.Fatal);
            Assert.Empty(shared.Messages);
            EngineLoop.Step(0.1f);
            // After the frame and SubmitLogs, shared has been flushed exactly once, even though
            // two inputs feed it.
            logger.SubmitLogs();

            Assert.Equal(new[] { "warning" }, own.Messages);
            Assert.Equal(new[] { "warning", "fatal" }, shared.Messages);
            Assert.Equal(1, shared.Flushes);

            // After Dispose, a fatal entry from first no longer reaches own.
            logger.Dispose();
            first.Emit("after dispose", LogSeverity.Fatal);
            EngineLoop.Step(0.1f);
            Assert.Equal(new[] { "warning" }, own.Messages);
        }

        [Fact]
        public void HtmlOutputCountsRepeatsAndRewritesItsFileOnFlush()
        {
            // A unique temp name per run keeps tests apart, and the finally block deletes the
            // file.
            var path = Path.Combine(Path.GetTempPath(), $"log_{Guid.NewGuid():N}.html");
            var output = new HtmlLogOutput(path);
            try
            {
                // Two identical entries collapse into one row with a count of 2: splitting on "<tr
                // " gives two parts, which means one row. The message is HTML-escaped, and each
                // trace line ends with a line-break tag.
                output.Log(new LogEntry("a < b", "line1\nline2", LogSeverity.Error));
                output.Log(new LogEntry("a < b", "line1\nline2", LogSeverity.Error));
                output.Flush();
                // Flushing twice rewrites the file rather than appending to it, so the file still
                // starts with <html> and holds one row.
                output.Flush();
                var html = File.ReadAllText(path);

                Assert.StartsWith("<html>", html);
                Assert.Equal(2, html.Split("<tr ").Length);
                Assert.Contains("<td style=\"width: 5%;\">2</td>", html);
                Assert.Contains("a &lt; b<br />", html);
                Assert.Contains("line1<br />", html);
                Assert.Contains("line2<br />", html);
                Assert.EndsWith("</html>" + Environment.NewLine, html);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
