/*
 * Builds Ordine objects in three ways. CreaNuovoOrdine makes a new order with its own GUID-named
 * folder under the orders directory. ClonaOrdineFriend makes a companion order that reuses the
 * parent's folder, book file and cover thumbnails. RicreaOrdine rebuilds an order around an
 * existing folder. Each stores the result of info.Clona() and points the book file at a name
 * derived from the format ID.
 */
using System;
using System.Drawing;
using System.Windows;
using System.IO;
using System.Xml.Serialization;
using EffectLibrary;
using MultiFotoFXLibrary;
using Point = System.Windows.Point;
using CommonData;
using CalroBex;
using CalroBex.StoreElement;

namespace TorvoLin.Manager
{
    public class OrdineManager
    {
        public static Ordine CreaNuovoOrdine(ItemInformation info)
        {
            string gid = Guid.NewGuid().ToString();
            // The uppercased GUID gives each new order its own folder, which is created if it is
            // missing.
            string directoryName = App.GetDirectory(H5SyncFileType.Ordini) + "\\" + gid.ToUpper();

            if (!System.IO.Directory.Exists(directoryName))
                System.IO.Directory.CreateDirectory(directoryName);

            Ordine ord = new Ordine();

            // For FormatBreveLong, this overwrites the caller's info.Titolo with DesBreve before
            // cloning, so the caller's object changes too.
            if (info.FormatoType == TipoFormato.FormatBreveLong) info.Titolo = info.DesBreve;
            ord.DirectoryBase = directoryName;
            ord.Info = info.Clona();
            ord.Info.Titolo = info.Titolo;
            // The book file is named after the format, so format 57 gives "57.xml" inside the
            // order folder.
            ord.FileLibro.FileName = directoryName + "\\" + info.IDFormato.ToString() + ".xml";
            
            ord.NodoFormato = App.Listino.GetNodoByFormato(info.IDFormato);

            ord.MostraCopertina = App.MySettings.MostraCopertina;

            return ord;
        }

        public static Ordine ClonaOrdineFriend(ItemInformation info, Ordine OrdinePadre)
        {
            Ordine ord = new Ordine();

            if (info.FormatoType == TipoFormato.FormatBreveLong) info.Titolo = info.DesBreve;
            ord.DirectoryBase = OrdinePadre.DirectoryBase;
            ord.Info = info.Clona();
            ord.Info.Titolo = info.Titolo;
            ord.FileLibro = OrdinePadre.FileLibro;
            
            ord.NodoFormato = App.Listino.GetNodoByFormato(info.IDFormato);
            // Copies scale with the parent order: 3 parent copies with a CopieStep of 2 gives 6.
            ord.NumeroCopie = OrdinePadre.NumeroCopie * ord.Info.CopieStep;

            ord.IsImported = OrdinePadre.IsImported;
            
            ord.OrdineFriendInserito = true;
            ord.PathMiniaturaCopertina = OrdinePadre.PathMiniaturaCopertina;
            ord.PathMiniaturaCopertinaA = OrdinePadre.PathMiniaturaCopertinaA;
            ord.PathMiniaturaCopertinaP = OrdinePadre.PathMiniaturaCopertinaP;

            return ord;
        }

        /// <summary>
        /// Only the folder, the info and the book file name are set; NodoFormato and
        /// MostraCopertina are not restored, and the folder is neither checked nor created.
        /// </summary>
        public static Ordine RicreaOrdine(ItemInformation info, string dir)
        {
            Ordine ord = new Ordine();
            ord.DirectoryBase = dir; 
            ord.Info = info.Clona();
            ord.FileLibro.FileName = dir + "\\" + info.IDFormato.ToString() + ".xml";

            return ord;
        }

    }
}
