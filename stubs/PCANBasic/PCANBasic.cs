// Stand-in for the PEAK USB CAN adapter and its driver (the PCAN-Basic API), which no package
// registry serves and which needs the device. It holds only the members that
// Selravo.Datainterfaces.PEAKCANInterface calls, written from those calls. One adapter is
// present, on channel 0x51 (USB_BUS_1). It does not play a bike: Write prints each sent frame on
// the console, and frames to receive come from the file named by the environment variable
// PCAN_STANDIN_REPLIES. Without that variable the bus is silent.
//
// Replies file, plain text, one rule a line, all numbers hex ('#' starts a comment line):
//   <sent id> <sent data prefix> -> <reply id> <reply data>
//   e.g.  123 01 -> 456 AA BB     a sent frame with id 123 whose data starts with 01 queues 456 AA BB
//         *      -> 18FF0001 01   queued once when the channel is initialized
// Every line a sent frame matches queues its reply, in file order. A reply id of more than three
// digits goes out as an extended frame, else as a standard one. The file is read at Initialize.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Peak.Can.Basic
{
    [Flags]
    public enum TPCANStatus : uint
    {
        PCAN_ERROR_OK = 0x00000,
        PCAN_ERROR_BUSLIGHT = 0x00004,
        PCAN_ERROR_BUSHEAVY = 0x00008,
        PCAN_ERROR_BUSOFF = 0x00010,
        PCAN_ERROR_QRCVEMPTY = 0x00020,
        PCAN_ERROR_ILLHW = 0x00100,
        PCAN_ERROR_INITIALIZE = 0x00200,
        PCAN_ERROR_ILLPARAMTYPE = 0x00400,
        PCAN_ERROR_BUSPASSIVE = 0x40000,
    }

    /// <summary>Bit timing value, as the caller's BaudRate enum gives it.</summary>
    public enum TPCANBaudrate : ushort { }

    public enum TPCANMessageType : byte
    {
        PCAN_MESSAGE_STANDARD = 0x00,
        PCAN_MESSAGE_EXTENDED = 0x02,
    }

    public enum TPCANParameter : byte
    {
        PCAN_RECEIVE_EVENT = 0x03,
        PCAN_BUSOFF_AUTORESET = 0x07,
        PCAN_CHANNEL_CONDITION = 0x0D,
    }

    public struct TPCANMsg
    {
        public uint ID;
        public TPCANMessageType MSGTYPE;
        public byte LEN;
        public byte[] DATA;
    }

    public struct TPCANTimestamp { }

    public static class PCANBasic
    {
        public const int PCAN_PARAMETER_OFF = 0;
        public const int PCAN_PARAMETER_ON = 1;

        private const UInt16 ADAPTER_CHANNEL = 0x51;
        private const uint CHANNEL_AVAILABLE = 0x01;
        private const uint CHANNEL_UNAVAILABLE = 0x00;

        private static readonly object _lock = new object();
        private static bool _open;
        private static readonly Queue<TPCANMsg> _receiveQueue = new Queue<TPCANMsg>();
        private static List<KeyValuePair<TPCANMsg, TPCANMsg>> _replies = new List<KeyValuePair<TPCANMsg, TPCANMsg>>();
        private static EventWaitHandle _receiveEvent;

        /// <summary>
        /// Test hook: the bus state GetStatus reports on the open channel (bus off, for one).
        /// Initialize clears it, as a controller reset does.
        /// </summary>
        public static TPCANStatus BusStatus { get; set; }

        public static TPCANStatus Initialize(UInt16 channel, TPCANBaudrate baudrate)
        {
            lock (_lock)
            {
                if (channel != ADAPTER_CHANNEL) return TPCANStatus.PCAN_ERROR_ILLHW;
                if (_open) return TPCANStatus.PCAN_ERROR_INITIALIZE;

                _replies = LoadReplies(Environment.GetEnvironmentVariable("PCAN_STANDIN_REPLIES"));
                _receiveQueue.Clear();
                foreach (KeyValuePair<TPCANMsg, TPCANMsg> reply in _replies.Where(r => r.Key.DATA == null))
                {
                    _receiveQueue.Enqueue(reply.Value);
                }
                BusStatus = TPCANStatus.PCAN_ERROR_OK;
                _open = true;
                Console.WriteLine("PCANBasic stand-in: channel {0:X2}h open, bit timing {1:X4}h", channel, (ushort)baudrate);
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus Uninitialize(UInt16 channel)
        {
            lock (_lock)
            {
                if (!IsOpen(channel)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                _open = false;
                _receiveEvent = null;
                _receiveQueue.Clear();
                Console.WriteLine("PCANBasic stand-in: channel {0:X2}h closed", channel);
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus GetStatus(UInt16 channel)
        {
            lock (_lock)
            {
                return IsOpen(channel) ? BusStatus : TPCANStatus.PCAN_ERROR_INITIALIZE;
            }
        }

        public static TPCANStatus Write(UInt16 channel, ref TPCANMsg message)
        {
            lock (_lock)
            {
                if (!IsOpen(channel)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                byte[] data = (message.DATA ?? new byte[0]).Take(message.LEN).ToArray();
                Console.WriteLine("PCANBasic stand-in: TX ID {0:X}h {1} [{2}] {3}", message.ID, message.MSGTYPE == TPCANMessageType.PCAN_MESSAGE_EXTENDED ? "EXT" : "STD", data.Length, BitConverter.ToString(data).Replace("-", " "));

                bool queued = false;
                foreach (KeyValuePair<TPCANMsg, TPCANMsg> reply in _replies)
                {
                    if (reply.Key.DATA != null && reply.Key.ID == message.ID && reply.Key.DATA.Length <= data.Length
                        && reply.Key.DATA.SequenceEqual(data.Take(reply.Key.DATA.Length)))
                    {
                        _receiveQueue.Enqueue(reply.Value);
                        queued = true;
                    }
                }
                if (queued) _receiveEvent?.Set();
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus Read(UInt16 channel, out TPCANMsg message, out TPCANTimestamp timestamp)
        {
            lock (_lock)
            {
                // The message always carries its 8-byte data buffer, filled or not.
                message = new TPCANMsg() { DATA = new byte[8] };
                timestamp = new TPCANTimestamp();
                if (!IsOpen(channel)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                if (_receiveQueue.Count == 0) return TPCANStatus.PCAN_ERROR_QRCVEMPTY;

                TPCANMsg received = _receiveQueue.Dequeue();
                message.ID = received.ID;
                message.MSGTYPE = received.MSGTYPE;
                message.LEN = received.LEN;
                Buffer.BlockCopy(received.DATA, 0, message.DATA, 0, received.LEN);
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus GetValue(UInt16 channel, TPCANParameter parameter, out UInt32 value, UInt32 bufferLength)
        {
            value = 0;
            if (parameter != TPCANParameter.PCAN_CHANNEL_CONDITION) return TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
            value = channel == ADAPTER_CHANNEL ? CHANNEL_AVAILABLE : CHANNEL_UNAVAILABLE;
            return TPCANStatus.PCAN_ERROR_OK;
        }

        public static TPCANStatus SetValue(UInt16 channel, TPCANParameter parameter, ref UInt32 value, UInt32 bufferLength)
        {
            lock (_lock)
            {
                if (!IsOpen(channel)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                // Bus-off auto reset is accepted; the stand-in's bus only goes off through BusStatus.
                return parameter == TPCANParameter.PCAN_BUSOFF_AUTORESET ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
            }
        }

        /// <summary>Receive event: the native handle of an event that is set when frames arrive.</summary>
        public static TPCANStatus SetValue(UInt16 channel, TPCANParameter parameter, ref UInt64 value, UInt32 bufferLength)
        {
            lock (_lock)
            {
                if (!IsOpen(channel)) return TPCANStatus.PCAN_ERROR_INITIALIZE;
                if (parameter != TPCANParameter.PCAN_RECEIVE_EVENT) return TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
                _receiveEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                _receiveEvent.SafeWaitHandle = new SafeWaitHandle(new IntPtr((long)value), false);
                if (_receiveQueue.Count > 0) _receiveEvent.Set();
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus GetErrorText(TPCANStatus error, UInt16 language, StringBuilder buffer)
        {
            string text;
            switch (error)
            {
                case TPCANStatus.PCAN_ERROR_OK: text = "No error"; break;
                case TPCANStatus.PCAN_ERROR_BUSLIGHT: text = "Bus error: an error counter reached the light limit"; break;
                case TPCANStatus.PCAN_ERROR_BUSHEAVY: text = "Bus error: an error counter reached the heavy limit"; break;
                case TPCANStatus.PCAN_ERROR_BUSOFF: text = "Bus error: the controller is bus-off"; break;
                case TPCANStatus.PCAN_ERROR_BUSPASSIVE: text = "Bus error: the controller is error passive"; break;
                case TPCANStatus.PCAN_ERROR_QRCVEMPTY: text = "The receive queue is empty"; break;
                case TPCANStatus.PCAN_ERROR_ILLHW: text = "No adapter on this channel"; break;
                case TPCANStatus.PCAN_ERROR_INITIALIZE: text = "Channel not initialized, or already in use"; break;
                case TPCANStatus.PCAN_ERROR_ILLPARAMTYPE: text = "Parameter not supported"; break;
                default: text = "Status " + error.ToString(); break;
            }
            buffer.Clear().Append(text);
            return TPCANStatus.PCAN_ERROR_OK;
        }

        private static bool IsOpen(UInt16 channel)
        {
            return _open && channel == ADAPTER_CHANNEL;
        }

        /// <summary>Rules of the replies file: key = sent frame (DATA null for '*'), value = reply.</summary>
        private static List<KeyValuePair<TPCANMsg, TPCANMsg>> LoadReplies(string path)
        {
            List<KeyValuePair<TPCANMsg, TPCANMsg>> replies = new List<KeyValuePair<TPCANMsg, TPCANMsg>>();
            if (string.IsNullOrEmpty(path)) return replies;

            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] parts = line.Split(new[] { "->" }, StringSplitOptions.None);
                if (parts.Length != 2) throw new FormatException(path + " line " + (i + 1) + ": expected '<sent id> <data> -> <reply id> <data>'");
                try
                {
                    TPCANMsg sent = parts[0].Trim() == "*" ? new TPCANMsg() : ParseFrame(parts[0]);
                    replies.Add(new KeyValuePair<TPCANMsg, TPCANMsg>(sent, ParseFrame(parts[1])));
                }
                catch (Exception ex)
                {
                    throw new FormatException(path + " line " + (i + 1) + ": " + ex.Message);
                }
            }
            return replies;
        }

        private static TPCANMsg ParseFrame(string text)
        {
            string[] fields = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length == 0 || fields.Length > 9) throw new FormatException("a frame is an id and 0 to 8 data bytes");
            byte[] data = fields.Skip(1).Select(b => Convert.ToByte(b, 16)).ToArray();
            return new TPCANMsg()
            {
                ID = Convert.ToUInt32(fields[0], 16),
                MSGTYPE = fields[0].Length > 3 ? TPCANMessageType.PCAN_MESSAGE_EXTENDED : TPCANMessageType.PCAN_MESSAGE_STANDARD,
                LEN = (byte)data.Length,
                DATA = data,
            };
        }
    }
}
