/*
 * Holds numbered presets, each a map from parameter identifier to a value, and applies or
 * recognises them on one device. WriteParameterSet looks each identifier up on the device and
 * passes the pairs to a single shared MultiParameterWriter, which writes them asynchronously, so
 * only one preset can be written at a time. IdentifyCurrentlyConfiguredParameterSet compares the
 * device's values with each preset, numbers within a percentage tolerance and other values with
 * Equals, and returns the index of the first preset that matches.
 */
using Selravo.ParameterInterface.Device;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Selravo.ParameterInterface.ParameterOperation
{
    public class PredefinedParameterSet
    {
        /// <summary>
        /// One preset: a name, description and image for choosing it, plus the values to write and
        /// compare.
        /// </summary>
        public class PredefinedSet
        {
            public string IdentifyingName;
            public string IdentifyingDescription;
            public Image IdentifyingImage;
            internal Dictionary<Enum, ParameterValueContext> ParameterValuesSet;
            public PredefinedSet(string identifingName, Dictionary<Enum, ParameterValueContext> parameterValueSet, string identifyingDescription = "", Image identifyingImage = null)
            {
                IdentifyingName = identifingName;
                IdentifyingDescription = identifyingDescription;
                IdentifyingImage = identifyingImage;
                ParameterValuesSet = parameterValueSet;
            }

            /// <summary>
            /// Setting valueCountsForReadback to false means the value is still written but is
            /// ignored when identifying the current set. The tolerance is a percentage of the
            /// preset value and applies only to numeric presets.
            /// </summary>
            public class ParameterValueContext
            {
                internal object presetParameterValue;
                internal bool valueCountsForReadback;
                internal double valueReadbackTolerationPercentage;

                public ParameterValueContext(object parameterValue, bool valueCountsForReadback = true, double valueReadbackTolerationPercentage = 0)
                {
                    this.presetParameterValue = parameterValue;
                    this.valueCountsForReadback = valueCountsForReadback;
                    this.valueReadbackTolerationPercentage = valueReadbackTolerationPercentage;
                }
            }
        }

        private ParameterInterfaceDevice _device;
        private Dictionary<int,PredefinedSet> _predefinedParameterSets;

        /// <summary>
        /// Shared by every WriteParameterSet call, so starting a write while another is running
        /// throws from the writer.
        /// </summary>
        MultiParameterWriter _motorConfigurationWriter = new MultiParameterWriter();

        public PredefinedParameterSet(ParameterInterfaceDevice device)
        {
            _device = device;
            _predefinedParameterSets = new Dictionary<int, PredefinedSet>();
        }
       
        public void AddPredefinedParameterSet(int index, PredefinedSet parameterSet)
        {
            // Dictionary.Add throws if the index is already in use.
            _predefinedParameterSets.Add(index, parameterSet);
        }

        public PredefinedSet GetParameterSetByIndex(int index)
        {
            // Throws KeyNotFoundException for an unknown index.
            return _predefinedParameterSets[index];
        }
       
        public int GetParameterSetCount()
        {
            return _predefinedParameterSets.Count;
        }

        /// <summary>
        /// The names come in the dictionary's enumeration order, which need not match the indexes.
        /// </summary>
        public List<string> GetPredefinedSetsNames()
        {
            List<string> names = new List<string>();
            foreach(var eSet in _predefinedParameterSets)
            {
                names.Add(eSet.Value.IdentifyingName);
            }            

            return names;
        }

        public void WriteParameterSet(int index, ProgressChangedEventHandler writingProcessEventhandler = null, RunWorkerCompletedEventHandler writingCompletedHandler = null)
        { 
            List<MultiParameterWriter.ParameterWriteContext> parameterSetToWrite = new List<MultiParameterWriter.ParameterWriteContext>();
            // An unknown index throws before anything is written; progress and completion are
            // reported through the handlers on the writer's worker.
            foreach(var singleParameter in _predefinedParameterSets[index].ParameterValuesSet)
            {
                parameterSetToWrite.Add(new MultiParameterWriter.ParameterWriteContext(_device.GetParameterByID(singleParameter.Key),singleParameter.Value.presetParameterValue));
            }
            _motorConfigurationWriter.WriteADictionaryOfParametersAsync(parameterSetToWrite, writingProcessEventhandler, writingCompletedHandler);
            
        }

        public void CancelWritingParameterSet()
        {
            _motorConfigurationWriter.CancelWritingParameters();
        }

        /// <summary>
        /// Sets are tested in the dictionary's enumeration order and the first full match wins, so
        /// overlapping presets return whichever comes first. A set with no counted values always
        /// matches, and -1 means no set matched.
        /// </summary>
        public int IdentifyCurrentlyConfiguredParameterSet()
        {
            bool paramsetfound = false;
            foreach (var singleParameterSet in _predefinedParameterSets)
            {
                paramsetfound = true;
                //find out which parameter set is currently configured
                foreach (var singleParameter in singleParameterSet.Value.ParameterValuesSet)
                {
                    var presetValue = singleParameter.Value.presetParameterValue;
                    // Every value is read from the device, including values that do not count for
                    // readback.
                    var currentValue = _device.GetParameterByID(singleParameter.Key).Get();
                    var isCountValue = singleParameter.Value.valueCountsForReadback;
                    var countTolerancePercentage = singleParameter.Value.valueReadbackTolerationPercentage;

                    if (isCountValue)
                    {
                        //if current value is not the same as preset value, this set is not the one that is currently configured
                        if (IsNumber(presetValue))
                        {
                            // Numeric presets are compared as float within the tolerance, and the
                            // current value is converted with Convert.ToSingle whatever its type.
                            if ( !(isWithinRange(Convert.ToSingle(presetValue), Convert.ToSingle(currentValue), countTolerancePercentage)))
                            {
                                paramsetfound = false;
                            }
                        }
                        else if (!presetValue.Equals(currentValue))
                        {
                            paramsetfound = false;
                        }
                    }
                    // Checking of this set stops at the first mismatch.
                    if (!paramsetfound)
                    {
                        break;
                    }
                }
                if (paramsetfound)
                {
                    return singleParameterSet.Key; //returns the index of the configured set
                }
            }

            return -1; //returns -1 when there is no configuration found
        }
        //helper function to check if parameter is a number, needed to be able to add some tolerance
        public bool IsNumber(object value)
        {
            // char, bool and enum values are not counted as numbers, so such presets are compared
            // with Equals instead.
            return value is sbyte
                    || value is byte
                    || value is short
                    || value is ushort
                    || value is int
                    || value is uint
                    || value is long
                    || value is ulong
                    || value is float
                    || value is double
                    || value is decimal;
        }

        /// <summary>
        /// The tolerance is taken from the absolute value of matchValue. For example, 200 at 5%
        /// accepts 190 to 210, and -200 accepts -210 to -190; a preset of 0 accepts only 0.
        /// </summary>
        private bool isWithinRange(float matchValue, float compareValue, double accuracyPercentage)
        {
            float accuracy = (float)accuracyPercentage / 100;
            if (compareValue >= matchValue - Math.Abs(matchValue * accuracy) &&
                compareValue <= matchValue + Math.Abs(matchValue * accuracy))
                { return true; }
            return false;
        }
    }
}
