/*
 * Declares the debug-output levels and the event contract by which an object reports text at a
 * chosen level, with optional caller identification.
 */
namespace MelroVel.Diagnostic
{
    public enum DebugOutputLevel { OFF, INFO, WARNING, ERROR, DEBUGLEVEL_RECEIVE_FRAME_PARSE_ERROR }

    public delegate void DebugOuputEvent(object sender, DebugOutputLevel level, string output);

    public interface IObjectDebugOutput
    {
        event DebugOuputEvent DebugNewOutput;

        void OnDebugNewOutput(DebugOutputLevel level, string output, string callerIdentification = null);
    }
}
