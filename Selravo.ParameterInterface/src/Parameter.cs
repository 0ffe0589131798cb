/*
 * Models one device parameter whose value lives on remote hardware and is reached through a
 * transaction controller. Each instance subscribes to the controller's shared
 * NewParameterValueReceived event and keeps only frames whose identifier matches. It decodes those
 * bytes and updates the stored value, the last received value, Status and the blocking-wait events
 * under lock(this). Writes store the value locally in device units and send it with
 * DoWriteTransaction; unless disabled, a timer retransmits until a received value equal to the
 * pending one confirms it. Reads send DoReadTransaction and arm a one-shot timeout. Power-of-ten
 * scaling and caller-supplied unit converters sit between the stored raw value and what Get,
 * ToString, Parse and Write expose.
 */
using System;
using System.Linq;
using System.Text;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using MelroVel.Diagnostic;
using Selravo.DataTypes;
using System.Reflection;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.TransactionController;

namespace Selravo.ParameterInterface
{
    /// <summary>
    /// Instances own two System.Timers timers and a subscription to the controller event, and
    /// Dispose releases them. lock(this) guards the stored values, the timers and the wait events,
    /// and Monitor locks are re-entrant, so the nested locks below do not deadlock on the same
    /// thread.
    /// </summary>
    public class Parameter : ObjectDebugOutput, IDisposable
    {
        /// <summary>
        /// Within this class Status is assigned only by RaiseNewStatusEvent. It goes from
        /// UNINITIALIZED to READ_PENDING or WRITE_PENDING, then to OK or to one of the timeout
        /// values.
        /// </summary>
        public enum ParameterStatus
        {
            UNINITIALIZED = -1,
            OK = 0,
            READ_TIMEOUT = 1,
            WRITE_TIMEOUT = 2,
            READ_PENDING = 3,
            WRITE_PENDING = 4
        }
        /// <summary>
        /// In this class READONLY makes Write and Parse throw, and WRITEONLY drops every received
        /// value and skips write confirmation. REPORT_ONLY and NONE get no special handling here.
        /// </summary>
        public enum Access
        {
            READWRITE, // default
            READONLY,
            WRITEONLY,
            REPORT_ONLY, // this is special access type - the parameter data is parsed and put into report by the parent device without special handling
            NONE // no normal read or write access (007 POD walk mode)
        }

        /// <summary>
        /// Both timeouts are in milliseconds and become the Interval of the read and write timers.
        /// </summary>
        public const int DEFAULT_READ_TIMEOUT_MILLISECONDS = 8000; // default read timeout for other devices and virtual parameters
        public const int DEFAULT_WRITE_TIMEOUT_MILLISECONDS = 8000; // default write timeout for other devices and virtual parameters
        /// <summary>
        /// Starting from a counter of 0, the retry timer resends while the counter is at most this
        /// value. With 5 it makes 6 repeat sends after the first write and raises WRITE_TIMEOUT on
        /// the 7th tick.
        /// </summary>
        public const int DEFAULT_WRITE_TIMEOUT_RETRIES = 5; // default write timeout retries

        /// <summary>
        /// Public and unsynchronised; it is set before the status handlers are queued, so readers
        /// can see the new status before any handler runs.
        /// </summary>
        public ParameterStatus Status = ParameterStatus.UNINITIALIZED;
        /// <summary>
        /// Built once per handler in RaiseNewValueEvent, so each subscriber gets its own instance.
        /// </summary>
        public class NewValueEventArgs
        {
            /// <summary>
            /// Holds the scaled value, because RaiseNewValueEvent passes the raw value through
            /// AddScaling first.
            /// </summary>
            public object newValue;
            public ParameterInterfaceDevice parameterParent;
            /// <summary>
            /// For received frames this is true when the decoded value differs from the previously
            /// received one. ForceValue always passes true.
            /// </summary>
            public bool valueChanged;
            /// <summary>
            /// For received frames this is the previous received value. For ForceValue it is the
            /// previously stored value, which may be a write that was never confirmed.
            /// </summary>
            public object previousValue;

            public NewValueEventArgs(object newValue, ParameterInterfaceDevice parameterParent, bool valueChanged = false, object previousValue = null)
            {
                this.newValue = newValue;
                this.parameterParent = parameterParent;
                this.valueChanged = valueChanged;
                this.previousValue = previousValue;
            }
        }

        public class NewStatusEventArgs
        {
            public ParameterStatus newStatus;
            public ParameterInterfaceDevice parameterParent;
            /// <summary>
            /// Empty when the status goes back to OK.
            /// </summary>
            public string statusDescription;
            public NewStatusEventArgs(ParameterStatus newStatus, ParameterInterfaceDevice parameterParent, string statusDescription)
            {
                this.newStatus = newStatus;
                this.parameterParent = parameterParent;
                this.statusDescription = statusDescription;
            }
        }

        public delegate void NewValue(Parameter sender, NewValueEventArgs e);

        public delegate void NewStatus(Parameter sender, NewStatusEventArgs e);
        /// <summary>
        /// Handlers are started asynchronously through BeginInvoke in RaiseNewStatusEvent.
        /// </summary>
        public virtual event NewStatus NewStatusEvent;

        /// <summary>
        /// The offset is where the value starts inside newValueData, so a decoder must not assume
        /// index 0.
        /// </summary>
        public delegate object BytesToObjectCallback(Parameter sender, byte[] newValueData, int offset);
        /// <summary>
        /// When set, this replaces the built-in decoding by type code in InternalValueSet. An
        /// exception thrown by it discards the frame and leaves the read timeout stopped.
        /// </summary>
        public BytesToObjectCallback BytesToObjectHandle;
        public delegate byte[] ObjectToBytesCallback(Parameter sender, object value);
        /// <summary>
        /// When set, the implicit byte[] conversion calls this with the stored raw value instead of
        /// objectToByteArray.
        /// </summary>
        public ObjectToBytesCallback ObjectToBytesHandle;
        /// <summary>
        /// A converter signals an unknown unit by returning null or throwing. Either way the
        /// Apply*UnitConversion helpers throw "Unknown format specifier".
        /// </summary>
        public delegate object UnitConverter(string unitSpecifier ,object value);
        /// <summary>
        /// Used by Get after scaling, turning the scaled device value into the requested unit.
        /// </summary>
        public UnitConverter DeviceToUnitConversion;
        /// <summary>
        /// Used by ForceValue before scaling is removed; it has to be the inverse of
        /// DeviceToUnitConversion for a Write followed by Get to round-trip.
        /// </summary>
        public UnitConverter UnitToDeviceUnitConversion;

        /// <summary>
        /// When set, Read calls only this hook and skips the status change, the read transaction
        /// and the read timeout.
        /// </summary>
        public Action<object> ReadOverrideHook;

        private Type _enumValues = null;
        /// <summary>
        /// Enum type the parameters value is converted into
        /// </summary>
        public Type EnumValues 
        {
            // Reads ValueType, so ValueType has to be assigned before this setter runs, as the
            // protected constructor does. Setting null clears the enum mapping without any check.
            set
            {
                if (value != null)
                {
                    if (typeof(Enum).IsAssignableFrom(value) == false)
                    { // no enum
                        throw new Exception("Only Enum types supported");
                    }
                    if (typeof(FixedPoint).IsAssignableFrom(ValueType))
                    {
                        throw new Exception("FixedPoint not supported with EnumValues");              
                    }
                }
                this._enumValues = value;
            }
            get { return this._enumValues; }
        }

        /// <summary>
        /// True if the selected enum has the flags attribute
        /// </summary>
        public bool EnumValueBitwiseFlags { get; private set; }

        /// <summary>
        /// Power-of-ten exponent applied to integer and FixedPoint values. For example, -1 turns a
        /// raw 235 into 23.5 and 0 disables scaling.
        /// </summary>
        public int ValueScaling { get; private set; }

        /// <summary>
        /// Number of fractional digits passed to Math.Round when scaling; with ValueScaling -1 and
        /// 1 decimal, raw 235 becomes 23.5.
        /// </summary>
        public int ValueScalingDecimals { get; private set; }

