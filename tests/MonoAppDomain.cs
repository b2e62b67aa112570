using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NorlaDor.Tests
{
    /// <summary>
    /// xunit runs the tests in an AppDomain of its own. There, Mono's System.Web (which the SOAP
    /// client TTSServices starts) puts a web configuration in place of the assembly's .config, and
    /// appSettings go empty; in the program's own AppDomain this does not happen. This puts the
    /// assembly's configuration back once System.Web has started.
    /// </summary>
    static class MonoAppDomain
    {
        static MonoAppDomain()
        {
            FieldInfo field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object configSystem = field.GetValue(null);
            RuntimeHelpers.RunClassConstructor(typeof(System.Web.HttpRuntime).TypeHandle);
            field.SetValue(null, configSystem);
        }

        internal static void KeepAppConfig()
        {
        }
    }
}
