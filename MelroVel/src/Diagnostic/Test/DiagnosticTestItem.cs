using System;

namespace MelroVel.Diagnostic.Test
{
    /// <summary>
    /// Holds one diagnostic: its check callback, ID, description and the result of its last run.
    /// </summary>
    public class DiagnosticTestItem
    {
        /* Manager owning this diagnostic */
        private DiagnosticsManager _parent;

        /* Test-run function to do the diagnostic test and check for active/inactive */
        private Func<DiagnosticsManager, DiagnosticTestItem, object, Boolean> _diagnosticCheck;

        /* Diagnostic ID for ID */
        private int _diagnosticID;

        /* Diagnostic Description long/short */
        private DiagnosticUserDescription _diagnosticDescription;

        /* Active or not from last test */
        private Boolean _isActive;

        /* Constructor */
        public DiagnosticTestItem(DiagnosticsManager parent, int diagnosticID, 
                                    DiagnosticUserDescription diagnosticDescription,
                                    Func<DiagnosticsManager, DiagnosticTestItem, object, Boolean> diagnosticCheck)
        {
            // Starts inactive until the first check runs.
            this._isActive = false;
            this._parent = parent;
            this._diagnosticCheck = diagnosticCheck;
            this._diagnosticDescription = diagnosticDescription;
            this._diagnosticID = diagnosticID;
        }

        /* Do Diagnostic check (parent object has the context */
        public void DoDiagnosticCheck(object context)
        {
            try
            {
                // A throwing check leaves the previous result unchanged. A null callback also
                // throws here and is caught the same way.
                _isActive = this._diagnosticCheck(this._parent, this, context);
            }
            catch
            {
                // Ignore failure
            }
        }

        /* Object data getter/setter */
        public void setDescription(DiagnosticUserDescription description)
        {
            // A null description is accepted; text queries then throw.
            _diagnosticDescription = description;
        }

        /// <summary>
        /// Read from other threads without locking; it reflects the last completed check.
        /// </summary>
        public Boolean isDiagnosticActive()
        {
            return _isActive;
        }

        public int getDiagnosticID()
        {
            return _diagnosticID;
        }

        public DiagnosticUserDescription getDiagnosticDescription()
        {
            return _diagnosticDescription;
        }
    }
}
