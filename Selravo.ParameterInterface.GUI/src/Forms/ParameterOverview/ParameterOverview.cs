/*
 * Keeps one sortable list of overview items drawn from the parameters of every added device, along
 * with the devices themselves, a list for open overview forms and the controller passed in.
 * AddDevice records the device and wraps each parameter not marked as hidden in an item labelled
 * with a device-and-prefix name. FindParameterWrapper scans that list by parameter identifier.
 * Dispose disposes the items and drops both lists, so it must come after every other call.
 */
using Selravo.DataTypes.DotNet;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.GUI.Forms.ParameterOverview;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selravo.ParameterInterface.GUI.Forms.ParameterOverview
{
    public class ParameterOverview
    {
        internal SortableThreadedBindingList<ParameterOverviewItem> globalParameterList;
        internal ThreadedBindingList<ParameterInterfaceDevice> _monitoredDevices;
        internal List<Form> _openOverviewForms;
        internal ParameterInterfaceController _parameterInterfaceController;
        public ParameterOverview(ParameterInterfaceController parameterInterface)
        {
            globalParameterList = new SortableThreadedBindingList<ParameterOverviewItem>();
            _monitoredDevices = new ThreadedBindingList<ParameterInterfaceDevice>();
            _openOverviewForms = new List<Form>();
            _parameterInterfaceController = parameterInterface;
        }

        /// <summary>
        /// Passing null for hideParameters keeps every parameter; a parameter is hidden when any
        /// entry in the list equals its key in device.Parameters. Items are added in the order the
        /// dictionary enumerates them.
        /// </summary>
        public void AddDevice(ParameterInterfaceDevice device, string namePrefix = "", List<Enum> hideParameters = null)
        {
            _monitoredDevices.Add(device);

            foreach (var parameterKeyValuePair in device.Parameters)
            {
                bool includeParameterInList = true;
                //check if parameter does not belong to hidden parameters
                if (hideParameters != null)
                {
                    foreach (var hideParameter in hideParameters)
                    {
                        if (hideParameter.Equals(parameterKeyValuePair.Key))
                        {
                            includeParameterInList = false;
                            break;
                        }
                    }
                }
                if (includeParameterInList)
                {
                    // Example: DeviceName "Pump" and namePrefix "Inlet " give "Pump: Inlet "; null
                    // or whitespace-only parts are skipped, so both blank give "".
                    string nameWithPrefix = "";
                    if(!string.IsNullOrWhiteSpace(device.DeviceName))
                    {
                        nameWithPrefix += device.DeviceName + ": ";
                    } 
                    if (!string.IsNullOrWhiteSpace(namePrefix))
                    {
                        nameWithPrefix += namePrefix;
                    }
                    ParameterOverviewItem newListItem = new ParameterOverviewItem(parameterKeyValuePair.Value, nameWithPrefix);
                    globalParameterList.Add(newListItem);
                }
            }
        }

        public void Dispose()
        {
            foreach (var item in globalParameterList)
            {
                // A failure from one item is swallowed so the remaining items are still disposed.
                try
                {
                    item.Dispose();
                }
                catch (Exception)
                { }
            }
            globalParameterList = null;
            _monitoredDevices = null;
        }

        /// <summary>
        /// Returns the first item whose parameter identifier matches, or null if none does; the
        /// argument must not be null because Equals is called on it.
        /// </summary>
        public ParameterOverviewItem FindParameterWrapper(IParameterIdentifier parmeterIdentifier)
        {
            foreach (var parameterWrapper in globalParameterList)
            {
                if (parmeterIdentifier.Equals(parameterWrapper.Parameter.ParameterIdentifier))
                {
                    return parameterWrapper;
                }
            }
            return null;
        }

        /// <summary>
        /// Every display flag defaults to true, so a new instance shows all control groups;
        /// xmlSignKey stays null unless set.
        /// </summary>
        public class Settings
        {
            public string windowTitle = "Parameter Overview";
            public bool displayDeveloperControls = true;
            public bool displayRefresherControls = true;
            public bool displayRefresherBackgroundRefresherControls = true;
            public bool displayXMLControls = true;
            public bool displayDirectParameterControls = true;
            public bool displayWindowViewControls = true;

            public System.Security.Cryptography.RSA xmlSignKey;
        }
    }
}
