/*
 * Loads hand-written price lists into ListinoManager and ListinoGraficheManager from the
 * data-folder paths, with the root element names passed as an array. It then checks what the
 * loaded trees give back: format nodes by id, the Versione node and load errors for the price
 * list. For the graphics list it checks format detail rows, each graphic's files and flags, lookup
 * by tag and counting under a path. Each graphics test reloads the same Grafiche text through
 * CaricaGrafiche.
 */
using System;
using System.IO;
using System.Linq;
using CalroBex;
using CommonData;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The price list and the graphics price list as App.OnStartup loads them: the program's managers, its files in the data
    /// folder and the root names it leaves out. (The update checks, AggiornaListino, read App and show a MessageBox: WPF only.)
    /// </summary>
    public class PriceListTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own CartellaDati, released
        /// in Dispose.
        /// </summary>
        private readonly CartellaDati dati = new CartellaDati();

        public void Dispose()
        {
            dati.Dispose();
        }

        // The reader takes an element with attributes as a node and one without as a property of the node around it; each
        // element stands on its own line.
        private const string Listino = @"<?xml version=""1.0"" encoding=""utf-8""?>
<listino>
<Root Type=""Folder"" Visible=""true"" Name=""Root"">
<Versione Type=""ValueInt"" Visible=""true"" Name=""Versione"">
<Value>12</Value>
</Versione>
<Fotolibri Type=""Folder"" Visible=""true"" Name=""Fotolibri"">
<Fotolibro20x30 Type=""ValueFormatoInfo"" Visible=""true"" Name=""Fotolibro 20x30"">
<Nome>Fotolibro 20x30</Nome>
<Formato>2369</Formato>
<Fotografico>2</Fotografico>
<Prezzo>29.9</Prezzo>
</Fotolibro20x30>
</Fotolibri>
<Copertine Type=""Folder"" Visible=""true"" Name=""Copertine"">
<Rigida Type=""ValueFormatoInfo"" Visible=""true"" Name=""Copertina rigida"">
<Nome>Copertina rigida</Nome>
<Formato>2400</Formato>
<Fotografico>0</Fotografico>
<Prezzo>6</Prezzo>
</Rigida>
</Copertine>
</Root>
</listino>";

        /// <summary>
        /// Holds one DetailsFormato entry for format 2369 and a Sfondi folder with two array
        /// folders. Natale carries the Novita marker and two graphics: Stella has its files as
        /// Synkable nodes, and Albero gives its layout as text. Cornici holds one graphic, Oro,
        /// with no marker.
        /// </summary>
        private const string Grafiche = @"<?xml version=""1.0"" encoding=""utf-8""?>
