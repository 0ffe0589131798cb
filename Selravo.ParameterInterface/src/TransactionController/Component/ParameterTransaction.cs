/*
 * Holds one unit of traffic: the identifier of the parameter, its raw bytes and whether it is a
 * write. It serves as the queued request and as the received reply.
 */
using System;

namespace Selravo.ParameterInterface.TransactionController.Component
{
    public class ParameterTransaction
    {
        public IParameterIdentifier ParameterIdentifier;
        public byte[] ParameterData;
        public bool IsWriteRequest;

        public ParameterTransaction(IParameterIdentifier parameterIdentifier, byte[] parameterValue, bool isWriteRequest = false)
        {
            ParameterIdentifier = parameterIdentifier;
            ParameterData = parameterValue;
            IsWriteRequest = isWriteRequest;
        }

        /// <summary>
        /// Uses BitConverter's hex format; for example data {0x01, 0xAB} gives
        /// "ID:&lt;identifier&gt; Data: 01-AB".
        /// </summary>
        public override string ToString()
        {
            var str = "ID:" + ParameterIdentifier.ToString();
            if (ParameterData != null)
            {
                str += " Data: " + BitConverter.ToString(ParameterData);
            }
            else
            {
                str += " Data: NULL";
            }
            return str;
        }
    }
}
