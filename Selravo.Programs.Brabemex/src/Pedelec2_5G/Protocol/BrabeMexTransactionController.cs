/*
 * Carries parameter transactions between the program and the bike over either a CAN bus or a BLE
 * link, choosing the path once from the data interface's message type. Outgoing transactions reach
 * TransmitTransaction, which builds CAN frames, splitting data that does not fit one frame, or a
 * single BLE message prefixed with the destination identifier. Incoming BLE messages are unwrapped
 * into CAN frames, so both links share CAN_HandleReceivedData. There, frames 0x141, 0x161 and
 * 0x162 are parsed and joined by the multi-message manager into complete transactions, and other
 * frames go to NewCANFrameReceived subscribers. The multi-message manager is the state carried
 * from one received frame to the next.
 */
using System;
using System.Reflection;
using MelroVel.Diagnostic;
using Selravo.ParameterInterface.TransactionController.Component;
using Selravo.ParameterInterface;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;
using Selravo.ParameterInterface.TransactionController;
using MelroVel.Interface;
using MelroVel.Tools;
using MelroVel.DataInterface.Message;



namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol
{
    /// <summary>
    /// Routes parameter transactions over CAN or BLE, splitting long CAN payloads and joining
    /// multi-frame responses.
    /// </summary>
    public class BrabeMexTransactionController : UniversalTransactionController, IBrabeMexTransactionController
    {
        /// <summary>
        /// Raised for received frames that are not parameter responses; MCBootloader subscribes to
        /// it during an upload and unsubscribes in EndBootload.
        /// </summary>
        public event NewCANFrame NewCANFrameReceived;

        public delegate void NewCANFrame(CANMessage message);

        /// <summary>
        /// Holds partially received multi-frame parameter responses between calls of
        /// CAN_HandleReceivedData; it lives as long as the controller.
        /// </summary>
        MultiMessageManager multiMessageBufferManager = null;
        /// <summary>
        /// Hides the base class field of the same name; the constructor assigns it so that sends
        /// and the receive subscription here use the same interface that was passed to the base
        /// constructor.
        /// </summary>
        private new IMessageBasedDataInterface _dataInterface;
        /// <summary>
        /// Length of the CAN identifier prefix on each BLE message, in both directions.
        /// </summary>
        private int BLE_CANFRAME_ID_SIZE = 2;
        private int BLE_PARAMETER_ID_SIZE = 2;

        /// <summary>
        /// Set once in the constructor and read on every transmit.
        /// </summary>
        private Selravo.Programs.Brabemex.Connection.BikeConnection.ConnectionType _typeOfConnection;

        /// <summary>
        /// Connection type is fixed at construction by the message type of the data interface.
        /// </summary>
        public BrabeMexTransactionController(IMessageBasedDataInterface dataInterface)
            : base(new UniversalTransactionController.TransactionControllerSettings{ TransmitQueueSendOnReceival = true, TransmitQueueSendTimeout = 1, TransmitQueueSize = 50 }, dataInterface)
        {
            _dataInterface = dataInterface;
            // Any message type other than CANMessage, not only a BLE one, selects the BLE path.
            if (dataInterface.GetMessageType() == typeof(CANMessage))
            {
                _typeOfConnection = Connection.BikeConnection.ConnectionType.CONNECTION_CAN_BUS;
            }
            else
            {
                _typeOfConnection = Connection.BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE;
            }
            //Event handlers
            _dataInterface.NewMessageReceived += _dataInterface_NewMessageReceived;   // CAN msg handler

            // Partial multi-frame messages are held by the manager with a 10-second validation
            // timeout.
            TimeSpan validationTimeout = new TimeSpan(0, 0, 10);
            multiMessageBufferManager = new MultiMessageManager(validationTimeout);
        }

        public IMessageBasedDataInterface DataInterface
        {
            get { return _dataInterface; }
        }

        /// <summary>
        /// The two type checks run independently, so a message matching neither is ignored. Any
        /// exception is written to the console and swallowed, so it does not propagate back into
        /// the interface that raised the event.
        /// </summary>
        private void _dataInterface_NewMessageReceived(IMessageBasedDataInterface sender, IDataInterfaceMessage message)
        {
            try
            {
                if (typeof(CANMessage).IsAssignableFrom(message.GetType()))
                {
                    var canMessage = (CANMessage)message;
                    CAN_HandleReceivedData(canMessage);
                }
                if (typeof(UniversalDataMessage).IsAssignableFrom(message.GetType()))
                {
                    var bleMessage = (UniversalDataMessage)message;
                    BLE_HandleReceivedData(bleMessage);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("" + GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Returns false for any failure, including an identifier that is not an
        /// IBFIParameterIdentifier, since the cast in either send method throws inside the try.
        /// True means the frames were handed to SendMessage without an exception.
        /// </summary>
        protected override bool TransmitTransaction(ParameterTransaction transaction)
        {
            
            try
            {
                if (_typeOfConnection == Connection.BikeConnection.ConnectionType.CONNECTION_CAN_BUS)
                {
                    CAN_TransmitTransaction(transaction);
                }
                else if (_typeOfConnection == Connection.BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE)
                {
                    BLE_TransmitTransaction(transaction);
                }
                else
                {
                    throw new Exception("No supported connection");
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only adds the transaction to the inherited transmit queue and returns; it sends nothing
        /// itself. MCBootloader passes every bootloader command through here.
        /// </summary>
        public void SendParameterRequest(IParameterIdentifier parameterIdentifier, Byte[] parameterValue = null)
        {
            _transactionTxQueue.AddItemToQueue(new ParameterTransaction(parameterIdentifier, parameterValue));
        }

        public Connection.BikeConnection.ConnectionType GetTypeOfConnection()
        { return _typeOfConnection; }

        /// <summary>
        /// Shared by both links, since BLE messages are turned into CAN frames first; it runs on
        /// whichever thread raised NewMessageReceived.
        /// </summary>
        private void CAN_HandleReceivedData(CANMessage canMessage)
        {
            // Empty frames with identifier 0 are dropped before any parsing.
            if (canMessage.Identifier == 0x00 && canMessage.Data.Length == 0)
            {
                Console.WriteLine("" + GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ": Empty RxCAN Frame discarted");
                return;
            }

            // Frames 0x141, 0x161 and 0x162 are parameter responses; all others go to
            // NewCANFrameReceived listeners such as the bootloader.
            if (canMessage.Identifier == 0x141 || canMessage.Identifier == 0x161 || canMessage.Identifier == 0x162) // parameter responses
            {
                try
                {
                    IParameterIdentifier parameterIdentifier = null;
                    MultiMessageBuffer.TransferCodes transferCode = MultiMessageBuffer.TransferCodes.CLOSE_TRANSFER;
                    byte[] txData = null;
                    // The first three data bytes are the identifier header; a frame shorter than
                    // that throws and is dropped.
                    int payloadOffset = 0x03;
                    if (canMessage.Identifier == 0x141 || canMessage.Identifier == 0x162)
                    {
                        // 0x141 and 0x162 are parsed as SelravoParameterIdentifier and 0x161 as
                        // MetcoParameterIdentifier; each parser supplies the transfer code that
                        // tells the manager whether more parts follow.
                        parameterIdentifier = new SelravoParameterIdentifier(canMessage.Identifier, canMessage.Data);
                        transferCode = ((SelravoParameterIdentifier)parameterIdentifier).messageTransferCode;
                    }
                    else if (canMessage.Identifier == 0x161)
                    {
                        parameterIdentifier = new MetcoParameterIdentifier(canMessage.Identifier, canMessage.Data);
                        transferCode = ((MetcoParameterIdentifier)parameterIdentifier).messageTransferCode;
                    }

                    // The payload is everything after the header; for example, an 8-byte frame
                    // yields 5 data bytes taken from offsets 3 to 7.
                    txData = new byte[canMessage.Data.Length - payloadOffset];
                    System.Buffer.BlockCopy(canMessage.Data, payloadOffset, txData, 0, txData.Length);
                    // Returns the buffer this part was added to; its state shows whether the
                    // message is now complete.
                    MultiMessageBuffer messageBuffer = multiMessageBufferManager.addMessage(transferCode, parameterIdentifier, txData);
                    // Only a fully joined message is raised as a transaction; partial parts stay
                    // buffered.
                    if (messageBuffer.state == MultiMessageBuffer.MULTIMMESSAGE_STATE.DATA_COMPLETE)
                    {
                        var newMessage = new ParameterTransaction(messageBuffer.parameterIdentifier, messageBuffer.concatinatedData);
                        NewTransactionReceived(newMessage);
                        messageBuffer.MarkForRemoval();
                    }
                }
                catch { }
            }
            else if (NewCANFrameReceived != null)
            {
                // Without a subscriber, non-parameter frames are dropped.
                NewCANFrameReceived(canMessage);
            }

        }

        /// <summary>
        /// Every frame starts with the header from GetRequestPayload, followed by the optional
        /// transfer code and then a slice of the parameter data.
        /// </summary>
        private void CAN_TransmitTransaction(ParameterTransaction transaction)
        {
            var parameterIdentifier = ((IBFIParameterIdentifier)(transaction.ParameterIdentifier));
            int inputDataSize = transaction.ParameterData == null ? 0 : transaction.ParameterData.Length;
            byte[] totalData = parameterIdentifier.GetRequestPayload();
            byte[] commandPayload;
            int commandAdditionalData = 0;

            // The destination ID is cast to 16 bits and used as the CAN identifier of every frame.
            ushort transationDestinationID = (ushort)transaction.ParameterIdentifier.GetTransactionDestinationID();
            // Destinations 0x131 and 0x152 take an extra transfer-code byte at index 2 after the
            // request header.
            if (transationDestinationID == 0x131 || transationDestinationID == 0x152)
            {
                commandAdditionalData = 0x01;
            }
            else
            {
                commandAdditionalData = 0;
            }

            // Room left for parameter data in one CAN frame after the header and optional transfer
            // code.
            int MAX_COMMA_DATA_SIZE = CANMessage.MAX_DATA_SIZE - (totalData.Length + commandAdditionalData);

            // Splitting starts only when the data does not fit one frame. For example, with a
            // frame limit of 8, a 2-byte header and the transfer code leave 5 bytes, so 12 bytes
            // go out as frames with 5, 5 and 2 data bytes. The first two are APPENDED_TRANSFER and
            // the last is CLOSE_TRANSFER.
            if (inputDataSize > MAX_COMMA_DATA_SIZE)
            {
                int dataTransferred = 0;

                while (dataTransferred < inputDataSize)
                {
                    int dataSizeTransfer = inputDataSize - dataTransferred;
                    MultiMessageBuffer.TransferCodes transferType = MultiMessageBuffer.TransferCodes.CLOSE_TRANSFER;
                    if (dataSizeTransfer > MAX_COMMA_DATA_SIZE)
                    {
                        // All parts but the last are marked APPENDED_TRANSFER; the final part is
                        // CLOSE_TRANSFER.
                        transferType = MultiMessageBuffer.TransferCodes.APPENDED_TRANSFER;
                        dataSizeTransfer = MAX_COMMA_DATA_SIZE;
                    }
                    else
                        transferType = MultiMessageBuffer.TransferCodes.CLOSE_TRANSFER;
                    commandPayload = new byte[totalData.Length + dataSizeTransfer + commandAdditionalData];
                    Buffer.BlockCopy(totalData, 0, commandPayload, 0, totalData.Length);
                    if (commandAdditionalData > 0)
                        commandPayload[2] = (byte)transferType;

                    // dataTransferred is both the source offset and the loop counter, so each
                    // frame carries the next slice in order.
                    Buffer.BlockCopy(transaction.ParameterData, dataTransferred, commandPayload, totalData.Length + commandAdditionalData, dataSizeTransfer);
                    // Frames are sent back to back, with no wait for an answer between parts.
                    _dataInterface.SendMessage(new CANMessage(transationDestinationID, commandPayload));
                    dataTransferred += dataSizeTransfer;
                }
            }
            else
            {
                // In the single-frame path, the transfer code, when written, is fixed at 0x02.
                commandPayload = new byte[totalData.Length + inputDataSize + commandAdditionalData];
                Buffer.BlockCopy(totalData, 0, commandPayload, 0, totalData.Length);
                if (commandAdditionalData > 0)
                    commandPayload[2] = 0x02;
                // A null ParameterData gives an inputDataSize of 0, so the copy is skipped and
                // only the header and optional code are sent.
                if (inputDataSize > 0)
                {
                    Buffer.BlockCopy(transaction.ParameterData, 0, commandPayload, totalData.Length + commandAdditionalData, transaction.ParameterData.Length);
                }
                _dataInterface.SendMessage(new CANMessage(transationDestinationID, commandPayload));
            }
        }

        /// <summary>
        /// BLE frames start with a two-byte little-endian CAN identifier and are then handled as
        /// CAN frames.
        /// </summary>
        private void BLE_HandleReceivedData(UniversalDataMessage bleMessage)
        {
            // Messages shorter than the identifier prefix are dropped. Exactly two bytes give a
            // frame with an empty payload, which CAN_HandleReceivedData discards when the
            // identifier is 0.
            if (bleMessage.Data.Length < BLE_CANFRAME_ID_SIZE)
                return;
            UInt16 CANFrameID = BitConverter.ToUInt16(bleMessage.Data, 0);
            Byte[] payload;
            if(bleMessage.Data.Length > BLE_CANFRAME_ID_SIZE)
            { 
                payload = new byte[bleMessage.Data.Length - BLE_CANFRAME_ID_SIZE];
                Buffer.BlockCopy(bleMessage.Data, BLE_CANFRAME_ID_SIZE, payload, 0, bleMessage.Data.Length - BLE_CANFRAME_ID_SIZE);
            }
            else payload = new byte[0];
            // The rebuilt frame keeps no BLE-specific data, so all later parsing is identical to
            // the CAN path.
            CANMessage canMessage = new CANMessage(CANFrameID, payload);

            CAN_HandleReceivedData(canMessage);
        }

        /// <summary>
        /// BLE sends the whole payload in one message, prefixed by the destination ID; only 0x131
        /// gets the transfer-code byte.
        /// </summary>
        private void BLE_TransmitTransaction(ParameterTransaction transaction)
        {
            var parameterIdentifier = ((IBFIParameterIdentifier)(transaction.ParameterIdentifier));
            int inputDataSize = transaction.ParameterData == null ? 0 : transaction.ParameterData.Length;
            byte[] totalData = parameterIdentifier.GetRequestPayload();

            // Unlike the CAN path, there is no size limit here, so data is never split and
            // destination 0x152 gets no transfer-code byte.
            UInt16 transationDestinationID = (UInt16)transaction.ParameterIdentifier.GetTransactionDestinationID();

            int commandAdditionalData = 0;

            if (transationDestinationID == 0x131)
            {
                commandAdditionalData = 0x01;
            }
            else
            {
                commandAdditionalData = 0;
            }

            // The layout is ID, header, optional code, then data; for example, a 2-byte header,
            // the code and 4 data bytes give 2 + 2 + 1 + 4 = 9 bytes.
            Byte[] commandPayload = new byte[inputDataSize + totalData.Length + BLE_CANFRAME_ID_SIZE + commandAdditionalData];

            // BitConverter.GetBytes on a UInt16 returns exactly two bytes, in the machine's byte
            // order.
            Buffer.BlockCopy(BitConverter.GetBytes(transationDestinationID), 0, commandPayload, 0, BLE_CANFRAME_ID_SIZE);
            Buffer.BlockCopy(totalData, 0, commandPayload, BLE_CANFRAME_ID_SIZE, totalData.Length);
            if (commandAdditionalData > 0)
                commandPayload[BLE_CANFRAME_ID_SIZE + totalData.Length] = 0x02;
            if (inputDataSize > 0)
            {
                Buffer.BlockCopy(transaction.ParameterData, 0, commandPayload, BLE_CANFRAME_ID_SIZE + totalData.Length + commandAdditionalData, transaction.ParameterData.Length);
            }

            // The whole transaction is sent as one message, with no splitting.
            _dataInterface.SendMessage(new UniversalDataMessage(commandPayload));
        }
    }
}
