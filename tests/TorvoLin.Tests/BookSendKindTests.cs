using System;
using System.Collections.Generic;
using System.Linq;
using CalroBex;
using CalroBex.StoreElement;
using CommonData;
using TorvoLin.Data;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The kind OrdiniUploadManager.InviaOrdineLibro reads to choose what it sends (the manager itself holds H5Main: WPF).
    /// </summary>
    public class BookSendKindTests
    {
        /// <summary>A new order of the shipped photo book, as OrdineManager.CreaNuovoOrdine makes it from the store's product.</summary>
        private static Ordine LibroServito()
        {
            ListinoManager listino = SampleDataTests.ListinoServito();
            ListaProdottiVetrina formati = new ListaProdottiVetrina();
            formati.CaricaDaNodi(listino.GetListaElementi("Libri", (int)FamigliaFormato.Fotolibro, false) as IEnumerable<ProductInfo>, string.Empty);
            return new Ordine { Info = formati.Single(x => x.ItemInfo.IDFormato == 2369).ItemInfo.Clona() };
        }

        [Fact]
        public void TheShippedPhotoBookIsSentAsABookWithItsPagesAndLayout()
        {
            Ordine ordine = LibroServito();
            // Libro: the book's files (getListaFilePerUpload); Fotolibro: its photos only, with no layout nor FineInvioOrdine.
            Assert.Equal(TipoFormato.Libro, ordine.FormatoType);
            Assert.NotEqual(TipoFormato.Fotolibro, ordine.FormatoType);
        }

        [Fact]
        public void ALoCreiamoNoiOrderIsSentWithItsPhotosAndItsInfoFile()
        {
            // The store's "Lo creiamo noi" pick (ProductInfoList, RaggruppamentoControl) sets the composer; the composer's cart
            // button adds each photo as a plain H5FileInfo.
            Ordine ordine = LibroServito();
            ordine.TypeComposer = TipoComposer.CreatoPerTe;
            ordine.Files.Add(new H5FileInfo { FileName = "foto1.jpg", InfoFoto = new FotoInfo() });

            // Altro: the photos (getListaFileImmagini) and <IDFormato>_infogenerali.xml are uploaded, then OrdFoto_Complete.
            Assert.Equal(TipoFormato.Altro, ordine.FormatoType);
            Assert.Equal(ordine.Files, ordine.getListaFileImmagini());
        }
    }
}