        public Access AccessType { get; private set; }

        public ParameterInterfaceController ParameterInterface { get; private set; }

        public ParameterInterfaceDevice Parent { get; private set; }

        /// <summary>
        /// Compared against every received frame's identifier to decide whether the frame belongs
        /// to this parameter.
        /// </summary>
        public IParameterIdentifier ParameterIdentifier { get; protected set; }

        /// <summary>
        /// Its TypeCode selects the decoder in InternalValueSet, the encoder in objectToByteArray
        /// and the parser in ParseToValueObject.
        /// </summary>
        public Type ValueType { get; protected set; }

        /// <summary>
        /// Plain parameter with no length limits, no scaling and no enum mapping.
        /// </summary>
        public Parameter(ParameterInterfaceController parameterInterface, ParameterInterfaceDevice parent, IParameterIdentifier parameterIdentifier, Access accessType, Type parameterType) : this(parameterInterface, parent, parameterIdentifier, accessType, parameterType, 0, uint.MaxValue, 0, 0, null, false)
        {
        }

        /// <summary>
        /// enableSizeChecking only selects this overload and must be true. On false it throws after
        /// the chained constructor has already subscribed to the controller and started the read
        /// timer.
        /// </summary>
        public Parameter(ParameterInterfaceController parameterInterface, ParameterInterfaceDevice parent, IParameterIdentifier parameterIdentifier, Access accessType, Type parameterType, bool enableSizeChecking, uint minValueLength, uint maxValueLength = uint.MaxValue) : this(parameterInterface, parent, parameterIdentifier, accessType, parameterType, minValueLength, maxValueLength, 0, 0, null, false)
        {
            if (enableSizeChecking == false) {
                throw new Exception("Invalid constructor called");
            }
        }

        /// <summary>
        /// Scaled numeric parameter with no enum mapping; EnumValues stays null, so scaling and
        /// enums never combine through the public constructors.
        /// </summary>
        public Parameter(ParameterInterfaceController parameterInterface, ParameterInterfaceDevice parent, IParameterIdentifier parameterIdentifier, Access accessType, Type parameterType, int ValueScaling, int ValueScalingDecimals) : this(parameterInterface, parent, parameterIdentifier, accessType, parameterType, 0, uint.MaxValue, ValueScaling, ValueScalingDecimals, null, false)
        {
        }

        /// <summary>
        /// Enum-mapped parameter: raw values are turned into members of enumValues, and scaling is
        /// fixed at 0.
        /// </summary>
        public Parameter(ParameterInterfaceController parameterInterface, ParameterInterfaceDevice parent, IParameterIdentifier parameterIdentifier, Access accessType, Type parameterType, Type enumValues, bool bitwiseEnumFlags = false, uint minValueLength = 0, uint maxValueLength = uint.MaxValue) : this(parameterInterface, parent, parameterIdentifier, accessType, parameterType, minValueLength, maxValueLength, 0, 0, enumValues, bitwiseEnumFlags)
        {
        }

        /// <summary>
        /// Constructor is protected, please inherit from this class when implementing custom virtual parameters!
        /// </summary>
        protected Parameter(ParameterInterfaceController parameterInterface, ParameterInterfaceDevice parent, IParameterIdentifier parameterIdentifier, Access access, Type parameterType, uint minimumValueLength, uint maximumValueLength, int ValueScaling, int ValueScalingDecimals, Type enumValues, bool bitwiseEnumFlags)
        {
            this.ParameterInterface = parameterInterface;
            this.Parent = parent;
            this.ParameterIdentifier = parameterIdentifier;
            // ValueType must precede EnumValues here because the EnumValues setter rejects
            // FixedPoint value types.
            this.ValueType = parameterType;
            this.AccessType = access;
            this.MinimumValueLength = minimumValueLength;
            this.MaximumValueLength = maximumValueLength;
            this.EnumValues = enumValues;
            this.EnumValueBitwiseFlags = bitwiseEnumFlags;
            this.ValueScaling = ValueScaling;
            this.ValueScalingDecimals = ValueScalingDecimals;

            // The write timer is still null, so Stop is a no-op. Starting the read timer here
            // means a parameter that never receives a value goes to READ_TIMEOUT after ReadTimeout
            // ms, using the field initializer value since initializers run before this body.
            WriteTimeoutDetection_Stop();
            ReadTimeoutDetection_Start();
            // A null interface leaves the parameter unsubscribed, so it never receives values;
            // Read and Write would then fail when they reach the controller.
            if (ParameterInterface != null)
            {
                ParameterInterface.TransactionController.NewParameterValueReceived += _ParameterInterface_NewParameterValueReceived;
            }
        }
        
