/*
 * These BookComposer window handlers cover calendar date blocks (datari), the save-option panel,
 * adding and removing pages, switching the graphics galleries used by the calendar wizards, and a
 * few utility actions. They share the window's state: Libro.Pagine and PageIndex for the book and
 * current page, and PManager for the selected elements, the Modified flag and undo/redo.
 * AnnoCalendar and MeseCalendar are written by the year and month combo handlers, the wizard-open
 * handler and InsCal_Click, and are read when a date block is restyled or shifted. Each wizard is
 * initialised by its visibility-changed handler when it appears, and its creation event hides it
 * and applies the result to the current page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using CommonData;
using GarbeRel;
using PatternGenerator;
using CalroBex.LibriElement;
using CalroBex.LayoutElement;
using System.Windows.Ink;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.Xaml;
using ImageUtility;
using TorvoLin.ViewModel;
using static MiniatureLibrary.Miniatura;


using Newtonsoft.Json;
using FolderBrowser;
using WPFFolderBrowser;
using Microsoft.Win32;
using CalroBex;
using RenteTor;
using MiniatureLibrary;
using PyXmlTranslator;
using System.Windows.Markup.Primitives;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, IDisposable
    {
        /// <summary>
        /// Starts from a black fill, a black border and Arial, then overrides them by theme number
        /// before handing everything to the control with horizontal centring. Any theme number
        /// without a case keeps the defaults. For the embedded-font themes, FirstOrDefault leaves
        /// famiglia null when no embedded font name contains the searched text, and that null is
        /// passed on unchanged.
        /// </summary>
        private void InitTextPath(string testo, double bordo, int TemaDatario, ucTextPath txtPath)
        {
            Brush brushborder = new SolidColorBrush(Colors.Black);
            Brush brush = new SolidColorBrush(Colors.Black);
            FontFamily famiglia = new FontFamily("Arial");

            // The theme arrives as a plain int and is compared with the enum values cast to int,
            // so a number outside the enum simply matches no case.
            switch (TemaDatario)
            {
                case (int)TipoTemaDatario.Cartina:
                    brushborder = new SolidColorBrush(Colors.Black);
                    brush = new SolidColorBrush(Colors.Red);
                    break;
                case (int)TipoTemaDatario.PCRoom:
                    brushborder = new SolidColorBrush(Colors.DarkGray);
                    brush = new SolidColorBrush(Colors.Black);
                    break;
                case (int)TipoTemaDatario.CirillicoBook:
                    brushborder = new SolidColorBrush(Colors.Black);
                    brush = new SolidColorBrush(Colors.Black);
                    // The embedded font is found by a case-insensitive substring match on the
                    // font's ToString text, and the first match in list order is used.
                    famiglia = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("book")).FirstOrDefault();
                    break;
                case (int)TipoTemaDatario.CirillicoAvant:
                    brushborder = new SolidColorBrush(Colors.DimGray);
                    brush = new SolidColorBrush(Colors.Teal);
                    famiglia = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("avant")).FirstOrDefault();
                    break;
                case (int)TipoTemaDatario.CirillicoBenguia:
                    brushborder = new SolidColorBrush(Colors.SteelBlue);
                    brush = new SolidColorBrush(Colors.Blue);
                    famiglia = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;
                case (int)TipoTemaDatario.GothamRoundedMedium:
                    brushborder = new SolidColorBrush(Colors.Pink);
                    brush = new SolidColorBrush(Colors.Pink);
                    famiglia = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;
                case (int)TipoTemaDatario.SwissLoghiCalendar:
                    brushborder = new SolidColorBrush(Colors.DimGray);
                    brush = new SolidColorBrush(Colors.Transparent);
                    famiglia = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("swis")).FirstOrDefault();
                    break;
                case (int)TipoTemaDatario.StandardBlackRed:
                    brushborder = new SolidColorBrush(Colors.Black);
                    brush = new SolidColorBrush(Colors.Black);
                    break;
                case (int)TipoTemaDatario.Stampatello:
                    brushborder = new SolidColorBrush(Colors.Black);
                    // A 90 degree angle makes the gradient run vertically, from white to royal
                    // blue.
                    brush = new LinearGradientBrush(Colors.White, Colors.RoyalBlue, 90);
                    famiglia = new FontFamily("Comic Sans MS");
                    break;

            }


            txtPath.InitTextPath(testo, bordo, brush, brushborder, famiglia, AlignmentX.Center);
        }

        /// <summary>
        /// Gestionedata del doppio click della tabella di selezione delle foto
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableSelector_ClickCellTable(Object sender, TableSelector.CellTableEventArgs e)
        {
            // The clicked cell's row and column are passed unchanged to PhotoOnPage.
            PhotoOnPage(e.RowIndex, e.ColIndex);
        }

    
        /// <summary>
        /// Mouse enter sul pulsante di salvataggio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BSAVEC_MouseEnter(object sender, MouseEventArgs e)
        {
            // The sender must be a mainbutton. Its name is compared case-insensitively: "bsavec"
            // shows the full-save description, and any other name shows the project-only
            // description.
            if(((MyUserControl.mainbutton)sender).Name.ToLower() == "bsavec")
            {
                txtDesSave.Text = "Usato per salvare insieme sia le foto che il progetto (Consigliato).\nProcesso più lento ma più sicuro";
            }
            else
            {
                txtDesSave.Text = "Usato per salvare solo il progetto.\nProcesso più veloce ma meno sicuro";
            }
        }
        /// <summary>
        /// Gestione salvataggio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BSave_Click(object sender, RoutedEventArgs e)
        {
            // The option panel closes first, whatever the save outcome.
            brdSaveProgetto.Visibility = Visibility.Collapsed;
            bool Save = true;
            // Each save starts with an empty path-replacement list.
            lsPathDaSostituire.Clear();

            // A Tag of "completo" (case-insensitive) runs the full save first, and a false result
            // from it stops the data save. Any other Tag goes straight to the data save.
            if (((Control)sender).Tag.ToString().ToLower() == "completo")
            {
                Save = SaveCompleto();
            }
            if (Save)
            {

                // The data save runs both after a successful full save and for the project-only
                // choice.
                EseguiSalvataggioDati(false);
            }

        }


        /// <summary>
        /// Shows the save panel and fades its inner child from opacity 0 to 1 over 500 ms. The
        /// animation targets the Child, which must be a Border, and not brdSaveProgetto itself.
        /// </summary>
        private void OpenSaveOption()
        {

            brdSaveProgetto.Visibility = Visibility.Visible;
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            da.From = 0.0;
            da.To = 1.0;

            ((Border)brdSaveProgetto.Child).BeginAnimation(Border.OpacityProperty, da);

        }

        /// <summary>
        /// Cancel only hides the panel, so the save handler never runs.
        /// </summary>
        private void BannSave_Click(object sender, RoutedEventArgs e)
        {
            brdSaveProgetto.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Rewrites image paths in every page's XAML using the tab-separated listfile.txt in the
        /// temp folder. Each line is expected to hold the local path first and, after a tab, a name
        /// relative to the client folder typed in xmalPathFile. Example: with folder C:\Cli and the
        /// line D:\Loc\a.jpg&lt;tab&gt;a.jpg, every "C:\Cli\a.jpg" becomes "D:\Loc\a.jpg".
        /// </summary>
        private void SostFileList_Click(object sender, RoutedEventArgs e)
        {
            // A missing list file stops the handler before any page is touched.
            if (!File.Exists(CommonData.HaltoPath.CombinaPathTemp("listfile.txt")))
            {
                MessageBox.Show(CommonData.HaltoPath.CombinaPathTemp("listfile.txt") + " File non trovato?");
                return;
            }

            // An empty client folder stops the handler, because every search string is built by
            // combining that folder with the listed name.
            if (xmalPathFile.Text == "")
            {
                MessageBox.Show("Inserire il path del file cliente");

                return;
            }

          

            // Lines are applied in file order, so an earlier replacement's output can itself be
            // matched by a later line.
            foreach (string stfile in File.ReadAllLines(CommonData.HaltoPath.CombinaPathTemp("listfile.txt")))
            {
                string[] s = stfile.Split('\t');


                foreach (PageBase P in Libro.Pagine)
                {
                    /*sostituisco i path scritti nel template con quello del file locale*/
                    P.XAML = P.XAML.Replace(Path.Combine(xmalPathFile.Text, s[1]), s[0]);
                }


            }

            // The project is marked as modified even when no replacement matched.
            PManager.Modified = true;

        }

      
        /// <summary>
        /// Cancel hides all three personalisation tool panels together.
        /// </summary>
        private void AnnPersCalendar_Click(object sender, RoutedEventArgs e)
        {
            DayCalendarToolCommand.Visibility = Visibility.Collapsed;
            CalendarioToolCommand.Visibility = Visibility.Collapsed;
            BorderToolCommand.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Restyles date blocks. The first selected element must be a datario. The theme comes from
        /// SelTema, or from the number typed in txtTemaCal when that box is not empty. The notation
        /// is the TipoNotazione value at SelNotazione's position in the enum's declared order.
        /// Answering No changes only the selected block. Answering Yes changes every datario on the
        /// page and shifts each one by the same number of months.
        /// </summary>
        private void AppPersCalendar_Click(object sender, RoutedEventArgs e)
        {
            if (PManager.SelectedElement.Count == 0)
            {
                MessageBox.Show("Seleziona un datario");
                return;
            }

            if(PManager.SelectedElement[0].TypeElement != ZentazoElementType.Datario)
            {
                MessageBox.Show("Datario non selezionato");
                return;
            }
            //TemaDatario

            string AnniCalendar = "";
            // The combo index equal to StandardBlackRed applies the Stampatello theme. Every other
            // index is used directly as the theme number.
            int temadatario = (SelTema.SelectedIndex == (int)TipoTemaDatario.StandardBlackRed) ? (int)TipoTemaDatario.Stampatello : SelTema.SelectedIndex; //fix x casino su temi nel combo

            if (txtTemaCal.Text != "")
            {
                // Convert.ToInt32 throws a FormatException if the typed theme is not a whole
                // number.
                temadatario = Convert.ToInt32(txtTemaCal.Text);
            }

            CalendarioToolCommand.Visibility = Visibility.Collapsed;

            // Answering No applies the chosen year and month only to the selected block.
            if (MessageBox.Show("Applico la modifica a tutti i datari presenti nella pagina?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {

                AnniCalendar = AnnoCalendar.ToString();


                if (PManager.SelectedElement[0] != null)
                {
                    // The selected block keeps its own ShowAnnoCalendario setting.
                    PManager.SelectedElement[0].PersonalizzaCalendario(temadatario, (TipoNotazione)Enum.GetValues(typeof(TipoNotazione)).GetValue(SelNotazione.SelectedIndex), AnnoCalendar, MeseCalendar, PManager.SelectedElement[0].GetDatario().ShowAnnoCalendario);
                }
            }
            else
            {
                // DiffMese is the gap between the chosen month and the selected block's current
                // month, so every block moves by the same amount and keeps its spacing. Example:
                // the selected block is on month 3 and month 5 is chosen, so DiffMese is 2 and a
                // block on month 11 moves to 13, which becomes month 1 of the next year.
                int DiffMese = MeseCalendar - PManager.SelectedElement[0].GetDatario().MeseCalendario;

                // Only direct children of the Canvas inside brdCanvas are checked, so a datario
                // nested deeper in the tree is not changed.
                foreach (object o in ((Canvas)brdCanvas.Child).Children)
                {

                    if (o is ZentazoElement && ((ZentazoElement)o).TypeElement == ZentazoElementType.Datario)
                    {
                        int CurrAnno = AnnoCalendar;
                        // Every block receives AnnoCalendar as its starting year. The year is then
                        // adjusted if the shifted month runs past December or before January.
                        int CurrMese = ((ZentazoElement)o).GetDatario().MeseCalendario + DiffMese;


                        // Both months lie in 1..12, so DiffMese lies in -11..11 and CurrMese lies
                        // in -10..23. One wrap of 12 in either direction is therefore always
                        // enough.
                        if (DiffMese != 0)
                        {

                            if (CurrMese > 12)
                            {
                                CurrAnno++;
                                CurrMese = CurrMese - 12;
                            }
                            if (CurrMese < 1)
                            {
                                CurrAnno--;
                                CurrMese = CurrMese + 12;
                            }

                            // Collects each distinct year once, joined by "/". For example, years
                            // Y and Y+1 give "Y/Y+1".
                            if (!AnniCalendar.Contains(CurrAnno.ToString()))
                            {
                                if (AnniCalendar != "")
                                {
                                    AnniCalendar = AnniCalendar + "/";
                                }
                                AnniCalendar = AnniCalendar + CurrAnno.ToString();
                            }
                        }
                        else
                        {
                            AnniCalendar = CurrAnno.ToString();

                        }


                        ((ZentazoElement)o).PersonalizzaCalendario(temadatario, (TipoNotazione)Enum.GetValues(typeof(TipoNotazione)).GetValue(SelNotazione.SelectedIndex), CurrAnno, CurrMese, PManager.SelectedElement[0].GetDatario().ShowAnnoCalendario);

                    }
                }

            }

            // The confirmation is shown after either branch.
            MessageBox.Show("operazione eseguita");
        }
        /// <summary>
        /// Builds a custom border effect with no bitmap Effect, the colour of brdColor's background
        /// and per-side widths from four sliders truncated to int. Thickness takes left, top,
        /// right, bottom, so brdslsx sets the left width, brdslsu the top, brdsldx the right and
        /// brdslso the bottom. The effect is applied only to the first selected element. The panel
        /// closes even when nothing is selected.
        /// </summary>
        private void AppPersBorder_Click(object sender, RoutedEventArgs e)
        {
            BorderToolCommand.Visibility = Visibility.Collapsed;
            if (PManager.SelectedElement.Count > 0 && PManager.SelectedElement[0] != null)
            {
                InfoTopEffect Personalizzato = new InfoTopEffect();
                Personalizzato.Effect = null;
                Personalizzato.DisplayName = "bordinopersonalizzato";

                Personalizzato.BrushBorder = brdColor.Background;
                Personalizzato.ThicknessBorder = new Thickness((int)brdslsx.Value, (int)brdslsu.Value, (int)brdsldx.Value, (int)brdslso.Value);

                PManager.SelectedElement[0].ApplicaEffetto(Personalizzato);
            }
        }

        /// <summary>
        /// Runs only after the DatarioExample preview has loaded. It copies the wizard's theme and
        /// notation choices into SelTema and SelNotazione, so a later apply uses the same values.
        /// </summary>
        private void TemaCalendario_SelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            if (DatarioExample != null && DatarioExample.IsLoaded)
            {
                SelTema.SelectedIndex = TemaCalendario.SelectedIndex;
                SelNotazione.SelectedIndex = NotazioneCalendario.SelectedIndex;

                string ly = "";
                

                if (calendarioHVOriginale)
                {
                    double rapp = 0.0;
                    // The page's width-to-height ratio is rounded to one decimal. For example, a
                    // 30 by 20 cm surface gives 1.5, and the layout list is filtered by that
                    // value.
                    rapp = Math.Round((Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height), 1);

                    // Index 0 of TipoCalendario selects the "H" layouts and any other index
                    // selects "V". When calendarioHVN is set, "HVN" replaces both.
                    if (TipoCalendario.SelectedIndex == 0)
                    {
                        ly = "H";
                    }
                    else
                    {
                        ly = "V";

                    }
                    if (calendarioHVN)
                    {
                        ly = "HVN";
                    }
                    lyModel.LoadLayout(rapp, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", NumFotoCalendario, false, ly, Libro.IsCalendario,false);
                
                }


                // The preview is refreshed whether or not the layouts were reloaded.
                AggiornaSimulaPageCalendar();
            }
        }

        /// <summary>
        /// Runs each time the calendar wizard becomes visible, provided the preview exists. It
        /// resets the year to the second combo entry and the month to the current month during
        /// January to June, or to January otherwise. Example: in April the index is 3, so
        /// MeseCalendar is 4. In September the index is 0, so MeseCalendar is 1.
        /// </summary>
        private void brdCalendariWizard_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(brdCalendariWizard.IsVisible &&  DatarioExample!=null)
            {
              

                comboanno.SelectedIndex = 1;

                if (DateTime.Now.Month <= 6)
                {
                    combomese.SelectedIndex = DateTime.Now.Month -1;
                }
                else
                {
                    combomese.SelectedIndex = 0;
                }

                // The year is parsed from the text of the selected ListBoxItem. This requires
                // comboanno's items to be ListBoxItems with numeric content.
                AnnoCalendar =  Convert.ToInt32(((ListBoxItem)comboanno.SelectedItem).Content.ToString());


                // An index of -1 is moved to 0, so MeseCalendar never falls below 1.
                if (combomese.SelectedIndex == -1) combomese.SelectedIndex = 0;

                MeseCalendar = combomese.SelectedIndex + 1;

                ((GraficheCategory)treevGraficheC.Items[0]).IsSelected = true;


                AggiornaSimulaPageCalendar();



                // The horizontal/vertical choice is offered only when the book has at least 12
                // pages.
                if (Libro.Pagine.Count < 12)
                {
                    stkTipoCalendar.Visibility = Visibility.Collapsed;
                }
                else
                {
                    stkTipoCalendar.Visibility = Visibility.Visible;
                }
                BFronteRetro.Visibility = Visibility.Collapsed;
                grCalDouble.Visibility = Visibility.Collapsed;
                // A positive wizardcalendariodf switches the wizard to double-face mode. It shows
                // the front/back and double-calendar controls and hides the type and date-block
                // pickers, overriding the page-count rule above.
                if (wizardcalendariodf > 0)
                {
                    BFronteRetro.Visibility = Visibility.Visible;
                    stkTipoCalendar.Visibility = Visibility.Collapsed;
                    stkDatario.Visibility = Visibility.Collapsed;
                    grCalDouble.Visibility = Visibility.Visible;
                }

                // Both CRSF options are checked again each time the wizard opens.
                CRSF0.IsChecked = true;
                CRSF1.IsChecked = true;

                
            }
        }

      
        /// <summary>
        /// The wizard gets the current photo list and the page manager each time it appears.
        /// LBFotos' DataContext must be a FotosVM.
        /// </summary>
        private void wizBRIVOBEXCalendar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(wizBRIVOBEXCalendar.IsVisible)
            {
                wizBRIVOBEXCalendar.ShowWizard(((FotosVM)LBFotos.DataContext).Fotos, PManager);
            }
        }        
         


        /// <summary>
        /// Same pattern as above, with the agenda settings held in wizardagenda passed in place of
        /// the page manager.
        /// </summary>
        private void wizAgenda_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (wizAgenda.IsVisible)
            {
                wizAgenda.ShowWizard(((FotosVM)LBFotos.DataContext).Fotos, wizardagenda);
            }
        }

        
        /// <summary>
        /// The graphics picker is initialised again every time it becomes visible.
        /// </summary>
        private void SelectGraficaTop_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(SelectGraficaTop.IsVisible)
            {
                SelectGraficaTop.Init();
            }
        }


        /// <summary>
        /// Applies the graphic chosen in the calendar wizard as the current page's top mask. The
        /// low-resolution path is built from the graphic's file type and name. If the file is not
        /// on disk yet, the path is kept in fileMaskCopertina and loading is handed to PhotoLoader.
        /// Otherwise the image is loaded directly. The graphic's ID is then stored on the current
        /// page.
        /// </summary>
        private void wizBRIVOBEXCalendar_CreateCalendarEvent(object sender,ucBRIVOBEXWizardCalendar.RoutedEventBRIVOBEXWizardCalendarArgs e)
        {
            if (wizBRIVOBEXCalendar.IsVisible)
            {
                wizBRIVOBEXCalendar.Visibility = Visibility.Collapsed;

                FileDownloadInfo FD = new FileDownloadInfo();
                FD.NomeFile = Path.Combine( FileTypeInfo.GetDirectory(e.Grafica.GraficaInfo.TipoFile, TipoFileDownload.LowRes), e.Grafica.GraficaInfo.NomeFile);
                FD.TipoFile = SyncFileType.Altro;


                if (!File.Exists(FD.NomeFile))
                {
                    FD.TipoFile = SyncFileType.Altro;
                    fileMaskCopertina = FD.NomeFile;
                    // The hand-off to the shared loader is done while holding a lock on the window
                    // instance.
                    lock (this)
                    {
                        PhotoLoader.Loader.SetSource(maskCopertina, FD);

                    }
                }
                else
                {
                    maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(FD.NomeFile, false);
                }
                // Invalidating measure and arrange makes the layout pick up the new image source
                // before the mask is shown.
                maskCopertina.InvalidateMeasure();
                maskCopertina.InvalidateArrange();

                maskCopertina.Visibility = Visibility.Visible;
                Elimina_Sfondo.Visibility = Visibility.Visible;

                // The composer toggle is checked and the background-removal button is shown, so
                // the mask can be edited or removed afterwards.
                BCompoaser.IsChecked = true;
                Libro.Pagine[PageIndex].IDGraficaBRIVOBEXTop = e.Grafica.IDGrafica;

            }
        } 
        /// <summary>
        /// Hides the agenda wizard and passes its event arguments to CreaAgenda, but only if the
        /// wizard was visible when the event arrived.
        /// </summary>
        private void wizAgenda_CreateAgendaEvent(object sender, ucWizardAgenda.RoutedEventWizardAgendaArgs e)
        {
            if (wizAgenda.IsVisible)
            {
                wizAgenda.Visibility = Visibility.Collapsed;

                CreaAgenda(e);
            }
        }

        /// <summary>
        /// Returns the calendar ratio code. A non-empty spCal is returned unchanged. Otherwise, in
        /// HV mode index 0 of TipoCalendario gives "2" and any other index gives "3". Outside HV
        /// mode the result is "0". Example: spCal "" with calendarioHV true and index 1 gives "3".
        /// </summary>
        string getDesRapportoCalendario(string spCal)
        {
            if(spCal != "")
            {
                return spCal;
            }

            if(calendarioHV)
            {
                if(TipoCalendario.SelectedIndex == 0)
                {
                    return "2";
                }
               

                return "3";
            }
            return "0";
        }

        private void btnAnnCalendario_Click(object sender, RoutedEventArgs e)
        {
            if(brdCalendariWizard.IsVisible)
            {
                // When the button's text reads "annulla" (case-insensitive), the wizard closes.
                // Otherwise the double-calendar grid is shown and the wizard stays open.
                if (banncal.Content.ToString().ToLower() == "annulla")
                {
                    brdCalendariWizard.Visibility = Visibility.Collapsed;
                    return;
                }
                grCalDouble.Visibility = Visibility.Visible;
              
            }
        }

     
        /// <summary>
        /// Rimozione della Pagina
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemovePage_Click(object sender, RoutedEventArgs e)
        {

            // The sender's Tag picks the action. "x" toggles the theme-composition mode, "-"
            // removes the page at the typed index, "I" inserts a new page at that index, and "+"
            // appends one.
            if(((FrameworkElement)sender).Tag.ToString() == "x")
            {
                ElementManager.IsTemaComposition = !ElementManager.IsTemaComposition;
            }
            else if (((FrameworkElement)sender).Tag.ToString() == "-")
            {
                // The typed index is used as entered, with no range check before RemoveAt.
                Libro.Pagine.RemoveAt(Convert.ToInt32(xmalRemovePage.Text));
               
            }
            else if (((FrameworkElement)sender).Tag.ToString() == "I" || ((FrameworkElement)sender).Tag.ToString() == "+")
            {
                int NumPagLibrer = 0;
                int PagePositionFoto = Convert.ToInt32(xmalRemovePage.Text);

                if (((FrameworkElement)sender).Tag.ToString() == "I" )
                {
                    // Inserting shifts the page already at that index, and every page after it,
                    // one place to the end.
                    Libro.Pagine.Insert(PagePositionFoto, new CalroBex.LibriElement.Page());
                }
                else
                {
                    Libro.Pagine.Add(new CalroBex.LibriElement.Page());
                    // For an append, the new page's position is the last index.
                    PagePositionFoto = Libro.Pagine.Count-1;
                }

                // The model source is the first inner page. It skips a leading Copertina and then
                // a FaceOff page, so the new page takes an inner page's format.
                if (Libro.Pagine[NumPagLibrer] is Copertina) NumPagLibrer++;
                if (Libro.Pagine[NumPagLibrer] is FaceOff) NumPagLibrer++;

                // After an insert at the source position, that slot holds the new blank page, so
                // the next page is used instead. Example: with pages [Copertina, FaceOff, P],
                // inserting at 2 puts the new page at 2, and index 3 (the old P) becomes the
                // source.
                if (((FrameworkElement)sender).Tag.ToString() == "I" && NumPagLibrer == PagePositionFoto)
                {
                    NumPagLibrer++;
                
                }

                // The model is cloned, so later changes to the new page's format do not reach the
                // source page.
                Libro.Pagine[PagePositionFoto].Modello = Libro.Pagine[NumPagLibrer].Modello.Clone();
                // The new page starts from the empty canvas XAML in the Composizione state, with a
                // fresh GUID as its name.
                Libro.Pagine[PagePositionFoto].XAML = XamlCanvasVuoto;

                // Whether the cover logo and extra info are ignored follows App.IsBrivobex.
                Libro.Pagine[PagePositionFoto].IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;

                Libro.Pagine[PagePositionFoto].PageStato = IStatoPage.Composizione;
                Libro.Pagine[PagePositionFoto].NomePagina = Guid.NewGuid().ToString();

                Canvas cv = new Canvas();
                cv.Background = new SolidColorBrush(Colors.Transparent);
                cv.ClipToBounds = true;
                if (!double.IsNaN(Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Width))
                {
                    if (!double.IsNaN(Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Height))
                    {
                        // Centimetres become pixels as cm × DPIBase / 2.54. For example, 21 cm at
                        // 96 DPI gives about 793.7 px. Layout runs only when both dimensions are
                        // numbers.
                        cv.Measure(CommonData.Utility.SizeSafe(Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Height * DPIBase / 2.54));
                        cv.Arrange(new Rect(CommonData.Utility.SizeSafe(Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Height * DPIBase / 2.54)));
                    }
                }
                // The thumbnail type defaults to Posteriore. Single-page dividers switch it to
                // Singola and hide the page index, and double-page dividers switch it to Doppia.
                ITipoMiniatura itpMin = ITipoMiniatura.Posteriore;



                if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.Singola || OrdineLibro.Info.DivisorePagine == IDivisorePagine.SingolaConIndex)
                {
                    itpMin = ITipoMiniatura.Singola;
                    Miniature.VisualizzaIndex = Visibility.Collapsed;
                }
                if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.Doppia)
                {
                    itpMin = ITipoMiniatura.Doppia;
                }



                // The thumbnail strip gets a blank canvas of the page's pixel size at the same
                // position as the new page, so both lists stay aligned.
                Miniature.InsertMiniatura(PagePositionFoto, cv, itpMin, CommonData.Utility.SizeSafe(Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[PagePositionFoto].Modello.SuperficieCM.Height * DPIBase / 2.54));
                AggiornaStatoIndicatori(false);
                GoToPage(PageDirection.Avanti);

            }
			// The project is marked as modified for every Tag, including the "x" mode toggle.
			PManager.Modified = true;
        }


        /// <summary>
        /// Switches the calendar side panel to the calendar graphics tree and loads the images of
        /// its first category into the shared graphics model. The list bound to that model stays
        /// visible, and the other galleries are hidden.
        /// </summary>
        void LoadGraficheCalendari()
        {

            
          
            LBFotoCal.Visibility = Visibility.Collapsed;
            CatColoriCal.Visibility = Visibility.Collapsed;
            LBGraficheColori.Visibility = Visibility.Collapsed;
            treevGrafichePY.Visibility = Visibility.Collapsed;
            LBgrafichePY.Visibility = Visibility.Visible;
            treevGraficheC.Visibility = Visibility.Visible;
            if (treevGraficheC.Items[0] != null && treevGraficheC.Items[0] is GraficheCategory)
            {
                App.graficheModel.SetDataImage(((GraficheCategory)treevGraficheC.Items[0]).CategoryPath); //carico tutte le immagini dalla cartella
            }
           

            LBgraficheC.Visibility = Visibility.Collapsed;
        }
        private void GraficheCalendari_Click(object sender, MouseButtonEventArgs e)
        {
            LoadGraficheCalendari();
        }

        private void GraficheJalretixCal_Click(object sender, MouseButtonEventArgs e)
        {
            // Same switch as above, but the images come from the first category of the PY graphics
            // tree.
            if (treevGrafichePY.Items[0] != null && treevGrafichePY.Items[0] is GraficheCategory)
            {
                App.graficheModel.SetDataImage(((GraficheCategory)treevGrafichePY.Items[0]).CategoryPath);
            }
            treevGrafichePY.Visibility = Visibility.Visible;
            LBgrafichePY.Visibility = Visibility.Visible;
            LBFotoCal.Visibility = Visibility.Collapsed;
            treevGraficheC.Visibility = Visibility.Collapsed;
            LBgraficheC.Visibility = Visibility.Collapsed;
            CatColoriCal.Visibility = Visibility.Collapsed;
            LBGraficheColori.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows only the colour categories and the colour list. The shared image model is not
        /// reloaded.
        /// </summary>
        private void GraficheColoriCal_Click(object sender, MouseButtonEventArgs e)
        {

            treevGrafichePY.Visibility = Visibility.Collapsed;
            LBFotoCal.Visibility = Visibility.Collapsed;
            LBgrafichePY.Visibility = Visibility.Collapsed;
            treevGraficheC.Visibility = Visibility.Collapsed;
            LBgraficheC.Visibility = Visibility.Collapsed;
            CatColoriCal.Visibility = Visibility.Visible;
            LBGraficheColori.Visibility = Visibility.Visible;
            
        }
        /// <summary>
        /// Shows the photos as backgrounds. The panel shares the photo tab's DataContext.
        /// </summary>
        private void GraficheFoto_Click(object sender, MouseButtonEventArgs e)
        {
            treevGrafichePY.Visibility = Visibility.Collapsed;
            LBgraficheC.Visibility = Visibility.Collapsed;
            LBgrafichePY.Visibility = Visibility.Collapsed;
            treevGraficheC.Visibility = Visibility.Collapsed;
            CatColoriCal.Visibility = Visibility.Collapsed;
            LBGraficheColori.Visibility = Visibility.Collapsed;
            LBFotoCal.Visibility = Visibility.Visible;
            if (LBFotoCal.DataContext != tabFoto.DataContext)
            {
                LBFotoCal.DataContext = tabFoto.DataContext;
            }
            // The background thumbnails are rebuilt only when their count differs from the photo
            // count. The same count with different photos keeps the old list.
            if (((FotosVM)tabFoto.DataContext).Fotos.Count != ((FotosVM)tabFoto.DataContext).FotoSfondi.Count)
            {
                ((FotosVM)tabFoto.DataContext).FotoSfondi.Clear();
                foreach (PhotoBrowser img in ((FotosVM)tabFoto.DataContext).Fotos)
                {
                    if (img != null)
                    {
                        // Each background is a separate 80-pixel thumbnail that copies its source
                        // photo's path, display path and multi-photo flag. Null photos are
                        // skipped.
                        PhotoBrowser crop = new PhotoBrowser();
                        crop.Loading = false;
                        crop.IsMultiFoto = img.IsMultiFoto;
                        crop.DimThumb = 80;
                        crop.FullPath = img.FullPath;
                        crop.ShowPath = img.ShowPath;
                        if (crop != null)
                        {
                            crop.LoadFoto(true);
                            ((FotosVM)tabFoto.DataContext).FotoSfondi.Add(crop);
                        }
                    }
                }
            }
        }

        private void lywrapc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lywrapc.SelectedItem != null)
            {
                // A layout whose image path contains "info.png" is a help entry and is not
                // applied. The help panel opens one z-level above the wizard, and the layout
                // selection is cleared.
                if (((LayOutElement)lywrapc.SelectedItem).PathSource.Contains("info.png"))
                {
                    Panel.SetZIndex(brdHelpLayout, (Panel.GetZIndex(brdCalendariWizard) + 1));
                    brdHelpLayout.Visibility = Visibility.Visible;
                    lyModel.SelectedLayout = null;
                    return;
                }

                // The preview uses the ratio code. An HVN descriptor from the layout is passed
                // straight through. An empty descriptor falls back to the HV/type rule in
                // getDesRapportoCalendario.
                SimulaPageCalendar(getDesRapportoCalendario(getTypeCalendarFromLayout()));
            }
        }

        /// <summary>
        /// With no layout selected, the result is "HVN1" in HVN mode and empty otherwise. With a
        /// layout selected, its Datario is returned only when it contains "HVN", and every other
        /// layout gives an empty string.
        /// </summary>
        string getTypeCalendarFromLayout()
        {

            if(lywrapc.SelectedItem == null)
            {
              

                  if(calendarioHVN)
                        {
                    return "HVN1";
                    
                }
                return "";
            }

            if(((LayOutElement)lywrapc.SelectedItem).Datario.Contains("HVN"))
            {
                return ((LayOutElement)lywrapc.SelectedItem).Datario;
            }

            return "";
        }

        /// <summary>
        /// Redoes one step, only when a page manager exists and a redo is available.
        /// </summary>
        private void Redo_Click(object sender, MouseButtonEventArgs e)
        {
            if (PManager != null)
            {
                if (PManager.UnRedoManager.IsRedoPossible)
                {

                    PManager.UnRedoManager.Redo(1);
                }
            }
        }

        /// <summary>
        /// Undoes one step, under the same conditions as Redo_Click.
        /// </summary>
        private void Undo_Click(object sender, MouseButtonEventArgs e)
        {
           
            if (PManager != null)
            {
                if (PManager.UnRedoManager.IsUndoPossible)
                {

                    PManager.UnRedoManager.Undo(1);
                }
            }
        }

        private void selcombomese_changed(object sender, SelectionChangedEventArgs e)
        {
            // The zero-based index maps to months 1..12. A cleared selection (index -1) gives 0.
            MeseCalendar = ((ComboBox)sender).SelectedIndex + 1;
        }

        private void selcomboanno_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events that only remove a selection are ignored. Otherwise the year is parsed from
            // the added ListBoxItem's content.
            if (e.AddedItems.Count == 0) return;
            AnnoCalendar = Convert.ToInt32(((ListBoxItem)e.AddedItems[0]).Content.ToString());
        }


        private void InsCal_Click(object sender, RoutedEventArgs e)
        {
            // The year and month are stored in the shared fields before the page count is parsed
            // and CreaPaginaCalendario runs. Any non-numeric box throws a FormatException.
            AnnoCalendar = Convert.ToInt32(xmalAnno.Text);
            MeseCalendar = Convert.ToInt32(xmalMese.Text);

            CreaPaginaCalendario(Convert.ToInt32(xmalNumCal.Text));

        }


        /// <summary>
        /// Writes every font in FontCombo's list to the chosen text file, one line per font in the
        /// form this.Add("name"). ShowDialog returns a nullable bool, and anything other than true
        /// exits without writing.
        /// </summary>
        private void ListaFont_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog DLg = new SaveFileDialog();
            DLg.DefaultExt = "txt";
            DLg.FileName = "listafont.txt";
            if (!DLg.ShowDialog().Value) return;
            string[] ls = new string[((FontsVM)FontCombo.DataContext).Fonts.Count];
            int i = 0;
            foreach (System.Windows.Media.FontFamily f in ((FontsVM)FontCombo.DataContext).Fonts)
            {

                ls[i] = "this.Add(\"" + f.ToString() + "\")";
                i++;
            }

            File.WriteAllLines(DLg.FileName, ls);

        }

        private void AnnOptCalendar_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only hides the calendar options panel.
            CalendarioOptionCommand.Visibility = Visibility.Collapsed;
        }

        private void AppOptCalendar_Click(object sender, RoutedEventArgs e)
        {
            // Apply delegates to AddDatario and leaves the options panel open.
            AddDatario();
        }

        private void accessoridet_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null title suffix is stored as an empty string. The window title and the order
            // title then get the same "name suffix" text, and this runs on every visibility
            // change, whether the panel shows or hides.
            if (OrdineLibro.DesTitoloInfo == null) { OrdineLibro.DesTitoloInfo = ""; }
            Title = "Composer - " + Libro.Nome + " " + OrdineLibro.DesTitoloInfo;
            OrdineLibro.Info.Titolo = Libro.Nome + " " + OrdineLibro.DesTitoloInfo;

        }

    }
}
