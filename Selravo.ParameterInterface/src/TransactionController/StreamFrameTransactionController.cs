/*
 * Sends and receives transactions as frames over a byte stream through a StreamFrameParser.
 * Outgoing frames are written through the stream interface's WriteData. Incoming bytes must be fed
 * in one at a time through HandleReceivedByte. The parser raises NewFrameComplete for each
 * complete frame, and a subclass then turns that frame into an identifier. Dispose drops the
 * parser; after that, received bytes are ignored and transmits fail.
 */
using MelroVel.Diagnostic;
using MelroVel.Interface;
using Generic = MelroVel;
using Selravo.ParameterInterface.TransactionController.Component;
using System;
using System.Reflection;

namespace Selravo.ParameterInterface.TransactionController
{
    public abstract class StreamFrameTransactionController : UniversalTransactionController
    {
        private StreamFrameParser _streamFrameParser;
        

        public StreamFrameTransactionController(TransactionControllerSettings config, StreamFrameParser.FramingConfig framingConfig, Generic.Interface.IStreamBasedDataInterface streamDataInterface) : base(config, streamDataInterface)
        {
            // The parser owns framing and writes its encoded output straight to the stream
            // interface.
            _streamFrameParser = new StreamFrameParser(framingConfig, new Action<byte[]>(streamDataInterface.WriteData));

            _streamFrameParser.NewFrameComplete += _streamFrameParser_NewFrameComplete;

            _streamFrameParser.DebugNewOutput += _streamFrameParser_DebugNewOutput;
        }

        public override void Dispose()
        {
            try
            {
                if (_streamFrameParser != null)
                {
                    _streamFrameParser.NewFrameComplete -= _streamFrameParser_NewFrameComplete;

                    _streamFrameParser.DebugNewOutput -= _streamFrameParser_DebugNewOutput;

                    // Setting the field to null makes HandleReceivedByte return false from then on
                    // and makes TransmitTransaction fail inside its try block.
                    _streamFrameParser = null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            // Outside the try block, so the base queue is disposed even if unsubscribing throws.
            base.Dispose();
        }

        /// <summary>
        /// Received frames become non-write transactions whose data is the frame payload;
        /// exceptions from identifier generation or from subscribers are swallowed, so a bad frame
        /// is dropped silently.
        /// </summary>
        private void _streamFrameParser_NewFrameComplete(StreamFrameParser sender, StreamFrameParser.Frame frame)
        {
            try
            {
                var id = GenerateParameterIdentifierFromReceivedFrame(sender, frame);
                NewTransactionReceived(new ParameterTransaction(id, frame.payload));

            }
            catch
            {

            }
            
        }

        /// <summary>
        /// Subclasses map a frame's fields to an identifier that the parameter layer can match.
        /// </summary>
        protected abstract IParameterIdentifier GenerateParameterIdentifierFromReceivedFrame(StreamFrameParser sender, StreamFrameParser.Frame frame);

        /// <summary>
        /// Any exception in building or sending the frame is logged and reported as false, so the
        /// base skips the transmit timestamp.
        /// </summary>
        protected override bool TransmitTransaction(ParameterTransaction transaction)
        {
            try
            {
                _streamFrameParser.SendFrame(GenerateRequestFrame(transaction));
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns the parser's result for this byte, or false if the parser is gone or threw.
        /// </summary>
        public bool HandleReceivedByte(byte data)
        {
            bool frameContainsData = false;
            if (_streamFrameParser != null)
            {
                try
                {
                    frameContainsData = _streamFrameParser.HandleReceivedData(data);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                }
            }
            return frameContainsData;
        }

        private StreamFrameParser.Frame GenerateRequestFrame(ParameterTransaction transaction)
        {
            var frame = new StreamFrameParser.Frame(_streamFrameParser.FramingSettings);

            // Unboxing needs the identifier to return a boxed UInt16 exactly; any other type
            // throws, and TransmitTransaction catches that.
            frame.parameterID = (UInt16)transaction.ParameterIdentifier.GetTransactionParameterID();

            if (_streamFrameParser.FramingSettings.MessageTypeSize > 0)
            {
                // Outgoing frames always carry message type 1 when the framing has a message-type
                // field.
                frame.messageType = 1;
            }

            if (_streamFrameParser.FramingSettings.AddressingSize > 0)
            {
                var transactionDestinationID = transaction.ParameterIdentifier.GetTransactionDestinationID();
                if (transactionDestinationID != null)
                {
                    // Reflection picks the BitConverter.GetBytes overload for the ID's runtime
                    // type, so for example a ushort 0x0102 gives {0x02, 0x01} on a little-endian
                    // machine. A type with no such overload makes GetMethod return null and
                    // throws.
                    var destBytes = (byte[])(typeof(BitConverter).GetMethod("GetBytes", new Type[] { transactionDestinationID.GetType() })).Invoke(null, new object[] { transactionDestinationID });
                    frame.destinationData = new byte[_streamFrameParser.FramingSettings.AddressingSize];
                    // Copies the first AddressingSize bytes; with size 1 the example above becomes
                    // {0x02}. An ID shorter than AddressingSize makes BlockCopy throw.
                    Buffer.BlockCopy(destBytes, 0, frame.destinationData, 0, frame.destinationData.Length);
                }

                var transactionSourceID = transaction.ParameterIdentifier.GetTransactionSourceID();
                if (transactionSourceID != null)
                {
                    var sourceBytes = (byte[])(typeof(BitConverter).GetMethod("GetBytes", new Type[] { transactionSourceID.GetType() })).Invoke(null, new object[] { transactionSourceID });
                    frame.sourceData = new byte[_streamFrameParser.FramingSettings.AddressingSize];
                    Buffer.BlockCopy(sourceBytes, 0, frame.sourceData, 0, frame.sourceData.Length);
                }
            }

            // Without data, for example a plain read, the payload fields keep the Frame
            // constructor's defaults.
            if (transaction.ParameterData != null)
            {
                frame.payload = transaction.ParameterData;
                frame.payloadLength = (UInt16)transaction.ParameterData.Length;
            }

            return frame;
        }

        /// <summary>
        /// Passes parser diagnostics on through this controller's debug output, tagged with their
        /// origin.
        /// </summary>
        private void _streamFrameParser_DebugNewOutput(object sender, Generic.Diagnostic.DebugOutputLevel level, string output)
        {
            OnDebugNewOutput(level, "StreamFrameParser: " + output, null);
        }
    }
}
