/*
 * Contract that lets BikeConnection match a provider by type and fetch its settings.
 */
using MelroVel.Interface;

namespace Selravo.Programs.Brabemex.Connection
{
    public interface IBikeConnection
    {
        BikeConnection.ConnectionType GetConnectionType();
        IDataInterfaceConfig GetDataInterfaceConfig();
    }
}
