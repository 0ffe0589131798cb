/*
 * Built-in CAN-bus provider that reports CONNECTION_CAN_BUS and supplies PEAK CAN settings.
 */
using Selravo.Datainterfaces.PEAKCANInterface;
using MelroVel.Interface;

namespace Selravo.Programs.Brabemex.Connection
{
    internal class BikeConnectionCAN : IBikeConnection
    {
        public BikeConnection.ConnectionType GetConnectionType()
        {
            return BikeConnection.ConnectionType.CONNECTION_CAN_BUS;
        }

        public IDataInterfaceConfig GetDataInterfaceConfig()
        {
            // Each call returns a new config that picks the CAN interface automatically at 250
            // kbit/s.
            return new PEAKCANInterfaceConfig()
            {
                AutoSelectCANInterface = true,
                BaudRate = PEAKCANInterface.BaudRate.BAUDRATE_250KILOBIT
            };
        }
    }
}
