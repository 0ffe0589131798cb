using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MelroVel.Interface;
using Selravo.Datainterfaces.PEAKCANInterface;
using Selravo.Programs.Brabemex.Connection;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using Selravo.Programs.Brabemex.Pedelec2_5G.Controller;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol;
using Xunit;

namespace Tests.Part007
{
    // A bike on the PCAN stand-in: the adapter answers the frames that the rules of its replies
    // file name (see stubs/PCANBasic). Frame data: parameter ID (2 bytes), transfer code (01 more
    // frames follow, 02 last frame), value.
    public class PedelecTests : IDisposable
    {
        /// <summary>
        /// A fresh temporary file for each test instance, so tests do not share reply rules.
        /// </summary>
        private readonly string _repliesFile = Path.GetTempFileName();
        /// <summary>
        /// Set by the initialisation callback; ConnectBike blocks on it.
        /// </summary>
        private readonly ManualResetEvent _initComplete = new ManualResetEvent(false);
        /// <summary>
        /// Kept in a field because the initialisation lambda, the tests and Dispose all reach the
        /// bike through it.
        /// </summary>
        private Pedelec _bike;

        public void Dispose()
        {
            // Null when ConnectBike was never called or failed before creating the bike.
            _bike?.Disconnect();
            // Clearing the variable stops a later interface from reading a file that is about to
            // be deleted.
            Environment.SetEnvironmentVariable("PCAN_STANDIN_REPLIES", null);
            File.Delete(_repliesFile);
        }

        // Creates and connects the bike as frmMain does; onInitComplete runs where frmMain binds its handlers.
        private Pedelec ConnectBike(Action<Pedelec> onInitComplete, IEnumerable<string> replies)
        {
            // Base rules that every connection gets: each test starts with a v2 battery and the
            // hardware revision "BMC1551".
            List<string> lines = new List<string>
            {
                "152 00 00 02 -> 162 00 00 02 E8 03",           // a v2 battery answers its voltage
                "131 01 00 02 -> 141 01 00 01 42 4D 43 31 35",  // hardware revision "BMC1551", two frames
                "131 01 00 02 -> 141 01 00 02 35 31 00",
            };
            // Test rules come after the base rules in the file.
            lines.AddRange(replies);
            File.WriteAllLines(_repliesFile, lines);
            // Must be set before the data interface is created below.
            Environment.SetEnvironmentVariable("PCAN_STANDIN_REPLIES", _repliesFile);

            BikeConnection.LoadAvailableBikeConnections();
            IDataInterfaceConfig config = BikeConnection.GetConnectionDataInterfaceSettings(BikeConnection.ConnectionType.CONNECTION_CAN_BUS);
            // The CAN bus settings' factory creates the interface. The cast fails if these
            // settings produce another interface type.
            PEAKCANInterface dataInterface = (PEAKCANInterface)config.DataInterfaceFactory();
            // _bike is assigned before Connect, so the callback can already pass it on.
            // onInitComplete runs before the event is set, so handlers are bound before the test
            // continues.
            _bike = new Pedelec(dataInterface, () => { onInitComplete?.Invoke(_bike); _initComplete.Set(); });
            _bike.Connect();
            // Fails the test when initialisation takes longer than 20 s.
            Assert.True(_initComplete.WaitOne(20000), "bike not initialised");
            return _bike;
        }

        /// <summary>
        /// Polls every 20 ms without pumping messages; these tests do not run on a UI thread. The
        /// condition is checked once more after the deadline.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end) Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void Connect_ReadsMotorControllerHardwareRevisionAndSetsGeneration()
        {
            // Only the base rules are used, so the results come from the revision and battery
            // replies alone.
            Pedelec bike = ConnectBike(null, new string[0]);

            object revision = bike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_GENERIC_HARDWARE_REVISION).Get("");
            Assert.Equal("BMC1551", revision);
            // With just these replies, the bike reports GEN_4 and a BatteryPhylionV2 battery.
            Assert.Equal(Pedelec.BikeGenerations.GEN_4, bike.BikeGeneration);
            Assert.Equal("BatteryPhylionV2", bike.battery.GetType().Name);
        }

