/*
 * Turns a byte stream into frames one byte at a time, and builds outgoing frames in the same
 * layout. HandleReceivedData drives a per-field state machine kept in a FrameReceiveBuffer through
 * these fields: start marker, optional destination and source addresses, optional message type,
 * 16-bit parameter ID and length, payload, 16-bit CRC, end marker. A frame whose end marker
 * matches and whose CRC checks out goes to the NewFrameComplete subscribers, and the buffer is
 * then replaced for the next frame. A gap between bytes longer than IdleReceiveTimeout, an
 * oversized length, a bad CRC or a wrong end marker drops the partial frame. Frame.ToByteArray
 * produces the wire form that SendFrame passes to the supplied send function, and FramingConfig
 * fixes the optional field sizes and the markers.
 */
using MelroVel.Component;
using MelroVel.Diagnostic;
using System;
using System.ComponentModel;
using System.Text;

namespace Selravo.ParameterInterface.TransactionController.Component
{
    /// <summary>
    /// Frame structure
    ///  Field                               | Size      | Description
    /// --------------------------------------------------------------
    /// Start of Frame Marker                | 1 byte    | 0x02
    /// [Optional] Destination Address Field | n bytes   | Destination address
    /// [Optional] Source Address Field      | n bytes   | Source address
    /// [Optional] Message Type Field        | 1 byte    | Message Type
    /// Parameter ID                         | 2 byte    | Which parameter to operate
    /// Length                               | 2 bytes   | Data domain length
    /// Data Field                           | 0-n bytes | Data domain
    /// CRC16 Field                          | 2 bytes   | Crc
    /// Completing Frame Marker              | 1 byte    | 0x03
    /// </summary>
    public class StreamFrameParser : ObjectDebugOutput
    {
        /// <summary>
        /// Holds the partly received frame, its parser state and the position within the current
        /// field; after construction it is only touched under lock(this).
        /// </summary>
        private FrameReceiveBuffer _activeFrameReceiveBuffer;
        private FramingConfig _framingSettings;

        /// <summary>
        /// Optional; without it the parser can still receive, but SendFrame throws.
        /// </summary>
        private readonly System.Action<byte[]> _sendDataFunction;

        private readonly int BITS_PER_BYTE = 8;

        public event FrameComplete NewFrameComplete;

        public StreamFrameParser.FramingConfig FramingSettings { get => _framingSettings; }

        public StreamFrameParser(
            FramingConfig framingConfig,
            Action<byte[]> sendDataFunction = null)
        {
            this._framingSettings = framingConfig;

            _activeFrameReceiveBuffer = new FrameReceiveBuffer();
            ResetReceiveBuffer(_activeFrameReceiveBuffer);

            _sendDataFunction = sendDataFunction;
        }

