using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace Tests.Part010
{
    /// <summary>
    /// Runs test bodies in an application domain that has an entry assembly in the test output
    /// folder, which holds the dealer tool with its Resources and Branding folders: frmMain, the
    /// interface configuration and the bike read their files beside the entry assembly, as in the
    /// program's own folder. The entry assembly is an empty program made here.
    /// </summary>
    internal static class ProgramDomain
    {
        private static AppDomain _domain;
        private static Runner _runner;

        /// <summary>
        /// Runs a static test body there, on the tests' Windows Forms thread; a failure comes back
        /// with its message and stack trace.
        /// </summary>
        public static void Run(Action body)
        {
            UiThread.Run(() => RunInDomain(body));
        }

        private static void RunInDomain(Action body)
        {
            if (_domain == null)
            {
                string folder = Path.GetDirectoryName(new Uri(typeof(ProgramDomain).Assembly.CodeBase).LocalPath);
                string host = Path.Combine(folder, "Part010Host.exe");
                if (!File.Exists(host))
                {
                    AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Part010Host"), AssemblyBuilderAccess.Save, folder);
                    TypeBuilder type = assembly.DefineDynamicModule("Part010Host", "Part010Host.exe").DefineType("Host", TypeAttributes.Public);
                    MethodBuilder main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
                    main.GetILGenerator().Emit(OpCodes.Ret);
                    type.CreateType();
                    assembly.SetEntryPoint(main, PEFileKinds.WindowApplication);
                    assembly.Save("Part010Host.exe");
                }
                _domain = AppDomain.CreateDomain("DealerToolProgram", null, new AppDomainSetup { ApplicationBase = folder });
                _domain.ExecuteAssembly(host);
                _runner = (Runner)_domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
            }
            string failure = _runner.Run(body.Method.DeclaringType.AssemblyQualifiedName, body.Method.Name);
            if (failure != null)
            {
                throw new Xunit.Sdk.XunitException(failure);
            }
        }

        private class Runner : MarshalByRefObject
        {
            public string Run(string typeName, string methodName)
            {
                try
                {
                    Type.GetType(typeName).GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
                    return null;
                }
                catch (TargetInvocationException exception)
                {
                    return exception.InnerException.ToString();
                }
            }
        }
    }
}
