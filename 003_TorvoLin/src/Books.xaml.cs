/*
 * Converts a saved photo book order to a new format by reading the old order's book and
 * thumbnails, creating a fresh book for the new order and carrying content over page by page into
 * the new order's folder. ChangeFormato walks the new page list with index i while j advances
 * through the old pages. Page XAML is copied unchanged when the last-page widths match and
 * rescaled with PageBaseManager.ScalaPagina otherwise; pages with no old counterpart get a blank
 * canvas XAML and a drawn blank thumbnail. Thumbnails are collected in an in-memory zip keyed by
 * new page index and saved as Miniature/_min.xps. The book XML, cover preview images, order
 * counters and photo list are then written, and the order is handed to ModificaLibro.
 */
#pragma warning disable CS1591
#pragma warning disable CS1573
#pragma warning disable CS0108
#pragma warning disable CS1570
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;
namespace TorvoLin
{    
    public partial class H5Main : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Rebuilds the book of oldord in the layout of ord. Both orders must already have their
        /// DirectoryBase folders, and the old folder must hold listaFoto.xml, FotoMaps.xml,
        /// listaPDF.xml and Miniature/_min.xps. Several files in the new folder are overwritten,
        /// and both orders and App.ActiveOrdine are changed along the way.
        /// </summary>
        private void ChangeFormato(CalroBex.StoreElement.Ordine ord, CalroBex.StoreElement.Ordine oldord)
        {
            // A null order stops the whole conversion before any file is touched; the user only
            // sees a message box.
            if ((ord == null) || (oldord == null))
            {
                MessageBox.Show("Attenzione problema nela crezione del nuovo libro verifica che il tuo sistema di sicurezza non blocchi il programma.\nSe il problema persiste contattare il customer care");
                return;
            }
            
            // Clears lsorderschange and shows the conversion panel before the slow file and page
            // work starts.
            this.lsorderschange.Clear();            
            this.brdCambioFormato.Visibility = Visibility.Visible;

            // The three XML lists are copied with overwrite set to true, so any lists already in
            // the new folder are replaced by the old order's lists. A missing source file makes
            // CopyTo throw here.
            FileInfo listafotofile = new FileInfo(System.IO.Path.Combine(oldord.DirectoryBase, "listaFoto.xml"));
            listafotofile.CopyTo(System.IO.Path.Combine(ord.DirectoryBase, "listaFoto.xml"), true);
            FileInfo listamapfile = new FileInfo(System.IO.Path.Combine(oldord.DirectoryBase, "FotoMaps.xml"));
            listamapfile.CopyTo(System.IO.Path.Combine(ord.DirectoryBase, "FotoMaps.xml"), true);
            FileInfo listaPDFfile = new FileInfo(System.IO.Path.Combine(oldord.DirectoryBase, "listaPDF.xml"));
            listaPDFfile.CopyTo(System.IO.Path.Combine(ord.DirectoryBase, "listaPDF.xml"), true);
            
            // App.ActiveOrdine points at oldord only while the old book is read; it is set to ord
            // before the new book is built and stays on ord for the rest of the method.
            App.ActiveOrdine = oldord;

            CalroBex.LibriElement.Libro libroold = CalroBex.LibriElement.LibroManager.ReadFromXML(oldord.FileLibro.FileName);

            App.ActiveOrdine = ord;

            // The new book takes its format, cover and page override from ord, but the RuotaMisure
            // flag from oldord.
            CalroBex.LibriElement.Libro libro = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, ord.IDFormato, App.IsBrivobex, oldord.RuotaMisure, ord.Copertina, ord.OvveridePages);

            // Old and new last-page surfaces in centimetres are used to scale the old surface with
            // ScaleSizeF. newp is half the leftover width and height converted to pixels at 96
            // DPI. For example, a 30 cm target and a 28 cm scaled width give (30 - 28) * 96 / 2.54
            // / 2, about 37.8 px, as the horizontal offset passed to ScalaPagina.
            System.Drawing.SizeF frontespiziooldsize = new System.Drawing.SizeF((float)(libroold.Pagine[libroold.Pagine.Count - 1].Modello.SuperficieCM.Width), (float)(libroold.Pagine[libroold.Pagine.Count - 1].Modello.SuperficieCM.Height));
            System.Drawing.SizeF dstSize = ImageUtility.ImageGeometry.ScaleSizeF(frontespiziooldsize, libro.Pagine[libro.Pagine.Count - 1].Modello.SuperficieCM.Width, libro.Pagine[libro.Pagine.Count - 1].Modello.SuperficieCM.Width);
            Point newp = new Point((libro.Pagine[libro.Pagine.Count - 1].Modello.SuperficieCM.Width - dstSize.Width) * 96d / 2.54d / 2.0, (libro.Pagine[libro.Pagine.Count - 1].Modello.SuperficieCM.Height - dstSize.Height) * 96d / 2.54d / 2.0);

