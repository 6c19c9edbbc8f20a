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
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(DefaultTextResourceStrings));

        public DefaultTextResourceStrings() { }

        public DefaultTextResourceStrings(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public static string GetText(string key)
        {
            return resourceManager.GetString(key) ?? key;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return GetText(Key);
        }
    }
}
