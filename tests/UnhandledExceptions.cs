using System;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A thread's unhandled exception ends the program under Mono, but the test host only reports it.
    /// </summary>
    internal static class UnhandledExceptions
    {
        /// <summary>
        /// Runs the body and returns the first exception a thread left unhandled meanwhile or in the
        /// 100 ms after, null if none.
        /// </summary>
        public static Exception During(Action body)
        {
            Exception unhandled = null;
            UnhandledExceptionEventHandler handler = (sender, e) => unhandled = unhandled ?? (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += handler;
            try
            {
                body();
            }
            finally
            {
                Thread.Sleep(100);
                AppDomain.CurrentDomain.UnhandledException -= handler;
            }
            return unhandled;
        }
    }
}
