/*
 * Event arguments for a received parameter value, with the identifier and bytes; IsWriteRequest
 * stays false.
 */
using Selravo.ParameterInterface.TransactionController.Component;

namespace Selravo.ParameterInterface.TransactionController
{
    public class ParameterValueEventArgs : ParameterTransaction
    {
        public ParameterValueEventArgs(IParameterIdentifier parameterID, byte[] parameterData) : base(parameterID, parameterData)
        {
        }
    }
}
