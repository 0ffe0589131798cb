using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using MelroVel.Interface;
using RalvoLix.ControlsReflection;
using RalvoLix.UserManagement;
using Selravo.ParameterInterface.GUI.Forms;
using Selravo.Programs.Brabemex.DealerTool;
using Selravo.Programs.Brabemex.DealerTool.Bike;
using Selravo.Programs.Brabemex.DealerTool.Forms;
using Selravo.Programs.Brabemex.DealerTool.Forms.SupportAdjustment;
using Selravo.Programs.Brabemex.Pedelec2_5G.Controller;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using Xunit;
using ZedGraph;
using static Tests.Part010.DealerToolTests;
using frmFirmwareUpdate = Selravo.Programs.Brabemex.DealerTool.Forms.frmFirmwareUpdate;

namespace Tests.Part010
{
    /// <summary>
    /// The main window's tools on a bike reached through the PEAK stand-in, logged on as an
    /// administrator (who sees every tool).
    /// </summary>
    public class ToolTests
    {
        /// <summary>
        /// Reply frames of the motor controller (request 131h, reply 141h: parameter id, transfer
        /// code 02, value): hardware revision (0001h) "HW-3A", hardware version flag (0006h) 0,
        /// ODO (0010h) 1 200 000 m, maximum speed (0101h) 25.0 km/h, maximum power (0107h) 500 W,
        /// the write of 24 sensor pulses (0013h) acknowledged with that value, software version
        /// (0002h) 1.45.6.
        /// </summary>
        private const string BIKE_REPLIES =
            "131 01 00 -> 141 01 00 02 48 57 2D 33 41\n" +
            "131 06 00 -> 141 06 00 02 00 00\n" +
            "131 10 00 -> 141 10 00 02 80 4F 12 00\n" +
            "131 01 01 -> 141 01 01 02 FA 00\n" +
            "131 07 01 -> 141 07 01 02 F4 01\n" +
            "131 13 00 02 18 -> 141 13 00 02 18 00 00 00\n" +
            "131 02 00 -> 141 02 00 02 01 2D 06 00\n";

        /// <summary>
        /// moreReplies is appended to BIKE_REPLIES, so a test's own rules come after the shared
        /// motor controller rules.
        /// </summary>
        private static void WithConnectedBike(Action<frmMain, UserAuthentication, Pedelec> test, string moreReplies = "")
        {
            // One fixed file name in the temp folder, overwritten by every call.
            string replies = Path.Combine(Path.GetTempPath(), "part010_tool_replies.txt");
            File.WriteAllText(replies, BIKE_REPLIES + moreReplies);
            // Must be set before the connect click, which creates the CAN interface that reads the
            // file.
            Environment.SetEnvironmentVariable("PCAN_STANDIN_REPLIES", replies);

            WithMainWindow((form, users) =>
            {
                // The user is forced without a logon dialog, before connecting.
                users.ForceAuthenticatedUser(new User("ADMIN", UserManager.UserRoles.ADMIN, ""));
                Field<Button>(form, "btnSelectConnection").PerformClick();
                // Waits up to 60 s for the connection label to start with "Verbonden", the
                // connected text.
                Pump(() => Field<Control>(form, "lblConnectionStatus").Text.StartsWith("Verbonden"), 60000);
                // The connected bike is read from the window's private field, so the body works on
                // the same object as the window.
                Pedelec bike = Field<Pedelec>(form, "_currentlyConnectedBike");
                Assert.NotNull(bike);
                test(form, users, bike);
            });
        }

        /// <summary>
        /// Calls the window's private static ToTestResult, so the expected rating uses the same
        /// mapping as frmCheckTheBike.
        /// </summary>
        private static CheckTheBikeResults.TestResult Rate(Pedelec.PedelecPartStatus status)
        {
            return (CheckTheBikeResults.TestResult)typeof(frmCheckTheBike).GetMethod("ToTestResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { status });
        }

        /// <summary>
        /// The most recently opened form of type T, or null when none is open.
        /// </summary>
        private static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        // ---- job 4: the service ODO ------------------------------------------------------

        [Fact]
        public void NextServiceOdoIsTheIntervalAddedToTheOdo()
        {
            ProgramDomain.Run(NextServiceOdoIsTheIntervalAddedToTheOdoBody);
        }

        private static void NextServiceOdoIsTheIntervalAddedToTheOdoBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                // Read without blocking: the bound ODO field takes the new value on this thread.
                Selravo.ParameterInterface.Parameter odo = bike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODO);
                odo.Read();
                Pump(() => odo.Get("") != null, 5000);

