using System;
using System.Linq;

namespace MelroVel.Interface
{
    /// <summary>
    /// The first three values are main states; the others extend them. Only one value is stored
    /// at a time.
    /// </summary>
    public enum DataInterfaceState
    {
        DISCONNECTED,               // Not connected from any device/transport
        CONNECTED,                  // Connected, API Link OK, Send/Receive

        /// <summary>
        /// IsDisconnected groups ERROR with DISCONNECTED.
        /// </summary>
        ERROR,                      // Error with the connection, see connstring for details

        /* Non-mutual exclusive state extensions, this state can occur in combination with above main states */
        CONNECTING,                 // Trying to connect to remote partner
        /// <summary>
        /// Counts as connected in IsConnected and IsConnectedOrConnecting.
        /// </summary>
        CONNECTED_WITH_WARNINGS,    // Connected but with warnings, see connstring for details
        DISCONNECTING,              // Closing the connection to the remote partner
        NOT_AVAILABLE,              // No device/transport present (yet)
        INITIALIZING_TASK           // Connected, the application is still setting up the remote partner
    }

    /* Type to contain the state of the data interface */
    public class DataInterfaceStatus : IEquatable<DataInterfaceStatus>
    {
        /// <summary>
        /// An immutable snapshot; a state change means creating a new object.
        /// </summary>
        public string InterfaceTargetIdentification { get; private set; }
        public DataInterfaceState InterfaceState { get; private set; }
        public string ConnectionInformation { get; private set; }
        public IDataInterfaceConfig InterfaceConfiguration { get; private set; }

        /* Fill the object with current values */
        public DataInterfaceStatus(string interfaceTargetIdentificationString,  DataInterfaceState interfaceState, 
                                    string connectionInformation, IDataInterfaceConfig interfaceConfiguration = null)
        {
            // No value is checked; null strings are kept as given.
            this.InterfaceTargetIdentification = interfaceTargetIdentificationString;
            this.InterfaceState = interfaceState;
            this.ConnectionInformation = connectionInformation;
            this.InterfaceConfiguration = interfaceConfiguration;
        }

        /* Convert to string method */
        public override string ToString()
        {
            // Nulls are concatenated as empty text.
            return "DataInterfaceStatus"

                + " - ID: " + this.InterfaceTargetIdentification
                + " State: " + this.InterfaceState.ToString()
                + " ConnectionInformation: " + this.ConnectionInformation;
        }

        /// <summary>
        /// Brackets are added only when there is non-blank connection information.
        /// </summary>
        public string GetTargetAndStatusString()
        {
            return this.InterfaceTargetIdentification + (string.IsNullOrWhiteSpace(this.ConnectionInformation) ? "" : 
                " [" + this.ConnectionInformation + "]");
        }

        /* Compare state, connection information and target identification */
        public bool Equals(DataInterfaceStatus other)
        {
            // InterfaceConfiguration is not compared, so two statuses for different configurations
            // can be equal.
            if (other == null)
                return false;

            // GetHashCode and Equals(object) are not overridden, so hash-based collections and ==
            // still use reference identity.
            if (this.InterfaceState != other.InterfaceState)
                return false;

            // string.Equals treats two nulls as equal.
            if (!string.Equals(this.ConnectionInformation, other.ConnectionInformation))
                return false;

            if (!string.Equals(this.InterfaceTargetIdentification, other.InterfaceTargetIdentification))
                return false;

            return true;
        }

        /* Evaluation helper methods */
        public bool IsConnectedOrConnecting
        {
            // CONNECTING counts alongside both connected states; ERROR and DISCONNECTED do not.
            get
            {
                /* Combine main state 'connected' with extended state 'connecting' */
                return (((this.InterfaceState == DataInterfaceState.CONNECTED) ||
                        (this.InterfaceState == DataInterfaceState.CONNECTED_WITH_WARNINGS) ||
                        (this.InterfaceState == DataInterfaceState.CONNECTING)) ? true : false);
            }
        }

        public bool IsConnected
        {
            // Excludes CONNECTING.
            get
            {
                /* Connected, with or without warnings */
                return (((this.InterfaceState == DataInterfaceState.CONNECTED) ||
                        (this.InterfaceState == DataInterfaceState.CONNECTED_WITH_WARNINGS)) ? true : false);
            }
        }

        public bool IsDisconnected
        {
            // CONNECTING is neither connected nor disconnected under these helpers.
            get
            {
                /* Disconnected or in error */
                return (((this.InterfaceState == DataInterfaceState.DISCONNECTED) ||
                        (this.InterfaceState == DataInterfaceState.ERROR)) ? true : false);
            }
        }
    }

    /* Event args for data interface status change */
    public class DataInterfaceStatusEventArgs : DataInterfaceStatus
    {
        /// <summary>
        /// Null means there was no earlier status, such as on the first event.
        /// </summary>
        public DataInterfaceStatus PreviousInterfaceStatus { get; private set; }

        /// <summary>
        /// Looks only at InterfaceState; a change in connection information alone reports false.
        /// </summary>
        public bool InterfaceStateChanged {
            get
            {
                // A missing previous status always counts as a change.
                return (this.PreviousInterfaceStatus == null ? true : !(this.PreviousInterfaceStatus.InterfaceState == this.InterfaceState));
            }
        }
            

        /* Constructor to create Event args from data interface status */
        public DataInterfaceStatusEventArgs(DataInterfaceStatus interfaceStatus, DataInterfaceStatus previousInterfaceStatus) :
            base(interfaceStatus.InterfaceTargetIdentification, interfaceStatus.InterfaceState, interfaceStatus.ConnectionInformation,
                interfaceStatus.InterfaceConfiguration)
        {
            // interfaceStatus must not be null, because the base call reads its members first.
            this.PreviousInterfaceStatus = previousInterfaceStatus;
        }

        public override string ToString()
        {
            // The previous-status text shows when the state changed; ?. prints nothing for a null
            // previous status.
            return "DataInterfaceStatusEventArgs - State: " + this.InterfaceState.ToString() +
                (this.InterfaceStateChanged ? " (Previously: " + this.PreviousInterfaceStatus?.ToString() + ")" : "") + 
                " ConnectionInformation: " + this.ConnectionInformation;
        }
    }
}
