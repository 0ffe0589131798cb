/*
 * Holds the transaction controller passed at construction and declares three message kinds,
 * broadcast, request and response.
 */
using Selravo.ParameterInterface.TransactionController;

namespace Selravo.ParameterInterface
{
    public class ParameterInterfaceController
    {
        public enum MessageType
        {
            BROADCAST = 0,
            REQUEST = 1,
            RESPONSE = 2
        }
        public ITransactionController TransactionController { get; private set; }
        public ParameterInterfaceController(ITransactionController transactionController)
        {
            // A null argument leaves TransactionController null, since its private setter is
            // assigned nowhere else.
            if(transactionController != null)
            {
                TransactionController = transactionController;
            }
        }

        
    }
}
