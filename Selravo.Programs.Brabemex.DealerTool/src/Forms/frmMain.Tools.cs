using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using RalvoLix.Helper;
using Selravo.DataTypes.DotNet;
using Selravo.Datainterfaces.PEAKCANInterface;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function.XML;
using Selravo.ParameterInterface.GUI.Controls;
using Selravo.ParameterInterface.GUI.Forms;
using Selravo.Programs.Brabemex.DealerTool.Bike;
using Selravo.Programs.Brabemex.DealerTool.Forms.SupportAdjustment;
using Selravo.Programs.Brabemex.Pedelec2_5G;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    /// <summary>
    /// The handlers of frmMain's tools on a connected bike, wired by InitializeComponent.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// Pulses per crank rotation of the two bottom bracket sensors (see the buttons' texts).
        /// </summary>
        private const UInt32 SENSOR_RIGHT_PULSES = 12;
        private const UInt32 SENSOR_LEFT_PULSES = 24;

        private void btnCheckBike_Click(object sender, EventArgs e)
        {
            checkBikeForm = new frmCheckTheBike(_currentlyConnectedBike);
            _childFormManager.OpenChildForm(checkBikeForm, this);
        }

        private void btnPrintReportManufacturer_Click(object sender, EventArgs e)
        {
            PrintDocument printDocument = new PrintDocument();
            BikeReportPrinter reportPrinter = new BikeReportPrinter(_currentlyConnectedBike, _userAuthenticator.CurrentAuthenticatedUser, _interactiveOverviewPicture, _userAuthenticator);
            reportPrinter.GenerateReport(printDocument, true);
            using (PrintDialog printDialog = new PrintDialog { Document = printDocument, UseEXDialog = true })
            {
                if (printDialog.ShowDialog(this) == DialogResult.OK)
                {
                    reportPrinter.PrintReport(printDocument);
                }
            }
        }

        private void btnMotorSupportAdjustment_Click(object sender, EventArgs e)
        {
            _childFormManager.OpenChildForm(new frmSupportAdjustment(_currentlyConnectedBike.motorController), this);
        }

        private void btnDirectMotorControl_Click(object sender, EventArgs e)
        {
            _childFormManager.OpenChildForm(new frmMotorConfiguration(_currentlyConnectedBike, _userAuthenticator, XML_STORAGE_DIRECTORY), this);
        }

        private void btnMotorControllerErrorLog_Click(object sender, EventArgs e)
        {
            _childFormManager.OpenChildForm(new frmListViewer(_currentlyConnectedBike.motorController.ErrorLog), this);
        }

        /// <summary>
        /// Saves the parameters of the motor controller and the display (the ones an XML import
        /// writes back) under the program's XML folder, named after the frame number.
        /// </summary>
        private void btnGenerateXML_Click(object sender, EventArgs e)
        {
            try
            {
                ParameterSerializer serializer = new ParameterSerializer();
                serializer.NewExport();
                foreach (ParameterInterfaceDevice device in new ParameterInterfaceDevice[] { _currentlyConnectedBike.motorController, _currentlyConnectedBike.userInterface })
                {
                    if (device?.Parameters != null)
                    {
                        serializer.AddToExport(device, device.Parameters.Values.ToList(), true);
                    }
                }
                XmlDocument document = serializer.GenerateXMLExport();

                Directory.CreateDirectory(XML_STORAGE_DIRECTORY);
                string fileName = XML_STORAGE_DIRECTORY + valFrameNumber.ValueText.Trim() + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xml";
                document.Save(fileName);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Live chart of the motor current.
        /// </summary>
        private void btnStartLoggingMode_Click(object sender, EventArgs e)
        {
            OpenChart("Live Logging",
                new ParameterMonitoringControl.ParameterMonitoringItem(_currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.Motorcurrent), new ParameterMonitoringControl.ParameterMonitoringItemConfig("Motor current")));
        }

        /// <summary>
        /// Records the support level and support factor that the display sets.
        /// </summary>
        private void btnStatisticsLog_Click(object sender, EventArgs e)
        {
            OpenChart("Support Level Recording",
                new ParameterMonitoringControl.ParameterMonitoringItem(valHMISupportMode.ParameterBinding, new ParameterMonitoringControl.ParameterMonitoringItemConfig(valHMISupportMode.ValueName)),
                new ParameterMonitoringControl.ParameterMonitoringItem(valHMISupportFactor.ParameterBinding, new ParameterMonitoringControl.ParameterMonitoringItemConfig(valHMISupportFactor.ValueName)));
        }

        private void OpenChart(string title, params ParameterMonitoringControl.ParameterMonitoringItem[] items)
        {
            frmChartAndLog chart = new frmChartAndLog();
            chart.OpenNewChart(items.ToList(), title, null);
            _childFormManager.OpenChildForm(chart, this);
        }

        /// <summary>
        /// The two sensor buttons write the sensor's pulses per rotation.
        /// </summary>
        private void SelectSensor_Click(object sender, EventArgs e)
        {
            valPulses.ParameterBinding.Write(sender == SelectSensor1 ? SENSOR_RIGHT_PULSES : SENSOR_LEFT_PULSES);
        }

        /// <summary>
        /// The button of the sensor that the bike reports is shown as selected.
        /// </summary>
        private void newPulsesValue(ParameterEditControl editControl, Parameter parameter)
        {
            UInt32 pulses = Convert.ToUInt32(parameter.Get());
            GUIHelper.InvokeIfRequired(this, delegate
            {
                SelectSensor1.BackColor = pulses == SENSOR_RIGHT_PULSES ? Color.LightGreen : SystemColors.Control;
                SelectSensor2.BackColor = pulses == SENSOR_LEFT_PULSES ? Color.LightGreen : SystemColors.Control;
            });
        }

        /// <summary>
        /// With the motor controller's software version known, the firmware file that the update
        /// window writes is offered once per connection as an update, when it is there. The update
        /// runs over CAN only, so a Bluetooth connection gets no offer. The binding's NewValue
        /// before the version was read leaves the offer for the next one.
        /// </summary>
        private void newSoftwareValue(ParameterEditControl editControl, Parameter parameter)
        {
            if (_currentlyConnectedBike == null || _currentlyConnectedBike.FirmwareUpdateAvailable != Trilean.UNKNOWN || !(DataInterface is PEAKCANInterface canInterface)
                || parameter.LastReceivedValueTimestamp == DateTime.MinValue)
            {
                return;
            }

            string firmwareFile = frmFirmwareUpdate.DEFAULT_FIRMWARE_FILE;
            _currentlyConnectedBike.FirmwareUpdateAvailable = File.Exists(firmwareFile) ? Trilean.TRUE : Trilean.FALSE;
            if (_currentlyConnectedBike.FirmwareUpdateAvailable == Trilean.FALSE)
            {
                return;
            }

            // Asked without holding up the bike's thread that reported the version.
            BeginInvoke(new Action(() =>
            {
                if (firmwareUpdateDialog == null && MessageBox.Show("Firmware update beschikbaar: " + Path.GetFileName(firmwareFile) + Environment.NewLine + "Huidige versie: " + editControl.ValueText + Environment.NewLine + "Nu bijwerken?", "Firmware", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    firmwareUpdateDialog = new frmFirmwareUpdate(_currentlyConnectedBike, FIRMWARE_STORAGE_DIRECTORY, canInterface);
                    firmwareUpdateDialog.FormClosed += (s, args) => firmwareUpdateDialog = null;
                    _childFormManager.OpenChildForm(firmwareUpdateDialog, this);
                }
            }));
        }

        /// <summary>
        /// Repaints the overview picture, whose zone colours the bike's status events change.
        /// </summary>
        private void tmrGUIUpdate_Tick(object sender, EventArgs e)
        {
            picSystemOverview.Invalidate();
        }

        private void fullscreenModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _fullScreenModeEnabled = !_fullScreenModeEnabled;
            fullscreenModeToolStripMenuItem.Checked = _fullScreenModeEnabled;
            WindowState = FormWindowState.Normal;
            FormBorderStyle = _fullScreenModeEnabled ? FormBorderStyle.None : FormBorderStyle.Sizable;
            WindowState = FormWindowState.Maximized;
        }

        private void toolStripLabelDealerToolVersion_Click(object sender, EventArgs e)
        {
            string text = toolStripLabelDealerToolVersion.Text;
            if (_currentlyConnectedBike != null)
            {
                text += Environment.NewLine + valMotorControllerSoftwareVersion.ValueName + " " + valMotorControllerSoftwareVersion.ValueText;
            }
            MessageBox.Show(text, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            _childFormManager.CloseAllChildForms();
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            SetCurrentlyConnectedBike(null);
        }
    }
}
