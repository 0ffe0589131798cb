/*
 * Checks that a parameter added while a log is open rewrites the header line, so that later rows
 * and their header have the same number of columns.
 */
using System;
using System.IO;
using Selravo.ParameterInterface.ParameterOperation.Log;
using Xunit;

namespace Tests.Part005
{
    public class ParameterLoggerTests
    {
        [Fact]
        public void ParameterAddedToAnOpenLog_RowsLineUpWithTheHeaderAboveThem()
        {
            string path = Path.Combine(Path.GetTempPath(), "log_" + Guid.NewGuid().ToString("N") + ".csv");
            // No date or time columns; a context without a parameter logs an empty cell.
            ParameterLogger logger = new ParameterLogger(false, false, false);
            logger.AddParameter(new ParameterLogContext(null, "A", ""));
            logger.StartLogFile(path);
            logger.WriteLogFileEntry(DateTime.Now);
            logger.AddParameter(new ParameterLogContext(null, "B", "V"));
            logger.WriteLogFileEntry(DateTime.Now);
            logger.CloseLogFile();

            // The first header and row have one cell. Adding B writes a new header with B's value
            // in parentheses, and the next row then has two empty cells.
            Assert.Equal(new[] { "A;", ";", "A;B(V);", ";;" }, File.ReadAllLines(path));
            File.Delete(path);
        }
    }
}
