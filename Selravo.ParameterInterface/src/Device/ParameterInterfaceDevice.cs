using System;
using System.Collections.Generic;
using Selravo.ParameterInterface.Device.Function;
using Selravo.ParameterInterface.ParameterOperation;
using System.Linq;
using System.ComponentModel;

namespace Selravo.ParameterInterface.Device
{
    /// <summary>
    /// A parameter interface device wich will have functions on top of the basic parameter interface functions.
    /// </summary>
    public abstract class ParameterInterfaceDevice
    {
        /// <summary>
        /// Gets called when a parameter that is part of this device has received a new value.
        /// </summary>
        public event Parameter.NewValue NewParameterValueReceived;

        /// <summary>
        /// The parent <see cref="ParameterInterfaceController"/> that holds all <see cref="ParameterInterfaceDevice"/>s.
        /// </summary>
        public ParameterInterfaceController ParentParameterInterfaceController;

        /// <summary>
        /// A dictionary holding all parameters that might be used.
        /// </summary>
        public IReadOnlyDictionary<Enum, Parameter> Parameters
        {
            get
            {
                return _parameters;
            }
        }
        /// <summary>
        /// Stays null until the first AddParameter call. Any member that locks on it before that
        /// throws an ArgumentNullException.
        /// </summary>
        protected Dictionary<Enum, Parameter> _parameters { get; set; }
        public List<ListReader> _lists;
        /// <summary>
        /// A collection of all <see cref="ListReader"/>s that might be used.
        /// </summary>
        public IReadOnlyCollection<ListReader> Lists
        {
            get
            {
                return _lists;
            }
        }

        /// <summary>
        /// An object that represents functions according to the device control feature.
        /// </summary>
        /// <remarks>Not nullable as all devices will have this functionality.</remarks>
        public DeviceControl DeviceControl { get; protected set; }
        /// <summary>
        /// An object that will automatically read parameters as fast as possible.
        /// </summary>
        public ParameterRefresher ParameterRefresher { get; protected set; }
        /// <summary>
        /// An object that handles firmware upgrading of the device.
        /// </summary>
        public FirmwareUpgrade FirmwareUpgradeController { get; protected set; }

        /// <summary>
        /// Gets the devicename if provided in the constructor.
        /// </summary>
        public string DeviceName { get; protected set; } = "";

        /// <summary>
        /// Gets the date and time of the last received parameter value, that is not a <see cref="SimulatedParameter"/>.
        /// </summary>
        public DateTime LastParameterReceived { get; protected set; } = DateTime.MinValue;

        /// <summary>
        /// The constructor of <see cref="ParameterInterfaceDevice"/>.
        /// </summary>
        /// <param name="parentParameterInterfaceController">The parent <see cref="ParameterInterfaceController"/> that will hold this object.</param>
        /// <param name="deviceName">An optional name for this device.</param>
        public ParameterInterfaceDevice(ParameterInterfaceController parentParameterInterfaceController, string deviceName = null)
        {
            this.ParentParameterInterfaceController = parentParameterInterfaceController;
            if (!string.IsNullOrWhiteSpace(deviceName))
            {
                this.DeviceName = deviceName;
            }
        }

        /// <summary>
        /// Adds a parameter to the list of all used parameters of this device.
        /// </summary>
        /// <param name="parameterID">The id of the parameter which is used as to access parameters via the indexer.</param>
        /// <param name="parameter">The <see cref="Parameter"/> representing the device parameter.</param>
        public void AddParameter(Enum parameterID, Parameter parameter)
        {
            // Lazy creation without a lock, so two threads making their first AddParameter call at
            // the same time could each create a dictionary.
            if (_parameters == null)
            {
                _parameters = new Dictionary<Enum, Parameter>();
            }
            lock (_parameters)
            {
                // A duplicate ID throws from Dictionary.Add before the event is hooked, so the
                // dictionary and the subscriptions stay consistent.
                _parameters.Add(parameterID, parameter);
                parameter.NewValueEvent += parameter_NewValueEvent;
            }
        }

