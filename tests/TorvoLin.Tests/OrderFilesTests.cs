/*
 * Exercises StoreHelper's XML order files in the Ordini folder under
 * ZentazoPath.ZentazoFolderBase. The cart and the saved projects are written by StoreHelper and
 * read back here with a plain XmlSerializer of their own type. The upload list is written and read
 * by StoreHelper, and the reader is given the saved projects to resolve each order against. The
 * failure test uses StoreHelper.UltimoErrore, which is static, so each test that checks it resets
 * or sets it first.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CalroBex.StoreElement;
using CommonData;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The program's order files in Ordini: the cart (_cart.xml), the saved projects (_libSalvati.xml) and the list of orders
    /// to upload (_upload.xml), through StoreHelper. (Reading the cart and the saved projects back looks their covers up in
    /// App.Listino, so CarrelloFromXML and LibriSalvatiFromXML, and the read-back check of a non-empty save, are WPF only.)
    /// </summary>
    public class OrderFilesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// CartellaDati, and Dispose releases it when that test ends.
        /// </summary>
        private readonly CartellaDati dati = new CartellaDati();
        private readonly string ordini;

        public OrderFilesTests()
        {
            // The writers do not create missing folders, as the failure test shows, so Ordini has
            // to exist before any test writes into it.
            ordini = Path.Combine(ZentazoPath.ZentazoFolderBase, "Ordini");
            Directory.CreateDirectory(ordini);
        }

        public void Dispose()
        {
            dati.Dispose();
        }

        /// <summary>
        /// Orders are matched by DirectoryBase as plain strings, so the written orders and the
        /// expected values must both build their paths with this helper.
        /// </summary>
        private string Progetto(string nome)
        {
            return Path.Combine(ordini, nome);
        }

        [Fact]
        public void TheCartIsWrittenToItsFile()
        {
            Carrello carrello = new Carrello { IDCarrello = "C-7" };
            carrello.Ordini.Add(new Ordine { DirectoryBase = Progetto("libro1"), NumeroCopie = 2 });
            string file = Path.Combine(ordini, "_cart.xml");

            // A true result only says the write succeeded; the read-back below checks what reached
            // the file.
            Assert.True(StoreHelper.CarrelloToXML(carrello, file));

            Carrello letto;
            using (FileStream f = File.OpenRead(file))
                letto = (Carrello)new XmlSerializer(typeof(Carrello)).Deserialize(f);
            Assert.Equal("C-7", letto.IDCarrello);
            Ordine ordine = Assert.Single(letto.Ordini);
            Assert.Equal(Progetto("libro1"), ordine.DirectoryBase);
            Assert.Equal(2, ordine.NumeroCopie);
        }

        [Fact]
        public void AnOrderFileThatCannotBeWrittenIsReportedAsTheLastError()
        {
            string cartella = Path.Combine(ordini, "manca");

            // The "manca" folder is never created, so the write fails: it returns false and sets
            // error 3 with a description other than the success text.
            Assert.False(StoreHelper.CarrelloToXML(new Carrello(), Path.Combine(cartella, "_cart.xml")));
            Assert.Equal(3, StoreHelper.UltimoErrore.IdErrore);
            Assert.NotEqual("Tutto OK", StoreHelper.UltimoErrore.Descrizione);

            // UltimoErrore is shared static state; resetting IdErrore to 0 proves that the 3
            // checked next comes from the upload writer and is not left over from the cart.
            StoreHelper.UltimoErrore.IdErrore = 0;
            Assert.False(StoreHelper.CarrelliUploadToXML(new CarrelliUpload(), Path.Combine(cartella, "_upload.xml")));
            Assert.Equal(3, StoreHelper.UltimoErrore.IdErrore);
            // Neither failed writer made the folder on its way.
            Assert.False(Directory.Exists(cartella));
        }

        [Fact]
        public void TheUploadListIsReadBackAsTheSavedProjectsThemselvesWithEachInsertAfterItsBook()
        {
            // Caricato must be true for LibriSalvatiToXML to write (see the test below); here it
            // marks the list the upload reader resolves against.
            LibriSalvati salvati = new LibriSalvati { Caricato = true };
            Ordine libro = new Ordine { DirectoryBase = Progetto("libro") };
            Ordine inserto = new Ordine { DirectoryBase = Progetto("inserto") };
            libro.OrdineInserto = inserto;
            Ordine calendario = new Ordine { DirectoryBase = Progetto("calendario") };
            salvati.Ordini.Add(libro);
            salvati.Ordini.Add(new Ordine { DirectoryBase = Progetto("altro") });
            salvati.Ordini.Add(calendario);

            // The cart to upload holds new Ordine objects that carry only folder paths, written in
            // the order calendario, libro, cancellato.
            Carrello daInviare = new Carrello { IDCarrello = "U-1" };
            daInviare.Ordini.Add(new Ordine { DirectoryBase = Progetto("calendario") });
            daInviare.Ordini.Add(new Ordine { DirectoryBase = Progetto("libro") });
            daInviare.Ordini.Add(new Ordine { DirectoryBase = Progetto("cancellato") });
            CarrelliUpload upload = new CarrelliUpload();
            upload.CarrelliUp.Add(daInviare);
            string file = Path.Combine(ordini, "_upload.xml");

            Assert.True(StoreHelper.CarrelliUploadToXML(upload, file));
            // Traced: the result follows the saved list's order, not the upload file's. That gives
            // libro, then the insert hung on it, then calendario. "altro" was never queued, and
            // "cancellato" has no saved project.
            CarrelliUpload letto = StoreHelper.CarrelliUploadFromXML(file, salvati);

            // The saved projects' own objects, in their order; a folder with no saved project is left out.
            Carrello carrello = Assert.Single(letto.CarrelliUp);
            Assert.Equal("U-1", carrello.IDCarrello);
            Assert.Equal(new[] { libro, inserto, calendario }, carrello.Ordini);
        }

        [Fact]
        public void NoUploadListGivesNone()
        {
            // A missing upload file yields null, not an empty CarrelliUpload, so callers must
            // check for null.
            Assert.Null(StoreHelper.CarrelliUploadFromXML(Path.Combine(ordini, "_upload.xml"), new LibriSalvati()));
        }

        [Fact]
        public void TheSavedProjectsAreNotWrittenBeforeTheyHaveLoaded()
        {
            LibriSalvati salvati = new LibriSalvati();
            salvati.Ordini.Add(new Ordine { DirectoryBase = Progetto("libro") });
            salvati.Ordini.Add(new Ordine { DirectoryBase = Progetto("multi"), ChiaveMultimateria = "M1" });
            string file = Path.Combine(ordini, "_libSalvati.xml");

            // Caricato is left at its default here, and the save is refused with false.
            Assert.False(StoreHelper.LibriSalvatiToXML(salvati, file));

            Assert.False(File.Exists(file));
            // Multi-material orders leave the live list all the same.
            Assert.Equal(new[] { Progetto("libro") }, salvati.Ordini.Select(o => o.DirectoryBase));
        }

        [Fact]
        public void SavedProjectsWithNoneVisibleAreWrittenAsAnEmptyList()
        {
            LibriSalvati salvati = new LibriSalvati { Caricato = true };
            salvati.Ordini.Add(new Ordine { DirectoryBase = Progetto("nascosto"), VisibileInLista = false });
            string file = Path.Combine(ordini, "_libSalvati.xml");

            // Hidden orders are left out, but the file is still written and the call reports
            // success.
            Assert.True(StoreHelper.LibriSalvatiToXML(salvati, file));

            LibriSalvati letto;
            using (FileStream f = File.OpenRead(file))
                letto = (LibriSalvati)new XmlSerializer(typeof(LibriSalvati)).Deserialize(f);
            Assert.Empty(letto.Ordini);
        }
    }
}