            #region Primapagina
            int j = 0;
            CalroBex.LibriElement.FaceOff fo = null;
            CalroBex.LibriElement.FaceOff fcopy = null;
            CalroBex.LibriElement.Copertina cop = null;


            // The scan stops as soon as both a FaceOff and a Copertina have been seen. If either
            // kind is absent, the loop runs over every page, and fo ends up holding the last
            // FaceOff met, or null.
            foreach (CalroBex.LibriElement.PageBase pb in libroold.Pagine)
            {
                if (pb is CalroBex.LibriElement.FaceOff)
                {
                    fo = (CalroBex.LibriElement.FaceOff)pb;
                }
                if (pb is CalroBex.LibriElement.Copertina)
                {
                    cop = (CalroBex.LibriElement.Copertina)pb;
                }
                if (fo != null && cop != null) {break;} 
            }
            
            // When the new format has a cover, a XAML clone of the first page is appended at the
            // end of the list, and j becomes 1 so the FaceOff inserted next goes to index 1.
            // Without a cover, cop is cleared so the old cover is not reused.
            if (libro.CopertinaType != CommonData.CopertinaTypes.No_Copertina)
            {
                CalroBex.LibriElement.PageBase primapagina = CommonData.CloneManager.XamlClone<CalroBex.LibriElement.PageBase>(libro.Pagine[0]);
                libro.Pagine.Add(primapagina);
                j++;
            }
            else
            {
                cop = null;
            }
            // A FaceOff page is added only for FaceOff types other than the two No_ values. Its
            // model is cloned from the current last page, which is the page appended just above
            // when a cover exists. Otherwise fo is cleared so old FaceOff content is ignored.
            if (libro.Property.HasFaceOffPers != CommonData.TipoFaceOff.No_FaceOff && libro.Property.HasFaceOffPers != CommonData.TipoFaceOff.No_FaceOffPro)
            {
                fcopy = new CalroBex.LibriElement.FaceOff();
                fcopy.Modello = libro.Pagine[libro.Pagine.Count - 1].Modello.Clone();
                libro.Pagine.Insert(j, fcopy);
            }
            else
            {
                fo = null;
            }
            // fcopy cannot be null here: fo survives only when the branch above created fcopy. The
            // old FaceOff content is reused only when the FaceOff type, surface and sheet are all
            // equal, so content laid out for another size is never copied.
            if (fo != null && libro.Property.HasFaceOffPers == libroold.Property.HasFaceOffPers && fcopy.Modello.SuperficieCM == fo.Modello.SuperficieCM && fcopy.Modello.FoglioCM == fo.Modello.FoglioCM)
            {
                fcopy.IDPosLogo = fo.IDPosLogo;
                fcopy.IdGraficaDedica = fo.IdGraficaDedica;
                fcopy.PathLogo = fo.PathLogo;
                fcopy.RectAreaFoto = fo.RectAreaFoto;
                fcopy.IDPosLogo = fo.IDPosLogo;
                fcopy.KeyLogo = fo.KeyLogo;
                fcopy.KeyFoto = fo.KeyFoto;
                fcopy.Riga1 = fo.Riga1;
                fcopy.Riga1 = fo.Riga1;
                fcopy.Riga2 = fo.Riga2;
                fcopy.Riga3 = fo.Riga3;
                fcopy.IdGrafica = fo.IdGrafica;
                fcopy.IDGraficaTop = fo.IDGraficaTop;
                fcopy.AbilitaDedica = fo.AbilitaDedica;
                fcopy.DesMese = fo.DesMese;
                fcopy.FaceoffStyle = fo.FaceoffStyle;
                fcopy.Height = fo.Height;
                fcopy.IdFont = fo.IdFont;
                fcopy.IDGraficaBRIVOBEXTop = fo.IDGraficaBRIVOBEXTop;
                fcopy.Layout = fo.Layout;
                fcopy.Materiale = fo.Materiale;
                fcopy.MMOrder = fo.MMOrder;
                fcopy.NomeGraficaTop = fo.NomeGraficaTop;
                fcopy.PageStato = fo.PageStato;
                fcopy.PathFoto = fo.PathFoto;
                fcopy.Professional = fo.Professional;
                fcopy.QuadroRuotato = fo.QuadroRuotato;
                fcopy.Tipo = fo.Tipo;
                fcopy.Width = fo.Width;
                fcopy.Version = fo.Version;
                fcopy.XAML = fo.XAML;
                fcopy.Zoom = fo.Zoom;
                fcopy.NomePagina = fo.NomePagina;
            }
            // Animato_Sfoliato is not one of the No_ types, so fcopy exists here. When the first
            // page is on the right or unset, the FaceOff gets a fixed format id and half the width
            // of both surface and sheet, for example 40 x 20 cm becomes 20 x 20 cm, and is marked
            // Destro_Sfoliato.
            if (libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.Animato_Sfoliato)
            {
                if (ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.Destra || ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.No)
                {
                    fcopy.IdFormato = 10135;
                    fcopy.Modello.SuperficieCM = new System.Drawing.SizeF(fcopy.Modello.SuperficieCM.Width / 2, fcopy.Modello.SuperficieCM.Height);
                    fcopy.Modello.FoglioCM = new System.Drawing.RectangleF(fcopy.Modello.FoglioCM.X, fcopy.Modello.FoglioCM.Y, fcopy.Modello.FoglioCM.Width / 2, fcopy.Modello.FoglioCM.Height);
                    fcopy.FaceoffStyle = CalroBex.LibriElement.FaceOff.StyleType.Destro_Sfoliato;
                }
            }
            #endregion

