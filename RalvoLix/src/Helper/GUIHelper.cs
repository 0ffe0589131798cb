using System;
using System.Windows.Forms;

namespace RalvoLix.Helper
{
    /// <summary>
    /// Small helpers for Windows Forms controls.
    /// </summary>
    public static class GUIHelper
    {
        /// <summary>
        /// Runs the action on the control's UI thread: directly when already there, otherwise
        /// through Control.Invoke, which waits until the action has run.
        /// </summary>
        public static void InvokeIfRequired(this Control control, MethodInvoker action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Calls the action for every control in the collection and, depth first, for all their
        /// child controls.
        /// </summary>
        public static void RecursivelyIterateControls(Control.ControlCollection controlCollection, Action<Control> action)
        {
            foreach (Control control in controlCollection)
            {
                action(control);
                RecursivelyIterateControls(control.Controls, action);
            }
        }
    }
}
