/*
 * Tests cover layout against a price list that each test instance writes to its own temporary
 * folder and loads into a NodoManager. The constructor builds two settings pools under
 * TipoGrafia/CoverInfoAggiuntive and three formats: 401 uses pool Quadrato and also has a cover
 * and page settings, 402 uses Storto with its 45-degree logo, and 403 names no pool. Dispose
 * deletes the folder. The tests check the logo and text rectangles from GetCoverAddendum, the
 * error texts for missing data, the cover facts, the first page position, format lookup and
 * override measures.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CalroBex;
using CommonData;
using Xunit;
using static CommonData.Tests.PriceLists;

namespace CommonData.Tests
{
    /// <summary>Job 2: where the logo and text boxes go on a cover, the cover's facts, format lookup.</summary>
    public class CoverGeometryTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit builds one instance per test, so each test writes and
        /// deletes a folder of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CommonDataTests_" + Guid.NewGuid().ToString("N"));
        private readonly NodoManager nm = new NodoManager();

        public CoverGeometryTests()
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "listino.xml");
            // Quadrato's negative InfoTextDistRightEdge does not show in the text box's X, which
            // the tests find centred; Storto's 45-degree logo is there to trigger the rotation
            // error.
            System.IO.File.WriteAllText(path, Document(
                Folder("TipoGrafia",
                    Folder("CoverInfoAggiuntive",
                        Folder("Quadrato",
                            Flt("LogoDistRightEdge", 3), Flt("LogoDistBottomEdge", 2), Flt("LogoWidth", 10), Flt("LogoHeight", 5),
                            Flt("InfoTextDistRightEdge", -1), Flt("InfoTextDistBottomEdge", 6), Flt("InfoTextWidth", 20), Flt("InfoTextHeight", 4),
                            File("imgLogoPY", "logo.png", 1), Int("LogoRotazione", 90), Str("InfoTextLayout", "sotto")),
                        Folder("Storto",
                            Flt("LogoDistRightEdge", 3), Flt("LogoDistBottomEdge", 2), Flt("LogoWidth", 10), Flt("LogoHeight", 5),
                            Flt("InfoTextDistRightEdge", 1), Flt("InfoTextDistBottomEdge", 1), Flt("InfoTextWidth", 2), Flt("InfoTextHeight", 2),
                            File("imgLogoPY", "logo.png", 1), Int("LogoRotazione", 45)))),
                Folder("Libri",
                    Formato("Quadrato30", 401, 2, 1, Str("CoverInfoAggiuntive", "Quadrato"),
                        Copertina(62, 31, 7300, 3660, 120, 45, 300),
                        Folder("Proprieta", Str("Copertina", "RIG")),
                        Int("PosPrimaPagina", 1), Int("Pagina", 2)),
                    Formato("Storto30", 402, 2, 1, Str("CoverInfoAggiuntive", "Storto")),
                    Formato("SenzaInfo", 403, 2, 1, Str("Tags", "Libri")))));
            // LoadFromXML returns false on a list it cannot read, and the last error's description
            // becomes the failure message.
            Assert.True(nm.LoadFromXML(path, new[] { "listino" }), nm.UltimoErrore.Descrizione);
        }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Outer is the whole 60 by 30 cover; Inner sits 2 and 1 in from its sides, so Inner's
        /// right edge is 58 and its bottom is 29.
        /// </summary>
        private static readonly RectangleF Outer = new RectangleF(0, 0, 60, 30);
        private static readonly RectangleF Inner = new RectangleF(2, 1, 56, 28);

        [Fact]
        public void BoxesGoOnTheFrontHalfOfACoverWithASpine()
        {
            string detail = "";
            // With a 4-unit spine the logo's right edge lands at (60 - 4) / 2 = 28 and its bottom
            // on Inner's bottom: X = 28 - 3 - 10 = 15 and Y = 29 - 2 - 5 = 22.
            List<DataRect> boxes = CoverInfoAggiuntive.GetCoverAddendum(nm, 401, Outer, Inner, 4, 0, ref detail);
            Assert.Equal("Ok", detail);

            Assert.Equal(TipoDataRect.Logo, boxes[0].Tipologia);
            Assert.Equal(new RectangleF(15, 22, 10, 5), boxes[0].Area);
            Assert.Equal("logo.png", boxes[0].SynkableImage);
            Assert.Equal(90, boxes[0].Rotate);

            // The text box is centred on the front half: (2*60 - 56 - 4) / 4 less half its width.
            Assert.Equal(TipoDataRect.Testo, boxes[1].Tipologia);
            // Y = 29 - 6 - 4 = 19, so the text ends InfoTextDistBottomEdge above Inner's bottom.
            Assert.Equal(new RectangleF(5, 19, 20, 4), boxes[1].Area);
            // For a text box, SynkableImage carries the InfoTextLayout value and not an image
            // name.
            Assert.Equal("sotto", boxes[1].SynkableImage);
        }

        [Fact]
        public void WithoutASpineTheBoxesUseTheWholeWidthAndRotationSwapsTheSides()
        {
            string detail = "";
            List<DataRect> boxes = CoverInfoAggiuntive.GetCoverAddendum(nm, 401, Outer, Inner, 0, 0, ref detail);
            // With no spine the logo's right edge is Inner's right edge, so X = 58 - 3 - 10 = 45;
            // the text is centred on 30, so X = 30 - 10 = 20.
            Assert.Equal(new RectangleF(45, 22, 10, 5), boxes[0].Area);
            Assert.Equal(new RectangleF(20, 19, 20, 4), boxes[1].Area);

            boxes = CoverInfoAggiuntive.GetCoverAddendum(nm, 401, Outer, Inner, 4, 0, ref detail, true);
            // The true argument turns the 90-degree logo, which swaps it to 5 by 10; the same edge
            // distances give X = 28 - 3 - 5 = 20 and Y = 29 - 2 - 10 = 17.
            Assert.Equal(new RectangleF(20, 17, 5, 10), boxes[0].Area);

            // With flaps the centre of the front half moves: (2*2 + 60 - 4) / 4 less half the width.
            boxes = CoverInfoAggiuntive.GetCoverAddendum(nm, 401, Outer, Inner, 4, 2, ref detail);
            // The formula gives (4 + 56) / 4 = 15 here, which is the same centre as without flaps,
            // so X stays 15 - 10 = 5.
            Assert.Equal(5f, boxes[1].Area.X, 3);
        }

        [Fact]
        public void MissingSettingsOrAnOddRotationGiveNoBoxes()
        {
            string detail = "";
            // An unknown format gives null, not an empty list, and the reason is left in detail.
            Assert.Null(CoverInfoAggiuntive.GetCoverAddendum(nm, 999, Outer, Inner, 4, 0, ref detail));
            Assert.Equal("Nessun nodo presente per il fmt scelto", detail);

            // Format 403 names no pool; CheckCoverInfoAddendum gives the same answer as a bool.
            Assert.Null(CoverInfoAggiuntive.GetCoverAddendum(nm, 403, Outer, Inner, 4, 0, ref detail));
            Assert.Equal("Pool di Settaggi non trovato", detail);
            Assert.False(CoverInfoAggiuntive.CheckCoverInfoAddendum(nm, nm.GetNodoByFormato(403)));
            Assert.True(CoverInfoAggiuntive.CheckCoverInfoAddendum(nm, nm.GetNodoByFormato(401)));

            // Storto's 45-degree logo fails only when rotation is asked for; without rotation the
            // same pool still gives boxes.
            Assert.Null(CoverInfoAggiuntive.GetCoverAddendum(nm, 402, Outer, Inner, 4, 0, ref detail, true));
            Assert.Equal("Logo: Errore Gestione Rotazione", detail);
            Assert.NotNull(CoverInfoAggiuntive.GetCoverAddendum(nm, 402, Outer, Inner, 4, 0, ref detail, false));
        }

        [Fact]
        public void CoverFactsComeFromTheFormatsCover()
        {
            string detail = "";
            CoverFacts facts;
            // The detail text here is "OK", while GetCoverAddendum writes "Ok", so the comparison
            // must match that case.
            Assert.True(CoverInfoAggiuntive.GetCoverFacts(nm.GetNodoByFormato(401), out facts, ref detail, null));
            Assert.Equal("OK", detail);
            // Each fact is the matching argument of Copertina(62, 31, 7300, 3660, 120, 45, 300) in
            // the price list, taken in order.
            Assert.Equal(62, facts.dCoverClientWidth, 3);
            Assert.Equal(31, facts.dCoverClientHeight, 3);
            Assert.Equal(7300, facts.dCoverResampleWidth, 3);
            Assert.Equal(3660, facts.dCoverResampleHeight, 3);
            Assert.Equal(120, facts.dCoverResampleXoffset, 3);
            Assert.Equal(45, facts.dCoverResampleYoffest, 3);
            Assert.Equal(300, facts.iCoverDPI);

            Assert.False(CoverInfoAggiuntive.GetCoverFacts(nm.GetNodoByFormato(403), out facts, ref detail, null));
            Assert.Equal("Nodo [Copertina] non presente", detail);
        }

        [Fact]
        public void FirstPagePositionFollowsTheBookAndClientVersions()
        {
            string copertina = "";
            int pos = -1;
            Nodo libro = nm.GetNodoByFormato(401);
            CoverInfoAggiuntive.GetposPrimaPagina(libro, 5, 0, ref copertina, ref pos);
            Assert.Equal("RIG", copertina);
            Assert.Equal(2, pos); // "Pagina" wins over the older "PosPrimaPagina"

            pos = -1;
            CoverInfoAggiuntive.GetposPrimaPagina(libro, 4, 41, ref copertina, ref pos);
            Assert.Equal(-1, pos); // older books and clients keep the caller's value

            // Format 403 has neither Proprieta nor page settings, so copertina, still "RIG" from
            // the first call, becomes "NO", and pos is set to 0 instead of being kept.
            CoverInfoAggiuntive.GetposPrimaPagina(nm.GetNodoByFormato(403), 5, 50, ref copertina, ref pos);
            Assert.Equal("NO", copertina);
            Assert.Equal(0, pos);
        }

        [Fact]
        public void FormatsAreFoundByIdOrBySpreadSize()
        {
            var a4 = new BookFormats.Formato { ID = "A4", WT = 21, HT = 29.7, WD = 42 };
            var q30 = new BookFormats.Formato { ID = "Q30", WT = 30, HT = 30, WD = 60 };
            var formati = new List<BookFormats.Formato> { a4, q30 };

            // Lookup by ID ignores case, and an ID that is not in the list gives null.
            Assert.Same(q30, BookFormats.GetFormato(formati, "q30"));
            Assert.Null(BookFormats.GetFormato(formati, "A5"));
            // Lookup by size matches without being exact: 42.8 by 29 finds A4, whose spread width
            // is 42 and height 29.7.
            Assert.Same(a4, BookFormats.GetFormato(formati, new SizeF(42.8f, 29f)));

            // A size that matches nothing still returns a Formato, with a null ID and a spread
            // width of 2 * 25 = 50.
            var ignoto = BookFormats.GetFormato(formati, new SizeF(25, 20));
            Assert.Null(ignoto.ID);
            Assert.Equal(50, ignoto.WD, 3);

            var zoom = BookFormats.GetZoomFormati(BookFormats.A4, BookFormats.A5);
            Assert.Equal(14.85 / 21, zoom.ScalaX, 6);
            Assert.Equal(21 / 29.7, zoom.ScalaY, 6);
        }

        [Fact]
        public void AnOverrideMeasureInMillimetresGivesTheSheetAndSurfaceInCentimetres()
        {
            // The text holds two width;height pairs in millimetres, split by '|': the surface is
            // 300 by 200 and the sheet is 280 by 180.
            var misura = new CommonData.Libro.OverridePage("300;200|280;180");
            Assert.Equal(new SizeF(30, 20), misura.SuperficieCM);
            // The sheet is centred on the surface: ((30 - 28) / 2, (20 - 18) / 2) = (1, 1).
            Assert.Equal(new RectangleF(1, 1, 28, 18), misura.FoglioCM);
        }
    }
}
