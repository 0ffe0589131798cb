using System;

namespace MelroVel.Diagnostic
{
    /// <summary>
    /// Writes filtered messages to the console and forwards every message to subscribers.
    /// </summary>
    public class ObjectDebugOutput : IObjectDebugOutput
    {
        /* Event handler for user callback of new output */
        public event DebugOuputEvent DebugNewOutput;

        /* Method to raise event and printout to console */
        public void OnDebugNewOutput(DebugOutputLevel level, string output, string callerIdentification = null)
        {
            // Print to console
            if (level >= MinimumConsoleWriteLevel)
            {
                try
                {
                    // Frame 1 is the caller of this method. File and line are only available with
                    // debug symbols, so without them the prefix shows an empty name and line 0.
                    var frame = new System.Diagnostics.StackTrace().GetFrame(1);
                    // When callerIdentification is given, the stack walk result is ignored.
                    Console.WriteLine((callerIdentification == null ? frame.GetFileName() + ":" + frame.GetFileLineNumber() +
                                                ":" + frame.GetMethod().Name : callerIdentification) +
                                                ": " + level.ToString() + ": - " + output);
                }
                catch
                {
                    // Failed to write to console => ignore
                }
            }

            // Invoke event for User-Handler (if registered)
            if (DebugNewOutput != null)
                foreach (DebugOuputEvent handler in DebugNewOutput.GetInvocationList())
                    handler.BeginInvoke(this, level, output, null, null);
        }

        /// <summary>
        /// Only WARNING or higher reaches the console by default; the events fire for every level.
        /// </summary>
        public DebugOutputLevel MinimumConsoleWriteLevel = DebugOutputLevel.WARNING;

        /* Data to text helper method */
        public string ByteArrayToString(byte[] data, string arrayName = "", int maxDataBytesPrinted = int.MaxValue)
        {
            /* Object given  (or not) */
            if (data == null)
                return arrayName + "[]=Null";

            /* All data printable */
            if (data.Length < maxDataBytesPrinted)
                return arrayName + "[" + data.Length.ToString() + "]={" + BitConverter.ToString(data) + "}";

            /* Only print maximum allowed bytes */
            return (arrayName + "[" + data.Length.ToString() + "]={" + BitConverter.ToString(data, 0, maxDataBytesPrinted) + "...");
        }
    }
}
