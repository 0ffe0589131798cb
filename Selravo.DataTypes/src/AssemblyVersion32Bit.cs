using System;
using System.Reflection;

namespace Selravo.DataTypes
{
    /// <summary>
    /// Version of a .NET assembly (major.minor.build) in the 32-bit layout of VersionData. A new
    /// instance holds the version of the running program (its entry assembly).
    /// </summary>
    public class AssemblyVersion32Bit : VersionData
    {
        public AssemblyVersion32Bit() : this((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version)
        {
        }

        public AssemblyVersion32Bit(Version version) : base((byte)version.Major, (byte)version.Minor, (ushort)Math.Max(version.Build, 0))
        {
        }
    }
}