        /// <summary>
        /// Runs on whatever thread the transaction controller raises its event from, once for every
        /// parameter subscribed to that controller.
        /// </summary>
        private void _ParameterInterface_NewParameterValueReceived(ITransactionController sender, ParameterValueEventArgs args)
        {
            if (ParameterIdentifier.IdentifierMatches(args.ParameterIdentifier))
            {
                try
                {
                    InternalValueSet(args.ParameterData);
                }
                catch (Exception e)
                {
                    // The exception is only logged, so a decoding failure in one parameter does
                    // not propagate back into the controller's event loop.
                    OnDebugNewOutput(DebugOutputLevel.ERROR, e.Message, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Decodes a received frame, compares it with the pending write and the last received
        /// value, stores it, and releases waiters and notifies subscribers. offset lets callers
        /// pass a larger buffer with the value starting later.
        /// </summary>
        protected virtual void InternalValueSet(byte[] dataArray, int offset = 0)
        {
            object newValueObject = null;

            if (dataArray == null)
            {
                return;
            }
            // Debug hook; any exception it throws is swallowed so it cannot stop decoding.
            if (debugBytesToObjectEvent != null)
            {
                try { debugBytesToObjectEvent(this, dataArray, offset); } catch { }
            }
            // Write-only parameters never accept a received value, so reads and write echoes for
            // them are discarded here.
            if (AccessType == Access.WRITEONLY)
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Error: Parameter is write-only (client side)", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                return;
            }
            // The limits apply to the payload length after offset, whatever the ValueType. For
            // example, a 6-byte array at offset 2 is 4 bytes and passes a 4..4 limit, while 5
            // bytes is rejected.
            if ((dataArray.Length - offset) < MinimumValueLength || (dataArray.Length - offset) > MaximumValueLength)
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Error: Invalid data size, received " + (dataArray.Length - offset) + " bytes, expected between " + MinimumValueLength + " and " + MaximumValueLength + " bytes", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                return;
            }

            // The read timeout is cancelled only after the access and size checks, so a rejected
            // frame does not count as an answer.
            ReadTimeoutDetection_Stop();

            if (BytesToObjectHandle != null)
            {
                try
                {
                    newValueObject = BytesToObjectHandle(this, dataArray, offset);
                }
                catch (Exception e)
                {
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Error in BytesToObjectHandle - " + e.Message, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                    return;
                }
            }
            else
            {
                try
                {
                    // Multi-byte values use BitConverter's byte order, which is little-endian on
                    // common hardware. A frame too short for the type makes BitConverter throw,
                    // and the catch below logs the exception and drops the frame.
                    switch (Type.GetTypeCode(ValueType))
                    {
                        case TypeCode.Byte:
                            newValueObject = dataArray[offset];
                            break;
                        case TypeCode.SByte:
                            newValueObject = (sbyte)dataArray[offset];
                            break;
                        case TypeCode.UInt16:
                            newValueObject = BitConverter.ToUInt16(dataArray, offset);
                            break;
                        case TypeCode.Int16:
                            newValueObject = BitConverter.ToInt16(dataArray, offset);
                            break;
                        case TypeCode.UInt32:
                            newValueObject = BitConverter.ToUInt32(dataArray, offset);
                            break;
                        case TypeCode.Int32:
                            newValueObject = BitConverter.ToInt32(dataArray, offset);
                            break;
                        case TypeCode.Single:
                            newValueObject = BitConverter.ToSingle(dataArray, offset);
                            break;
                        case TypeCode.String:
                            // The rest of the frame is read as ASCII and cut at the first NUL. For
                            // example, bytes 41 42 00 43 give "AB".
                            String tmpstr = Encoding.ASCII.GetString(dataArray, offset, dataArray.Length - offset);
                            if (tmpstr.IndexOf('\0') > -1)
                            {
                                tmpstr = tmpstr.Substring(0, tmpstr.IndexOf('\0'));
                            }
                            newValueObject = tmpstr;
                            break;
                        case TypeCode.Char:
                            newValueObject = (char)dataArray[offset];
                            break;
                        case TypeCode.Boolean:
                            // Any nonzero byte decodes as true.
                            newValueObject = BitConverter.ToBoolean(dataArray, offset);
                            break;
                        case TypeCode.Double:
                            newValueObject = BitConverter.ToDouble(dataArray, offset);
                            break;
                        default:
                            // A new instance parses the bytes from offset itself, so its length
                            // handling is up to the type.
                            if (ValueType.GetInterfaces().Contains(typeof(ISelravoDatatype)))
                            {
                                // ISelravoDatatype types need a public parameterless constructor
                                // for Activator.CreateInstance.
                                ISelravoDatatype newbdt = (ISelravoDatatype)Activator.CreateInstance(ValueType);
                                newbdt.ParseByteArray(dataArray, offset);
                                newValueObject = newbdt;
                            }
                            else if (ValueType == typeof(byte[]))
                            {
                                // Copies the payload out of the frame, so the stored value does
                                // not share the caller's buffer.
                                byte[] newdata = new byte[dataArray.Length - offset];
                                System.Buffer.BlockCopy(dataArray, offset, newdata, 0, dataArray.Length - offset);
                                newValueObject = newdata;
                            }
                            else
                            {
                                // newValueObject stays null here and processing continues with
                                // that null.
                                OnDebugNewOutput(DebugOutputLevel.ERROR, "Unsupported datatype: " + ValueType + " set BytesToObject", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Unable to convert to: " + ValueType.ToString() + " Exception message: " + e.Message, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                    return;
                }
            }
            object oldValue;
            bool valueSet;
            // Comparison and storage happen under the lock so that a concurrent Write or
            // ForceValue cannot change _parameterValue between the comparison and the update.
            lock (this)
            {
                // Check if this value was requested via write (force parameters)
                object valueSendPending;
                object valueLastReceived;
                // With an enum mapping the stored values are enum members while the decoded value
                // is a raw number. Both are converted to ValueType so Equals compares like with
                // like; for example, a stored member with value 3 becomes (ushort)3 against a
                // decoded (ushort)3.
                if (EnumValues != null && _parameterValue != null)
                {
                    valueSendPending = System.Convert.ChangeType(_parameterValue, ValueType);
                    if (_lastReceivedParameterValue != null)
                    {
                        valueLastReceived = System.Convert.ChangeType(_lastReceivedParameterValue, ValueType);
                    }
                    else
                    {
                        valueLastReceived = null;
                    }
                }
                else
                {
                    valueSendPending = _parameterValue;
                    valueLastReceived = _lastReceivedParameterValue;
                }

                // valueChanged here means the received value equals what is stored, which after
                // Write is the pending value; it serves as the write confirmation. valueSet means
                // the value differs from the last received one.
                bool valueChanged;
                if (ValueType == typeof(byte[]))
                {
                    byte[] newArr = (byte[])newValueObject;
                    byte[] oldArr = (byte[])valueSendPending;
                    byte[] lastReceivedArr = (byte[])_lastReceivedParameterValue;
                    if (oldArr != null && newArr != null)
                    {
                        // Arrays are compared by content, because Equals on arrays compares
                        // references.
                        valueChanged = newArr.SequenceEqual(oldArr);
                        if (lastReceivedArr != null)
                        { // be forgiving here for the first message after class instantiation
                            valueSet = !newArr.SequenceEqual(lastReceivedArr);
                        }
                        else
                        {
                            valueSet = true;
                        }
                    }
                    else
                    {
                        // With at least one null array, only the references are compared: null
                        // against non-null counts as a new value, and two nulls count as nothing.
                        if (oldArr != newArr)
                        {
                            valueChanged = false;
                            valueSet = true;
                        }
                        else
                        {
                            valueChanged = false;
                            valueSet = false;
                        }
                    }
                }
                else
                {
                    // A null decode result, from an unsupported type, is treated as neither
                    // confirming nor new.
                    if (newValueObject != null)
                    {
                        valueChanged = newValueObject.Equals(valueSendPending);
                        valueSet = !newValueObject.Equals(valueLastReceived);
                    }
                    else
                    {
                        valueChanged = false;
                        valueSet = false;
                    }
                }

                // While a write is pending, a frame that does not match the pending value is
                // dropped. _parameterValue keeps the pending value and retries go on; a matching
                // frame confirms the write.
                if (Status == ParameterStatus.WRITE_PENDING)
                {
                    if (valueChanged == false)
                    {
                        return;
                    }
                    else
                    {
                        WriteSuccessfull();
                    }
                }
                // Stores the enum member rather than the raw number, so Get and ToString work with
                // named values.
                if (EnumValues != null)
                {
                    if (EnumValues.IsEnum == true)
                    { //we shouldn't check for this thing, but this is here to make switching over easy 
                        newValueObject = Enum.ToObject(EnumValues, newValueObject);
                    }
                }

                // Re-enters the lock already held by this thread; Monitor allows that.
                lock (this)
                {
                    _parameterValue = newValueObject;
                    oldValue = _lastReceivedParameterValue;
                    // Received and current value now refer to the same object, so the next frame
                    // compares against this one. oldValue keeps the previous received value for
                    // the event.
                    _lastReceivedParameterValue = _parameterValue;
                    LastReceivedValueTimestamp = DateTime.Now;
                }
                // Releases a pending ReadBlocking, if any, before the events are raised.
                SetWaitForNewValueBlockEvent();
            }

            // Events are raised outside the lock, so handlers that call back into this parameter
            // cannot deadlock against it.
            RaiseNewStatusEvent(ParameterStatus.OK, "");
            RaiseNewValueEvent(newValueObject, valueSet, oldValue);

        }

        /// <summary>
        /// Called with the lock already held from InternalValueSet; it stops retransmission and
        /// releases a waiting WriteBlocking.
        /// </summary>
        private void WriteSuccessfull()
        {
            lock (this)
            {
                // Stop any attempts to retransmit
                WriteTimeoutDetection_Stop();
                if (_waitForWriteConfirmationBlockEvent != null)
                {
                    _waitForWriteConfirmationBlockEvent.Set();
                }
            }
        }

        /// <summary>
        /// Protected so derived virtual parameters can release ReadBlocking when they produce a
        /// value without a received frame.
        /// </summary>
        protected void SetWaitForNewValueBlockEvent()
        {
            lock (this)
            {
                if (_waitForNewValueBlockEvent != null)
                {
                    _waitForNewValueBlockEvent.Set();
                }
            }
        }

        
        /// <summary>
        /// Each handler is started separately with BeginInvoke on a thread-pool thread. This
        /// returns without waiting, and handlers may run concurrently and in any order relative to
        /// status handlers. Scaling is applied per handler, so an unsupported scaling type throws
        /// from here.
        /// </summary>
        protected void RaiseNewValueEvent(object parameterValue, bool valueChanged = false, object previousValue = null)
        {
            if (NewValueEvent != null)
            {
                foreach (Parameter.NewValue handler in NewValueEvent.GetInvocationList())
                {
                    handler.BeginInvoke(this, new NewValueEventArgs( AddScaling(parameterValue), this.Parent, valueChanged, previousValue), null, null);
                }
            }
        }
        /// <summary>
        /// Status is updated before the handlers are queued, so a handler reading Status may
        /// already see a later value.
        /// </summary>
        protected void RaiseNewStatusEvent(ParameterStatus status, string text = "")
        {
            Status = status;
            if (NewStatusEvent != null)
            {
                foreach (Parameter.NewStatus handler in NewStatusEvent.GetInvocationList())
                {
                    handler.BeginInvoke(this, new NewStatusEventArgs(status, this.Parent, text), null, null);
                }
            }
        }
        
		/*
		 * NOTE: no writelock for blocking parameters, the WriteBlocking function can stall the GUI-Thread (and thus all other parameters)
		 */

		public virtual void Write(object newValue, bool disableWriteRetries = false, string unitSpecifier = "")
        {
            // Read-only parameters fail before anything is stored or sent.
            if(this.AccessType == Access.READONLY)
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Ignored write to readonly parameter", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                throw new Exception("Parameter is read only, no new value can be set");
            }

            try
            {
                // Stores the value in device units, after unit conversion, scaling removal and
                // type conversion, without raising NewValueEvent. Any failure is rethrown as a
                // generic exception whose original message goes only to the debug output.
                ForceValue(newValue, unitSpecifier, true);
            }
            catch (Exception e)
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, e.Message, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                throw new Exception("Invalid Object type");
            }

            if (debugObjectToBytesEvent != null)
            {
                // Passing this where a byte[] is expected uses the implicit conversion below, so
                // the hook receives the encoded value that is about to be sent.
                try { debugObjectToBytesEvent(this, this, 0); } catch { }
            }
            // The retry timer starts before the transaction is sent, so a confirmation that
            // arrives during DoWriteTransaction still finds a timer to stop.
            if(disableWriteRetries == false && AccessType != Access.WRITEONLY)
            {
                WriteTimeoutDetection_Start();
            }

            // Status must be WRITE_PENDING before the send so that InternalValueSet treats an
            // immediate echo as a confirmation and ignores non-matching frames.
            RaiseNewStatusEvent(ParameterStatus.WRITE_PENDING, "Parameter is transmitted" + (disableWriteRetries == false ? ", waiting for write confirmation" : ""));

            // Do it finally
            ParameterInterface.TransactionController.DoWriteTransaction(this);
            // Without retries or confirmation, the status is reported as OK as soon as the
            // transaction has been handed to the controller.
            if (disableWriteRetries || AccessType == Access.WRITEONLY)
            {
                RaiseNewStatusEvent(ParameterStatus.OK, ""); // no confirmation
            }
        }

        /// <summary>
        /// Blocks the calling thread until a received value matches the written one or the wait
        /// expires; it returns nothing and throws TimeoutException on expiry.
        /// </summary>
        public void WriteBlocking(object newValue, string unitSpecifier = "")
        {
            // The wait event exists before Write sends anything, so a confirmation that arrives
            // during Write is not lost. Only one blocking write per parameter is tracked, because
            // the event lives in a single field.
            _waitForWriteConfirmationBlockEvent = new ManualResetEvent(false);
            Write(newValue, disableWriteRetries: false, unitSpecifier: unitSpecifier );
            if (AccessType == Access.WRITEONLY)
            {
                // Write-only parameters never confirm, so the wait is released immediately.
                _waitForWriteConfirmationBlockEvent.Set(); // no confirmation
            }

            UInt32 writeTimeout = WriteTimeout;
            // With the defaults this is 8000 * (5 + 1) = 48000 ms, cast to int for WaitOne.
            writeTimeout = WriteTimeout * (WriteTimeoutRetries + 1);

            // Both outcomes close the event and clear the field, so a late confirmation finds null
            // and WriteSuccessfull skips setting it.
            bool eventSet = _waitForWriteConfirmationBlockEvent.WaitOne((int)(writeTimeout));
            if (eventSet == false)
            {
                _waitForWriteConfirmationBlockEvent.Close();
                _waitForWriteConfirmationBlockEvent = null;
                RaiseNewStatusEvent(ParameterStatus.WRITE_TIMEOUT, "No write confirmation received");
                throw new TimeoutException(String.Format("Parameter \"{0}\" has not received a valid write confirmation", ParameterIdentifier.GetLocalEnumID()));
            }
            else
            {
                _waitForWriteConfirmationBlockEvent.Close();
                _waitForWriteConfirmationBlockEvent = null;
                return;
            }
        }

        
        /// <summary>
        /// Called by the high-level application to interrupt any write retries (if applicable), enabled for some special cases only!
        /// Do not call this function directly, use parameter interface controller - if you are lazy
        /// </summary>
        public void WriteAbort()
        {
            // Only a pending write can be aborted. This stops retransmission but does not release
            // a waiting WriteBlocking, which runs on until its own timeout.
            if (Status == ParameterStatus.WRITE_PENDING)
            {
                WriteTimeoutDetection_Stop();
                RaiseNewStatusEvent(ParameterStatus.WRITE_TIMEOUT, "User abort");
            }
        }

        /// <summary>
        /// Only relevant Parameters with enum definition in firmware!
        /// </summary>
        /// <param name="enumFlagValue">Enum Value</param>
        /// <returns>true if bit in .ExternalEnum set with that enum value</returns>
        public bool HasFlag(Enum enumFlagValue)
        {
            if (EnumValues != null && EnumValueBitwiseFlags)
            {
                // The stored value, an enum member or a number, is widened to uint for the bit
                // test.
                return HasFlag(enumFlagValue, Convert.ToUInt32(this._parameterValue));
            }
            else
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "HasFlag requested for non-bitwise parameter", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                throw new Exception("Only supported for bitwise enum parameters");
            }
        }

        /// <summary>
        /// See HasFlag(Enum enumFlagValue)
        /// </summary>
        /// <param name="enumFlagValue"></param>
        /// <param name="value">Value of the parameter being currently hold</param>
        /// <returns>true if bit in .ExternalEnum is set with that enum value</returns>
        public static bool HasFlag(Enum enumFlagValue, uint value)
        {
            // Bits are compared in uint, so enum values must fit in 32 bits unsigned or Convert
            // throws.
            uint val = Convert.ToUInt32(value);
            uint flag = Convert.ToUInt32(enumFlagValue);

			// True if any bit overlaps. For example, value 0b0110 with flag 0b0010 gives true, a
			// multi-bit flag 0b0011 against 0b0010 also gives true, and a zero flag always gives
			// false.
			if ((val & flag) != 0)
			{
				return true;
			}

			return false;
        }


        /// <summary>
        /// Read without a request payload.
        /// </summary>
        public virtual void Read()
        {
            Read(null);
        }

        /// <summary>
        /// Blocks until InternalValueSet, or a derived class through SetWaitForNewValueBlockEvent,
        /// signals a new value, then returns Get with scaling and the unit applied. With
        /// ReadOverrideHook set, the hook must lead to that signal or the wait times out.
        /// </summary>
        public object ReadBlocking(object readParameter = null, string unitSpecifier = "")
        {
            // The event is created before the request is sent, so a reply that arrives during Read
            // is not missed. One shared field means only one blocking read per parameter is
            // tracked at a time.
            _waitForNewValueBlockEvent = new ManualResetEvent(false);
            Read(readParameter);

            // Waits ReadTimeout ms, 8000 by default, independently of the read timer, which can
            // raise its own READ_TIMEOUT status as well.
            bool ok = _waitForNewValueBlockEvent.WaitOne((int)ReadTimeout);
            if (ok == true)
            {
                return Get(unitSpecifier);
            }
            else
            {
                RaiseNewStatusEvent(ParameterStatus.READ_TIMEOUT, "No value received");
                throw new TimeoutException(String.Format("Parameter \"{0}\" read timeout has occurred", ParameterIdentifier.GetLocalEnumID()));
            }
        }


        /// <summary>
        /// readParameter is an optional request argument sent with the read transaction, for
        /// example a ushort index 5 encoded as bytes 05 00.
        /// </summary>
        public virtual void Read(object readParameter)
        {
            // Reading during a pending write throws, because the reply would go through the
            // write-confirmation comparison instead of being stored.
            if (Status == ParameterStatus.WRITE_PENDING)
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Read ignored, write in progress", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                throw new Exception("Cannot read, write in progress");
            }
            if (debugObjectValueRequestEvent != null)
            {
                try { debugObjectValueRequestEvent(this, null, 0); } catch { }
            }
            // The hook fully replaces the read: no READ_PENDING status, no transaction and no
            // timeout timer.
            if (ReadOverrideHook != null)
            {
                ReadOverrideHook(readParameter);
                return;
            }

            RaiseNewStatusEvent(ParameterStatus.READ_PENDING, "Reading the parameter, waiting for value...");

            if (readParameter == null)
            {
                ParameterInterface.TransactionController.DoReadTransaction(this, null);
            }
            else
            {
                // The argument is encoded by its own runtime type, not by ValueType.
                ParameterInterface.TransactionController.DoReadTransaction(this, objectToByteArray(readParameter, readParameter.GetType()));
            }
            // Restarts the read timer, replacing any earlier one, so only the latest request's
            // timeout can fire.
            ReadTimeoutDetection_Start();
        }

        /// <summary>
        /// The returned Task is created but not started; the caller must call Start, and the task
        /// then runs ReadBlocking and blocks a pool thread.
        /// </summary>
        public virtual Task<object> ReadTask(object readParameter = null, string unitSpecifier = "")
        {
            return new Task<object>(taskid => ReadBlocking(readParameter, unitSpecifier), null);
        }
		
        #region Timeout Helper
        /// <summary>
        /// Replaces any running read timer with a new one whose Interval is the current
        /// ReadTimeout, so changes to ReadTimeout apply from the next start. Exceptions, such as a
        /// non-positive interval, are swallowed and leave no timer running.
        /// </summary>
        private void ReadTimeoutDetection_Start()
        {
            lock (this)
            {
                try
                {
                    if (_readTimeoutDetectionTimer != null)
                    {
                        ReadTimeoutDetection_Stop();
                    }
                    _readTimeoutDetectionTimer = new System.Timers.Timer();
                    _readTimeoutDetectionTimer.Interval = ReadTimeout;
                    _readTimeoutDetectionTimer.Elapsed += new System.Timers.ElapsedEventHandler(_readTimeoutDetectionTimer_Elapsed);
                    _readTimeoutDetectionTimer.Start();
                }
                catch
                {
                }
            }
        }
        private void ReadTimeoutDetection_Stop()
        {
            lock (this)
            {
                try
                {
                    if (_readTimeoutDetectionTimer != null)
                    {
                        _readTimeoutDetectionTimer.Stop();
                        // Removing a new delegate instance works because delegates compare equal
                        // by target and method.
                        _readTimeoutDetectionTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_readTimeoutDetectionTimer_Elapsed);
                        _readTimeoutDetectionTimer = null;
                    }
                }
                catch
                {
                }
            }
        }
        System.Timers.Timer _readTimeoutDetectionTimer;
        /// <summary>
        /// Timers.Timer repeats by default, so the handler stops it first; a read timeout therefore
        /// fires once per request.
        /// </summary>
        private void _readTimeoutDetectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ReadTimeoutDetection_Stop();
            RaiseNewStatusEvent(ParameterStatus.READ_TIMEOUT, "No value received");
        }

