/*
 * Round-trip tests for the product XML manager. One manager builds a product with pages and
 * objects and writes it, and a fresh manager reads it back so nothing comes from memory. The other
 * tests check the read errors: a file with another root or a DTD gives null and an "Err " message,
 * while a missing file gives a new empty product. Each test instance creates its own temporary
 * folder in the constructor and deletes it in Dispose.
 */
using System;
using System.IO;
using PyXmlTranslator;
using Xunit;

namespace PyXmlTranslator.Tests
{
    public class XmlTranslatorManagerTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) keeps each instance's folder distinct.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "PyXmlTranslatorTests_" + Guid.NewGuid().ToString("N"));

        public XmlTranslatorManagerTests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// The delete is recursive, so written files do not block the folder's removal.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void WrittenProductReadsBackTheSame()
        {
            var writer = new XmlTranslatorManager();
            writer.ClearProdotto();
            // The product is edited in place. The written file shows these values, so the object
            // returned is the one the manager writes.
            var prodotto = writer.GetProdotto();
            prodotto.Descrizione = "Fotolibro 20x20";
            prodotto.IDProject = 12;
            prodotto.ModelloPagina = new Models { DPI = 300, Width = 2362, Height = 2362, UsaOffsetXY = true };
            writer.AddPagina(new Pagina { Tipo = PaginaType.Copertina, IndexPage = 0 });
            writer.AddPagina(new Pagina { Tipo = PaginaType.Pagina, IndexPage = 1 });
            // Page 1 here is both the second page added and the one whose IndexPage is 1.
            writer.AddOggetto(1, new Oggetto
            {
                Tipo = OggettoType.Foto,
                Fill = FillType.UniformToFill,
                PathFile = "foto1.jpg",
                Crop = new AreaCrop { X = 0.1, Y = 0.2, Width = 0.5, Height = 0.25 },
                Layout = new Layout { Left = 10, Top = 20, Width = 300, Height = 200, ZIndex = 2 },
                Bordo = new Bordo { Spessore = 3, Opacity = 0.5, ColorHEX = "#FF0000" },
                Ombra = new Shadow { Size = 4, Blur = 2.5, ColorHex = "#000000" },
                Filtro = new TFiltro { FiltroInvert = 1 },
                Angle = 90
            });
            // This text object has a lower ZIndex than the photo yet is read back at position 1,
            // so objects keep the order they were added in rather than being sorted by ZIndex.
            writer.AddOggetto(1, new Oggetto { Tipo = OggettoType.Testo, Text = "Ciao", FontFamily = "Arial", Layout = new Layout { ZIndex = 1 } });
            string path = Path.Combine(dir, "prodotto.xml");

            // A second manager does the reading, so every value asserted below must have gone
            // through the file.
            writer.WriteProdotto(path, out string esitoScrittura);
            var reader = new XmlTranslatorManager();
            var letto = reader.ReadProdotto(path, out string esitoLettura);

            // The status messages are compared as exact strings.
            Assert.Equal("OK prodotto serializzato", esitoScrittura);
            Assert.Equal("OK Letto prodotto", esitoLettura);
            Assert.Equal("Fotolibro 20x20", letto.Descrizione);
            Assert.Equal(12, letto.IDProject);
            Assert.Equal(2362, letto.ModelloPagina.Width);
            Assert.True(letto.ModelloPagina.UsaOffsetXY);
            Assert.Equal(2, letto.Pagine.Count);
            Assert.Equal(PaginaType.Copertina, letto.Pagine[0].Tipo);
            // GetPagina(1) must return the very page object held in the read product, not a copy.
            Assert.Same(letto.Pagine[1], reader.GetPagina(1));
            var foto = reader.GetPagina(1, 0);
            Assert.Equal(OggettoType.Foto, foto.Tipo);
            Assert.Equal(FillType.UniformToFill, foto.Fill);
            Assert.Equal("foto1.jpg", foto.PathFile);
            Assert.Equal(90, foto.Angle);
            // The doubles are compared exactly, so the written text must parse back to the same
            // values.
            Assert.Equal(0.1, foto.Crop.X);
            Assert.Equal(0.2, foto.Crop.Y);
            Assert.Equal(0.5, foto.Crop.Width);
            Assert.Equal(0.25, foto.Crop.Height);
            Assert.Equal(10, foto.Layout.Left);
            Assert.Equal(20, foto.Layout.Top);
            Assert.Equal(300, foto.Layout.Width);
            Assert.Equal(200, foto.Layout.Height);
            Assert.Equal(2, foto.Layout.ZIndex);
            Assert.Equal(3, foto.Bordo.Spessore);
            Assert.Equal(0.5, foto.Bordo.Opacity);
            Assert.Equal("#FF0000", foto.Bordo.ColorHEX);
            Assert.Equal(4, foto.Ombra.Size);
            Assert.Equal(2.5, foto.Ombra.Blur);
            Assert.Equal("#000000", foto.Ombra.ColorHex);
            Assert.Equal(1, foto.Filtro.FiltroInvert);
            // Opacity was never set on the photo, yet it must read back as 1.
            Assert.Equal(1, foto.Opacity);
            // This overload takes the page object itself plus the object's position in it.
            var testo = reader.GetPagina(letto.Pagine[1], 1);
            Assert.Equal(OggettoType.Testo, testo.Tipo);
            Assert.Equal("Ciao", testo.Text);
            Assert.Equal(1, testo.Layout.ZIndex);
        }

        [Fact]
        public void FileThatIsNotAProductGivesNullAndAnError()
        {
            string path = Path.Combine(dir, "altro.xml");
            File.WriteAllText(path, "<Ordine><Numero>1</Numero></Ordine>");
            var manager = new XmlTranslatorManager();
            // The manager already holds a page, but a failed read still returns null rather than
            // the earlier state.
            manager.AddPagina(new Pagina());

            var letto = manager.ReadProdotto(path, out string esito);

            Assert.Null(letto);
            Assert.StartsWith("Err ", esito);
        }

        [Fact]
        public void FileWithADtdIsRefused()
        {
            string path = Path.Combine(dir, "dtd.xml");
            // The document declares an internal entity in a DTD and uses it in Descrizione. The
            // read must fail instead of expanding it.
            File.WriteAllText(path, "<?xml version=\"1.0\"?><!DOCTYPE Prodotto [<!ENTITY x \"y\">]><Prodotto><Descrizione>&x;</Descrizione></Prodotto>");

            var letto = new XmlTranslatorManager().ReadProdotto(path, out string esito);

            Assert.Null(letto);
            Assert.StartsWith("Err ", esito);
        }

        [Fact]
        public void MissingFileGivesANewEmptyProduct()
        {
            // A path that does not exist is not an error: the result is a fresh product with no
            // pages.
            var letto = new XmlTranslatorManager().ReadProdotto(Path.Combine(dir, "nessuno.xml"), out string esito);

            Assert.NotNull(letto);
            Assert.Empty(letto.Pagine);
            Assert.Equal("OK Nuovo prodotto", esito);
        }
    }
}
