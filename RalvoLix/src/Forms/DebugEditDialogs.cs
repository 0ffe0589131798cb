using RalvoLix.Controls.SerialDebugConsole;

namespace RalvoLix.Forms
{
    /// <summary>
    /// Object editor opened on a debug command; the grid changes the command in place.
    /// </summary>
    public class DebugCommandEditDialog : frmConfigObjectEditor
    {
        public DebugCommandEditDialog(DebugCommand debugCommand)
        {
            ObjectToEdit = debugCommand;
        }
    }

    /// <summary>
    /// Object editor opened on a debug channel; the grid changes the channel in place.
    /// </summary>
    public class DebugChannelEditDialog : frmConfigObjectEditor
    {
        public DebugChannelEditDialog(DebugChannel debugChannel)
        {
            ObjectToEdit = debugChannel;
        }
    }
}
