/*
 * Identifies parameter transactions by a 16-bit parameter number and CAN IDs. Local identifiers
 * are built either from request and response IDs plus a parameter enum, or from raw payloads.
 * Received frames are parsed into a CAN ID, a parameter number and a transfer code.
 * GetRequestPayload and IdentifierMatch then use these fields to build requests and to pair
 * replies with them.
 */
using MelroVel.DataInterface.Message;
using Selravo.ParameterInterface;
using System;
using System.Runtime.CompilerServices;
using static Selravo.ParameterInterface.TransactionController.Component.MultiMessageBuffer;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier
{
    class SelravoParameterIdentifier : ParameterIdentifier, IBFIParameterIdentifier
    {
        public readonly ushort localRequestID;
        public readonly ushort localResponseID;
        /// <summary>
        /// 0xFFFF marks that no parameter number is set, and GetRequestPayload then falls back to
        /// the raw payload.
        /// </summary>
        public readonly ushort ParameterID = 0xFFFF;
        public readonly byte[] localParameterRequestPayload;
        public readonly byte[] localParameterResponsePayload;
        public readonly TransferCodes messageTransferCode;
        public readonly uint messageCANID;

        /// <summary>
        /// The parameter enum is converted to a 16-bit number. A null enum leaves the 0xFFFF marker
        /// in place.
        /// </summary>
        public SelravoParameterIdentifier(UInt16 localRequestID, UInt16 localResponseID, Enum parameterID) : base(parameterID)
        {
            this.localRequestID = localRequestID;
            this.localResponseID = localResponseID;
            if (parameterID != null)
                ParameterID = Convert.ToUInt16(parameterID);
        }
        /// <summary>
        /// The enum value becomes messageCANID, while ParameterID keeps 0xFFFF, so requests from
        /// this identifier send the raw payload.
        /// </summary>
        public SelravoParameterIdentifier(Enum parameterID, byte[] requestPayload, byte[] responsePayload) : base(parameterID)
        {
            localParameterRequestPayload = requestPayload;
            localParameterResponsePayload = responsePayload;
            messageCANID = Convert.ToUInt32(parameterID);
        }
        /// <summary>
        /// The CAN ID is cut to its low 16 bits. The parameter number comes from the two payload
        /// bytes at payloadOffset in the machine's byte order, so on a little-endian machine
        /// {0x34,0x12,…} gives 0x1234. The transfer code is read from the byte after them.
        /// </summary>
        public SelravoParameterIdentifier(UInt32 frameIdentifier, byte[] framePayload, int payloadOffset = 0)
            : base(true)
        {
            ParameterID = 0xFFFF;
            this.messageCANID = (UInt16)frameIdentifier;
            this.ParameterID = BitConverter.ToUInt16(framePayload, payloadOffset);
            this.messageTransferCode = (TransferCodes)framePayload[payloadOffset + 2];
        }

        public override object GetTransactionParameterID()
        {
            return ParameterID;
        }
        public override object GetTransactionDestinationID()
        {
            return localRequestID;
        }
        /// <summary>
        /// Sends the parameter number as two bytes when one is set, otherwise the raw payload, and
        /// an empty array if neither exists.
        /// </summary>
        public byte[] GetRequestPayload()
        {
            if (ParameterID != 0xFFFF)
                return BitConverter.GetBytes(ParameterID);
            else
            {
                if (localParameterRequestPayload != null)
                    return localParameterRequestPayload;
            }
            return new byte[0];
        }

        /// <summary>
        /// The parameter numbers must be equal. A local identifier also requires the received CAN
        /// ID to equal its expected response ID, while a remote one compares CAN IDs directly.
        /// </summary>
        public override bool IdentifierMatch(IParameterIdentifier parameterID)
        {
            SelravoParameterIdentifier passedParameterID = (SelravoParameterIdentifier)parameterID;
            if (passedParameterID.ParameterID != ParameterID)
                return false;
            if (_isRemoteIdentifier == false)
            {
                if (passedParameterID.messageCANID != localResponseID)
                    return false;
            } else
            {
                if (messageCANID != passedParameterID.messageCANID)
                    return false;
            }
            return true;
        }
    }
}
