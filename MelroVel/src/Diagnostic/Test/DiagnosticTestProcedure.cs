/*
 * Declares an empty class with no fields or methods.
 */
namespace MelroVel.Diagnostic.Test
{
    public class DiagnosticTestProcedure
    {
    }
}
