/*
 * Lets a parameter identifier supply the raw bytes of its request payload.
 */
namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier
{
    public interface IBFIParameterIdentifier
    {
        byte[] GetRequestPayload();
    }
}
