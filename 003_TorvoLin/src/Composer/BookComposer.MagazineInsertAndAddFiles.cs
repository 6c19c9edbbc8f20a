/*
 * Adds a hidden magazine insert to the current book order and manages the composer's photo, PDF
 * and personal-layout actions. AggiungiInserto builds a second order that shares the parent book's
 * photo list, photo maps and PDF list. It then generates an empty book for that order with blank
 * page thumbnails and cover images, and hands the order to the main window. The other handlers add
 * photos or PDF files to the side tabs, keep pocket page lists in step with the thumbnail strip,
 * and export the current page as a reusable layout XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using System.Text;
using CalroBex.LibriElement;
using System.IO;
using System.Xml;
using MiniatureLibrary;
using GarbeRel;
using Ionic.Zip;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;
using System.Xml.Serialization;
using System.Xml.Linq;
using GC = System.GC;
using RenteTor;
using CalroBex;
using EsploraFoto;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using TorvoLin.GraficheElement;
using System.Windows.Media.Effects;
using System.Drawing;
using System.Windows.Resources;
using System.Windows.Markup;
using CommonData;
using CalroBex.StoreElement;
using LibriElement = CalroBex.LibriElement;
namespace TorvoLin.Composer
{
    public partial class BookComposer : System.Windows.Window, System.IDisposable
    {
        /// <summary>
        /// Creates the insert order for the product whose Tag0 matches tag and links it to
        /// OrdineLibro. Every early exit on a missing format or product first clears the wait
        /// cursor so the UI is not left busy.
        /// </summary>
        private void AggiungiInserto(string tag = "MagazineGold")

        {
            App.h5Main.GoToCarello = false;
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            if (App.GetFormato(OrdineLibro) == null)
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                return;
            }

            // The first catalogue entry tagged with tag wins. With the default tag, that is the
            // first "MagazineGold" product in the loaded catalogue.
            ProductInfo pinfo = App.storeViewModel.AllFormati.Where(x => x.Tag0 == tag).FirstOrDefault();
            if (pinfo == null)
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show("Prodotto magazine non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                return;
            }
            // The new order gets its catalogue node attached and is marked Hidden, so it exists
            // only as OrdineInserto of the parent book.
            Ordine ordine = OrdineManager.CreaNuovoOrdine(pinfo.ItemInfo);

            NodoValueFormatoInfo nd = App.Listino.GetNodoByFormato(pinfo.ItemInfo.IDFormato);
            ordine.NodoFormato =nd;
            ordine.Hidden = true;

            OrdineLibro.OrdineInserto = ordine;

            FotosVM fotovm = new ViewModel.FotosVM();


            // The parent's photo list is read into a fresh view model and written into the
            // insert's folder, so both orders start with the same photos.
            FotosManager.DeserializeFoto(System.IO.Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"), fotovm, null, false, true);
            cbNascondiFoto.IsChecked = Libro.NascondiFotoUsate;

            FotosManager.SerializeFoto(System.IO.Path.Combine(ordine.DirectoryBase, "listaFoto.xml"), fotovm, null);

            // CopyTo overwrites any existing copy in the insert folder and throws if the parent
            // file is missing.
            FileInfo fileMaps = new FileInfo(Path.Combine(OrdineLibro.DirectoryBase, "FotoMaps.xml"));
            fileMaps.CopyTo(Path.Combine(ordine.DirectoryBase, "FotoMaps.xml"), true);

            FileInfo filePDF = new FileInfo(Path.Combine(OrdineLibro.DirectoryBase, "listaPDF.xml"));
            filePDF.CopyTo(Path.Combine(ordine.DirectoryBase, "listaPDF.xml"), true);

            CalroBex.LibriElement.Libro libro = LibroManager.CreateLibro(App.Listino, ordine.IDFormato, App.IsBrivobex, false, null, ordine.OvveridePages);
            int pageAdd = 0;
            // With a cover, page 0 is cloned and appended. pageAdd then becomes 1, so a face-off
            // page goes in right after the first page instead of before it.
            if (libro.CopertinaType != CopertinaTypes.Nessuna)
            {
                PageBase newpage = CloneManager.XamlClone(libro.Pagine[0]);
                libro.Pagine.Add(newpage);
                pageAdd++;
            }
            if (libro.Property.HasFaceOffPers != TipoFaceOff.NO)
            {
                FaceOff faceoff = new FaceOff();
                faceoff.Modello = libro.Pagine[0].Modello.Clone();
                libro.Pagine.Insert(pageAdd,faceoff);
            }
            pbProgress.Padre = grdProgress;

            this.IsHitTestVisible = false;
            txtProgress.Text = "Generazione output... ";
            pbProgress.Visualizza(Visibility.Visible);
            pbProgress.Value = 0;
            pbProgress.Minimum = 0;
            pbProgress.Maximum = libro.Pagine.Count;


            string vuotaXaml = XamlWriter.Save(new Canvas { Background = new SolidColorBrush(Colors.Transparent) });
            string folderMin = Path.Combine(ordine.DirectoryBase, "Miniature");



            if (!Directory.Exists(folderMin))
                Directory.CreateDirectory(folderMin);

            int index = 0;
            SizeF sz_Min = new SizeF(200, 200);
            // The loop count adds one for each page added above. For example, 20 pages with a
            // cover and a face-off give 22 entries, indexed 0 to 21.
            int tototPage = libro.pagineTotali;
            if (libro.CopertinaType != CopertinaTypes.Nessuna)
            {
                  tototPage++;
            }
            if (libro.Property.HasFaceOffPers != TipoFaceOff.NO)
            {
                tototPage++;

            }
            // Each page gets one zip entry named by its index. These are saved as _min.xps in the
            // Miniature folder.
            using (ZipFile zip = new ZipFile())
            {
                for (index = 0; index < tototPage; index++)
                {


                    // Converts centimetres to WPF units at 96 per inch. A 21 cm width gives 21 ×
                    // 96 / 2.54 ≈ 793.7.
                    System.Windows.Size sz_page = Utility.SizeSafe(libro.Pagine[index].Modello.SuperficieCM.Width * 96 / 2.54, libro.Pagine[index].Modello.SuperficieCM.Height * 96 / 2.54);

                    // Sfondo is used unless the order's page divider is single-cut or double with
                    // a fold line. The chosen type is stored as the entry comment.
                    Miniatura.ITipoMiniatura tipoMin = Miniatura.ITipoMiniatura.Sfondo;

                    if (ordine.Info.DivisorePagine == IDivisorePagine.PaginaSingolaTagliata)
                    {
                        tipoMin = Miniatura.ITipoMiniatura.PaginaSingolaTagliata;
                    }
                    if (ordine.Info.DivisorePagine == IDivisorePagine.PaginaDoppiaDellaPiegaLinea)
                    {
                        tipoMin = Miniatura.ITipoMiniatura.PaginaDoppiaLinea;
                    }


                    // Every page is reset to a transparent empty canvas, sized to its model
                    // surface and marked Vuota, so the insert starts blank.
                    libro.Pagine[index].XAML = vuotaXaml;
                    libro.Pagine[index].Width = sz_page.Width;
                    libro.Pagine[index].Height = sz_page.Height;
                    libro.Pagine[index].PageStato = CalroBex.LibriElement.IStatoPage.Vuota;
                    zip.AddEntry(index.ToString(), App.h5Main.disegnaMiniatura(sz_page));
                    zip.Entries.ToList()[index].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                    zip.Entries.ToList()[index].Comment = tipoMin.ToString();
                }
                zip.Save(System.IO.Path.Combine(folderMin, "_min.xps"));
            }

            // The first page's blank content and size are moved onto the Copertina object, which
            // then takes slot 0 in place of that page before the book is saved.
            if (libro.CopertinaType != CopertinaTypes.Nessuna)
            {
                libro.Copertina.XAML = libro.Pagine[0].XAML;
                libro.Copertina.Width = libro.Pagine[0].Width;
                libro.Copertina.Height = libro.Pagine[0].Height;
                libro.Copertina.PageStato = libro.Pagine[0].PageStato;
                libro.Pagine.RemoveAt(0);
                libro.Pagine.Insert(0, libro.Copertina);

            }
            LibroManager.SaveXML(ordine.FileLibro.FileName, libro);

            Canvas copertina = new Canvas();
            // Two 100×200 white panels sit side by side. The right one has no left edge, so the
            // middle line is drawn once and the image reads as an open spread.
            Border bleft = new Border
            {
                Background = new SolidColorBrush(Colors.White),
                BorderBrush = new SolidColorBrush(Colors.DimGray),
                BorderThickness = new Thickness(2)
            };
            bleft.Width = sz_Min.Width / 2;
            bleft.Height = sz_Min.Height;
            bleft.InvalidateArrange();
            bleft.UpdateLayout();
            Border bright = new Border
            {
                Background = new SolidColorBrush(Colors.White),
                BorderBrush = new SolidColorBrush(Colors.DimGray),
                BorderThickness = new Thickness(0, 2, 2, 2)
            };
            bright.Width = sz_Min.Width / 2;
            bright.Height = sz_Min.Height;
            Canvas.SetLeft(bright, bright.Width);
            bright.InvalidateArrange();
            bright.UpdateLayout();
            DrawManager.CanvasToImageFile(ordine.PathImmagineCopertina, copertina, Utility.SizeSafe(sz_Min.Width, sz_Min.Height), Utility.SizeSafe(sz_Min.Width, sz_Min.Height), 0, DrawManager.PageArea.Full);
            copertina.Children.Add(bleft);
            copertina.Children.Add(bright);

            // The same canvas is rendered twice, cropped to the left page for COPA.jpg and to the
            // right page for COPP.jpg.
            DrawManager.CanvasToImageFile(Path.Combine(folderMin, "COPA.jpg"), copertina, Utility.SizeSafe(sz_Min.Width, sz_Min.Height), Utility.SizeSafe(sz_Min.Width, sz_Min.Height), 0,DrawManager.PageArea.LeftPage );
            DrawManager.CanvasToImageFile(Path.Combine(folderMin, "COPP.jpg"), copertina, Utility.SizeSafe(sz_Min.Width, sz_Min.Height), Utility.SizeSafe(sz_Min.Width, sz_Min.Height), 0,DrawManager.PageArea.RightPage );

            ordine.Modificato = true;
            // The page and cover counters are taken from the freshly built empty book. The order
            // is also hidden from the order list.
            ordine.NumeroPagineLibro = libro.PagineCompilate;
            ordine.NumeroPagineCompilate = libro.NumeroPagineCompilate();
            ordine.IsCopertinaCompilata = libro.IsCopertinaCompilata;
            ordine.CopertinaPresenteCompilata = libro.CopertinaPresenteCompilata();
            ordine.PathMiniaturaCopertina = ordine.PathImmagineCopertina;
            ordine.Modificato = true;
            ordine.VisibileInLista = false;

            App.h5Main.ModificaLibro(ordine, "", false);
            pbProgress.Visualizza(Visibility.Collapsed);
            this.IsHitTestVisible = true;
            Mouse.OverrideCursor = null;
            // When the composer window is not shown, the saved-books view opens, but only if the
            // cover thumbnail file was written.
            if (!IsVisible)
            {
                if (File.Exists(ordine.PathMiniaturaCopertina))
                {
                    App.h5Main.ShowLibriSalvati(false, false);
                }
            }
        }

        private void PageProcessor()
        {

        }
        /// <summary>
        /// Picks the thumbnail type suffix from the page divider. Double pages are the default,
        /// single and single-cut both map to ".PaginaSingola", and a calendar book overrides every
        /// other case.
        /// </summary>
        private string GetTipoMiniatura()
        {
            string tipoMiniatura = ".PaginaDoppia";

            if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.PaginaSingola ||
                OrdineLibro.Info.DivisorePagine == IDivisorePagine.PaginaSingolaTagliata)
                tipoMiniatura=".PaginaSingola";

            if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.PaginaDoppiaDellaPiegaLinea)
                tipoMiniatura=".PaginaDoppiaLinea";

            if (Libro.IsCalendario)
                tipoMiniatura = ".Calendario";

            return tipoMiniatura;
        }
        /// <summary>
        /// Applies thumbnail-strip changes to pocket IdPocket in two lists, the pocket manager and
        /// the book's own pockets. Added page indices append that page's name and removed indices
        /// remove it by name. LibriPockets must be a List for the cast to work.
        /// </summary>
        private void Miniature_SyncIndiciPocket(object sender, MiniatureLibrary.SyncPoketEventArgs e)
        {
            foreach (int indiceElem in e.IndexAdded)
            {
                this.PocketsManager.Pockets[e.IdPocket].IndiciPageBookMaster.Add(Libro.Pagine[indiceElem].NomePagina);
                ((List<CalroBex.LibriElement.Pocket>)Libro.LibriPockets)[e.IdPocket].IndiciPageBookMaster.Add(Libro.Pagine[indiceElem].NomePagina);
            }

            foreach (int indiceElem in e.IndexRemoved)
            {
                this.PocketsManager.Pockets[e.IdPocket].IndiciPageBookMaster.Remove(Libro.Pagine[indiceElem].NomePagina);
                ((List<CalroBex.LibriElement.Pocket>)Libro.LibriPockets)[e.IdPocket].IndiciPageBookMaster.Remove(Libro.Pagine[indiceElem].NomePagina);
            }

            this.PManager.Modified = true;
        }
        /// <summary>
        /// Saves the current page as a personal layout. Background graphics and placeholders are
        /// stripped out, and each placeholder is rebuilt as a ZentazoSegnaPosto that keeps its
        /// geometry, frame and mask.
        /// </summary>
        private void baddly_Click(object sender, MouseButtonEventArgs e)
        {
            string xaml = "";
            // Refreshes the page first so the XAML loaded below matches what is on screen.
            RefreshPagina(PageIndex);
            Canvas pagina = null;
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(Libro.Pagine[PageIndex].XAML)))
            {
                pagina = (Canvas)XamlReader.Load(ms);
            }



            string pathPers = Path.Combine(HaltoPath.LayoutPath, "Personale");

            List<UIElement> MaskImages = new List<UIElement>();
            // Children are matched by position. Index i in the on-screen canvas is used to pick
            // the same child from the reloaded XAML canvas, so both must hold children in the same
            // order.
            for (int i = 0; i < (brdCanvas.Child as Canvas).Children.Count; i++)
            {
                if ((brdCanvas.Child as Canvas).Children[i] is GraficaSfondo)
                {
                    MaskImages.Add(pagina.Children[i]);
                }
                if ((brdCanvas.Child as Canvas).Children[i] is ZentazoSegnaPosto)
                {
                    MaskImages.Add(pagina.Children[i]);
                }
                if ((brdCanvas.Child as Canvas).Children[i] is ZentazoElement && ((brdCanvas.Child as Canvas).Children[i] as ZentazoElement).TypeElement == ZentazoElementType.SegnaPosto)
                {
                    MaskImages.Add(pagina.Children[i]);
                }
            }

            // Removal happens after the scan so that positions in pagina do not shift while
            // indices are still being compared.
            foreach (UIElement img in MaskImages)
            {
                pagina.Children.Remove(img);
            }

            for (int i = 0; i < (brdCanvas.Child as Canvas).Children.Count; i++)
            {
                if ((brdCanvas.Child as Canvas).Children[i] is ZentazoElement)
                {
                    ZentazoElement h = (brdCanvas.Child as Canvas).Children[i] as ZentazoElement;


                    // Each placeholder is re-added as a ZentazoSegnaPosto sized to its content.
                    // DimSafe is applied to width and height, and the element copies its effect
                    // data onto it.
                    if (h.TypeElement == ZentazoElementType.SegnaPosto)
                    {
                        ZentazoSegnaPosto hs = new ZentazoSegnaPosto
                        {
                            Width = CommonData.Utility.DimSafe(h.WidthContent),
                            Height = CommonData.Utility.DimSafe(h.HeightContent),
                            Position = h.Position,
                            Angle = h.Angle,
                            IdGrafica = h.IdGrafica,
                            PathCornice = h.PathCornice,
                            PathMaschera = h.PathMaschera
                        };
                        h.SetDataEffectToHS(hs);
                        pagina.Children.Add(hs);
                    }
                }
            }


            xaml = XamlWriter.Save(pagina);

            if (!Directory.Exists(pathPers))
            {
                Directory.CreateDirectory(pathPers);
            }


            // Numbering starts at the folder's file count plus one, padded to four digits. With 3
            // files this gives Personale_0004.xml, and the loop steps past any name already taken.
            int dirLen = Directory.GetFiles(pathPers).Length + 1;
            if (dirLen < 1)
                return;

            string tostore = Path.Combine(pathPers, "Personale" + "_" + dirLen.ToString().PadLeft(4, '0') + ".xml");
            while (File.Exists(tostore))
            {
                dirLen++;
                tostore = Path.Combine(pathPers, "Personale" + "_" + dirLen.ToString().PadLeft(4, '0') + ".xml");
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.NewLineChars = "\r\n";
            settings.NewLineHandling = NewLineHandling.Replace;
            XmlWriter xmlwrt = XmlWriter.Create(System.IO.Path.Combine(CommonData.HaltoPath.LayoutPath, tostore), settings);
            xmlwrt.WriteStartDocument();
            xmlwrt.WriteStartElement("UsrLayout");
            xmlwrt.WriteAttributeString("Versione", "1,2");
            xmlwrt.WriteStartElement("Proprieta");
            // The aspect ratio is rounded to two decimals and written with a comma decimal
            // separator. For example, 30 × 21 cm gives "1,43".
            xmlwrt.WriteElementString("RapportoLy", Math.Round(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height, 2).ToString().Replace(".", ","));
            string tipoly = "Pagina";
            if(Libro.Pagine[PageIndex].Tipo == BaseType.Copertina)
                tipoly="Copertina";
            xmlwrt.WriteElementString("TipoLy", tipoly);

            // Cover layouts also record the spine width and the ratio of surface width to sheet
            // width.
            if(Libro.Pagine[PageIndex].Tipo == BaseType.Copertina)
            {
                xmlwrt.WriteElementString("DorsoCop", Math.Round(Libro.Pagine[PageIndex].Modello.DorsoWidth, 2).ToString().Replace(".", ","));
                xmlwrt.WriteElementString("Risvolto", Math.Round(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.FoglioCM.Width, 2).ToString().Replace(".", ","));
            }
            xmlwrt.WriteEndElement();   
            xmlwrt.WriteStartElement("Struttura");
            xmlwrt.WriteStartElement("Elemento");
            xmlwrt.WriteAttributeString("Tipo", "Xaml");
            xmlwrt.WriteElementString("Rapporto", (Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height).ToString().Replace(".", ","));
            xmlwrt.WriteElementString("X", "0");
            xmlwrt.WriteElementString("Y", "0");
            xmlwrt.WriteElementString("Width", Libro.Pagine[PageIndex].Modello.SuperficieCM.Width.ToString().Replace(".", ","));
            xmlwrt.WriteElementString("Rotate", "0");
            xmlwrt.WriteElementString("IsUnderBack", "0");            
            xmlwrt.WriteElementString("XAML", xaml);
            xmlwrt.WriteEndElement();
            xmlwrt.WriteEndElement();                
            xmlwrt.WriteEndElement();
            xmlwrt.WriteEndDocument();
            xmlwrt.Close();
            // After saving, the layout model and the layout list are reloaded so the new file
            // shows up.
            this.NonTornareTabPrincipale = true;
            MessageBox.Show("Il tuo layout è stato salvato con successo");

            this.lyModel.RicaricaDati();
            this.loadLays();
        }
        /// <summary>
        /// The same button adds photos while txtBAddF is visible and PDF files otherwise.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtBAddF.IsVisible)
            {
                this.OpenAddFoto();
            }
            else
            {
                this.OpenAddfile();
            }
        }
        private void OpenAddfile()
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "File PDF|*.pdf";
            ofd.Title = "Seleziona i tuoi file PDF";
            ofd.Multiselect = true;
            // A null result returns at once. A cancelled dialog (false) still switches to the PDF
            // tab and may show the instructions.
            bool? res = ofd.ShowDialog();
            if (res == null)
            {
                return;
            }
            else if (res == true)
            {
                if (this.PManager != null)
                {
                    this.PManager.Modified = true;
                }
                // Each chosen path becomes one objPDF in the PDF tab's view model. Duplicates are
                // not filtered.
                foreach (string file in ofd.FileNames)
                {
                    (this.tabPDF.DataContext as ViewModel.PDFVM).PDFs.Add(new ViewModel.objPDF(file));
                }

            }
            this.TabSX.SelectedIndex = 1;
            // The instructions fade in over 500 ms unless the "don't warn" option is stored for
            // CB00003.
            if (!Manager.Remembermanager.GetRemember(CB00003.Name).NoAvviso)
            {
                this.PDFIstruction.Opacity = 0;
                this.PDFIstruction.Visibility = Visibility.Visible;
                DoubleAnimation da = new DoubleAnimation();
                da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                da.From = 0;
                da.To = 1;
                this.PDFIstruction.BeginAnimation(OpacityProperty, da);
            }

        }

        /// <summary>
        /// Shows brd and fades its inner border from 0 to 1 over 500 ms. The inner border's effect
        /// is removed for the fade and put back in the Completed handler.
        /// </summary>
        private void AnimaPanello(Border brd)
        {
            brd.Visibility = Visibility.Visible;
            Effect ef = (brd.Child as Border).Effect;
            (brd.Child as Border).Effect = null;
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;
            da.Completed += new EventHandler((object o, EventArgs i) =>
            {
                (brd.Child as Border).Effect = ef;
            });
            (brd.Child as Border).BeginAnimation(OpacityProperty, da);
        }



        /// <summary>
        /// Sets the photo limit for the picker in this order: the theme's photo count, then a
        /// non-zero MaxFoto from the locked element, then 53 for an agenda wizard, else 0.
        /// </summary>
        private void OpenAddFoto()
        {
            popHalto.IsOpen = false;
            EsploraFoto.FotoModelProperty FotoProp = EsploraFoto.FotoModelProperty.FotoModelPropertyFactory();

            if (this.TemaLibro != null)
            {
                FotoProp.NumFotoCount = this.TemaLibro.NumFoto;
            }
            else
            {
                if (this.Libro.Property.ElementoBloccato != null)
                {
                    if (this.Libro.Property.ElementoBloccato.MaxFoto != 0)
                    {
                        FotoProp.NumFotoCount = this.Libro.Property.ElementoBloccato.MaxFoto;
                        // At the locked limit the picker is not opened. For example, with MaxFoto
                        // 10 and 10 photos loaded, the method returns after the message.
                        if ((Fotos.DataContext as FotosVM).Fotos.Count >= FotoProp.NumFotoCount)
                        {
                            MessageBox.Show("Per questo prodotto non puoi aggiungere altre foto");
                            return;
                        }

                    }

                }
                else if (this.wizardagenda != 0)
                {
                    FotoProp.NumFotoCount = 53;
                }
                else
                {
                    FotoProp.NumFotoCount = 0;
                }
            }
            FotoProp.LockNumFotoCount = false;

            // The count is locked only when a locked element has MaxFoto above 0, even if the
            // limit came from the theme.
            if (this.Libro.Property.ElementoBloccato != null)
            {
                FotoProp.LockNumFotoCount = (this.Libro.Property.ElementoBloccato.MaxFoto > 0);
            }


            List<string> flist = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(App.h5Main, FotoProp).ToList();
            if (flist.Count > 0)
            {
                if (this.PManager != null)
                {
                    this.PManager.Modified = true;
                }
                AddFotoToComposer(flist, false);
            }
            else if (temabiglietto != "")
            {
                if (FotosManager.GetFoto(System.IO.Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml")).Count == 0 && Libro.Pagine[0].PageStato == CalroBex.LibriElement.IStatoPage.Vuota)
                {
                    OpenWizardTemaBiglietti();
                }
            }
            else if (temagraficadesign != "")
            {
                // The graphic design wizard also opens under the same conditions. In that case the
                // method returns without notifying the photo view model.
                if (FotosManager.GetFoto(System.IO.Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml")).Count == 0 && Libro.Pagine[0].PageStato == CalroBex.LibriElement.IStatoPage.Vuota)
                {
                    OpenWizardGraficheDesign(true);
                    return;
                }
            }
            // The photo view model is notified, and AttivataComposizioneAssistita is set again
            // from its backing field.
            if (this.tabFoto.DataContext != null)
            {
                (this.tabFoto.DataContext as ViewModel.FotosVM).Notifica();
                this.AttivataComposizioneAssistita = _AttivataComposizioneAssistita;
            }
        }
    }
}
