using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    /// <summary>
    /// Window holding one serial debug console that fills it.
    /// </summary>
    public class SerialDebugConsoleForm : Form
    {
        public Controls.SerialDebugConsole.SerialDebugConsole SerialDebugConsole { get; }

        /// <summary>
        /// The send function takes what the user types or the command buttons send; null makes a
        /// console that only displays.
        /// </summary>
        public SerialDebugConsoleForm(Action<byte[]> sendDataFunction, string windowTitle)
        {
            SerialDebugConsole = new Controls.SerialDebugConsole.SerialDebugConsole();
            SerialDebugConsole.Dock = DockStyle.Fill;
            SerialDebugConsole.SendDataFunction = sendDataFunction;

            Text = windowTitle;
            ClientSize = new Size(800, 450);
            Controls.Add(SerialDebugConsole);
        }
    }
}
