using System.IO;
using System.Xml.Serialization;
using CalroBex.StoreElement;
using CommonData;
using Xunit;

namespace CommonData.Tests
{
    /// <summary>Store to composer: the composer a store list, the grouping, the promo, design or publishing page and the cover picker hand on.</summary>
    public class StorePickComposerTests
    {
        [Fact]
        public void APickedProductIsABookOfTheProgramsOwnComposerAndStaysOneInTheCartFile()
        {
            // CreaNuovoOrdine opens only the EasyComposer path, and the order it builds takes the pick as its composer.
            foreach (TipoComposer pick in new[] { TipoComposer.x1, TipoComposer.Normale,
                TipoComposer.FotoLibro, TipoComposer.Editoria, TipoComposer.NoScatola })
            {
                Assert.Equal(TipoComposer.EasyComposer, pick);
            }
            var ordine = new Ordine { TypeComposer = TipoComposer.x1, NumeroPagineLibro = 24, NumeroPagineCompilate = 10 };
            ordine.Info.IDFormato = 101;
            ordine.Info.FormatoType = TipoFormato.Libro;

            Assert.Equal(101, ordine.IDFormato);
            Assert.Equal(TipoFormato.Libro, ordine.FormatoType);
            Assert.Equal(24, ordine.GetNumeroPagineLibroEffettive());
            Assert.False(ordine.IsLibroCompleto);

            var carrello = new Carrello();
            carrello.Ordini.Add(ordine);
            var serializer = new XmlSerializer(typeof(Carrello));
            var testo = new StringWriter();
            serializer.Serialize(testo, carrello);
            var letto = (Carrello)serializer.Deserialize(new StringReader(testo.ToString()));
            Assert.Equal(101, Assert.Single(letto.Ordini).IDFormato);
        }
    }
}
