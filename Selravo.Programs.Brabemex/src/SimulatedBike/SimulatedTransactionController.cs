/*
 * Extends the library's simulated transaction controller, which takes the per-request processing
 * delay. It adds the connection type, which the simulated pedelec reads to choose its delays and
 * status labels, and the members IBrabeMexTransactionController requires.
 */
using MelroVel.Representation;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.TransactionController;
using Selravo.Programs.Brabemex.Connection;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;

namespace Selravo.Programs.Brabemex.SimulatedBike
{
    internal class SimulatedTransactionController : Selravo.ParameterInterface.TransactionController.SimulatedTransactionController, IBrabeMexTransactionController
    {
        BikeConnection.ConnectionType _typeOfConnection;

        /// <summary>
        /// requestProcessingDelay defaults to 0, which adds no delay unless the pedelec passes one.
        /// </summary>
        public SimulatedTransactionController(BikeConnection.ConnectionType typeOfConnection, int requestProcessingDelay = 0) : base(requestProcessingDelay)
        {
            _typeOfConnection = typeOfConnection;
        }

        public void SendParameterRequest(IParameterIdentifier parameterIdentifier, byte[] parameterValue = null)
        {
            //Empty method, needed for the interface
        }

        public BikeConnection.ConnectionType GetTypeOfConnection()
        {
            return _typeOfConnection;
        }

        public event BrabeMexTransactionController.NewCANFrame NewCANFrameReceived;
    }
}