        /// <summary>
        /// Removes a parameter from the list of all used parameters of this device.
        /// </summary>
        /// <param name="parameterID">The id of the parameter which will be removed from the list.</param>
        public void RemoveParameter(Enum parameterID)
        {
            lock (_parameters)
            {
                try
                {
                    // An unknown ID makes the lookup return null, so this line throws and the
                    // empty catch turns the removal into a no-op.
                    GetParameterByID(parameterID).NewValueEvent -= parameter_NewValueEvent;
                    _parameters.Remove(parameterID);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Gets the <see cref="Parameter"/> representing the associated communication device parameter.
        /// </summary>
        /// <param name="parameterID">The id of the parameter, that the function will look for.</param>
        /// <returns>Returns the found <see cref="Parameter"/> object, otherwise null.</returns>
        public Parameter GetParameterByID(Enum parameterID)
        {
            lock (_parameters)
            {
                try
                {
                    // A missing key throws KeyNotFoundException, which the catch swallows, so an
                    // unknown ID returns null instead of throwing.
                    if (_parameters[parameterID] != null)
                    {
                        return _parameters[parameterID];
                    }
                }
                catch
                {

                }
            }
            return null;
        }

        /// <summary>
        /// Gets the <see cref="Parameter"/> representing the associated communication device parameter.<br/>
        /// <b>This searches multiple times for an appropirate <see cref="Parameter"/> and can lead to a slow down of the device. Rather use the <see cref="ParameterInterfaceDevice.GetParameterByID(Enum)"/></b>
        /// </summary>
        /// <param name="parameterID">The id of the parameter, that the function will look for.</param>
        /// <returns>Returns the found <see cref="Parameter"/> object, otherwise null.</returns>
        public Parameter GetParameterByID(UInt32 parameterID)
        {
            lock (_parameters)
            {
                try
                {
                    // A linear scan over every entry, converting each enum key to a number. When
                    // two enum types share a numeric value, the first one enumerated wins.
                    foreach (KeyValuePair<Enum, Parameter> parameter in _parameters)
                    {
                        if (Convert.ToUInt32(parameter.Key) == parameterID)
                        {
                            return parameter.Value;
                        }
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the timeout for all parameters requesting a read and/or write operation over a bus.
        /// </summary>
        /// <param name="readTimeout">The read timeout in msec till a expception will be thrown (0 = no timeout).</param>
        /// <param name="writeTimeout">The write timeout in msec till a expception will be thrown (0 = no timeout).</param>
        /// <param name="guaranteedWriteRetryCount">For a guaranteed write (write call with verify mode).</param>
        public void SetGlobalParameterTimouts(uint readTimeout, uint writeTimeout, uint guaranteedWriteRetryCount)
        {
            lock (_parameters)
            {
                foreach (KeyValuePair<Enum, Parameter> parameter in _parameters)
                {
                    Parameter p = parameter.Value;
                    p.ReadTimeout = readTimeout;
                    p.WriteTimeout = writeTimeout;
                    p.WriteTimeoutRetries = guaranteedWriteRetryCount;
                }
            }
        }


        /// <summary>
        /// Initializes the <see cref="ParameterRefresher"/> for your device, based on the parameters of your device
        /// </summary>
        /// <param name="config">An Optional <see cref="ParameterRefresherConfig"/>.</param>
        /// <param name="excludeSpecialComponentParameters">If set, will remove any message parameters that might be used by any of the <see cref="ParameterInterfaceDevice"/>.<br/>
        /// As <see cref="Function.FirmwareUpgrade"/> messages, <see cref="DeviceControl"/> messages, etc.
        /// </param>
        /// <param name="prioritizeReadonlyOverReadwrite">If set, will push all readonly parameters of a <see cref="Parameter"/> with device message at the start of the <see cref="ParameterRefresher"/>.</param>
        public void ParameterRefresher_InitializeRefresher(ParameterRefresher.ParameterRefresherConfig config = null, bool excludeSpecialComponentParameters = true, bool prioritizeReadonlyOverReadwrite = true)
        {

            // The cast only works while the Parameters property returns the Dictionary itself. The
            // refresher is then given the device's live dictionary.
            ParameterRefresher = new ParameterRefresher(config, (IDictionary<Enum, Parameter>)Parameters);

            if (excludeSpecialComponentParameters)
            {

                List<Parameter> parameterList = new List<Parameter>();

                // The list collection stays null until AddList is called, so a device with no
                // lists skips this step.
                if (Lists != null)
                {
                    lock (Lists)
                    {
                        foreach (ListReader list in Lists)
                        {
                            parameterList.AddRange(list.GetUsedParameters());
                        }
                    }
                }

                if (FirmwareUpgradeController != null)
                {
                    parameterList.AddRange(FirmwareUpgradeController.GetUsedParameters());
                }
                if(DeviceControl != null)
                {
                    parameterList.AddRange(DeviceControl.GetUsedParameters());
                }

                // Parameters used by lists, firmware upgrade and device control are removed from
                // the refresher so that it does not poll the command channels they use.
                foreach (Parameter item in parameterList)
                {
                    ParameterRefresher.RemoveParameter(item);
                }
            }

            // Runs after the exclusions, so only the remaining parameters are reordered.
            if (prioritizeReadonlyOverReadwrite)
            {
                ParameterRefresher.PrioritizeReadonlyOverReadwrite();
            }
        }

        /// <summary>
        /// Called when a <see cref="Parameter"/> in <see cref="ParameterInterfaceDevice._parameters"/> has received a new value. 
        /// </summary>
        /// <param name="sender">The parameter that has received a new value.</param>
        /// <param name="e">The value event arguments of the parameter.</param>
        void parameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            // Values from simulated parameters do not update LastParameterReceived, so it only
            // reflects traffic from the real device.
            if(typeof(SimulatedParameter).IsAssignableFrom(sender.GetType()) == false)
            {
                this.LastParameterReceived = DateTime.Now;
            }
            // Forwards every value, including simulated ones.
            if (NewParameterValueReceived != null)
            {
                NewParameterValueReceived(sender, e);
            }
        }

        public void AddList(ListReader list)
        {
            if (this._lists == null)
            {
                this._lists = new List<ListReader>();
            }
            lock (_lists)
            {
                _lists.Add(list);
            }
        }

        public virtual List<object> CustomSerializationObjectsGet()
        {
            return null;
        }
        public virtual void CustomSerializationObjectsSet(List<object> CustomSerializationObjects, BackgroundWorker backgroundWorker = null, int progressPercentageStart = 0, int progressPercentageComplete = 100)
        {
            
        }

    }
}