        [Fact]
        public void ErrorStatus_SpeedSensorErrorRaisesPartStatusAndErrorEvents()
        {
            // Each entry holds the new status and the previous one, as passed to the event.
            List<Tuple<Pedelec.PedelecPartStatus, Pedelec.PedelecPartStatus>> speedChanges = new List<Tuple<Pedelec.PedelecPartStatus, Pedelec.PedelecPartStatus>>();
            int errorEvents = 0;
            // statuserrors (20 00): flags Speed_Sensor_Error, detail Speed_Sensor_Error / LostOfSignal.
            ConnectBike(bike =>
            {
                // The handlers may run on the interface's receive thread, so the list is locked
                // and the counter is incremented with Interlocked.
                bike.motorController.SpeedSensorStatusChanged += (status, previous) => { lock (speedChanges) speedChanges.Add(Tuple.Create(status, previous)); };
                bike.motorController.ActualErrorStateChangeEvent += () => Interlocked.Increment(ref errorEvents);
            }, new[] { "131 20 00 02 -> 141 20 00 01 10 00 10 00 02", "131 20 00 02 -> 141 20 00 02 00" });

            // The error state event comes last, after the part statuses and their events.
            Assert.True(WaitFor(() => Volatile.Read(ref errorEvents) > 0));
            Assert.Equal(Pedelec.PedelecPartStatus.ERRORS, _bike.motorController.SpeedSensorStatus);
            // Exactly one change, from UNKNOWN to ERRORS: the flag raised the speed sensor status
            // once and did not repeat it.
            Assert.Equal(Tuple.Create(Pedelec.PedelecPartStatus.ERRORS, Pedelec.PedelecPartStatus.UNKNOWN), speedChanges.Single());
            Assert.Equal(1, errorEvents);
            MotorController.ErrorValue error = _bike.motorController.ActiveErrorStatus.Single();
            Assert.Equal(MotorController.ErrorValue.Error.Speed_Sensor_Error, error.ErrorType);
            Assert.Equal((int)MotorController.MotorSpeedSensorErrorSubTypes.LostOfSignal, error.ErrorSubType);
            // The motor status stays UNKNOWN because only the speed sensor is flagged.
            Assert.Equal(Pedelec.PedelecPartStatus.UNKNOWN, _bike.motorController.MotorStatus);
        }

        [Fact]
        public void Diagnostics_RunToActiveAdvice_WhereverTheErrorIsListed_AndKeepTheirTextsWhereAnImportHasNone()
        {
            int runs = 0;
            // Flags Speed_Sensor_Error and Hmi_Error, detail Speed_Sensor_Error / Disturbance; the
            // display reports errors.
            ConnectBike(bike =>
            {
                // The display's error status is set in the callback, so the diagnostic runs see it
                // from the start.
                bike.userInterface.DeviceStatus = Pedelec.PedelecPartStatus.ERRORS;
                bike.DiagnosticsTests.DiagnosticRunComplete += sender => Interlocked.Increment(ref runs);
            }, new[] { "131 20 00 02 -> 141 20 00 01 50 00 10 00 01", "131 20 00 02 -> 141 20 00 02 00" });

            // Runs every 2 s; the speed sensor's disturbance gives advice 601, not 602 (lost signal),
            // and the HMI error listed after it (sub type Unknown) gives 301, not 302 (no display).
            Assert.True(WaitFor(() => _bike.motorController.ActiveErrorStatus.Count == 2));
            // The run count is taken once both errors are listed. Waiting for a later run, up to 6
            // s against the 2 s cycle, ensures the advice was computed with both errors.
            int runsWithError = runs;
            Assert.True(WaitFor(() => runs > runsWithError, 6000));
            Assert.True(_bike.DiagnosticsTests.IsDiagnosticActive(601));
            Assert.False(_bike.DiagnosticsTests.IsDiagnosticActive(602));
            Assert.True(_bike.DiagnosticsTests.IsDiagnosticActive(301));
            Assert.False(_bike.DiagnosticsTests.IsDiagnosticActive(302));
            Assert.False(_bike.DiagnosticsTests.IsDiagnosticActive(3));

            // The imported description for 601 has no text, so the built-in text of 601 must still
            // be returned afterwards.
            string advices = Path.GetTempFileName();
            File.WriteAllText(advices, "<ArrayOfConfigurableUserDescription><ConfigurableUserDescription><DiagnosticID>601</DiagnosticID></ConfigurableUserDescription></ArrayOfConfigurableUserDescription>");
            _bike.DiagnosticsTests.ImportDiagnosticDescriptionsXML(advices);
            // Deleted right after import; the test then checks that the texts still come back.
            File.Delete(advices);
            Assert.Contains("[601] Controleer snelheids sensor. Zorg ervoor dat de magneet en sensor goed uitgelijnd zijn. Anders: vervang snelheids sensor.", _bike.DiagnosticsTests.GetActiveDiagnosticsTexts(true));
        }

