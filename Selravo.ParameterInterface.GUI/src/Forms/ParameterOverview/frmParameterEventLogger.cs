/*
 * Shows a console window that logs either one parameter's events or a transaction controller's
 * transmitted and received data, depending on which constructor built it. Each constructor
 * subscribes its handlers to its own source and hooks FormClosing. The closing handler
 * unsubscribes from whichever source field is set. Every handler writes one line to the inherited
 * SerialDebugConsole.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalvoLix.Forms;
using Selravo.ParameterInterface.TransactionController;

namespace Selravo.ParameterInterface.GUI.Forms.ParameterOverview
{
    /// <summary>
    /// Console window that logs the events of one parameter (requests, received and written bytes,
    /// values, status), or every transaction of a parameter interface. Handlers are removed on
    /// closing so the source holds no reference to a closed form.
    /// </summary>
    public class frmParameterEventLogger : SerialDebugConsoleForm
    {
        /// <summary>
        /// Set only by the parameter constructor; it stays null for a form built for a parameter
        /// interface, which the closing handler checks.
        /// </summary>
        private readonly Parameter _parameter;
        /// <summary>
        /// Set only by the interface constructor and null otherwise; the controller is read once,
        /// so this form stays tied to that controller object.
        /// </summary>
        private readonly ITransactionController _transactionController;

        public frmParameterEventLogger(Parameter parameter, ChildFormManager childFormManager = null) : base(null, "Console")
        {
            this._parameter = parameter;
            this.Text = "Parameter " + parameter.ParameterIdentifier.GetLocalEnumID() + " - Event log";
            this._parameter.debugObjectValueRequestEvent += this.Parameter_debugObjectValueRequestEvent;
            this._parameter.debugBytesToObjectEvent += this.Parameter_debugBytesToObjectEvent;
            this._parameter.debugObjectToBytesEvent += this.Parameter_debugObjectToBytesEvent;
            this._parameter.NewValueEvent += this.Parameter_NewValueEvent;
            this._parameter.NewStatusEvent += this.Parameter_NewStatusEvent;
            this.FormClosing += this.frmParameterEventLogger_FormClosing;
        }

        public frmParameterEventLogger(ParameterInterfaceController parameterInterface, ChildFormManager childFormManager) : base(null, "Console")
        {
            this._transactionController = parameterInterface.TransactionController;
            this.Text = "Parameter interface - Event log";
            this._transactionController.DebugNewDataTransmitted += this.TransactionController_DebugNewDataTransmitted;
            this._transactionController.DebugNewDataReceived += this.TransactionController_DebugNewDataReceived;
            this.FormClosing += this.frmParameterEventLogger_FormClosing;
        }

        /// <summary>
        /// Each constructor leaves the other source field null, so both checks are needed.
        /// Unsubscribing with -= removes a handler because a delegate made from the same method on
        /// the same form compares equal to the one that was added.
        /// </summary>
        private void frmParameterEventLogger_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this._parameter != null)
            {
                this._parameter.debugObjectValueRequestEvent -= this.Parameter_debugObjectValueRequestEvent;
                this._parameter.debugBytesToObjectEvent -= this.Parameter_debugBytesToObjectEvent;
                this._parameter.debugObjectToBytesEvent -= this.Parameter_debugObjectToBytesEvent;
                this._parameter.NewValueEvent -= this.Parameter_NewValueEvent;
                this._parameter.NewStatusEvent -= this.Parameter_NewStatusEvent;
            }
            if (this._transactionController != null)
            {
                this._transactionController.DebugNewDataTransmitted -= this.TransactionController_DebugNewDataTransmitted;
                this._transactionController.DebugNewDataReceived -= this.TransactionController_DebugNewDataReceived;
            }
        }

        /// <summary>
        /// The three debug handlers fit a delegate that returns object. Each one logs a line and
        /// returns null, so the form supplies no object of its own.
        /// </summary>
        private object Parameter_debugObjectValueRequestEvent(Parameter sender, byte[] newValueData, int offset)
        {
            this.SerialDebugConsole.AddLine("Read request", Color.LightBlue);
            return null;
        }

        private object Parameter_debugBytesToObjectEvent(Parameter sender, byte[] newValueData, int offset)
        {
            // BitConverter.ToString(bytes, offset) writes every byte from offset to the end as
            // hyphen-separated hex. For example, bytes 0x01, 0xAB from offset 0 give "01-AB". A
            // null array or an offset outside the array throws.
            this.SerialDebugConsole.AddLine("Received: " + BitConverter.ToString(newValueData, offset), Color.LimeGreen);
            return null;
        }

        private object Parameter_debugObjectToBytesEvent(Parameter sender, byte[] newValueData, int offset)
        {
            this.SerialDebugConsole.AddLine("Written: " + BitConverter.ToString(newValueData, offset), Color.DodgerBlue);
            return null;
        }

        private void Parameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            // The one-argument AddLine is used, so no colour is chosen here; the text comes from
            // the parameter's ToString with an empty format.
            this.SerialDebugConsole.AddLine("New value: " + sender.ToString(""));
        }

        private void Parameter_NewStatusEvent(Parameter sender, Parameter.NewStatusEventArgs e)
        {
            this.SerialDebugConsole.AddLine("New status: " + e.newStatus + " " + e.statusDescription, Color.Yellow);
        }

        private void TransactionController_DebugNewDataTransmitted(ITransactionController sender, object data)
        {
            // Concatenation calls data's ToString, and a null data gives just "TX ".
            this.SerialDebugConsole.AddLine("TX " + data, Color.DodgerBlue);
        }

        private void TransactionController_DebugNewDataReceived(ITransactionController sender, object data)
        {
            this.SerialDebugConsole.AddLine("RX " + data, Color.LimeGreen);
        }
    }
}
