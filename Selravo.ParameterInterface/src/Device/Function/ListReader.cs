/*
 * Reads a list of records from a device through one byte-array parameter and keeps a bindable
 * local copy, with optional size, erase and refresh commands. Each public async method resets a
 * shared ManualResetEvent under lock(this), sends one request, then blocks a pool thread until the
 * parameter callbacks bring the status to IDLE or ERROR. Entries are read one index at a time:
 * each accepted reply is stored and the next index is requested, while timeouts and mismatched
 * replies are retried up to a configured count. Commands travel on the entry parameter in a framed
 * form whose index field holds the index type's maximum value. Old-style lists instead use a
 * separate size parameter for size and erase.
 */
using Selravo.DataTypes;
using Selravo.DataTypes.DotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using System.Xml.Serialization;

namespace Selravo.ParameterInterface.Device.Function
{
    /// <summary>
    /// Only one operation runs at a time. _currentOperation, _currentReadingIndex and the retry
    /// counters are shared between the public methods and the parameter callbacks, and they are
    /// only changed from within lock(this). The awaiting methods run their blocking wait inside
    /// Task.Run.
    /// </summary>
    public class ListReader
    {
        #region Types
        /// <summary>
        /// Settings for one list. The user part is plain data with DefaultValue attributes. The two
        /// Type properties carry XmlIgnore, so they are persisted through their string-name
        /// counterparts.
        /// </summary>
        [Serializable]
        public class ListReaderConfig
        {
            #region User Config
            /// <summary>
            /// Copied into the entry parameter's ReadTimeout at construction and again when an
            /// entry read starts, and into the size parameter for old-style lists. A timeout then
            /// arrives as a READ_TIMEOUT status and counts as one retry.
            /// </summary>
            [Category("Reading"), Description("Timeout in milliseconds before declaring a timeout"), DefaultValue(8000)]
            public uint OperationTimeout { get; set; } = 8000;

            /// <summary>
            /// Number of resends after the first request. With 3, the request goes out once and is
            /// resent on each of the first three failures; the fourth failure ends the operation.
            /// The counter restarts for every new entry index, so each entry gets the full count.
            /// </summary>
            [Category("Reading"), Description("Number of retries of an operation before declaring it \"failed\""), DefaultValue(3)]
            public uint OperationRetryCount { get; set; } = 3;

            /// <summary>
            /// Only matters when an entry runs out of retries. True ends the read there. False
            /// skips the entry and requests the next index, so its slot stays null if later entries
            /// are stored.
            /// </summary>
            [Category("Reading"), Description("Unreadable entry ends reading process"), DefaultValue(false)]
            public bool UnreadableEntryEndsReading { get; set; } = false;

            /// <summary>
            /// With UnreadableEntryEndsReading set, this chooses how the read ends. True returns to
            /// IDLE, so the waiting call completes normally; false sets ERROR, so the waiting call
            /// throws.
            /// </summary>
            [Category("Reading"), Description("Don't generate an error on unreadable entry read abort"), DefaultValue(false)]
            public bool UnreadableEntryEndingReadIgnoreError { get; set; } = false;

            /// <summary>
            /// Checked by EraseListOnDevice before ERASE is sent; false makes that call throw
            /// NotSupportedException.
            /// </summary>
            [Category("Data"), Description("Flag if list on device can be erased (by us)"), DefaultValue(false)]
            public bool IsDeviceEraseable { get; set; } = false;

            /// <summary>
            /// Checked by RefreshListOnDevice before REFRESH is sent; false makes that call throw
            /// NotSupportedException.
            /// </summary>
            [Category("Data"), Description("Flag if list on device can be refreshed (by us)"), DefaultValue(false)]
            public bool IsDeviceRefreshable { get; set; } = false;


            [Category("Data"), Description("Flag if list is growing incremental like a linair logfile (and supports additional entry reading, or whole list must be reloaded)"), DefaultValue(false)]
            public bool IsGrowingIncremental { get; set; } = false;

            /// <summary>
            /// GetRemoteListSize takes any value above zero as the list size and makes no request
            /// to the device. Zero or the default -1 means the size is read from the device.
            /// </summary>
            [Category("Data"), Description("Set to size value to omit reading list size from device"), DefaultValue(-1)]
            public long FixedListSize { get; set; } = -1;

            /// <summary>
            /// Appears in brackets in every console log line written by this reader.
            /// </summary>
            [Category("Apperance"), Description("Name of the list"), DefaultValue("")]
            public string ListName { get; set; } = "";

            #endregion

            #region System Config
            /// <summary>
            /// Sets the width of the index field in every header and the reserved command marker.
            /// UInt16 gives 2 bytes and marker 0xFFFF; UInt32 gives 4 bytes and marker 0xFFFFFFFF.
            /// Other types pass the setter but throw later, when headers are parsed or commands are
            /// built.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public Type IndexDataType { get; set; } = typeof(ushort);
            /// <summary>
            /// A name without a dot is looked up as System.&lt;name&gt;, so UInt16 becomes
            /// System.UInt16. C# keywords such as ushort are not translated and fail the lookup.
            /// The getter returns the full name, which contains a dot and so resolves directly when
            /// read back. An unknown name throws after IndexDataType has been set to null.
            /// </summary>
            [Category("Data")]
            [Description("Datatype of index (used for requests). \r\nDefault: https://docs.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/built-in-types\r\n For custom types make plugin dll.")]
            public string IndexDataTypeName
            {
                get
                {
                    if (IndexDataType == null)
                    {
                        return "";
                    }
                    else
                    {
                        return IndexDataType.FullName;
                    }
                }
                set
                {
                    string name = value;
                    if (name.IndexOf('.') < 0)
                    {
                        IndexDataType = GetTypeEx("System." + name); //Base lib default
                    }
                    else
                    {
                        IndexDataType = GetTypeEx(name); //Custom lib default
                    }

                    if (IndexDataType == null)
                        throw new Exception("Invalid type name: " + name);
                }
            }


