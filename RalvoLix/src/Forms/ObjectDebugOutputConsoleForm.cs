/*
 * Shows debug output from ObjectDebugOutput instances in a serial debug console with its command
 * tabs and sending turned off. Objects registered through AddDebugOutputObject route their
 * DebugNewOutput events to one handler that adds a console line per event, and closing the form
 * detaches those handlers.
 */
using MelroVel.Diagnostic;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    public class ObjectDebugOutputConsoleForm : SerialDebugConsoleForm
    {
        List<ObjectDebugOutput> _debugOutputObjects = new List<ObjectDebugOutput>();

        public ObjectDebugOutputConsoleForm(string windowTitle = "Debug Console") : base(null, windowTitle)
        {
            SerialDebugConsole.ShowCommandButtonTabs = false;
            SerialDebugConsole.SendDataFunction = null;
            SerialDebugConsole.AutoLineColoring = new Dictionary<string, Color>()
            {
                { "INFO", Color.LightBlue },
                { "ERROR", Color.Red },
                { "WARNING", Color.Yellow },
            };

            FormClosing += ObjectDebugOutputConsoleForm_FormClosing;
        }

        private void ObjectDebugOutputConsoleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (ObjectDebugOutput debugObject in _debugOutputObjects)
            {
                try
                {
                    // An exception on one object is swallowed so the remaining objects are still
                    // detached.
                    debugObject.DebugNewOutput -= DebugObject_DebugNewOutput;
                }
                catch { }
            }
        }

        public void AddDebugOutputObject(ObjectDebugOutput debugObject)
        {
            debugObject.DebugNewOutput += DebugObject_DebugNewOutput;
            // Adding the same object twice subscribes twice, so each output is shown twice.
            _debugOutputObjects.Add(debugObject);
        }

        private void DebugObject_DebugNewOutput(object sender, DebugOutputLevel level, string output)
        {
            // The count is read per event: with one source a line reads "level: text", and once a
            // second is added every line gets a "TypeName - " prefix.
            if (_debugOutputObjects.Count > 1)
            {
                SerialDebugConsole.AddLine(sender.GetType().Name + " - " + level.ToString() + ": " + output);
            }
            else
            {
                SerialDebugConsole.AddLine(level.ToString() + ": " + output);
            }          
        }       
    }
}
