/*
 * Adds tools to the book composer window for rendering pages to image files, downloading an
 * order's files from a server, and previewing a calendar page. The server download runs a
 * ServerFotoManager on a background task, and its events update the progress bar and the composer
 * through the window's Dispatcher. For the calendar preview, selection handlers store the year,
 * month and background in shared fields (AnnoCalendar, MeseCalendar, gfCalendar). Each then calls
 * SimulaPageCalendar, which rebuilds the preview canvas inside brdPageCalendar at Background
 * priority. btnCreaCalendario_Click checks the same fields before calling CreaCalendario.
 */
using CommonData;
using TorvoLin;
using TorvoLin.ViewModel;
using GarbeRel;
using ImageUtility;
using CalroBex.LayoutElement;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using PhotoLoader;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FolderBrowser;

namespace TorvoLin.Composer
{
    public partial class BookComposer : Window
    {
        /// <summary>
        /// With the xmalStampaTutto box checked, this prepares a batch run over every page and
        /// hands it to creaPage. Otherwise it renders only the page whose index is typed in
        /// idxmalTextBox. That text must be an integer (Convert.ToInt32 throws otherwise) and a
        /// valid index into Libro.Pagine.
        /// </summary>
        private void DrawXamlText_Click(object sender, RoutedEventArgs e)
        {
            if (xmalStampaTutto.IsChecked.Value)
            {
                // The "stoptime" marker in the temp folder is created empty only when absent; the
                // unchecked branch deletes it, so its presence tracks which mode was last chosen.
                if (!System.IO.File.Exists(CommonData.HaltoPath.CombinaPathTemp(("stoptime"))))
                {
                    using (var fs = new System.IO.FileStream(CommonData.HaltoPath.CombinaPathTemp(("stoptime")), System.IO.FileMode.Create))
                    {
                        fs.Close();
                    }
                }

                // ListaPagine is refilled from Libro.Pagine so the progress maximum equals the
                // number of pages to draw.
                ListaPagine.Clear();
                foreach (var p in Libro.Pagine)
                {
                    ListaPagine.Add(p);
                }
                txtProgress.Text = "Sto disegnado i tuoi file";
                pbProgress.Padre = grdProgress;
                pbProgress.Maximum = ListaPagine.Count;
                pbProgress.Value = 0;
                // Mouse input to the whole window is blocked for the duration of the batch.
                this.IsHitTestVisible = false;
                pbProgress.Visualizza(Visibility.Visible);

                // Queuing creaPage at Background priority lets the dispatcher first render the
                // progress text and bar set just above.
                BAdd.Dispatcher.BeginInvoke(new Action(creaPage), System.Windows.Threading.DispatcherPriority.Background);
            }
            else
            {
                try
                {
                    // Any exception from the delete is swallowed so a locked marker file cannot
                    // stop the single-page render.
                    System.IO.File.Delete(CommonData.HaltoPath.CombinaPathTemp(("stoptime")));
                }
                catch { }

                int idx = Convert.ToInt32(idxmalTextBox.Text);
                RenteTor.DrawManager.PageArea area = RenteTor.DrawManager.PageArea.DoppiaPagina;
                MessageBoxResult tipoPag = MessageBoxResult.None;
                // The area prompt appears only when the application was started with command-line
                // arguments; otherwise the whole spread (DoppiaPagina) is drawn. Cancel, including
                // closing the dialog, keeps the spread, Yes picks the left page and No the right.
                if (TorvoLin.App.Args.Length > 0)
                {
                    tipoPag = MessageBox.Show("Per creare la doppia pagina scegliere [" + MessageBoxResult.Cancel.ToString() + "]\nPer creare la pagina sinistra scegliere [" + MessageBoxResult.Yes.ToString() + "]\nPer creare la pagina destra scegliere [" + MessageBoxResult.No.ToString() + "]", "Crea pagina", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (tipoPag == MessageBoxResult.Cancel)
                    {
                        area = RenteTor.DrawManager.PageArea.DoppiaPagina;
                    }
                    else if (tipoPag == MessageBoxResult.No)
                    {
                        area = RenteTor.DrawManager.PageArea.PaginaDestra;
                    }
                    else if (tipoPag == MessageBoxResult.Yes)
                    {
                        area = RenteTor.DrawManager.PageArea.PaginaSinistra;
                    }
                }
                string dirname = "";

                double dpi = Libro.Pagine[idx].Modello.DPI;
                // Converts the page surface from centimetres to pixels: cm / 2.54 gives inches,
                // times dpi. A 30 cm wide page at 300 dpi gives 30 / 2.54 × 300 ≈ 3543 px.
                System.Windows.Size limits = new System.Windows.Size((Libro.Pagine[idx].Modello.SuperficieCM.Width / 2.54) * dpi, (Libro.Pagine[idx].Modello.SuperficieCM.Height / 2.54) * dpi);
                Canvas c = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[idx], (int)dpi, new TorvoLin.Manager.SyncManager());
                // The output name is the CombinaPathTemp result for "draw" followed by the page
                // index, so index 3 yields a name ending in "draw3.jpg".
                dirname = CommonData.HaltoPath.CombinaPathTemp(("draw")) + idx + ".jpg";

                RenteTor.DrawManager.CanvasToImageFile(dirname, c, limits, limits, 0, area, (int)dpi, 0, false, false);
                // The PNG is always drawn as the full spread, whatever area the JPEG used, from
                // the same canvas.
                dirname = CommonData.HaltoPath.CombinaPathTemp(("draw")) + idx + ".png";
                RenteTor.DrawManager.CanvasToImageFile(dirname, c, limits, limits, 0, RenteTor.DrawManager.PageArea.DoppiaPagina, (int)dpi, true, false);
                // The canvas is disposed only after both files are written; moving this earlier
                // would leave the second render without a page.
                TorvoLin.LibriElement.PageBaseManager.Dispose(c);

                // dirname was reassigned, so the message reports the PNG path only.
                MessageBox.Show("Disegnato file: " + dirname);
            }
        }

