using System.Collections.Generic;
namespace Selravo.ParameterInterface.Device.Function
{
    /// <summary>
    /// This delegate is used to wrap functions capable of being a List Change event handler
    /// </summary>    
    public delegate void ListChanged(ListReader sender);

    /// <summary>
    /// This delegate is used to wrap functions capable of being a List Status event handler
    /// </summary>    
    public delegate void ListStatusChanged(ListReader sender, ListReader.ListReaderStatusEventArgs e);
}
