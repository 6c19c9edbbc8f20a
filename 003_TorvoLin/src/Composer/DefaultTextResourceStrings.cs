using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;

namespace TorvoLin.Resource.Language.Default
{
    /// <summary>
    /// Markup extension giving the text of the default language for a key, as in
    /// {Default:DefaultTextResourceStrings ModificaButton}. The texts are in
    /// DefaultTextResourceStrings.resx; a key with no text gives the key itself.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class DefaultTextResourceStrings : MarkupExtension
    {
        private const string ResourcesSuffix = ".resources";

        // The resx is embedded under a name that follows its folder; it is looked up by its file name.
        private static readonly ResourceManager resourceManager = CreateResourceManager();

        public DefaultTextResourceStrings() { }

        public DefaultTextResourceStrings(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        private static ResourceManager CreateResourceManager()
        {
            Assembly assembly = typeof(DefaultTextResourceStrings).Assembly;
            string name = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("." + nameof(DefaultTextResourceStrings) + ResourcesSuffix));
            if (name == null)
                return null;
            return new ResourceManager(name.Substring(0, name.Length - ResourcesSuffix.Length), assembly);
        }

        public static string GetText(string key)
        {
            return resourceManager?.GetString(key) ?? key;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return GetText(Key);
        }
    }
}
