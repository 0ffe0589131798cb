/*
 * Loops every queued transaction straight back as a received one, with no device involved. Each
 * read or write enqueues the parameter's own bytes. When the queue releases an item,
 * TransmitTransaction hands it to the received-transaction path at once.
 */
using Selravo.ParameterInterface.TransactionController.Component;

namespace Selravo.ParameterInterface.TransactionController
{
    public class SimulatedTransactionController : UniversalTransactionController
    {
        /// <summary>
        /// The delay becomes the queue's send timeout, and replies never release the next item
        /// early.
        /// </summary>
        public SimulatedTransactionController(int requestProcessingDelay = 0) : base(new TransactionControllerSettings() { TransmitQueueSendTimeout = requestProcessingDelay, TransmitQueueSendOnReceival = false })
        {
        }

        public override void DoWriteTransaction(Parameter p)
        {
            _transactionTxQueue.AddItemToQueue(new ParameterTransaction(p.ParameterIdentifier, (byte[])p, true));
        }

        /// <summary>
        /// Unlike the base class, both branches send the parameter's current bytes instead of
        /// readParameter, so the looped-back reply echoes the stored value.
        /// </summary>
        public override void DoReadTransaction(Parameter p, byte[] readParameter = null)
        {
            if (readParameter == null)
            {
                _transactionTxQueue.AddItemToQueue(new ParameterTransaction(p.ParameterIdentifier, (byte[])p, false));
            }
            else
            {
                _transactionTxQueue.AddItemToQueue(new ParameterTransaction(p.ParameterIdentifier, (byte[])p, false));
            }
        }

        /// <summary>
        /// Returning true makes the base record LastTransactionTransmitted and raise the
        /// transmitted debug event.
        /// </summary>
        protected override bool TransmitTransaction(ParameterTransaction transaction)
        {
            NewTransactionReceived(transaction);
            return true;
        }
    }
}
