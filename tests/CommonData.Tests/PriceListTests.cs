/*
 * Tests that a generated price-list XML loads into a NodoManager tree and that each query method
 * turns a section of that tree into filtered, sorted objects. Each test gets its own temporary
 * folder. Load writes XML text there and loads it. The test then queries the loaded manager by
 * folder path and checks the result. Catalogue builds one tree with a section for each query
 * method. Its expiry and start dates are computed from today's date, so the expired and current
 * entries stay that way whenever the tests run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroBex;
using CommonData;
using Xunit;
using static CommonData.Tests.PriceLists;

namespace CommonData.Tests
{
    /// <summary>Job 1: the price list loaded into NodoManager and queried (runs under xvfb: TreeView).</summary>
    public class PriceListTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the random folder name gives every test a
        /// separate folder for the files it writes.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CommonDataTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The folder must exist before Load or any test writes a file into it.
        /// </summary>
        public PriceListTests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// The recursive delete removes every XML file the test wrote, including the broken and
        /// compact variants.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// The same tree serves most tests. The comments on each test trace the values it checks
        /// back to the nodes built here.
        /// </summary>
        internal static string Catalogue()
        {
            // This date is ten days ahead. Packs and banners given it as DataScadenza are still
            // current.
            string oggi = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");
            // Yesterday's date marks PackScaduto and the Scaduto banner as expired. It also serves
            // as a start date that has already passed for the current banners.
            string ieri = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // Document, Folder, Formato and the other builders come from the statically imported
            // PriceLists class and return XML text.
            return Document(
                Folder("Libri",
                    Folder("Fotolibri",
                        Formato("Fotolibro20x20", 101, 2, 0.5,
                            Str("Tags", "Libri|Quadrati"),
                            Str("DesBreve", "Fotolibro 20x20 quadrato"),
                            Copertina(42.5, 21.7, 5000, 2560, 120, 40, 300),
                            Folder("Pagine", Pagine("Base", 1, 20, false, 20.3, 20.3), Pagine("Aggiunte", 21, 40, true, 20.3, 20.3))),
                        Formato("Fotolibro30x30", 102, 2, 39.9, Str("Tags", "Libri"), Str("Obsoleto", "1")),
                        Formato("FotolibroNascosto", 103, 2, 29.9, Str("Tags", "Libri"), Str("NoSilver", "1")),
                        Formato("FotolibroSmart", 104, 2, 24.9, Str("Tags", "Libri"), Str("NoSilver", "1"), Int("VerClient", 125))),
                    Folder("Calendari",
                        Formato("CalendarioA4", 201, 2, 14.5, Str("Tags", "Calendari"), Str("Calendario", "1"), Flt("FixedPrice", 16, Flt("PerPagina", 0.25))))),
                Folder("Offerte",
                    Formato("PackNatale", 301, 0, 9.9, Int("Priorita", 2), Str("DataScadenza", oggi),
                        Folder("Formati", Named("_101", "101", "Folder", "", Named("_2", "2", "Folder", "")))),
                    Formato("PackEstate", 302, 0, 5.9, Int("Priorita", 1), Str("DataScadenza", oggi)),
                    Formato("PackScaduto", 303, 0, 3.9, Int("Priorita", 0), Str("DataScadenza", ieri))),
                Folder("Links",
                    Str("Info", "https.//info.example/pagina"),
                    Str("Contatti", "mailto:info@example.org")),
                Folder("Fiabe",
                    Folder("Fiaba1", Str("Categoria", "Bimbi"), Str("CodeFiaba", "F1"), Str("Nome", "La citta` incantata"), Int("Priorita", 5)),
                    Folder("Fiaba2", Str("Categoria", "Bimbi"), Str("CodeFiaba", "F2"), Str("Nome", "Il bosco"), Int("Priorita", 1),
                        File("Icona", "77.png", 1), Folder("Esempi", File("E1", "78.jpg", 1), File("E2", "79.jpg", 1)))),
                Folder("LayoutWeb",
                    Folder("L1", Int("TipoLayout", 1), Int("NumBoxPhoto", 3), Int("NumBoxText", 1), Str("TextLayout", "&lt;l/&gt;"), File("Icona", "501.png", 8)),
                    Folder("L2", Int("TipoLayout", 1), Int("NumBoxPhoto", 1), Int("NumBoxText", 0), Str("TextLayout", "&lt;l/&gt;"), File("Icona", "502.png", 8)),
                    Folder("L3", Int("TipoLayout", 1), Int("NumBoxPhoto", 2), Int("NumBoxText", 0), Str("TextLayout", "&lt;l/&gt;"))),
                Folder("Temi",
                    Flt("FixedPrice", 4.5),
                    Flt("SalePrice", 1.5),
                    Folder("Mare", Str("Categoria", "Viaggi"), Str("Nome", "Estate al mare"), Int("Priorita", 3),
                        Folder("Copertina", Folder("Modello1", Int("IDGrafica", 900),
                            Folder("Layouts", Node("Lay1", "Synkable", "<FileType>8</FileType><FileName>900.xml</FileName>", Int("Box", 4)))))),
                    Folder("Neve", Str("Categoria", "Viaggi"), Str("Nome", "Montagna"), Int("Priorita", 1))),
                Folder("Copertine",
                    Folder("Pelle", Str("NomeCommerciale", "Pelle nera"), Str("Materia", "Pelle"), Str("Nome", "Pelle"), Str("Marca", "M"),
                        Str("CodiceListino", "CP1"), Int("Priorita", 1),
                        Folder("FormatiCopertina", Folder("F1", Str("Formato", "30x30"), Flt("Prezzo", 12.5)), Folder("F2", Str("Formato", "20x20"), Flt("Prezzo", 8))),
                        Folder("ColoriMateriale", Folder("Nero", Str("NomeCommerciale", "Nero"), File("Image", "nero.png", 1)))),
                    Folder("Lino", Str("NomeCommerciale", "Lino"), Str("Materia", "Tessuto"), Str("Nome", "Lino"), Str("Marca", "M"),
                        Str("CodiceListino", "CP2"),
                        Folder("FormatiCopertina", Folder("F1", Str("Formato", "20x20"), Flt("Prezzo", 6))),
                        Folder("ColoriMateriale", Folder("Blu", Str("NomeCommerciale", "Blu"))))),
                Folder("Banner",
                    Folder("Natale", Str("Descrizione", "Offerte di Natale"), Str("Nome", "Natale"), Int("Priorita", 2), Str("Link", "natale"),
                        Str("DataInizio", ieri), Str("DataScadenza", oggi), Str("LinkPromo", "vecchio"), Str("LinkPromoNew", "nuovo"),
                        File("Banner", "b1.jpg", 1), Int("Height", 100)),
                    Folder("Estate", Str("Descrizione", "Estate"), Str("Nome", "Estate"), Int("Priorita", 1), Str("Link", "estate"),
                        Str("DataInizio", ieri), Str("DataScadenza", oggi), Str("NoClick", "1"),
                        File("Banner", "b2.jpg", 1), File("BannerWithTimer", "b2t.jpg", 1)),
                    Folder("Scaduto", Str("Descrizione", "Vecchio"), Str("Nome", "Vecchio"), Int("Priorita", 0), Str("Link", "x"),
                        Str("DataInizio", "2001-01-01"), Str("DataScadenza", ieri))),
                Folder("ClipArt",
                    Folder("Cuori", Int("Priorita", 1), Str("Font", "Arial"), File("ImgAnteprima", "cuori.png", 1),
                        Folder("Layout1", Str("Formati", "20x20;30x30"),
                            Folder("ClipArt", File("ImgClipArt", "cuori_20.png", 1), Int("X", 10), Int("Width", 50)),
                            Folder("Riga1", Int("Y", 300), Int("FontSize", 24))),
                        Folder("ColoriTesto", Str("Rosso", "#FF0000"))),
                    Folder("Stelle", Int("Priorita", 5),
                        Folder("Layout1", Str("Formati", "20x20")),
                        Folder("ColoriTesto", Str("Oro", "#FFD700"))),
                    Folder("SenzaColori", Int("Priorita", 9),
                        Folder("Layout1", Str("Formati", "20x20")))),
                Folder("Dorsi",
                    Folder("DorsoPelle", Str("NomeCommerciale", "Dorso pelle"), Str("Nome", "DP"), Str("Materia", "Pelle"), Str("CodiceListino", "D1"), Str("Marca", "M"),
                        Folder("FormatoDorso", Str("NonDisponibile", "20x20;"), Flt("Prezzo", 0, Flt("_20X20", 3), Flt("_30X30", 5)),
                            Folder("StileInserto", Folder("Incisioneacolori", Flt("Prezzo", 4, Flt("_30X30", 4.5))))),
                        Folder("ColoriMateriale", Folder("Nero", Str("NomeCommerciale", "Nero")))),
                    Folder("DorsoLino", Str("NomeCommerciale", "Dorso lino"), Str("Nome", "DL"), Str("Materia", "Lino"), Str("CodiceListino", "D2"), Str("Marca", "M"),
                        Folder("FormatoDorso", Flt("Prezzo", 0, Flt("_30X30", 2.5)), Folder("StileInserto", Folder("Oro", Flt("Prezzo", 3)))),
                        Folder("ColoriMateriale", Folder("Blu", Str("NomeCommerciale", "Blu"))))));
        }

        /// <summary>
        /// Every call writes to the same listino.xml, so a second Load in one test overwrites the
        /// file from the first.
        /// </summary>
        private NodoManager Load(string xml)
        {
            string path = Path.Combine(dir, "listino.xml");
            System.IO.File.WriteAllText(path, xml);
            var nm = new NodoManager();
            // The loader's own error description becomes the assertion message, so a failing load
            // shows why it failed.
            Assert.True(nm.LoadFromXML(path, new[] { "listino" }), nm.UltimoErrore.Descrizione);
            return nm;
        }

        [Fact]
        public void LoadsTheTreeAndFindsAProductByFormat()
        {
            // The root node is named Root although the document defines no such folder.
            var nm = Load(Catalogue());
            Assert.True(nm.IsListinoCaricato);
            Assert.Equal("Root", nm.Root.Name);
            // Lookup by format number searches the whole tree. CalendarioA4 sits two folders deep.
            var nodo = Assert.IsType<NodoValueFormatoInfo>(nm.GetNodoByFormato(201));
            Assert.Equal("CalendarioA4", nodo.NomeReale);
            Assert.Equal(14.5f, nodo.Prezzo, 3);
            // An unknown format number gives null rather than throwing.
            Assert.Null(nm.GetNodoByFormato(999));
        }

        [Fact]
        public void AMissingFileOrAnUnknownNodeTypeFailsTheLoad()
        {
            // One manager takes both failing loads in turn.
            var nm = new NodoManager();
            // A path that does not exist makes the load return false.
            Assert.False(nm.LoadFromXML(Path.Combine(dir, "manca.xml"), new[] { "listino" }));

            string path = Path.Combine(dir, "rotto.xml");
            System.IO.File.WriteAllText(path, Document(Node("X", "TipoInesistente", "")));
            // A node whose type is not known fails the whole load, not just that node.
            Assert.False(nm.LoadFromXML(path, new[] { "listino" }));
            // The unknown node type is reported with error code 1.
            Assert.Equal(1, nm.UltimoErrore.IdErrore);
            // After the failure the manager reports no list loaded.
            Assert.False(nm.IsListinoCaricato);
        }

        [Fact]
        public void AReloadAfterAFailedLoadAndAFileWithoutLineBreaksGiveTheWholeTree()
        {
            // Every node's path, in order.
            string albero(System.Windows.Forms.TreeNodeCollection nodi) =>
                string.Concat(nodi.Cast<System.Windows.Forms.TreeNode>().Select(n => n.FullPath + "|" + albero(n.Nodes)));
            // This small list includes a plain Int node at the top level next to folders, so the
            // tree check covers more than folders alone.
            string lista = Document(Int("Versione", 1), Folder("Calendari", Formato("CalendarioA4", 201, 2, 14.5, Str("Tags", "Calendari"))),
                Folder("Links", Str("Info", "https.//info.example/pagina")));
            // The expected tree comes from a fresh manager loading the indented text.
            string atteso = albero(Load(lista).Nodes);

            var nm = new NodoManager();
            string rotto = Path.Combine(dir, "rotto.xml");
            System.IO.File.WriteAllText(rotto, Document(Node("X", "TipoInesistente", "")));
            // The failed load on nm comes first, so the next assertions show that it leaves
            // nothing behind in the same manager.
            Assert.False(nm.LoadFromXML(rotto, new[] { "listino" }));
            // The same list with no white space between the tags.
            string path = Path.Combine(dir, "compatto.xml");
            // Removing every run of white space between tags leaves one line with no breaks. The
            // tree must come out the same as from the indented file.
            System.IO.File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(lista, ">\\s+<", "><"));
            Assert.True(nm.LoadFromXML(path, new[] { "listino" }), nm.UltimoErrore.Descrizione);
            Assert.Equal("Root", nm.Root.Name);
            // Comparing the full paths of every node, in order, catches both missing nodes and
            // nodes left over from the failed load.
            Assert.Equal(atteso, albero(nm.Nodes));
            Assert.Equal(14.5f, Assert.IsType<NodoValueFormatoInfo>(nm.GetNodoByFormato(201)).Prezzo, 3);
        }

        [Fact]
        public void RenderProductTurnsAFormatNodeIntoItsProduct()
        {
            var nm = Load(Catalogue());
            // Format 101 is Fotolibro20x20, whose DesBreve text becomes the item title checked
            // below.
            ProductInfo p = nm.GetRenderProduct(nm.GetNodoByFormato(101), false);

            Assert.Equal(101, p.ItemInfo.IDFormato);
            Assert.Equal(TipoFormato.Libro, p.ItemInfo.FormatoType);
            Assert.Equal("Fotolibro 20x20 quadrato", p.ItemInfo.Titolo);
            Assert.Equal("Fotolibro20x20", p.Nome);
            // A book without FixedPrice costs its price per page times the pages of the non-optional ranges.
            Assert.Equal(20, p.NumeroPagineOpzionali);
            // The price per page is 0.5, and the non-optional Base range covers pages 1 to 20, so
            // 0.5 × 20 = 10. The optional Aggiunte range, pages 21 to 40, gives the 20 optional
            // pages.
            Assert.Equal(10f, p.ItemInfo.Prezzo, 3);
            // The page width comes from the Pagine ranges, both 20.3.
            Assert.Equal(20.3, p.PaginaWidth, 3);

            ProductInfo calendario = nm.GetRenderProduct(nm.GetNodoByFormato(201), false);
            // The calendar's FixedPrice of 16 replaces its list price of 14.5. The PerPagina value
            // nested under FixedPrice becomes the price per page.
            Assert.Equal(16f, calendario.ItemInfo.Prezzo, 3);
            Assert.Equal(0.25f, calendario.ItemInfo.PrezzoPerPagina, 3);
            // The Tags string Libri|Quadrati splits on the bar into two tags.
            Assert.Equal(new List<string> { "Libri", "Quadrati" }, p.Tags);
            // The full path starts at Root and joins the folder names with backslashes.
            Assert.Equal("Root\\Libri\\Fotolibri\\Fotolibro20x20", p.FullPath);

            // Agenda prints take a fixed tag list and are printed like a book.
            var agende = Load(Document(Folder("Calendari", Formato("StampeAgenda", 202, 2, 9.9, Str("Tags", "StampeAgenda")))));
            ProductInfo agenda = agende.GetRenderProduct(agende.GetNodoByFormato(202), false);
            // The node's own Tags holds only StampeAgenda, yet the product gets four tags.
            Assert.Equal(new List<string> { "Calendari", "DiarioAgenda", "StampeAgenda", "des_multipla" }, agenda.Tags);
            Assert.True(agenda.ItemInfo.IsStampeComeLibro);
        }

        [Fact]
        public void ProductListsLeaveOutObsoleteAndHiddenProducts()
        {
            var nm = Load(Catalogue());
            // Separatore joins folder names into a path below Root.
            var libri = nm.GetListaElementi("Libri" + NodoManager.Separatore + "Fotolibri", 1, false).Cast<ProductInfo>().ToList();
            // 102 is Obsoleto, 103 NoSilver; 104 is NoSilver but for clients from version 125.
            Assert.Equal(new[] { 101, 104 }, libri.Select(x => x.ItemInfo.IDFormato));
            // Index numbers the products that remain after filtering, so 104 gets 2 even though it
            // is the fourth node.
            Assert.Equal(new[] { 1, 2 }, libri.Select(x => x.ItemInfo.Index));

            var tutti = nm.GetListaElementi("Libri", 2, false).Cast<ProductInfo>().ToList();
            // Passing 2 instead of 1 from the Libri folder also brings in 201 from the Calendari
            // subfolder. The obsolete and hidden books are still left out.
            Assert.Equal(new[] { 101, 104, 201 }, tutti.Select(x => x.ItemInfo.IDFormato));

            var calendari = nm.GetListaElementi("Libri", "Calendario", false).Cast<ProductInfo>().ToList();
            // Selecting by the string Calendario keeps only CalendarioA4, the one node with a
            // Calendario value. Its product is flagged for the calendar wizard.
            Assert.Equal(201, Assert.Single(calendari).ItemInfo.IDFormato);
            Assert.True(calendari[0].ItemInfo.WizardCalendario);
        }

        [Fact]
        public void ChildNodesAreTheNodesUnderAPath()
        {
            var nm = Load(Catalogue());
            // Children come back in document order, folders and products alike.
            Assert.Equal(new[] { "Fotolibri", "Calendari" }, nm.GetChildNodes("Libri").Select(x => x.Name));
            Assert.Equal(new[] { "Fotolibro20x20", "Fotolibro30x30", "FotolibroNascosto", "FotolibroSmart" },
                nm.GetChildNodes("Libri" + NodoManager.Separatore + "Fotolibri").Select(x => x.Name));
            // A path that does not exist gives an empty sequence, not null.
            Assert.Empty(nm.GetChildNodes("Nessuno"));
        }

        [Fact]
        public void PacksKeepOnlyOffersNotExpiredInPriorityOrder()
        {
            var nm = Load(Catalogue());
            var packs = nm.GetPack("Offerte").Cast<PackInfo>().ToList();
            // PackScaduto expired yesterday and is dropped. PackEstate has Priorita 1 and
            // PackNatale has 2, so the lower value comes first.
            Assert.Equal(new[] { "PackEstate", "PackNatale" }, packs.Select(x => x.Nome));
            // PackNatale's Formati folder holds _101 with a nested _2, which becomes one format
            // with ID 101 and 2 copies.
            var formato = Assert.Single(packs[1].Formati);
            Assert.Equal(101, formato.IDFormato);
            Assert.Equal(2, formato.NumCopie);
        }

        [Fact]
        public void LinksRestoreTheSchemeAndAlwaysHaveAPaymentLink()
        {
            var nm = Load(Catalogue());
            var links = nm.GetLinks("Links");
            // The stored value has a dot after https. The link comes back with the colon and
            // slashes.
            Assert.Equal("https://info.example/pagina", links.Single(x => x.Name == "Info").Valore);
            // A value that already carries a valid scheme is returned unchanged.
            Assert.Equal("mailto:info@example.org", links.Single(x => x.Name == "Contatti").Valore);
            // Pagamento is not in the Links folder but appears in the result.
            Assert.Contains(links, x => x.Name == "Pagamento");
        }

        [Fact]
        public void FairyTalesAreSortedByPriorityWithTheirPictures()
        {
            var nm = Load(Catalogue());
            var fiabe = nm.GetFiabe("Fiabe").Cast<FiabaInfo>().ToList();
            // F2 has Priorita 1 and F1 has 5, so the lower value comes first.
            Assert.Equal(new[] { "F2", "F1" }, fiabe.Select(x => x.CodeFiaba));
            // The stored name ends its accented word with a letter followed by a grave mark. The
            // result turns that pair into the accented letter.
            Assert.Equal("La città incantata", fiabe[1].Nome);
            Assert.Equal("77.png", fiabe[0].IcoTema.NomeFile);
            // The Esempi pictures keep their document order.
            Assert.Equal(new[] { "78.jpg", "79.jpg" }, fiabe[0].ImgEsempi.Select(x => x.NomeFile));
        }

        [Fact]
        public void WebLayoutsNeedAnIconAndAreSortedByBoxes()
        {
            var nm = Load(Catalogue());
            var layout = nm.GetLayoutWeb("LayoutWeb").Cast<LayoutWebInfo>().ToList();
            // L3 has no Icona and is dropped. L2, with one photo box, sorts before L1, with three.
            Assert.Equal(new[] { 1, 3 }, layout.Select(x => x.NumBoxPhoto));
            // The first layout is L2, whose icon is the file 502.png.
            Assert.Equal(502, layout[0].Icona.GraficaInfo.IDFile);
        }

        [Fact]
        public void ThemesReadTheirPricesApartFromTheThemes()
        {
            var nm = Load(Catalogue());
            // Both values start at -1, so the assertions show the call actually writes them.
            double prezzo = -1, sconto = -1;
            // FixedPrice and SalePrice sit directly in the Temi folder. They come back through the
            // ref parameters, not as themes.
            var temi = nm.GetTemi("Temi", ref prezzo, ref sconto).Cast<TemiInfo>().ToList();
            Assert.Equal(4.5, prezzo, 3);
            Assert.Equal(1.5, sconto, 3);
            // Neve (Montagna, Priorita 1) comes before Mare (Priorita 3).
            Assert.Equal(new[] { "Montagna", "Estate al mare" }, temi.Select(x => x.Nome));
            // Mare's Copertina folder holds one model, Modello1, with graphic 900.
            var modello = Assert.Single(temi[1].Modelli);
            Assert.Equal(900, modello.IDGrafica);
            // Its Layouts folder holds Lay1, whose Box value of 4 becomes NumBox.
            Assert.Equal(4, Assert.Single(modello.Layouts).NumBox);
        }

        [Fact]
        public void CoversAreOfferedOnlyForTheirFormatsAtThatFormatsPrice()
        {
            var nm = Load(Catalogue());
            // Only Pelle has a FormatiCopertina entry for 30x30. Lino lists 20x20 alone.
            var copertine = nm.GetCopertineIEN("Copertine", "30x30").Cast<OggettoIEN>().ToList();
            var pelle = Assert.Single(copertine);
            Assert.Equal("Pelle nera", pelle.NomeCommerciale);
            // The price comes from the matching format entry, F1 at 12.5, not from F2 at 8.
            Assert.Equal(12.5, pelle.Prezzo, 3);
            Assert.Equal("nero.png", Assert.Single(pelle.Colori).Preview.NomeFile);
            // Both covers list 20x20, so both are offered for that size.
            Assert.Equal(2, nm.GetCopertineIEN("Copertine", "20x20").Cast<OggettoIEN>().Count());
        }

        [Fact]
        public void BannersShowOnlyInsideTheirDatesInPriorityOrder()
        {
            var nm = Load(Catalogue());
            var banner = nm.GetBannerInfo("Banner").Cast<BannerInfo>().ToList();
            // The Scaduto banner expired yesterday and is dropped. Estate (Priorita 1) comes
            // before Natale (2).
            Assert.Equal(new[] { "Estate", "Natale" }, banner.Select(x => x.Nome));
            Assert.Equal("b2t.jpg", banner[0].ImgBanner.NomeFile); // the timer picture wins
            // Estate's NoClick value of 1 turns clicks off.
            Assert.False(banner[0].IsClickOn);
            // Estate has no Height node. The test expects 166 in that case.
            Assert.Equal(166, banner[0].Height);
            // Natale has both LinkPromo and LinkPromoNew, and the LinkPromoNew value wins.
            Assert.Equal("nuovo", banner[1].LinkPromo);
            Assert.Equal(100, banner[1].Height);
            // No Width node exists in the data. The test expects 674.
            Assert.Equal(674, banner[1].Width);
            Assert.True(banner[1].IsClickOn);
        }

        [Fact]
        public void ClipArtIsOfferedForItsFormatsWithItsLayout()
        {
            var nm = Load(Catalogue());
            // Cuori lists 20x20;30x30 and matches. Stelle and SenzaColori list only 20x20.
            var clipart = nm.GetClipartCopertineRicordi("ClipArt", "30x30").Cast<ClipArtRicordo>().ToList();
            var cuori = Assert.Single(clipart);
            Assert.Equal("cuori_20.png", cuori.Clipart.NomeFile);
            // X (10) and Width (50) come from the ClipArt folder inside Layout1. Y and Height stay
            // 0 because that folder has no values for them.
            Assert.Equal(new System.Windows.Rect(10, 0, 50, 0), cuori.LayoutClipart);
            // The line position and font size come from the Riga1 folder.
            Assert.Equal(300, cuori.PosRiga1);
            Assert.Equal(24, cuori.FontSizeRiga1);
            // No folder in Cuori's layout gives a date position, and the test expects -10000.
            Assert.Equal(-10000, cuori.PosData);
            // With 20x20, Stelle (Priorita 5) precedes Cuori (1), the opposite of the pack and
            // banner order. SenzaColori (9) is dropped because it lacks ColoriTesto.
            Assert.Equal("#FF0000", Assert.Single(cuori.Colori).DesColore);

            // Highest priority first; a clip art without text colours is left out.
            Assert.Equal(new[] { "Stelle", "Cuori" }, nm.GetClipartCopertineRicordi("ClipArt", "20x20").Cast<ClipArtRicordo>().Select(x => x.Nome));
        }

        [Fact]
        public void SpinesSkipFormatsTheyAreNotAvailableFor()
        {
            var nm = Load(Catalogue());
            // DorsoPelle has _30X30 at 5 under FormatoDorso's Prezzo, and DorsoLino has _30X30 at
            // 2.5.
            var dorsi30 = nm.GetDorsoCopertineIEN("Dorsi", "30x30").Cast<DorsoIEN>().ToList();
            // Sorted by Priorita, highest first (both 0 here: tree order stays).
            Assert.Equal(new[] { 5.0, 2.5 }, dorsi30.Select(x => Math.Round(x.Prezzo, 3)));
            // DorsoPelle has one insert style, Incisioneacolori.
            var stile = Assert.Single(dorsi30[0].StiliInsertoIEN);
            // The folder name Incisioneacolori comes back as three words.
            Assert.Equal("Incisione a colori", stile.Nome);
            // The style's _30X30 value of 4.5 replaces its base Prezzo of 4.
            Assert.Equal(4.5, stile.Prezzo, 3);
            var dorsi20 = nm.GetDorsoCopertineIEN("Dorsi", "20x20").Cast<DorsoIEN>().ToList();
            // DorsoPelle lists 20x20 under NonDisponibile and is left out. DorsoLino has no _20X20
            // price but is still offered.
            Assert.Equal("DL", Assert.Single(dorsi20).Nome);
        }

        [Fact]
        public void ASpineWithoutInsertStylesIsStillOffered()
        {
            // This spine's FormatoDorso has a price but no StileInserto folder.
            var nm = Load(Document(Folder("Dorsi",
                Folder("DorsoTela", Str("NomeCommerciale", "Dorso tela"), Str("Nome", "DT"), Str("Materia", "Tela"), Str("CodiceListino", "D3"), Str("Marca", "M"),
                    Folder("FormatoDorso", Flt("Prezzo", 0, Flt("_30X30", 1.5))),
                    Folder("ColoriMateriale", Folder("Rosso", Str("NomeCommerciale", "Rosso")))))));

            var dorso = Assert.Single(nm.GetDorsoCopertineIEN("Dorsi", "30x30").Cast<DorsoIEN>());
            Assert.Equal("DT", dorso.Nome);
            Assert.Equal("Rosso", Assert.Single(dorso.Colori).NomeCommerciale);
            // A missing StileInserto folder gives an empty style list, not null.
            Assert.Empty(dorso.StiliInsertoIEN);
        }
    }
}
