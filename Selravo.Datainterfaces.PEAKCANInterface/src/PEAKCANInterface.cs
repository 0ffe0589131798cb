/*
 * Connects the framework's generic data interface to a PEAK CAN adapter through the PCANBasic
 * library, sending CAN frames and delivering received ones as events. ConnectInterface picks or
 * uses the configured channel, creates the receive event and queue, and initializes the driver
 * channel. It then starts two background threads: the read thread wakes on the driver-signalled
 * event and moves frames into the concurrent queue, and the distributing thread polls that queue
 * and raises NewMessageReceived. Driver calls are serialized by lock(this), which sending,
 * reading, status checks, bus resets and the battery query all share. DisconnectInterface raises
 * the abort flag before it stops the threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

using MelroVel.DataInterface;
using MelroVel.Interface;
using Peak.Can.Basic;


namespace Selravo.Datainterfaces.PEAKCANInterface
{
    /// <summary>
    /// Implements both the framework's connect, disconnect and status lifecycle and message-based
    /// sending and receiving for one PCANBasic channel at a time.
    /// </summary>
    public class PEAKCANInterface : UniversalDataInterface, IMessageBasedDataInterface
    {
        /// <summary>
        /// Each value is cast to UInt16 and passed to PCANBasic as the channel handle. UNDEFINED
        /// (0) is skipped by GetAvailableInterfaces and, together with auto-select, gives the
        /// "PCAN-AUTO" identification.
        /// </summary>
        public enum InterfaceChannel : int
        {
            UNDEFINED = 0,
            USB_BUS_1 = 0x51,
            USB_BUS_2 = 0x52,
            USB_BUS_3 = 0x53,
            USB_BUS_4 = 0x54,
            USB_BUS_5 = 0x55,
            USB_BUS_6 = 0x56,
            USB_BUS_7 = 0x57,
            USB_BUS_8 = 0x58,
        }

        /// <summary>
        /// Each value is cast straight to TPCANBaudrate in InitializePCANChannel, so the numbers
        /// have to match that driver type's values.
        /// </summary>
        public enum BaudRate : ushort
        {
            BAUDRATE_1MEGABIT = 0x0014,
            BAUDRATE_800KILOBIT = 0x0016,
            BAUDRATE_500KILOBIT = 0x001C,
            BAUDRATE_250KILOBIT = 0x011C,
            BAUDRATE_125KILOBIT = 0x031C,
            BAUDRATE_100KILOBIT = 0x432F,
            BAUDRATE_95KILOBIT = 0xC34E,
            BAUDRATE_83KILOBIT = 0x852B,
            BAUDRATE_50KILOBIT = 0x472F,
            BAUDRATE_47KILOBIT = 0x1414,
            BAUDRATE_33KILOBIT = 0x8B2F,
            BAUDRATE_20KILOBIT = 0x532F,
            BAUDRATE_10KILOBIT = 0x672F,
            BAUDRATE_5KILOBIT = 0x7F7F,
        }

        /// <summary>
        /// Holds the same object passed to the constructor, so ConnectInterface's auto-selection
        /// writes the chosen channel back into the caller's configuration.
        /// </summary>
        public PEAKCANInterfaceConfig _config;        

        private Thread messageReadThread = null;
        private Thread messageHandlingThread = null;

        /// <summary>
        /// Replaced with a new queue on each connect. The read thread and batteryStateOfHealth
        /// enqueue into it, and the distributing thread dequeues from it.
        /// </summary>
        public ConcurrentQueue<TPCANMsg> receivedMessageQueue;
        /// <summary>
        /// Its native handle is given to the driver as the receive event, so the driver signals it
        /// whenever frames arrive.
        /// </summary>
        public AutoResetEvent messageReceivedEvent = null;

        /// <summary>
        /// DateTime.MinValue means no bus error period is being timed. CheckCANBusStatus sets it
        /// when bus errors first appear.
        /// </summary>
        private DateTime _busErrorsStartTimestamp = DateTime.MinValue;

        /// <summary>
        /// Volatile so that both worker threads see the change without taking the lock. Both
        /// threads exit their loops once it is true.
        /// </summary>
        public volatile bool allThreadAbort = false;

        public event MessageReceived NewMessageReceived;
        public override event InterfaceSnifferHook SnifferTransmitHook;

        /// <summary>
        /// Passed as the language argument to PCANBasic.GetErrorText wherever driver error text is
        /// logged or thrown.
        /// </summary>
        private readonly UInt16 LANGUAGE_ID_ENGLISH = 9;
        
        public PEAKCANInterface(PEAKCANInterfaceConfig config) : base(config)
        {
            _config = config;
        }

        public override IDataInterfaceConfig GetConfigurationObject()
        {
            return _config;
        }

        public override string InterfaceTargetIdentification
        {
            get
            {
                // Auto-select with channel 0 means no channel has been chosen yet. Once
                // ConnectInterface has picked one, the real channel name is returned.
                if ( _config.AutoSelectCANInterface && ((int)_config.InterfaceChannel == 0))
                {
                    return "PCAN-AUTO";
                }
                // Example: USB_BUS_1 becomes "USB_1" after the first Replace, then "USB-1", giving
                // "PCAN-USB-1".
                return "PCAN-" + _config.InterfaceChannel.ToString().Replace("_BUS", "").Replace("_", "-");
            }
        }

        protected override void ConnectInterface()
        {
            lock (this)
            {
                // With auto-select on, any configured channel is overwritten by the lowest-valued
                // available channel on every connect. If none is available the connect throws
                // before any state is created.
                if (_config.AutoSelectCANInterface)
                {
                    List<InterfaceChannel> aifc = GetAvailableInterfaces();
                    if (aifc.Count == 0)
                    {
                        throw new Exception("No CAN interfaces available");
                    }
                    else
                    {
                        _config.InterfaceChannel = aifc[0];
                    }
                }

                messageReceivedEvent = new AutoResetEvent(false);
                // Both the event and the queue must exist before the channel is initialized and
                // the threads start. The driver needs the event handle, and both threads use the
                // queue immediately.
                receivedMessageQueue = new ConcurrentQueue<TPCANMsg>();

                InitializePCANChannel((UInt16)_config.InterfaceChannel, _config.BaudRate);

                // Cleared here because a previous disconnect left it true. Without this, both new
                // threads would exit at once.
                allThreadAbort = false;

                messageReadThread = new Thread(MessageReceiveThread);
                messageReadThread.IsBackground = true;
                messageReadThread.Name = "PEAKCanInterface message read thread";
                messageReadThread.Start();

                messageHandlingThread = new Thread(MessageDistributingThread);
                messageHandlingThread.IsBackground = true;
                messageHandlingThread.Name = "PEAKCanInterface message handle thread";                
                messageHandlingThread.Start();
                
                // Raised only after both threads are running, so frames can already be received
                // when listeners are notified.
                Hook_InterfaceConnected();
            }            
        }

        protected override void DisconnectInterface(bool force)
        {
            lock (this)
            {
                // Set before the driver is uninitialized and the threads are joined. This lets the
                // read loop stop retrying reads and both threads leave their loops.
                allThreadAbort = true;
                // A failed uninitialize is only logged. The disconnect still goes on to stop the
                // threads and raise the disconnected hook.
                TPCANStatus stsResult = PCANBasic.Uninitialize((UInt16)_config.InterfaceChannel);
                if (stsResult != TPCANStatus.PCAN_ERROR_OK)
                {
                    StringBuilder strMsg = new StringBuilder(256);
                    PCANBasic.GetErrorText(stsResult, LANGUAGE_ID_ENGLISH, strMsg);
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Disconnect: " + strMsg.ToString());
                }

                try
                {
                    // Drains frames that were never distributed, so the distributing thread finds
                    // the queue empty and can see the abort flag.
                    TPCANMsg canDummyMessage;
                    while (receivedMessageQueue.TryDequeue(out canDummyMessage));
                }
                catch { }

                try
                {
                    // The thread polls allThreadAbort every 1 ms, so it is not interrupted: under
                    // Mono an interrupt that reaches a thread as it ends kills the process. It gets
                    // 100 ms to finish; a forced disconnect skips the wait and aborts at once.
                    if (force || !messageHandlingThread.Join(100))
                    {
                        messageHandlingThread.Abort();
                    }
                    // Only the handling thread reference is cleared. The read thread reference
                    // stays set until the next connect replaces it.
                    messageHandlingThread = null;
                }
                catch { }

                try
                {
                    // Wakes the read thread if it is blocked in WaitOne, so it can see
                    // allThreadAbort and return; not interrupted, as above.
                    messageReceivedEvent.Set();
                    // Closed right after Set, so each connect creates a new event and hands the
                    // new handle to the driver.
                    messageReceivedEvent.Close();
                    if (force || !messageReadThread.Join(100))
                    {
                        messageReadThread.Abort();
                    }
                }
                catch { }

                // Raised even when uninitialize or thread shutdown failed, since each of those
                // steps swallows or only logs its errors.
                Hook_InterfaceDisconnected();
            }
        }

        protected override void CheckInterfaceStatus()
        {
            // Passes true so the periodic check may reset a channel that stays bus-off.
            CheckCANBusStatus(true);            
        }

        /// <summary>
        /// Maps the driver status to an interface state and an error text, then reports both
        /// through SetNewInterfaceStatus. allowAutoReset is false when the call comes from
        /// InitializePCANChannel, so a reset can't start another reset from inside itself.
        /// </summary>
        private void CheckCANBusStatus(bool allowAutoReset)
        {
            lock (this)
            {
                TPCANStatus stsResult = TPCANStatus.PCAN_ERROR_OK;
                String ErrorState = null;
                // Starts from the current state, so a status that matches no case below leaves the
                // state unchanged.
                DataInterfaceState newInterfaceState = GetStatus().InterfaceState;

                stsResult = PCANBasic.GetStatus((UInt16)_config.InterfaceChannel);
                if (stsResult == TPCANStatus.PCAN_ERROR_OK)
                {
                    ErrorState = "OK";
                    newInterfaceState = DataInterfaceState.CONNECTED;
                }
                else if (stsResult == TPCANStatus.PCAN_ERROR_ILLHW || stsResult == TPCANStatus.PCAN_ERROR_INITIALIZE)
                {                    
                    // ErrorState stays null for these two statuses.
                    newInterfaceState = DataInterfaceState.DISCONNECTED;
                }
                else
                {
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ErrorState: " + stsResult.ToString());                    
                    
                    // When several severity bits are set, only the most severe is named: OFF is
                    // checked before HEAVY, and HEAVY before LIGHT.
                    if (((uint)stsResult & 0x4001C) > 0) //any bus problem
                    {                        
                        newInterfaceState = DataInterfaceState.ERROR;
                        ErrorState = "BUS";
                        if ((stsResult & TPCANStatus.PCAN_ERROR_BUSOFF) == TPCANStatus.PCAN_ERROR_BUSOFF)
                        {
                            ErrorState += "-OFF";
                        }
                        else if ((stsResult & TPCANStatus.PCAN_ERROR_BUSHEAVY) == TPCANStatus.PCAN_ERROR_BUSHEAVY)
                        {
                            ErrorState += "-HEAVY";
                        }
                        else if ((stsResult & TPCANStatus.PCAN_ERROR_BUSLIGHT) == TPCANStatus.PCAN_ERROR_BUSLIGHT)
                        {
                            ErrorState += "-LIGHT";
                        }

                        if (allowAutoReset && _config.AutoResetBusErrors)
                        {
                            //wait 'status-check-Intervall * 2' in error state before try to reparing the bus
                            if (_busErrorsStartTimestamp == DateTime.MinValue)
                            {
                                _busErrorsStartTimestamp = DateTime.Now;
                            }

                            // Example: with StatusCheckInterval 1000 the reset can happen only
                            // once more than 2000 ms have passed since bus errors were first seen.
                            // Until then, bus-off is only reported.
                            if ((DateTime.Now - _busErrorsStartTimestamp).TotalMilliseconds > (_config.StatusCheckInterval * 2))
                            {
                                //Reset the bus if it is bus-off
                                if ((stsResult & TPCANStatus.PCAN_ERROR_BUSOFF) == TPCANStatus.PCAN_ERROR_BUSOFF)
                                {                                    
                                    // Only bus-off triggers a reset. Heavy or light bus errors are
                                    // reported as ERROR without one.
                                    ResetCANChannel();
                                }                                                          
                            }
                        }                        
                    }
                    else
                    {
                        _busErrorsStartTimestamp = DateTime.MinValue;
                    }
                }                

                SetNewInterfaceStatus(newInterfaceState, ErrorState, false);
            }
        }

        /// <summary>
        /// Sends a query frame and waits for the reply frame with the same identifier, returning
        /// the reply's first data byte. It returns -10 while the interface is disconnected and
        /// -9000 if anything throws while reading.
        /// </summary>
        public Int32 batteryStateOfHealth()
        {
            if ( GetStatus().InterfaceState != DataInterfaceState.DISCONNECTED)
            {
                Stopwatch StopWatch = new Stopwatch();                
                Byte[] messageData = {0, 0, 0, 0, 0, 0, 0, 0};
                // The identifier 0x290 equals 656, the ID the loop below waits for.
                CANMessage canMessage = new CANMessage(0x290, messageData);
                canMessage.IsExtended = true;
                // The lock is held across sending and polling, so the read thread can't run a read
                // and sends from other threads wait. SendMessage takes the same lock again, which
                // Monitor allows on the same thread.
                lock (this)
                {
                    SendMessage(canMessage);
                    try
                    {
                        TPCANStatus result = TPCANStatus.PCAN_ERROR_OK;
                        TPCANMsg CANMsg;
                        TPCANTimestamp CANTimeStamp;
                        int Id = 0;
                        StopWatch.Start();
                        // The receive thread reads under the same lock, so it can't take the reply
                        // from this loop; other frames read here are queued for the distributing
                        // thread as the receive thread queues them.
                        while (Id != 656)
                        {
                            result = PCANBasic.Read((UInt16)_config.InterfaceChannel, out CANMsg, out CANTimeStamp);
                            // Frames whose DATA is null are skipped without touching Id.
                            if (CANMsg.DATA != null)
                            {
                                Id = (int)CANMsg.ID;
                                if (result == TPCANStatus.PCAN_ERROR_OK && CANMsg.ID == 656)
                                {                                
                                    // Returns only the first data byte of the 656 reply.
                                    return CANMsg.DATA[0];
                                    }
                                else if (result == TPCANStatus.PCAN_ERROR_OK)
                                    receivedMessageQueue.Enqueue(CANMsg);
                                else
                                    Thread.Sleep(1);
                                // Polling stops once 1000 ms have passed since the first read. At
                                // that point Id is set to 656, which is also the value returned.
                                if (StopWatch.ElapsedMilliseconds >= 1000)
                                {
                                    Id = 656;
                                    StopWatch.Stop();
                                    return Id;
                                    }
                            }
                        }
                    }
                    catch
                    {
                        return -9000;
                    }
                }
            }
            return -10;            

        }
        public Type GetMessageType()
        {
            return typeof(CANMessage);
        }

        public bool SendMessage(IDataInterfaceMessage message)
        {
            
            // A message that is not a CANMessage makes this cast throw InvalidCastException.
            return SendMessage((CANMessage)message);
        }

        public bool SendMessage(CANMessage message)
        {
            TPCANMsg CANMsg = new TPCANMsg();
            // DATA is always 8 bytes long, while LEN carries the real length. If Data is longer
            // than 8 bytes, BlockCopy throws.
            CANMsg.DATA = new byte[8];

            CANMsg.ID = message.Identifier;
            CANMsg.LEN = (byte)message.Data.Length;
            CANMsg.MSGTYPE = (message.IsExtended ? TPCANMessageType.PCAN_MESSAGE_EXTENDED : TPCANMessageType.PCAN_MESSAGE_STANDARD);
            Buffer.BlockCopy(message.Data, 0, CANMsg.DATA, 0, message.Data.Length);
            

            // Makes one attempt, then up to SendRetries + 1 retries. Example: with SendRetries 3
            // and all attempts failing, nTry runs 0 to 3, ends at 4 > 3 and returns false after
            // five attempts in total.
            if (!TrySendMessage(CANMsg))
            {
                int nTry;
                for (nTry = 0; nTry <= _config.SendRetries; nTry++)
                {
                    if (_config.SendRetryDelay > 0)
                    {
                        // Each retry blocks the caller for SendRetryDelay milliseconds.
                        Thread.Sleep(_config.SendRetryDelay);
                    }
                    if (TrySendMessage(CANMsg))
                    {
                        break;
                    }
                }
                if (nTry > _config.SendRetries)
                {                    
                    return false;
                }
            }

            // Statistics and the sniffer hook see only frames that were actually written.
            InterfaceStatistics.AddTransmitEvent((ulong)message.Data.Length);
            SnifferTransmitHook?.Invoke(this, message);

            return true;            
        }
                
        private void MessageReceiveThread()
        {
            try
            {
                TPCANStatus stsResult = TPCANStatus.PCAN_ERROR_OK;

                do
                {                    
                    // Blocks until the driver signals new frames or DisconnectInterface sets the
                    // event. The abort check below is what tells these two apart.
                    if (messageReceivedEvent.WaitOne())
                    {
                        if (allThreadAbort) return;
                        lock (this)
                        {
                            // Reads until the driver's status carries the receive-queue-empty
                            // flag, so every frame announced by a single signal is drained. Reads
                            // returning other errors do not end the loop.
                            do
                            {
                                TPCANMsg CANMsg;
                                TPCANTimestamp CANTimeStamp;
                                stsResult = PCANBasic.Read((UInt16)_config.InterfaceChannel, out CANMsg, out CANTimeStamp);
                                if (stsResult == TPCANStatus.PCAN_ERROR_OK)
                                {
                                    receivedMessageQueue.Enqueue(CANMsg);
                                }
                            }
                            while ((!allThreadAbort) && (!Convert.ToBoolean(stsResult & TPCANStatus.PCAN_ERROR_QRCVEMPTY)));
                        }                        
                    }
                }
                while (!allThreadAbort);
            }
            catch (ThreadAbortException) { }
            catch (ThreadInterruptedException) { }
        }


        /// <summary>
        /// Polls the queue every 1 ms and raises NewMessageReceived for each standard or extended
        /// frame. Any other message type is dequeued and dropped.
        /// </summary>
        public void MessageDistributingThread()
        {
            while (!allThreadAbort)
            {
                while (receivedMessageQueue.Count > 0 && !allThreadAbort)
                {
                    TPCANMsg canMessage; 
                    if (receivedMessageQueue.TryDequeue(out canMessage))
                    {
                        if (canMessage.MSGTYPE == TPCANMessageType.PCAN_MESSAGE_STANDARD || canMessage.MSGTYPE == TPCANMessageType.PCAN_MESSAGE_EXTENDED)
                        {
                            try
                            {
                                // If no handler is attached, dequeued frames are discarded rather
                                // than kept.
                                if (NewMessageReceived != null)
                                {
                                    // Extended frames use the overload taking the full identifier.
                                    // Standard frames go through the UInt16 overload.
                                    CANMessage receivedMessage = (canMessage.MSGTYPE == TPCANMessageType.PCAN_MESSAGE_EXTENDED) ? new CANMessage(canMessage.ID, canMessage.DATA, (uint)canMessage.LEN) : new CANMessage((UInt16)canMessage.ID, canMessage.DATA, (uint)canMessage.LEN);
                                    // Handler exceptions are swallowed, so a failing subscriber
                                    // does not stop distribution.
                                    NewMessageReceived(this, receivedMessage);
                                }
                            }
                            catch { }
                        }
                    }
                }
                Thread.Sleep(1);
            }               
        }

        /// <summary>
        /// Initializes the driver channel, sets its bus-off auto-reset option, and registers the
        /// receive event. Any failure throws, and the caller must handle it: ConnectInterface
        /// passes it on, while ResetCANChannel logs it and reports a lost connection.
        /// </summary>
        private void InitializePCANChannel(UInt16 channelID, BaudRate baudrate)
        {
            lock(this)
            {
                TPCANStatus stsResult = PCANBasic.Initialize(channelID, (TPCANBaudrate)baudrate);
                if (stsResult != TPCANStatus.PCAN_ERROR_OK)
                {
                    StringBuilder strMsg = new StringBuilder(256);
                    PCANBasic.GetErrorText(stsResult, LANGUAGE_ID_ENGLISH, strMsg);
                    // Carries the driver's own error text so the caller sees why initialization
                    // failed.
                    throw new Exception("Initialize error: " + strMsg.ToString());
                }

                //enable or disable bus-off auto reset
                UInt32 pcanAutoreset = (UInt32)(_config.AutoResetBusErrors ? PCANBasic.PCAN_PARAMETER_ON : PCANBasic.PCAN_PARAMETER_OFF);
                // Size argument 4 matches the UInt32 value passed by reference.
                stsResult = PCANBasic.SetValue(channelID, TPCANParameter.PCAN_BUSOFF_AUTORESET, ref pcanAutoreset, 4);
                if (stsResult != TPCANStatus.PCAN_ERROR_OK)
                {
                    throw new Exception("Connect: Autoreset config error");
                }

                // The driver gets the native handle of messageReceivedEvent and signals it when
                // frames arrive. The event must therefore exist before this runs, which is why
                // ConnectInterface creates it before initializing the channel.
                // The handle is passed whole: under Mono on 64-bit it does not fit in 32 bits.
                UInt64 pcanRecvEvent = (UInt64)messageReceivedEvent.SafeWaitHandle.DangerousGetHandle().ToInt64();
                TPCANStatus result = PCANBasic.SetValue(channelID, TPCANParameter.PCAN_RECEIVE_EVENT, ref pcanRecvEvent, sizeof(UInt64));
                if (result != TPCANStatus.PCAN_ERROR_OK)
                {
                    throw new Exception("Error initalizing receive event: " + result.ToString());
                }

                // Publishes the first status right after initialization, with auto-reset off to
                // avoid re-entering ResetCANChannel.
                CheckCANBusStatus(false);
            }
        }

        /// <summary>
        /// Reinitializes the channel after bus-off. The lock is held the whole time, including the
        /// 800 ms pause, so reads, sends and status checks wait until the reset ends.
        /// </summary>
        private void ResetCANChannel()
        {
            lock (this)
            {
                // Published first, so the state shows a reset is under way even if
                // reinitialization later fails.
                SetNewInterfaceStatus(DataInterfaceState.ERROR, "BUS-RESET", false);
                TPCANStatus stsResult = PCANBasic.Uninitialize((UInt16)_config.InterfaceChannel);
                if (stsResult != TPCANStatus.PCAN_ERROR_OK)
                {
                    StringBuilder strMsg = new StringBuilder(256);
                    PCANBasic.GetErrorText(stsResult, LANGUAGE_ID_ENGLISH, strMsg);
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " UninitializeError: " + strMsg.ToString());
                }
                Thread.Sleep(800);

                // The channel is reinitialized unless a disconnect was requested, which leaves
                // it closed.
                if (!allThreadAbort)
                {
                    try
                    {
                        InitializePCANChannel((UInt16)_config.InterfaceChannel, _config.BaudRate);                        
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " InitializeError: " + ex.Message);
                        // Reports the lost connection to the framework instead of throwing,
                        // because this runs from the periodic status check.
                        Hook_ConnectionLost("ReInit fail: " + ex.Message);
                    }                    
                }
            }
        }

        /// <summary>
        /// Returns false without writing while the bus is bus-off or bus-passive. Otherwise it
        /// writes once, and a write error is logged and returns false.
        /// </summary>
        private bool TrySendMessage(TPCANMsg peakCANMessage)
        {
            lock (this)
            {
                TPCANStatus result = PCANBasic.GetStatus((UInt16)_config.InterfaceChannel);
                if ((result & TPCANStatus.PCAN_ERROR_BUSOFF) == TPCANStatus.PCAN_ERROR_BUSOFF || (result & TPCANStatus.PCAN_ERROR_BUSPASSIVE) == TPCANStatus.PCAN_ERROR_BUSPASSIVE)
                {
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Message not sent, Erroneous Busstatus: " + result.ToString());
                    return false;
                }

                TPCANStatus stsResult = PCANBasic.Write((UInt16)_config.InterfaceChannel, ref peakCANMessage);
                if (stsResult != TPCANStatus.PCAN_ERROR_OK)
                {
                    StringBuilder strMsg = new StringBuilder(256);
                    PCANBasic.GetErrorText(stsResult, LANGUAGE_ID_ENGLISH, strMsg);
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + strMsg);
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Static, so channels can be probed without an instance. The result follows Enum.GetValues
        /// order, which is ascending by value, so USB_BUS_1 comes before USB_BUS_2 when both are
        /// available.
        /// </summary>
        public static List<InterfaceChannel> GetAvailableInterfaces()
        {
            List<InterfaceChannel> availableInterfaces = new List<InterfaceChannel>();

            TPCANStatus stsResult;
            UInt32 avail = 0;

            Console.WriteLine(typeof(PEAKCANInterface).Name + " - " + MethodBase.GetCurrentMethod().Name);

            foreach (InterfaceChannel chan in Enum.GetValues(typeof(InterfaceChannel)))
            {
                //exclude "undefined"
                if ((int)chan == 0)
                {
                    continue;
                }
                // Channels whose query fails are left out without logging.
                stsResult = PCANBasic.GetValue((UInt16)chan, TPCANParameter.PCAN_CHANNEL_CONDITION, out avail, 4);
                if (stsResult == TPCANStatus.PCAN_ERROR_OK)
                {
                    if ((avail == 0x01) || (avail == 0x03))
                    {
                        availableInterfaces.Add(chan);
                    }                    
                }
            }

            return availableInterfaces;
        }        
    }

    /// <summary>
    /// Serializable, and its properties carry grid attributes for category, description and default
    /// value.
    /// </summary>
    [Serializable]
    public class PEAKCANInterfaceConfig : UniversalDataInterfaceConfig
    {
        public PEAKCANInterfaceConfig() : base() { }

        [Category("Connection")]
        [Description("Set the CAN interface ID (Ignord when autoselect is enabled)")]
        [DefaultValue(PEAKCANInterface.InterfaceChannel.UNDEFINED)]
        public PEAKCANInterface.InterfaceChannel InterfaceChannel { get; set; }

        [Category("Connection")]
        [Description("Auto select the (first) available CAN interface")]
        [DefaultValue(true)]
        public bool AutoSelectCANInterface { get; set; } = true;

        [Category("Connection")]
        [Description("Auto reset CAN bus error counters")]
        [DefaultValue(true)]
        public bool AutoResetBusErrors { get; set; } = true;

        [Category("Connection")]
        [Description("Baudrate for the CAN bus")]
        public PEAKCANInterface.BaudRate BaudRate { get; set; }

        [Category("Data")]
        [Description("Send retries \r\nWarning: Send function will block for this time!")]
        [DefaultValue(3)]
        public int SendRetries { get; set; } = 3;

        [Category("Data")]
        [Description("Send retry delay (milliseconds) \r\nWarning: Send function will block for this time!")]
        [DefaultValue(5)]
        public int SendRetryDelay { get; set; } = 50;

        public override IDataInterface DataInterfaceFactory()
        {
            // Hands this same object to the interface, so channel auto-selection changes this
            // configuration.
            return new PEAKCANInterface(this);
        }

        public override IDataInterfaceDeviceSelectDialog DeviceSelectionDialogFactory()
        {
            // Returns null: no device selection dialog is provided for this interface.
            return null;
        }

        public override IDataInterfaceConfigControl DataInterfaceConfigControlFactory()
        {
            // Returns null: no configuration control is provided for this interface.
            return null;
        }
    }
}
