using System;
using System.Reflection;
using System.Reflection.Emit;

/// <summary>
/// Under Mono there is no PresentationCore, and CommonData.Utility has static
/// List&lt;System.Windows.Media.FontFamily&gt; fields (fonts for the screens), so the class could not
/// initialise and nothing that touches it (the MD5 helper, the service factory's WCFVersion ...) could
/// run. This gives Mono an empty FontFamily type for those lists; no WPF code runs. On .NET Framework
/// the real assembly loads and this does nothing. Shared by the test projects (tests/Directory.Build.props).
/// </summary>
public static class MonoPresentationCore
{
    private static Assembly sostituto;

    public static void Ensure()
    {
        if (Type.GetType("Mono.Runtime") == null)
            return;
        lock (typeof(MonoPresentationCore))
        {
            if (sostituto != null)
                return;
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            ab.DefineDynamicModule("PresentationCore").DefineType("System.Windows.Media.FontFamily", TypeAttributes.Public | TypeAttributes.Class).CreateType();
            sostituto = ab;
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name.StartsWith("PresentationCore,") ? sostituto : null;
        }
    }
}
