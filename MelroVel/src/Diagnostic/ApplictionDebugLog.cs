/*
 * Redirects the process's console output and error streams into a log file that is opened at
 * construction under DebugLogs in the application base directory. LogStreamWriter routes each of
 * its Write overloads into Write(string), which puts a timestamp before the start of each line. As
 * a result, Console.WriteLine calls anywhere in the program end up as dated log lines.
 */
using System;
using System.IO;

namespace MelroVel.Diagnostic
{
    public class ApplicationDebugLog
    {
        private string dateCode;

        public ApplicationDebugLog()
        {
            generateDatecode();
            if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\DebugLogs\\"))
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "\\DebugLogs\\");//create directory to store debug logs
            }
            // FileMode.Append with a date code precise to the second means two starts within the
            // same second share one file. AutoFlush pushes each write to disk immediately.
            LogStreamWriter logStream = new LogStreamWriter(new FileStream(AppDomain.CurrentDomain.BaseDirectory + "\\DebugLogs\\DebugLog_" + dateCode + ".txt", FileMode.Append)) { AutoFlush = true };
            logStream.Write("Started Application (log)" + Environment.NewLine);
            Console.SetOut(logStream);
            Console.SetError(logStream);
        }

        private void generateDatecode()
        {
            dateCode = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }
    }

    class LogStreamWriter : StreamWriter
    {
        private bool writeTimestamp = true;
        public LogStreamWriter(Stream stream) : base(stream) { }

        public override void Write(char value)
        {
            Write(value.ToString());

        }

        public override void Write(char[] buffer)
        {
            string message = new string(buffer);
            Write(message);

        }

        public override void Write(string value)
        {
            // A timestamp goes before the first text after a newline, e.g. Write("a") then
            // Write("b" + NewLine) produces one stamp, and the next write gets a new one.
            if (writeTimestamp)
            {
                writeTimestamp = false;
                base.Write(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss.fffffff] "));
            }
            base.Write(value);
            if (value != null && value.Contains(Environment.NewLine))
            {
                writeTimestamp = true;
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            string message = new string(buffer, index, count);
            Write(message);

        }
    }
}
