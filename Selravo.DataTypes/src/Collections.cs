namespace Selravo.DataTypes.Collections
{
    /// <summary>
    /// RalvoLix (GraphicUserInterface.cs) imports this namespace but uses no type of it; this
    /// marker only makes the namespace exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