            // The progress maximum is the page count at this point; pages appended later in the
            // loop still call PerformStep.
            this.pbcmbForm.Value = 0;
            this.pbcmbForm.Minimum = 0;
            this.pbcmbForm.Maximum = libro.Pagine.Count;
            // ro is the ratio of new to old last-page width, for example 30 / 20 = 1.5. Exactly 1
            // means pages are copied verbatim; any other value sends them through ScalaPagina.
            double ro = libro.Pagine[libro.Pagine.Count - 1].Modello.SuperficieCM.Width / libroold.Pagine[libroold.Pagine.Count - 1].Modello.SuperficieCM.Width;
            Canvas canvasnormal = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
            // picked is the serialized XAML of an empty transparent canvas. It is the blank-page
            // content, and later checks compare XAML to it by plain string equality.
            string picked = System.Windows.Markup.XamlWriter.Save(canvasnormal);

            string direcoldmin = System.IO.Path.Combine(oldord.DirectoryBase, "Miniature");
            string direcmin = System.IO.Path.Combine(ord.DirectoryBase, "Miniature");
            if (!Directory.Exists(direcmin))
            {
                Directory.CreateDirectory(direcmin);
            }
            
            // pge is how many pages the main loop walks. It starts from the old page count and
            // drops one for a cover and one for a FaceOff that the new format no longer has, for
            // example 22 becomes 20 when both are dropped.
            int pge = libroold.Pagine.Count;
            if (libroold.CopertinaType != CommonData.CopertinaTypes.No_Copertina && libro.CopertinaType == CommonData.CopertinaTypes.No_Copertina)
            {
                pge--;
            }
            if (libroold.Property.HasFaceOffPers != CommonData.TipoFaceOff.No_FaceOff && libroold.Property.HasFaceOffPers != CommonData.TipoFaceOff.No_FaceOffPro)
            {
                if (libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.No_FaceOff || libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.No_FaceOffPro )
                {
                    pge--;
                }
            }
            // update sets a dependency property on grdAgg; it is always run through the
            // Dispatcher, at Send priority to show the overlay and at Background priority to hide
            // it.
            UpdateDelegate update = new UpdateDelegate(this.grdAgg.SetValue);
            // Entries of the old thumbnail archive are read by position j. This assumes the
            // entries follow the same order as the old pages.
            Ionic.Zip.ZipFile miniatureformastqir = Ionic.Zip.ZipFile.Read(System.IO.Path.Combine(direcoldmin, "_min.xps"));
            List<Ionic.Zip.ZipEntry> zes = new List<Ionic.Zip.ZipEntry>();
            j = 0;
            // primapaginaok makes the cover block run only once, on the first iteration where old
            // pages remain. primsz keeps 200 x 200 unless that block replaces it with the first
            // page's size fitted into 200 x 200.
            bool primapaginaok = false;
            System.Drawing.SizeF primsz = new System.Drawing.SizeF(200, 200);
            double cont = 0;