        #endregion
        #region Write Timeout References
        /// <summary>
        /// Resets the retry count and starts a repeating timer that fires every WriteTimeout ms
        /// until a confirmation, an abort or the retry limit stops it.
        /// </summary>
        private void WriteTimeoutDetection_Start()
        {
            lock (this)
            {
                if (_writeTimoutDetectionTimer != null)
                {
                    WriteTimeoutDetection_Stop();
                }
                // Each new write starts counting retries from zero.
                _writeTimoutRetryCounter = 0;
                _writeTimoutDetectionTimer = new System.Timers.Timer();
                _writeTimoutDetectionTimer.Interval = WriteTimeout;
                _writeTimoutDetectionTimer.Elapsed += new System.Timers.ElapsedEventHandler(_writeTimoutDetectionTimer_Elapsed);
                _writeTimoutDetectionTimer.Start();

            }
        }
        /// <summary>
        /// Called from WriteSuccessfull, WriteAbort, the retry limit and Dispose; with no timer it
        /// does nothing.
        /// </summary>
        private void WriteTimeoutDetection_Stop()
        {
            lock (this)
            {
                if (_writeTimoutDetectionTimer != null)
                {
                    _writeTimoutDetectionTimer.Stop();
                    _writeTimoutDetectionTimer.Elapsed -= new System.Timers.ElapsedEventHandler(_writeTimoutDetectionTimer_Elapsed);
                    _writeTimoutDetectionTimer = null;
                }
            }
        }