            /// <summary>
            /// The element type of ListData. It is created through Activator for every received
            /// entry, so it needs a public parameterless constructor.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public Type EntryDataType { get; set; } = typeof(DemoListReaderEntry); //Demo type
            /// <summary>
            /// Resolved the same way as IndexDataTypeName, then also required to derive from
            /// ListReaderEntry. If either check fails, the setter throws, but EntryDataType has
            /// already been replaced by then.
            /// </summary>
            [Category("Data")]
            [Description("Datatype of a list entry. that implements \"ListReaderEntry\" interface ")]
            public string EntryDataTypeName
            {
                get
                {
                    if (EntryDataType == null)
                    {
                        return "";
                    }
                    else
                    {
                        return EntryDataType.FullName;
                    }
                }
                set
                {
                    string name = value;
                    if (name.IndexOf('.') < 0)
                    {
                        EntryDataType = GetTypeEx("System." + name); //Base lib default
                    }
                    else
                    {
                        EntryDataType = GetTypeEx(name); //Custom lib default
                    }
                    if (EntryDataType == null)
                        throw new Exception("Invalid list EntryDataType name: " + name);

                    if (!typeof(ListReaderEntry).IsAssignableFrom(EntryDataType))
                        throw new Exception("Invalid entry type, implement ListReaderEntry interface");
                }
            }

            /// <summary>
            /// Type.GetType covers the calling assembly and the core library. Otherwise every
            /// assembly loaded into the AppDomain is searched, and the first one that defines the
            /// name wins. A plugin assembly that is not loaded yet yields null.
            /// </summary>
            private static Type GetTypeEx(string fullTypeName)
            {
                var currentAssembly = AppDomain.CurrentDomain.GetAssemblies();
                Type type = Type.GetType(fullTypeName);
                if (type == null)
                {
                    return currentAssembly.Select(a => a.GetType(fullTypeName)).FirstOrDefault(t => t != null);
                }
                return type;
            }
            #endregion
        }

        /// <summary>
        /// Values 0 to 3 are the command byte sent after the command marker and echoed back in
        /// replies. IDLE marks that no operation is running and is never sent.
        /// </summary>
        public enum ListCommand : int
        {
            IDLE = -1,
            READ_ENTRY = 0,
            LIST_SIZE = 1,
            ERASE = 2,
            REFRESH = 3
        }

        /// <summary>
        /// IDLE and ERROR are the terminal states that release a waiting call. The other states are
        /// set as each command or entry read is sent.
        /// </summary>
        public enum ListStatus : int
        {
            IDLE = 0,
            READING_SIZE = 1,
            READING_LIST_ENTRIES = 2,
            ERROR = 3,
            ERASING = 4,
            REFRESHING = 5
        }

        /// <summary>
        /// Snapshot built in OnNewListStatus. On IDLE and ERROR it is built after the operation
        /// state is reset, so RetryNumber and MaximumRetryNumber are 0 and CurrentEntryIndex is
        /// long.MinValue.
        /// </summary>
        public class ListReaderStatusEventArgs : EventArgs
        {
            public ListStatus Status { get; private set; }
            public uint RetryNumber { get; private set; }
            public uint MaximumRetryNumber { get; private set; }
            public long CurrentEntryIndex { get; private set; }

            public ListReaderStatusEventArgs(ListStatus Status, uint RetryNumber, uint MaximumRetryNumber, long currentEntryIndex)
            {
                this.Status = Status;
                this.RetryNumber = RetryNumber;
                this.MaximumRetryNumber = MaximumRetryNumber;
                this.CurrentEntryIndex = currentEntryIndex;
            }
        }
        /// <summary>
        /// Timing for the latest entry read, from StartReadingList to the next IDLE or ERROR
        /// reached while reading entries. DateTime.MinValue in a time field means not started or
        /// not finished.
        /// </summary>
        public class ListStatistics
        {
            private DateTime _statisticsListReadStartTime = DateTime.MinValue;
            private DateTime _statisticsListReadEndTime = DateTime.MinValue;
            private long _statisticsListReadStartIndex = 0;
            private long _statisticsListReadEndIndex = 0;
            private ListReader _listReader;
            internal ListStatistics(ListReader listReader)
            {
                _listReader = listReader;
            }
            /// <summary>
            /// Clears the end values, so the getters treat the read as running until EndMeasurement
            /// is called.
            /// </summary>
            internal void StartMeasurement(long startIndex)
            {
                _statisticsListReadStartTime = DateTime.Now;
                _statisticsListReadStartIndex = startIndex;

                _statisticsListReadEndTime = DateTime.MinValue;
                _statisticsListReadEndIndex = 0;
            }
            /// <summary>
            /// Receives the last index that was requested, whether or not its entry was stored.
            /// </summary>
            internal void EndMeasurement(long endIndex)
            {
                _statisticsListReadEndTime = DateTime.Now;
                _statisticsListReadEndIndex = endIndex;
            }

            /// <summary>
            /// Divides the loading time in ticks by the entry count; for example, 2 s over 10
            /// entries gives 200 ms. With no entries it returns zero instead of dividing.
            /// </summary>
            public TimeSpan GetAverageTimePerEntry()
            {
                long LoadedEntriesCount = GetLoadedEntriesCount();
                long LoadTime = GetListLoadingTime().Ticks;

                if (LoadedEntriesCount == 0) return new TimeSpan(0);
                return new TimeSpan(LoadTime / LoadedEntriesCount);
            }

            /// <summary>
            /// Returns zero before any read, the time since the start while a read runs, and the
            /// fixed span from start to end once it has finished.
            /// </summary>
            public TimeSpan GetListLoadingTime()
            {
                if (_statisticsListReadStartTime == DateTime.MinValue)
                {
                    return new TimeSpan(0);
                }
                else
                {
                    if (_statisticsListReadEndTime == DateTime.MinValue)
                    {
                        return DateTime.Now - _statisticsListReadStartTime;
                    }
                    else
                    {
                        return _statisticsListReadEndTime - (_statisticsListReadStartTime);
                    }
                }
            }

            /// <summary>
            /// While running, counts local entries beyond the start index; for example, 25 local
            /// items with start 20 gives 5. After the end, counts the inclusive index range; for
            /// example, start 0 and end 9 gives 10.
            /// </summary>
            public long GetLoadedEntriesCount()
            {
                if (_statisticsListReadEndTime == DateTime.MinValue)
                {
                    return _listReader.ListData.Count - _statisticsListReadStartIndex;
                }
                else
                {
                    return (_statisticsListReadEndIndex - _statisticsListReadStartIndex) + 1;
                }
            }
        }

