/*
 * Saves and loads carts, upload carts, the saved-books collection and single orders as XML files.
 * After loading, the readers rebuild links that the XML does not carry: orders are attached
 * through CaricaOrdini, and format, cover, suitcase and frame nodes are looked up again in
 * App.Listino by their stored ids. The writers for carts and the saved-books collection report
 * failure through a bool and the shared UltimoErrore. Saving the saved-books collection reads the
 * file back through LibriSalvatiFromXML until the counts match, and that read makes a backup copy
 * as a side effect.
 */
namespace TorvoLin.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Windows;
    using CalroBex.StoreElement;
    using CalroBex;
    using System.Xml.Serialization;
    using CommonData;


    /// <summary>
    /// UltimoErrore is static and shared by every caller. Failures set IdErrore 3 and the exception
    /// message, and no method here resets it after a success, so it can still describe an earlier
    /// failure.
    /// </summary>
    public class StoreHelper
    {
        // [Ultimo errore 10.09.2012]
        public static Errore UltimoErrore = new Errore() { IdErrore = 0, Descrizione = "Tutto OK" };

        // [Metodo pubblico che salva il carrello in formato struttura XML 10.09.2012]
        public static bool CarrelliUploadToXML(CarrelliUpload cart, string filePath)
        {
            // Any exception from serializing or opening the file turns into false, with the
            // message stored in UltimoErrore.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CarrelliUpload));
                using (FileStream f = new FileStream(filePath, System.IO.FileMode.Create))
                {
                    serializer.Serialize(f, cart);
                }
                return true;
            }
            catch (Exception ex)
            {
                UltimoErrore.IdErrore = 3;
                UltimoErrore.Descrizione = ex.Message;
                return false;
            }
        }


        public static CarrelliUpload CarrelliUploadFromXML(string filePath, LibriSalvati libriSalvati)
        {
            // A missing file gives null. Deserialization exceptions are not caught here and reach
            // the caller.
            if (!File.Exists(filePath))
            {
                return null;
            }
            CarrelliUpload cart = null;
            XmlSerializer serializer = new XmlSerializer(typeof(CarrelliUpload));
            using (FileStream f = new FileStream(filePath, System.IO.FileMode.Open))
            {
                cart = (CarrelliUpload)serializer.Deserialize(f);
            }

            cart.CaricaOrdini(libriSalvati);

            return cart;
        }



        // [Metodo pubblico che salva il carrello in formato struttura XML 27.03.2012]
        public static bool CarrelloToXML(Carrello cart, string filePath)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Carrello));
                using (FileStream f = new FileStream(filePath, System.IO.FileMode.Create))
                {
                    serializer.Serialize(f, cart);
                }
                return true;
            }
            catch (Exception ex)
            {
                UltimoErrore.IdErrore = 3;
                UltimoErrore.Descrizione = ex.Message;
                return false;
            }
        }

        // [Metodo pubblico che ricava il carrello dalla struttura XML 05.07.2012 up30.3.2012]
        public static Carrello CarrelloFromXML(string pathCarrello, LibriSalvati libriSalvati)
        {
            if (!File.Exists(pathCarrello)) return null;

            Carrello cart = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Carrello));
            using (FileStream f = new FileStream(pathCarrello, System.IO.FileMode.Open))
            {
                cart = (Carrello)serializer.Deserialize(f);
            }

            // Orders are linked to the saved books through CaricaOrdini before the price list
            // nodes are reattached below.
            cart.CaricaOrdini(libriSalvati);


            foreach (Ordine ord in cart.Ordini)
            {
                // The format type is taken from the price list node, except for Lab_Mobilis or
                // orders without a node, which keep their stored type.
                if (ord.Info.FormatoType != TipoFormato.Lab_Mobilis && ord.GetNodoformato() != null)
                    ord.Info.FormatoType = (TipoFormato)ord.GetNodoformato().Fotografico;

                // An id of 0 or less leaves the node unset. The suitcase colour is taken from
                // IDColoreCopertina, the same id the cover uses.
                if (ord.IDCopertina > 0)
                {
                    ord.Copertina = App.Listino.GetNodoByFormato(ord.IDCopertina);
                    ord.Copertina.DescColore = CopertineManager.GetColoreCopertina(ord.IDColoreCopertina);
                }

                if (ord.IDValigia > 0)
                {
                    ord.Valigia = App.Listino.GetNodoByFormato(ord.IDValigia);
                    ord.Valigia.DescColore = CopertineManager.GetColoreValigia(ord.IDColoreCopertina);
                }

                if (ord.IDCornice > 0)
                {
                    ord.Cornice = App.Listino.GetNodoByFormato(ord.IDCornice);
                    ord.Cornice.DescColore = CopertineManager.GetColoreCopertina (ord.IDColoreCornice);
                }
            }

            return cart;

        }



        public static bool LibriSalvatiToXML(LibriSalvati libSalvati, string filePath)
        {
            // Orders with a ChiaveMultimateria are removed from the caller's collection itself, so
            // they are missing in memory as well as in the file.
            if (libSalvati != null)
            {
            var list = libSalvati.Ordini.Where(x=>!string.IsNullOrEmpty(x.ChiaveMultimateria)).ToList();

            foreach (var item in list)   libSalvati.Ordini.Remove(item);
            }

            // A null collection, or one that was never marked Caricato, is not written.
            if (libSalvati == null || !libSalvati.Caricato)
            {
                return false;
            }
            try
            {
                // If a freshly constructed LibriSalvati already reports the same OrdiniLibriCount,
                // that fresh instance is the one serialized, and the method returns before the
                // retry loop.
                var testCaricamento = new LibriSalvati();
                if(testCaricamento.OrdiniLibriCount == libSalvati.OrdiniLibriCount)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LibriSalvati));
                    using (FileStream f = new FileStream(filePath, System.IO.FileMode.Create))
                    {
                        serializer.Serialize(f, testCaricamento);
                        return true;
                    }
                }
                // Orders without a DirectoryBase are hidden. LibriSalvatiFromXML drops hidden
                // orders, so these disappear at the next load.
                foreach (var item in libSalvati.Ordini) {
                    if (string.IsNullOrEmpty(item.DirectoryBase))
                        item.VisibileInLista = false;
                }
                // Writes and reads back at most 5 times until the reloaded count matches. The
                // method returns true even when all 5 attempts end with different counts. Each
                // read-back can also refresh the .bak copy.
                var tryCount = 5;
                while (testCaricamento.OrdiniLibriCount != libSalvati.OrdiniLibriCount && tryCount > 0)
                {
                    tryCount--;
                    XmlSerializer serializer = new XmlSerializer(typeof(LibriSalvati));
                    using (FileStream f = new FileStream(filePath, System.IO.FileMode.Create))
                    {
                        serializer.Serialize(f, libSalvati);
                    }
                    testCaricamento = LibriSalvatiFromXML(filePath);
                }

                    return true;
            }
            catch (Exception ex)
            {
                // After any failure above, one plain write is tried. If that fails too, the first
                // exception's message is recorded and false is returned.
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LibriSalvati));
                    using (FileStream f = new FileStream(filePath, System.IO.FileMode.Create))
                    {
                        serializer.Serialize(f, libSalvati);
                    }
                    return true;
                }
                catch
                {
                    UltimoErrore.IdErrore = 3;
                    UltimoErrore.Descrizione = ex.Message;
                    return false;
                }



               
            }
        }

        public static LibriSalvati LibriSalvatiFromXML(string pathLibSaved)
        {
            // A missing file yields an empty collection already marked Caricato, so
            // LibriSalvatiToXML will accept it for saving.
            if (!File.Exists(pathLibSaved)) return new LibriSalvati() { Caricato = true }; ;

            LibriSalvati libSaved = null;
            try
            {

                XmlSerializer serializer = new XmlSerializer(typeof(LibriSalvati));
                var delete = new List<Ordine>();
                using (FileStream f = new FileStream(pathLibSaved, System.IO.FileMode.Open))
                {
                    libSaved = (LibriSalvati)serializer.Deserialize(f);
                }
                libSaved.Caricato = true;
                delete = new List<Ordine>();
                // The format type is replaced whenever a node exists, with no Lab_Mobilis
                // exception, and covers and suitcases are attached here without a colour
                // description.
                foreach (var tmpOrder in libSaved.Ordini)
                {
                    if (tmpOrder.GetNodoformato() != null)
                    {
                        tmpOrder.Info.FormatoType = (TipoFormato)tmpOrder.GetNodoformato().Fotografico;
                        if (tmpOrder.IDCopertina > 0)
                        {
                            tmpOrder.Copertina = App.Listino.GetNodoByFormato(tmpOrder.IDCopertina);

                        }

                        if (tmpOrder.IDValigia > 0)
                        {
                            tmpOrder.Valigia = App.Listino.GetNodoByFormato(tmpOrder.IDValigia);
                        }
                    }

                    if (!tmpOrder.VisibileInLista)
                    {
                        delete.Add(tmpOrder);
                    }

                }
                foreach (var tmpOrder in delete)
                {
                    libSaved.Ordini.Remove(tmpOrder);
                }
                // The backup overwrites any earlier one and copies the file on disk, not the
                // filtered list. Replace acts on every ".xml" in the path, so "libri.xml" becomes
                // "libri.xml.bak". No copy is made when no book orders remain.
                if (libSaved.OrdiniLibriCount > 0)
                    File.Copy(pathLibSaved, pathLibSaved.Replace(".xml", ".xml.bak"), true);

                return libSaved;
            }
            catch (Exception)
            {
                // On any failure an empty collection is returned without setting Caricato, unlike
                // the missing-file case.
                libSaved = new LibriSalvati();
            }
            return libSaved;
        }

        public static Ordine OrdineFromXML(string pathOrdine)
        {
            // A missing file gives null. No nodes are reattached, and deserialization exceptions
            // reach the caller.
            if (!File.Exists(pathOrdine)) return null;

            Ordine ord = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Ordine));
            using (FileStream f = new FileStream(pathOrdine, System.IO.FileMode.Open))
            {
                ord = (Ordine)serializer.Deserialize(f);
            }


            return ord;
        }
    }
}