        System.Timers.Timer _writeTimoutDetectionTimer;
        private int _writeTimoutRetryCounter = 0;
        /// <summary>
        /// Runs on a thread-pool thread each WriteTimeout. It resends the whole current value until
        /// the counter exceeds WriteTimeoutRetries, so with 5 it makes 6 resends and reports
        /// WRITE_TIMEOUT on the 7th tick, about 56 s after the first send with the defaults.
        /// </summary>
        private void _writeTimoutDetectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // check if too many retransmits happened
            if (_writeTimoutRetryCounter > WriteTimeoutRetries)
            {
                WriteTimeoutDetection_Stop();
                RaiseNewStatusEvent(ParameterStatus.WRITE_TIMEOUT, "No write confirmation received");
                return;
            }
            _writeTimoutRetryCounter++;
            ParameterInterface.TransactionController.DoWriteTransaction(this);
            OnDebugNewOutput(DebugOutputLevel.WARNING, "Write-retry " + (_writeTimoutRetryCounter + 1) + " initiated", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
        }
        
        #endregion
        #region Unit Converters
        /// <summary>
        /// Handle unit conversion (same method call for write operations)
        /// </summary>
        /// <param name="unitSpecifier">right text if specific format should be used - must be set in application</param>
        /// <param name="input">the value before it's applied (Parameter.ForceValue)</param>
        /// <returns>the inverse conversion</returns>
        private object ApplyInternalToDeviceUnitConversion(string unitSpecifier, object input)
        {
            // Logs every non-blank unit request, including those that fail below.
            if (string.IsNullOrWhiteSpace(unitSpecifier) == false)
            {
                OnDebugNewOutput(DebugOutputLevel.INFO, "Conversion - Unit: " + unitSpecifier + " Input: " + input, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
            }

            // A blank unit or a null input passes through unchanged.
            if (string.IsNullOrWhiteSpace(unitSpecifier) == false && input != null)
            {

                object ret = null;
                // Any exception from the converter, including a missing converter delegate, is
                // swallowed and leaves ret null, which becomes the "Unknown format specifier"
                // exception.
                try
                {
                    ret = UnitToDeviceUnitConversion(unitSpecifier, input);
                }
                catch
                {
                }
                if (ret == null)
                {
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Unit: " + unitSpecifier + " = Unknown format specifier", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                    throw new Exception("Unit: " + unitSpecifier + " = Unknown format specifier");
                }
                return ret;
            }
            return input;
        }
        /// <summary>
        /// Handle unit conversion (same method call for read operations)
        /// </summary>
        /// <param name="unitSpecifier">right text if specific format should be used - must be set in application</param>
        /// <param name="input">the value that is expected to be</param>
        /// <returns></returns>
        private object ApplyDeviceToInternalUnitConversion(string unitSpecifier, object input)
        {
            if (string.IsNullOrWhiteSpace(unitSpecifier) == false)
            {
                OnDebugNewOutput(DebugOutputLevel.INFO, "Conversion - Unit: " + unitSpecifier + " Input: " + input, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
            }

            if (string.IsNullOrWhiteSpace(unitSpecifier) == false && input != null)
            {
                object ret = null;
                try
                {
                    ret = DeviceToUnitConversion(unitSpecifier, input);
                }
                catch (Exception e)
                {
                    // Only an exception of exactly type Exception is rethrown. Derived exception
                    // types are swallowed and end in the "Unknown format specifier" exception
                    // below.
                    if(e.GetType() == typeof(Exception))
                    {
                        throw e;
                    }
                }

                if (ret == null)
                {
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Unit: " + unitSpecifier + " = Unknown format specifier", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                    throw new Exception("Unit: " + unitSpecifier + " = Unknown format specifier");
                }
                return ret;
            }
            return input;
        }

