/*
 * Tests the order model. They cover how Ordine sums its amounts, its pockets and its linked
 * orders, which files it lists for the order and for upload, and how a photo backup copies images.
 * They also check that the cart, saved books and product information come through an XmlSerializer
 * round trip or a Clona copy intact. The page-count tests build small books from a cover and pages
 * in given states. Each test instance creates a fresh temporary folder in the constructor, and
 * Dispose deletes it with its contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using CommonData;
using Xunit;

namespace CommonData.Tests
{
    /// <summary>Job 3: the order's amounts and files, the cart and saved books as files, book page counts.</summary>
    public class OrderModelTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CommonDataTests_" + Guid.NewGuid().ToString("N"));

        public OrderModelTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void TheTotalAddsTheOrderItsPocketsAndItsLinkedOrders()
        {
            var ordine = new Ordine();
            ordine.ImportoDettordine.IDFormato = 101;
            ordine.ImportoDettordine.ImportoNetto = 20;
            ordine.ImportoDettordine.Sconto = 5;
            ordine.ImportoCopertina.ImportoNetto = 7;
            var pocket = new Pocket();
            pocket.ImportoPocket.ImportoNetto = 3;
            pocket.ImportoCopertina.Sconto = 1;
            ordine.LibriPocket.Add(pocket);
            var amico = new Ordine();
            amico.ImportoDettordine.ImportoNetto = 4;
            ordine.OrdineFriend = amico;
            // Counted only while the custom cover order is set.
            ordine.ImportoCopertinaPersonalizzata.ImportoNetto = 100;

            // Net amounts are 20 + 7 + 3 + 4 = 34 and discounts are 5 + 1 = 6; the general total
            // is their sum, 40, and the custom cover's 100 is not included.
            Assert.Equal(40, ordine.CalcolaImportoGenerale(), 6);
            Assert.Equal(34, ordine.TotaleDettordine.ImportoNetto, 6);
            Assert.Equal(6, ordine.TotaleDettordine.Sconto, 6);
            // The totals carry the format ID that was set on ImportoDettordine.
            Assert.Equal(101, ordine.TotaleDettordine.IDFormato);
            Assert.True(ordine.TotaleDettordine.IsVisible);

            // Computing again does not count anything twice.
            Assert.Equal(40, ordine.CalcolaImportoGenerale(), 6);

            // A linked order the customer declined stays set but is no longer charged.
            var scatola = new Ordine();
            scatola.ImportoDettordine.ImportoNetto = 9;
            ordine.OrdineScatola = scatola;
            // The box order's 9 joins as soon as it is set: 40 + 9 = 49.
            Assert.Equal(49, ordine.CalcolaImportoGenerale(), 6);
            ordine.OrdineFriendInserito = false;
            ordine.OrdineScatolaInserito = false;
            // With both linked orders declined, their 4 and 9 drop out: 49 - 13 = 36.
            Assert.Equal(36, ordine.CalcolaImportoGenerale(), 6);
        }

        [Fact]
        public void UploadListAddsTheThumbnailAndCoverFilesToTheOrdersFiles()
        {
            var ordine = new Ordine { DirectoryBase = dir };
            ordine.FileLibroWrk = new H5FileInfo(Path.Combine(dir, "libro.pyxml")) { TipologiaFile = TipoFile.Libro };
            ordine.Files.Add(new H5FileInfo("foto1.jpg") { TipologiaFile = TipoFile.Immagine });
            ordine.Files.Add(new H5FileInfo("font.ttf") { TipologiaFile = TipoFile.Font });

            // Only Immagine entries count as images, so the font is left out.
            Assert.Equal(new[] { "foto1.jpg" }, ordine.getListaFileImmagini().Select(x => x.FileName));
            // The order's list puts the working book file first, then Files in their order.
            Assert.Equal(new[] { Path.Combine(dir, "libro.pyxml"), "foto1.jpg", "font.ttf" }, ordine.getListaFilePerOrdine().Select(x => x.FileName));

            // The upload list leaves out the book file, and it appends thumbnail, cover and
            // front-cover entries to Files, which takes Files from 2 entries to 5.
            List<FileTransferInfo> upload = ordine.getListaFilePerUpload();
            Assert.Equal(new[] { TipoFile.Immagine, TipoFile.Font, TipoFile.Miniature, TipoFile.Copertina, TipoFile.CopertinaAnteriore },
                upload.Select(x => x.TipologiaFile).ToArray());
            Assert.Equal(ordine.PathImmagineCopertina, upload[3].FileName);
            Assert.Equal(5, ordine.Files.Count);

            // A resend asks again: the thumbnail and cover go once.
            Assert.Equal(upload.Select(x => x.FileName), ordine.getListaFilePerUpload().Select(x => x.FileName));
            // Still 5, because the second call finds the three entries already present and adds
            // none.
            Assert.Equal(5, ordine.Files.Count);
        }

        [Fact]
        public void APhotoBackupKeepsTwoPhotosOfTheSameNameFromDifferentFolders()
        {
            MonoPresentationCore.Ensure();
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // XDG_CONFIG_HOME points at the test folder during the backup; the finally block
            // restores the old value even when an assert fails, so later tests do not inherit it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                var ordine = new Ordine { TypeComposer = TipoComposer.Silver, DataCreazione = new DateTime(2024, 5, 1, 10, 30, 0) };
                ordine.FormatoType = TipoFormato.Foto;
                foreach (string cartella in new[] { "mare", "monti" })
                {
                    Directory.CreateDirectory(Path.Combine(dir, cartella));
                    // Each file's content is its folder's name, so the copies can be told apart
                    // after the backup.
                    File.WriteAllText(Path.Combine(dir, cartella, "IMG_0001.jpg"), cartella);
                    ordine.Files.Add(new H5FileInfo(Path.Combine(dir, cartella, "IMG_0001.jpg")) { TipologiaFile = TipoFile.Immagine });
                }

                ordine.BackupFotoBRIVOBEX("Rossi");
                List<string> copie = ordine.getListaFileImmagini().Select(x => x.FileName).ToList();
                // The image list now names the copies, and reading them gives mare then monti, so
                // one IMG_0001.jpg did not overwrite the other.
                Assert.Equal(new[] { "mare", "monti" }, copie.Select(File.ReadAllText));

                // A second backup keeps the copies it made.
                ordine.BackupFotoBRIVOBEX("Rossi");
                // The names match those after the first backup, so the second backup made no new
                // copies and renamed nothing.
                Assert.Equal(copie, ordine.getListaFileImmagini().Select(x => x.FileName));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
            }
        }

        /// <summary>
        /// Serialises the value to path, creating or overwriting the file, then reads a new object
        /// graph back from it, so the result shares no instances with the value passed in.
        /// </summary>
        private static T RoundTrip<T>(T value, string path)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var f = new FileStream(path, FileMode.Create))
                serializer.Serialize(f, value);
            using (var f = new FileStream(path, FileMode.Open))
                return (T)serializer.Deserialize(f);
        }

        [Fact]
        public void TheCartFileKeepsTheOrdersAndTheirProductInformation()
        {
            var ordine = new Ordine { DirectoryBase = Path.Combine(dir, "libro1"), NumeroCopie = 3 };
            // Plain values, lists, nested objects, enums and a date are set together, so one round
            // trip checks each kind.
            ordine.Info = new ItemInformation
            {
                IDFormato = 101,
                Titolo = "Fotolibro 20x20",
                FormatoType = TipoFormato.Libro,
                Prezzo = 19.9f,
                HasInserto = TipoInserto.TastoPromo,
                CopieCombo = "1|5|10",
                LIDGraficaTop = new List<string> { "7", "8" },
            };
            ordine.Info.FormatiCarta.Add("Lucida_1");
            ordine.Info.PromozioneEvento.PrezzoPromo = 14.9f;
            ordine.Info.PromozioneEvento.DataFine = new DateTime(2030, 1, 31);
            ordine.Files.Add(new H5FileInfo("foto1.jpg") { TipologiaFile = TipoFile.Immagine });
            var carrello = new Carrello { IDCarrello = "C-1" };
            carrello.Ordini.Add(ordine);

            Carrello letto = RoundTrip(carrello, Path.Combine(dir, "carrello.xml"));

            Assert.Equal("C-1", letto.IDCarrello);
            Ordine o = Assert.Single(letto.Ordini);
            Assert.Equal(3, o.NumeroCopie);
            Assert.Equal(ordine.DirectoryBase, o.DirectoryBase);
            Assert.Equal(101, o.Info.IDFormato);
            Assert.Equal("Fotolibro 20x20", o.Info.Titolo);
            Assert.Equal(TipoFormato.Libro, o.Info.FormatoType);
            Assert.Equal(19.9f, o.Info.Prezzo);
            Assert.Equal(TipoInserto.TastoPromo, o.Info.HasInserto);
            // CopieCombo is kept as one '|'-separated string, and the split shows that all three
            // counts survived.
            Assert.Equal(new[] { "1", "5", "10" }, o.Info.CopieCombo.Split('|'));
            Assert.Equal(new[] { "7", "8" }, o.Info.LIDGraficaTop);
            Assert.Equal(new[] { "Lucida_1" }, o.Info.FormatiCarta);
            Assert.Equal(14.9f, o.Info.PromozioneEvento.PrezzoPromo);
            Assert.Equal(new DateTime(2030, 1, 31), o.Info.PromozioneEvento.DataFine);
            Assert.Equal("foto1.jpg", Assert.Single(o.Files).FileName);
        }

        [Fact]
        public void SavedBooksReadBackAndJoinTheCartByFolder()
        {
            var salvati = new LibriSalvati();
            // The three saved books differ by one flag each: a is sent, c is hidden from the list,
            // and b keeps the defaults.
            salvati.Ordini.Add(new Ordine { DirectoryBase = Path.Combine(dir, "a"), Inviato = true });
            salvati.Ordini.Add(new Ordine { DirectoryBase = Path.Combine(dir, "b") });
            salvati.Ordini.Add(new Ordine { DirectoryBase = Path.Combine(dir, "c"), VisibileInLista = false });

            LibriSalvati letti = RoundTrip(salvati, Path.Combine(dir, "libri.xml"));
            Assert.Equal(3, letti.Ordini.Count);
            // The counts are read from the deserialised copy, so they also show that Inviato and
            // VisibileInLista survive the file.
            Assert.Equal(1, letti.LibriAttiviCount);
            Assert.Equal(1, letti.LibriOrdinatiCount);
            Assert.Equal(2, letti.OrdiniLibriCount);

            var carrello = new Carrello();
            // This order shares b's folder but is a separate instance, so Assert.Same below shows
            // it was replaced and not updated.
            carrello.Ordini.Add(new Ordine { DirectoryBase = Path.Combine(dir, "b") });
            carrello.CaricaOrdini(letti);
            // The saved book of the cart's folder takes the place of the order read from the cart; the others stay out.
            Assert.Same(letti.Ordini[1], Assert.Single(carrello.Ordini));
            Assert.DoesNotContain(letti.Ordini[0], carrello.Ordini);
            Assert.DoesNotContain(letti.Ordini[2], carrello.Ordini);
        }

        [Fact]
        public void ProductInformationCopiesAreIndependent()
        {
            var info = new ItemInformation { IDFormato = 5, LIDGraficaTop = new List<string> { "1" } };
            info.FormatiCarta.Add("Silk1");
            info.ImgFrame.NomeFile = "cornice.png";
            // Clona gives new list, frame and promotion objects and carries plain values such as
            // IDFormato over, so edits on the copy leave the original unchanged.
            ItemInformation copia = info.Clona();
            copia.FormatiCarta.Add("Silk2");
            copia.LIDGraficaTop.Add("2");
            copia.ImgFrame.NomeFile = "altra.png";
            copia.PromozioneEvento.PrezzoPromo = 1;

            Assert.Equal(5, copia.IDFormato);
            Assert.Equal(new[] { "Silk1" }, info.FormatiCarta);
            Assert.Equal(new[] { "1" }, info.LIDGraficaTop);
            Assert.Equal("cornice.png", info.ImgFrame.NomeFile);
            // The original's promotional price stays at its default of 0.
            Assert.Equal(0f, info.PromozioneEvento.PrezzoPromo);
        }

        /// <summary>
        /// The first state goes to the cover and each further state to a page, in order; stati[0]
        /// is read, so at least one state is needed.
        /// </summary>
        private static CalroBex.LibriElement.Libro LibroDi(TipoFaceOff faceOff, params IStatoPage[] stati)
        {
            var libro = new CalroBex.LibriElement.Libro { Property = new LibroProperty { HasFaceOffPers = faceOff } };
            libro.Pagine.Add(new Copertina { Tipo = BaseType.Copertina, PageStato = stati[0] });
            foreach (IStatoPage stato in stati.Skip(1))
                libro.Pagine.Add(new Page { Tipo = BaseType.Pagina, PageStato = stato });
            return libro;
        }

        [Fact]
        public void PageCountsLeaveOutTheCoverAndTheEmptyPages()
        {
            // The cover is WritedFull, followed by four pages: WritedFull, Unedited, Special and
            // WritedSX.
            var libro = LibroDi(TipoFaceOff.Nessuno, IStatoPage.WritedFull, IStatoPage.WritedFull, IStatoPage.Unedited, IStatoPage.Special, IStatoPage.WritedSX);
            int vuote;
            // Two pages are reported empty, each labelled with a zero-padded three-digit number.
            Assert.Equal(new[] { "Pag.: 003", "Pag.: 004" }, libro.ContaPagineVuote(out vuote));
            Assert.Equal(2, vuote);
            // PagineCompilate counts all four pages here whatever their state, while
            // NumeroPagineCompilate gives 2.
            Assert.Equal(4, libro.PagineCompilate);
            Assert.Equal(2, libro.NumeroPagineCompilate());
            Assert.True(libro.IsCopertinaCompilata);

            // A personalised face-off takes one more page out; an unedited cover is not compiled.
            libro = LibroDi(TipoFaceOff.Griffe, IStatoPage.Unedited, IStatoPage.WritedFull, IStatoPage.WritedFull);
            // Two written pages, less one for the face-off, give 1.
            Assert.Equal(1, libro.PagineCompilate);
            Assert.False(libro.IsCopertinaCompilata);
        }
    }
}
