using System;
using System.Reflection;
using System.Reflection.Emit;

namespace FileTransfer.Tests
{
    /// <summary>
    /// Under Mono there is no WPF: CommonData.Utility, whose MD5 helper the uploader calls, cannot
    /// be initialised because of its static List&lt;FontFamily&gt; fields (fonts for the screens,
    /// never used on the upload path). When PresentationCore cannot be found, this hands the
    /// runtime an in-memory assembly of that name holding only an empty FontFamily class, so those
    /// two lists can be created. Where WPF is installed the handler is never asked.
    /// </summary>
    internal static class MonoFontFamily
    {
        private static Assembly presentationCore;

        public static void Register()
        {
            AppDomain.CurrentDomain.AssemblyResolve += Resolve;
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            if (!args.Name.StartsWith("PresentationCore,", StringComparison.Ordinal))
                return null;
            lock (typeof(MonoFontFamily))
            {
                if (presentationCore == null)
                {
                    AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(args.Name), AssemblyBuilderAccess.Run);
                    ModuleBuilder module = assembly.DefineDynamicModule("PresentationCore");
                    module.DefineType("System.Windows.Media.FontFamily", TypeAttributes.Public | TypeAttributes.Class).CreateType();
                    presentationCore = assembly;
                }
                return presentationCore;
            }
        }
    }
}
