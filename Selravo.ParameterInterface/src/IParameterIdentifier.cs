using System;


namespace Selravo.ParameterInterface
{
    /// <summary>
    /// Interface for communciation of device parameters
    /// </summary>
    public interface IParameterIdentifier
    {
        /// <summary>
        /// Parameter enumeration identifier - defines aliases and parameter conversion between devices
        /// </summary>
        /// <returns>An enumeration</returns>
        Enum GetLocalEnumID();

        /// <summary>
        /// Returns whether parameter is identifying parameter within device or a parameter in a remote device
        /// </summary>
        /// <returns>Whether identifier is remote</returns>
        bool IsRemote();
                
        /// <summary>
        /// Converts the parameter ID into the Transaction format
        /// </summary>
        /// <returns>The transaction ID for parameter transaction with TransactionController</returns>
        object GetTransactionParameterID();

        /// <summary>
        /// Converts the parameter source ID into the Transaction format
        /// </summary>
        /// <returns>The transaction ID for parameter source transaction with TransactionController</returns>
        object GetTransactionSourceID();

        /// <summary>
        /// Converts the parameter destination ID into the Transaction format
        /// </summary>
        /// <returns>The transaction ID for parameter destination transaction with TransactionController</returns>
        object GetTransactionDestinationID();

        /// <summary>
        /// Determines whether a parameter identifier has the same address as this identifier (Different enums referring to the same parameter value, e.g. Device Presence and Distance AMount)
        /// </summary>
        /// <param name="parameterID">The parameter to check</param>
        /// <returns>Returns true of the transactionaddressmatch</returns>
        bool IdentifierMatches(IParameterIdentifier parameterID);
    }
}