        /// <summary>
        /// Apply the value scaling (10^ValueScaling) to a raw device value
        /// </summary>
        /// <param name="input">raw device value</param>
        /// <returns>scaled value, rounded to ValueScalingDecimals</returns>
        private object AddScaling(object input)
        {
            // Unscaled parameters return the stored object unchanged, with its original type;
            // scaled ones always come back as double.
            if (ValueScaling == 0)
            {
                return input;
            }
            if (input == null)
            {
                return null;
            }
            // For example, ValueScaling -2 gives factor 0.01, so raw 1234 becomes 12.34 when
            // rounded to 2 decimals.
            double factor = Math.Pow(10, ValueScaling);
            // The unboxing casts require the boxed value to have exactly the parameter's type. Any
            // other type code, SByte and Single included, reaches default.
            switch (Type.GetTypeCode(ValueType))
            {
                case TypeCode.Byte:
                    return Math.Round((byte)input * factor, ValueScalingDecimals);
                case TypeCode.UInt16:
                    return Math.Round((ushort)input * factor, ValueScalingDecimals);
                case TypeCode.Int16:
                    return Math.Round((short)input * factor, ValueScalingDecimals);
                case TypeCode.UInt32:
                    return Math.Round((uint)input * factor, ValueScalingDecimals);
                case TypeCode.Int32:
                    return Math.Round((int)input * factor, ValueScalingDecimals);
                default:
                    // FixedPoint values are multiplied by the factor and then converted to double
                    // before rounding.
                    if (typeof(FixedPoint).IsAssignableFrom(ValueType))
                    {
                        return Math.Round(Convert.ToDouble((object)((FixedPoint)input * factor)), ValueScalingDecimals);
                    }
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Unsupported Datatype: " + ValueType, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                    OnDebugNewOutput(DebugOutputLevel.ERROR, "Unknown Scaling Exception", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                    throw new Exception("Unknown Scaling Exception");
            }
        }

        /// <summary>
        /// Revert the value scaling (10^ValueScaling) to get the raw device value
        /// </summary>
        /// <param name="input">scaled value</param>
        /// <returns>raw device value of the parameters datatype</returns>
        private object RemoveScaling(object input)
        {
            // Inverse of AddScaling, used on values headed for the device.
            if (ValueScaling == 0)
            {
                return input;
            }
            double factor = Math.Pow(10, ValueScaling);
            switch (Type.GetTypeCode(ValueType))
            {
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                    // For example, 12.34 / 0.01 = 1234, converted to the integer type. Convert
                    // rounds to the nearest integer and throws OverflowException outside the
                    // type's range.
                    return Convert.ChangeType(Convert.ToDouble(input) / factor, ValueType);
            }
            // Among FixedPoint types only FixedPoint24 is handled, from either a FixedPoint24 or a
            // double input.
            if (ValueType == typeof(FixedPoint24))
            {
                if (input.GetType() == typeof(FixedPoint24))
                {
                    return new FixedPoint24(Convert.ToDouble(input) / factor);
                }
                if (input is double)
                {
                    return new FixedPoint24((double)input / factor);
                }
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Unsupported FixedPoint input type: " + ValueType, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Unsupported Datatype: " + ValueType, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
            }
            OnDebugNewOutput(DebugOutputLevel.ERROR, "Unknown Scaling Exception", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
            throw new Exception("Unknown Scaling Exception");
        }

        #endregion



        /// <summary>
        /// Get the current value of the parameter
        /// scaling changes the datarepresentation in memory (but not the transmitted values)
        /// </summary>
        /// <param name="unitSpecifier">available format that should be returned by the getter</param>
        /// <returns></returns>
        public virtual object Get(string unitSpecifier = "")
        {
            string unit = (string.IsNullOrWhiteSpace(unitSpecifier) ? "" : unitSpecifier);
            // Scaling comes first, then the unit converter; ForceValue applies the same steps in
            // reverse order.
            return ApplyDeviceToInternalUnitConversion(unit, AddScaling(this._parameterValue));
        }


        /// <summary>
        /// Convert the parameters value into a string representation, can be configured using unit conversions or Scaling-Attibute in the parameters
        /// </summary>
        /// <returns>string representation of the parameter value (after required conversions)</returns>
        public string ToString(string unitSpecifier = "")
        {
            // The value is taken once here for the null check and the enum and array branches.
            object val = Get(unitSpecifier);
            if (val != null)
            {
                if (ValueType == typeof(byte[]))
                {
                    // For example, bytes 0A FF give "0A FF".
                    return BitConverter.ToString((byte[])val).Replace("-", " ");

                }
                else if (EnumValues != null)
                {
                    if (EnumValueBitwiseFlags)
                    {
                        // Flag text is built from the raw stored value, not the converted val.
                        return BitwiseEnumToString(EnumValues, Convert.ToUInt32(this._parameterValue));
                    }
                    else
                    {
                        Enum e = null;
                        try
                        {// Convert parameter (external) into internal enum for naming (enum can have individual names)
                            // Parses val's text, which can be a member name or a number,
                            // case-insensitively. Failures are only printed to the console and
                            // give an empty string.
                            e = (Enum)Enum.Parse(EnumValues, val.ToString(), true);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(EnumValues + ": " + ex.Message);
                        }

                        if (e != null)
                        { // Pretty-print Enum
                            return EnumToPrettyString(e);
                        }
                        return "";
                    }
                }
                // Calls Get a second time, so unit conversion and its debug output run twice.
                return Get(unitSpecifier).ToString();
            }
            return "";
        }

        /// <summary>
        /// Convert a string to a parameter compatible object value (Parameter knows conversion) - the parameter is not changed (use Parameter.set to schedule a write operation!)
        /// </summary>
        /// <param name="stringValue">string that should attach to the parameters value</param>
        /// <param name="unitSpecifier">selected unit amongst multiple conversion candidates</param>
        /// <returns>the object that would be the internal represantation instead - used for forcing values. (Conversion compatible syntax to .ForceValue)</returns>
        public object ParseToValueObject(string stringValue, string unitSpecifier = "")
        {
            // Enum names are tried first, case-insensitively; numeric strings also parse here.
            // Failures fall through to numeric parsing.
            if (EnumValues != null)
            {
                try
                {
                    return Enum.Parse(EnumValues, stringValue, true);
                }
                catch
                {
                    //nothing to do, just let program continue
                }
            }

            string s = stringValue;

            // Replaced by HexNumber when a 0x prefix is found below.
            NumberStyles allowedNumberstyle = NumberStyles.Any;

            //replace , and . levels to appropriate
            if (Type.GetTypeCode(ValueType) == TypeCode.UInt16 ||
               Type.GetTypeCode(ValueType) == TypeCode.Int16 ||
               Type.GetTypeCode(ValueType) == TypeCode.SByte ||
               Type.GetTypeCode(ValueType) == TypeCode.Byte ||
               Type.GetTypeCode(ValueType) == TypeCode.UInt32 ||
               Type.GetTypeCode(ValueType) == TypeCode.Int32 ||
               Type.GetTypeCode(ValueType) == TypeCode.Single ||
               typeof(FixedPoint).IsAssignableFrom(ValueType))
            {
                // Both '.' and ',' become the current culture's decimal separator, so "1.5" and
                // "1,5" parse alike, and thousands separators can no longer be used.
                s = s.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                s = s.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                //allow hex values
                if (s.StartsWith("0x"))
                {
                    // Only the lowercase "0x" prefix is recognised; for example, "0x1F" becomes
                    // "1F" and parses as 31.
                    s = s.Replace("0x", "");
                    allowedNumberstyle = NumberStyles.HexNumber;
                }
            }

