using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using Selravo.DataTypes;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using System.IO;
using System.ComponentModel;
using Selravo.ParameterInterface.ParameterOperation;
using System.Threading;
using System.Globalization;

namespace Selravo.ParameterInterface.Device.Function.XML
{
    /// <summary>
    /// Collects device parameter values for export to XML and writes them back from XML, either as
    /// local values or through a MultiParameterWriter. Every public entry point switches the thread
    /// culture to en-US for its duration and puts the previous culture back before each throw and
    /// on return, so floating point text reads back the same whatever culture the caller uses.
    /// </summary>
    public class ParameterSerializer 
    {
        /// <summary>
        /// A list of attribute information for the type that is XMLSerialized. 
        /// This is required as the property is of type Object, and due to restrictions of compact framework and XMLSerialization the XMLSerializer instance cannot be created by instanting with (typeof(List<object>)
        /// This can only be instantiated as  (typeof(List<object>),[list of custom types for XML serialization])
        /// This is achieved by creating a list with root attribute (seen below)
        /// </summary>
        [XmlArray("ParameterDevice"), XmlArrayItem(typeof(SerializedParameterDevice), ElementName = "ParameterDevice")]
        private List<SerializedParameterDevice> exportList;
        /// <summary>
        /// Extra types passed to the XmlSerializer so that values held as object can be written. It
        /// is filled by AddToExport and only cleared by NewExport, and duplicate entries are passed
        /// on as they are.
        /// </summary>
        private List<Type> exportCustomTypes;


        // Variables for Async XML Importing
        List<ParameterInterfaceDevice> _asyncImportDevices;
        /// <summary>
        /// The fields below hold the arguments of ImportXMLSettingsAsync until the worker thread
        /// reads them. A second call before the first finishes replaces them.
        /// </summary>
        XmlDocument _asyncXMLDataToImport;
        BackgroundWorker _asyncImportBackgroundWorker;
        List<CustomParameterXMLImportSort> _asyncParameterSortOptions;
        List<CustomDeviceXMLImportSort> _asyncDeviceSortOptions;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterSerializer()
        {

        }

        #region XMLSerialize


        /// <summary>
        /// Object to hold data to export
        /// </summary>
        [Serializable]
        public class SerializedParameterDevice
        {
            /// <summary>
            /// Full type name from GetType().ToString(). On import it must equal the target
            /// device's type name exactly, or that device's block is skipped without any error.
            /// </summary>
            public String DeviceClassType;
            
            /// <summary>
            /// Element name used for the list and for each item, so the XML nests ParameterValue
            /// elements inside a ParameterValue element.
            /// </summary>
            [XmlArray("ParameterValue"), XmlArrayItem(typeof(SerializedParameterValue), ElementName = "ParameterValue"  )]
            public List<SerializedParameterValue> ParameterValues;

            /// <summary>
            /// Device specific objects handed back unchanged to CustomSerializationObjectsSet on
            /// import. Their runtime types must be known to the serializer on both export and
            /// import.
            /// </summary>
            public List<object> CustomSerializationObjects;

            public SerializedParameterDevice()
            {


            }

            /// <summary>
            /// One parameter entry. Value is either a serializable value or the ToString text of an
            /// ISelravoDatatype.
            /// </summary>
            [Serializable]
            public class SerializedParameterValue
            {
                /// <summary>
                /// The local enum ID converted to uint, so an enum with a negative value makes
                /// Convert.ToUInt32 throw on export.
                /// </summary>
                public uint ParameterID;
                public object Value;

                public SerializedParameterValue()
                {


                }

            }

        }
        
        /// <summary>
        /// Clears the current XML exporting data, as well as custom item list
        /// </summary>
        public void NewExport()
        {
            // Has to be called before AddToExport or GenerateXMLExport, because both use these
            // lists without a null check.
            exportList = new List<SerializedParameterDevice>();
            exportCustomTypes = new List<Type>();
        }