        /// <summary>
        /// Feeds one received byte into the parser. Returns isAnyData, which the state cases set
        /// when they take the byte into a frame and clear when they reject an oversized length or a
        /// wrong end marker; bytes skipped while waiting for the start marker return false.
        /// </summary>
        public bool HandleReceivedData(byte dataByte)
        {
            bool isAnyData = false;
            // Any exception raised while parsing is caught by the empty catch below, and the
            // method returns the flag as set so far.
            try
            {
                lock (this)
                {
                    // A frame left in READY_TO_PROCESS is discarded, so this byte starts a fresh
                    // search for the start marker.
                    if (_activeFrameReceiveBuffer.stateMachine.getState() == FrameParserStates.STREAMFRAMEPARSER_STATE_READY_TO_PROCESS)
                    {
                        ResetReceiveBuffer(_activeFrameReceiveBuffer);
                    }

                    /** Handle receive timeout **/
                    if (_activeFrameReceiveBuffer.stateMachine.getState() > FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_START_OF_FRAME)
                    {
                        // Only states after WAIT_START_OF_FRAME, that is a frame in progress, are
                        // timed, which relies on the enum order. With the default 30000 ms, a
                        // pause over 30 s drops the partial frame, and the current byte is then
                        // parsed from WAIT_START_OF_FRAME, where it only counts if it is a start
                        // marker.
                        if ((DateTime.Now - _activeFrameReceiveBuffer.lastByteReceivedTime).TotalMilliseconds > this._framingSettings.IdleReceiveTimeout)
                        {
                            OnDebugNewOutput(DebugOutputLevel.DEBUGLEVEL_RECEIVE_FRAME_PARSE_ERROR,
                                "Between-byte timeout (larger than configured maximum: " + this._framingSettings.IdleReceiveTimeout + "). " +
                                "Frame dropped: " + _activeFrameReceiveBuffer.frameBuffer.ToString());

                            ResetReceiveBuffer(_activeFrameReceiveBuffer);
                        }
                    }

                    // Updated for every byte, including bytes ignored while searching for a start
                    // marker.
                    _activeFrameReceiveBuffer.lastByteReceivedTime = DateTime.Now;

                    /** Reset the offset if the state machine is in the first state **/
                    if (_activeFrameReceiveBuffer.stateMachine.getStateInvocationCount() == 0)
                    {
                        // The multi-byte field cases allocate or clear their field when the offset
                        // is 0 and advance it per byte. This clearing is what restarts the offset
                        // at 0 after setState moves to the next field.
                        _activeFrameReceiveBuffer.frameReceiveOffset = 0;
                    }

                    switch (_activeFrameReceiveBuffer.stateMachine.InvokeCall())
                    {
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_START_OF_FRAME:
                            // Other bytes are ignored, so noise between frames is skipped. The
                            // next state skips disabled fields: with AddressingSize and
                            // MessageTypeSize both 0 the parser goes straight to the parameter ID.
                            if (dataByte == _framingSettings.StartOfFrameCharacter)
                            {
                                isAnyData = true;

                                if (_framingSettings.AddressingSize > 0)
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_DESTINATION_DATA);
                                }
                                else if (_framingSettings.MessageTypeSize > 0)
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_MESSAGETYPE);
                                }
                                else
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PARAMETER_ID);
                                }
                            }
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_DESTINATION_DATA:
                            if (_activeFrameReceiveBuffer.frameReceiveOffset == 0)
                            {
                                // Sized by AddressingSize; the source address uses the same size.
                                _activeFrameReceiveBuffer.frameBuffer.destinationData = new byte[_framingSettings.AddressingSize];
                            }

                            _activeFrameReceiveBuffer.frameBuffer.destinationData[_activeFrameReceiveBuffer.frameReceiveOffset] = dataByte;
                            _activeFrameReceiveBuffer.frameReceiveOffset++;

                            if (_activeFrameReceiveBuffer.frameReceiveOffset >= _framingSettings.AddressingSize)
                            {
                                _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_SOURCE_DATA);
                            }
                            isAnyData = true;
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_SOURCE_DATA:
                            if (_activeFrameReceiveBuffer.frameReceiveOffset == 0)
                            {
                                _activeFrameReceiveBuffer.frameBuffer.sourceData = new byte[_framingSettings.AddressingSize];
                            }

                            _activeFrameReceiveBuffer.frameBuffer.sourceData[_activeFrameReceiveBuffer.frameReceiveOffset] = dataByte;
                            _activeFrameReceiveBuffer.frameReceiveOffset++;

                            if (_activeFrameReceiveBuffer.frameReceiveOffset >= _framingSettings.AddressingSize)
                            {
                                if (_framingSettings.MessageTypeSize > 0)
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_MESSAGETYPE);
                                }
                                else
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PARAMETER_ID);
                                }
                            }

                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_MESSAGETYPE:
                            // The message type is taken as a single byte and the parser moves on
                            // at once.
                            _activeFrameReceiveBuffer.frameBuffer.messageType = dataByte;
                            _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PARAMETER_ID);
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PARAMETER_ID:
                            if (_activeFrameReceiveBuffer.frameReceiveOffset == 0)
                            {
                                /* Reset */
                                _activeFrameReceiveBuffer.frameBuffer.parameterID = 0;
                            }
                            // Least significant byte first: bytes 0x34 then 0x12 are shifted by 0
                            // and 8 bits and give 0x1234.
                            _activeFrameReceiveBuffer.frameBuffer.parameterID |= (ushort)(dataByte << (_activeFrameReceiveBuffer.frameReceiveOffset * BITS_PER_BYTE));
                            _activeFrameReceiveBuffer.frameReceiveOffset++;

                            isAnyData = true;

                            if (_activeFrameReceiveBuffer.frameReceiveOffset >= Frame.PARAMETER_ID_SIZE)
                            {
                                _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PAYLOAD_LENGTH);
                            }
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PAYLOAD_LENGTH:
                            if (_activeFrameReceiveBuffer.frameReceiveOffset == 0)
                            {
                                /* Reset */
                                _activeFrameReceiveBuffer.frameBuffer.payloadLength = 0;
                            }
                            // Assembled least significant byte first, like the parameter ID.
                            _activeFrameReceiveBuffer.frameBuffer.payloadLength |= (ushort)(dataByte << (_activeFrameReceiveBuffer.frameReceiveOffset * BITS_PER_BYTE));
                            _activeFrameReceiveBuffer.frameReceiveOffset++;

                            isAnyData = true;

                            if (_activeFrameReceiveBuffer.frameReceiveOffset >= Frame.PAYLOAD_LENGTH_SIZE)
                            {
                                // Lengths above MaximumPayloadSize (96 by default) drop the frame
                                // before any payload array is allocated. A length of 0 has no
                                // payload bytes, so the parser moves straight to the CRC.
                                if (_activeFrameReceiveBuffer.frameBuffer.payloadLength > this._framingSettings.MaximumPayloadSize)
                                {
                                    OnDebugNewOutput(DebugOutputLevel.DEBUGLEVEL_RECEIVE_FRAME_PARSE_ERROR,
                                        "Invalid frame length (larger than configured maximum: " + this._framingSettings.MaximumPayloadSize + "). " +
                                        "Frame dropped: " + _activeFrameReceiveBuffer.frameBuffer.ToString());

                                    ResetReceiveBuffer(_activeFrameReceiveBuffer);
                                    isAnyData = false;
                                }
                                else if (_activeFrameReceiveBuffer.frameBuffer.payloadLength == 0)
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_CRC);
                                }
                                else
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PAYLOAD);
                                }
                            }
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_PAYLOAD:
                            if (_activeFrameReceiveBuffer.frameReceiveOffset == 0)
                            {
                                // Allocated once per frame at the received length, which the check
                                // above has bounded.
                                _activeFrameReceiveBuffer.frameBuffer.payload = new byte[_activeFrameReceiveBuffer.frameBuffer.payloadLength];
                            }
                            _activeFrameReceiveBuffer.frameBuffer.payload[_activeFrameReceiveBuffer.frameReceiveOffset] = dataByte;
                            _activeFrameReceiveBuffer.frameReceiveOffset++;

                            if (_activeFrameReceiveBuffer.frameReceiveOffset >= _activeFrameReceiveBuffer.frameBuffer.payloadLength)
                            {
                                _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_CRC);
                            }
                            isAnyData = true;
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_CRC:
                            if (_activeFrameReceiveBuffer.frameReceiveOffset == 0)
                            {
                                /* Reset */
                                _activeFrameReceiveBuffer.frameBuffer.crc = 0;
                            }

                            // Received least significant byte first; IsCRCValid later compares it
                            // with a value recomputed from the other fields.
                            _activeFrameReceiveBuffer.frameBuffer.crc |= (ushort)(dataByte << (_activeFrameReceiveBuffer.frameReceiveOffset * BITS_PER_BYTE));
                            _activeFrameReceiveBuffer.frameReceiveOffset++;

                            isAnyData = true;

                            if (_activeFrameReceiveBuffer.frameReceiveOffset >= Frame.CRC_SIZE)
                            {
                                _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_END_OF_FRAME);
                            }
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_END_OF_FRAME:
                            // The end marker only confirms the frame boundary; the CRC check
                            // decides whether the frame is delivered.
                            if (dataByte == _framingSettings.EndOfFrameCharacter)
                            {
                                /** Everything is received **/
                                isAnyData = true;

                                /** Now let's verify the complete frame CRC **/
                                if (_activeFrameReceiveBuffer.frameBuffer.IsCRCValid())
                                {
                                    _activeFrameReceiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_READY_TO_PROCESS);
                                    // Subscribers receive this Frame object itself. The reset
                                    // below assigns a new Frame to the buffer, so the parser does
                                    // not write into the delivered one afterwards.
                                    OnNewFrameComplete(_activeFrameReceiveBuffer.frameBuffer);
                                }
                                else
                                {
                                    OnDebugNewOutput(DebugOutputLevel.DEBUGLEVEL_RECEIVE_FRAME_PARSE_ERROR, "Invalid frame CRC. Frame dropped: " + _activeFrameReceiveBuffer.frameBuffer.ToString());
                                }

                                // Runs for both a valid and an invalid CRC, so the next byte
                                // starts a new frame either way.
                                ResetReceiveBuffer(_activeFrameReceiveBuffer);
                            }
                            else
                            {
                                /** Not valid End of frame character. Discard everything **/
                                isAnyData = false;
                                // The frame received so far is dropped without a debug message.
                                ResetReceiveBuffer(_activeFrameReceiveBuffer);
                            }
                            break;
                        case FrameParserStates.STREAMFRAMEPARSER_STATE_READY_TO_PROCESS:
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                
            }

            return isAnyData;
        }

        /// <summary>
        /// Replaces the Frame and state machine instead of clearing them, so a Frame already handed
        /// to subscribers keeps its contents. C# locks are re-entrant, which lets
        /// HandleReceivedData call this while it holds the lock.
        /// </summary>
        private void ResetReceiveBuffer(FrameReceiveBuffer receiveBuffer)
        {
            lock(this)
            {
                receiveBuffer.frameBuffer = new Frame(this._framingSettings);
                receiveBuffer.stateMachine = new StateMachine<FrameParserStates>(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_START_OF_FRAME, FrameParserStates.STREAMFRAMEPARSER_STATE_READY_TO_PROCESS);
                receiveBuffer.stateMachine.setState(FrameParserStates.STREAMFRAMEPARSER_STATE_WAIT_START_OF_FRAME);

                receiveBuffer.frameReceiveOffset = 0;
            }
        }

        /// <summary>
        /// Serialises the frame with a CRC recomputed from its current fields rather than taken
        /// from the crc field. Throws when no send function was given to the constructor.
        /// </summary>
        public void SendFrame(Frame dataFrame)
        {
            if(this._sendDataFunction == null)
            {
                OnDebugNewOutput(DebugOutputLevel.DEBUGLEVEL_RECEIVE_FRAME_PARSE_ERROR, "Frame not send: No send data function defined");
                throw new Exception("No send data function defined");
            }

            this._sendDataFunction(dataFrame.ToByteArray());
        }

        /// <summary>
        /// Each subscriber is started separately with BeginInvoke, so HandleReceivedData returns
        /// without waiting for the handlers.
        /// </summary>
        protected void OnNewFrameComplete(Frame frame)
        {
            lock (this)
            {
                if (NewFrameComplete != null)
                {
                    foreach (FrameComplete invoker in NewFrameComplete.GetInvocationList())
                    {
                        /** Run all events Asynchronously **/
                        invoker.BeginInvoke(this, frame, null, null);
                    }
                }
            }
        }

        #region Structs

        /// <summary>
        /// Sets the optional field sizes, markers and timeouts; the attributes give the
        /// descriptions, categories and defaults shown by property-grid style editors. The parser
        /// passes its own config to every Frame it creates, so CRC checks use the same field sizes
        /// as parsing.
        /// </summary>
        public class FramingConfig
        {
            /// <summary>
            /// Applies to both the destination and the source field; 0 omits both.
            /// </summary>
            [Description("Size of address field (bytes) (Disable = 0)"),
            Category("Data")]
            public int AddressingSize { get; set; }

            [Description("Size of message type field (bytes)(Disable = 0)"),
            Category("Data")]
            public int MessageTypeSize { get; set; }

            [Description("Size of payload field (bytes)(Default = 96)"),
            Category("Data"),
            DefaultValue(96)]
            public int MaximumPayloadSize { get; set; } = 96;

            [Description("Start of frame character"),
            Category("Data"),
            DefaultValue(0x02)]
            public byte StartOfFrameCharacter { get; set; } = 0x02;

            [Description("End of frame character"),
            Category("Data"),
            DefaultValue(0x03)]
            public byte EndOfFrameCharacter { get; set; } = 0x03;

            /// <summary>
            /// Compared in HandleReceivedData with the gap since the previous byte of a frame in
            /// progress.
            /// </summary>
            [Description("Time between bytes to call timeout in frame (Milliseconds)"),
            Category("Timeout")]
            public int IdleReceiveTimeout { get; set; } = 30000;

            [Description("Time of no frame receival to call bus idle (Milliseconds)"),
            Category("Timeout")]
            public int IdleTransmitTimeout { get; set; } = 15;
        }

        /// <summary>
        /// One frame's fields. The static sizes are the fixed field widths in bytes, and the config
        /// supplies the widths of the optional fields.
        /// </summary>
        public class Frame
        {
            public static readonly int START_OF_FRAME_SIZE = 1;
            public byte[] destinationData;
            public byte[] sourceData;
            /// <summary>
            /// Nullable so that ToString can leave it out when it was never set.
            /// </summary>
            public byte? messageType;
            public static readonly int PARAMETER_ID_SIZE = sizeof(UInt16);
            public UInt16 parameterID;
            public static readonly int PAYLOAD_LENGTH_SIZE = sizeof(UInt16);
            public UInt16 payloadLength;
            public byte[] payload;
            public static readonly int CRC_SIZE = sizeof(UInt16);
            public UInt16 crc;
            public static readonly int END_OF_FRAME_SIZE = 1;

            private FramingConfig _framingSettings;

            public Frame(FramingConfig framingConfig)
            {
                this._framingSettings = framingConfig;
            }

            public void UpdateCRCField()
            {
                crc = CalculateFrameCRC();
            }

            /// <summary>
            /// Recomputes the CRC from the fields as received and compares it with the received
            /// crc.
            /// </summary>
            public bool IsCRCValid()
            {
                if (CalculateFrameCRC() == crc)
                {
                    return true;
                }
                return false;
            }

            public UInt16 CalculateFrameCRC()
            {
                byte[] frameByteData = PreCRCToByteArray();
                return CalculateFrameCRCWithData(frameByteData);
            }

            /// <summary>
            /// Runs over the buffer from PreCRCToByteArray, passing its length less
            /// START_OF_FRAME_SIZE and START_OF_FRAME_SIZE itself as the last two arguments. The
            /// CRC and end marker are not part of that buffer.
            /// </summary>
            private UInt16 CalculateFrameCRCWithData(byte[] frameByteData)
            {
                return MelroVel.Component.DataIntegrity.Calculate16BitCRC(0xFFFF, 0x1021, frameByteData, (uint)(frameByteData.Length - START_OF_FRAME_SIZE), (uint)START_OF_FRAME_SIZE);
            }

            private byte[] PreCRCToByteArray()
            {
                // Example: AddressingSize 1, MessageTypeSize 1 and payloadLength 3 give 1 + 2 + 1
                // + 2 + 2 + 3 = 11 bytes.
                byte[] frameByteData = new byte[
                    START_OF_FRAME_SIZE +
                    this._framingSettings.AddressingSize * 2 +
                    this._framingSettings.MessageTypeSize +
                    PARAMETER_ID_SIZE +
                    PAYLOAD_LENGTH_SIZE +
                    payloadLength];

                int offset = 0;

                frameByteData[offset] = this._framingSettings.StartOfFrameCharacter;
                offset += START_OF_FRAME_SIZE;

                // When addressing is enabled, both address arrays must hold at least
                // AddressingSize bytes, or BlockCopy throws.
                if (_framingSettings.AddressingSize > 0)
                {
                    Buffer.BlockCopy(destinationData, 0, frameByteData, offset, this._framingSettings.AddressingSize);
                    offset += _framingSettings.AddressingSize;

                    Buffer.BlockCopy(sourceData, 0, frameByteData, offset, this._framingSettings.AddressingSize);
                    offset += _framingSettings.AddressingSize;
                }

                if (_framingSettings.MessageTypeSize > 0)
                {
                    frameByteData[offset] = (byte)messageType;
                    offset += _framingSettings.MessageTypeSize;
                }

                // BitConverter writes in the machine's byte order, and the parser reads these
                // fields least significant byte first, so the two agree on little-endian machines.
                Buffer.BlockCopy(BitConverter.GetBytes(parameterID), 0, frameByteData, offset, PARAMETER_ID_SIZE);
                offset += PARAMETER_ID_SIZE;
                Buffer.BlockCopy(BitConverter.GetBytes(payloadLength), 0, frameByteData, offset, PAYLOAD_LENGTH_SIZE);
                offset += PAYLOAD_LENGTH_SIZE;

                // Without a payload array the payload bytes stay zero, while payloadLength still
                // counts them in the buffer size.
                if (payload != null && payloadLength > 0)
                {
                    Buffer.BlockCopy(payload, 0, frameByteData, offset, payloadLength);
                    offset += payloadLength;
                }

                return frameByteData;
            }

            /// <summary>
            /// Appends the CRC and end marker to the pre-CRC bytes, so the 11-byte example above
            /// becomes 14 bytes. The CRC is computed here, so the crc field need not be updated
            /// first.
            /// </summary>
            public byte[] ToByteArray()
            {
                byte[] frameByteData = PreCRCToByteArray();

                /* Create final data frame */
                byte[] finalFrameByteData =
                    new byte[frameByteData.Length + CRC_SIZE + END_OF_FRAME_SIZE];
                int offset = 0;
                Buffer.BlockCopy(frameByteData, 0, finalFrameByteData, offset, frameByteData.Length);
                offset += frameByteData.Length;
                Buffer.BlockCopy(BitConverter.GetBytes(CalculateFrameCRCWithData(frameByteData)), 0, finalFrameByteData, offset, CRC_SIZE);
                offset += CRC_SIZE;
                finalFrameByteData[offset] = this._framingSettings.EndOfFrameCharacter;
                offset += END_OF_FRAME_SIZE;

                return finalFrameByteData;
            }

            /// <summary>
            /// Used in the debug messages for dropped frames; address and payload bytes are shown
            /// as hex.
            /// </summary>
            public override string ToString()
            {
                string hexString = "Frame:";
                if (destinationData != null)
                {
                    hexString += " DestinationData: " + BitConverter.ToString(destinationData);
                }
                if (sourceData != null)
                {
                    hexString += " SourceData: " + BitConverter.ToString(sourceData);
                }
                if (messageType != null)
                {
                    hexString += " MessageType: " + messageType;
                }

                hexString += " ParameterID: " + parameterID;
                hexString += " PayloadLength: " + payloadLength;

                if (payload != null)
                {
                    hexString += " Payload: " + BitConverter.ToString(payload);
                }
                hexString += " CRC: 0x" + crc.ToString("X4");

                return hexString;
            }
        }

        /// <summary>
        /// Parser state for the frame in progress; frameReceiveOffset is the byte position within
        /// the current field.
        /// </summary>
        internal class FrameReceiveBuffer
        {
            internal Frame frameBuffer;
            internal StateMachine<FrameParserStates> stateMachine;
            internal DateTime lastByteReceivedTime;
            internal int frameReceiveOffset;
        }

        #endregion

        #region Enums

        /// <summary>
        /// Declaration order matters: the timeout check in HandleReceivedData treats every state
        /// after WAIT_START_OF_FRAME as a frame in progress.
        /// </summary>
        internal enum FrameParserStates
        {
            STREAMFRAMEPARSER_STATE_WAIT_START_OF_FRAME,
            STREAMFRAMEPARSER_STATE_WAIT_DESTINATION_DATA,
            STREAMFRAMEPARSER_STATE_WAIT_SOURCE_DATA,
            STREAMFRAMEPARSER_STATE_WAIT_MESSAGETYPE,
            STREAMFRAMEPARSER_STATE_WAIT_PARAMETER_ID,
            STREAMFRAMEPARSER_STATE_WAIT_PAYLOAD_LENGTH,
            STREAMFRAMEPARSER_STATE_WAIT_PAYLOAD,
            STREAMFRAMEPARSER_STATE_WAIT_CRC,
            STREAMFRAMEPARSER_STATE_WAIT_END_OF_FRAME,
            STREAMFRAMEPARSER_STATE_READY_TO_PROCESS,
            STREAMFRAMEPARSER_STATE_COUNT // Always last element
        };

        #endregion

        #region Events
        /// <summary>
        /// Signature for NewFrameComplete handlers, which receive the parser and the completed
        /// frame.
        /// </summary>
        public delegate void FrameComplete(StreamFrameParser sender, Frame frame);

        #endregion
    }
}