            this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Send, new object[] { Grid.VisibilityProperty, Visibility.Visible });

            // pgetotte is the page total of the new book plus its cover and FaceOff. It caps how
            // many blank pages the main loop may append.
            int pgetotte = libro.pagineTotali;
            if (libro.CopertinaType != CommonData.CopertinaTypes.No_Copertina)
            {
                pgetotte++;
            }
            if (libro.Property.HasFaceOffPers != CommonData.TipoFaceOff.No_FaceOff && libro.Property.HasFaceOffPers != CommonData.TipoFaceOff.No_FaceOffPro)
            {
                pgetotte++;
            }
            // zf collects the new thumbnails in memory. Each entry is named by the new page index
            // i as text, and the entry Comment holds the thumbnail type.
            using (Ionic.Zip.ZipFile zf = new Ionic.Zip.ZipFile())
            {
                for (int i = 0; i < pge; i = i + 1)
                {
                    // When i reaches the end of the list, Count equals i because each iteration
                    // handles exactly one index. The page appended here therefore lands at index
                    // i. It clones the model of the first page that is neither Copertina nor
                    // FaceOff, and the while loop needs such a page to exist.
                    if (i >= libro.Pagine.Count)
                    {
                        if (i >= pgetotte)
                        {
                            break;
                        }
                        int paginariferimento = 0;
                        while ((libro.Pagine[paginariferimento] is CalroBex.LibriElement.Copertina) || (libro.Pagine[paginariferimento] is CalroBex.LibriElement.FaceOff))
                        {
                            paginariferimento++;
                        }
                        libro.Pagine.Add(new CalroBex.LibriElement.PageBase());
                        libro.Pagine[i].Modello = libro.Pagine[paginariferimento].Modello.Clone();
                        libro.Pagine[i].XAML = picked;
                        libro.Pagine[i].PageStato = CalroBex.LibriElement.IStatoPage.Vuota;
                        libro.Pagine[i].NomePagina = Guid.NewGuid().ToString();
                    }
                    pbcmbForm.PerformStep();
                    cont++;

                    // Creo miniature 
                    double width = libro.Pagine[i].Modello.SuperficieCM.Width * 96d / 2.54;
                    Size s = CommonData.Utility.SizeSafe(width, libro.Pagine[i].Modello.SuperficieCM.Height * 96d / 2.54);
                    // Once the old pages are used up, the new page gets blank XAML and a freshly
                    // drawn thumbnail. The thumbnail type comes from DivisorePagine: No and SI
                    // pick the two Primapagina types, and any other value keeps Fotolibro.
                    if (j >= libroold.Pagine.Count)
                    {
                        MiniatureLibrary.Miniatura.ITipoMiniatura tipominiatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Fotolibro;
                        if (ord.Info.DivisorePagine  == CommonData.IDivisorePagine.No)
                        {
                            tipominiatura = MiniatureLibrary.Miniatura.ITipoMiniatura.PrimapaginaNODivisore;
                        }
                        if (ord.Info.DivisorePagine  == CommonData.IDivisorePagine.SI)
                        {
                            tipominiatura = MiniatureLibrary.Miniatura.ITipoMiniatura.PrimapaginaSIDivisore;
                        }
                        libro.Pagine[i].XAML = picked;
                        libro.Pagine[i].Width = s.Width;
                        libro.Pagine[i].Height = s.Height;
                        // Each thumbnail write first looks for an entry named i, so an index
                        // already written is never added twice.
                        Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                        if (scmin == null)
                        {
                            zf.AddEntry(i.ToString(), disegnaMiniatura(s));
                            // The last of zf.Entries is treated as the entry just added; it gets
                            // the best compression and the thumbnail type as its comment.
                            zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                            zf.Entries.ToList()[zf.Entries.Count - 1].Comment = tipominiatura.ToString();
                        }
                    }
                    else
                    {
                        if (primapaginaok == false)
                        {
                            // The first page size, fitted into 200 x 200, later sizes the two
                            // cover preview rectangles.
                            primsz = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)s.Width, (float)s.Height), 200, 200);
                            primapaginaok = true;
                            if (libro.CopertinaType != CommonData.CopertinaTypes.No_Copertina)
                            {
                                double width2 = libro.Copertina.Modello.SuperficieCM.Width * 96d / 2.54;
                                s = CommonData.Utility.SizeSafe(width2, libro.Copertina.Modello.SuperficieCM.Height * 96d / 2.54);
                                // When the old book starts with a Copertina of identical sheet and
                                // surface, its XAML, zoom and stored thumbnail are reused;
                                // otherwise the cover starts blank. j advances only when an old
                                // Copertina was actually consumed.
                                if (libroold.Pagine[j] is CalroBex.LibriElement.Copertina)
                                {
                                    if (libroold.Pagine[j].Modello.FoglioCM == libro.Copertina.Modello.FoglioCM && libroold.Pagine[j].Modello.SuperficieCM == libro.Copertina.Modello.SuperficieCM)
                                    {
                                        libro.Copertina.XAML = libroold.Pagine[j].XAML;
                                        libro.Copertina.Zoom = libroold.Pagine[j].Zoom;
                                        // The whole old thumbnail entry is read into one buffer
                                        // sized from the stream Length and stored unchanged under
                                        // the new index.
                                        using (Ionic.Crc.CrcCalculatorStream selectedStream = miniatureformastqir.Entries.ToList()[j].OpenReader())
                                        {
                                            // Get the total size of the stream.
                                            byte[] bytes = new byte[selectedStream.Length];
                                            // Read the stream and store the output in bytes.
                                            selectedStream.Read(bytes, 0, bytes.Length);
                                            selectedStream.Close();
                                            Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                                            if (scmin == null)
                                            {
                                                zf.AddEntry(i.ToString(), bytes);
                                                zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                                zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.Copertina.ToString();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        libro.Copertina.XAML = picked;
                                        Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                                        if (scmin == null)
                                        {
                                            zf.AddEntry(i.ToString(), disegnaMiniatura(s));
                                            zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                            zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.Copertina.ToString();
                                        }
                                    }
                                    j = j + 1;
                                }
                                else
                                {
                                    libro.Copertina.XAML = picked;
                                    if (libro.Copertina.XAML == picked)
                                    {
                                        Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                                        if (scmin == null)
                                        {
                                            zf.AddEntry(i.ToString(), disegnaMiniatura(s));
                                            zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                            zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.Copertina.ToString();
                                        }
                                    }
                                }

                                // The new cover object itself is placed at index i, sized to the
                                // cover surface, and the loop moves on without touching the
                                // content-page code below.
                                libro.Pagine[i] = libro.Copertina;
                                libro.Pagine[i].Width = s.Width;
                                libro.Pagine[i].Height = s.Height;
                                continue;
                            }
                        }
                        // A FaceOff in the new book reuses old page j only when an old FaceOff was
                        // kept, fo not null, and page j has the same sheet and surface. This
                        // assumes page j is the old FaceOff at this point.
                        if (libro.Pagine[i] is CalroBex.LibriElement.FaceOff)
                        {
                            if (fo != null)
                            {
                                if (libroold.Pagine[j].Modello.FoglioCM == libro.Pagine[i].Modello.FoglioCM && libroold.Pagine[j].Modello.SuperficieCM == libro.Pagine[i].Modello.SuperficieCM)
                                {
                                    libro.Pagine[i].XAML = libroold.Pagine[j].XAML;
                                    libro.Pagine[i].Zoom = libroold.Pagine[j].Zoom;
                                    using (Ionic.Crc.CrcCalculatorStream selectedStream = miniatureformastqir.Entries.ToList()[j].OpenReader())
                                    {
                                        // Get the total size of the stream.
                                        byte[] bytes = new byte[selectedStream.Length];
                                        // Read the stream and store the output in bytes.
                                        selectedStream.Read(bytes, 0, bytes.Length);
                                        selectedStream.Close();
                                        Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                                        if (scmin == null)
                                        {
                                            zf.AddEntry(i.ToString(), bytes);
                                            zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                            zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOffSemplice.ToString();

                                            // In the Animato_Sfoliato case with the first page on
                                            // the right or unset, the comment is switched to
                                            // FaceOffSfoliatoSemplice, matching the halved FaceOff
                                            // built earlier.
                                            if (libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.Animato_Sfoliato && (ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.Destra || ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.No))
                                            {
                                                zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOffSfoliatoSemplice.ToString();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    libro.Pagine[i].XAML = picked;
                                    Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                                    if (scmin == null)
                                    {
                                        zf.AddEntry(i.ToString(), disegnaMiniatura(s));
                                        zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                        zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOffSemplice.ToString();
                                        if (libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.Animato_Sfoliato)
                                        {
                                            if (ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.Destra || ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.No)
                                            {
                                                zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOffSfoliatoSemplice.ToString();
                                            }
                                        }
                                    }
                                }
                                // j advances past the old FaceOff whether or not its content was
                                // reused.
                                j = j + 1;
                            }
                            else
                            {
                                // With no old FaceOff to reuse, a null XAML becomes blank, and a
                                // thumbnail is drawn only when the XAML is the blank marker. j is
                                // not advanced because no old page was consumed.
                                if (libro.Pagine[i].XAML == null)
                                {
                                    libro.Pagine[i].XAML = picked;
                                }
                                if (libro.Pagine[i].XAML == picked)
                                {
                                    Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                                    if (scmin == null)
                                    {
                                        zf.AddEntry(i.ToString(), disegnaMiniatura(s));
                                        zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                        zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOffSemplice.ToString();
                                        if (libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.Animato_Sfoliato)
                                        {
                                            if (ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.Destra || ord.Info.PosPrimaPagina == CalroBex.PosPrimaPagina.No)
                                            {
                                                zf.Entries.ToList()[zf.Entries.Count - 1].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOffSfoliatoSemplice.ToString();
                                            }
                                        }
                                    }
                                }
                            }

                            libro.Pagine[i].Width = s.Width;
                            // A title page with the right-hand style is half the full page width;
                            // s already comes from the halved model above.
                            if (((CalroBex.LibriElement.FaceOff)libro.Pagine[i]).FaceoffStyle == CalroBex.LibriElement.FaceOff.StyleType.Destro_Sfoliato)
                            {
                                libro.Pagine[i].Width = s.Width;
                            }
                            libro.Pagine[i].Height = s.Height;
                            continue;
                        }
                   
                        // Any Copertina or FaceOff pages still at j are skipped, so ordinary new
                        // pages pair with ordinary old pages in order.
                        while ((libroold.Pagine[j] is CalroBex.LibriElement.Copertina) || (libroold.Pagine[j] is CalroBex.LibriElement.FaceOff))
                        {
                            j = j + 1;
                        }
                        double rc = 1;
                        System.Diagnostics.Trace.TraceInformation("Pagina" + i.ToString());
                        // Equal widths copy XAML, size and zoom as stored. Otherwise ScalaPagina
                        // rebuilds the XAML for ratio ro, target size s and offset newp, and
                        // returns the zoom through rc, which stays 1 if not changed.
                        if (ro == 1)
                        {
                            libro.Pagine[i].XAML = libroold.Pagine[j].XAML;
                            libro.Pagine[i].Width = libroold.Pagine[j].Width;
                            libro.Pagine[i].Height = libroold.Pagine[j].Height;
                            libro.Pagine[i].Zoom = libroold.Pagine[j].Zoom;
                        }
                        else
                        {
                            libro.Pagine[i].XAML = TorvoLin.LibriElement.PageBaseManager.ScalaPagina(libroold.Pagine[j], ro, s, newp, ref rc);
                            libro.Pagine[i].Width = s.Width;
                            libro.Pagine[i].Height = s.Height;
                            libro.Pagine[i].Zoom = rc;
                        }
                        // The old page status is carried over in both branches, and the stored old
                        // thumbnail is reused even when the content was rescaled.
                        libro.Pagine[i].PageStato = libroold.Pagine[j].PageStato;
                        MiniatureLibrary.Miniatura.ITipoMiniatura tipominiatura2 = MiniatureLibrary.Miniatura.ITipoMiniatura.Fotolibro;
                        if (ord.Info.DivisorePagine == CommonData.IDivisorePagine.No)
                        {
                            tipominiatura2 = MiniatureLibrary.Miniatura.ITipoMiniatura.PrimapaginaNODivisore;
                        }
                        if (ord.Info.DivisorePagine == CommonData.IDivisorePagine.SI)
                        {
                            tipominiatura2 = MiniatureLibrary.Miniatura.ITipoMiniatura.PrimapaginaSIDivisore;
                        }
                        using (Ionic.Crc.CrcCalculatorStream selectedStream = miniatureformastqir.Entries.ToList()[j].OpenReader())
                        {
                            byte[] bytes = new byte[selectedStream.Length];
                            selectedStream.Read(bytes, 0, bytes.Length);
                            selectedStream.Close();
                            Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                            if (scmin == null)
                            {
                                zf.AddEntry(i.ToString(), bytes);
                                zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                zf.Entries.ToList()[zf.Entries.Count - 1].Comment = tipominiatura2.ToString();
                            }
                        }

                        j = j + 1;
                    }
                }

                // The number of thumbnails written becomes the start index for the tail loop.
                // Every page from that index to the end is reset to blank XAML, status Vuota and a
                // drawn thumbnail, for example pages 20 to 23 of a 24-page book after 20 were
                // filled.
                pge = zf.Entries.Count;
                for (int i = pge; i < libro.Pagine.Count; i = i + 1)
                {
                    double width2 = libro.Pagine[i].Modello.SuperficieCM.Width * 96d / 2.54;
                    Size s = CommonData.Utility.SizeSafe(width2, libro.Pagine[i].Modello.SuperficieCM.Height * 96d / 2.54);
                    MiniatureLibrary.Miniatura.ITipoMiniatura tipominiatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Fotolibro;
                    if (ord.Info.DivisorePagine == CommonData.IDivisorePagine.No)
                    {
                        tipominiatura = MiniatureLibrary.Miniatura.ITipoMiniatura.PrimapaginaNODivisore;
                    }
                    if (ord.Info.DivisorePagine == CommonData.IDivisorePagine.SI)
                    {
                        tipominiatura = MiniatureLibrary.Miniatura.ITipoMiniatura.PrimapaginaSIDivisore;
                    }
                    libro.Pagine[i].XAML = picked;
                    libro.Pagine[i].Width = s.Width;
                    libro.Pagine[i].Height = s.Height;
                    libro.Pagine[i].PageStato = CalroBex.LibriElement.IStatoPage.Vuota;
                    Ionic.Zip.ZipEntry scmin = zf.Entries.Where(x => x.FileName == i.ToString()).FirstOrDefault();
                    if (scmin == null)
                    {
                        zf.AddEntry(i.ToString(), disegnaMiniatura(s));
                        zf.Entries.ToList()[zf.Entries.Count - 1].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                        zf.Entries.ToList()[zf.Entries.Count - 1].Comment = tipominiatura.ToString();
                    }
                }
                // The archive is written to the new Miniature folder only after every page has an
                // entry, and the book XML is saved right after it.
                zf.Save(System.IO.Path.Combine(direcmin, "_min.xps"));
            }
            CalroBex.LibriElement.LibroManager.SaveXML(ord.FileLibro.FileName, libro);


            // When the old book had a cover, two white bordered rectangles, each half of primsz
            // wide, are drawn side by side. The right one leaves out its left border so the pair
            // shares one middle line.
            if (libroold.CopertinaType != CommonData.CopertinaTypes.No_Copertina)
            {
                Canvas cancop = new Canvas();
                Border b = new Border() { Background = new SolidColorBrush(Colors.White), BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(2) };
                b.Width = primsz.Width / 2;
                b.Height = primsz.Height;

                b.InvalidateArrange();
                b.UpdateLayout();


                Border b2 = new Border() { Background = new SolidColorBrush(Colors.White), BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(0, 2, 2, 2) };
                b2.Width = primsz.Width / 2;
                b2.Height = primsz.Height;
                Canvas.SetLeft(b2, b2.Width);
                b2.InvalidateArrange();
                b2.UpdateLayout();

                RenteTor.DrawManager.CanvasToImageFile(ord.PathImmagineCopertina, cancop, CommonData.Utility.SizeSafe(primsz.Width, primsz.Height), CommonData.Utility.SizeSafe(primsz.Width, primsz.Height), 0, RenteTor.DrawManager.PageArea.Page, 96);
                cancop.Children.Add(b);
                cancop.Children.Add(b2);
                // COPA.jpg and COPP.jpg render the same canvas, limited to the left and right page
                // areas.
                RenteTor.DrawManager.CanvasToImageFile(System.IO.Path.Combine(direcmin, "COPA.jpg"), cancop, CommonData.Utility.SizeSafe(primsz.Width, primsz.Height), CommonData.Utility.SizeSafe(primsz.Width, primsz.Height), 0, RenteTor.DrawManager.PageArea.SoloSinistra, 96);
                RenteTor.DrawManager.CanvasToImageFile(System.IO.Path.Combine(direcmin, "COPP.jpg"), cancop, CommonData.Utility.SizeSafe(primsz.Width, primsz.Height), CommonData.Utility.SizeSafe(primsz.Width, primsz.Height), 0, RenteTor.DrawManager.PageArea.SoloDestra, 96);


            }
            else
            {
                // Without an old cover, any existing copertina.jpg, COPA.jpg and COPP.jpg from the
                // old Miniature folder are copied over with overwrite; each missing file is simply
                // skipped.
                FileInfo copertinanohaltofile = new FileInfo(System.IO.Path.Combine(direcoldmin, "copertina.jpg"));
                if (copertinanohaltofile.Exists)
                {
                    copertinanohaltofile.CopyTo(System.IO.Path.Combine(direcmin, "copertina.jpg"), true);
                }
                copertinanohaltofile = new FileInfo(System.IO.Path.Combine(direcoldmin, "COPA.jpg"));
                if (copertinanohaltofile.Exists)
                {
                    copertinanohaltofile.CopyTo(System.IO.Path.Combine(direcmin, "COPA.jpg"), true);
                }
                copertinanohaltofile = new FileInfo(System.IO.Path.Combine(direcoldmin, "COPP.jpg"));
                if (copertinanohaltofile.Exists)
                {
                    copertinanohaltofile.CopyTo(System.IO.Path.Combine(direcmin, "COPP.jpg"), true);
                }
            }
            // The order counters are taken from the converted book. A No_FaceOffPro format also
            // gets a fixed IDFaceOffPers value.
            ord.Modificato = true;
            ord.NumeroPagineLibro = libro.PagineCompilate;
            ord.NumeroPagineCompilate = libro.NumeroPagineCompilate();
            ord.IsCopertinaCompilata = libro.IsCopertinaCompilata;
            ord.CopertinaPresenteCompilata = libro.CopertinaPresenteCompilata();
            if (libro.Property.HasFaceOffPers == CommonData.TipoFaceOff.No_FaceOffPro)
            {
                ord.IDFaceOffPers = 6034;
            }
            // Hides the grdAgg overlay through the Dispatcher at Background priority, after all
            // file work is done.
            this.Dispatcher.Invoke(update, System.Windows.Threading.DispatcherPriority.Background, new object[] { Grid.VisibilityProperty, Visibility.Collapsed });
        
            ord.PathMiniaturaCopertina = ord.PathImmagineCopertina;
            ord.Modificato = true;
            this.brdCambioFormato.Visibility = Visibility.Hidden;

            // Each entry holds the page index, its XAML and its type as text. IndexOf returns the
            // first position of that page instance in the list.
            List<string[]> lspag = new List<string[]>();
            foreach (CalroBex.LibriElement.PageBase pb in libro.Pagine)
            {
                lspag.Add(new string[] { libro.Pagine.IndexOf(pb).ToString(), pb.XAML, pb.Tipo.ToString() });
            }
            ViewModel.FotosVM fvm = new ViewModel.FotosVM();
            // The photo list is read from the old folder and written into the new folder together
            // with the page list, replacing the plain copy made at the start.
            Manager.FotosManager.DeserializeFoto(System.IO.Path.Combine(oldord.DirectoryBase, "listaFoto.xml"), fvm, null, false, true);
            Manager.FotosManager.SerializeFoto(System.IO.Path.Combine(ord.DirectoryBase, "listaFoto.xml"), fvm, lspag);

            // ModificaLibro receives the converted order only after every file for it has been
            // written.
            ModificaLibro(ord, "", false, -1);
            Mouse.OverrideCursor = null;

            // The saved books view is refreshed only when the cart grid is hidden and the cover
            // preview file exists.
            if (this.gridCarrello.IsVisible == false && File.Exists(ord.PathMiniaturaCopertina))
            {
                this.ShowLibriSalvati(false, false, false);
            }
        }
    }
}
