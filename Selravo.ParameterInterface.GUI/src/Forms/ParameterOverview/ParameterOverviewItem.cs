/*
 * Presents one Parameter as a row of display-annotated properties, for a grid or property view.
 * Most getters read the parameter live. Request and response counters, timestamps and raw byte
 * copies are kept by the item itself. The constructor subscribes to the parameter's debug
 * callbacks and its value and status events, and each handler updates this local state and raises
 * PropertyChanged for the properties it affects. Dispose unsubscribes and drops the parameter, so
 * it should be called before the item is discarded, and no getter should be read after it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Selravo.ParameterInterface.GUI.Forms.ParameterOverview
{
    [MetadataType(typeof(ParameterOverviewItem))]
    public class ParameterOverviewItem : INotifyPropertyChanged
    {
        /// <summary>
        /// RefreshEnabled and XMLExport are plain flags for other code. Nothing in this class reads
        /// them, and setting either raises no PropertyChanged.
        /// </summary>
        [Display(Name = "Refresh", Description = "Refresh item with ForcedRefresher")]
        public bool RefreshEnabled { get; set; } = true;

        [Display(Name = "XML", Description = "Export item in XML export")]
        public bool XMLExport { get; set; }

        /// <summary>
        /// Assigned in the constructor and set to null by Dispose. Every getter backed by the
        /// parameter dereferences it, so after Dispose those getters throw NullReferenceException.
        /// </summary>
        public Parameter Parameter;

        private string _namePrefix;

        [Display(Name = "ID", Description = "Numeric Parameter ID")]
        [DisplayFormat(DataFormatString = "0x{0:X} ({0:D})")]
        public int ParameterIdentifier
        {
            // The identifier is converted to int for the hex and decimal format, so an identifier
            // of 26 renders as "0x1A (26)".
            get { return Convert.ToInt32(Parameter.ParameterIdentifier.GetLocalEnumID()); }
        }

        [Display(Name = "Parameter name")]
        public string ParameterIdentifierName
        {
            // String concatenation uses the identifier's text form, with the optional prefix given
            // to the constructor in front of it.
            get { return _namePrefix + Parameter.ParameterIdentifier.GetLocalEnumID(); }
        }

        [Display(Name = "Value")]
        public string Value
        {
            get
            {
                // Any exception from formatting the value is swallowed and shown as "<ERROR>", so
                // one bad parameter cannot make the row's getter throw.
                try
                {
                    return Parameter.ToString("");
                }
                catch { }

                return "<ERROR>";
            }
        }

        [Display(Name = "Status", Description = "Current status of the parameter")]
        public Parameter.ParameterStatus Status
        {
            get { return Parameter.Status; }
        }

        [Display(Name = "Type", Description = "Data type of the parameter")]
        public Type DataType
        {
            get { return Parameter.ValueType; }
        }

        [Display(Name = "Access", Description = "Access type of the parameter")]
        public Parameter.Access AccessType
        {
            get { return Parameter.AccessType; }
        }

        [Display(Name = "Scale", Description = "Value scaling (number of decimals) of the parameter")]
        public string Scaling
        {
            get
            {
                // A scaling of zero leaves the cell empty. Otherwise both numbers are shown, so a
                // scaling of 100 with 2 decimals gives "100 (2)".
                if (Parameter.ValueScaling != 0)
                {
                    return Parameter.ValueScaling.ToString() + " (" + Parameter.ValueScalingDecimals.ToString() + ")";
                }

                return "";
            }
        }

        [Display(Name = "LastReceivedValueBytes", Description = "Last received value as raw bytes")]
        public string LastReceivedValueBytes
        {
            // BitConverter.ToString writes hyphen-separated hex, so bytes 0x01 and 0xAB become
            // "01-AB", and the initial empty array gives "".
            get { return BitConverter.ToString(_lastReceivedValueBytes); }
        }

        [Display(Name = "LastResponseTime", Description = "Last time a value was received")]
        [DisplayFormat(DataFormatString = "HH:mm:ss.fff")]
        public DateTime LastResponseTime
        {
            get { return Parameter.LastReceivedValueTimestamp; }
        }

        /// <summary>
        /// DateTime.MinValue marks that no request has been sent yet. RequestDuration checks for
        /// it.
        /// </summary>
        [Display(Name = "LastRequestTime", Description = "Time the last request was sent")]
        [DisplayFormat(DataFormatString = "HH:mm:ss.fff")]
        public DateTime LastRequestTime { get; private set; } = DateTime.MinValue;

        [Display(Name = "RequestDuration (ms)", Description = "Duration of the last request")]
        [DisplayFormat(DataFormatString = "{0:D} ms")]
        public int RequestDuration
        {
            get
            {
                // A duration is computed only when a request has been sent and a response arrived
                // after it. A pending request or an older response gives 0 instead of a negative
                // value. For example, a request at 10:00:00.100 and a response at 10:00:00.350
                // give 250.
                if (LastRequestTime > DateTime.MinValue && Parameter.LastReceivedValueTimestamp > LastRequestTime)
                {
                    return (int)Math.Round((Parameter.LastReceivedValueTimestamp - LastRequestTime).TotalMilliseconds, 0);
                }
                else
                {
                    return 0;
                }
            }
        }

        [Display(Name = "RequestSuccess", Description = "Percentage of successfull requests")]
        [DisplayFormat(DataFormatString = "{0:D}%")]
        public int Percentage
        {
            get
            {
                // -1 means no traffic in either direction yet, which sets it apart from a real 0%.
                if (ReceivedResponsesCount == 0 && SentRequestsCount == 0)
                {
                    return -1;
                }
                else if (ReceivedResponsesCount >= SentRequestsCount)
                {
                    return 100;
                }
                else
                {
                    // For example, 2 responses to 3 requests give 66.67, which rounds to 67.
                    return (int)Math.Round(((double)ReceivedResponsesCount / (double)SentRequestsCount) * 100);
                }
            }
        }

        /// <summary>
        /// Incremented by both the read-request and the write handlers, so writes also count toward
        /// the success percentage.
        /// </summary>
        [Display(Name = "Request", Description = "Number of parameter requests")]
        public int SentRequestsCount { get; protected internal set; }

        [Display(Name = "Response", Description = "Number of parameter responses")]
        public int ReceivedResponsesCount { get; protected internal set; }

        /// <summary>
        /// A running value in which each new gap is averaged with the previous result, not an
        /// arithmetic mean over all gaps; see the receive handler.
        /// </summary>
        [Display(Name = "ReceiveInterval", Description = "Average time between respones")]
        [DisplayFormat(DataFormatString = "{0:D} ms")]
        public uint AverageReceivalInterval { get; private set; }

        [Display(Name = "LastSentValueBytes", Description = "Last value in raw bytes that was sent")]
        public string LastSentValueBytes
        {
            get { return BitConverter.ToString(_lastWrittenValueBytes); }
        }

        [Display(Name = "LastWriteTime", Description = "Time the last write request was sent")]
        [DisplayFormat(DataFormatString = "HH:mm:ss.fff")]
        public DateTime LastWriteTime { get; private set; } = DateTime.MinValue;

        [Display(Name = "ReadTimeout", Description = "Time a read respose is expected within")]
        [DisplayFormat(DataFormatString = "{0:D} ms")]
        public uint ReadTimeout
        {
            get { return Parameter.ReadTimeout; }
        }

        [Display(Name = "ReadTimeout", Description = "Time a write respose is expected within")]
        [DisplayFormat(DataFormatString = "{0:D} ms")]
        public uint WriteTimeout
        {
            get { return Parameter.WriteTimeout; }
        }

        [Display(Name = "WriteRetries", Description = "Number of write retries")]
        public uint WriteRetries
        {
            get { return Parameter.WriteTimeoutRetries; }
        }

        [Display(Name = "TransactionID", Description = "ID used in parameter transaction")]
        public object TransactionID
        {
            get
            {
                // A null transaction ID is shown as an empty string. The two getters below handle
                // destination and source IDs the same way.
                var retval = Parameter.ParameterIdentifier.GetTransactionParameterID();

                return retval ?? "";
            }
        }

        [Display(Name = "DestID", Description = "Destination ID used in parameter transaction")]
        public object DestID
        {
            get
            {
                var retval = Parameter.ParameterIdentifier.GetTransactionDestinationID();

                return retval != null ? retval : "";
            }
        }

        [Display(Name = "DestID", Description = "Source ID used in parameter transaction")]
        public object SourceID
        {
            get
            {
                var retval = Parameter.ParameterIdentifier.GetTransactionSourceID();

                return retval != null ? retval : "";
            }
        }

        [Display(Name = "ValueEventSubscr", Description = "Number of subscribers to value event")]
        public int ValueEventSubscr
        {
            get { return Parameter.ValueEventSubscribers; }
        }

        [Display(Name = "StatusEventSubsc", Description = "Number of subscribers to status event")]
        public int StatusEventSubsc
        {
            get { return Parameter.StatusEventSubscribers; }
        }

        /// <summary>
        /// Both byte snapshots start as empty arrays, so the hex getters work before any callback
        /// has fired. Handlers replace the arrays rather than changing them.
        /// </summary>
        private byte[] _lastReceivedValueBytes = new byte[0];
        private byte[] _lastWrittenValueBytes = new byte[0];

        /// <summary>
        /// PropertyChanged event (required by INotifyPropertyChanged interface).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local keeps a concurrent unsubscribe between the null
            // check and the loop from causing a null dereference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                // Each subscriber is invoked on its own because BeginInvoke needs a single-target
                // delegate. Handlers therefore run asynchronously on thread-pool threads, not on
                // the parameter's calling thread.
                foreach (PropertyChangedEventHandler h in handler.GetInvocationList())
                {
                    h.BeginInvoke(this, new PropertyChangedEventArgs(propertyName), null, null);
                }
            }
        }

        public ParameterOverviewItem(Parameter parameter, string namePrefix = "")
        {
            Parameter = parameter;

            // All three debug hooks share the BytesToObjectCallback signature. The handlers here
            // only observe and always return null.
            this.Parameter.debugBytesToObjectEvent += new Parameter.BytesToObjectCallback(_parameter_debugBytesToObjectEvent);
            this.Parameter.debugObjectToBytesEvent += new Parameter.BytesToObjectCallback(_parameter_debugObjectToBytesEvent);
            this.Parameter.debugObjectValueRequestEvent += new Parameter.BytesToObjectCallback(_parameter_debugObjectValueRequestEvent);

            this.Parameter.NewValueEvent += new Parameter.NewValue(_parameter_NewValueEvent);
            this.Parameter.NewStatusEvent += new Parameter.NewStatus(Parameter_NewStatusEvent);

            _namePrefix = namePrefix;
        }

        public void Dispose()
        {
            // Removal works with new delegate instances because delegate equality compares target
            // and method.
            this.Parameter.debugBytesToObjectEvent -= new Parameter.BytesToObjectCallback(_parameter_debugBytesToObjectEvent);
            this.Parameter.debugObjectToBytesEvent -= new Parameter.BytesToObjectCallback(_parameter_debugObjectToBytesEvent);
            this.Parameter.debugObjectValueRequestEvent -= new Parameter.BytesToObjectCallback(_parameter_debugObjectValueRequestEvent);

            this.Parameter.NewValueEvent -= new Parameter.NewValue(_parameter_NewValueEvent);
            this.Parameter.NewStatusEvent -= new Parameter.NewStatus(Parameter_NewStatusEvent);

            _namePrefix = null;
            this.Parameter = null;
        }

        private void Parameter_NewStatusEvent(Parameter sender, Parameter.NewStatusEventArgs e)
        {
            // A status change refreshes only the Status cell.
            OnNotifyPropertyChanged("Status");
        }

        private object _parameter_debugObjectValueRequestEvent(Parameter sender, byte[] newValueData, int offset)
        {
            // A read request counts as a sent request and stamps LastRequestTime, which later
            // feeds RequestDuration.
            SentRequestsCount++;

            LastRequestTime = DateTime.Now;
            OnNotifyPropertyChanged("LastRequestTime");
            OnNotifyPropertyChanged("SentRequestsCount");
            OnNotifyPropertyChanged("Percentage");

            return null;
        }

        private void _parameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            // Responses that leave the value unchanged raise no Value notification. The counters
            // are still refreshed through the debug receive callback.
            if (e.valueChanged)
            {
                OnNotifyPropertyChanged("Value");
            }
        }

        private object _parameter_debugObjectToBytesEvent(Parameter sender, byte[] newValueData, int offset)
        {
            // Copies from offset to the end of the buffer, so offset must not exceed its length. A
            // 6-byte buffer with offset 2 keeps 4 bytes.
            byte[] subArr = new byte[newValueData.Length - offset];
            Buffer.BlockCopy(newValueData, offset, subArr, 0, subArr.Length);
            _lastWrittenValueBytes = subArr;

            OnNotifyPropertyChanged("LastSentValueBytes");
            OnNotifyPropertyChanged("LastWriteTime");

            // A write also increments the request count and the request time, so a write's
            // response is measured like a read's.
            SentRequestsCount++;

            LastRequestTime = DateTime.Now;
            OnNotifyPropertyChanged("LastRequestTime");
            OnNotifyPropertyChanged("SentRequestsCount");
            OnNotifyPropertyChanged("Percentage");

            return null;
        }

        private object _parameter_debugBytesToObjectEvent(Parameter sender, byte[] newValueData, int offset)
        {
            // The interval is updated only once the parameter has a receive timestamp, since
            // MinValue means nothing has been received.
            if (Parameter.LastReceivedValueTimestamp > DateTime.MinValue)
            {
                // The gap runs from the parameter's last receive timestamp to now. The uint cast
                // drops fractions of a millisecond.
                uint timeDiff = (uint)(DateTime.Now - Parameter.LastReceivedValueTimestamp).TotalMilliseconds;
                // Each gap is halved together with the old value. Starting from 0 with two gaps of
                // 200 ms, the result goes to 100 and then 150.
                AverageReceivalInterval = (AverageReceivalInterval + timeDiff) / 2;
            }

            // Null data keeps the previous byte snapshot, but the response is still counted.
            if (newValueData != null)
            {
                byte[] subArr = new byte[newValueData.Length - offset];
                Buffer.BlockCopy(newValueData, offset, subArr, 0, subArr.Length);
                _lastReceivedValueBytes = subArr;
            }

            ReceivedResponsesCount++;

            OnNotifyPropertyChanged("ReceivedResponsesCount");
            OnNotifyPropertyChanged("Percentage");
            OnNotifyPropertyChanged("LastReceivedValueBytes");
            OnNotifyPropertyChanged("LastResponseTime");
            OnNotifyPropertyChanged("AverageReceivalInterval");
            OnNotifyPropertyChanged("RequestDuration");
            return null;
        }

        public void ForceLocalValue(object value)
        {
            // Passes the value straight to Parameter.ForceValue. The grid sees the result only if
            // the parameter then raises NewValueEvent with valueChanged set.
            Parameter.ForceValue(value, "", false);
        }
    }
}