<listinografiche>
<Root Type=""Folder"" Visible=""true"" Name=""Root"">
<Versione Type=""ValueInt"" Visible=""true"" Name=""Versione"">
<Value>7</Value>
</Versione>
<DetailsFormato Type=""Folder"" Visible=""true"" Name=""DetailsFormato"">
<_2369 Type=""ValueInt"" Visible=""true"" Name=""2369"">
<Value>2369</Value>
<Riga1 Type=""ValueString"" Visible=""true"" Name=""Riga1"">
<Value></Value>
</Riga1>
<Riga2 Type=""ValueString"" Visible=""true"" Name=""Riga2"">
<Value>Copertina rigida</Value>
</Riga2>
<Riga3 Type=""ValueString"" Visible=""true"" Name=""Riga3"">
<Value>24 pagine</Value>
</Riga3>
<PrezzoRiga2 Type=""ValueFloat"" Visible=""true"" Name=""PrezzoRiga2"">
<Value>6</Value>
</PrezzoRiga2>
</_2369>
</DetailsFormato>
<Sfondi Type=""Folder"" Visible=""true"" Name=""Sfondi"">
<Natale Type=""array"" Visible=""true"" Name=""Natale"">
<Novita Type=""ValueString"" Visible=""true"" Name=""Novita"">
<Value>1</Value>
</Novita>
<Stella Type=""ValueGraficaInfo"" Visible=""true"" Name=""Stella"">
<IDGrafDC>501</IDGrafDC>
<IDFormato Type=""ValueInt"" Visible=""true"" Name=""IDFormato"">
<Value>2369</Value>
</IDFormato>
<Tag Type=""ValueString"" Visible=""true"" Name=""Tag"">
<Value> stella </Value>
</Tag>
<GraficaDontCare Type=""Synkable"" Visible=""true"" Name=""GraficaDontCare"">
<FileType>5</FileType>
<FileName>501.png</FileName>
</GraficaDontCare>
<MascheraDontCare Type=""Synkable"" Visible=""true"" Name=""MascheraDontCare"">
<FileType>6</FileType>
<FileName>601.png</FileName>
</MascheraDontCare>
<Layout Type=""Synkable"" Visible=""true"" Name=""Layout"">
<FileType>4</FileType>
<FileName>701.xml</FileName>
</Layout>
<Zoom Type=""ValueString"" Visible=""true"" Name=""Zoom"">
<Value>1</Value>
</Zoom>
</Stella>
<Albero Type=""ValueGraficaInfo"" Visible=""true"" Name=""Albero"">
<IDGrafDC>502</IDGrafDC>
<Layout Type=""ValueString"" Visible=""true"" Name=""Layout"">
<Value>&lt;layout/&gt;</Value>
</Layout>
<TextLayout Type=""ValueString"" Visible=""true"" Name=""TextLayout"">
<Value>&lt;testo/&gt;</Value>
</TextLayout>
<NoSilver Type=""ValueString"" Visible=""true"" Name=""NoSilver"">
<Value>1</Value>
</NoSilver>
</Albero>
</Natale>
<Cornici Type=""array"" Visible=""true"" Name=""Cornici"">
<Oro Type=""ValueGraficaInfo"" Visible=""true"" Name=""Oro"">
<IDGrafDC>503</IDGrafDC>
<IsTop Type=""ValueString"" Visible=""true"" Name=""IsTop"">
<Value>1</Value>
</IsTop>
<DiTendenza Type=""ValueString"" Visible=""true"" Name=""DiTendenza"">
<Value>1</Value>
</DiTendenza>
</Oro>
</Cornici>
</Sfondi>
</Root>
</listinografiche>";

        private static ListinoGraficheManager CaricaGrafiche()
        {
            // The folder is created first because File.WriteAllText does not create missing
            // directories.
            Directory.CreateDirectory(Path.GetDirectoryName(HaltoPath.ListinoGrafichePath));
            File.WriteAllText(HaltoPath.ListinoGrafichePath, Grafiche);
            ListinoGraficheManager grafiche = new ListinoGraficheManager();
            // It writes to HaltoPath.ListinoGrafichePath and loads from
            // ZentazoPath.ListinoGrafichePath with the root name "listinografiche", and the assert
            // expects that load to succeed.
            Assert.True(grafiche.LoadFromXML(ZentazoPath.ListinoGrafichePath, new string[] { "listinografiche" }));
            return grafiche;
        }

        [Fact]
        public void ThePriceListLoadsFromItsFileAndGivesTheFormatsById()
        {
            File.WriteAllText(ZentazoPath.ListinoPath, Listino);
            ListinoManager listino = new ListinoManager();

            // The root names array must match the file's root element, which is "listino" here.
            Assert.True(listino.LoadFromXML(ZentazoPath.ListinoPath, new string[] { "listino" }));

            Assert.True(listino.IsListinoCaricato);
            // Lookup is by the node's Formato value, 2400, not by its name or position: it finds
            // the "Rigida" node, priced 6.
            NodoValueFormatoInfo copertina = listino.GetNodoByFormato(2400);
            Assert.Equal("Copertina rigida", copertina.NomeFormato);
            Assert.Equal(6f, copertina.Prezzo);
            Assert.Equal(29.9f, listino.GetNodoByFormato(2369).Prezzo);
            // The version node the update check compares with the server's.
            Assert.Equal(12, ((NodoValueInt)listino.GetListaNodi("Versione").Single()).Valore);
            // A format the list does not hold: null, not a failed cast.
            Assert.Null(listino.GetNodoByFormato(9999));
        }

        [Fact]
        public void ADamagedPriceListIsReportedAndLeftUnloaded()
        {
            // Replacing the Type of both ValueFormatoInfo nodes with an unknown one makes the
            // whole load fail.
            File.WriteAllText(ZentazoPath.ListinoPath, Listino.Replace("Type=\"ValueFormatoInfo\"", "Type=\"Sconosciuto\""));
            ListinoManager listino = new ListinoManager();

            Assert.False(listino.LoadFromXML(ZentazoPath.ListinoPath, new string[] { "listino" }));

            Assert.False(listino.IsListinoCaricato);
            // Error 1 is what ListinoManager records for this failed load.
            Assert.Equal(1, listino.UltimoErrore.IdErrore);
        }

        [Fact]
        public void TheGraphicsListLoadsWithTheFormatDetailsAndGivesEachGraphicItsFiles()
        {
            ListinoGraficheManager grafiche = CaricaGrafiche();

            // As the start does: the detail rows of each format.
            DetailsFormatoRaggruppato dettaglio = grafiche.GetDetailsGruppiFormati("DetailsFormato").Single();
            Assert.Equal(2369, dettaglio.IDFormato);
            // Riga1 is empty in the file, yet the first detail row reads "Prezzo".
            Assert.Equal("Prezzo", dettaglio.RigaDettaglio1);
            Assert.Equal("Copertina rigida", dettaglio.RigaDettaglio2);
            Assert.Equal("24 pagine", dettaglio.RigaDettaglio3);
            // PrezzoRiga2 holds 6, and it comes back as a string formatted with "C2" in the
            // current culture. That is why the expected value is built the same way, not written
            // out.
            Assert.Equal(6f.ToString("C2"), dettaglio.PrezzoDettaglio2);

            GraficaWithImage stella = grafiche.GetGraficaElements(501);
            Assert.Equal(501, stella.IDGrafica);
            Assert.Equal("Stella", stella.Nomegrafica);
            Assert.Equal(2369, stella.IDFormato);
            // The IDFile values follow the number in each file name: 501.png gives 501, 601.png
            // gives 601 and 701.xml gives 701.
            Assert.Equal("501.png", stella.GraficaInfo.NomeFile);
            Assert.Equal(501, stella.GraficaInfo.IDFile);
            Assert.Equal(SyncFileType.ftGrafica, stella.GraficaInfo.TipoFile);
            Assert.Equal(601, stella.MascheraInfo.IDFile);
            // Stella has no second mask node, so Maschera2Info stays null and is not an empty
            // object.
            Assert.Null(stella.Maschera2Info);
            Assert.True(stella.HasLayout);
            Assert.Equal("701.xml", stella.LayoutInfo.NomeFile);
            Assert.Equal(701, stella.LayoutInfo.IDFile);
            Assert.Equal(SyncFileType.ftSysLayout, stella.LayoutInfo.TipoFile);
            // Set by Stella's Zoom node with value "1".
            Assert.True(stella.MustZoomPreview);
            // The "Novita" marker sits on the folder: every graphic in it is new.
            Assert.True(stella.Novita);

            // An id that no graphic holds gives null.
            Assert.Null(grafiche.GetGraficaElements(999));
        }

        [Fact]
        public void AGraphicsLayoutGivenAsTextIsNoFileAndTheTextLayoutNodeWins()
        {
            ListinoGraficheManager grafiche = CaricaGrafiche();

            GraficaWithImage albero = grafiche.GetGraficaElements(502);
            // Albero's Layout is a ValueString, not a Synkable node, so it yields no layout file.
            // Its TextLayout value comes back unescaped, as "<testo/>".
            Assert.False(albero.HasLayout);
            Assert.Null(albero.LayoutInfo);
            Assert.Equal("<testo/>", albero.TextLayout);
            Assert.True(albero.Novita);
            // Albero has no GraficaDontCare node, so GraficaInfo is null.
            Assert.Null(albero.GraficaInfo);

            GraficaWithImage oro = grafiche.GetGraficaElements(503);
            // IsTop and DiTendenza with value "1" set IsTopTen and IsTendenza.
            Assert.True(oro.IsTopTen);
            Assert.True(oro.IsTendenza);
            // Cornici has no Novita marker, and Oro has no Zoom node, so both flags are false.
            Assert.False(oro.Novita);
            Assert.False(oro.MustZoomPreview);
        }

        [Fact]
        public void AGraphicIsFoundByItsTrimmedTagAndCountedUnderItsPath()
        {
            ListinoGraficheManager grafiche = CaricaGrafiche();

            // Stella's tag is stored as " stella " with spaces, and the plain "stella" still finds
            // it.
            Assert.Equal(501, grafiche.GetGraficaElements("stella").IDGrafica);
            Assert.Null(grafiche.GetGraficaElements("luna"));

            // Nested folders are walked; NoSilver graphics count too; a filter keeps those holding a node of that name.
            Assert.Equal(3, grafiche.GetNumGrafiche("Sfondi"));
            // Sub-paths are joined with NodoManager.Separatore. Traced: Sfondi holds Stella and
            // Albero under Natale plus Oro under Cornici, which makes 3. Natale alone holds 2, and
            // only Stella has a Zoom node, which makes 1.
            Assert.Equal(2, grafiche.GetNumGrafiche("Sfondi" + NodoManager.Separatore + "Natale"));
            Assert.Equal(1, grafiche.GetNumGrafiche("Sfondi", "Zoom"));
            // A path that does not exist counts 0, with no exception.
            Assert.Equal(0, grafiche.GetNumGrafiche("Bordi"));
        }
    }
}