            //if there is no conversion in effect -> straight in and out
            if (ValueScaling == 0 && string.IsNullOrWhiteSpace(unitSpecifier))
            {
                

                // Without scaling or a unit, the text is parsed directly into ValueType.
                TypeCode tc = Type.GetTypeCode(ValueType);
                switch (tc)
                {
                    case TypeCode.UInt16:
                        return ushort.Parse(s, allowedNumberstyle);
                    case TypeCode.Int16:
                        return short.Parse(s, allowedNumberstyle);
                    case TypeCode.SByte:
                        return sbyte.Parse(s, allowedNumberstyle);
                    case TypeCode.Byte:
                        return byte.Parse(s, allowedNumberstyle);
                    case TypeCode.UInt32:
                        return uint.Parse(s, allowedNumberstyle);
                    case TypeCode.Int32:
                        return int.Parse(s, allowedNumberstyle);
                    case TypeCode.String:
                        // Strings are returned as given, without the separator replacement.
                        return stringValue;
                    case TypeCode.Single:
                        return float.Parse(s, allowedNumberstyle, CultureInfo.CurrentCulture);
                    case TypeCode.Boolean:
                        return bool.Parse(stringValue);
                    case TypeCode.Double:
                        return double.Parse(stringValue);
                    case TypeCode.Char:
                        // Takes the first character only; an empty string throws
                        // IndexOutOfRangeException.
                        return stringValue[0];
                    default:
                        // FixedPoint types get the separator-normalised text; other
                        // ISelravoDatatype types below get the raw string.
                        if (typeof(FixedPoint).IsAssignableFrom(ValueType) && ValueType.GetInterfaces().Contains(typeof(ISelravoDatatype)))
                        {
                            ISelravoDatatype newval = (ISelravoDatatype)Activator.CreateInstance(ValueType);
                            newval.Parse(s);
                            return newval;
                        }
                        else if (ValueType.GetInterfaces().Contains(typeof(ISelravoDatatype)))
                        {
                            ISelravoDatatype newval = (ISelravoDatatype)Activator.CreateInstance(ValueType);
                            newval.Parse(stringValue);
                            return newval;
                        }
                        else if (ValueType == typeof(byte[]))
                        {
                            //byte array should be given as hex in a string
                            string hexvalue = stringValue;
                            //cleanup whitespaces
                            hexvalue = hexvalue.Replace(" ", "");
                            // For example, "A-BC" becomes "ABC", is padded to "0ABC" and yields
                            // bytes 0A BC.
                            hexvalue = hexvalue.Replace("-", "");
                            //make always full nibbles
                            if (hexvalue.Length % 2 != 0)
                            {
                                //not full bytes
                                hexvalue = "0" + hexvalue;
                            }
                            byte[] ret = new byte[hexvalue.Length / 2];
                            for (int i=0; i<ret.Length; i++)
                            {
                                string twohex = hexvalue.Substring(i * 2, 2);
                                ret[i] = byte.Parse(twohex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                            }
                            return ret;
                        }
                        // Unsupported types leave the switch and reach the exception at the end.
                        break;
                }
            }
            else
            {
                //if scaling or unit conversion is in effect we want to have direct Double values to play with
                return double.Parse(s, allowedNumberstyle, CultureInfo.CurrentCulture);
            }

            //no suitable, unconverted return value found, create exception
            OnDebugNewOutput(DebugOutputLevel.ERROR, "Unsupported Datatype: " + ValueType, GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
            // Reached only from the unscaled path, for types none of the cases handle.
            throw new Exception("ParseToObject: Unsupported Datatype: " + ValueType);
        }

        /// <summary>
        /// Convert a string to a written to the parameter - write is scheduled by this function thus requiring a firmware transaction!
        /// </summary>
        /// <param name="stringValue">string to be set by the conversion of the selected unit</param>
        /// <param name="disableWriteRetries">write retries are activated by default - for some special cases they can be deactivated at this point</param>
        /// <param name="unitSpecifier">selected unit amongst multiple conversion candidates</param>
        public void Parse(string stringValue, bool disableWriteRetries = false, string unitSpecifier = "")
        {
            // GET
            if (this.AccessType == Access.READONLY)
            {
                // Checked before parsing, so a read-only parameter reports this even for text that
                // would not parse.
                OnDebugNewOutput(DebugOutputLevel.ERROR, "Parameter is read only, no new value can be set", GetType().Name + "[" + ParameterIdentifier.GetLocalEnumID() + "] - " + MethodBase.GetCurrentMethod().Name);
                throw new Exception("Parameter is read only, no new value can be set");
            }

            // With scaling or a unit this is a double; Write then removes the unit and the
            // scaling.
            object parsedObject = ParseToValueObject(stringValue, unitSpecifier);

            // SET
            Write(parsedObject, disableWriteRetries, unitSpecifier);
        }


        /// <summary>
        /// Change local parameter value without requiring a firmware transaction
        /// </summary>
        /// <param name="newValue">New value of the local parameter</param>
        /// <param name="unitSpecifier">selected unit amongst multiple conversion candidates</param>
        /// <param name="suppressNewValueEvent">No new value notification created</param>
        public void ForceValue(object newValue, string unitSpecifier = "", bool suppressNewValueEvent = false)
        {
            // Captured before conversion so the event can report the value that was stored before.
            object oldValue;

            lock (this)
            {
                oldValue = this._parameterValue;
            }

            // Unit conversion runs before scaling removal, the reverse of Get.
            if (string.IsNullOrWhiteSpace(unitSpecifier) == false)
            {
                newValue = ApplyInternalToDeviceUnitConversion(unitSpecifier, newValue);
            }
            // For example, with ValueScaling -1 an input of 23.5 becomes 235 of the parameter's
            // integer type.
            if (ValueScaling != 0)
            {
                newValue = RemoveScaling(newValue);
            }

            lock (this)
            {
                // A null newValue throws NullReferenceException at GetType here, after any
                // conversion.
                if (EnumValues != null && newValue.GetType() == EnumValues)
                {
                    this._parameterValue = newValue;        //new value is simply checked against ENUM
                }
                else if (EnumValues != null && newValue.GetType() != EnumValues)
                {
                    // Raw numbers are mapped onto the enum; for example, 3 becomes the member
                    // whose value is 3.
                    this._parameterValue = Enum.ToObject(EnumValues, newValue);
                }
                else if (newValue.GetType() == ValueType)
                {
                    this._parameterValue = newValue;
                }
                else
                {
                    // Other types are converted; for example, an int 5 becomes a ushort 5 for a
                    // UInt16 parameter, and an out-of-range value throws OverflowException.
                    this._parameterValue = Convert.ChangeType(newValue, ValueType);
                }
            }

            // The event gets newValue after unit and scaling removal but before the enum or type
            // conversion, with valueChanged set to true.
            if (suppressNewValueEvent == false)
            {
                RaiseNewValueEvent(newValue, true, oldValue);
            }
        }

        /// <summary>
        /// declare which value types to be casted from - implicit mapping
        /// </summary>
        public static implicit operator byte[](Parameter parameter)
        {
            //cast types
            if (parameter.ObjectToBytesHandle != null)
            {
                // A custom encoder takes priority over the built-in type-code encoding.
                return parameter.ObjectToBytesHandle(parameter, parameter._parameterValue);
            }
            // A null stored value gives a null array.
            return objectToByteArray(parameter._parameterValue, parameter.ValueType);
        }

        /// <summary>
        /// "" is passed explicitly because a bare ToString() call binds to object.ToString, not to
        /// this overload.
        /// </summary>
        public static implicit operator string(Parameter parameter)
        {
            return parameter.ToString("");
        }

        /// <summary>
        /// Encodes by objectType's type code. Values are converted with Convert, so a boxed int can
        /// be encoded as a ushort parameter.
        /// </summary>
        private static byte[] objectToByteArray(object value, Type objectType)
        {
            if (value == null)
            {
                return null;
            }
            switch (Type.GetTypeCode(objectType))
            {
                case TypeCode.SByte:
                {
                    // Widens to Int16 and keeps the first byte, the low byte on little-endian
                    // hardware; for example, 200 gives C8 and sbyte -1 gives FF.
                    byte[] d = BitConverter.GetBytes((Int16)Convert.ToSByte(value));
                    return new byte[] { d[0] };
                }
                case TypeCode.Byte:
                {
                    byte[] d = BitConverter.GetBytes((Int16)Convert.ToByte(value));
                    return new byte[] { d[0] };
                }
                case TypeCode.UInt16:
                    return BitConverter.GetBytes(Convert.ToUInt16(value));
                case TypeCode.Int16:
                    return BitConverter.GetBytes(Convert.ToInt16(value));
                case TypeCode.UInt32:
                    return BitConverter.GetBytes(Convert.ToUInt32(value));
                case TypeCode.UInt64:
                    return BitConverter.GetBytes(Convert.ToUInt64(value));
                case TypeCode.Int32:
                    return BitConverter.GetBytes(Convert.ToInt32(value));
                case TypeCode.Single:
                    return BitConverter.GetBytes(Convert.ToSingle(value));
                case TypeCode.String:
                    // Appends a NUL terminator; for example, "AB" gives 41 42 00. Characters
                    // outside ASCII are replaced by Encoding.ASCII.
                    return Encoding.ASCII.GetBytes((string)value + '\0');
                case TypeCode.Double:
                    return BitConverter.GetBytes(Convert.ToDouble(value));
                case TypeCode.Boolean:
                {
                    // Unboxes directly, so the stored value must be a boxed bool.
                    if ((bool)value == true)
                    {
                        return new byte[] { (byte)0x01 };
                    }
                    else
                    {
                        return new byte[] { (byte)0x00 };
                    }
                }
                case TypeCode.Char:
                {
                    // Keeps the first of the two UTF-16 bytes.
                    byte[] d = BitConverter.GetBytes(Convert.ToChar(value));
                    return new byte[] { d[0] };
                }
                default:
                        // Custom data types serialise themselves.
                        if (objectType.GetInterfaces().Contains(typeof(ISelravoDatatype)))
                        {
                            return ((ISelravoDatatype)value).ToByteArray();
                        }
                        else if (objectType == typeof(byte[]))
                        {
                            // Returns the stored array itself, not a copy.
                            return (byte[])value;
                        }
                        Console.WriteLine("Parameter-ToByteArray: Unsupported Datatype: " + objectType);
                        throw new Exception("Unknown type");
            }

        }

		/// <summary>
		/// Turns a member name into title-case words. For example, VALVE_OPEN becomes "Valve Open",
		/// and names of up to two characters are uppercased, so "ok" stays "OK".
		/// </summary>
		public static string EnumToPrettyString (Enum e)
		{
			string ret = "";
            // Lowercasing before title-casing means acronyms longer than two letters come out as
            // ordinary words.
            string unpadded = e.ToString().ToLower().Replace("_", " ").ToLowerInvariant();

            // Two-letter names are uppercased whole, and the replacements below then adjust them;
            // for example, NO becomes "No" and ON becomes "On".
            if (unpadded.Length <= 2)
            {
                ret = unpadded.ToUpper();
            }
            else
            {
                // Each word gets its first letter uppercased and a trailing space, which Trim
                // removes at the end.
                ret = unpadded.Split(' ').Aggregate(ret, (current, word) => current + word[0].ToString().ToUpper() + word.Substring(1) + " ");
            }
			// The replacements are case-sensitive substring replacements and apply anywhere in the
			// text, not only to whole words.
			ret = ret.Replace("Ok", "OK");
			ret = ret.Replace ("NO", "No");
			ret = ret.Replace ("ON", "On");

			return ret.Trim();
		}

        /// <summary>
        /// Reverses the pretty form: "Valve Open" becomes VALVE_OPEN and is parsed
        /// case-insensitively.
        /// </summary>
        public static Enum enumFromPrettyString(Type type, string str)
        {
            str = str.ToUpper();
            str = str.Replace(' ', '_');
            return (Enum)Enum.Parse(type, str, true);
        }

        /// <summary>
        /// Lists every member sharing at least one bit with value, separated by ", ". For example,
        /// with NONE=0, A=1 and C=4, value 5 gives "A, C" and value 0 gives "None".
        /// </summary>
        public static string BitwiseEnumToString(Type enumType, uint value)
        {
            string ret = "";
            uint cmp;
            foreach (Enum e in Enum.GetValues(enumType))
            {
                cmp = Convert.ToUInt32(e);
                // A zero member is named only when the value itself is 0, because a zero mask
                // never passes the bit test below.
                if (cmp == 0 && value == 0)
                {
                    return Parameter.EnumToPrettyString(e);
                }
                // Combined members also match on any overlapping bit; a value with no matching
                // bits gives an empty string.
                if ((value & cmp) != 0)
                {
                    if (ret.Length > 0)
                    {
                        ret += ", ";
                    }
                    ret += Parameter.EnumToPrettyString(e);
                }
            }
            return ret.Trim();
        }
        
        /// <summary>
        /// Unsubscribes from the controller and stops both timers. Any exception is swallowed, and
        /// one thrown by the unsubscribe skips the timer stops.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Without this the controller's event keeps a reference to the parameter, and it
                // keeps receiving frames.
                this.ParameterInterface.TransactionController.NewParameterValueReceived -= _ParameterInterface_NewParameterValueReceived;
                ReadTimeoutDetection_Stop();
                WriteTimeoutDetection_Stop();
            }
            catch
            {

            }
        }
        #region read values