        [Fact]
        public void SupportModes_ReadAndWriteCurve()
        {
            // Curve count (10 01) is 2; point m/p (11 01) has speed m*10+p km/h and power 100*p W. A point
            // is 6 bytes, so it takes two frames. Writes are echoed as confirmation; the slots past the
            // two modes are written with the last mode's points.
            List<string> replies = new List<string> { "131 10 01 02 -> 141 10 01 02 02 00" };
            // A read rule and a write rule are added for every mode and point slot. For example, m
            // = 1 and p = 3 read back 13 km/h and 300 W.
            for (int m = 0; m < SupportModesManager.MAXIMUM_SUPPORT_MODES; m++)
                for (int p = 0; p < SupportModesManager.MAXIMUM_POINTS_PER_MODE; p++)
                {
                    // Read requests (code 02) are answered with speed m*10+p and power 100*p.
                    replies.AddRange(PointReplies(string.Format("131 11 01 02 {0:X2} {1:X2}", m, p), m, p, m * 10 + p));
                    // Write requests (code 01) are echoed with the value expected there:
                    // Math.Min(m, 1) gives every slot past the second mode the points of mode 1,
                    // e.g. m = 4, p = 3 expects 13 km/h.
                    replies.AddRange(PointReplies(string.Format("131 11 01 01 {0:X2} {1:X2}", m, p), m, p, Math.Min(m, 1) * 10 + p));
                }
            Pedelec bike = ConnectBike(null, replies);
            SupportModesManager supportModes = bike.motorController.SupportModes;
            bike.RefreshPause();

            supportModes.ReadSupportModesFromMotorController();

            // Comes from the curve count reply, 02 00.
            Assert.Equal(2, supportModes.Modes.Count);
            Assert.Equal(10, supportModes.Modes[1].DataPoints.Count);
            Assert.Equal(13.0, supportModes.Modes[1].DataPoints[3].SpeedKmH);
            Assert.Equal(300, supportModes.Modes[1].DataPoints[3].Power);

            // Writing sends the count and all 150 points; each write needs its echo as confirmation.
            supportModes.WriteSupportCurvesToMotorController();
            // Reading the curve number parameter after the write checks that the count of 2 was
            // stored.
            Assert.Equal(2, Convert.ToInt32(bike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MOTORCONTROLLER_PARAMETER_SUPPORT_CURVE_NUMBER).Get("")));
        }

        /// <summary>
        /// Builds the two reply rules for one point from the same SupportModePoint serialisation
        /// the code under test uses. Substring(0, 14) takes the first five bytes ("XX" plus
        /// separator, without the last space) for the frame marked 01. Substring(15) skips that
        /// separator and takes the rest for the frame marked 02.
        /// </summary>
        private static string[] PointReplies(string sent, int mode, int point, double speedKmH)
        {
            // The power 100*point is cast to ushort, as the constructor takes it.
            byte[] data = new SupportModesManager.SupportModePoint(speedKmH, (ushort)(100 * point)) { SupportModeIndex = (byte)mode, PointIndex = (byte)point }.ToByteArray();
            string hex = BitConverter.ToString(data).Replace("-", " ");
            return new[] { sent + " -> 141 11 01 01 " + hex.Substring(0, 14), sent + " -> 141 11 01 02 " + hex.Substring(15) };
        }

        [Fact]
        public void MCBootloader_RefusesAMissingFileAndAnErrorResultOfBootStart()
        {
            // GetTempFileName creates the file, so this path exists, while the path with
            // ".missing" appended does not.
            string firmware = Path.GetTempFileName();
            try
            {
                // The controller answers the boot start command (B0) with result -2.
                Pedelec bike = ConnectBike(null, new[] { "171 B0 -> 181 B0 FE FF" });
                // A missing file is refused before any bootloader traffic.
                Assert.Equal("File does not exists", Assert.ThrowsAny<Exception>(() => new MCBootloader(bike).DoBootload(firmware + ".missing")).Message);
                // The existing file reaches the boot start, whose -2 result (FE FF) becomes the
                // error message.
                Exception e = Assert.ThrowsAny<Exception>(() => new MCBootloader(bike).DoBootload(firmware));
                Assert.Equal("Boot start error (-2)", e.Message);
            }
            finally
            {
                // The temporary file is deleted even when an assertion fails.
                File.Delete(firmware);
            }
        }
    }
}
