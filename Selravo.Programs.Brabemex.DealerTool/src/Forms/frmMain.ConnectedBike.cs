/*
 * Connects the main form to an e-bike and keeps its connected-bike view in step with it. A button
 * click either builds a data interface and a Pedelec and connects on a background thread, or
 * disconnects the current bike on another background thread. The callback handed to the Pedelec
 * constructor binds motor-controller parameters to display controls, hooks error and diagnostics
 * events, and attaches status handlers that recolour click zones on the overview picture and set
 * their tooltips. Other parameter handlers move picture zones for motor and battery position, show
 * or hide HMI controls per display type, and clear or refresh HMI info when its connection state
 * changes. _currentlyConnectedBike is the shared state read by the connect, init, deregister,
 * error and HMI-state code.
 */
using MelroVel.Diagnostic.Test;
using MelroVel.Filetransfer.Interface;
using MelroVel.Interface;
using RalvoLix.Helper;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using static MelroVel.Interface.IDataInterfaceDevice;
using GUI = RalvoLix;

namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Passed as the completion callback to the Pedelec constructor in
        /// btnSelectConnection_Click, so it runs for the bike being connected; each call attaches
        /// another full set of status lambdas to that bike's motor controller.
        /// </summary>
        void PedelecInitateCompleteHandler()
        {
            // Guards against the bike having been cleared before the callback arrives; with no
            // bike nothing is bound and the GUI update timer is not started.
            if (_currentlyConnectedBike != null)
            {
                
                // The callback may arrive off the UI thread, so all control changes are marshalled
                // to the form's thread through InvokeIfRequired.
                GUIHelper.InvokeIfRequired(this, delegate
                {
                    // Layout is suspended while many bindings change and resumed at the end, so
                    // the form lays out once instead of per control.
                    SuspendLayout();
                    valMotorControllerSoftwareVersion.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SOFTWARE_VERSION_RAW);
                    valMotorControllerBootloaderVersion.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.BOOTLOADER_SOFTWARE_VERSION_RAW);
                    valMotorControllerHardwareRevision.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.HARDWARE_REVISION_RAW); ;
                    valMotorControllerSerialNumber.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SERIALNUMBER);

                    valODO.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODOMETER_FULL);
                    parODOManufacture.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODOMETER_MANUFACTURER);
                    // The current and the proposed next service ODO both bind to the same
                    // ODOMETER_SERVICE parameter; only the proposed one gets a FromStringOverride.
                    valCurrentServiceODO.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODOMETER_SERVICE);
                    valProposedNextServiceODO.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODOMETER_SERVICE);
                    // Text entered in this control goes through WriteNextServiceODO instead of the
                    // default string-to-value conversion.
                    valProposedNextServiceODO.FromStringOverride = WriteNextServiceODO;
                    valFrameNumber.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IDENTIFICATION_FRAME);
                    valPulses.ParameterBinding = _currentlyConnectedBike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.PULSES_SINCE_LAST_SERVICE_ODO_RESET_RAW);
                    
                    // Both subscriptions here are the ones DeregisterBikeChangeEventHandlers
                    // removes later; they use named methods so the same delegate can be detached.
                    _currentlyConnectedBike.motorController.ActualErrorStateChangeEvent += motorController_ActualErrorStateChangeEvent;
                    _currentlyConnectedBike.DiagnosticsTests.DiagnosticRunComplete += new DiagnosticsManager.DiagnusticRunCompleteEvent(DiagnosticsTests_DiagnosticRunComplete);

                    // Setting UNKNOWN (detecting) here happens before the handler below is attached, so this
                    // change cannot reach that handler. The zone colour changes only on a later
                    // status change.
                    _currentlyConnectedBike.motorController.FagSensorStatus = Pedelec.PedelecPartStatus.UNKNOWN;

                    // This handler and the torque sensor handler below both write
                    // bbSensorClickZone, so its colour and tooltip show whichever of the two
                    // statuses changed last.
                    _currentlyConnectedBike.motorController.FagSensorStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) => {
                        
                        // Colour follows the status through setColorAccordingToDeviceState; the
                        // tooltip chain below mirrors it with OK, ERRORS, and any other value
                        // treated as not yet tested.
                        bbSensorClickZone.color = setColorAccordingToDeviceState(status);

                        if (status == Pedelec.PedelecPartStatus.OK)
                        {
                            bbSensorClickZone.toolTipText = "RPM Gedetecteerd.";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            bbSensorClickZone.toolTipText = "RPM niet gedecteerd";
                        }
                        else
                        {
                            bbSensorClickZone.toolTipText = "Start test de fiets om te verifieren";
                        }
                    };

                    // Each part status is reset to UNKNOWN before its handler is attached, the
                    // same ordering as the FAG sensor above, so the reset itself does not go
                    // through the new handler.
                    _currentlyConnectedBike.motorController.BatteryStatus = Pedelec.PedelecPartStatus.UNKNOWN;
                    _currentlyConnectedBike.motorController.batteryStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) => {
                        
                        batteryClickZone.color = setColorAccordingToDeviceState(status);

                        if (status == Pedelec.PedelecPartStatus.OK)
                        {
                            batteryClickZone.toolTipText = "Communicatie met battery goed.";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            batteryClickZone.toolTipText = "Geen communicatie met battery.";
                        }
                        else
                        {
                            batteryClickZone.toolTipText = "Status batterij onbekend.";
                        }
                    };

                    _currentlyConnectedBike.motorController.TorqueSensorStatus = Pedelec.PedelecPartStatus.UNKNOWN;
                    // Captured by the lambda below as a prefix to every torque tooltip; it stays
                    // empty, so the tooltips read exactly as the literals.
                    String torqueSensorToolTipTextStart = "";
                    // Shares bbSensorClickZone with the FAG sensor handler; for example an OK
                    // torque status after an ERRORS FAG status leaves the zone coloured OK with
                    // "Torque sensor detected".
                    _currentlyConnectedBike.motorController.TorqueSensorStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) =>
                    {
                        bbSensorClickZone.color = setColorAccordingToDeviceState(status);
                        if(status == Pedelec.PedelecPartStatus.OK)
                        {
                            bbSensorClickZone.toolTipText = torqueSensorToolTipTextStart + "Torque sensor detected";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            bbSensorClickZone.toolTipText = torqueSensorToolTipTextStart + "Torque sensor not detected";
                        }
                        else
                        {
                            bbSensorClickZone.toolTipText = torqueSensorToolTipTextStart + "Start test de fiets om te verifieren";
                        }
                    };

                    _currentlyConnectedBike.motorController.SpeedSensorStatus = Pedelec.PedelecPartStatus.UNKNOWN;
                    _currentlyConnectedBike.motorController.SpeedSensorStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) =>
                    {
                        speedSensorClickZone.color = setColorAccordingToDeviceState(status);
                        if (status == Pedelec.PedelecPartStatus.OK)
                        {
                            speedSensorClickZone.toolTipText = "Snelheid gedetecteerd";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            speedSensorClickZone.toolTipText = "Geen snelheid gedetecteerd";
                        }
                        else
                        {
                            speedSensorClickZone.toolTipText = "Start test de fiets om te verifieren";
                        }
                    };

                    _currentlyConnectedBike.motorController.ButtonStatus = Pedelec.PedelecPartStatus.UNKNOWN;
                    _currentlyConnectedBike.motorController.ButtonStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) =>
                    {
                        ButtonClickZone.color = setColorAccordingToDeviceState(status);
                        if (status == Pedelec.PedelecPartStatus.OK)
                        {
                            ButtonClickZone.toolTipText = "Knoppen system ok";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            ButtonClickZone.toolTipText = "Knoppensystem defect";
                        }
                        else
                        {
                            ButtonClickZone.toolTipText = "Start test de fiets om te verifieren";
                        }
                    };

                    _currentlyConnectedBike.motorController.MotorStatus = Pedelec.PedelecPartStatus.UNKNOWN;
                    // On ERRORS the tooltip first says rotation was not detected, then is
                    // overwritten with "Fout" if any active error carries the motor-start
                    // sensor-safety flag.
                    _currentlyConnectedBike.motorController.MotorStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) =>
                    {
                        motorClickZone.color = setColorAccordingToDeviceState(status);
                        if (status == Pedelec.PedelecPartStatus.OK)
                        {
                            motorClickZone.toolTipText = "Motor rotatie gedetecteerd";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            motorClickZone.toolTipText = "Motor rotatie niet gedetecteerd";

                            // Scans the motor controller's active error list at the moment the
                            // status changes; the first matching entry sets the tooltip and break
                            // ends the scan, and an empty list leaves the rotation text.
                            foreach(MotorController.ErrorValue errorValue in _currentlyConnectedBike.motorController.ActiveErrorStatus)
                            {
                                // HasFlag matches when that flag bit is set, even if the error
                                // type also carries other bits.
                                if (errorValue.ErrorType.HasFlag(MotorController.ErrorValue.Error.DESCRIPTION_MOTOR_START_SUPPORTED_SENSOR_SAFETY))
                                {
                                    motorClickZone.toolTipText = "Fout";
                                    break;
                                }
                            }
                        }
                        else
                        {
                            motorClickZone.toolTipText = "Start test de fiets om te verifieren";
                        }
                    };

                    _currentlyConnectedBike.motorController.LightStatus = Pedelec.PedelecPartStatus.UNKNOWN;
                    // One light status drives both the head and tail light zones, so they always
                    // show the same colour and tooltip.
                    _currentlyConnectedBike.motorController.LightStatusChanged += (Pedelec.PedelecPartStatus status, Pedelec.PedelecPartStatus previousStatus) =>
                    {
                        headLightClickZone.color = setColorAccordingToDeviceState(status);
                        tailLightClickZone.color = setColorAccordingToDeviceState(status);
                        if(status == Pedelec.PedelecPartStatus.OK)
                        {
                            headLightClickZone.toolTipText = "OK";
                            tailLightClickZone.toolTipText = "OK";
                        }
                        else if (status == Pedelec.PedelecPartStatus.ERRORS)
                        {
                            headLightClickZone.toolTipText = "Fout";
                            tailLightClickZone.toolTipText = "Fout";
                        }
                        else
                        {
                            headLightClickZone.toolTipText = "Start test de fiets om te verifieren";
                            tailLightClickZone.toolTipText = "Start test de fiets om te verifieren";
                        }
                    };

                    // The GUI update timer starts only after all bindings and handlers exist;
                    // DeregisterBikeChangeEventHandlers stops it again.
                    ResumeLayout();
                    tmrGUIUpdate.Start();
                });
            }
        }


        /// <summary>
        /// Undoes the subscriptions made by the init handler for the current bike; the anonymous
        /// part-status lambdas cannot be referenced here and remain attached to that bike's motor
        /// controller.
        /// </summary>
        private void DeregisterBikeChangeEventHandlers()
        {
            // Stopping the timer first keeps it from ticking against a bike whose handlers are
            // being removed.
            tmrGUIUpdate.Stop();
            // Each removal has its own try so a failure on the diagnostics event, for example with
            // no bike or no DiagnosticsTests, still lets the error-state handler be removed.
            try
            {
                // A new delegate built from the same method compares equal to the one added, so
                // this removes the subscription made in the init handler.
                _currentlyConnectedBike.DiagnosticsTests.DiagnosticRunComplete -= new DiagnosticsManager.DiagnusticRunCompleteEvent(DiagnosticsTests_DiagnosticRunComplete);
            }
            catch
            {
                //CAN GO WRONG IF NoT USED;
            }
            try
            {
                _currentlyConnectedBike.motorController.ActualErrorStateChangeEvent -= motorController_ActualErrorStateChangeEvent;
            }
            catch
            {
                //CAN GO WRONG IF NoT USED;
            }

        }


        /// <summary>
        /// Rebuilds the HMI panel for the display type reported by the parameter; events where
        /// valueChanged is false are ignored.
        /// </summary>
        private void NewDisplayType(ParameterInterface.Parameter sender, ParameterInterface.Parameter.NewValueEventArgs e)
        {
            try
            {
                if (e.valueChanged)
                {
                    // The cast happens before marshalling, so a new value that is not a
                    // DISPLAY_TYPE fails here and is logged by the outer catch without touching
                    // the UI.
                    UserInterface.DISPLAY_TYPE displayType = (UserInterface.DISPLAY_TYPE)e.newValue;
                    GUIHelper.InvokeIfRequired(this, delegate
                    {
                        try
                        {
                            // Defaults reset on every call: layout and support mode hidden, layout
                            // options from LAYOUT_MODE, support factor freely editable. The info
                            // group, distance unit and recording button are not reset and keep
                            // their last state unless a branch sets them.
                            valHMILayoutMode.Visible = false;
                            valHMISupportMode.Visible = false;
                            valHMILayoutMode.ComboboxOptionsEnum =  typeof(UserInterface.LAYOUT_MODE);
                            valHMISupportFactor.EditType = ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.FREE_EDIT;
                            // MDF001 hides the device info, distance unit and support-level
                            // recording, and makes the support factor read-only; layout and
                            // support mode stay hidden from the defaults.
                            if(displayType == UserInterface.DISPLAY_TYPE.MDF001)
                            {
                                grpUserInterfaceDeviceInfo.Visible = false;
                                valHMIDistanceUnit.Visible = false;
                                btnSupportLevelRecording.Visible = false;
                                // The panel's visibility is copied from the button so the two
                                // always match.
                                pnlSupportLevelRecording.Visible = btnSupportLevelRecording.Visible;
                                valHMISupportFactor.EditType = ParameterInterface.GUI.Controls.ParameterEditControl.EDIT_TYPE.READONLY;
                            }
                            else if (displayType == UserInterface.DISPLAY_TYPE.LCD850EnterMUA)
                            {
                                // Only the support mode control is shown; distance unit and
                                // recording keep whatever the previous display type left.
                                valHMISupportMode.Visible = true;
                  
                            }
                            else if (displayType == UserInterface.DISPLAY_TYPE.MDFxxx)
                            {
                               
                                valHMILayoutMode.Visible = true;
                                valHMIDistanceUnit.Visible = true;
                               
                            }
                            else if (displayType == UserInterface.DISPLAY_TYPE.HighGradeMat)
                            {
                               
                                valHMIDistanceUnit.Visible = true;
                                valHMILayoutMode.Visible = false;
                                
                            }
                            else if (displayType == UserInterface.DISPLAY_TYPE.SmartInter)
                            {
                                // SmartInter, LCD022FlowMags and both LCD900 types swap the layout
                                // combobox to LAYOUT_MODE_2 options and show it with the distance
                                // unit; MDFxxx shows the same controls with the default
                                // LAYOUT_MODE options.
                                valHMILayoutMode.ComboboxOptionsEnum = typeof(UserInterface.LAYOUT_MODE_2);
                                valHMILayoutMode.Visible = true;
                                valHMIDistanceUnit.Visible = true;

                            } else if (displayType == UserInterface.DISPLAY_TYPE.LCD022FlowMags) {
                                valHMILayoutMode.ComboboxOptionsEnum = typeof(UserInterface.LAYOUT_MODE_2);
                                valHMILayoutMode.Visible = true;
                                valHMIDistanceUnit.Visible = true;
                            }
                            else if (displayType == UserInterface.DISPLAY_TYPE.LCD900Curve || displayType == UserInterface.DISPLAY_TYPE.LCD900FlowMags) //Curve
                            {
                                valHMILayoutMode.ComboboxOptionsEnum = typeof(UserInterface.LAYOUT_MODE_2);
                                valHMILayoutMode.Visible = true;
                                valHMIDistanceUnit.Visible = true;

                            }
                            else
                            {
                                // Any display type not listed above shows the device info group
                                // only for the GOD role and never hides it for other roles, so it
                                // keeps its previous visibility for them; recording is shown and
                                // the distance unit hidden.
                                if(_userAuthenticator.CurrentAuthenticatedUser.UserRole.Equals(GUI.UserManagement.UserManager.UserRoles.GOD))
                                {
                                    grpUserInterfaceDeviceInfo.Visible = true;
                                }
                                valHMIDistanceUnit.Visible = false;
                                btnSupportLevelRecording.Visible = true;
                                pnlSupportLevelRecording.Visible = btnSupportLevelRecording.Visible;
                            }
                        }
                        catch (Exception exc)
                        {
                            // Errors inside the UI delegate are caught here because they happen on
                            // the UI thread, outside the outer try.
                            Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + exc.Message);
                        }
                    });

                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name +" - " + exc.Message);
            }
        }

        /// <summary>
        /// Reacts to the HMI connection state: losing the HMI clears its version, revision and
        /// serial fields, and a return to OK forces a full parameter refresh.
        /// </summary>
        private void OnHmiStateChanged(ParameterInterface.Parameter sender, ParameterInterface.Parameter.NewValueEventArgs newValueEventArgs)
        {

            try
            {
                // Any new value other than NOT_CONNECTED falls through to the transition check;
                // for example OK after NOT_CONNECTED refreshes, while OK after OK does nothing.
                if ((UserInterface.USERINTERFACE_STATE)newValueEventArgs.newValue == UserInterface.USERINTERFACE_STATE.NOT_CONNECTED)
                {
                    valUserInterfaceSoftwareVersion.Clear();
                    valUserInterfaceHardwareRevision.Clear();
                    valUserInterfaceSerialNumber.Clear();
                }
                else if (newValueEventArgs.previousValue != null && (UserInterface.USERINTERFACE_STATE)newValueEventArgs.newValue == UserInterface.USERINTERFACE_STATE.OK && (UserInterface.USERINTERFACE_STATE)newValueEventArgs.previousValue == UserInterface.USERINTERFACE_STATE.NOT_CONNECTED)
                {
                    // The user interface or its refresher may be absent, in which case the refresh
                    // is skipped.
                    if (_currentlyConnectedBike.userInterface != null && _currentlyConnectedBike.userInterface.ParameterRefresher != null)
                    {
                        _currentlyConnectedBike.userInterface.ParameterRefresher.ForceRefreshAll();
                    }
                }

            }
            catch
            { 
                
            }
        }

        /// <summary>
        /// Builds a text of the motor controller's active errors: "None" when the list is empty,
        /// otherwise one entry per line.
        /// </summary>
        void motorController_ActualErrorStateChangeEvent()
        {
            String newText = "";
            if(_currentlyConnectedBike.motorController.ActiveErrorStatus.Count == 0)
            {
                newText = "None";
            }
            else
            {
                foreach(MotorController.ErrorValue errorValue in _currentlyConnectedBike.motorController.ActiveErrorStatus)
                {
                    // A null entry adds nothing but its newline, so two errors with the middle one
                    // null give the first text, an empty line, then the third.
                    newText = newText + (errorValue?.ToString() ?? null) + Environment.NewLine;
                }
            }
        }

        /// <summary>
        /// Moves the motor click zone on the overview picture to match the reported motor position.
        /// </summary>
        private void OnMotorPositionChanged(ParameterInterface.Parameter sender, ParameterInterface.Parameter.NewValueEventArgs newValueEventArgs)
        {

            MotorController.MOTOR_POSITION motorPosition = (MotorController.MOTOR_POSITION)newValueEventArgs.newValue;
            // Comparing with the stored previous position means the zone is rebuilt only when the
            // position actually changes, not on every event carrying the same value.
            if (!motorPosition.Equals(_previousMotorPosition))
            {
                // ARDENT and VIRIDORE use 90 by 90 round zones at (150,315) and (350,315); every
                // other position, including values not named here, gets an 80 by 80 zone at
                // (615,320).
                if (motorPosition.Equals(MotorController.MOTOR_POSITION.ARDENT))
                {
                    InteractivePicturebox.PictureboxRoundZone pictureboxRoundZone = new InteractivePicturebox.PictureboxRoundZone(new Point(150, 315), new Size(90, 90));
                    _interactiveOverviewPicture.ChangePictureZone(motorClickZone, pictureboxRoundZone);
                }
                else if(motorPosition.Equals(MotorController.MOTOR_POSITION.VIRIDORE))
                {
                    InteractivePicturebox.PictureboxRoundZone pictureboxRoundZone = new InteractivePicturebox.PictureboxRoundZone(new Point(350, 315), new Size(90, 90));
                    _interactiveOverviewPicture.ChangePictureZone(motorClickZone, pictureboxRoundZone);
                }
                else
                {
                    InteractivePicturebox.PictureboxRoundZone pictureboxRoundZone = new InteractivePicturebox.PictureboxRoundZone(new Point(615, 320), new Size(80, 80));
                    _interactiveOverviewPicture.ChangePictureZone(motorClickZone, pictureboxRoundZone);
                }
                // Stored only after the zone has been replaced, so the next event with this same
                // position is skipped.
                _previousMotorPosition = motorPosition;
            }
        }

        void OnNewSensorType(ParameterInterface.Parameter sender, ParameterInterface.Parameter.NewValueEventArgs e)
        {
            MotorController.SUPPORT_SENSOR_TYPE newSensorType = (MotorController.SUPPORT_SENSOR_TYPE)e.newValue;


            GUIHelper.InvokeIfRequired(this, delegate
            {
                sender.HasFlag(MotorController.SUPPORT_SENSOR_TYPE.STANDARD);
            });


        }

        /// <summary>
        /// Moves the motor controller click zone on the overview picture according to the battery
        /// position, using the same change-only check as the motor position handler.
        /// </summary>
        private void OnBatteryPositionChanged(ParameterInterface.Parameter sender, ParameterInterface.Parameter.NewValueEventArgs newValueEventArgs)
        {

            MotorController.BATTERY_POSITION batteryPosition = (MotorController.BATTERY_POSITION)newValueEventArgs.newValue;
            if (!batteryPosition.Equals(_previousBatteryPosition))
            {
                // INTEGRATED gets a parallelogram zone at (450,285), 40 by 30, with a third
                // argument of 18; any other position gets a 55 by 40 square zone at (225,165).
                if (batteryPosition.Equals(MotorController.BATTERY_POSITION.INTEGRATED))
                {
                    InteractivePicturebox.PictureboxParallelogramZone pictureboxRoundZone = new InteractivePicturebox.PictureboxParallelogramZone(new Point(450, 285), new Size(40, 30), 18);
                    _interactiveOverviewPicture.ChangePictureZone(motorControllerClickZone, pictureboxRoundZone);
                }
                else 
                {
                    InteractivePicturebox.PictureboxSquareZone pictureboxSquareZone = new InteractivePicturebox.PictureboxSquareZone(new Point(225, 165), new Size(55, 40));
                    _interactiveOverviewPicture.ChangePictureZone(motorControllerClickZone, pictureboxSquareZone);
                }
                // Saved so repeated events with the same battery position leave the zone
                // untouched.
                _previousBatteryPosition = batteryPosition;
            }
        }


    
        /// <summary>
        /// Toggles the connection: with no current bike it connects, otherwise it disconnects; the
        /// outer catch logs whatever the connect path throws.
        /// </summary>
        private void btnSelectConnection_Click(object sender, EventArgs e)
        {
            try
            {
                if (_currentlyConnectedBike == null)
                {
                    Pedelec bikeConnectingTo = null;
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Selecting new connection");

                    // In simulated mode the exception goes straight to the outer catch, so nothing
                    // is created and no connection is attempted.
                    if (_simulatedBikeEnabled)
                    {
                        throw new Exception("Simulated mode not supported in release build!");
                    }
                    else
                    {
                        // The data interface settings come from the connection type the user
                        // picked, and they supply both the device dialog and the data interface
                        // factories used below.
                        DataInterfaceConfig = Connection.BikeConnection.GetConnectionDataInterfaceSettings(GetUserSelectedConnectionType());


                        try
                        {
                            IDataInterfaceDeviceSelectDialog selectDialog = DataInterfaceConfig.DeviceSelectionDialogFactory();
                            // The dialog is shown only when the factory returns one of the
                            // universal select dialog type; a null or other dialog lets the
                            // connect go ahead without asking.
                            if (selectDialog != null && typeof(GUI.Abstract.UniversalDataInterfaceDeviceSelectDialog).IsAssignableFrom(selectDialog.GetType()))
                            {
                                // Cancelling or closing the dialog without OK aborts the connect
                                // before any data interface or bike is created.
                                if (((GUI.Abstract.UniversalDataInterfaceDeviceSelectDialog)selectDialog).ShowDialog() != DialogResult.OK)
                                {
                                    throw new Exception("No device selected, aborting connect");
                                }
                            }

                        }
                        catch (Exception e2)
                        {
                            // Any failure while building or showing the dialog is shown to the
                            // user and then rethrown, so the outer catch ends the connect attempt.
                            MessageBox.Show(e2.Message, "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw e2;
                        }



                        DataInterface = DataInterfaceConfig.DataInterfaceFactory();
                        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Creating bike with Datainterface Type:" + DataInterface.GetType().Name);
                        // PedelecInitateCompleteHandler is handed to the bike here, which is how
                        // the GUI bindings get set up once that bike calls it.
                        bikeConnectingTo = new Pedelec(DataInterface, PedelecInitateCompleteHandler);
                        // The bike is made current before connecting, so a second click goes down
                        // the disconnect path even if the connect thread later fails.
                        SetCurrentlyConnectedBike(bikeConnectingTo);

                        try
                        {
                            // Connect runs on its own thread to keep the UI responsive;
                            // IsBackground lets the process exit without waiting for it.
                            new Thread(delegate ()
                            {
                                try
                                {

                                    bikeConnectingTo.Connect();
                                    
                                }
                                catch (Exception exc)
                                {
                                    // A failure inside the thread is only logged; the bike stays
                                    // set as current.
                                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " ConnectThread: Failed to start connect: " + exc.Message);
                                }

                            })
                            {
                                Name = "DeviceConnectThread",
                                IsBackground = true
                            }.Start();
                        }
                        catch (Exception exc)
                        {
                            Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Failed to start connect: " + exc.Message);
                            // Only reached if the thread cannot be started; it reports an ERROR
                            // status with a DISCONNECTED previous status through the normal status
                            // handler.
                            NewBikeConnectionStatus(null, new DataInterfaceStatusEventArgs(new DataInterfaceStatus("", DataInterfaceState.ERROR, "Kan niet verbinden: " + exc.Message), new DataInterfaceStatus("", DataInterfaceState.DISCONNECTED, null)));
                        }

                    }
                }
                else
                {
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Disconnecting from bike");
                    // The form switches to its disconnected state and child forms close before the
                    // disconnect starts, so the UI no longer depends on the bike while it shuts
                    // down.
                    SetFormInConnectedToBikeState(false);
                    _childFormManager.CloseAllChildForms();
                    try
                    {
                        new Thread(delegate ()
                        {

                            try
                            {

                                // The lambda reads _currentlyConnectedBike when the thread runs,
                                // not at click time, so it disconnects whatever bike is current at
                                // that moment.
                                _currentlyConnectedBike.Disconnect();
                            }
                            catch (Exception exc)
                            {
                                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " DisconnectThread: Failed to start disconnect: " + exc.Message);
                            }

                        })
                        {
                            Name = "DeviceDisconnectThread",
                            IsBackground = true
                        }.Start();
                    }
                    catch (Exception exc)
                    {
                        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name  + "  " + exc.Message);
                        // Reported as an ERROR with CONNECTED as the previous status, since the
                        // bike was never told to disconnect.
                        NewBikeConnectionStatus(null, new DataInterfaceStatusEventArgs(new DataInterfaceStatus("", DataInterfaceState.ERROR, "Kan verbinding niet verbreken: " + exc.Message), new DataInterfaceStatus("", DataInterfaceState.CONNECTED, null)));
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name+ " Exception: " + exc.Message);
            }
        }
    }
}
