/*
 * Identifies a parameter either locally by an enum value or as remote, with subclasses adding
 * transaction IDs and their own match rule. IdentifierMatches first rejects identifiers whose
 * runtime type is neither this one's nor derived from it. It then accepts two local identifiers
 * whose enum IDs compare equal, and otherwise defers to the subclass's IdentifierMatch. ToString
 * lists only the IDs that are non-null.
 */
namespace Selravo.ParameterInterface
{
    public abstract class ParameterIdentifier : Selravo.ParameterInterface.IParameterIdentifier
    {
        protected System.Enum _localEnumID;
        protected bool _isRemoteIdentifier;

        /// <summary>
        /// Without arguments this makes a remote identifier with no enum ID; passing false makes a
        /// local one whose enum ID is still null.
        /// </summary>
        public ParameterIdentifier(bool isRemote = true)
        {
            this._localEnumID = null;
            this._isRemoteIdentifier = isRemote;
        }

        public ParameterIdentifier(System.Enum localEnumID)
        {
            this._localEnumID = localEnumID;
            this._isRemoteIdentifier = false;
        }

        public System.Enum GetLocalEnumID()
        {
            return this._localEnumID;
        }

        public bool IsRemote()
        {
            return this._isRemoteIdentifier;
        }

        public bool IdentifierMatches(Selravo.ParameterInterface.IParameterIdentifier parameterID)
        {
            //Check if it belongs to the interface
            System.Type myType = GetType();
            // parameterID must not be null. The check runs in one direction only, so a base-type
            // identifier can match a derived one while the reverse call fails here.
            if(myType.IsAssignableFrom(parameterID.GetType()) == false)
            {
                //Type is not derived from the same interface
                return false;
            }

            //Check if both are local - compare the enumIds
            if(this._isRemoteIdentifier == false && parameterID.IsRemote() == false && this._localEnumID == parameterID.GetLocalEnumID())
            {
                // Two local identifiers both built without an enum ID have null on both sides and
                // also match here.
                return true;
            }

            return IdentifierMatch(parameterID);
        }

        public override string ToString()
        {
            string retVal = _isRemoteIdentifier ? "RemotePID" : "LocalPID";
            // For example, a local identifier whose subclass returns no transaction IDs gets only
            // the "LocalPID" prefix and its EnumID part.
            retVal +=
            (GetLocalEnumID() != null ? " EnumID: " + GetLocalEnumID().ToString() : "") +
            (GetTransactionParameterID() != null ? " TParameterID: " + GetTransactionParameterID().ToString() : "") +
            (GetTransactionSourceID() != null ? " TSourceID: " + GetTransactionSourceID().ToString() : "") +
            (GetTransactionDestinationID() != null ? " TDestinationID: " + GetTransactionDestinationID().ToString() : "");
            return retVal;
        }

        public abstract bool IdentifierMatch(IParameterIdentifier parameterID);
        public virtual object GetTransactionParameterID(){return null;}
        public virtual object GetTransactionSourceID() { return null; }
        public virtual object GetTransactionDestinationID() { return null; }
    }
}
