using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RalvoLix.Helper
{
    /// <summary>
    /// On-screen keyboard for Windows tablets that have no keyboard attached. On any other
    /// machine the device never counts as a keyboardless tablet.
    /// </summary>
    public static class WindowsTablet
    {
        private const int SM_TABLETPC = 86;
        private const int SM_CONVERTIBLESLATEMODE = 0x2003;
        private const uint WM_SYSCOMMAND = 0x0112;
        private const int SC_CLOSE = 0xF060;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr window, uint message, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// True on a tablet PC in slate mode (keyboard detached).
        /// </summary>
        public static bool isKeyboardlessTabletDevice()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;
            return GetSystemMetrics(SM_TABLETPC) != 0 && GetSystemMetrics(SM_CONVERTIBLESLATEMODE) == 0;
        }

        public static void showOnScreenKeyboard()
        {
            string tabTip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"microsoft shared\ink\TabTip.exe");
            Process.Start(File.Exists(tabTip) ? tabTip : "osk.exe");
        }

        public static void closeOnScreenKeyboard()
        {
            IntPtr keyboardWindow = FindWindow("IPTip_Main_Window", null);
            if (keyboardWindow != IntPtr.Zero)
                PostMessage(keyboardWindow, WM_SYSCOMMAND, (IntPtr)SC_CLOSE, IntPtr.Zero);
        }
    }
}
