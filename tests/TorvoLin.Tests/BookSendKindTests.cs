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
        [Fact]
        public void TheShippedPhotoBookIsSentAsABookWithItsPagesAndLayout()
        {
            ListinoManager listino = SampleDataTests.ListinoServito();
            ListaProdottiVetrina formati = new ListaProdottiVetrina();
            formati.CaricaDaNodi(listino.GetListaElementi("Libri", (int)FamigliaFormato.Fotolibro, false) as IEnumerable<ProductInfo>, string.Empty);

            Ordine ordine = new Ordine();
            ordine.Info = formati.Single(x => x.ItemInfo.IDFormato == 2369).ItemInfo.Clona();
            // Libro: the book's files (getListaFilePerUpload); Fotolibro: its photos only, with no layout nor FineInvioOrdine.
            Assert.Equal(TipoFormato.Libro, ordine.FormatoType);
            Assert.NotEqual(TipoFormato.Fotolibro, ordine.FormatoType);
        }
    }
}