                // The ODO reply of 1 200 000 m is read as 1200; adding the interval "500" gives
                // 1700.
                Assert.Equal(1700u, Call(form, "WriteNextServiceODO", "500"));
                // Text that is not a number makes the method throw; because Call invokes it
                // through reflection, the exception arrives wrapped in TargetInvocationException.
                Assert.Throws<System.Reflection.TargetInvocationException>(() => Call(form, "WriteNextServiceODO", "vijfhonderd"));
            });
        }

        [Fact]
        public void SensorChoiceWritesThePulsesAndShowsTheChosenSensor()
        {
            ProgramDomain.Run(SensorChoiceWritesThePulsesAndShowsTheChosenSensorBody);
        }

        private static void SensorChoiceWritesThePulsesAndShowsTheChosenSensorBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                // SelectSensor2 is the left sensor button; its click writes 24 pulses, which the
                // 0013h rule in BIKE_REPLIES acknowledges.
                Button left = Field<Button>(form, "SelectSensor2");
                left.PerformClick();
                // The button turns light green only once the write has been handled.
                Pump(() => left.BackColor == System.Drawing.Color.LightGreen, 5000);

                // The acknowledged value 24 is now the parameter's value.
                Assert.Equal(24u, Convert.ToUInt32(bike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.PULSES_SINCE_LAST_SERVICE_ODO_RESET_RAW).Get("")));
                Assert.Equal(System.Drawing.Color.LightGreen, left.BackColor);
                // Only the chosen sensor is marked: the other button must not be green.
                Assert.NotEqual(System.Drawing.Color.LightGreen, Field<Button>(form, "SelectSensor1").BackColor);
            });
        }

        // ---- job 5: check the bike -------------------------------------------------------

        [Fact]
        public void CheckTheBikeRecordsTheResultsAndMarksTheCheckDone()
        {
            ProgramDomain.Run(CheckTheBikeRecordsTheResultsAndMarksTheCheckDoneBody);
        }

        private static void CheckTheBikeRecordsTheResultsAndMarksTheCheckDoneBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                Field<Button>(form, "btnCheckBike").PerformClick();
                // The check window opened by the button is found among the open forms.
                frmCheckTheBike check = OpenForm<frmCheckTheBike>();
                Assert.NotNull(check);
                // Waits up to 20 s for the check to publish its results.
                Pump(() => check.Results != null, 20000);

                Assert.NotNull(check.Results);
                Assert.True(bike.checkTheBikeHasRunAndCompleted);
                // The battery rating must equal the mapping of the battery's own status.
                Assert.Equal(Rate(bike.battery.DeviceStatus), check.Results.TestResultBattery);
            });
        }

        // ---- job 6: print the report -----------------------------------------------------

        [Fact]
        public void ReportPrintsTheOverviewAndTheErrorLogPage()
        {
            ProgramDomain.Run(ReportPrintsTheOverviewAndTheErrorLogPageBody);
        }

        private static void ReportPrintsTheOverviewAndTheErrorLogPageBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                // The button asks for a printer in a dialog, then prints the report generated
                // here; without a printer the document's pages are drawn on a bitmap.
                Type printerType = typeof(frmMain).Assembly.GetType("Selravo.Programs.Brabemex.DealerTool.Bike.BikeReportPrinter");
                // The printer object is built with the same four arguments the window uses: bike,
                // current user, overview picture and user authentication.
                object printer = Activator.CreateInstance(printerType, bike, users.CurrentAuthenticatedUser, Field<InteractivePicturebox>(form, "_interactiveOverviewPicture"), users);
                PrintDocument document = new PrintDocument();
                // frmMain loads the branding from the program's folder, which under the test host
                // is not the start folder: the shipped file is loaded here as the program does.
                using (StreamReader branding = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Branding", "Branding.xml")))
                {
                    // Sets the static branding configuration that the report uses from the
                    // Branding.xml beside the program.
                    GraphicUserInterfaceControl.BrandingConfig = (InterfaceConfiguration)new System.Xml.Serialization.XmlSerializer(typeof(InterfaceConfiguration)).Deserialize(branding);
                }
                // The second argument is passed as true to GenerateReport.
                printerType.GetMethod("GenerateReport").Invoke(printer, new object[] { document, true });

                // OnPrintPage is protected on PrintDocument, so reflection lets the test draw the
                // pages without a print dialog or printer.
                MethodInfo printPage = typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance);
                int pages = 0;
                // A letter-sized sheet of 850 x 1100 with 100-unit margins gives 650 x 900 margin
                // bounds.
                using (System.Drawing.Bitmap sheet = new System.Drawing.Bitmap(850, 1100))
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(sheet))
                {
                    PrintPageEventArgs page;
                    // pages counts the pages drawn. After page 1 it is 1 and HasMorePages is true;
                    // after page 2 it is 2 and HasMorePages is false, so the loop ends with 2. The
                    // limit of 5 ends the loop even if HasMorePages never turns false.
                    do
                    {
                        page = new PrintPageEventArgs(graphics, new System.Drawing.Rectangle(100, 100, 650, 900), new System.Drawing.Rectangle(0, 0, 850, 1100), null);
                        printPage.Invoke(document, new object[] { page });
                    }
                    while (++pages < 5 && page.HasMorePages);
                }

                // The overview page and the manufacturer's error log page.
                Assert.Equal(2, pages);
            });
        }

        // ---- job 7: motor support adjustment ---------------------------------------------

        [Fact]
        public void SupportAdjustmentShowsTheCurvesReadFromTheBike()
        {
            ProgramDomain.Run(SupportAdjustmentShowsTheCurvesReadFromTheBikeBody);
        }

        private static void SupportAdjustmentShowsTheCurvesReadFromTheBikeBody()
        {
            // One support mode (count 0110h); each of the 15 x 10 curve points (0111h, mode and
            // point index) comes in two frames: point p at 2p km/h (20p tenths) and 100 + 10p W.
            StringBuilder replies = new StringBuilder("131 10 01 -> 141 10 01 02 01 00\n");
            // Each of the 15 x 10 point slots gets its two reply rules, whether or not it belongs
            // to the single mode.
            for (int m = 0; m < 15; m++)
            {
                for (int p = 0; p < 10; p++)
                {
                    // The first frame carries mode, point, speed 20p in tenths and power 100 +
                    // 10p; the second frame carries a single 00. Both values fit in one byte for p
                    // up to 9 (180 and 190), so their high bytes are 00. For p = 9 this gives 18.0
                    // km/h and 190 W.
                    replies.AppendFormat("131 11 01 02 {0:X2} {1:X2} -> 141 11 01 01 {0:X2} {1:X2} {2:X2} 00 {3:X2}\n131 11 01 02 {0:X2} {1:X2} -> 141 11 01 02 00\n", m, p, 20 * p, 100 + 10 * p);
                }
            }
            // A failed read leaves the wait dialog open on its OK button, which returns its result.
            System.Windows.Forms.Timer failedRead = new System.Windows.Forms.Timer { Interval = 500 };
            // Fires every 500 ms on the UI thread while Pump processes messages. It clicks a
            // visible OK button in any wait dialog and does nothing when there is none.
            failedRead.Tick += (sender, e) => Application.OpenForms.OfType<RalvoLix.Forms.frmWaitProgressDialog>().SelectMany(d => d.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == "OK" && b.Visible)?.PerformClick();
            failedRead.Start();
            WithConnectedBike((form, users, bike) =>
            {
                Field<Button>(form, "btnMotorSupportAdjustment").PerformClick();
                frmSupportAdjustment adjustment = OpenForm<frmSupportAdjustment>();
                Assert.NotNull(adjustment);
                // Controls.Find with true searches nested controls, so the chart is found inside
                // any panel.
                GraphPane chart = ((ZedGraphControl)adjustment.Controls.Find("zedGraphControl", true)[0]).GraphPane;
                // Waits up to 30 s for the curves read from the bike to be drawn.
                Pump(() => chart.CurveList.Count > 0, 30000);

                // The reply count of 1 gives exactly one curve with ten points.
                CurveItem curve = Assert.Single(chart.CurveList);
                Assert.Equal(10, curve.Points.Count);
                Assert.Equal(18.0, curve.Points[9].X);
                Assert.Equal(190.0, curve.Points[9].Y);
                // The support mode panel holds one control, matching the single mode.
                Assert.Single(adjustment.Controls.Find("pnlSupportModes", true)[0].Controls.Cast<Control>());
            }, replies.ToString());
            // Stops the timer so it does not act in later tests.
            failedRead.Stop();
        }

        [Fact]
        public void SupportCurvePointsStayWithinTheControllerLimits()
        {
            ProgramDomain.Run(SupportCurvePointsStayWithinTheControllerLimitsBody);
        }

        private static void SupportCurvePointsStayWithinTheControllerLimitsBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                // Three ascending points stand in for a curve read from the bike; they are set
                // directly without device traffic.
                SupportModesManager.SupportMode mode = new SupportModesManager.SupportMode(new List<SupportModesManager.SupportModePoint>
                {
                    new SupportModesManager.SupportModePoint(5, 100), new SupportModesManager.SupportModePoint(10, 200), new SupportModesManager.SupportModePoint(15, 300)
                });
                bike.motorController.SupportModes.Modes = new List<SupportModesManager.SupportMode> { mode };

                using (frmSupportAdjustment adjustment = new frmSupportAdjustment(bike.motorController))
                {
                    // setNewPointLocation is private; it is passed the curve, the point index and
                    // the new speed and power.
                    MethodInfo setPoint = typeof(frmSupportAdjustment).GetMethod("setNewPointLocation", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The chart is drawn first so that CurveList[0] exists and is tied to the
                    // mode's points.
                    typeof(frmSupportAdjustment).GetMethod("DrawSupportModesChart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(adjustment, null);
                    CurveItem curve = ((ZedGraphControl)adjustment.Controls.Find("zedGraphControl", true)[0]).GraphPane.CurveList[0];

                    // Beyond the maximum speed (25 km/h) and power (500 W).
                    setPoint.Invoke(adjustment, new object[] { curve, 2, 40.0, 900.0 });
                    // 40 km/h and 900 W are clamped to the bike's maximum speed of 25.0 km/h and
                    // maximum power of 500 W from BIKE_REPLIES.
                    Assert.Equal(25.0, mode.DataPoints[2].SpeedKmH);
                    Assert.Equal(500, mode.DataPoints[2].Power);

                    // Before the previous point and below zero.
                    setPoint.Invoke(adjustment, new object[] { curve, 1, 2.0, -50.0 });
                    // 2 km/h lies before point 0 at 5 km/h, so the speed is raised to 5. -50 W is
                    // raised to 0.
                    Assert.Equal(5.0, mode.DataPoints[1].SpeedKmH);
                    Assert.Equal(0, mode.DataPoints[1].Power);
                    // The chart point moves with the data point, so the curve shows the clamped
                    // value.
                    Assert.Equal(5.0, curve.Points[1].X);
                }
            });
        }

        // ---- job 12: firmware update ------------------------------------------------------

        /// <summary>
        /// The motor controller's bootloader (request 171h, reply 181h: command, result 0): boot
        /// start (B0), the end frame (B1 FF) of each block answered with the block's address 0,
        /// image check (B2) and upgrade (B3).
        /// </summary>
        private const string BOOTLOADER_REPLIES =
            "171 B0 -> 181 B0 00 00\n" +
            "171 B1 FF -> 181 B1 00 00 00 00 00 00\n" +
            "171 B2 -> 181 B2 00 00\n" +
            "171 B3 -> 181 B3 00 00\n";

        /// <summary>
        /// The firmware file offered in the update question must be the file whose bytes the
        /// bootloader sends to the bike.
        /// </summary>
        [Fact]
        public void OfferedFirmwareFileIsTheOneTheUpdateWritesToTheUpgrade()
        {
            ProgramDomain.Run(OfferedFirmwareFileIsTheOneTheUpdateWritesToTheUpgradeBody);
        }

        private static void OfferedFirmwareFileIsTheOneTheUpdateWritesToTheUpgradeBody()
        {
            // The update window's file; a file in FW/ is only what its browse button shows.
            string firmwareFile = frmFirmwareUpdate.DEFAULT_FIRMWARE_FILE;
            // Sixteen known bytes, 0x30 to 0x3F, are compared against the bytes collected from the
            // data segments.
            byte[] firmware = Enumerable.Range(0x30, 16).Select(i => (byte)i).ToArray();
            // Creates the firmware folder, since it may not exist in the test output.
            Directory.CreateDirectory(Path.GetDirectoryName(firmwareFile));
            File.WriteAllBytes(firmwareFile, firmware);
            string offered = null;
            // Stays null until the first 665 frame, then holds whether the browse button was
            // enabled at that moment.
            bool? browseEnabledAtFirstReport = null;
            // The bootloader's data segments (171h: B1, sequence 1 to 253, then the bytes).
            List<byte> written = new List<byte>();
            // Sniffer hook for transmitted frames. It records the browse state once and collects
            // the payload of each data segment without its command and sequence bytes.
            InterfaceSnifferHook segments = (sender, data) =>
            {
                CANMessage frame = (CANMessage)data;
                // Each progress report of the update sends 665h first (on the window's thread).
                if (frame.Identifier == 665 && browseEnabledAtFirstReport == null)
                    browseEnabledAtFirstReport = OpenForm<frmFirmwareUpdate>()?.Controls.Find("btnBrowseFile", true)[0].Enabled;
                if (frame.Identifier == 0x171 && frame.Data.Length > 2 && frame.Data[0] == 0xB1 && frame.Data[1] >= 1 && frame.Data[1] <= 253)
                    lock (written) written.AddRange(frame.Data.Skip(2));
            };
            // Answers the update question with Yes, watching what the bike's interface sends from then on.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            // Polls every 100 ms for the visible "Firmware" question. It records the question's
            // text, attaches the sniffer to the main window's data interface, and then answers
            // Yes. Because the sniffer is attached just before the answer, it sees only what is
            // sent after the question.
            answer.Tick += (sender, e) =>
            {
                Form question = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Firmware" && f.Visible);
                if (question != null)
                {
                    // Mono's message box keeps its text in this field.
                    offered = (string)question.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(question);
                    // DataInterface is a private property of frmMain, read through reflection.
                    frmMain main = Application.OpenForms.OfType<frmMain>().First();
                    ((IDataInterface)typeof(frmMain).GetProperty("DataInterface", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).SnifferTransmitHook += segments;
                    question.DialogResult = DialogResult.Yes;
                }
            };
            try
            {
                answer.Start();
                WithConnectedBike((form, users, bike) =>
                {
                    // The test reads the software version, then waits for the update window to
                    // appear.
                    bike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SOFTWARE_VERSION_RAW).Read();
                    Pump(() => OpenForm<frmFirmwareUpdate>() != null, 10000);
                    frmFirmwareUpdate update = OpenForm<frmFirmwareUpdate>();
                    Assert.NotNull(update);
                    // The bike must report an available update, as a Trilean TRUE.
                    Assert.Equal(Selravo.DataTypes.DotNet.Trilean.TRUE, bike.FirmwareUpdateAvailable);

                    // The window closes itself ten seconds after the upgrade's last step.
                    Control status = update.Controls.Find("lblStatusText", true)[0];
                    // Either final text ends the wait, so an error is reported by the next
                    // assertion instead of by a timeout.
                    Pump(() => status.Text.StartsWith("Upgrade complete") || status.Text.StartsWith("Error"), 20000);
                    Assert.Equal("Upgrade complete, wait for reboot....", status.Text);
                    // The concatenated segment payloads must equal the file's bytes in order.
                    lock (written) Assert.Equal(firmware, written.ToArray());
                    // Waits up to 15 s for the window to close itself after the upgrade.
                    Pump(() => update.IsDisposed, 15000);
                    Assert.True(update.IsDisposed);
                    // No second file could be chosen while the update ran, from its very start.
                    Assert.False(browseEnabledAtFirstReport);
                    // The offered text must name the firmware file and the current version 1.45.6
                    // from the software version reply.
                    Assert.StartsWith("Firmware update beschikbaar: Telrovan_v3_4_1_Application.bin" + Environment.NewLine + "Huidige versie: 1.45.6" + Environment.NewLine, offered);
                }, BOOTLOADER_REPLIES);
            }
            finally
            {
                answer.Stop();
                // The firmware file is removed even when the test fails.
                File.Delete(firmwareFile);
            }
        }

        // ---- job 8: generate XML ---------------------------------------------------------

        [Fact]
        public void GenerateXmlSavesTheBikesParametersInTheXmlFolder()
        {
            ProgramDomain.Run(GenerateXmlSavesTheBikesParametersInTheXmlFolderBody);
        }

        private static void GenerateXmlSavesTheBikesParametersInTheXmlFolderBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                // The folder the window uses for its XML output.
                string folder = form.XML_STORAGE_DIRECTORY;
                // One second earlier than now, so a file written within the same second still
                // passes the timestamp filter.
                DateTime before = DateTime.Now.AddSeconds(-1);

                Field<Button>(form, "btnGenerateXML").PerformClick();

                // Single fails unless exactly one XML file in the folder was written since then.
                string file = Directory.GetFiles(folder, "*.xml").Single(f => File.GetLastWriteTime(f) >= before);
                // The hardware revision "HW-3A" read from the bike must appear in the saved XML.
                Assert.Contains("HW-3A", File.ReadAllText(file));
            });
        }

        // ---- jobs 9, 10, 11: the tool windows --------------------------------------------

        [Fact]
        public void ToolButtonsOpenTheirWindowsOnTheBike()
        {
            ProgramDomain.Run(ToolButtonsOpenTheirWindowsOnTheBikeBody);
        }

        /// <summary>
        /// The controller's error log: size (0030h) 2, entries (0031h, read with their index) of
        /// index, status 0, Unix time, error flag and sub type, each in three frames (01: more follows).
        /// </summary>
        private const string ERROR_LOG_REPLIES =
            "131 30 00 -> 141 30 00 02 02 00\n" +
            "131 31 00 02 00 00 -> 141 31 00 01 00 00 00 00 00\n" +
            "131 31 00 02 00 00 -> 141 31 00 01 10 5E 5F 10 00\n" +
            "131 31 00 02 00 00 -> 141 31 00 02 01 00\n" +
            "131 31 00 02 01 00 -> 141 31 00 01 01 00 00 00 00\n" +
            "131 31 00 02 01 00 -> 141 31 00 01 20 5E 5F 04 00\n" +
            "131 31 00 02 01 00 -> 141 31 00 02 00 00\n";

        private static void ToolButtonsOpenTheirWindowsOnTheBikeBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                Field<Button>(form, "buttonLiveLogging").PerformClick();
                // The live logging button opens a window titled "Live Logging".
                Assert.Equal("Live Logging", OpenForm<frmChartAndLog>()?.Text);

                Field<Button>(form, "btnMotorControllerErrorLog").PerformClick();
                frmListViewer errorLog = OpenForm<frmListViewer>();
                // listViewDataGrid is a private field of the list viewer, read through reflection.
                DataGridView entries = (DataGridView)typeof(frmListViewer).GetField("listViewDataGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(errorLog);
                // Waits up to 20 s for the two entries that the size reply announces.
                Pump(() => entries.Rows.Count == 2, 20000);
                // The expected values follow the two entries of ERROR_LOG_REPLIES in order and are
                // compared with the grid's Error cells.
                Assert.Equal(new object[] { new MotorController.ErrorValue(MotorController.ErrorValue.Error.Speed_Sensor_Error, 1), new MotorController.ErrorValue(MotorController.ErrorValue.Error.Motor_Error, 0) },
                    entries.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["Error"].Value));

                Field<Button>(form, "btnDirectMotorControl").PerformClick();
                frmMotorConfiguration motor = OpenForm<frmMotorConfiguration>();
                Assert.NotNull(motor);
                // The motor learning's LQ shows its own parameter, not LD's.
                Func<string, Selravo.ParameterInterface.Parameter> binding = name => ((Selravo.ParameterInterface.GUI.Controls.ParameterEditControl)motor.Controls.Find(name, true)[0]).ParameterBinding;
                // LD and LQ must be bound to different Parameter objects.
                Assert.NotSame(binding("valMotorMonitoringLD"), binding("valMotorMonitoringLQ"));
            }, ERROR_LOG_REPLIES);
        }

        // ---- job 13: full-screen mode and closing ----------------------------------------

        [Fact]
        public void FullScreenModeTogglesAndClosingDisconnectsAndClosesTheToolWindows()
        {
            ProgramDomain.Run(FullScreenModeTogglesAndClosingDisconnectsAndClosesTheToolWindowsBody);
        }

        private static void FullScreenModeTogglesAndClosingDisconnectsAndClosesTheToolWindowsBody()
        {
            WithConnectedBike((form, users, bike) =>
            {
                ToolStripMenuItem fullScreen = Field<ToolStripMenuItem>(form, "fullscreenModeToolStripMenuItem");
                // A first click switches to full-screen (no border) and a second click restores
                // the sizable border.
                fullScreen.PerformClick();
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                fullScreen.PerformClick();
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);

                Field<Button>(form, "buttonLiveLogging").PerformClick();
                frmChartAndLog chart = OpenForm<frmChartAndLog>();
                // Closing the main window must also close the open tool window and disconnect the
                // bike.
                form.Close();
                Pump(() => chart.IsDisposed, 5000);

                Assert.True(chart.IsDisposed);
                // The connected-bike field is cleared on close.
                Assert.Null(Field<Pedelec>(form, "_currentlyConnectedBike"));
            });
        }
    }
}
