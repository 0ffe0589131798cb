/*
 * Defines a device with a single WalkMode parameter whose request and expected response are fixed
 * 8-byte payloads, together with the PODParameterIdentifierr type that carries them. One
 * constructor builds the identifier attached to the outgoing parameter. The other wraps a received
 * frame, keeping its payload and taking the transfer code from byte 2. IdentifierMatch compares a
 * received identifier against the stored payloads.
 */
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function;
using static Selravo.ParameterInterface.TransactionController.Component.MultiMessageBuffer;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;
using System;

namespace Selravo.Programs.Brabemex.Pedelec2_5G
{
    public class POD : ParameterInterfaceDevice
    {
        public enum POD_PARAMETERS
        {
            WalkMode
        }
        public POD(Pedelec parentPedelec, ParameterInterfaceController parameterProtocol) : base(parameterProtocol, "Motor Controller")
        {
            // The first array is the request payload returned by GetRequestPayload. The second is
            // the expected response that IdentifierMatch compares byte by byte.
            AddParameter(POD_PARAMETERS.WalkMode, new Selravo.ParameterInterface.Parameter(ParentParameterInterfaceController, this, new PODParameterIdentifierr(POD_PARAMETERS.WalkMode, new byte[]{
                    0x01,0x00,0x00,0x00,0x00,0x00,0x00,0x55
                }
                , new byte[]{
                    0x01,0x00,0x00,0x00,0x00,0x00,0x00,0x44
                })
                , Selravo.ParameterInterface.Parameter.Access.NONE, typeof(uint)));
        }
    }

    class PODParameterIdentifierr : ParameterIdentifier, IBFIParameterIdentifier
    {
        public readonly byte[] localParameterRequestPayload;
        public readonly byte[] localParameterResponsePayload;
        public readonly ushort localParameterRequestID = 0x1CC;
        public readonly ushort localParameterResponseID = 0x1C2;
        public readonly TransferCodes messageTransferCode;
        public readonly byte[] messagePayload;
        /// <summary>
        /// Constructor for sending a request
        /// </summary>
        public PODParameterIdentifierr(Enum parameterID, byte[] requestPayload, byte[] responsePayload) : base(parameterID) {
            localParameterRequestPayload = requestPayload;
            localParameterResponsePayload = responsePayload;
        }
        /// <summary>
        /// Constructor for identifying a received message
        /// </summary>
        public PODParameterIdentifierr(uint frameIdentifier, byte[] framePayload) : base(true)
        {
             
            localParameterRequestID = 0x1CC;
            localParameterResponseID = 0x1C2;
            messageTransferCode = (TransferCodes)framePayload[2];
            messagePayload = framePayload;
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
        /// The cast throws for any other identifier type. With an expected response, each of its
        /// bytes must equal the same position in the received payload, so that payload must be at
        /// least as long. Without one, only the first two payload bytes are compared, and with
        /// neither, any identifier matches.
        /// </summary>
        public override bool IdentifierMatch(IParameterIdentifier receivedParameterID)
        {
            PODParameterIdentifierr receivedParameter = (PODParameterIdentifierr)receivedParameterID;
            if (localParameterResponsePayload != null)
            {
                for (int i = 0; i < localParameterResponsePayload.Length; i++)
                {
                    if (localParameterResponsePayload[i] != receivedParameter.messagePayload[i])
                        return false;
                }
            }
            else if (messagePayload != null)
            {
                if (receivedParameter.messagePayload[0] != messagePayload[0] ||
                    receivedParameter.messagePayload[1] != messagePayload[1])
                    return false;
            }
            return true;
        }
    }
}
