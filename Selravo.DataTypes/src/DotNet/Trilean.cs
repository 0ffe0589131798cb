namespace Selravo.DataTypes.DotNet
{
    /// <summary>
    /// Three-valued boolean: TRUE, FALSE or not (yet) known. The default value is UNKNOWN.
    /// </summary>
    public enum Trilean
    {
        UNKNOWN = 0,
        FALSE,
        TRUE
    }
}
