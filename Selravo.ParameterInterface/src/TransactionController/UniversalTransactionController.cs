/*
 * Base for transaction controllers. Reads and writes become ParameterTransactions in a DosingQueue
 * built from the settings. When the queue raises ItemReadyEvent, the subclass's
 * TransmitTransaction sends the item. A subclass calls NewTransactionReceived for each reply. That
 * call updates the receive timestamp and can release the next queued item. It also fires the debug
 * event and then the NewParameterValueReceived event.
 */
using System;
using MelroVel.Diagnostic;
using Selravo.ParameterInterface.Device;
using System.Xml.Serialization;
using Selravo.ParameterInterface.TransactionController.Component;
using MelroVel.Component;
using MelroVel.Interface;

namespace Selravo.ParameterInterface.TransactionController
{
    public abstract class UniversalTransactionController : ObjectDebugOutput, ITransactionController
    {

        public class TransactionControllerSettings
        {
            /// <summary>
            /// Passed to the DosingQueue constructor as its size.
            /// </summary>
            public int TransmitQueueSize = 100;

            /// <summary>
            /// Passed to the DosingQueue constructor as its timeout.
            /// </summary>
            public int TransmitQueueSendTimeout = 0;

            /// <summary>
            /// When true, each received transaction calls NextItemReadyNow on the queue.
            /// </summary>
            public bool TransmitQueueSendOnReceival = false;
        }

        protected TransactionControllerSettings _config { get; }


        protected DosingQueue<ParameterTransaction> _transactionTxQueue;

        protected IDataInterface _dataInterface;

        public event NewParameterValue NewParameterValueReceived;

        public DateTime LastTransactionReceived { get; set; } = DateTime.MinValue;
        public DateTime LastTransactionTransmitted { get; set; } = DateTime.MinValue;

        public event DebugDataEvent DebugNewDataReceived;
        public event DebugDataEvent DebugNewDataTransmitted;

        public UniversalTransactionController(TransactionControllerSettings config = null, IDataInterface dataInterface = null)
        {
            

            // A null config falls back to the defaults: size 100, timeout 0, no send on receival.
            if (config == null)
            {
                _config = new TransactionControllerSettings();
            }
            else
            {
                _config = config;
            }

            _dataInterface = dataInterface;

            _transactionTxQueue = new DosingQueue<ParameterTransaction>(_config.TransmitQueueSize, _config.TransmitQueueSendTimeout);
            _transactionTxQueue.ItemReadyEvent += _transactionTxQueue_ItemReadyEvent; ;
        }

        /// <summary>
        /// Only a successful transmit updates LastTransactionTransmitted and raises the transmitted
        /// debug event.
        /// </summary>
        private void _transactionTxQueue_ItemReadyEvent(ParameterTransaction item)
        {
            if (TransmitTransaction(item))
            {
                LastTransactionTransmitted = DateTime.Now;
                OnDebugNewDataTransmitted(item);
            }
        }

        public void DiscardAllTransactions()
        {
            _transactionTxQueue.DiscardQueue();
        }

        /// <summary>
        /// The payload is the parameter's byte[] conversion, and the transaction is marked as a
        /// write.
        /// </summary>
        public virtual void DoWriteTransaction(Parameter p)
        {
            _transactionTxQueue.AddItemToQueue(new ParameterTransaction(p.ParameterIdentifier, (byte[])p, true));
        }

        public virtual void DoReadTransaction(Parameter p, byte[] readParameter = null)
        {
            if (readParameter == null)
            {
                // A plain read carries no payload; a non-null readParameter is sent as the payload
                // instead.
                _transactionTxQueue.AddItemToQueue(new ParameterTransaction(p.ParameterIdentifier, null, false));
            }
            else
            {
                _transactionTxQueue.AddItemToQueue(new ParameterTransaction(p.ParameterIdentifier, readParameter, false));
            }
        }

        protected abstract bool TransmitTransaction(ParameterTransaction transaction);

        /// <summary>
        /// Releasing the next item comes before the value event, so the next request can go out
        /// before subscribers have handled this reply.
        /// </summary>
        internal protected void NewTransactionReceived(ParameterTransaction transaction)
        {
            LastTransactionReceived = DateTime.Now;
            if (_config.TransmitQueueSendOnReceival)
            {
                _transactionTxQueue.NextItemReadyNow();
            }

            
            OnDebugNewDataReceived(transaction);
            if (NewParameterValueReceived != null)
            {
                // Subscribers run synchronously on the caller's thread here, unlike
                // OnNewParameterValueReceived. The new args always have IsWriteRequest false.
                NewParameterValueReceived(this, new ParameterValueEventArgs(transaction.ParameterIdentifier, transaction.ParameterData));
            }
        }

        public IDataInterface GetDataInterface()
        {
            return _dataInterface;
        }

        /// <summary>
        /// Derived overrides call this last, after releasing their own resources.
        /// </summary>
        public virtual void Dispose()
        {
            _transactionTxQueue.Dispose();
        }

        /// <summary>
        /// Each handler is started asynchronously with BeginInvoke, so this returns before they
        /// finish and their order is not fixed.
        /// </summary>
        protected void OnNewParameterValueReceived(ParameterValueEventArgs args)
        {
            if (NewParameterValueReceived != null)
            {
                foreach (NewParameterValue nh in NewParameterValueReceived.GetInvocationList())
                {
                    nh.BeginInvoke(this, args, null, null);
                }
            }
        }

        /// <summary>
        /// Debug handlers are started asynchronously, so a slow handler does not delay the receive
        /// path.
        /// </summary>
        protected void OnDebugNewDataReceived(object data)
        {
            if (DebugNewDataReceived != null)
            {
                foreach (var nh in DebugNewDataReceived.GetInvocationList())
                {
                    ((DebugDataEvent)nh).BeginInvoke(this, data, null, null);
                }
            }
        }

        /// <summary>
        /// Raised asynchronously for each item that TransmitTransaction reports as sent.
        /// </summary>
        protected void OnDebugNewDataTransmitted(object data)
        {
            if (DebugNewDataTransmitted != null)
            {
                foreach (var nh in DebugNewDataTransmitted.GetInvocationList())
                {
                    ((DebugDataEvent)nh).BeginInvoke(this, data, null, null);
                }
            }
        }
    }
}
