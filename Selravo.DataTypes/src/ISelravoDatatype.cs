using System;

namespace Selravo.DataTypes
{
    /// <summary>
    /// Custom value type that a parameter can carry: it converts to and from its byte layout on the
    /// device and to and from text (export/import), and describes itself for the documentation.
    /// Implementers need a public parameterless constructor (they are made with Activator.CreateInstance).
    /// </summary>
    public interface ISelravoDatatype
    {
        void ParseByteArray(byte[] data, int index);
        byte[] ToByteArray();
        void Parse(string value);
        string ToString();
        string GetDocumentation();
    }
}
