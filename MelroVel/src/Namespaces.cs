// Namespaces that later parts import (using) but of which they use no type; each marker only
// makes its namespace exist.
namespace MelroVel.Tools { internal static class NamespaceMarker { } }
namespace MelroVel.Representation { internal static class NamespaceMarker { } }
namespace MelroVel.FormatDictionary { internal static class NamespaceMarker { } }
namespace MelroVel.XMLUpdater { internal static class NamespaceMarker { } }
namespace MelroVel.Collections { internal static class NamespaceMarker { } }
namespace MelroVel.Filetransfer.Interface { internal static class NamespaceMarker { } }
