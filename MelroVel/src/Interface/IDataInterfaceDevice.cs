namespace MelroVel.Interface
{
    /// <summary>
    /// A device reached through a data interface. The program imports its static members
    /// (using static) but calls none.
    /// </summary>
    public interface IDataInterfaceDevice
    {
    }
}