        /// <summary>
        /// Base for every list element. The header (index and device status) is parsed here, and
        /// the remaining bytes go to the derived type's ParseByteArray. Header parsing reads the
        /// index type from the parent reader's settings, so SetParentListReader must run first.
        /// </summary>
        [MetadataType(typeof(ListReaderEntry))]
        public abstract class ListReaderEntry : ISelravoDatatype
        {
            /// <summary>
            /// Stays long.MinValue until a header is parsed. The reader stores the entry at this
            /// position in ListData.
            /// </summary>
            [Display(Name = "Entry Index", Order = -10, Description = "Index number of the entry on the device")]
            public long EntryIndex { get; private set; } = long.MinValue;

            /// <summary>
            /// Taken from the 16-bit status field of the header. ListReader treats 0 as success for
            /// command replies.
            /// </summary>
            [Display(Name = "Entry Status", Order = -9, Description = "Read status of the entry on the device")]
            public StandardResultCode.ErrorNumbers EntryStatus { get; private set; } = (StandardResultCode.ErrorNumbers)StandardResultCode.ErrorNumbers.STATUS_IGNORE;
            protected ListReader _parentListReader = null;
            public ListReaderEntry() { }
            public ListReaderEntry(ListReader parentListReader) { SetParentListReader(parentListReader); }
            /// <summary>
            /// Calls OnParentListReaderSet each time, so derived types can read the parent's
            /// settings once the link exists.
            /// </summary>
            protected internal void SetParentListReader(ListReader parentListReader)
            {
                _parentListReader = parentListReader;
                OnParentListReaderSet(_parentListReader);
            }
            protected internal void SetEntryHeaderValues(long index, StandardResultCode.ErrorNumbers status)
            {
                EntryIndex = index;
                EntryStatus = status;
            }

            /// <summary>
            /// Parses the header first, then hands the bytes after the header to ParseByteArray.
            /// </summary>
            protected internal void ParseEntryFromByteArray(byte[] data, int index = 0)
            {
                int current = index;
                current += ParseEntryHeaderFromByteArray(data, current);
                ParseByteArray(data, current);
            }
            /// <summary>
            /// The header starts at index: the entry index as UInt16 (2 bytes) or UInt32 (4 bytes),
            /// then a 16-bit status, all in BitConverter's machine byte order. Example with UInt16
            /// on a little-endian machine: 05 00 00 00 AB CD gives index 5 and status 0, returns 4,
            /// and ParseByteArray starts at AB. The return value lets derived types extend the
            /// header.
            /// </summary>
            protected internal virtual int ParseEntryHeaderFromByteArray(byte[] data, int index = 0)
            {
                int bytesRead = 0;
                long newIndex;
                if (_parentListReader.Settings.IndexDataType == typeof(uint))
                {
                    newIndex = BitConverter.ToUInt32(data, index + bytesRead); bytesRead += 4;
                }
                else if (_parentListReader.Settings.IndexDataType == typeof(ushort))
                {
                    newIndex = BitConverter.ToUInt16(data, index + bytesRead); bytesRead += 2;
                }
                else
                {
                    throw new Exception("Unsupported entry index type");
                }
                StandardResultCode.ErrorNumbers newStatus = (StandardResultCode.ErrorNumbers)BitConverter.ToInt16(data, index + bytesRead); bytesRead += 2; //Should be 0 for valid entry
                SetEntryHeaderValues(newIndex, newStatus);
                return bytesRead;
            }

            public abstract void ParseByteArray(byte[] data, int index);
            public abstract byte[] ToByteArray();
            public abstract void Parse(string value);
            public abstract string GetDocumentation();
            public virtual void OnParentListReaderSet(ListReader parentListReader) { }
        }

        /// <summary>
        /// Keeps every byte after the header unchanged and shows it as hex text.
        /// </summary>
        [MetadataType(typeof(DemoListReaderEntry))]
        public class DemoListReaderEntry : ListReaderEntry
        {
            /// <summary>
            /// BitConverter.ToString gives dash-separated hex, for example AB-CD; empty data gives
            /// an empty string.
            /// </summary>
            [Display(Name = "ID", Order = 10, Description = "Data of this entry")]
            public string XDataAsString
            {
                get
                {
                    return BitConverter.ToString(Data);
                }
            }
            private byte[] Data { get; set; } = new byte[0];
            /// <summary>
            /// Copies from index to the end. When nothing follows the header, the previous Data
            /// (initially empty) is kept.
            /// </summary>
            public override void ParseByteArray(byte[] data, int index)
            {
                int length = data.Length - index;
                if (length > 0)
                {
                    byte[] newData = new byte[length];
                    System.Buffer.BlockCopy(data, index, newData, 0, length);
                    Data = newData;
                }
            }

            public override byte[] ToByteArray()
            {
                throw new NotImplementedException();
            }

            public override void Parse(string value)
            {
                throw new NotImplementedException();
            }

            public override string GetDocumentation()
            {
                return "ListReader demo entry";
            }
        }
        /// <summary>
        /// Parsed form of a command reply: a header with the marker as index, then the command
        /// byte, then an optional parameter. Example with UInt16 on little-endian: FF FF 00 00 01
        /// 0A 00 parses as status 0, command LIST_SIZE and parameter 0A 00, which ListReader reads
        /// as size 10.
        /// </summary>
        public class ListCommandResponse : ListReaderEntry
        {
            public ListCommand Command { get; private set; }
            public byte[] ResponseParameter { get; private set; }
            public ListCommandResponse(ListReader parentListReader) : base(parentListReader)
            { }
            /// <summary>
            /// Needs at least one byte after the header. When only the command byte is present,
            /// ResponseParameter stays null.
            /// </summary>
            public override void ParseByteArray(byte[] data, int index)
            {
                if (data.Length - index >= 1)
                {
                    Command = (ListCommand)data[index];
                    int length = data.Length - index - 1;
                    if (length > 0)
                    {
                        byte[] newData = new byte[length];
                        System.Buffer.BlockCopy(data, index + 1, newData, 0, length);
                        ResponseParameter = newData;
                    }

                }
            }

            public override byte[] ToByteArray()
            {
                throw new NotImplementedException();
            }

            public override void Parse(string value)
            {
                throw new NotImplementedException();
            }

