/*
 * Shows the preflight results for the active order in a dialog and lets the user accept, reject or
 * go and fix individual pages. The constructor attaches to each page of the passed view model a
 * thumbnail from the order's miniature XPS file, then sums every page's warning and error counts
 * into the header labels. The proceed and delete buttons close the dialog through DialogResult.
 * The page buttons either reopen the editor and then rerun preflight in a fresh dialog, or, when
 * the window was opened from the composer, close it and raise OpenPageComposer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using CommonData.Manager;

using ImageUtility;
using MiniatureLibrary;
namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per PreFlightView.xaml
    /// </summary>
    public partial class PreFlightView : Window
    {
        /// <summary>
        /// Totals summed once in the constructor over all pages; the proceed confirmation repeats
        /// them.
        /// </summary>
        int err = 0;
        int war = 0;
        bool ComposerIsOpen = false;
        /// <summary>
        /// Raised with the page number, as a boxed int, as sender rather than this window.
        /// </summary>
        public event EventHandler OpenPageComposer;
        public PreFlightView(PreFlightVM PreFlightVM,bool ComposerIsOpen=false)
        {
            InitializeComponent();
            this.ComposerIsOpen = ComposerIsOpen;
            if (App.IsBrivobex)
            {
                logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
            }           

            // Clears any cursor override still active when the dialog is built, so the normal
            // cursor shows.
            System.Windows.Input.Mouse.OverrideCursor = null;
            //Carica lista miniature
            List<System.Windows.Media.Imaging.BitmapImage> miniature = MiniatureLibrary.MiniatureManager.EstraiMiniature(System.IO.Path.Combine(System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "Miniature"), "_min.xps"));
            //Carica le miniature nelle singole pagine   

            foreach (PreFlightPage page in PreFlightVM.PreFlightElementsPage)
            {
                // NumPage is a string used directly as a zero-based index into the thumbnails, so
                // page "0" gets the first image; Convert.ToInt32 throws on non-numeric text.
                int pagina = Convert.ToInt32(page.NumPage);
                
                // With 5 thumbnails, pages 0 to 4 get their image, while page 5 or a negative
                // number falls back to noimage.jpg.
                if ((miniature.Count > pagina)&&(pagina>=0))
                {
                    page.Image = miniature[pagina];
                }
                else
                {
                    page.Image = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/noimage.jpg");
                }
            }

            // The handlers below cast DataContext back to PreFlightVM.
            this.DataContext = PreFlightVM;

            //Aggiorno informazioni testuali
            txHeader.Text = " " + App.ActiveOrdine.Info.Titolo + " " + App.ActiveOrdine.DesTitoloInfo;
            // For example "Pagine compilate 18 di 20", followed by "(Libro Incompleto)" because 20
            // exceeds 18.
            txtInfo.Text = "Pagine compilate " + App.ActiveOrdine.NumeroPagineCompilate.ToString() + " di " + App.ActiveOrdine.NumeroPagineLibro.ToString();
            if(App.ActiveOrdine.NumeroPagineLibro > App.ActiveOrdine.NumeroPagineCompilate)
            {
                txtInfo.Text += "(Libro Incompleto)";
            }

            foreach (PreFlightPage page in PreFlightVM.PreFlightElementsPage)
            {
                war += page.NumWarning;
                err += page.NumError;
            }

            txtInfoW.Text = war.ToString() + " Avvisi";

            txtInfoE.Text = err.ToString() + " Errori";



            // Each summary panel stays visible only while its count is above zero.
            if (war == 0)
            {
                stcAvvisi.Visibility = Visibility.Collapsed;
            }

            if (err == 0)
            {
                stcErrori.Visibility = Visibility.Collapsed;
            }


            // In this class it is set back to false only in the composer branch of ButtonM_Click.
            App.PreflightIsOpen = true;

           

           

            bprosegui.Focus();

            // Inside the composer the proceed button is hidden, so this dialog cannot return true
            // from it.
            if(ComposerIsOpen)
            {
                bprosegui.Visibility = Visibility.Collapsed;
            }

            Owner = App.h5Main;
        }

      

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation is always asked, even with zero warnings and errors; answering No
            // leaves the dialog open.
            if (System.Windows.MessageBox.Show("Attenzione nella composizione del tuo prodotto ho riscontrato: " + Environment.NewLine + "\t\t"+war.ToString() + " avvisi;"+Environment.NewLine+"\t\t" + err.ToString() + " errori;"+Environment.NewLine + "Vuoi che aggiunga comunque il prodotto al carrello?"
                , "Verifica composizione", MessageBoxButton.YesNo, MessageBoxImage.Warning)==MessageBoxResult.Yes)
            {
                this.DialogResult = true;
            }

        }

        private void eliminaprodotti_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void lbPagine_Selected(object sender, RoutedEventArgs e)
        {
        }

        private void lbPagine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void MuoviPage_Click(object sender, RoutedEventArgs e)
        {
            // Tag "0" steps back and any other tag steps forward, clamped to the list. With 10
            // pages, back from 0 stays 0 and forward from 9 stays 9. If CurrentPage is not in the
            // list, IndexOf gives -1, so both directions land on 0.
            int newIndex = ((PreFlightVM)this.DataContext).PreFlightElementsPage.IndexOf(((PreFlightVM)this.DataContext).CurrentPage);
            if (((Button)sender).Tag.ToString() == "0")
            {
                newIndex -= 1;
            }
            else
            {
                newIndex += 1;
            }
            if (newIndex < 0) newIndex = 0;
            if (newIndex >= ((PreFlightVM)this.DataContext).PreFlightElementsPage.Count) newIndex = ((PreFlightVM)this.DataContext).PreFlightElementsPage.Count - 1;
            lbPagine.SelectedIndex = newIndex;
        }

        private void cbFiltroElementType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips events raised during InitializeComponent, before DataContext is set. The combo
            // index picks the enum value in declaration order.
            if(this.IsLoaded){
            ((PreFlightVM)this.DataContext).CurrentElementType = (PreFlightElementType)Enum.GetValues(typeof(PreFlightElementType)).GetValue(cbFiltroElementType.SelectedIndex);
            }
        }

        private void cbFiltroMessageType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                ((PreFlightVM)this.DataContext).CurrentMessageType = (PreFlightMessageType)Enum.GetValues(typeof(PreFlightMessageType)).GetValue(cbFiltroMessageType.SelectedIndex);
            }
        }

        private void ButtonM_Click(object sender, RoutedEventArgs e)
        {
			int numpag = -1;
            // If NumPage does not parse, TryParse sets numpag to 0, overwriting the -1.
            int.TryParse(((PreFlightPage)((Button)sender).Tag).NumPage, out numpag);
            if (!ComposerIsOpen)
            {
                // Opens the editor on the chosen page, then reloads PreFlight.pyxml from the order
                // directory; a new preflight dialog appears only if LoadData returns true.
                App.h5Main.ModificaLibro(App.ActiveOrdine, "", false, numpag);
                PreFlightVM PreFlightVM = new PreFlightVM();
                if (PreFlightVM.LoadData(System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "PreFlight.pyxml")))
                {
                    App.h5Main.LockMain(null, false);
                    App.h5Main.LockMain(null, true);
                    PreFlightView preflight = new PreFlightView(PreFlightVM, false);
                    // ShowDialog blocks until the new dialog closes; a null or false result
                    // becomes false for this dialog.
                    bool? esito = preflight.ShowDialog();

                    App.h5Main.LockMain(null, false);
                    // Setting DialogResult closes this window and passes the new dialog's outcome to its caller.
                    this.DialogResult = esito == true;
                }
            }
            else
            {
                // Composer branch: clears the flag and closes this window before handing the page
                // number to subscribers.
                App.PreflightIsOpen = false;
                this.Close();
                if(OpenPageComposer!=null)
                    OpenPageComposer(numpag, new EventArgs());
            }
           
        }
    }
}