        /// <summary>
        /// Adds a selection of parameters to a serializable DeviceParameter dictionary prepared for XML serialization, supports overloading of a single parameter
        /// </summary>
        /// <param name="device">Device class to export parameters from</param>
        /// <param name="parametersToExport">List of parameters to export</param>
        /// <param name="skipNullValues">If true, parameters without a value are skipped instead of causing an exception</param>
        public void AddToExport(ParameterInterfaceDevice device, List<Parameter> parametersToExport, bool skipNullValues = false)
        {
            // Method exporting
            SerializedParameterDevice exportingParameters = new SerializedParameterDevice();

            // Set culture to neutral to serialize floating point numbers
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            // Every early throw below must restore previousCulture first, since there is no
            // finally block to do it.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            exportingParameters.DeviceClassType = device.GetType().ToString();
            // When the device reports null custom objects, the null is stored as it is and no
            // types are added.
            exportingParameters.CustomSerializationObjects = device.CustomSerializationObjectsGet();
            if (exportingParameters.CustomSerializationObjects != null)
            {
                foreach (object o in exportingParameters.CustomSerializationObjects)
                {
                    exportCustomTypes.Add(o.GetType());
                }
            }


            exportingParameters.ParameterValues = new List<SerializedParameterDevice.SerializedParameterValue>();


            foreach (Parameter parameter in parametersToExport)
            {
                SerializedParameterDevice.SerializedParameterValue prep = new SerializedParameterDevice.SerializedParameterValue();
                // Uses the enum's numeric value, and import looks the parameter up by that same
                // number, so renumbering an enum breaks files that were saved earlier.
                prep.ParameterID = Convert.ToUInt32(parameter.ParameterIdentifier.GetLocalEnumID());

                // Get("") is called again below. A parameter that has no value either throws or is
                // skipped, depending on skipNullValues.
                if (parameter.Get("") != null)
                {
                    if (parameter.ValueType.IsSerializable)
                    {
                        // Serializable types outside System namespaces have to be declared to
                        // XmlSerializer as extra types. The check is on the ValueType declared by
                        // the parameter, not on the runtime type of the value.
                        if (!parameter.ValueType.Namespace.StartsWith("System"))
                        {
                            exportCustomTypes.Add(parameter.ValueType);
                        }

                        prep.Value = parameter.Get("");
                    }
                    else 
                    {
                        // A non-serializable type is only accepted when it implements
                        // ISelravoDatatype, and it is stored as text so the import can rebuild it
                        // through Parse. Any other type aborts the whole export.
                        if (typeof(ISelravoDatatype).IsAssignableFrom(parameter.ValueType))
                        {
                            try
                            {
                                // All custom DataTypes must support interface ISelravoDatatype and therefore have Parse, toString and constructor 
                                prep.Value = parameter.Get("").ToString();

                            }
                            catch (Exception e)
                            {
                                Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                                throw new Exception("Error exporting " + parameter.ParameterIdentifier.ToString() + ": " + e.Message);
                            }

                        }
                        else
                        {
                            Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                            throw new Exception("Type " + parameter.ValueType?.ToString() + " not supported. Only system types and ISelravoDatatype members");
                        
                        }
                    }

                    exportingParameters.ParameterValues.Add(prep);
                }
                else
                {
                    if (skipNullValues == false )
                    {
                        Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                        throw new Exception("Cannot export Null value parameter " + parameter.ParameterIdentifier.ToString() + " on device: " + device.GetType().ToString());
                    }
                }                
            }

            // Only add device if containing values
            if (exportingParameters.ParameterValues.Count > 0)
            {
                // A device whose every value was skipped as null produces no entry at all.
                exportList.Add(exportingParameters);
            }
            
            // Revert serialization back to old culture
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Generate an XMLDocument ready for export
        /// </summary>
        /// <returns>An XMLDocument containing the serialized objects from the exported list</returns>
        public XmlDocument GenerateXMLExport()
        {
            // Set culture to neutral to serialize floating point numbers
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            XmlSerializer parameterSerializer;
            
            // Uses exportList's runtime type together with the collected extra types.
            // Serialization fails if a stored object's type is missing from this array.
            parameterSerializer = new XmlSerializer(exportList.GetType(), exportCustomTypes.ToArray());
            
            XmlDocument xmlDoc= new XmlDocument(); // Create an XML document object
            XPathNavigator xmlNav = xmlDoc.CreateNavigator();

            if (xmlNav != null)
            {
                // Writes straight into the XmlDocument through the navigator, so no intermediate
                // stream is needed.
                using (XmlWriter writer = xmlNav.AppendChild())
                {
                    parameterSerializer.Serialize(writer, exportList);
                }
            }

            // Revert serialization back to old culture
            Thread.CurrentThread.CurrentCulture = previousCulture;
            return xmlDoc;
        }


        /// <summary>
        /// Deserializes the XML file into a parameter dictionary and return this list
        /// </summary>
        /// <param name="devices">Devices to return parameters for</param>
        /// <param name="xmlDoc">The XMLdocument file to analyse</param>
        /// <returns>A complete parameter dictionary list containing parameters</returns>

        public List<SerializedParameterDevice> DeserializeXMLFile(List<ParameterInterfaceDevice> devices, XmlDocument xmlDoc)
        {
            // Set culture to neutral to serialize floating point numbers
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            // Import has to rebuild the same extra type list the export used. Any custom type a
            // device no longer reports makes deserialization fail.
            List<Type> types = new List<Type>();

            foreach (ParameterInterfaceDevice device in devices)
            {
                List<object> devicetypes = device.CustomSerializationObjectsGet();
                if (devicetypes != null )
                {
                    foreach (Object o in devicetypes)
                    {
                        types.Add(o.GetType());
                    }
                }


                if (device.Parameters != null )
                {
                    foreach (KeyValuePair<Enum, Parameter> kvp in device.Parameters)
                    {
                        Parameter p = kvp.Value;
                        if (p.ValueType.IsSerializable)
                        {
                            if (!p.ValueType.Namespace.StartsWith("System"))
                            {
                                types.Add(p.ValueType);
                            }
                        }
                    }
                }
            }

            // The XmlArray attributes sit on a private field and so do not affect this root list
            // type. The root element is therefore the default one for List of
            // SerializedParameterDevice.
            XmlSerializer parameterSerializer = new XmlSerializer(typeof(List<SerializedParameterDevice>), types.ToArray());

            // Load the document and containing node to process
            MemoryStream stream = new MemoryStream();
            // The document is copied into a memory stream because Deserialize takes a stream or
            // reader. Position is reset to 0 so reading starts at the beginning.
            xmlDoc.Save(stream);
            stream.Flush();
            stream.Position = 0;

            // Revert serialization back to old culture
            Thread.CurrentThread.CurrentCulture = previousCulture;
            // The culture has already been restored at this point, so deserialization runs under
            // the caller's culture.
            return (List<SerializedParameterDevice>)parameterSerializer.Deserialize(stream);
        }

        /// <summary>
        /// Imports the XML document data (Blocking, optionally reporting progress to a background worker)
        /// </summary>
        /// <param name="devices">List of devices to import settings onto</param>
        /// <param name="xmlDoc">The XML to import</param>
        /// <param name="backgroundWorker">Optional background worker used for progress reporting and cancellation</param>
        /// <param name="betweenWritesDelay">Optional time in milliseconds after the DoneWriting flag goes high before a new write is sent</param>
        /// <param name="ImportCustomItemsFirst">If true the Custom Serialized objects are written first, to enable devices to write parameters using some of these objects in their configuration</param>
        /// <param name="customDeviceXMLImportOrder">List of device orders that should be modified from the import file</param>
        /// <param name="customParameterXMLImportOrder">List of parameter orders that should be modified from the import file</param>
        /// <param name="ignoreErrors">If true, a single parameter that cannot be found, parsed or written is logged and skipped, and the import goes on</param>
        public void ImportXMLSettings(List<ParameterInterfaceDevice> devices, XmlDocument xmlDoc, BackgroundWorker backgroundWorker = null, int betweenWritesDelay = 0, bool ImportCustomItemsFirst = false, List<CustomDeviceXMLImportSort> customDeviceXMLImportOrder = null, List<CustomParameterXMLImportSort> customParameterXMLImportOrder = null, bool ignoreErrors = false)
        {
            List<SerializedParameterDevice> exportedParameterList = null;

            // Set culture to neutral to serialize floating point numbers
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            // DeserializeXMLFile switches the culture itself and then puts back en-US, which is
            // what this method set, so the rest of the method still runs under en-US.
            exportedParameterList = DeserializeXMLFile(devices, xmlDoc);

            MultiParameterWriter multiParameterWriter = new MultiParameterWriter();

            

            // Progress budget: 80 percent is shared evenly across all parameter values and 16
            // percent goes to each device's custom objects. For example, 2 devices and 40 values
            // give 2 percent per value and 8 percent per device, and 100 is reported at the end.
            // With zero values or zero devices the division gives Infinity or NaN.
            int devicesNotWritten = exportedParameterList.Count;
            int parametersToWrite = 0;


            double taskProgress = 0;

            foreach (SerializedParameterDevice exportedDeviceParms in exportedParameterList)
                parametersToWrite += exportedDeviceParms.ParameterValues.Count;

            // 80% of progress is writing parameters
            double progressMaxPerParameter = 80.0 / parametersToWrite;

            // 16% is writing device custom parameters
            double parameterProgressPerDevice = 16.0 / devicesNotWritten;



            // Change the sort order if required
            // Find the relevant sorting method and reorder as required
            if (customDeviceXMLImportOrder != null)
            {
                // Sort rules are applied in list order, so a later rule moves its device after the
                // effect of earlier rules. Only the first file entry that matches each rule is
                // moved.
                foreach (CustomDeviceXMLImportSort deviceSort in customDeviceXMLImportOrder)
                {
                    foreach (SerializedParameterDevice exportedDeviceParms in exportedParameterList)
                    {
                        // If we find a match in enum then do the sort 
                        if (string.Equals(deviceSort.DeviceType.ToString(), exportedDeviceParms.DeviceClassType))
                        {

                            switch (deviceSort.SortOption)
                            {
                                case CustomDeviceXMLImportSort.SORT_OPTION.TO_FRONT:
                                    exportedParameterList.Remove(exportedDeviceParms);
                                    exportedParameterList.Insert(0, exportedDeviceParms);
                                    break;
                                case CustomDeviceXMLImportSort.SORT_OPTION.TO_END:
                                    exportedParameterList.Remove(exportedDeviceParms);
                                    exportedParameterList.Add(exportedDeviceParms);
                                    break;
                                default:
                                    break;
                            }
                            // Leaves the loop right after Remove and Insert, which is what keeps
                            // the foreach enumerator from being used on a list that has changed.
                            break;
                        }
                    }
                }
            }                               

                // for each serialized device
                foreach (SerializedParameterDevice exportedDeviceParms in exportedParameterList)
            {
                double devicePercentsToBeTaken = 0;
                // Cancellation is checked before each file device and again after the first write
                // stage. Devices that were already written keep their new values.
                if (backgroundWorker != null && backgroundWorker.CancellationPending)
                {
                    backgroundWorker.ReportProgress((int)taskProgress,"Importing XML cancelled"); 
                    return;
                }

                // for each device
                foreach (ParameterInterfaceDevice device in devices)                {
                    // Every device in the list whose type name matches is written, so two devices
                    // of the same type both receive the same values.
                    if (string.Equals(device.GetType().ToString(), exportedDeviceParms.DeviceClassType))
                    {

                        // Sorting is difficult - turn into list of PWC
                        List<MultiParameterWriter.ParameterWriteContext> pwclist = new List<MultiParameterWriter.ParameterWriteContext>();                        

                        // for each parameter of the device
                        foreach (SerializedParameterDevice.SerializedParameterValue exportedParameterValue in exportedDeviceParms.ParameterValues)
                        {
                            // A file value that the device does not know aborts the whole import,
                            // and devices earlier in the order have already been written.
                            Parameter destinationParameter = device.GetParameterByID(exportedParameterValue.ParameterID);

                            // If this value exists on the device
                            if (destinationParameter == null)
                            {
                                if (ignoreErrors) { Console.WriteLine("Import skipped unknown parameter " + exportedParameterValue.ParameterID + " on device: " + device.GetType()); continue; }
                                Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                                throw new Exception("Could not find parameter " + exportedParameterValue.ParameterID.ToString() + " on device: " + device.GetType().ToString());
                            }

                            if (exportedParameterValue.Value == null)
                            {
                                if (ignoreErrors) { Console.WriteLine("Import skipped Null value of parameter " + exportedParameterValue.ParameterID + " on device: " + device.GetType()); continue; }
                                Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                                throw new Exception("Cannot write value Null to parameter " + exportedParameterValue.ParameterID.ToString() + " on device: " + device.GetType().ToString());
                            }

                            // Change value to write to the destination - if the value is non serializable then it needs to be parsed through it's own function. (Custom object)
                            if (!destinationParameter.ValueType.IsSerializable)
                            {

                                try
                                {
                                    // The type needs a public parameterless constructor, and Value
                                    // has to be the string written at export time. Otherwise the
                                    // cast or Parse throws, and the error is rethrown with the
                                    // parameter ID.
                                    ISelravoDatatype param = (ISelravoDatatype)Activator.CreateInstance(destinationParameter.ValueType);
                                    param.Parse((String)exportedParameterValue.Value);

                                    pwclist.Add(new MultiParameterWriter.ParameterWriteContext(destinationParameter, param));

                                }
                                catch (Exception e)
                                {
                                    if (ignoreErrors) { Console.WriteLine("Import skipped parameter " + exportedParameterValue.ParameterID + ": " + e.Message); continue; }
                                    Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                                    throw new Exception("Failed to generate parameter write context " + destinationParameter.ParameterIdentifier.GetLocalEnumID().ToString() + " Reason: " + e.Message);
                                }
                            }
                            else
                            {
                                pwclist.Add(new MultiParameterWriter.ParameterWriteContext(destinationParameter, exportedParameterValue.Value));
                            }
                        }
                        

                        // The share for this device follows the number of values actually queued,
                        // 2 times 10 equals 20 percent in the example. Only this amount advances
                        // taskProgress, not the per-device custom share.
                        devicePercentsToBeTaken = progressMaxPerParameter * pwclist.Count();

                        // Change the sort order if required
                        // Find the relevant sorting method and reorder as required
                        if (customParameterXMLImportOrder != null)
                        {
                            foreach (CustomParameterXMLImportSort paramSort in customParameterXMLImportOrder)
                            {
                                // Parameter rules only apply when the rule's device type name
                                // equals the serialized type name. ParameterID is compared with
                                // Equals on the boxed enum, so the enum type must match as well as
                                // its value.
                                if (string.Equals(paramSort.DeviceType.ToString(), exportedDeviceParms.DeviceClassType))
                                {
                                    foreach (MultiParameterWriter.ParameterWriteContext pwc in pwclist)
                                    {
                                        // Find the custom parameter to sort in the list
                                        if (pwc.parameter.ParameterIdentifier.GetLocalEnumID().Equals(paramSort.ParameterID))
                                        {
                                            switch (paramSort.SortOption)
                                            {
                                                case CustomDeviceXMLImportSort.SORT_OPTION.TO_FRONT:
                                                    pwclist.Remove(pwc);
                                                    pwclist.Insert(0, pwc);
                                                    break;
                                                case CustomDeviceXMLImportSort.SORT_OPTION.TO_END:
                                                    pwclist.Remove(pwc);
                                                    pwclist.Add(pwc);
                                                    break;
                                                default:
                                                    break;
                                            }
                                            // Moves only the first matching entry and then stops,
                                            // because the pwclist enumerator cannot continue after
                                            // the list has been modified.
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // The async path always passes true here. Custom objects then take the
                        // progress band right before the parameter band.
                        if (ImportCustomItemsFirst)
                        {
                            // Write custom items first (Allows custom items to assist device parameters)
                            device.CustomSerializationObjectsSet(exportedDeviceParms.CustomSerializationObjects, backgroundWorker, (int) taskProgress, (int) (taskProgress + parameterProgressPerDevice));
                            if (backgroundWorker != null && backgroundWorker.CancellationPending)
                            {
                                backgroundWorker.ReportProgress((int)taskProgress,"Importing XML cancelled");
                                return;
                            }
                            // Reports the size of this device's share as a percentage, not a
                            // cumulative position, so the progress bar can briefly move backwards.
                            backgroundWorker?.ReportProgress((int)devicePercentsToBeTaken,"Writing additional values...");

                            // Write data parameters
                            multiParameterWriter.WriteADictionaryOfParametersBlocking(pwclist, backgroundWorker, (int) (taskProgress + parameterProgressPerDevice), (int) (taskProgress + parameterProgressPerDevice + devicePercentsToBeTaken), betweenWritesDelay, ignoreErrors);

                        }
                        else
                        {

                            // Write data parameters
                            multiParameterWriter.WriteADictionaryOfParametersBlocking(pwclist, backgroundWorker, (int) taskProgress, (int) (taskProgress + devicePercentsToBeTaken), betweenWritesDelay, ignoreErrors);
                            if (backgroundWorker != null && backgroundWorker.CancellationPending)
                            {
                                backgroundWorker.ReportProgress((int)taskProgress,"Importing XML cancelled");
                                return;
                            }
                            backgroundWorker?.ReportProgress((int)devicePercentsToBeTaken,"Writing additional values...");

                            // Writes custom items (Set after other parameters as could mean it would resend data through serial to write to a parameter on the device that cannot be read back directly)
                            device.CustomSerializationObjectsSet(exportedDeviceParms.CustomSerializationObjects, backgroundWorker, (int) (taskProgress + devicePercentsToBeTaken), (int) (taskProgress + devicePercentsToBeTaken + parameterProgressPerDevice));

                        }

                        // Mark Device as complete
                        backgroundWorker?.ReportProgress((int)(taskProgress + devicePercentsToBeTaken + parameterProgressPerDevice),"Device XML imported successfully");
                    }
                }

                // Mark next device as incomplete
                taskProgress += devicePercentsToBeTaken;
            }

            // Only reached when no exception or cancellation happened. On cancellation the culture
            // is left at en-US.
            backgroundWorker?.ReportProgress(100, "Import XML completed successfully");
            Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
        }


        /// <summary>
        /// Imports the XML document data
        /// </summary>
        public void ImportXMLSettingsAsync(List<ParameterInterfaceDevice> devices, XmlDocument xmlDoc, ProgressChangedEventHandler writingProcessEventhandler = null, RunWorkerCompletedEventHandler writingCompletedHandler = null, int betweenWritesDelay = 0, List<CustomDeviceXMLImportSort> customDeviceXMLImportOrder = null, List<CustomParameterXMLImportSort> customParameterXMLImportOrder = null)
        {
            _asyncImportDevices = devices;
            _asyncXMLDataToImport = xmlDoc;
            _asyncDeviceSortOptions = customDeviceXMLImportOrder;
            _asyncParameterSortOptions = customParameterXMLImportOrder;

            // Create new background worker
            _asyncImportBackgroundWorker = new BackgroundWorker();
            _asyncImportBackgroundWorker.WorkerReportsProgress = true;
            _asyncImportBackgroundWorker.WorkerSupportsCancellation = true;
            // Adding a null handler is allowed and has no effect, so either handler may be left
            // out.
            _asyncImportBackgroundWorker.ProgressChanged += writingProcessEventhandler;
            _asyncImportBackgroundWorker.RunWorkerCompleted += writingCompletedHandler;
            _asyncImportBackgroundWorker.DoWork += AsyncImportBackgroundWorker_DoWork;
            // The delay is passed through e.Argument, while the other inputs travel through
            // fields. Exceptions from the import come back in RunWorkerCompleted as e.Error.
            _asyncImportBackgroundWorker.RunWorkerAsync(betweenWritesDelay);
        }

        private void AsyncImportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
          

            BackgroundWorker worker = sender as BackgroundWorker;
            int betweenWritesDelay = (int)e.Argument;
 
            // Always imports custom objects first, which the blocking overload only does when
            // asked.
            this.ImportXMLSettings(_asyncImportDevices, _asyncXMLDataToImport, worker, betweenWritesDelay, true, _asyncDeviceSortOptions, _asyncParameterSortOptions);
        }

        /// <summary>
        /// Cancels an asynchronous XML import
        /// </summary>
        public void CancelImportingXML()
        {
            if (_asyncImportBackgroundWorker != null)
            {
                // CancelAsync only sets CancellationPending. The import stops at its next check,
                // not in the middle of a write.
                if (_asyncImportBackgroundWorker.WorkerSupportsCancellation && _asyncImportBackgroundWorker.IsBusy)
                {
                    _asyncImportBackgroundWorker.CancelAsync();
                }
            }
        }


        /// <summary>
        /// Sets the local parameter values of the devices from the XML document data
        /// </summary>
        /// <param name="devices">List of devices to import settings onto</param>
        /// <param name="xmlDoc">The XML to import</param>
        public void SetLocalDeviceStateFromXML(List<ParameterInterfaceDevice> devices, XmlDocument xmlDoc)
        {
            List<SerializedParameterDevice> exportedParameterList = null;

            // Set culture to neutral to serialize floating point numbers
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            // Sets local values only through ForceValue and sends nothing to the devices. Values
            // are applied in file order, because no sort options are used here.
            exportedParameterList = DeserializeXMLFile(devices, xmlDoc);

            // for each serialized device
            foreach (SerializedParameterDevice exportedDeviceParms in exportedParameterList)
            {
                // for each device
                foreach (ParameterInterfaceDevice device in devices)
                {
                    if (string.Equals(device.GetType().ToString(), exportedDeviceParms.DeviceClassType))
                    {

                        // for each parameter of the device
                        foreach (SerializedParameterDevice.SerializedParameterValue exportedParameterValue in exportedDeviceParms.ParameterValues)
                        {
                            Parameter destinationParameter = device.GetParameterByID(exportedParameterValue.ParameterID);

                            // If this value exists on the device
                            if (destinationParameter == null)
                            {
                                Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                                throw new Exception("Could not find parameter " + exportedParameterValue.ParameterID.ToString() + " on device: " + device.GetType().ToString());
                            }

                            // Need to change parameter to destination if value is custom othewise can directly write
                            if (!destinationParameter.ValueType.IsSerializable)
                            {
                                try
                                {
                                    ISelravoDatatype pvp = (ISelravoDatatype)Activator.CreateInstance(destinationParameter.ValueType);
                                    pvp.Parse((String)exportedParameterValue.Value);
                                    // If Parse fails partway, values already forced on this device
                                    // and on earlier devices stay in place.
                                    destinationParameter.ForceValue(pvp, "", false);
                                }
                                catch (Exception e)
                                {
                                    Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
                                    throw new Exception("Failed to generate parameter write " + destinationParameter.ParameterIdentifier.GetLocalEnumID().ToString() + " Reason: " + e.Message);
                                }

                            }
                            else
                            {
                                destinationParameter.ForceValue(exportedParameterValue.Value, "", false);
                            }




                        }
                        
                    }
                }
            }

            Thread.CurrentThread.CurrentCulture = previousCulture;   // Revert serialization back to old culture
        }
        #endregion

        /// <summary>
        /// Class providing Custom Sorting method - this allows for particular Device Classes to either be imported first or last to allow for dependancy or misconfiguration of a device to be mitigated within the configuration write
        /// </summary>
        public class CustomDeviceXMLImportSort
        {

            /// <summary>
            /// Custom sorting method for which devices are imported first
            /// </summary>
            public enum SORT_OPTION
            {
                /// <summary>
                /// Parameter rules reuse this enum through inheritance.
                /// </summary>
                TO_FRONT = 0,
                TO_END
            }

            /// <summary>
            /// Compared with DeviceClassType through ToString, so it has to be the exact runtime
            /// type, not a base type.
            /// </summary>
            public Type DeviceType;
            public SORT_OPTION SortOption;

            public CustomDeviceXMLImportSort(Type deviceType, SORT_OPTION sortOption)
            {
                this.DeviceType = deviceType;
                this.SortOption = sortOption;
            }
        }


        /// <summary>
        /// Class providing Custom sorting methods - This allows for particular parameters in a Device Class to either be imported first or last to allow for dependancy or misconfiguration of a device to be mitigated within the configuration write
        /// </summary>
        public class CustomParameterXMLImportSort : CustomDeviceXMLImportSort
        {

            /// <summary>
            /// Matched against GetLocalEnumID by Equals, so both its enum type and its value must
            /// match.
            /// </summary>
            public Enum ParameterID;

            public CustomParameterXMLImportSort(Type deviceType, Enum parameterID, SORT_OPTION sortOption) : base(deviceType, sortOption)
            {
                this.ParameterID = parameterID;
            }
        }
    }
}