        /// <summary>
        /// Raw device value, unscaled and in device units: an enum member when EnumValues is set.
        /// After Write or ForceValue it holds the new value before any confirmation.
        /// </summary>
        protected object _parameterValue;

        //this will be used to store the last received value
        //it is used to detect if new data has been received after a write command has been sent
        private object _lastReceivedParameterValue;

        /// <summary>
        /// Set only while ReadBlocking waits; null otherwise, so SetWaitForNewValueBlockEvent skips
        /// it.
        /// </summary>
        private ManualResetEvent _waitForNewValueBlockEvent;

        /// <summary>
        /// Set only while WriteBlocking waits; WriteSuccessfull checks it for null.
        /// </summary>
        private ManualResetEvent _waitForWriteConfirmationBlockEvent;

        /// <summary>
        /// Handlers are started asynchronously; see RaiseNewValueEvent.
        /// </summary>
        public event NewValue NewValueEvent;
        /// <summary>
        /// Called with each accepted frame before the access and size checks; exceptions are
        /// swallowed.
        /// </summary>
        public virtual event BytesToObjectCallback debugBytesToObjectEvent;


        /// <summary>
        /// Called by Write with the encoded outgoing bytes, through the implicit byte[] conversion.
        /// </summary>
        public virtual event BytesToObjectCallback debugObjectToBytesEvent;
        /// <summary>
        /// Called by Read before any transaction, with null data.
        /// </summary>
        public virtual event BytesToObjectCallback debugObjectValueRequestEvent;
        /// <summary>
        /// Counts the handlers currently attached, or 0 when there are none.
        /// </summary>
        public virtual int ValueEventSubscribers
        {
            get
            {
                if (NewValueEvent != null)
                {
                    return NewValueEvent.GetInvocationList().Length;
                }
                return 0;
            }
        }
        public virtual int StatusEventSubscribers
        {
            get
            {
                if (NewStatusEvent != null)
                {
                    return NewStatusEvent.GetInvocationList().Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// Minimum value length a byte[] needs to have to be accepted by the parameter
        /// </summary>
        public uint MinimumValueLength { get; set; }

        /// <summary>
        /// Maximum value length a byte[] could have, bigger byte[] are rejected
        /// </summary>
        public uint MaximumValueLength { get; set; } = uint.MaxValue;

        /// <summary>
        /// Timeout that will trigger the NewStatus event if the read transaction is unanswered
        /// Defaults to 8 seconds if not set.
        /// </summary>
        public uint ReadTimeout = DEFAULT_READ_TIMEOUT_MILLISECONDS;

        /// <summary>
        /// Timeout that will trigger the NewStatus event when the device did not receive the value
        /// Retries are sent with the same inter-message timeout
        /// Defaults to 8 seconds if not set.
        /// </summary>
        public uint WriteTimeout = DEFAULT_WRITE_TIMEOUT_MILLISECONDS;

        /// <summary>
        /// Number of Write retransmissions to be sent after timeout. Default = 5
        /// </summary>
        public uint WriteTimeoutRetries = DEFAULT_WRITE_TIMEOUT_RETRIES;

        /// <summary>
        /// Read timestamp of the Last returned value (or a locked report containing this value)
        /// </summary>
        public DateTime LastReceivedValueTimestamp { get; private set; } = DateTime.MinValue;

        #endregion

    }
}
