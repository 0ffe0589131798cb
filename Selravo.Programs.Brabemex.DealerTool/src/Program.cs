using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using Selravo.Programs.Brabemex.DealerTool.Forms;
using RalvoLix.UserManagement;

namespace Selravo.Programs.Brabemex.DealerTool
{
    public static class Program
    {
        // Setup DLL Directory API call
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool SetDllDirectory(string path);



        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            //
            // Detect second running instance
            //
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                // The name match also counts other processes with the same executable name, not
                // only copies of this program.
                System.Windows.Forms.MessageBox.Show("There is already a instance running.", Process.GetCurrentProcess().ProcessName.ToString() + " - Information");
                System.Environment.Exit(0);
            }

            bool autostartPAK = false;
            bool forceManufacturer = false;
            string autostartPAKfilename = null;

            //
            // Setting up the Application Debug Log
            // Debug log is only created when there is a parameter --debuglog
            //
            if (Array.FindIndex(args, x => x.Contains("--debuglog")) > -1)
            {
                // Created before any Console.WriteLine below so the platform lines end up in the
                // log file.
                ApplicationDebugLog DebugLog = new ApplicationDebugLog();
            }

            // Nothing sets forceManufacturer to true, so this switch has no effect on the login.
            if (Array.FindIndex(args, x => x.Contains("--forceManufacturer")) > -1)
            {
                forceManufacturer = false;
            }


            //
            // Authentication System
            // Initialize the User Authentication system
            // Store all the user defined on this system
            UserAuthentication UserSystem;


            //
            // Setting up DLL Directory
            // Point to correct DLL directory
            try
            {
                String directory;
                directory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                if (Environment.Is64BitOperatingSystem == true)
                    Console.WriteLine("Detected 64-bit environment");
                else
                    Console.WriteLine("Detected 32-bit environment");

                // The folder is chosen by process bitness, not OS bitness; a 32-bit process on
                // 64-bit Windows loads from x86.
                if (Environment.Is64BitProcess == true)
                {
                    Console.WriteLine("We run in 64-bit mode");
                    directory = Path.Combine(directory, "x64");
                }
                else
                {
                    Console.WriteLine("We run in 32-bit mode");
                    directory = Path.Combine(directory, "x86");
                }

                Console.WriteLine("Application version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
              
                // Must run before any native library is loaded, since the search path only applies
                // to later loads.
                if (!SetDllDirectory(directory))
                {
                    // Win32Exception without arguments takes its message from the last Win32
                    // error, which SetLastError keeps.
                    throw new Win32Exception();
                }

            }
            catch (Exception ex)
            {
                // Execution stops after this message, so the window does not open without the
                // platform DLL path. Only where the system has no SetDllDirectory at all (Mono
                // outside Windows) does it go on.
                System.Windows.Forms.MessageBox.Show("Het plaform dll pad kon niet niet worden geset, Het programma wordt afgebroken." + Environment.NewLine + Environment.NewLine + ex.Message, " DLL platform pad error",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Hand
                );
                if (!(ex is EntryPointNotFoundException || ex is DllNotFoundException))
                    return;
            }

         
            //
            // User System Configuration
            //
            UserSystem = new UserAuthentication();


            // Runs after the constructor has already logged in the Dealer user, so when true it
            // replaces that login.
            if (forceManufacturer)
            {
                // Automatic login the Manufacturer user
                UserSystem.ForceAuthenticatedUser(UserSystem.GetUserByRole(UserManager.UserRoles.MANUFACTURER));
            }


            // Start the Application
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main window closes; the exit line is logged only after that.
            Application.Run(new frmMain(autostartPAK, UserSystem, autostartPAKfilename));
            Console.WriteLine("Application Exit");
        }

    }
}
