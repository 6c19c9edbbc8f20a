/*
 * Checks how the TipoComposer names map onto shared values, and what an order built with each one
 * reports. Libro builds a 24-page book order with 10 pages filled and format 101 in Info. The
 * first two tests set a composer and read the order's format, id and completeness. The third
 * writes a Carrello through XmlSerializer and reads it back, then rewrites the stored composer
 * name to check that each older spelling still parses.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using CalroBex.StoreElement;
using CommonData;
using Xunit;

namespace CommonData.Tests
{
    /// <summary>The composer a pick names, as the order (018's Ordine) and the cart file read it.</summary>
    public class TipoComposerTests
    {
        private static Ordine Libro(TipoComposer composer)
        {
            // A book of 24 pages with 10 filled; Info holds format 101 as a Libro, which the tests
            // compare with what the order itself reports.
            var ordine = new Ordine { TypeComposer = composer, NumeroPagineLibro = 24, NumeroPagineCompilate = 10 };
            ordine.Info.IDFormato = 101;
            ordine.Info.FormatoType = TipoFormato.Libro;
            return ordine;
        }

        [Fact]
        public void CreaOraOnARelatedProductOpensABookOfTheProgramsOwnComposer()
        {
            // H5Main.EditBookAndCartOffers passes Nessuno, the book composer None; the cart and the thumbnails test NessunComposer and NONE.
            foreach (TipoComposer pick in new[] { TipoComposer.Nessuno, TipoComposer.None, TipoComposer.NessunComposer, TipoComposer.NONE })
            {
                // Assert.Equal compares enum values, so this passes only because every listed pick
                // shares EasyComposer's underlying value: the names are aliases of one member.
                Assert.Equal(TipoComposer.EasyComposer, pick);
                var ordine = Libro(pick);
                Assert.Equal(TipoFormato.Libro, ordine.FormatoType);
                Assert.Equal(101, ordine.IDFormato);
                Assert.Equal(24, ordine.GetNumeroPagineLibroEffettive());
                // 10 of 24 pages are filled, so with this composer the book is not complete.
                Assert.False(ordine.IsLibroCompleto);
            }
        }

        [Fact]
        public void ALoCreiamoNoiPickOpensTheDesignersFlowAsTheCreatoPerTeService()
        {
            // ModificaLibro opens LoCreiamoNoiComposer for FlussoCopertina; the composer reads the product from Info.
            foreach (TipoComposer pick in new[] { TipoComposer.CreamoNoi, TipoComposer.CreatoPerTe })
            {
                Assert.Equal(TipoComposer.FlussoCopertina, pick);
                var ordine = Libro(pick);
                // With this composer the order reports Ibrido and 11851 although Info was set to
                // Libro and 101. FormatoType and IDFormato therefore follow the composer here,
                // while Info keeps 101, and the book counts as complete with only 10 of 24 pages
                // filled.
                Assert.Equal(TipoFormato.Ibrido, ordine.FormatoType);
                Assert.Equal(11851, ordine.IDFormato);
                Assert.Equal(101, ordine.Info.IDFormato);
                Assert.True(ordine.IsLibroCompleto);
            }
        }

        [Fact]
        public void EveryStoredComposerNameReadsBackFromTheCartFile()
        {
            var serializer = new XmlSerializer(typeof(Carrello));
            var carrello = new Carrello();
            carrello.Ordini.Add(Libro(TipoComposer.Nessuno));
            carrello.Ordini.Add(Libro(TipoComposer.CreatoPerTe));
            var testo = new StringWriter();
            serializer.Serialize(testo, carrello);
            var letto = (Carrello)serializer.Deserialize(new StringReader(testo.ToString()));
            // Both reads compare values, so Silver here is the same value that Nessuno was written
            // as.
            Assert.Equal(TipoComposer.Silver, letto.Ordini[0].TypeComposer);
            Assert.Equal(TipoComposer.FlussoCopertina, letto.Ordini[1].TypeComposer);

            // Files saved before the aliases hold the old names: each still reads, as the value it names now.
            string scritto = testo.ToString();
            // Takes the first TypeComposer element, the one written for Ordini[0]. Replace swaps
            // every copy of that exact text, and only Ordini[0] is read back.
            string nome = Regex.Match(scritto, "<TypeComposer>[^<]*</TypeComposer>").Value;
            foreach (string vecchio in new[] { "NessunComposer", "Nessuno", "None", "NONE", "CreamoNoi", "CreatoPerTe", "x1" })
            {
                var file = scritto.Replace(nome, "<TypeComposer>" + vecchio + "</TypeComposer>");
                var ordine = ((Carrello)serializer.Deserialize(new StringReader(file))).Ordini[0];
                // Names starting with Crea (CreamoNoi, CreatoPerTe) must read as FlussoCopertina
                // and every other one, x1 included, as Silver. A name the enum lacked would make
                // XmlSerializer throw instead.
                Assert.Equal(vecchio.StartsWith("Crea") ? TipoComposer.FlussoCopertina : TipoComposer.Silver, ordine.TypeComposer);
            }
        }
    }
}