            public override string GetDocumentation()
            {
                return "ListReader command response type";
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Both events are raised through BeginInvoke, one asynchronous call per subscriber, so
        /// handlers run on other threads.
        /// </summary>
        public event ListChanged ListChangedEvent;
        public event ListStatusChanged NewListStatusEvent;
        #endregion
        #region Members
        /// <summary>
        /// Created in the constructor as a SortableThreadedBindingList of EntryDataType and indexed
        /// by device entry index, with gaps filled by null. This class changes it only under
        /// lock(this).
        /// </summary>
        public IBindingList ListData;
        #endregion
        #region Properties
        public ListReaderConfig Settings { get; private set; }
        /// <summary>
        /// The last size reported or configured, narrowed from the stored long to uint.
        /// </summary>
        public uint RemoteListSize { get { return (uint)_remoteListSize; } }
        public ListStatus Status { get; private set; }
        public ListStatistics Statistics { get; private set; }
        public ParameterInterfaceDevice ParentDevice { get; private set; }
        #endregion
        #region Local Vars
        private Parameter _listSizeParameter; //Only for old style lists
        /// <summary>
        /// Set by which public constructor is used. In the old style, commands other than entry
        /// reads go to _listSizeParameter, and every value on the entry parameter is treated as an
        /// entry.
        /// </summary>
        private bool _isOldStyleList = false;
        /// <summary>
        /// Carries entry reads (the index value) and, in the framed form, command requests. Its
        /// value and status events feed the callbacks.
        /// </summary>
        private Parameter _listEntryParameter;

        /// <summary>
        /// Assigned only in SetNewRemoteListSize; it is 0 until a size is known.
        /// </summary>
        private long _remoteListSize = 0;
        /// <summary>
        /// Index of the entry being requested, or long.MinValue when no entry read runs. It is
        /// reset in OnNewListStatus on IDLE or ERROR.
        /// </summary>
        private long _currentReadingIndex = long.MinValue;
        /// <summary>
        /// The command in progress. While it is not IDLE, DoListCommandRequest refuses any
        /// different command as busy.
        /// </summary>
        private volatile ListCommand _currentOperation = ListCommand.IDLE;
        private volatile uint _currentOperationRetry = 0;
        private volatile uint _currentOperationMaximumRetries = 0;
        /// <summary>
        /// Reset before each request and set when the operation reaches IDLE or ERROR or is
        /// aborted. WaitForOperationDone blocks on it.
        /// </summary>
        private ManualResetEvent _operationDoneResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// While set, DoListCommandRequest sends nothing and the next WaitForOperationDone throws.
        /// Every public operation clears it when it starts.
        /// </summary>
        private volatile bool _abortOperation = false;
        #endregion
        #region Constructor
        /// <summary>
        /// Framed-command form: size, erase and refresh all go through the entry parameter.
        /// </summary>
        public ListReader(ListReaderConfig listReaderSettings, Parameter listEntryParameter, ParameterInterfaceDevice parentDevice = null) :
            this(false, listReaderSettings, listEntryParameter, null, parentDevice)
        { } //this(oldStye = false)

        /// <summary>
        /// Old-style form: the size parameter supplies the list size and is used for erase; refresh
        /// is not supported.
        /// </summary>
        public ListReader(ListReaderConfig listReaderSettings, Parameter listEntryParameter, Parameter listSizeParameter, ParameterInterfaceDevice parentDevice = null) :
            this(true, listReaderSettings, listEntryParameter, listSizeParameter, parentDevice)
        { } //this(oldStye = true)

        /// <summary>
        /// Validates the arguments, logging each failure before throwing. It then builds ListData,
        /// which must exist before ClearLocalList and before any event handler runs, hooks the
        /// parameter events and publishes IDLE.
        /// </summary>
        private ListReader(bool oldStyleList, ListReaderConfig listReaderSettings, Parameter listEntryParameter, Parameter listSizeParameter, ParameterInterfaceDevice parentDevice = null)
        {
            _isOldStyleList = oldStyleList;
            Settings = listReaderSettings;
            _listEntryParameter = listEntryParameter;
            _listSizeParameter = listSizeParameter;
            ParentDevice = parentDevice;

            #region Parameter check
            if (Settings == null)
            {
                // Settings is null on this path, so the null-conditional only keeps the log line
                // from throwing.
                Console.WriteLine(GetType().Name + "[" + Settings?.ListName + "] - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Invalid argument: No settings");
                throw new Exception("Invalid argument: No settings");
            }
            if (_listEntryParameter == null)
            {
                Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Invalid argument: No list entry parameter");
                throw new Exception("Invalid argument: No list entry parameter");
            }
            else if (_listEntryParameter.ValueType != typeof(byte[]))
            {
                Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Invalid argument: Invalid entry parameter type, use byte[] type");
                throw new Exception("Invalid argument: Invalid entry parameter type, use byte[] type");
            }
            if (_isOldStyleList)
            {
                if (_listSizeParameter == null)
                {
                    Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Invalid argument: No list size parameter");
                    throw new Exception("Invalid argument: No list size parameter");
                }
            }
            #endregion
            // The element type is known only at run time, so the generic list type is closed with
            // EntryDataType through reflection.
            ListData = (IBindingList)Activator.CreateInstance(typeof(SortableThreadedBindingList<>).MakeGenericType(Settings.EntryDataType));
            ClearLocalList();
            Statistics = new ListStatistics(this);
            _listEntryParameter.ReadTimeout = Settings.OperationTimeout;
            _listEntryParameter.NewValueEvent += NewListAccessParameterValueReceived;
            // The same status handler serves both parameters, so a timeout on either one retries
            // _currentOperation.
            _listEntryParameter.NewStatusEvent += NewListEntryParameterStatus;
            if (_isOldStyleList)
            {
                _listSizeParameter.ReadTimeout = Settings.OperationTimeout;
                _listSizeParameter.NewValueEvent += NewParameterListSizeValueReceived;
                _listSizeParameter.NewStatusEvent += NewListEntryParameterStatus;
            }
            // Publishing IDLE also sets the done event; every operation resets it before use.
            OnNewListStatus(ListStatus.IDLE);
        }
        #endregion
        #region Public
        /// <summary>
        /// Full reload: clears the local list, asks for the size, then reads from index 0. A failed
        /// size request is caught here, so no entries are read. A failure or abort during the entry
        /// read surfaces as the exception from WaitForOperationDone. At the end, Status is set to
        /// IDLE directly, without raising an event.
        /// </summary>
        public async Task ReadListFromDevice()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " ReadListFromDevice");
            _abortOperation = false;
            bool getAmountOk = false;
            ClearLocalList();
            try
            {
                await GetRemoteListSize();
                getAmountOk = true;
            } catch
            {
                getAmountOk = false;
            }
            // Stops here without reading entries after an abort during the size request, including
            // one set by WaitForOperationDone when the size request ends in ERROR.
            if (_abortOperation) return;

