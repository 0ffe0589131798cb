/*
 * Drives the dealer tool's frmMain through Windows Forms. Each public fact passes a static body to
 * ProgramDomain.Run. A body opens the window with WithMainWindow, reaches private fields, handlers
 * and properties through reflection (Field, Call, GetProperty), and waits with Pump, which runs
 * the message loop until a condition holds or time runs out. Log-on and the connection questions
 * are answered by Windows Forms timers that find the open dialogs and click them. The connect
 * tests point environment variables at reply files and click btnSelectConnection twice, once to
 * connect and once to disconnect.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RalvoLix.UserManagement;
using Selravo.Datainterfaces.BLEInterface.GUI;
using Selravo.Datainterfaces.BluetoothLowEnergy.Tunnel;
using Selravo.ParameterInterface.GUI.Controls;
using Selravo.Programs.Brabemex.Connection;
using Selravo.Programs.Brabemex.DealerTool;
using Selravo.Programs.Brabemex.DealerTool.Forms;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using Xunit;

namespace Tests.Part010
{
    /// <summary>
    /// The dealer tool's main window as Program starts it: start state, log-on, connect and
    /// disconnect through the PEAK stand-in, and the rules they rest on.
    /// </summary>
    public class DealerToolTests
    {
        // ---- helpers -------------------------------------------------------------------------

        /// <summary>
        /// Opens the main window as Program does (its own user system, no parameter analyzer, no
        /// simulated bike), runs the test on it and closes it.
        /// </summary>
        internal static void WithMainWindow(Action<frmMain, UserAuthentication> test)
        {
            // Each test gets a fresh user system, which starts with the DEALER user, as the start
            // and log-on tests assert.
            UserAuthentication users = new UserAuthentication();
            frmMain form = new frmMain(false, users, null);
            try
            {
                form.Show();
                // Waits up to 5 s for the window handle, so controls and message handling exist
                // before the test touches them.
                Pump(() => form.IsHandleCreated, 5000);
                test(form, users);
            }
            finally
            {
                // Close and Dispose run in finally, so a failed assertion still takes the window
                // down before the next test.
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// Pump does not report whether the condition was met, so callers assert the condition
        /// themselves afterwards. DoEvents lets timers and queued UI updates run on this thread
        /// between checks.
        /// </summary>
        internal static void Pump(Func<bool> condition, int timeoutMilliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMilliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        internal static T Field<T>(frmMain form, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field name ends in a
            // NullReferenceException here.
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        internal static object Call(frmMain form, string method, params object[] args)
        {
            // Exceptions thrown by the invoked handler reach the caller wrapped in a
            // TargetInvocationException.
            return typeof(frmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        private static string Sha256Hex(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // Uppercase hex of the SHA-256 of the UTF-8 bytes with the dashes removed; a user
                // stored with this form of "geheim" is accepted at log-on in the acceptance test.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }

        /// <summary>
        /// Double-clicks the log-on label and fills the log-on dialog: each password in turn, then
        /// Cancel when the last one was refused. Returns the dialog's messages.
        /// </summary>
        private static string LogOn(frmMain form, string userName, params string[] passwords)
        {
            // Each tick that finds the dialog adds its current message text, so the refusal text
            // of the previous attempt is caught before the next password or Cancel.
            string messages = "";
            int attempt = 0;
            // A Windows Forms timer ticks through the thread's message loop, so it keeps firing
            // while the double-click handler is still running the dialog and can fill it from the
            // same thread.
            System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer { Interval = 100 };
            driver.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "frmLogOn" && f.Visible);
                if (dialog == null)
                {
                    // No visible log-on dialog yet, or it has already closed; the timer just waits
                    // for its next tick.
                    return;
                }
                messages += dialog.Controls["lblMessage"].Text;
                // One password per tick. When all have been tried and the dialog is still open,
                // the last one was refused and Cancel is pressed.
                if (attempt < passwords.Length)
                {
                    ((ComboBox)dialog.Controls["cmbUser"]).SelectedItem = userName;
                    // The attempt counter advances here, so each password is sent exactly once.
                    dialog.Controls["txtPassword"].Text = passwords[attempt++];
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                }
                else
                {
                    ((Button)dialog.Controls["btnCancel"]).PerformClick();
                }
            };
            // The timer starts before the handler is called and stops after it returns, so it
            // covers the dialog's whole lifetime.
            driver.Start();
            Call(form, "toolStripLogonButton_DoubleClick", form, EventArgs.Empty);
            driver.Stop();
            return messages;
        }

        // ---- job 1: start ------------------------------------------------------------------

        [Fact]
        public void StartsNotConnectedWithUserVersionAndLegend()
        {
            ProgramDomain.Run(StartsNotConnectedWithUserVersionAndLegendBody);
        }

        private static void StartsNotConnectedWithUserVersionAndLegendBody()
        {
            WithMainWindow((form, users) =>
            {
                // "Geen verbinding" is the text the disconnect tests expect again after a
                // disconnect.
                Assert.Equal("Geen verbinding", Field<Control>(form, "lblConnectionStatus").Text);
                Assert.True(Field<Button>(form, "btnSelectConnection").Enabled);
                Assert.False(Field<GroupBox>(form, "grpOverviewButtons").Enabled);
                Assert.Null(Field<Pedelec>(form, "_currentlyConnectedBike"));

                // The start user is DEALER, and the label shows the role name.
                Assert.Equal("DEALER", Field<ToolStripStatusLabel>(form, "toolStripAuthenticationLevelLabel").Text);
                Assert.Equal("Version " + typeof(frmMain).Assembly.GetName().Version, Field<ToolStripStatusLabel>(form, "toolStripLabelDealerToolVersion").Text);

                InteractivePicturebox picture = Field<InteractivePicturebox>(form, "_interactiveOverviewPicture");
                // Only the legend zones carry label text; they are checked in this order.
                string[] legend = picture.clickableZones.Where(z => z.labelText != null).Select(z => z.labelText).ToArray();
                Assert.Equal(new[] { "Ok", "Fout", "Geen comm.", "Testen" }, legend);
                // Every bike part zone starts Purple, which is the colour for UNKNOWN.
                Assert.All(picture.clickableZones.Where(z => z.labelText == null), zone => Assert.Equal(Color.Purple, zone.color));
                Assert.Equal("Doe test de fiets", Field<InteractivePicturebox.ClickableZone>(form, "motorClickZone").toolTipText);
            });
        }

        [Fact]
        public void DebugLogOptionWritesTheLogFile()
        {
            ProgramDomain.Run(DebugLogOptionWritesTheLogFileBody);
        }

        private static void DebugLogOptionWritesTheLogFileBody()
        {
            // The console writer is saved and put back as both Out and Error, so later tests write
            // to the writer they had before.
            TextWriter console = Console.Out;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DebugLogs");
            try
            {
                // The constructor alone is enough; the object is not kept.
                new ApplicationDebugLog();
                Console.WriteLine("debug log line");
            }
            finally
            {
                Console.SetOut(console);
                Console.SetError(console);
            }
            // The newest file in DebugLogs by last write time is the one this test wrote; Last
            // throws if the folder is empty.
            string newest = Directory.GetFiles(folder).OrderBy(File.GetLastWriteTimeUtc).Last();
            Assert.Contains("debug log line", File.ReadAllText(newest));
        }

        // ---- job 2: log-on -----------------------------------------------------------------

        [Fact]
        public void LogOnRefusesAWrongPasswordAndKeepsTheUser()
        {
            ProgramDomain.Run(LogOnRefusesAWrongPasswordAndKeepsTheUserBody);
        }

        private static void LogOnRefusesAWrongPasswordAndKeepsTheUserBody()
        {
            WithMainWindow((form, users) =>
            {
                // One wrong password for DISTRIBUTOR; after its refusal the driver presses Cancel.
                string messages = LogOn(form, "DISTRIBUTOR", "geen wachtwoord");

                Assert.Contains("Onjuist wachtwoord", messages);
                // After the refusal the DEALER user stays logged on, and the XML button stays
                // hidden.
                Assert.Equal(UserManager.UserRoles.DEALER, users.CurrentAuthenticatedUser.UserRole);
                Assert.Equal("DEALER", Field<ToolStripStatusLabel>(form, "toolStripAuthenticationLevelLabel").Text);
                Assert.False(Field<Button>(form, "btnGenerateXML").Visible);
            });
        }

        [Fact]
        public void LogOnAcceptsTheStoredPasswordAndAppliesTheRole()
        {
            ProgramDomain.Run(LogOnAcceptsTheStoredPasswordAndAppliesTheRoleBody);
        }

        private static void LogOnAcceptsTheStoredPasswordAndAppliesTheRoleBody()
        {
            WithMainWindow((form, users) =>
            {
                // The ADMIN user is added with the same hash form the dialog checks, so "geheim"
                // is accepted at the first try.
                users.AddUser(new User("TESTADMIN", UserManager.UserRoles.ADMIN, Sha256Hex("geheim")));

                LogOn(form, "TESTADMIN", "geheim");

                Assert.Equal("TESTADMIN", users.CurrentAuthenticatedUser.UserName);
                Assert.Equal("TESTADMIN", Field<ToolStripStatusLabel>(form, "toolStripAuthenticationLevelLabel").Text);
                // These three buttons are shown for the ADMIN role.
                Assert.True(Field<Button>(form, "btnGenerateXML").Visible);
                Assert.True(Field<Button>(form, "btnMotorSupportAdjustment").Visible);
                Assert.True(Field<Button>(form, "buttonLiveLogging").Visible);
            });
        }

        // ---- job 3: connect and disconnect -------------------------------------------------

        [Fact]
        public void ConnectsThroughThePeakAdapterAndDisconnects()
        {
            ProgramDomain.Run(ConnectsThroughThePeakAdapterAndDisconnectsBody);
        }

        private static void ConnectsThroughThePeakAdapterAndDisconnectsBody()
        {
            // The motor controller answers a read of its hardware revision (parameter 0001h,
            // request 131h, reply 141h, transfer code 02 = close) with "HW-3A".
            string replies = Path.Combine(Path.GetTempPath(), "part010_replies.txt");
            // Each line is a request id and data, an arrow, then the reply id and data.
            File.WriteAllText(replies, "131 01 00 -> 141 01 00 02 48 57 2D 33 41\n");
            // The variable names the reply file for the CAN connection; it is set before the
            // window opens.
            Environment.SetEnvironmentVariable("PCAN_STANDIN_REPLIES", replies);

            WithMainWindow((form, users) =>
            {
                Button connect = Field<Button>(form, "btnSelectConnection");
                Control status = Field<Control>(form, "lblConnectionStatus");
                // The first click on btnSelectConnection starts the connect, and Pump allows up to
                // 60 s for the status to begin with "Verbonden".
                connect.PerformClick();
                Pump(() => status.Text.StartsWith("Verbonden"), 60000);

                Assert.StartsWith("Verbonden", status.Text);
                Pedelec bike = Field<Pedelec>(form, "_currentlyConnectedBike");
                Assert.NotNull(bike);
                Assert.True(Field<GroupBox>(form, "grpOverviewButtons").Enabled);
                // valODO is bound to the very Parameter object of the connected bike, not to a
                // copy.
                Assert.Same(bike.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ODOMETER_FULL), Field<ParameterEditControl>(form, "valODO").ParameterBinding);
                Assert.True(Field<ParameterEditControl>(form, "valODO").Enabled);
                Assert.Equal(Pedelec.BikeGenerations.GEN_3, bike.BikeGeneration);
                // The hardware revision arrives through a separate read, so the test waits for the
                // reply text before asserting it.
                Pump(() => Field<ParameterEditControl>(form, "valMotorControllerHardwareRevision").ValueText == "HW-3A", 5000);
                Assert.Equal("HW-3A", Field<ParameterEditControl>(form, "valMotorControllerHardwareRevision").ValueText);

                // The same button disconnects when a bike is connected.
                connect.PerformClick();
                Pump(() => Field<Pedelec>(form, "_currentlyConnectedBike") == null, 20000);

                Assert.Null(Field<Pedelec>(form, "_currentlyConnectedBike"));
                Assert.StartsWith("Geen verbinding", status.Text);
                Assert.False(Field<GroupBox>(form, "grpOverviewButtons").Enabled);
                // After the disconnect the button is usable again, ready for a new connect.
                Assert.True(connect.Enabled);
                // Unbound: the control no longer follows the bike's parameter.
                Assert.False(Field<ParameterEditControl>(form, "valODO").Enabled);
            });
        }

        [Fact]
        public void ConnectsOverBluetoothToTheChosenBikeAndDisconnects()
        {
            ProgramDomain.Run(ConnectsOverBluetoothToTheChosenBikeAndDisconnectsBody);
        }

        private static void ConnectsOverBluetoothToTheChosenBikeAndDisconnectsBody()
        {
            // One advertised bike. Its motor controller answers a read of the hardware revision as
            // the tunnel carries it: the CAN id (131h, reply 141h) little-endian, then the CAN data.
            string advertisements = Path.Combine(Path.GetTempPath(), "part010_advertisements.txt");
            string replies = Path.Combine(Path.GetTempPath(), "part010_ble_replies.txt");
            // One advertised device, so the selection dialog has exactly one entry to accept.
            File.WriteAllText(advertisements, "C0:FF:EE:00:00:01, Moku 1, -60\n");
            // Reply format: the CAN id as four little-endian bytes, then the CAN data.
            File.WriteAllText(replies, "31 01 01 00 -> 41 01 01 00 02 48 57 2D 33 41\n");
            Environment.SetEnvironmentVariable("BLE_STANDIN_ADVERTISEMENTS", advertisements);
            Environment.SetEnvironmentVariable("BLE_STANDIN_REPLIES", replies);
            // Answers the connection question with Bluetooth (No) and selects the bike in the device selection dialog.
            System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer { Interval = 100 };
            // Each tick answers any visible "Verbinding" question with No; setting DialogResult on
            // a modal form closes it. It also accepts any visible device selection dialog.
            driver.Tick += (sender, e) =>
            {
                Form question = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Verbinding" && f.Visible);
                if (question != null)
                {
                    question.DialogResult = DialogResult.No;
                }
                frmBLEDeviceSelectionDialog dialog = Application.OpenForms.OfType<frmBLEDeviceSelectionDialog>().FirstOrDefault(f => f.Visible);
                dialog?.AcceptButton.PerformClick();
            };
            // The finally block stops the timer and clears both variables even when the test
            // fails.
            try
            {
                driver.Start();
                WithMainWindow((form, users) =>
                {
                    // The plug-in step that LoadAvailableBikeConnections takes on Windows 10 and later.
                    typeof(BikeConnection).GetMethod("LoadBikeConnectionPlugin", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "BluetoothBike.dll" });
                    Button connect = Field<Button>(form, "btnSelectConnection");
                    Control status = Field<Control>(form, "lblConnectionStatus");
                    connect.PerformClick();
                    Pump(() => status.Text.StartsWith("Verbonden"), 60000);

                    Assert.StartsWith("Verbonden", status.Text);
                    // The private DataInterface property shows the connection runs over the BLE
                    // tunnel.
                    Assert.IsType<BLETunnelInterface>(typeof(frmMain).GetProperty("DataInterface", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    Pump(() => Field<ParameterEditControl>(form, "valMotorControllerHardwareRevision").ValueText == "HW-3A", 5000);
                    Assert.Equal("HW-3A", Field<ParameterEditControl>(form, "valMotorControllerHardwareRevision").ValueText);

                    connect.PerformClick();
                    Pump(() => Field<Pedelec>(form, "_currentlyConnectedBike") == null, 20000);
                    Assert.StartsWith("Geen verbinding", status.Text);
                });
            }
            finally
            {
                driver.Stop();
                Environment.SetEnvironmentVariable("BLE_STANDIN_ADVERTISEMENTS", null);
                Environment.SetEnvironmentVariable("BLE_STANDIN_REPLIES", null);
            }
        }

        // ---- rules -------------------------------------------------------------------------

        [Fact]
        public void UserChangeShowsAndHidesTheToolsByRole()
        {
            ProgramDomain.Run(UserChangeShowsAndHidesTheToolsByRoleBody);
        }

        private static void UserChangeShowsAndHidesTheToolsByRoleBody()
        {
            WithMainWindow((form, users) =>
            {
                Button liveLogging = Field<Button>(form, "buttonLiveLogging");
                Button generateXML = Field<Button>(form, "btnGenerateXML");

                // Visibility changes as soon as the user changes; a FACTORY user gets live logging
                // but not XML generation.
                users.ForceAuthenticatedUser(new User("F", UserManager.UserRoles.FACTORY, ""));
                Assert.True(liveLogging.Visible);
                Assert.False(generateXML.Visible);

                // A role without a rule of its own keeps the live logging of the previous user.
                users.ForceAuthenticatedUser(new User("S", UserManager.UserRoles.SUPERVISOR, ""));
                Assert.True(liveLogging.Visible);

                // Going back to the built-in DEALER user hides live logging and the device info
                // group.
                users.ForceAuthenticatedUser(users.GetUserByRole(UserManager.UserRoles.DEALER));
                Assert.False(liveLogging.Visible);
                Assert.False(Field<GroupBox>(form, "grpUserInterfaceDeviceInfo").Visible);
            });
        }

        [Fact]
        public void PartStatusColoursMatchTheLegend()
        {
            ProgramDomain.Run(PartStatusColoursMatchTheLegendBody);
        }

        private static void PartStatusColoursMatchTheLegendBody()
        {
            WithMainWindow((form, users) =>
            {
                // The private colour mapping is called through reflection and returns a Color for
                // each part status.
                Func<Pedelec.PedelecPartStatus, Color> colour = status => (Color)Call(form, "setColorAccordingToDeviceState", status);

                Assert.Equal(Color.Green, colour(Pedelec.PedelecPartStatus.OK));
                Assert.Equal(Color.Red, colour(Pedelec.PedelecPartStatus.ERRORS));
                Assert.Equal(Color.Orange, colour(Pedelec.PedelecPartStatus.NO_COMMUNICATION));
                // UNKNOWN maps to Purple, the colour every part zone has when the window opens.
                Assert.Equal(Color.Purple, colour(Pedelec.PedelecPartStatus.UNKNOWN));
                // The legend's error zone uses the same colour as a part with ERRORS.
                Assert.Equal(colour(Pedelec.PedelecPartStatus.ERRORS), Field<InteractivePicturebox.ClickableZone>(form, "legendaBikeOverviewErrors").color);
            });
        }
    }
}
