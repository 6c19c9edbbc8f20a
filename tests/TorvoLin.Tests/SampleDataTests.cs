using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using CalroBex;
using CalroBex.LibriElement;
using CommonData;
using CommonData.NodoElements;
using TorvoLin.Data;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The sample price list, graphics list and towns list shipped in the file-service stand-in's data folder, read by the
    /// program's own loaders as App.OnStartup and StoreViewModel.LoadFormati call them (those two and the store pages are WPF).
    /// </summary>
    public class SampleDataTests
    {
        /// <summary>A file the file-service stand-in ships (its files/ folder, which the build copies beside it and the tests).</summary>
        internal static string Servito(string nome)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileServiceData", "files", nome);
        }

        /// <summary>The shipped price list, read by the program's loader as App.OnStartup reads it.</summary>
        internal static ListinoManager ListinoServito()
        {
            MonoPresentationCore.Ensure();
            ListinoManager listino = new ListinoManager();
            Assert.True(listino.LoadFromXML(Servito("listino.xml"), new string[] { "listino" }), listino.UltimoErrore.Descrizione);
            return listino;
        }

        [Fact]
        public void TheStoreListsTheBookWithItsPagesAndCoverThePrintTheCalendarAndTheCreatedForYouFormat()
        {
            ListinoManager listino = ListinoServito();
            // LoadFormati: the sections the store reads, then the menu categories (read outside any try).
            ListaProdottiVetrina formati = new ListaProdottiVetrina();
            formati.CaricaDaNodi(listino.GetListaElementi("Libri", (int)FamigliaFormato.Fotolibro, false) as IEnumerable<ProductInfo>, string.Empty);
            formati.CaricaDaNodi(listino.GetListaElementi("Foto", (int)FamigliaFormato.Foto, false) as IEnumerable<ProductInfo>, "Foto");
            formati.CaricaDaNodi(listino.GetListaElementi("Tipografia", (int)FamigliaFormato.Stampati, false) as IEnumerable<ProductInfo>, string.Empty);
            Assert.Empty(listino.GetCategorieSilver("TipografiaæCategorieMenu"));

            // The tags the photo-book, calendar and prints pages filter on (Store2: Fotografici, CalendarioFotografico, 10x13_15x22).
            ProductInfo libro = formati.Single(x => x.Tags.Contains("Fotografici") && !x.HasDesign);
            Assert.Equal(2369, libro.ItemInfo.IDFormato);
            Assert.Equal(TipoFormato.Libro, libro.ItemInfo.FormatoType);
            ProductInfo calendario = formati.Single(x => x.Tags.Contains("CalendarioFotografico"));
            Assert.Equal(1500, calendario.ItemInfo.IDFormato);
            Assert.True(calendario.ItemInfo.WizardCalendario);
            ProductInfo stampa = formati.Single(x => x.Tags.Contains("10x13_15x22"));
            Assert.Equal(1001, stampa.ItemInfo.IDFormato);
            Assert.Equal(TipoFormato.Standard, stampa.ItemInfo.FormatoType);
            // Every order of another composer takes 11851 (Ordine.IDFormato); Lo creiamo noi reads its proportions.
            NodoValueFormatoInfo creatoPerTe = listino.GetNodoByFormato(11851);
            Assert.Contains(formati, x => x.ItemInfo.IDFormato == 11851);
            Assert.True(creatoPerTe.XProp > 0 && creatoPerTe.YProp > 0);

            // The book composer's new book (BookComposer.OpenComposer): page model, cover and spine from the format node.
            Libro nuovo = LibroManager.CreateLibro(listino, 2369, false, false, null, null);
            Assert.Equal(24, nuovo.Pagine.Count);
            Assert.Equal(20.6f, nuovo.Pagine[0].Modello.SuperficieCM.Width);
            Assert.Equal(30f, nuovo.Pagine[0].Modello.FoglioCM.Height);
            Assert.Equal(44.6f, nuovo.Copertina.Modello.SuperficieCM.Width);
            Assert.Equal(CopertinaTypes.Intera, nuovo.CopertinaType);
            Assert.True(nuovo.getSpessoreDorso(listino) > 0);
            Assert.Equal(13, LibroManager.CreateLibro(listino, 1500, false, false, null, null).Pagine.Count);

            // The cover choice (CopertineVM.InitCopertine): the book's VarieCopertine, and the cover 2400 among the professional
            // covers under a format name holding the book's size.
            Assert.NotNull(libro.NodoFormato.Nodes.FindChildByName("VarieCopertine"));
            Nodo copertina = listino.GetNodoByFormato(2400);
            Assert.Equal("Root\\AccessoriLibriPro\\Copertine", copertina.Parent.Parent.Parent.FullPath);
            Assert.Contains(((NodoValueString)libro.NodoFormato.Nodes.FindChildByName("Formato")).Valore, copertina.Name);
        }

        [Fact]
        public void TheGraphicsListHasABackgroundCategoryAndTheTownsListTheStandInsTowns()
        {
            MonoPresentationCore.Ensure();
            ListinoGraficheManager grafiche = new ListinoGraficheManager();
            Assert.True(grafiche.LoadFromXML(Servito("grafiche.xml"), new string[] { "listinografiche" }));
            // GraficheModel.RefreshData("Grafiche") and SetDataImage on the category it lists.
            var categoria = grafiche.GetTreeView("Grafiche").Single();
            string sottocategoria = "Grafiche" + NodoManager.Separatore + categoria.Key.Name + NodoManager.Separatore + categoria.Value.Single().Name;
            Assert.Equal(1, grafiche.GetNumGrafiche(sottocategoria));
            Assert.True(File.Exists(Servito(grafiche.GetGraficaElements(501).GraficaInfo.NomeFile)));

            ComuniItalia comuni = new ComuniItalia(Servito("ComuniItalia.xml"));
            XElement jalretix = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalretixData.xml")).Root;
            var luoghi = jalretix.Descendants("utente").Where(u => (string)u.Attribute("Cap") != "").Select(u => new { Cap = (string)u.Attribute("Cap"), Citta = (string)u.Attribute("Citta") })
                .Concat(jalretix.Descendants("punto").Select(p => new { Cap = (string)p.Attribute("cap"), Citta = (string)p.Attribute("citta") }));
            foreach (var luogo in luoghi)
                Assert.Contains(comuni, c => c.CAP == luogo.Cap && c.Localita == luogo.Citta);
            Assert.Contains(comuni, c => c.CAP == "81100" && c.Localita == "Caserta" && c.Provincia == "CE");
        }

        [Fact]
        public void AThemePageWithoutAnExampleStillLoadsTheThemesFileTheStartReads()
        {
            using (new CartellaDati())
            {
                // App's static ThemesManager reads TemiPathGen\themes.xml; a page saved without an example.
                string file = Path.Combine(ZentazoPath.TemiPathGen, "themes.xml");
                Directory.CreateDirectory(ZentazoPath.TemiPathGen);
                Theme tema = new Theme { Name = "Mare", PathImage = "mare.jpg" };
                tema.ListaPagine.Add(new PageTheme { Name = "Pagina 1", Background = "sfondo.jpg", Layout = "pagina1.xml" });
                using (StreamWriter sw = new StreamWriter(file))
                    new XmlSerializer(typeof(Themes)).Serialize(sw, new Themes { tema });

                PageTheme pagina = new ThemesManager(file).Temi.Single().ListaPagine.Single();

                Assert.Null(pagina.Example);
                Assert.Equal(Path.Combine(ZentazoPath.TemiPathGen, "Mare", "BackGround", "sfondo.jpg"), pagina.Background);
            }
        }
    }
}