            if (getAmountOk)
            {
                await Task.Run(() =>
                {
                    lock (this)
                    {
                        // The reset happens while holding the lock and before the request goes
                        // out. Callbacks also take lock(this), so a fast reply cannot set the
                        // event before the reset, and its signal is not lost.
                        _operationDoneResetEvent.Reset();
                        StartReadingList(0);
                    }
                    WaitForOperationDone();
                });
            }
            Status = ListStatus.IDLE;
        }
        /// <summary>
        /// Incremental read: refreshes the size and resumes at the last local index, so that entry
        /// is read again and overwritten in place. For example, with 10 local entries and a remote
        /// size of 15, indexes 9 to 14 are requested. Unlike ReadListFromDevice, a failed size
        /// request reaches the caller.
        /// </summary>
        public async Task ReadNewEntriesFromDevice()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " ReadNewEntriesFromDevice");
            _abortOperation = false;
            await GetRemoteListSize();
            if (_abortOperation) return;
            await Task.Run(() =>
            {
                lock (this)
                {
                    _operationDoneResetEvent.Reset();
                    if (ListData.Count > 0)
                    {
                        // When local and remote sizes are equal, only the last entry is read
                        // again. If the remote list shrank below that index, StartReadingList goes
                        // straight to IDLE.
                        StartReadingList((uint)ListData.Count - 1);
                    }
                    else
                    {
                        StartReadingList(0);
                    }
                }
                WaitForOperationDone();
            });
        }
        /// <summary>
        /// Can be called from any thread. Setting the event releases a blocked wait, which then
        /// throws because the flag is set. Later callbacks send no further requests, because
        /// DoListCommandRequest returns early while the flag is set.
        /// </summary>
        public void AbortOperation()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " AbortOperation");
            _abortOperation = true;
            _operationDoneResetEvent.Set(); //break in case it's busy
        }
        /// <summary>
        /// Returns the size once the operation has ended; a failed or aborted request throws from
        /// WaitForOperationDone instead. It clears the abort flag itself, so calling it from the
        /// read methods also discards an abort made just before.
        /// </summary>
        public async Task<uint> GetRemoteListSize()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " GetRemoteListSize");
            _abortOperation = false;
            // A fixed size makes no request. SetNewRemoteListSize may itself start an entry read
            // when nothing is running and the previous size was 0.
            if (Settings.FixedListSize > 0)
            {
                lock (this)
                {
                    SetNewRemoteListSize(Settings.FixedListSize);
                }
            }
            else
            {
                await Task.Run(() =>
                {
                    lock (this)
                    {
                        _operationDoneResetEvent.Reset();

                        DoListCommandRequest(ListCommand.LIST_SIZE);
                    }
                    WaitForOperationDone();
                });
                //If operation failed, an exception is thrown 
            }
            return (uint)_remoteListSize;
        }

        /// <summary>
        /// When erase is not allowed, the NotSupportedException thrown inside the task reaches the
        /// caller through the await. Completion comes from a status-0 reply to ERASE in the framed
        /// form, or from the next size value while ERASING in the old style. The old style clears
        /// the local list when the erase is sent.
        /// </summary>
        public async Task EraseListOnDevice()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " GetRemoteListSize");
            _abortOperation = false;
            await Task.Run(() =>
            {
                lock (this)
                {
                    _operationDoneResetEvent.Reset();
                    if (Settings.IsDeviceEraseable)
                    {
                        DoListCommandRequest(ListCommand.ERASE);
                    }
                    else
                    {
                        throw new NotSupportedException("Erase not supported");
                    }
                }
                WaitForOperationDone();
            });
        }

        /// <summary>
        /// Once the device signals that the refresh is done, the whole list is reloaded through
        /// ReadListFromDevice. A size value arriving while REFRESHING also ends the refresh in
        /// SetNewRemoteListSize. The old style rejects REFRESH with NotSupportedException.
        /// </summary>
        public async Task RefreshListOnDevice()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " RefreshListOnDevice");
            _abortOperation = false;
            await Task.Run(() =>
            {
                // Like erase, the event is reset under the lock before the command goes out.
                lock (this)
                {
                    _operationDoneResetEvent.Reset();
                    if (Settings.IsDeviceRefreshable)
                    {
                        DoListCommandRequest(ListCommand.REFRESH);
                    }
                    else
                    {
                        throw new NotSupportedException("Refresh not supported");
                    }
                }
                WaitForOperationDone();
            });
            await ReadListFromDevice();
        }

        /// <summary>
        /// Also called when the remote size becomes 0 and when an old-style erase is sent. It
        /// raises ListChangedEvent even when the list was already empty.
        /// </summary>
        public void ClearLocalList()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " ClearLocalList");
            lock (this)
            {
                ListData.Clear();
            }
            OnListChanged();
        }
        #endregion
        #region private
        /// <summary>
        /// Example: with remote size 5, start 5 has nothing to read and goes straight to IDLE,
        /// which releases the waiter. Start 2 begins timing and requests index 2; after that, each
        /// stored entry requests the next.
        /// </summary>
        private void StartReadingList(uint startIndex = 0)
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " Start ReadList from Index: " + startIndex);
            if (startIndex >= _remoteListSize) //Nothing to read
            {
                OnNewListStatus(ListStatus.IDLE);
            }
            else
            {
                _listEntryParameter.ReadTimeout = Settings.OperationTimeout;
                Statistics.StartMeasurement(startIndex);
                DoListCommandRequest(ListCommand.READ_ENTRY, entryReadIndex: startIndex);
            }
        }
        /// <summary>
        /// Has no timeout of its own. It is released only when OnNewListStatus reaches IDLE or
        /// ERROR, or by AbortOperation. On ERROR or abort it sets the abort flag, publishes ERROR
        /// again and throws to the awaiting method.
        /// </summary>
        private void WaitForOperationDone()
        {
            _operationDoneResetEvent.WaitOne();
            if (Status == ListStatus.ERROR || _abortOperation)
            {
                _abortOperation = true;
                OnNewListStatus(ListStatus.ERROR);
                throw new Exception("(Requested) Error abort");
            }
        }
        #endregion
        #region Callbacks
        /// <summary>
        /// Only READ_TIMEOUT matters here; it resends the current command as a retry. When retries
        /// run out, DoListCommandRequest publishes ERROR or IDLE before throwing, and the exception
        /// is dropped here.
        /// </summary>
        private void NewListEntryParameterStatus(Parameter sender, Parameter.NewStatusEventArgs e)
        {
            lock (this)
            {
                try
                {
                    if (e.newStatus == Parameter.ParameterStatus.READ_TIMEOUT)
                    {
                        if (_currentOperation != ListCommand.IDLE)
                        {
                            DoListCommandRequest(_currentOperation, true);
                        }
                        else
                        {
                            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Ignoring read timeout (Idle)");
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Handles every value arriving on the entry parameter. In the new style, a value whose
        /// index field equals the marker is a command reply that settles LIST_SIZE, ERASE or
        /// REFRESH; anything else is taken as an entry for the index being read. Exceptions are
        /// logged and not rethrown to the parameter.
        /// </summary>
        private void NewListAccessParameterValueReceived(Parameter sender, Parameter.NewValueEventArgs e)
        {
            lock (this)
            {
                try
                {
                    if (!typeof(byte[]).IsAssignableFrom(e.newValue.GetType()))
                    {
                        Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Exception: Invalid List item type. Cannot be assigned from byte[]");
                        return;
                    }
                    byte[] data = (byte[])e.newValue;
                    // In the old style every value is an entry, even one whose index field equals
                    // the marker.
                    if (IsListCommandIndex(data, 0) && !_isOldStyleList) //Has command header
                    {
                        ListCommandResponse response = new ListCommandResponse(this);
                        response.ParseEntryFromByteArray(((byte[])e.newValue));
                        Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " -  CurrentOperation: " + _currentOperation + " CommandResponse: " + response.ToString());
                        // A reply for a different command resends the current one as a retry.
                        if (response.Command == _currentOperation)
                        {
                            // Status 0 means success. For LIST_SIZE, SetNewRemoteListSize moves
                            // READING_SIZE to IDLE, which releases the waiter.
                            if (response.EntryStatus == 0)
                            {
                                if (response.Command == ListCommand.LIST_SIZE)
                                {
                                    // The size parameter is read with the same width as an index,
                                    // for example 2 bytes for UInt16.
                                    object sizeData = ByteDataToIndexType(response.ResponseParameter, 0);
                                    SetNewRemoteListSize(Convert.ToInt64(sizeData));
                                }
                                else if (response.Command == ListCommand.ERASE || response.Command == ListCommand.REFRESH)
                                {
                                    OnNewListStatus(ListStatus.IDLE);
                                }
                            }
                            else
                            {
                                // A nonzero device status fails the command without any retry.
                                OnNewListStatus(ListStatus.ERROR);
                            }
                        }
                        else
                        {
                            DoListCommandRequest(_currentOperation, true);
                        }
                    }
                    else
                    {
                        Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - EntryReceived");
                        // Entries are accepted only while an entry read runs; values arriving at
                        // other times are logged and dropped.
                        if (_currentReadingIndex != long.MinValue && _currentOperation == ListCommand.READ_ENTRY)
                        {
                            try
                            {
                                // A fresh instance of the configured entry type is made for each
                                // reply. Its parent is set before parsing, because the header
                                // width comes from the parent's settings.
                                ListReaderEntry newItem = (ListReaderEntry)Activator.CreateInstance(Settings.EntryDataType);
                                newItem.SetParentListReader(this);
                                newItem.ParseEntryFromByteArray((byte[])e.newValue);

                                // The index in the reply must match the requested one. A stale or
                                // wrong reply is ignored, and the request is resent as a retry.
                                if (newItem.EntryIndex == _currentReadingIndex)
                                {
                                    // The entry is stored, then the next index is requested, which
                                    // restarts the retry count.
                                    InsertEntryAtIndex(newItem.EntryIndex, newItem);
                                    RequestNextEntry(_currentReadingIndex);
                                }
                                else
                                {
                                    Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Ignored unexpected entry index: " + newItem.EntryIndex + " expecting index: " + _currentReadingIndex);
                                    DoListCommandRequest(_currentOperation, true);
                                }
                            }
                            catch (Exception e1)
                            {
                                Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Exception - Failed to generate entry: " + e1.Message);
                                DoListCommandRequest(_currentOperation, true);
                            }
                        }
                        else
                        {
                            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Ignoring entry value (not reading)");
                        }
                    }
                }
                catch (Exception e1)
                {
                    Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Exception: " + e1.Message);
                }
            }
        }
        /// <summary>
        /// Any value from the old-style size parameter, requested or not, goes to
        /// SetNewRemoteListSize unless an abort is pending.
        /// </summary>
        private void NewParameterListSizeValueReceived(Parameter sender, Parameter.NewValueEventArgs e)
        {
            lock (this)
            {
                if (_abortOperation) return;
                if (_isOldStyleList)
                {
                    SetNewRemoteListSize(Convert.ToInt64(e.newValue));
                }
            }
        }
        private void SetNewRemoteListSize(long newListSize)
        {
            // Every caller holds lock(this). After storing the size it decides what follows: a
            // size of 0 clears the local list; REFRESHING, ERASING and READING_SIZE end in IDLE,
            // which releases the waiting call; otherwise only ListChangedEvent is raised.
            long oldSize = _remoteListSize;
            _remoteListSize = newListSize;
            if (oldSize != _remoteListSize)
            {
                Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " RemoteListSize: " + oldSize + " -> " + _remoteListSize + " items");
            }

            // When nothing is running and the size goes from 0 to a positive value, an entry read
            // from index 0 starts on its own. This happens, for example, when a size value arrives
            // without a request or a fixed size is first applied.
            if (
                (_currentOperation == ListCommand.IDLE) &&
                (oldSize == 0) && (_remoteListSize > 0)
                ) //Trigger read restart (timeout fixer)
            { StartReadingList(); }

            //Shortcut. if list is empty remove all local items, no need to erase local list
            if (_remoteListSize == 0) { ClearLocalList(); }

            //trigger idle when ready 
            if (
                (Status == ListStatus.REFRESHING))
            {
                //Don't start an incremental list read, our command was refresh.
                OnNewListStatus(ListStatus.IDLE);
            }
            else if (
                (_currentReadingIndex >= _remoteListSize && (_currentOperation == ListCommand.IDLE))
                || (Status == ListStatus.ERASING) || (Status == ListStatus.READING_SIZE)
                )
            {
                //Done reading all (new) entries 
                OnNewListStatus(ListStatus.IDLE);
            }
            else //Default trigger
            {
                // Reached during an entry read, so a size change does not end the read.
                // RequestNextEntry checks the new size before each request.
                OnListChanged();
            }
        }

        /// <summary>
        /// Places an entry at its device index. An index inside the list replaces that element; an
        /// index past the end pads with null first. For example, with 3 items and index 5, two
        /// nulls are added (count 5) and the entry is inserted at 5. A type mismatch is only
        /// logged, not rejected.
        /// </summary>
        private void InsertEntryAtIndex(long index, ListReaderEntry newEntryValue)
        {
            int newEntryIndex = (int)index;
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - ListData[" + newEntryIndex + "] = " + (newEntryValue != null ? newEntryValue.ToString() : "NULL"));
            if (!Settings.EntryDataType.IsAssignableFrom(newEntryValue.GetType()))
            {
                Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Invalid entry type: " + newEntryValue.GetType());
            }
            lock (this)
            {
                if (newEntryIndex < ListData.Count)
                {
                    ListData[newEntryIndex] = Convert.ChangeType(newEntryValue, Settings.EntryDataType);
                }
                else
                {
                    if (newEntryIndex > ListData.Count)
                    {
                        int diff = newEntryIndex - ListData.Count;
                        Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - GrowList " + (diff) + " items");
                        for (int i = 0; i < (diff); i++)
                        {
                            ListData.Add(null);
                        }
                    }
                    ListData.Insert(newEntryIndex, newEntryValue);
                }
            }
            OnListChanged();
        }

        /// <summary>
        /// Continues the read only while the next index is below the remote size, no abort is
        /// pending and the status is still READING_LIST_ENTRIES; otherwise IDLE ends the read. For
        /// example, with size 3, after index 2 the check 3 &lt; 3 fails and the read completes.
        /// </summary>
        private void RequestNextEntry(long currentIndex)
        {
            lock (this)
            {
                if (currentIndex + 1 < _remoteListSize && !_abortOperation && Status == ListStatus.READING_LIST_ENTRIES)
                {
                    DoListCommandRequest(ListCommand.READ_ENTRY, entryReadIndex: currentIndex + 1);
                }
                else
                {
                    OnNewListStatus(ListStatus.IDLE);
                }
            }
        }
        /// <summary>
        /// Sends one command and keeps the retry count. A fresh call resets the counter and takes
        /// the maximum from the settings; a retry increments it and gives up once past the maximum.
        /// Resending the running command is allowed, but a different one throws Busy. Nothing is
        /// sent while an abort is pending.
        /// </summary>
        private void DoListCommandRequest(ListCommand listCommand, bool isRetry = false, byte[] commandParameter = null, long entryReadIndex = long.MinValue)
        {
            lock (this)
            {
                if (_abortOperation) return;
                if (_currentOperation != ListCommand.IDLE && _currentOperation != listCommand)
                {
                    Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Exception: Busy");
                    throw new Exception("Busy");
                }
                _currentOperation = listCommand;

                if (isRetry)
                {
                    _currentOperationRetry++;
                    if (_currentOperationRetry > _currentOperationMaximumRetries)
                    {
                        // Commands other than entry reads fail outright: ERROR releases the
                        // waiter, which then throws, and this exception goes to whoever called the
                        // retry.
                        if (_currentOperation != ListCommand.READ_ENTRY)
                        {
                            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Command: " + listCommand + " Failed (Out of retries)");
                            OnNewListStatus(ListStatus.ERROR);
                            throw new Exception("Command: " + listCommand + " Failed (Out of retries)");
                        }
                        else //Not a fatal error, assume end of list on unreadable entry
                        {
                            // An entry that has used up its retries is handled according to the
                            // two UnreadableEntry settings. Skipping calls RequestNextEntry with
                            // the failed index, so the read resumes at the following one.
                            if (Settings.UnreadableEntryEndsReading)
                            {
                                if (Settings.UnreadableEntryEndingReadIgnoreError)
                                {
                                    Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Invalid Entry: Abort read without error");
                                    OnNewListStatus(ListStatus.IDLE);
                                }
                                else
                                {
                                    OnNewListStatus(ListStatus.ERROR);
                                    Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Invalid Entry: Abort read with error");
                                    throw new Exception("Command: " + listCommand + " Failed (Invalid entry)");
                                }
                            }
                            else
                            {
                                RequestNextEntry(_currentReadingIndex);
                            }
                            // Nothing is sent for the failed entry itself.
                            return;
                        }
                    }
                }
                else
                {
                    _currentOperationRetry = 0; //This is a fresh run
                    _currentOperationMaximumRetries = Settings.OperationRetryCount;
                }
                // Entry reads send the index value itself, converted to the index type; for
                // example, 7 becomes a UInt16 7. A retry passes no index and resends the stored
                // _currentReadingIndex.
                if (listCommand == ListCommand.READ_ENTRY)
                {
                    if (entryReadIndex != long.MinValue)
                        _currentReadingIndex = entryReadIndex;
                    OnNewListStatus(ListStatus.READING_LIST_ENTRIES);
                    _listEntryParameter.Read(Convert.ChangeType(_currentReadingIndex, Settings.IndexDataType));
                }
                else
                {
                    if (!_isOldStyleList)
                    {
                        // The frame is the marker bytes, then the command byte, then the optional
                        // parameter. With UInt16, for example, LIST_SIZE goes out as FF FF 01 and
                        // ERASE as FF FF 02.
                        byte[] cmdIndex = GetListCommandIndex();
                        int parameterLength = 0;
                        if (commandParameter != null)
                        {
                            parameterLength = commandParameter.Length;
                        }
                        byte[] commandData = new byte[cmdIndex.Length + 1 + parameterLength];
                        System.Buffer.BlockCopy(cmdIndex, 0, commandData, 0, cmdIndex.Length);
                        commandData[cmdIndex.Length] = (byte)listCommand;
                        if (commandParameter != null)
                        {
                            System.Buffer.BlockCopy(commandParameter, 0, commandData, cmdIndex.Length + 1, commandParameter.Length);
                        }
                        // The status is set before the request is sent, so the reply handler and
                        // SetNewRemoteListSize see the matching state.
                        switch (listCommand)
                        {
                            case ListCommand.LIST_SIZE:
                                OnNewListStatus(ListStatus.READING_SIZE);
                                break;
                            case ListCommand.ERASE:
                                OnNewListStatus(ListStatus.ERASING);
                                break;
                            case ListCommand.REFRESH:
                                OnNewListStatus(ListStatus.REFRESHING);
                                break;
                        }
                        _listEntryParameter.Read(commandData);
                    }
                    else //Old Style, need to redirect commands to the SIZE parameter
                    {
                        // The size parameter serves LIST_SIZE and ERASE. Erase requires it to be
                        // READWRITE, calls Read with 0 and clears the local list at once. Either
                        // operation completes with the next size value.
                        switch (listCommand)
                        {
                            case ListCommand.LIST_SIZE:
                                OnNewListStatus(ListStatus.READING_SIZE);
                                _listSizeParameter.ReadTimeout = Settings.OperationTimeout;
                                _listSizeParameter.Read();
                                break;
                            case ListCommand.ERASE:
                                if (_listSizeParameter.AccessType != Parameter.Access.READWRITE)
                                {
                                    throw new Exception("List is not eraseable");
                                }
                                OnNewListStatus(ListStatus.ERASING);
                                _listSizeParameter.Read(0);
                                ClearLocalList();
                                break;
                            default:
                                throw new NotSupportedException("Operation not supported on old style list");
                        }
                    }
                }
                Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - Command: " + listCommand + " Retry " + _currentOperationRetry + "/" + _currentOperationMaximumRetries);
            }
        }

        #endregion
        #region Internal Funcs
        /// <summary>
        /// True when the index field holds the type's maximum value, so 65535 (UInt16) or
        /// 4294967295 (UInt32) cannot be used as an entry index. Any other index type throws from
        /// ByteDataToIndexType.
        /// </summary>
        private bool IsListCommandIndex(byte[] data, int index)
        {
            object dataVal = ByteDataToIndexType(data, index);
            if (Settings.IndexDataType == typeof(uint))
            {
                if ((uint)dataVal == uint.MaxValue)
                {
                    return true;
                }
            }
            else if (Settings.IndexDataType == typeof(ushort))
            {
                if ((ushort)dataVal == ushort.MaxValue)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Reads an index-width value with BitConverter, boxed as UInt16 or UInt32. BitConverter
        /// throws if fewer bytes remain than that width.
        /// </summary>
        private object ByteDataToIndexType(byte[] data, int index)
        {
            if (Settings.IndexDataType == typeof(uint))
            {
                return BitConverter.ToUInt32(data, index);
            }
            else if (Settings.IndexDataType == typeof(ushort))
            {
                return BitConverter.ToUInt16(data, index);
            }
            else
            {
                throw new NotSupportedException("Invalid index data type");
            }
        }

        /// <summary>
        /// The marker that prefixes every framed command, as bytes in BitConverter's machine order.
        /// </summary>
        private byte[] GetListCommandIndex()
        {
            if (Settings.IndexDataType == typeof(uint))
            {
                return BitConverter.GetBytes(uint.MaxValue);
            }
            else if (Settings.IndexDataType == typeof(ushort))
            {
                return BitConverter.GetBytes(ushort.MaxValue);
            }
            else
            {
                throw new Exception("Unsupported entry index type");
            }
        }

        /// <summary>
        /// Central state change. IDLE and ERROR finish the operation: entry-read timing is closed,
        /// the operation, retry and index state are reset, and the done event is set. Subscribers
        /// then get a snapshot, and ListChangedEvent is raised, all under lock(this).
        /// </summary>
        private void OnNewListStatus(ListStatus newStatus)
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - NewListStatus: " + newStatus + " LocalSize: " + ListData.Count + " RemoteSize: " + _remoteListSize);
            lock (this)
            {
                // The status is set before any waiter is released, so a released waiter sees it.
                Status = newStatus;
                if (newStatus == ListStatus.IDLE || newStatus == ListStatus.ERROR)
                {
                    // Checked before _currentOperation is reset below, because afterwards it is
                    // always IDLE.
                    if (_currentOperation == ListCommand.READ_ENTRY)
                    {
                        Statistics.EndMeasurement(_currentReadingIndex);
                    }
                    _currentOperation = ListCommand.IDLE;
                    _currentOperationMaximumRetries = 0;
                    _currentOperationRetry = 0;
                    _currentReadingIndex = long.MinValue;
                    _operationDoneResetEvent.Set(); //Break wait
                }
                if (NewListStatusEvent != null)
                {
                    ListReaderStatusEventArgs eventArg = new ListReaderStatusEventArgs(Status, _currentOperationRetry, _currentOperationMaximumRetries, _currentReadingIndex);
                    // Each subscriber is started asynchronously, so a handler does not run while
                    // this caller holds the lock.
                    foreach (var del in NewListStatusEvent.GetInvocationList())
                    {
                        ((ListStatusChanged)del).BeginInvoke(this, eventArg, null, null);
                    }
                }
                OnListChanged();
            }
        }
        /// <summary>
        /// Raised after status changes, clears, inserts and size updates. Subscribers are started
        /// asynchronously, and any exception from starting them is ignored.
        /// </summary>
        private void OnListChanged()
        {
            Console.WriteLine(GetType().Name + "[" + Settings.ListName + "] - " + MethodBase.GetCurrentMethod().Name + " - ListChangedEvent");
            try
            {
                if (ListChangedEvent != null)
                {
                    foreach (var del in ListChangedEvent.GetInvocationList())
                    {
                        ((ListChanged)del).BeginInvoke(this, null, null);
                    }
                }
            }
            catch { }
        }
        #endregion
        #region Internal

        /// <summary>
        /// Returns the entry parameter and, for the old style, the size parameter. The event
        /// handlers attached in the constructor are not removed here.
        /// </summary>
        internal List<Parameter> GetUsedParameters()
        {
            List<Parameter> result = new List<Parameter>();
            //Get used parameter, so it can be cleaned up later
            if (_listEntryParameter != null)
                result.Add(_listEntryParameter);
            if (_listSizeParameter != null)
                result.Add(_listSizeParameter);
            return result;
        }

        #endregion
    }
}
