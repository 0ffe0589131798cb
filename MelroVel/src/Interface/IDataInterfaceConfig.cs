/* 
 * SelraVo data interface configuration object 
 * 
 * This object will return/create the communication partner (interface) in order to implement it's own nested class
 * Because the concrete configuration implementations are different they will need their own different configuration GUI
 *  => Abstract interfaceconfig class has a separate getter to obtain UI implementation
 * 
 * Usage:
 *  - DataInterfaceFactory()                - Interface to remote side, can be client or server
 *  - DataInterfaceConfigControlFactory()   - User control handle that can be embedded into another
 *  - DeviceSelectionDialogFactory()        - Dialog to select the interface device
 * 
 */
namespace MelroVel.Interface
{
    /// <summary>
    /// Abstract factory: each concrete transport supplies the interface object, its settings
    /// control and its device picker.
    /// </summary>
    abstract public class IDataInterfaceConfig
    {
        /* Interface creation method */
        public abstract IDataInterface DataInterfaceFactory();

        /* Interface configuration GUI creator method */
        public abstract IDataInterfaceConfigControl DataInterfaceConfigControlFactory();

        /* Interface device select dialog GUI creator method */
        public abstract IDataInterfaceDeviceSelectDialog DeviceSelectionDialogFactory();
    }
}
