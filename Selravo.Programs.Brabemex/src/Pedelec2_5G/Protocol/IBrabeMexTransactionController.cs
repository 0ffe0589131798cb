/*
 * Transaction controller contract for the pedelec protocol that adds three things: the connection
 * type in use, parameter requests with an optional value payload, and an event for each received
 * CAN frame. The NewCANFrame delegate comes from BrabeMexTransactionController through the static
 * import.
 */
using Selravo.ParameterInterface.TransactionController;
using Selravo.ParameterInterface;
using static Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.BrabeMexTransactionController;
using MelroVel.Diagnostic;
using Selravo.Programs.Brabemex.Connection;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol
{
    public interface IBrabeMexTransactionController : ITransactionController, IObjectDebugOutput
    {
        BikeConnection.ConnectionType GetTypeOfConnection();
        void SendParameterRequest(IParameterIdentifier parameterIdentifier, byte[] parameterValue = null);
        event NewCANFrame NewCANFrameReceived;
    }
}
