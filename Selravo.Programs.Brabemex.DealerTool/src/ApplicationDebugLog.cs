/*
 * Sends everything written to the console's output and error streams into a text file, named by
 * the start time, in a DebugLogs folder under the base directory. The constructor builds the time
 * code, creates the folder, opens the file for appending, writes a start line and then redirects
 * the console. LogStreamWriter routes character, array and slice writes into one string write that
 * stamps each new line.
 */
using System;
using System.Linq;
using System.IO;

namespace Selravo.Programs.Brabemex.DealerTool
{
    public class ApplicationDebugLog
    {
        /// <summary>
        /// Holds the start time as yyyyMMdd_HHmmss and must be set before the file name is built.
        /// </summary>
        private string dateCode = null;
        public ApplicationDebugLog()
        {
            //
            // Generate date code
            // YYYYMMDD_HHMMSS
            //
            generateDatecode();
            //
            // Generate debug log directory
            // If directory do not exist, generate new directory
            if (!System.IO.Directory.Exists(System.AppDomain.CurrentDomain.BaseDirectory + @"\DebugLogs\"))
            {
                System.IO.Directory.CreateDirectory(System.AppDomain.CurrentDomain.BaseDirectory + @"\DebugLogs\");
            }

            //
            // Generate debug log file
            // Add date to debug file name
            //
            LogStreamWriter consoleLogStreamWriter = new LogStreamWriter(new System.IO.FileStream(System.AppDomain.CurrentDomain.BaseDirectory + @"\DebugLogs\DebugLog_" + dateCode + ".txt", System.IO.FileMode.Append));
            // Flushes each write straight to the file, so log lines are not held in a buffer.
            consoleLogStreamWriter.AutoFlush = true;

            consoleLogStreamWriter.Write("Started Application (log)" + Environment.NewLine);

            // Re-configure debug stream
            System.Console.SetOut(consoleLogStreamWriter);
            // Output and error share this one writer, so both land in the same file in write
            // order.
            System.Console.SetError(consoleLogStreamWriter);


        }

        //----------------------------------------------------------------------
        // Private Methodes
        //----------------------------------------------------------------------
        /// <summary>
        /// Generate date code
        /// YYYYMMDD_HHMMSS
        /// </summary>
        private void generateDatecode()
        {
            this.dateCode = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }

    }


    class LogStreamWriter : StreamWriter
    {
        private bool writeTimestamp = true;

        public LogStreamWriter(Stream stream)
            : base(stream)
        {
        }

        // Write a character
        public override void Write(char value)
        {
            Write(value.ToString());
        }


        // Write an array of charaacters.
        public override void Write(char[] buffer)
        {
            string line = new string(buffer);
            Write(line);
        }

        // Write a string.
        public override void Write(string value)
        {
            // Only the start of a call can get a timestamp: writing "a", a newline and "b" in one
            // call stamps "a" alone, and the next call's stamp follows "b".
            if (writeTimestamp)
            {
                writeTimestamp = false;
                base.Write(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss.fffffff] "));
            }

            base.Write(value);
            if (value.Contains(Environment.NewLine))
            {
                writeTimestamp = true;
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            string line = new string(buffer, index, count);
            Write(line);

        }
    }
}
