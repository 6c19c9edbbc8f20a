/*
 * Checks that the effects catalogue, written by XmlSerializer as a list of the base type
 * AppEffetti, reads back with each derived type and its fields intact, and that the tag enums give
 * several names to one value. The catalogue test first skips itself when WPF cannot be found, and
 * only then calls the separate method that builds the list, so the WPF-holding types are touched
 * only after the check has passed. The enum tests need no WPF and pass pairs of names that must
 * compare equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CommonData;
using FxTool.DataModel;
using Xunit;

namespace FxToolDataModel.Tests
{
    public class CatalogoTests
    {
        /// <summary>
        /// AppEffetti holds WPF types (Effect, Visibility): under Mono, which has no WPF, the class
        /// cannot load, so the catalogue test runs only where WPF is.
        /// </summary>
        private static void SoloConWpf()
        {
            // Type.GetType with an assembly-qualified name returns null when that assembly cannot
            // be loaded, and Skip.If then reports the test as skipped, not failed.
            Skip.If(Type.GetType("System.Windows.Media.Effects.Effect, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null,
                "WPF (PresentationCore) is not available here");
        }

        /// <summary>
        /// SkippableFact is needed so that the exception thrown by Skip.If is shown as a skip;
        /// under a plain Fact it would count as a failure.
        /// </summary>
        [SkippableFact]
        public void CatalogoScrittoConXmlSerializerSiRileggeIntero()
        {
            // The check must come first: if WPF is missing, the test is skipped before the method
            // that uses the WPF-holding types is reached.
            SoloConWpf();
            RoundTripCatalogo();
        }

        // Kept apart so that the WPF types are only loaded after the check above.
        private static void RoundTripCatalogo()
        {
            // One item of each derived type, in a fixed order, because the assertions below read
            // the list back by position.
            var catalogo = new List<AppEffetti>
            {
                new AppEffettiDM { Titolo = "Vintage_Seppia", TitoloBreve = "Seppia", PathIco = "seppia.png", tagFxApp = TagFxApp.SepiaEffect, IsTop = true, PrioritaTop = 2, PrioritaViraggi = 1, PathFileImgTop = "top.png" },
                new AppCorniciDM { Titolo = "Polaroid", Nodo = "Cornici", Categoria = "Classiche", PathFileImgTop = "pola.png", PathFileMaschera = "pola_m.png",
                                   GraficawithImage = new GraficaWithImage { IDGrafica = 12, Nomegrafica = "pola", Categoria = "Classiche", GraficaInfo = new FileDownloadInfo { IDFile = 12, NomeFile = "12.png", TipoFile = SyncFileType.ftGrafica } } },
                new AppFiltriDM { Titolo = "Nebbia", Categoria = "Meteo" },
                new AppMaschereDM { Titolo = "Cuore", PathFileMaschera = "cuore.png" },
                new AppMultiFotoDM { Titolo = "Cover Flow", tagFxApp = TagFxApp.CoverFlow, MinFoto = 3, MaxFoto = 11, PathAnteprima = "coverflow.jpg" },
            };

            // The serializer is built for the base type only, with no extra types passed, so
            // reading back the derived types shows that the model itself declares them to
            // XmlSerializer.
            var serializer = new XmlSerializer(typeof(List<AppEffetti>));
            var writer = new StringWriter();
            serializer.Serialize(writer, catalogo);
            // Full round trip through a string: what is written is exactly what is read.
            var letto = (List<AppEffetti>)serializer.Deserialize(new StringReader(writer.ToString()));

            // Comparing the runtime types item by item shows that each item keeps its derived
            // type.
            Assert.Equal(new[] { typeof(AppEffettiDM), typeof(AppCorniciDM), typeof(AppFiltriDM), typeof(AppMaschereDM), typeof(AppMultiFotoDM) },
                         letto.ConvertAll(a => a.GetType()));
            // Only the title "Vintage_Seppia" was set, so the expected category "Vintage" comes
            // from the model, not from a written field.
            Assert.Equal("Vintage", letto[0].CategoriaInner);
            // SepiaEffect was written and fx_Seppia is expected, so the two names must be the same
            // value.
            Assert.Equal(TagFxApp.fx_Seppia, letto[0].tagFxApp);
            Assert.True(letto[0].IsTop);
            Assert.Equal(1, letto[0].PrioritaViraggi);
            Assert.Equal("top.png", letto[0].PathFileImgTop);
            Assert.Equal("pola_m.png", letto[1].PathFileMaschera);
            Assert.Equal(12, letto[1].GraficawithImage.IDGrafica);
            Assert.Equal("12.png", letto[1].GraficawithImage.GraficaInfo.NomeFile);
            // The family is read from the model of a frame item; Cornici is expected for the
            // AppCorniciDM written with Nodo "Cornici".
            Assert.Equal(TagFxFamiglia.Cornici, letto[1].GetTagFamiglia());
            Assert.Equal("Meteo", letto[2].CategoriaInner);
            Assert.Equal("cuore.png", letto[3].PathFileMaschera);
            var multi = (AppMultiFotoDM)letto[4];
            // CoverFlow was written and mf_CoverFlow is expected: two names for one value.
            Assert.Equal(TagFxApp.mf_CoverFlow, multi.tagFxApp);
            Assert.Equal(3, multi.MinFoto);
            Assert.Equal(11, multi.MaxFoto);
            Assert.Equal("coverflow.jpg", multi.PathAnteprima);
        }

        /// <summary>
        /// The program writes tags under several names; stored catalogues keep the first-commit
        /// name of each value, and read back to the same value.
        /// </summary>
        [Fact]
        public void TagSalvatiConIlNomeOriginaleESiRileggono()
        {
            // Each tag is given under a later name, and the XML is expected to hold another name
            // of the same value.
            var tags = new[] { TagFxApp.Pioggia, TagFxApp.AppPola17, TagFxApp.IconePaesaggi, TagFxApp.NoEffect, TagFxApp.Action };
            var serializer = new XmlSerializer(typeof(TagFxApp[]));
            var writer = new StringWriter();
            serializer.Serialize(writer, tags);
            string xml = writer.ToString();

            // XmlSerializer writes an enum by a member name, so the text shows which name is
            // stored: Pioggia as fx_Pioggia, AppPola17 as fx_Polaroid, IconePaesaggi as mf_Sparse,
            // NoEffect as Nulla.
            Assert.Contains(">fx_Pioggia<", xml);
            Assert.Contains(">fx_Polaroid<", xml);
            Assert.Contains(">mf_Sparse<", xml);
            Assert.Contains(">Nulla<", xml);
            // Array equality compares the values, so reading back under any of the names still
            // passes.
            Assert.Equal(tags, (TagFxApp[])serializer.Deserialize(new StringReader(xml)));
        }

        /// <summary>
        /// The catalogue is built with one set of names (003's view models) and read with another
        /// (004's elements, 007's layouts, the effects bar): each pair must be the same value.
        /// </summary>
        [Theory]
        [InlineData(TagFxApp.Polaroid, TagFxApp.AppPola17)]
        [InlineData(TagFxApp.Shadow, TagFxApp.AppDefault16)]
        [InlineData(TagFxApp.Crop, TagFxApp.AppDefaultCrop3)]
        [InlineData(TagFxApp.BAndNEffBorder, TagFxApp.AppBN26)]
        [InlineData(TagFxApp.Reset, TagFxApp.AppBrush46)]
        [InlineData(TagFxApp.IconeMaxiFoto, TagFxApp.MuroDiFoto)]
        [InlineData(TagFxApp.bWall, TagFxApp.BlackWall)]
        [InlineData(TagFxApp.Gocce, TagFxApp.tagWarpQuattro)]
        [InlineData(TagFxApp.NoEffect, TagFxApp.Nessuno)]
        public void NomiDelloStessoEffetto(TagFxApp scritto, TagFxApp letto)
        {
            // Enum equality compares the underlying values, so passing two names proves they stand
            // for one value.
            Assert.Equal(scritto, letto);
        }

        /// <summary>
        /// The family enum has the same aliasing, including names that differ only in case, such as
        /// Cornici and cornici.
        /// </summary>
        [Theory]
        [InlineData(TagFxFamiglia.Cornici, TagFxFamiglia.cornici)]
        [InlineData(TagFxFamiglia.Filtri, TagFxFamiglia.Filtro)]
        [InlineData(TagFxFamiglia.Tendenza, TagFxFamiglia.di_tendenza)]
        public void NomiDellaStessaFamiglia(TagFxFamiglia aperta, TagFxFamiglia confrontata)
        {
            Assert.Equal(aperta, confrontata);
        }

        /// <summary>
        /// The category names used by the effects bar must equal those in the catalogue.
        /// </summary>
        [Theory]
        [InlineData(TagFxCategoria.TopTen, TagFxCategoria.Normale)]
        [InlineData(TagFxCategoria.Viraggi, TagFxCategoria.BiancoeNero)]
        [InlineData(TagFxCategoria.Speciali, TagFxCategoria.Astratto)]
        public void LaBarraDegliEffettiMostraLeCategorieDelCatalogo(TagFxCategoria barra, TagFxCategoria catalogo)
        {
            Assert.Equal(barra, catalogo);
        }
    }
}
