/*
 * Loads an XML file of default parameter values once and applies it, through a
 * ParameterSerializer, to the local state of a simulated motor controller, battery or user
 * interface. Each setter wraps its device in a one-element list and passes the same loaded
 * document, so all devices draw on one source of defaults. Exceptions are rethrown to the caller.
 */
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function.XML;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Selravo.Programs.Brabemex.SimulatedBike
{
    internal class SimulatedPedelecDefaultValues
    {
        private XmlDocument _defaultValuesXMLDoc;
        private ParameterSerializer _parameterSerializer;

        public SimulatedPedelecDefaultValues(string defaultValuesXML)
        {
            _defaultValuesXMLDoc= new XmlDocument();
            // XmlDocument.Load throws on a missing file or malformed XML, so a bad path fails here
            // in the constructor rather than in a later setter.
            _defaultValuesXMLDoc.Load(defaultValuesXML);
            _parameterSerializer = new ParameterSerializer();
        }

        public void SetSimulatedControllerValues(MotorController motorController)
        {
            try
            {
                _parameterSerializer.SetLocalDeviceStateFromXML(new List<ParameterInterfaceDevice>() {motorController},_defaultValuesXMLDoc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void SetSimulatedBatteryValues(Battery battery)
        {
            try
            {
                // The charge-info parameter is forced to a fresh ChargeInfo before the XML is
                // applied on top.
                battery.GetParameterByID(Battery.BATTERY_PARAMETERS.FIRST_CHARGE_TIME_AND_STATUS_PHYLION).ForceValue(new Battery.ChargeInfo(), "", false);
                _parameterSerializer.SetLocalDeviceStateFromXML(new List<ParameterInterfaceDevice>() { battery }, _defaultValuesXMLDoc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void SetSimulatedHMIValues(UserInterface userInterface)
        {
            try
            {
                _parameterSerializer.SetLocalDeviceStateFromXML(new List<ParameterInterfaceDevice>() { userInterface }, _defaultValuesXMLDoc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