        /// <summary>
        /// Shows the envelope size and position, converting centimetres to pixels at DPIBase and
        /// measuring the vertical position from the bottom of the selected page.
        /// </summary>
        private void DimBustaFaceOff_Click(object sender, RoutedEventArgs e)
        {
            // With DPIBase 100 the size is 11 × 100 / 2.54 ≈ 433.07 by 8 × 100 / 2.54 ≈ 314.96.
            Size sz = CommonData.Utility.SizeSafe((11 * DPIBase) / 2.54, (8 * DPIBase) / 2.54);
            // X is 2 cm from the left; Y is the page height minus 9.5 cm. A 30 cm page at DPIBase
            // 100 gives (30 − 9.5) × 100 / 2.54 ≈ 807.09.
            Point p = new Point((2 * DPIBase) / 2.54, (Libro.Pagine[Convert.ToInt32(idxmalTextBox.Text)].Modello.SuperficieCM.Height * DPIBase) / 2.54 - (9.5 * DPIBase) / 2.54);

            MessageBox.Show("dim: " + sz.ToString());
            MessageBox.Show("pos: " + p.ToString());
        }

        #region SERVER

        /// <summary>
        /// Starts a download of the order detail typed in serv_dett. A non-integer id shows a
        /// message and stops before any progress or label change.
        /// </summary>
        private void DownloadServer_Click(object sender, RoutedEventArgs e)
        {
            int iddett = 0;
            if (!int.TryParse(this.serv_dett.Text.Trim(), out iddett))
            {
                MessageBox.Show("IdDett ordine non valido");
                return;
            }
            this.progressServer.Value = 0;
            this.lbServerInfo.Text = "Download in corso...";

            // A new manager is made per click, and its three handlers are attached before the task
            // starts so no progress event can be raised unheard.
            TorvoLin.Server.ServerFotoManager mngr = new TorvoLin.Server.ServerFotoManager();
            mngr.DownloadFileCompleted += new EventHandler<CommonData.EventArgsInfoFile>(mngr_DownloadFileCompleted);
            mngr.SetMaximum += new EventHandler<CommonData.EventArgsInt>(mngr_SetMaximum);
            mngr.StepIt += new EventHandler(mngr_StepIt);
            // Files land in the "Server" folder under the order's base directory, the same folder
            // lbOpen_MouseLeftButtonDown opens.
            string path = System.IO.Path.Combine(OrdineLibro.DirectoryBase, "Server");

            // User and password are read here on the UI thread because WPF controls cannot be read
            // from the background task.
            string user = this.serv_user.Text;
            string pwd = this.serv_pwd.Text;
            Task.Factory.StartNew(() =>
            {
                mngr.DownloadFoto(iddett, user, pwd, path, "", "");
            });
        }

