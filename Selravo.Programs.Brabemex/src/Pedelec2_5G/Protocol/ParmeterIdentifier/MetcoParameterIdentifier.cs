/*
 * Identifies parameter transactions that use the fixed request ID 0x151 and response ID 0x161. One
 * constructor builds the local side from an expected request and response payload. The other wraps
 * a received frame, taking its transfer code from payload byte 2. IdentifierMatch decides whether
 * a received frame answers this identifier by comparing payload bytes.
 */
using MelroVel.DataInterface.Message;
using Selravo.ParameterInterface;
using static Selravo.ParameterInterface.TransactionController.Component.MultiMessageBuffer;
using System;
using System.Runtime.CompilerServices;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier
{
    class MetcoParameterIdentifier : ParameterIdentifier, IBFIParameterIdentifier
    {
        /// <summary>
        /// The fixed request and response IDs, which both constructors leave at these values.
        /// </summary>
        public readonly ushort localParameterRequestID = 0x151;
        public readonly ushort localParameterResponseID = 0x161;
        public readonly byte[] localParameterRequestPayload;
        public readonly byte[] localParameterResponsePayload;
        public readonly TransferCodes messageTransferCode;
        public readonly byte[] messagePayload;

        /// <summary>
        /// Builds a local identifier; messagePayload stays null here, and only the response payload
        /// is used for matching.
        /// </summary>
        public MetcoParameterIdentifier(Enum parameterID, byte[] requestPayload, byte[] responsePayload) : base(parameterID)
        {
            localParameterRequestPayload = requestPayload;
            localParameterResponsePayload = responsePayload;
        }
        /// <summary>
        /// The frame payload must have at least three bytes, because byte 2 is read as the transfer
        /// code.
        /// </summary>
        public MetcoParameterIdentifier(UInt32 frameIdentifier, byte[] framePayload)
            : base(true)
        {
            this.localParameterRequestID = 0x151;
            this.localParameterResponseID = 0x161;
            this.messageTransferCode = (TransferCodes)framePayload[2];
            this.messagePayload = framePayload;
        }

        public override object GetTransactionDestinationID()
        {
            return localParameterRequestID;
        }
        public byte[] GetRequestPayload()
        {
            return localParameterRequestPayload;
        }

        /// <summary>
        /// When an expected response payload is set, each of its bytes must equal the received
        /// payload byte at the same index. For example, {0x10,0x20} matches a received
        /// {0x10,0x20,0x05,…}. Without one, only the first two bytes of messagePayload are
        /// compared. If neither payload is set, everything matches.
        /// </summary>
        public override bool IdentifierMatch(IParameterIdentifier receivedParameterID)
        {
            MetcoParameterIdentifier passedParameterID = (MetcoParameterIdentifier)receivedParameterID;
            if (localParameterResponsePayload != null)
            {
                for (int i = 0; i < localParameterResponsePayload.Length; i++)
                {
                    if (localParameterResponsePayload[i] != passedParameterID.messagePayload[i])
                        return false;
                }
            }
            else if (messagePayload != null)
            {
                if (passedParameterID.messagePayload[0] != messagePayload[0])
                    return false;
                if (passedParameterID.messagePayload[1] != messagePayload[1])
                    return false;
            }
            return true;
        }
    }
}
