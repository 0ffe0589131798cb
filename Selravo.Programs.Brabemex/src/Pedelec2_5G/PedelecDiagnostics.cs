/*
 * Builds the diagnostic rule set for one pedelec on top of the DiagnosticsManager base. The
 * constructor hands the Pedelec to the base, then adds one DiagnosticTestItem per rule. Each item
 * carries a numeric ID, a Dutch message for the user and a predicate delegate. Each predicate
 * receives the manager, its own item and a context object, casts the context to Pedelec and
 * returns true when its message applies. The predicates read part statuses, Trilean flags, the
 * battery's SAFETY_STATUS parameter and the motor controller's ActiveErrorStatus collection. IDs
 * are grouped by hundreds: battery 1xx, motor controller 2xx, display 3xx, motor 4xx, rotation
 * sensor 5xx, speed sensor 6xx and light 7xx, with general state and connectivity below 100.
 */
namespace Selravo.Programs.Brabemex.Pedelec2_5G
{
    using System;
    using Selravo.DataTypes;
    using Selravo.DataTypes.DotNet;
    using MelroVel;
    using MelroVel.Diagnostic.Test;
    using MelroVel.XMLUpdater;
    using Selravo.ParameterInterface;

    /// <summary>
    /// Rule set for the Pedelec2_5G program; the constructor below is its only member and fills the
    /// base manager's informative diagnostic list.
    /// </summary>
    public class PedelecDiagnostics : DiagnosticsManager
    {
        /// <summary>
        /// The pedelec goes to the base constructor before any item is added, so the base is set up
        /// by the time AddInformativeDiagnostic runs. Every predicate casts its context argument to
        /// Pedelec. A context of another type throws InvalidCastException, and a null context casts
        /// to null and then throws NullReferenceException on the first member access.
        /// </summary>
        public PedelecDiagnostics(Pedelec pedelec): base(pedelec)
        {
            //informative items
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 1,
                new DiagnosticUserDescription("Geen communicatie met motor controller, zet alstublieft de fiets aan."),
                delegate(DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Only NO_COMMUNICATION fires this item. A motor controller in ERRORS leaves
                    // it false and is picked up only by items that test for ERRORS, such as 4, 6
                    // and 8.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.motorController.DeviceStatus == Pedelec.PedelecPartStatus.NO_COMMUNICATION)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 2,
                new DiagnosticUserDescription("Doe 'Test de fiets' om de fiets te verifiëren."),
                delegate(DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Asks for the bike test only once the motor controller reports OK. With the
                    // controller in any other status, or with checkTheBikeHasRunAndCompleted
                    // already set, it stays false.
                    Pedelec powerSource = (Pedelec)context;
                    if ((powerSource.motorController.DeviceStatus == Pedelec.PedelecPartStatus.OK))
                        if (!powerSource.checkTheBikeHasRunAndCompleted)
                            return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 3,
                new DiagnosticUserDescription("Fiets goed."),
                delegate(DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // The success message needs every gate to pass, in this order. First
                    // parent.GetActiveDiagnosticInfoCount(self) must return zero. Then motor
                    // controller, user interface, battery, speed sensor, FAG sensor, motor and
                    // torque sensor must all be OK, and the battery load test must not have
                    // failed. The first failing gate returns false without reading the rest. For
                    // one state, this item therefore excludes items 108 and 401. LightStatus is
                    // not among the statuses read here.
                    Pedelec powerSource = (Pedelec)context;
                    //condition for succes
                    if (parent.GetActiveDiagnosticInfoCount(self) == 0)
                        if (powerSource.motorController.DeviceStatus == Pedelec.PedelecPartStatus.OK)
                            if (powerSource.userInterface.DeviceStatus == Pedelec.PedelecPartStatus.OK)
                                if (powerSource.battery.DeviceStatus == Pedelec.PedelecPartStatus.OK)
                                    if (powerSource.motorController.SpeedSensorStatus == Pedelec.PedelecPartStatus.OK)
                                        if (powerSource.motorController.FagSensorStatus == Pedelec.PedelecPartStatus.OK)
                                            if (powerSource.motorController.MotorStatus == Pedelec.PedelecPartStatus.OK)
                                                if (powerSource.motorController.TorqueSensorStatus == Pedelec.PedelecPartStatus.OK)
                                                    if (!powerSource.battery.loadTestFailed)
                                                        return true;
                    return false;
                }));

            //errors

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 4,
                new DiagnosticUserDescription("Als de fiets aan is: controleer de CAN-connectie tussen motor controller en batterij" + Environment.NewLine + "Als de fiets uit is: verwijder de batterij voor 5 seconden. Herplaats de batterij en zet de fiets aan. Is de fiets nog steeds uit dan is er mogelijk een probleem met de motor controller."),
                delegate(DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Fires only when the battery reports OK while the motor controller reports
                    // ERRORS. With the battery also in ERRORS this item stays false, and that
                    // combination reaches item 6 only if the user interface is in ERRORS too.
                    Pedelec powerSource = (Pedelec)context;
                    //if motorcontroller has a communication error (not possible it the bike was on before the test program started)
                    if (powerSource.battery.DeviceStatus == Pedelec.PedelecPartStatus.OK)
                        if (powerSource.motorController.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                            return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 5,
                new DiagnosticUserDescription("Communicatie tussen batterij en motor controller werkt niet. Vervang batterij."),
                delegate(DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // The second test uses != rather than ==, so any motor controller status
                    // except ERRORS qualifies, NO_COMMUNICATION and OK included. Item 6 needs the
                    // motor controller in ERRORS, so items 5 and 6 are never true for the same
                    // state.
                    Pedelec powerSource = (Pedelec)context;
                    //if battery has a communication error
                    if (powerSource.battery.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                        if (powerSource.motorController.DeviceStatus != Pedelec.PedelecPartStatus.ERRORS)
                            return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 6,
                new DiagnosticUserDescription("Als u zeker weet dat de fiets aan is en goed verbonden is met de PC dan is er een probleem met de batterij."),
                delegate(DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // All three parts must be in ERRORS. A single part outside ERRORS returns
                    // false, for example the user interface in OK while battery and motor
                    // controller are in ERRORS.
                    Pedelec powerSource = (Pedelec)context;
                    //if battery, motor controller and user interface all have a communication error
                    if (powerSource.battery.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                        if (powerSource.motorController.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                            if (powerSource.userInterface.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                                return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 8,
                new DiagnosticUserDescription("Verbinding met fiets verloren. Start de fiets opnieuw op door de stekker van batterij ten minste 5 seconden los te halen en weer opnieuw te verbinden."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // The first condition accepts any one of the three parts in ERRORS. The speed
                    // sensor may then be OK or ERRORS. The FAG sensor, torque sensor and motor
                    // each compare against OK on both sides of their ||, so each of those must be
                    // OK. Example: battery ERRORS, speed sensor ERRORS, FAG, torque and motor OK
                    // gives true. The same state with the motor in ERRORS gives false, and so does
                    // a speed sensor in NO_COMMUNICATION.
                    Pedelec powerSource = (Pedelec)context;
                    //if one of all has a communication error
                    if (powerSource.motorController.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS || powerSource.userInterface.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS || powerSource.battery.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                            if (powerSource.motorController.SpeedSensorStatus == Pedelec.PedelecPartStatus.OK || powerSource.motorController.SpeedSensorStatus == Pedelec.PedelecPartStatus.ERRORS)
                                if (powerSource.motorController.FagSensorStatus == Pedelec.PedelecPartStatus.OK || powerSource.motorController.FagSensorStatus == Pedelec.PedelecPartStatus.OK)
                                    if (powerSource.motorController.TorqueSensorStatus == Pedelec.PedelecPartStatus.OK || powerSource.motorController.TorqueSensorStatus == Pedelec.PedelecPartStatus.OK)
                                        if (powerSource.motorController.MotorStatus == Pedelec.PedelecPartStatus.OK || powerSource.motorController.MotorStatus == Pedelec.PedelecPartStatus.OK)
                                            return true;
                    return false;
                }));


            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 9,
                new DiagnosticUserDescription("Dealertool offline. Verbind met het internet."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Only an explicit Trilean.FALSE raises the offline message; any other value
                    // of OnlineModeEnabled leaves it false. The same flag decides whether items
                    // 204, 205 and 207 or item 208 can fire.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.OnlineModeEnabled == Trilean.FALSE)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 10,
                new DiagnosticUserDescription("Verkeerde frame nummer."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // As with item 9, only an explicit Trilean.TRUE counts; any other value of
                    // IncorrectFrameNumberDetected gives false.
                    Pedelec powerSource = (Pedelec)context;
                    if(powerSource.IncorrectFrameNumberDetected == Trilean.TRUE)
                        return true;
                    return false;
                }));

            //Battery controller errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 102,
                new DiagnosticUserDescription("Batterij cellen hebben een te grote inbalans om goed te kunnen functioneren. Vervang de batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // ImbalanceAlarm is read straight from the battery object as the condition,
                    // unlike items 103 to 106, which test flags in the SAFETY_STATUS parameter.
                    Pedelec powerSource = (Pedelec)context;
                    //if an imbalance error in the battery is present
                    if(powerSource.battery.ImbalanceAlarm)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 103,
                new DiagnosticUserDescription("Laad Batterij op. Als dit niet werkt. Vervang batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Only the UNDER_VOLTAGE flag of SAFETY_STATUS matters here. This message asks
                    // the user to charge first and to replace the battery only if charging does
                    // not help. Items 104 to 106 ask for replacement straight away.
                    Pedelec powerSource = (Pedelec)context;
                        //if an battery error under voltage is present
                    if (powerSource.battery.GetParameterByID(Battery.BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(Battery.BATTERY_STATUS_FLAGS.UNDER_VOLTAGE))
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 104,
                new DiagnosticUserDescription("Vervang batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Same shape as item 103 but keyed on UNDER_TEMPERATURE. Items 104, 105 and
                    // 106 share one replace-battery message, so only the ID tells them apart.
                    Pedelec powerSource = (Pedelec)context;
                        //if an battery error under temperature is present
                    if (powerSource.battery.GetParameterByID(Battery.BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(Battery.BATTERY_STATUS_FLAGS.UNDER_TEMPERATURE))
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 105,
                new DiagnosticUserDescription("Vervang batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Keyed on DISCHARGE_OVER_CURRENT; item 106 below tests CHARGE_OVER_CURRENT in
                    // the same parameter.
                    Pedelec powerSource = (Pedelec)context;
                        //if an battery error discharge over current is present
                    if (powerSource.battery.GetParameterByID(Battery.BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(Battery.BATTERY_STATUS_FLAGS.DISCHARGE_OVER_CURRENT))
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 106,
                new DiagnosticUserDescription("Vervang batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                        //if an battery error charge over current is present
                    if (powerSource.battery.GetParameterByID(Battery.BATTERY_PARAMETERS.SAFETY_STATUS).HasFlag(Battery.BATTERY_STATUS_FLAGS.CHARGE_OVER_CURRENT))
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 108,
                new DiagnosticUserDescription("Vervang batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Reads the same loadTestFailed flag that item 3 requires to be false, so a
                    // failed load test both raises this item and blocks the success message.
                    Pedelec powerSource = (Pedelec)context;
                    //if battery load test failed
                    if (powerSource.battery.loadTestFailed)
                        return true;
                    return false;
                }));

            //Motorcontroller errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 201,
                new DiagnosticUserDescription("Batterij voltage te hoog. Check of de gebruikte batterij het juiste voltage heeft voor de fiets. Zo niet vervang de batterij."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // ActiveErrorStatus is scanned entry by entry, the first match returns true,
                    // and an empty collection falls through to false. HasFlag is true when every
                    // bit of Supply_Error is set in ErrorType, so an entry whose type combines
                    // several error bits still matches. The subtype is compared as an int and only
                    // means something together with the type flag tested first, since each error
                    // type has its own subtype enum.
                    Pedelec powerSource = (Pedelec)context;
                    //if supply voltage too high on motorcontroller
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Supply_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorSupplyErrorSubTypes.VoltageTooHigh)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 202,
                new DiagnosticUserDescription("Batterij voltage is te laag. Laadt de batterij op."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Same scan as item 201, matching the VoltageTooLow subtype of a supply error.
                    // Its message asks to charge the battery rather than replace it.
                    Pedelec powerSource = (Pedelec)context;
                    //if supply voltage too low on motorcontroller
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Supply_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorSupplyErrorSubTypes.VoltageTooLow)
                                return true;
                    }
                    return false;
                }));

            //Motorcontroller errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 203,
                new DiagnosticUserDescription("Motor controller temperatuur is te hoog. Verlaag ondersteuning met de - knop op het knoppen systeem."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // The temperature error type has more than one subtype. MosFetTemperature,
                    // matched here, belongs to the motor controller, while MotorTemperature is
                    // matched by items 407 and 408.
                    Pedelec powerSource = (Pedelec)context;
                    //if mosfet temperature is too high
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Temperature_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorTemperatureErrorSubTypes.MosFetTemperature)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 204,
                new DiagnosticUserDescription("Zet de motorcontroller terug in fabrieks instellingen."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // In online mode this item is suppressed before the error list is read, and
                    // item 208 reports the MemoryCRC settings error instead. For any other
                    // OnlineModeEnabled value, the scan looks for a System_Setting_Error entry
                    // with the MemoryCRC subtype.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.OnlineModeEnabled == Trilean.TRUE)
                        return false;
                    //motor controller has a settings error
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.System_Setting_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorSystemSettingErrorSubTypes.MemoryCRC)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 205,
                new DiagnosticUserDescription("Update naar de nieuwste firmware."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Suppressed in online mode, like items 204 and 207. Otherwise a pending
                    // firmware update returns true before the installed version is read at all.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.OnlineModeEnabled == Trilean.TRUE)
                        return false;
                    if (powerSource.FirmwareUpdateAvailable == Trilean.TRUE)
                        return true;
                    // The minimum expected version is fixed here as 1, 45, 5. A controller
                    // reporting a lower version, judged by VersionData's < operator, raises this
                    // item even when FirmwareUpdateAvailable is not TRUE.
                    VersionData latestVersion = new VersionData(1, 45, 5);
                    VersionData currentVersion = (VersionData)powerSource.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_APP_SOFTWARE_VERSION_NUMBER).Get("");
                    // Casting to object makes the null test a reference comparison that bypasses
                    // any == or != defined on VersionData. A missing version therefore gives false
                    // instead of reaching the < comparison.
                    if ((object)currentVersion != null ? currentVersion < latestVersion : false)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 207,
                new DiagnosticUserDescription("Zet de motorcontroller terug naar fabrieks instellingen."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Fires only on XMLUpdateAvailable being TRUE, and only when online mode is
                    // not TRUE; item 208 takes over this case in online mode.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.OnlineModeEnabled == Trilean.TRUE)
                        return false;
                    if (powerSource.XMLUpdateAvailable == Trilean.TRUE)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 208,
                new DiagnosticUserDescription("Update firmware en zet terug naar fabriek instellingen."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    // Everything sits inside this branch, so any OnlineModeEnabled value other
                    // than TRUE returns false. Online, it combines what items 207, 205 and 204
                    // check separately otherwise. It tests a pending XML update, then a pending
                    // firmware update, then a MemoryCRC settings error, and the first hit returns
                    // true. Unlike item 205, it does not compare against the fixed minimum
                    // version.
                    if (powerSource.OnlineModeEnabled == Trilean.TRUE)
                    {
                        if (powerSource.XMLUpdateAvailable == Trilean.TRUE)
                            return true;
                        if (powerSource.FirmwareUpdateAvailable == Trilean.TRUE)
                            return true;
                        // The foreach has no braces; its body is the two nested ifs. An empty
                        // error list therefore falls through to the final false.
                        foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                            if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.System_Setting_Error))
                                if (error.ErrorSubType == (int)MotorController.MotorSystemSettingErrorSubTypes.MemoryCRC)
                                    return true;
                    }
                    return false;
                }));
            //HMI  errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 301,
                new DiagnosticUserDescription("Communicatie met scherm werkt niet. Controleer de kabels die uit het scherm komen. Als dat niet werkt vervang het scherm."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Besides the error scan, this item needs the user interface part in ERRORS.
                    // The HMI error entries are read from the motor controller's
                    // ActiveErrorStatus, not from the user interface object.
                    Pedelec powerSource = (Pedelec)context;
                    // The rule fires when an active HMI error carries the Unknown subtype. An
                    // empty list gives false.
                    if (powerSource.userInterface.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                        foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                        {
                            if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Hmi_Error))
                                if (error.ErrorSubType == (int)MotorController.HmiErrorSubTypes.Unknown)
                                    return true;
                        }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 302,
                new DiagnosticUserDescription("Geen valide scherm gevonden. Sluit alstublieft het originele scherm aan."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    // As in rule 301, for an active HMI error with the NoHmiAvailable subtype.
                    if (powerSource.userInterface.DeviceStatus == Pedelec.PedelecPartStatus.ERRORS)
                        foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                        {
                            // Items 301 and 302 share the same user interface status gate and
                            // differ only in the HMI subtype they match.
                            if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Hmi_Error))
                                if (error.ErrorSubType == (int)MotorController.HmiErrorSubTypes.NoHmiAvailable)
                                    return true;
                        }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 303,
                new DiagnosticUserDescription("Vervang het scherm."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // buttonErrorsPresent here and lcdErrorsPresent in item 304 are flags on the
                    // user interface object. Neither item checks its DeviceStatus, and both give
                    // the same replace-display message.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.userInterface.buttonErrorsPresent)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 304,
                new DiagnosticUserDescription("Vervang het scherm."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.userInterface.lcdErrorsPresent)
                        return true;
                    return false;
                }));
            // Motor related Errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 401,
                new DiagnosticUserDescription("Controleer de kabels tussen de motor en de motor controller. Start daarna de fiets opnieuw op met de button unit."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Reads the same MotorStatus that items 3 and 8 require to be OK, so for one
                    // state this item excludes both of them.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.motorController.MotorStatus == Pedelec.PedelecPartStatus.ERRORS)
                        return true;
                    return false;
                }));
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 402,
                new DiagnosticUserDescription("Update de firmware van de motor controller."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Items 402 to 405 scan for Motor_Error entries and differ only in the subtype
                    // matched and in the advice. The advice ranges from a firmware update (402) to
                    // cable checks and a factory reset (403, 405) or only a reset (404).
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Motor_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorMotorErrorSubTypes.FirmwarePhaseCurrrentSampling)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 403,
                new DiagnosticUserDescription("Controleer kabels tussen motor en motor controller. Zet terug naar fabrieksinstellingen. Als de motor nog steeds niet werkt, vervang motor controller."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    // FakeUSymmetryDCbusResistance is matched only under the Motor_Error type; the
                    // same subtype value under another error type is ignored.
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Motor_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorMotorErrorSubTypes.FakeUSymmetryDCbusResistance)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 404,
                new DiagnosticUserDescription("Doe terug naar fabrieksinstellingen."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Motor_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorMotorErrorSubTypes.FakeForwardReverseBackwash)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 405,
                new DiagnosticUserDescription("Controleer de kabels tussen motor en motor controller. Zitten de kabels goed vast en zijn er geen optische mankementen. Zo niet, motor controller vervangen."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Motor_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorMotorErrorSubTypes.PhaseMismatch)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 407,
                new DiagnosticUserDescription("Motor temperatuur is te hoog. Verlaag ondersteuning middels de - knop op het knoppen systeem."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // MotorTemperature under Temperature_Error. Item 408 below tests exactly the
                    // same type and subtype, so for any error list the two return the same result
                    // and appear together.
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Temperature_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorTemperatureErrorSubTypes.MotorTemperature)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 408,
                new DiagnosticUserDescription("Motor temperatuur fout. Verlaag ondersteuning middels de - knop op het knoppen systeem."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Same test as item 407, paired with a message that speaks of a temperature
                    // fault rather than a temperature that is too high.
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Temperature_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorTemperatureErrorSubTypes.MotorTemperature)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 410,
                new DiagnosticUserDescription("Motor leren fout. Controleer alstublieft de motor. Zet terug naar fabrieksinstellingen en controleer kabels tussen motor en motor controller."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Does not read ActiveErrorStatus; this item rests entirely on
                    // SelectedMotorIsValid() returning false.
                    Pedelec powerSource = (Pedelec)context;
                    if (!powerSource.motorController.SelectedMotorIsValid())
                        return true;
                    return false;
                }));