        /// <summary>
        /// The manager's events can arrive off the UI thread, so each progress change is marshalled
        /// to the window's Dispatcher.
        /// </summary>
        void mngr_StepIt(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.progressServer.Value++;
            }));
        }

        void mngr_SetMaximum(object sender, CommonData.EventArgsInt e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.progressServer.Maximum = e.Valore;
            }));
        }

        /// <summary>
        /// Once the download finishes, the bar is forced to full regardless of how many steps
        /// arrived, and the received files are split by extension.
        /// </summary>
        void mngr_DownloadFileCompleted(object sender, CommonData.EventArgsInfoFile e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.progressServer.Value = this.progressServer.Maximum;
                this.lbServerInfo.Text = "Download completo";

                // Gathers the full path of each downloaded file so the two filters below can split
                // them.
                List<string> ls = new List<string>();
                e.Files.ForEach(x => { ls.Add(x.FullPath); });

                // Extensions are lower-cased before comparing, so "a.JPG" goes to the composer's
                // photos and "b.Pdf" goes to the PDF list.
                AddFotoToComposer(ls.Where(x => new FileInfo(x).Extension.ToLower() != ".pdf").ToList(), false, false, "");

                foreach (string file in ls.Where(x => new FileInfo(x).Extension.ToLower() == ".pdf").ToList())
                {
                    ((PDFVM)this.tabPDF.DataContext).PDFs.Add(new objPDF(file));
                }
            }));
        }

        /// <summary>
        /// Only reveals the server panel; the download itself starts from DownloadServer_Click.
        /// </summary>
        private void server_Click(object sender, RoutedEventArgs e)
        {
            this.brdServer.Visibility = System.Windows.Visibility.Visible;
        }

        private void lbOpen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens Windows Explorer on the download folder.
            System.Diagnostics.Process.Start("explorer.exe", System.IO.Path.Combine(OrdineLibro.DirectoryBase, "Server"));
        }
        #endregion SERVER

        #region Calendario

        /// <summary>
        /// Checks that a background is chosen (unless calendarioHVN is set), and when photos are
        /// expected, that a non-empty layout path is selected. Only then does it close both wizard
        /// panels and call CreaCalendario.
        /// </summary>
        private void btnCreaCalendario_Click(object sender, RoutedEventArgs e)
        {
            if (this.gfCalendar == null && !this.calendarioHVN)
            {
                MessageBox.Show("Seleziona lo sfondo per il calendario");
                return;
            }

            if (this.NumFotoCalendario > 0)
            {
                if (lyModel.SelectedLayout == null)
                {
                    MessageBox.Show("Seleziona il layout per le pagine");
                    return;
                }
                else if (lyModel.SelectedLayout != null && lyModel.SelectedLayout == "")
                {
                    MessageBox.Show("Seleziona il layout per le pagine");
                    return;
                }
            }

            this.brdCalendariWizard.Visibility = System.Windows.Visibility.Collapsed;
            this.wizBRIVOBEXCalendar.Visibility = System.Windows.Visibility.Collapsed;

            CreaCalendario();
        }


        /// <summary>
        /// Takes the year from the chosen ComboBoxItem's text, so each item's content must be a
        /// plain integer. Until DatarioExample is loaded, the year is stored but no preview is
        /// drawn.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            AnnoCalendar = Convert.ToInt32((e.AddedItems[0] as ComboBoxItem).Content.ToString());

            if (this.DatarioExample != null && this.DatarioExample.IsLoaded)
            {
                AggiornaSimulaPageCalendar();
            }
        }

        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is zero-based, so the first item gives month 1; an index of -1 (no
            // selection) would store 0.
            MeseCalendar = (sender as ComboBox).SelectedIndex + 1;
            if (this.DatarioExample != null && this.DatarioExample.IsLoaded)
            {
                AggiornaSimulaPageCalendar();
            }

        }



        /// <summary>
        /// rp is the ratio code for the current layout. The same code drives both the sample
        /// datario and the full preview, so the two stay consistent.
        /// </summary>
        private void AggiornaSimulaPageCalendar()
        {
            string rp = getDesRapportoCalendario(getTypeCalendarFromLayout());
            if (this.DatarioExample != null)
            {
                // The notation enum value is taken by position, so the order of
                // NotazioneCalendario's items must match the TipoNotazione declaration order.
                this.DatarioExample.InitDatario(AnnoCalendar, MeseCalendar, 1, getTemaCalendario(this.TemaCalendario.SelectedIndex), (TipoNotazione)System.Enum.GetValues(typeof(TipoNotazione)).GetValue(this.NotazioneCalendario.SelectedIndex), rp, true);
                this.DatarioExample.Visibility = Visibility.Visible;
            }
            SimulaPageCalendar(rp);
        }

        private void LBgraficheC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            // gfCalendar is always a three-slot array {id, file path, brush}. A colour sets only
            // the brush; a photo uses id "-1" and UniformToFill; a graphic uses its IDGrafica and
            // a file in the asynchronous download folder, stretched with Fill. Any other item type
            // leaves the previous value in place.
            if (e.AddedItems[0] is ColorCategory)
            {
                this.gfCalendar = new object[] { null, null, (e.AddedItems[0] as ColorCategory).ColorBrush };
            }
            if (e.AddedItems[0] is PhotoBrowser)
            {
                this.gfCalendar = new object[3];
                this.gfCalendar[0] = "-1";
                this.gfCalendar[1] = (e.AddedItems[0] as PhotoBrowser).FullPath;
                this.gfCalendar[2] = new ImageBrush(ImageUtility.ImageManipulation.ImageFromString(this.gfCalendar[1].ToString())) { Stretch = Stretch.UniformToFill };
            }
            if (e.AddedItems[0] is GraficaWithImage)
            {
                this.gfCalendar = new object[3];
                this.gfCalendar[0] = (e.AddedItems[0] as GraficaWithImage).IDGrafica.ToString();

                this.gfCalendar[1] = System.IO.Path.Combine(FileTypeInfo.GetDirectory((e.AddedItems[0] as GraficaWithImage).GraficaInfo.TipoFile, TipoFileDownload.Asincrono), (e.AddedItems[0] as GraficaWithImage).GraficaInfo.NomeFile);
                ImageBrush i = new ImageBrush(ImageUtility.ImageManipulation.ImageFromString(this.gfCalendar[1].ToString())) { Stretch = Stretch.Fill };
                this.gfCalendar[2] = i;
            }
            // Slot 2 holds the brush, which becomes the preview page's background.
            if (this.gfCalendar != null)
                this.brdPageCalendar.Background = (Brush)this.gfCalendar[2];

            SimulaPageCalendar(getDesRapportoCalendario(getTypeCalendarFromLayout()));
        }

        /// <summary>
        /// Rebuilds the calendar preview from scratch. The wait overlay is shown first, and the
        /// rebuild is queued at Background priority so the overlay can appear before the work
        /// starts; the overlay is hidden again at the end of the queued work.
        /// </summary>
        private void SimulaPageCalendar(string rp)
        {


            this.grCalWait.Visibility = Visibility.Visible;
            this.brdPageCalendar.Dispatcher.BeginInvoke(new Action(() =>
            {

                (brdPageCalendar.Child as Canvas).Children.Clear();

                // The preview takes the proportions of the first page's surface in centimetres,
                // scaled by ScaleSizeF against a 265 by 400 box.
                System.Drawing.SizeF sz = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)Libro.Pagine[0].Modello.SuperficieCM.Width, (float)Libro.Pagine[0].Modello.SuperficieCM.Height), 265, 400, true);
                this.brdPageCalendar.Width = CommonData.Utility.DimSafe(sz.Width);
                this.brdPageCalendar.Height = CommonData.Utility.DimSafe(sz.Height);

                datariocontrol dtr = new datariocontrol();

                // HVN calendars force notation index 2 and theme index 5 before the datario is set
                // up.
                if (this.calendarioHVN)
                {
                    this.NotazioneCalendario.SelectedIndex = 2;
                    this.TemaCalendario.SelectedIndex = 5;
                }

                Image img = null;
                if (!calendariosenzadatario)
                {
                    // delta moves the datario's starting month. On the front of a two-sided
                    // six-month calendar (wizardcalendariodf 1, tag without "retro") it is 6, so
                    // starting month 1 becomes 7.
                    int delta = 0;
                    // The placeholder image exists only in the two cases the branches below fill
                    // in, so those branches can assign img.Source without a null check.
                    if (wizardcalendariodf == 1 || (wizardcalendariodf == 2 && this.BFronteRetro.Tag.ToString().ToLower().Contains("retro")))
                    {
                        img = new Image();

                    }
                    if (wizardcalendariodf == 1)
                    {
                        if (!this.BFronteRetro.Tag.ToString().ToLower().Contains("retro"))
                        {
                            delta = 6;
                            img.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/6mesib.png");
                        }
                        else
                        {
                            img.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/6mesia.png");
                        }
                    }
                    else if (wizardcalendariodf == 2 && this.BFronteRetro.Tag.ToString().ToLower().Contains("retro"))
                    {
                        img.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/12mesi.png");
                    }

                    // In any wizard mode the datario is hidden; the static image is shown in its
                    // place further down.
                    if (wizardcalendariodf > 0)
                    {
                        dtr.Visibility = Visibility.Collapsed;
                    }
                    dtr.InitDatario(AnnoCalendar, MeseCalendar + delta, 1, getTemaCalendario(this.TemaCalendario.SelectedIndex), (TipoNotazione)System.Enum.GetValues(typeof(TipoNotazione)).GetValue(this.NotazioneCalendario.SelectedIndex), rp, true);

                    // Width or height is trimmed per ratio code. A 265 px wide preview with code
                    // "0" gives a 225 px datario; "HVN5" is fixed at 56 px.
                    if (rp == "0" || rp == "2") dtr.Width = CommonData.Utility.DimSafe(brdPageCalendar.Width - 40);
                    if (rp == "3") dtr.Height = CommonData.Utility.DimSafe(brdPageCalendar.Height - 20);
                    if (rp == "HVN3") dtr.Width = CommonData.Utility.DimSafe(brdPageCalendar.Width - 10);
                    if (rp == "HVN5") dtr.Width = 56;
                    if (rp == "HVN1") dtr.Width = CommonData.Utility.DimSafe(brdPageCalendar.Width + 2);
                    if (rp == "HVN7") dtr.Width = CommonData.Utility.DimSafe(brdPageCalendar.Width - 2);
                    if (rp == "HVN9") dtr.Width = CommonData.Utility.DimSafe(brdPageCalendar.Width - 8);
                }

                // Picks the layout that supplies photo placeholders. Outside mode 2, and on the
                // back in mode 2, it is the selected layout. On the front in mode 2, layouts are
                // generated for the current page, the third result is used when more than two
                // exist, and 20 px of height are held back.
                if (lyModel.SelectedLayout != null && lyModel.SelectedLayout != "")
                {
                    int delpx = 0;
                    LY l = null;
                    if (wizardcalendariodf != 2)
                    {
                        l = lyModel.lyManager.GetFromPath(this.lyModel.SelectedLayout);
                    }
                    else if (wizardcalendariodf == 2)
                    {
                        if (this.BFronteRetro.Tag.ToString().ToLower().Contains("retro"))
                        {
                            l = lyModel.lyManager.GetFromPath(this.lyModel.SelectedLayout);
                        }
                        else if (PageIndex >= 0 && PageIndex <= Libro.Pagine.Count - 1)
                        {
                            double v = 0;
                            // The page's width-to-height ratio is rounded to one decimal: 21 ×
                            // 29.7 cm gives 0.707, which becomes 0.7.
                            v = Math.Round((Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height), 1);
                            this.lyModel.lyManager.SmartLayoutGenerator(this.Libro.Formato, Libro.Pagine[PageIndex], "", 3, this.DPIBase, 0, 0);
                            delpx = 20;
                            ObservableCollection<LayOutElement> ll = this.lyModel.LoadLayout2(v, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", 3, false, "", false, true);
                            if (ll.Count > 2)
                            {
                                l = this.lyModel.lyManager.GetFromPath(ll[2].PathSource);
                            }
                        }
                    }

                    if (l != null)
                    {
                        // Each drawn element is an object array; only "segnaposto" entries are
                        // used, with a Rect in slot 1 and a rotation angle in slot 2.
                        List<object[]> disegni = l.CaricaGrafica(CommonData.Utility.SizeSafe(brdPageCalendar.Width, brdPageCalendar.Height - delpx));
                        int counter = 0;
                        double ratio = 0;
                        foreach (object[] el in disegni)
                        {
                            if (el[0].ToString() != "segnaposto") continue;
                            Image im = new Image();

                            // The n-th photo fills the n-th placeholder. Once the photos run out,
                            // a bundled sample image and its own aspect ratio are used instead.
                            if (((FotosVM)this.LBFotos.DataContext).Fotos.Count > counter)
                            {
                                if (!this.calendarioHVN)
                                {
                                    im.Source = ImageUtility.ImageManipulation.ImageFromString(((FotosVM)this.LBFotos.DataContext).Fotos[counter].ShowPath);

                                }
                                else
                                {
                                    im.Source = ImageUtility.ImageManipulation.ImageFromString(((FotosVM)this.LBFotos.DataContext).Fotos[counter].FullPath);
                                }
                                ratio = ((FotosVM)this.LBFotos.DataContext).Fotos[counter].PxWidth / ((FotosVM)this.LBFotos.DataContext).Fotos[counter].PxHeight;
                            }
                            else
                            {
                                im.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/2866544-bel-paesaggio-con-montagne-e-cielo-blu.jpg");
                                ratio = im.Source.Width / im.Source.Height;
                            }
                            // Fills the slot while keeping the photo's ratio, then lets the Border
                            // crop the overflow. For a 200×100 slot and ratio 1.5 the image is
                            // 200×133; for ratio 3 the height of 66.7 is too short, so it becomes
                            // 300×100.
                            if (((Rect)el[1]).Width / ((Rect)el[1]).Height > 1)
                            {
                                im.Width = CommonData.Utility.DimSafe(((Rect)el[1]).Width);
                                im.Height = CommonData.Utility.DimSafe(((Rect)el[1]).Width / ratio);
                                if (im.Height < ((Rect)el[1]).Height)
                                {
                                    im.Height = CommonData.Utility.DimSafe(((Rect)el[1]).Height);
                                    im.Width = CommonData.Utility.DimSafe(im.Height * ratio);
                                }
                            }
                            else
                            {
                                // Portrait or square slots start from the slot height and grow the
                                // width if it falls short, mirroring the branch above.
                                im.Height = CommonData.Utility.DimSafe(((Rect)el[1]).Height);
                                im.Width = CommonData.Utility.DimSafe(((Rect)el[1]).Height * ratio);
                                if (im.Width < ((Rect)el[1]).Width)
                                {
                                    im.Width = CommonData.Utility.DimSafe(((Rect)el[1]).Width);
                                    im.Height = CommonData.Utility.DimSafe(im.Width / ratio);
                                }
                            }
                            im.RenderTransformOrigin = new Point(0.5, 0.5);
                            im.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                            im.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            im.Stretch = Stretch.UniformToFill;

                            // The Border has the slot's size and clips its child, so the oversize
                            // image is cropped to the slot. Only non-HVN calendars get the white 4
                            // px frame and the shadow.
                            Border brd = new Border();
                            brd.ClipToBounds = true;
                            brd.Width = CommonData.Utility.DimSafe(((Rect)el[1]).Width);
                            brd.Height = CommonData.Utility.DimSafe(((Rect)el[1]).Height);
                            if (!this.calendarioHVN)
                            {
                                brd.BorderThickness = new Thickness(4);
                                brd.BorderBrush = new SolidColorBrush(Colors.White);
                            }
                            brd.Child = im;
                            if (!this.calendarioHVN) brd.Effect = new System.Windows.Media.Effects.DropShadowEffect() { Color = Colors.DimGray, ShadowDepth = 3, BlurRadius = 6 };
                            (this.brdPageCalendar.Child as Canvas).Children.Add(brd);
                            Canvas.SetLeft(brd, ((Rect)el[1]).X);
                            Canvas.SetTop(brd, ((Rect)el[1]).Y);
                            // Rotates the framed photo about its centre by the angle from slot 2.
                            if (el[1] != null)
                            {
                                brd.RenderTransformOrigin = new Point(0.5, 0.5);
                                brd.RenderTransform = new RotateTransform((double)el[2]);
                            }
                            counter++;
                        }
                    }
                }

                // Positions the datario: 20 px from the left and bottom by default, and vertically
                // centred 5 px from the left for code "3". The HVN codes override this, and some
                // also widen the preview by 2 px and clip the canvas.
                if (!calendariosenzadatario)
                {
                    if (img != null)
                    {
                        // The 250×160 image is centred horizontally 15 px above the bottom only
                        // when the datario is hidden. A 265 px preview puts it at left 7.5.
                        if (dtr.Visibility == Visibility.Collapsed)
                        {
                            img.Width = 250;
                            img.Height = 160;
                            (this.brdPageCalendar.Child as Canvas).Children.Add(img);
                            Canvas.SetLeft(img, (this.brdPageCalendar.Width - img.Width) / 2);
                            Canvas.SetBottom(img, 15);
                        }
                    }
                    if (rp == "3")
                    {
                        Canvas.SetLeft(dtr, 5);
                        Canvas.SetBottom(dtr, (this.brdPageCalendar.Height - dtr.Height) / 2);
                    }
                    else
                    {
                        Canvas.SetLeft(dtr, 20);
                        Canvas.SetBottom(dtr, 20);
                    }
                    if (rp == "HVN3")
                    {
                        this.brdPageCalendar.Width += 2;
                        Canvas.SetLeft(dtr, 5);
                        Canvas.SetBottom(dtr, 2);
                    }
                    if (rp == "HVN5")
                    {
                        Canvas.SetLeft(dtr, 3);
                        Canvas.SetBottom(dtr, 4);
                    }
                    if (rp == "HVN1")
                    {
                        Canvas.SetLeft(dtr, -2);
                        Canvas.SetBottom(dtr, 5);
                    }
                    // The page border is unclipped each time so the negative offsets of some codes
                    // stay visible; only HVN7 and HVN9 clip the inner canvas.
                    this.brdPageCalendar.ClipToBounds = false;
                    if (rp == "HVN7")
                    {
                        this.brdPageCalendar.Width += 2;
                        Canvas.SetLeft(dtr, 1);
                        Canvas.SetBottom(dtr, 2);
                        (this.brdPageCalendar.Child as Canvas).ClipToBounds = true;
                    }
                    if (rp == "HVN9")
                    {
                        this.brdPageCalendar.Width += 2;
                        Canvas.SetLeft(dtr, 4);
                        Canvas.SetBottom(dtr, -20);
                        (this.brdPageCalendar.Child as Canvas).ClipToBounds = true;
                    }
                }

                // Added after the photos so it draws above them within the canvas.
                if (!calendariosenzadatario)
                {
                    (this.brdPageCalendar.Child as Canvas).Children.Add(dtr);
                }
                // A top graphic is added only when the order has both a non-zero id and a file
                // name. It loads through Loader, which waits for the remote copy, and it is added
                // last so it covers the rest of the canvas.
                int GraficaTopID = OrdineLibro.Info.IDGraficaTop;
                string GraficaTopFileName = OrdineLibro.Info.NomeGraficaTop;
                if (OrdineLibro.Info.IDGraficaTop != 0 && !String.IsNullOrEmpty(OrdineLibro.Info.NomeGraficaTop))
                {
                    Image GraficaTop = new Image();
                    FileDownloadInfo fi = new FileDownloadInfo();
                    fi.NomeFile = System.IO.Path.Combine(FileTypeInfo.GetDirectory(CommonData.SyncFileType.GraficaPreview, TipoFileDownload.Asincrono), OrdineLibro.Info.NomeGraficaTop);
                    fi.TipoFile = CommonData.SyncFileType.GraficaPreview;

                    Loader.SetDisplayOption(GraficaTop, DisplayOptions.WaitForRemote);
                    Loader.SetSource(GraficaTop, fi);
                    // ActualHeight and ActualWidth come from the canvas's most recent layout pass,
                    // not from the widths set earlier in this method.
                    GraficaTop.Height = (this.brdPageCalendar.Child as Canvas).ActualHeight;
                    GraficaTop.Width = (this.brdPageCalendar.Child as Canvas).ActualWidth;
                    GraficaTop.Stretch = System.Windows.Media.Stretch.Fill;

                    Canvas.SetLeft(GraficaTop, 0.0);
                    Canvas.SetBottom(GraficaTop, 0.0);


                    (this.brdPageCalendar.Child as Canvas).Children.Add(GraficaTop);
                }

                ((this.brdPageCalendar.Parent as Grid).Parent as StackPanel).Visibility = Visibility.Visible;
                // Hides the wait overlay shown at the start of SimulaPageCalendar, now that the
                // preview is built.
                this.grCalWait.Visibility = Visibility.Collapsed;
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        #endregion Calendario
    }
}
