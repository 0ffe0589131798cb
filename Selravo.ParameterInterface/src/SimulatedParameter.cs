/*
 * Models a parameter whose value comes from a supplied function instead of from a device
 * transaction. The parameter wraps an enum in an identifier that has no transaction IDs and
 * matches no received identifier. Write stores the new value and raises write-pending, OK and
 * value events one after another. Both Read overloads fire the debug request event and then go
 * through GetValueFromCallback. That method does nothing unless every parameter listed in
 * DependsOnParameters has OK status. When it runs, it raises read-pending, calls the function,
 * releases the new-value wait, raises OK and, for a non-null result, raises a value event.
 */
using System;
using System.Collections.Generic;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.TransactionController;
using Selravo.ParameterInterface.TransactionController.Component;

namespace Selravo.ParameterInterface
{
    public class SimulatedParameter : Parameter
    {
        
        /// <summary>
        /// Identifier for a simulated parameter: the transaction getters return null, IsRemote is
        /// false, and IdentifierMatches returns false for any argument, so only the local enum ID
        /// carries information.
        /// </summary>
        public class SimulatedParameterIdentifier : IParameterIdentifier
        {
            private Enum _internalID;

            public SimulatedParameterIdentifier(Enum internalID)
            {
                _internalID = internalID;
            }

            public object GetTransactionParameterID()
            {
                return null;
            }

            public object GetTransactionParameterPaylaod()
            {
                return null;
            }

            public bool IdentifierMatches(IParameterIdentifier parameterID)
            {
                return false;
            }

            public Enum GetLocalEnumID()
            {
                return _internalID;
            }
            public object GetTransactionSourceID()
            {
                return null;
            }

            public object GetTransactionDestinationID()
            {
                return null;
            }

            public bool IsRemote()
            {
                return false;
            }
        }

        /// <summary>
        /// May be null; a read then still raises the read-pending and OK status events but never a
        /// value event.
        /// </summary>
        private Func<object, object> _getValueFunction = null;
        /// <summary>
        /// Null or empty means no dependencies; otherwise a read is skipped unless every listed
        /// parameter's Status is OK.
        /// </summary>
        public List<Parameter> DependsOnParameters = null;

        /// <summary>
        /// Raised from GetValueFromCallback with null and 0 as arguments; exceptions from
        /// subscribers are swallowed.
        /// </summary>
        public override event Parameter.BytesToObjectCallback debugBytesToObjectEvent;
        /// <summary>
        /// Raised at the start of each Read with null and 0; exceptions from subscribers are
        /// swallowed.
        /// </summary>
        public override event Parameter.BytesToObjectCallback debugObjectValueRequestEvent;

        /// <summary>
        /// Passes null for the first and third base arguments; the identifier is set here
        /// afterwards from the enum.
        /// </summary>
        public SimulatedParameter(ParameterInterfaceDevice parent, Enum parameterID, Func<object, object> getValueFunction, Access accessType, Type parameterType) : base(null,parent, null, accessType, parameterType)
        {
            var paramIdentifier = new SimulatedParameterIdentifier(parameterID);
            ParameterIdentifier = paramIdentifier;
            _getValueFunction = getValueFunction;
        }

        /// <summary>
        /// Completes at once: no transaction is queued and disableWriteRetries and unitSpecifier
        /// are ignored.
        /// </summary>
        public override void Write(object newValue, bool disableWriteRetries = false, string unitSpecifier = "")
        {
            var valueChanged = false;
            object prevValue = null;

            RaiseNewStatusEvent(ParameterStatus.WRITE_PENDING, "Simulated write");

            // This is reference comparison on object, so a boxed value equal to the stored one but
            // a different instance still counts as changed and reports the old value as prevValue.
            if (_parameterValue != newValue)
            {
                valueChanged = true;
                prevValue = _parameterValue;
            }

            _parameterValue = newValue;
            RaiseNewStatusEvent(ParameterStatus.OK, "");
            RaiseNewValueEvent(_parameterValue, valueChanged, prevValue);
        }

        /// <summary>
        /// Lets outside code push any status, for example an error, since the simulation raises
        /// only pending and OK statuses itself.
        /// </summary>
        public void SetStatus(ParameterStatus newStatus, string statusMessage = "")
        {
            RaiseNewStatusEvent(newStatus, statusMessage);
        }

        

        public override void Read()
        {
            try
            {
                if (debugObjectValueRequestEvent != null)
                {
                    debugObjectValueRequestEvent(this, null, 0);
                }
            }
            catch { }
            // No argument reaches the function, so it receives null.
            GetValueFromCallback(null);
        }

        public override void Read(object readParameter)
        {
            try
            {
                if (debugObjectValueRequestEvent != null)
                {
                    debugObjectValueRequestEvent(this, null, 0);
                }
            }
            catch { }
            // The argument is passed through to the value function unchanged.
            GetValueFromCallback(readParameter);
        }

        private bool DependsOnParametersAreOk()
        {
            if (DependsOnParameters != null)
            {
                foreach (var param in DependsOnParameters)
                {
                    if (param.Status != ParameterStatus.OK)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void GetValueFromCallback(object readParameter = null)
        {
            // A failed dependency check raises no status or value event, so listeners see nothing
            // for this read.
            if (DependsOnParametersAreOk())
            {
                object newParameterValue = null;

                RaiseNewStatusEvent(ParameterStatus.READ_PENDING, "Simulated read");

                if (_getValueFunction != null)
                {
                    try
                    {
                        // A null result, or an exception (treated the same way), keeps the
                        // previous _parameterValue and suppresses the value event below.
                        newParameterValue = _getValueFunction(readParameter);
                        if (newParameterValue != null)
                        {
                            _parameterValue = newParameterValue;
                        }
                    }
                    catch { }
                }

                try
                {
                    if (debugBytesToObjectEvent != null)
                    {
                        debugBytesToObjectEvent(this, null, 0);
                    }
                }
                catch { }
                // Called before the OK status and value events, on every read that passes the
                // dependency check.
                SetWaitForNewValueBlockEvent();

                RaiseNewStatusEvent(ParameterStatus.OK, "");

                if (newParameterValue != null)
                {
                    // Reported with changed=false and no previous value, even when the value
                    // differs from the one before.
                    RaiseNewValueEvent(newParameterValue, false, null);
                }
            }
        }
    }
}