            //Fag Speed Sensor errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 501,
                new DiagnosticUserDescription("Rotatie sensor defect, incorrecte sensor of slechte verbinding. Controleer verbinding of installeer nieuwe sensor."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Items 501 and 503 match BB_set_Error entries with the Redundancy and
                    // CentralPositionSpecific subtypes respectively, and both messages concern the
                    // rotation sensor.
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.BB_set_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorBBsetErrorSubTypes.Redundancy)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 502,
                new DiagnosticUserDescription("Zet terug naar fabrieks instellingen. Werkt dit niet: vervang rotatie sensor."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Works from the FAG sensor part status instead of the error list. Item 3
                    // needs the same status to be OK, so the two exclude each other for one state.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.motorController.FagSensorStatus == Pedelec.PedelecPartStatus.ERRORS)
                        return true;
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 503,
                new DiagnosticUserDescription("Zet terug naar fabrieks instellingen. Werkt dit niet: vervang rotatie sensor."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.BB_set_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorBBsetErrorSubTypes.CentralPositionSpecific)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 504,
                new DiagnosticUserDescription("Zet terug naar fabrieks instellingen. Werkt dit niet: vervang rotatie sensor."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Reads TorqueSensorStatus but uses the same
                    // reset-then-replace-rotation-sensor message as items 502 and 503.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.motorController.TorqueSensorStatus == Pedelec.PedelecPartStatus.ERRORS)
                        return true;
                    return false;
                }));

            //Velocity Sensor Errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 601,
                new DiagnosticUserDescription("Controleer snelheids sensor. Zorg ervoor dat de magneet en sensor goed uitgelijnd zijn. Anders: vervang snelheids sensor."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // Items 601 and 602 scan for Speed_Sensor_Error entries: Disturbance here,
                    // LostOfSignal in 602. Neither reads SpeedSensorStatus, which only items 3 and
                    // 8 consult.
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Speed_Sensor_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorSpeedSensorErrorSubTypes.Disturbance)
                                return true;
                    }
                    return false;
                }));

            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 602,
                new DiagnosticUserDescription("Controleer Snelheids sensor. Zorg ervoor dat de magneet en sensor goed uitgelijnd zijn. Anders: vervang snelheids sensor."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    Pedelec powerSource = (Pedelec)context;
                    foreach (MotorController.ErrorValue error in powerSource.motorController.ActiveErrorStatus)
                    {
                        if (error.ErrorType.HasFlag(MotorController.ErrorValue.Error.Speed_Sensor_Error))
                            if (error.ErrorSubType == (int)MotorController.MotorSpeedSensorErrorSubTypes.LostOfSignal)
                                return true;
                    }
                    return false;
                }));

            // Light errors
            base.AddInformativeDiagnostic(new DiagnosticTestItem(this, 701,
                new DiagnosticUserDescription("Controleer connectie met het licht. Deze fout kan alleen gecontroleerd worden door \"test de fiets\" opnieuw te doen."),
                delegate (DiagnosticsManager parent, DiagnosticTestItem self, object context)
                {
                    // LightStatus is a motor controller status that no other item reads, item 3
                    // included. Its message says the fault can only be rechecked by running the
                    // bike test again.
                    Pedelec powerSource = (Pedelec)context;
                    if (powerSource.motorController.LightStatus == Pedelec.PedelecPartStatus.ERRORS)
                        return true;
                    return false;
                }));
        }
    }
}
