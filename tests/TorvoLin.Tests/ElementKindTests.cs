using System;
using System.ComponentModel;
using System.Linq;
using GarbeRel;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The kinds of page elements as a saved page holds them: XamlWriter writes TypeElement by name through the
    /// enum's converter, XAML reads it back through the same converter ignoring case, and the composer tells a
    /// calendar page by the text TypeElement="Datario" (BookComposer.SaveData.cs, LayOutManager.LoadingAndGeneration.cs).
    /// </summary>
    public class ElementKindTests
    {
        private static readonly TypeConverter Convertitore = TypeDescriptor.GetConverter(typeof(ZentazoElementType));

        [Fact]
        public void EveryKindReadsBackAsItselfByAnyOfItsNames()
        {
            foreach (string nome in Enum.GetNames(typeof(ZentazoElementType)))
            {
                ZentazoElementType tipo = (ZentazoElementType)Enum.Parse(typeof(ZentazoElementType), nome);
                Assert.Equal(tipo, Convertitore.ConvertFromInvariantString(nome.ToUpperInvariant()));
                Assert.Equal(tipo, Convertitore.ConvertFromInvariantString(nome.ToLowerInvariant()));
                Assert.Equal(tipo, Convertitore.ConvertFromInvariantString(Convertitore.ConvertToInvariantString(tipo)));
            }
        }

        [Fact]
        public void TheDateBlockIsWrittenUnderTheNameTheComposerLooksFor()
        {
            Assert.Equal("Datario", Convertitore.ConvertToInvariantString(ZentazoElementType.Datario));
            Assert.Equal(new[] { "Datario" }, Enum.GetNames(typeof(ZentazoElementType)).Where(n => (ZentazoElementType)Enum.Parse(typeof(ZentazoElementType), n) == ZentazoElementType.Datario));
        }
    }
}
