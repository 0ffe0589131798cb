/*
 * Shows a data interface's traffic in a console window, with outgoing data from the sniffer
 * transmit hook and incoming data from either a byte-stream event or a message event, each written
 * as one coloured line. The constructor picks the receive event once and stores the cast reference
 * in one of two fields. The closing handler reads the same fields to detach the handlers it
 * attached. Each handler swallows its own exceptions, so a formatting or console failure does not
 * propagate to the code raising the event.
 */
using MelroVel.Interface;
using System;
using Generic = MelroVel;
using System.Drawing;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    public class DataInterfaceSnifferForm : SerialDebugConsoleForm
    {
        /// <summary>
        /// All three fields refer to the same object, and at most one of the two specialised fields
        /// is set.
        /// </summary>
        private Generic.Interface.IDataInterface _dataInterface;
        private Generic.Interface.IStreamBasedDataInterface _dataInterfaceStreamBased;
        private Generic.Interface.IMessageBasedDataInterface _dataInterfaceMessageBased;

        /// <summary>
        /// Transmitted lines are blue and received lines green, so direction is visible without
        /// reading the prefix.
        /// </summary>
        private Color _transmitDataColor = Color.DodgerBlue;
        private Color _receiveDataColor = Color.LimeGreen;

        /// <summary>
        /// The dataInterface must not be null, because GetType is called on it. An empty or
        /// whitespace title gives "TypeName - Sniffer", while "Port A" gives "Port A - TypeName -
        /// Sniffer".
        /// </summary>
        public DataInterfaceSnifferForm(Generic.Interface.IDataInterface dataInterface, string windowTitle = "") : base(null, "Console")
        {
            this._dataInterface = dataInterface;

            // Stream-based is checked first, so a type implementing both interfaces is logged only
            // through DataReceived.
            if (typeof(IStreamBasedDataInterface).IsAssignableFrom(dataInterface.GetType()))
            {
                this._dataInterfaceStreamBased = (IStreamBasedDataInterface)this._dataInterface;
            } else if(typeof(IMessageBasedDataInterface).IsAssignableFrom(this._dataInterface.GetType()))
            {
                this._dataInterfaceMessageBased = (IMessageBasedDataInterface)this._dataInterface;
            }

            // Handlers are removed on closing so the data interface holds no reference to a closed
            // form and does not call it afterwards.
            this.FormClosing += DataInterfaceSnifferForm_FormClosing;

            this.Text = (!String.IsNullOrWhiteSpace(windowTitle) ? windowTitle + " - " : "") + this._dataInterface.GetType().Name + " - Sniffer";

            this.SerialDebugConsole.DisplaySettings.DisplayTimestamp = true;
            // Assigning the settings back to themselves is what applies the timestamp change;
            // setting only the inner flag is not enough.
            this.SerialDebugConsole.DisplaySettings = this.SerialDebugConsole.DisplaySettings;

            // The transmit hook is attached for every interface, so one that is neither stream-
            // nor message-based still shows its TX lines.
            this._dataInterface.SnifferTransmitHook += _dataInterface_SnifferTransmitHook;
            if (this._dataInterfaceStreamBased != null)
            {
                this._dataInterfaceStreamBased.DataReceived += _dataInterfaceStreamBased_DataReceived;
            }
            else if(_dataInterfaceMessageBased != null)
            {
                this._dataInterfaceMessageBased.NewMessageReceived += _dataInterfaceMessageBased_NewMessageReceived;
            }
        }

        private void DataInterfaceSnifferForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._dataInterface.SnifferTransmitHook -= _dataInterface_SnifferTransmitHook;
            if (this._dataInterfaceStreamBased != null)
            {
                this._dataInterfaceStreamBased.DataReceived -= _dataInterfaceStreamBased_DataReceived;
            }
            else if (_dataInterfaceMessageBased != null)
            {
                this._dataInterfaceMessageBased.NewMessageReceived -= _dataInterfaceMessageBased_NewMessageReceived;
            }
        }

        private void _dataInterfaceStreamBased_DataReceived(IStreamBasedDataInterface sender, byte[] data)
        {
            try
            {
                // Example: bytes 01 AB become "RX: 0x01 0xAB"; an empty array yields just "RX:
                // 0x".
                this.SerialDebugConsole.AddLine("RX: 0x" + BitConverter.ToString(data).Replace("-", " 0x"), _receiveDataColor);
            }
            catch { }
        }

        private void _dataInterfaceMessageBased_NewMessageReceived(IMessageBasedDataInterface sender, IDataInterfaceMessage message)
        {
            try
            {
                this.SerialDebugConsole.AddLine("RX: " + message.ToString(), _receiveDataColor);
            }
            catch { }
        }

        private void _dataInterface_SnifferTransmitHook(IDataInterface sender, object data)
        {
            // A null data value throws in GetType, the catch swallows it, and no line is written.
            try
            {
                // An exact type match; only a plain byte array gets the hex format.
                if (data.GetType() == typeof(byte[]))
                {
                    this.SerialDebugConsole.AddLine("TX: 0x" + BitConverter.ToString((byte[])data).Replace("-", " 0x"), _transmitDataColor);
                }
                else if(typeof(IDataInterfaceMessage).IsAssignableFrom(data.GetType()))
                {
                    this.SerialDebugConsole.AddLine("TX: " + ((IDataInterfaceMessage)data).ToString(), _transmitDataColor);
                }
                else
                {
                    // Any other type still produces a TX line, without its content.
                    this.SerialDebugConsole.AddLine("TX: ERROR UNSUPPORTED DATA TYPE", _transmitDataColor);
                }
            }
            catch { }
        }
    }
}
