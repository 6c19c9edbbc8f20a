/*
 * Runs a two-screen wizard for creating a personalised fairy tale. The first screen collects the
 * protagonist's name and character; the second picks a tale from App.storeViewModel. Screen state
 * lives in a nested WizardFiabaViewModel that InitWizard sets as DataContext, and InitWizard must
 * run before the buttons are used because every handler casts DataContext to that type. Confirming
 * the second screen deletes any cached copy and starts the embedded downloader; its EndDowload
 * handler stores the downloaded path, fades the wizard out and raises CreaFiabiaClick with the
 * view model as sender. The category combo box both filters the tale list and sets Sesso.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per wizardfiaba.xaml
    /// </summary>
    public partial class wizardfiaba : UserControl
    {
        /// <summary>
        /// Creazione
        /// </summary>
        public wizardfiaba()
        {
            InitializeComponent();
            // The tale panel binds to the shared store view model, not to the wizard's own view
            // model.
            this.brdFiaba.DataContext = App.storeViewModel;
            // Subscribed once here; the same handler serves every download this wizard starts.
            downloader.EndDowload += new EventHandler(downloader_EndDowload);
        }

        /// <summary>
        /// Fine download
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void downloader_EndDowload(object sender, EventArgs e)
        {
            ((FrameworkElement)this.Parent).Visibility = System.Windows.Visibility.Collapsed;
            // Fades opacity from 1 to 0 over 500 ms, after the parent has already been collapsed.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            animation.From = 1;
            animation.To = 0;
            this.BeginAnimation(Window.OpacityProperty, animation);
            // The sender is the local path string raised by dowloadfiaba. It is copied into File
            // before subscribers receive the view model.
            if (CreaFiabiaClick != null)
            {
                ((WizardFiabaViewModel)this.DataContext).File = sender.ToString();
                CreaFiabiaClick(this.DataContext, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Evento Click 
        /// </summary>
        public event RoutedEventHandler CreaFiabiaClick;
      
        /// <summary>
        /// Evento Click 
        /// </summary>
        public event RoutedEventHandler CloseFiabiaClick;

      
        /// <summary>
        /// Chiude la schermata
        /// </summary>
        public void ClosePopUpAutocomposizione()
        {
        
            ((FrameworkElement)this.Parent).Visibility = System.Windows.Visibility.Collapsed; 
            // Same hide-and-fade as at the end of a download, but without raising CreaFiabiaClick.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            animation.From = 1;
            animation.To = 0;
            this.BeginAnimation(Window.OpacityProperty, animation);
        
  
        }
        void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Items of any other type keep their default acceptance.
            CalroBex.FiabaInfo item = e.Item as CalroBex.FiabaInfo;
            if (item != null)
            {
                // A ComboBoxItem's ToString gives its type name, a colon and its content, so only
                // the trimmed text after the first colon is kept. With no selection the filter is
                // "", and only tales with an empty Categoria pass.
                string filtro = comboCat.SelectedItem == null ? "" : comboCat.SelectedItem.ToString();
                if (filtro.Contains(":")) filtro = filtro.Split(':')[1].Trim();
                if (item.Categoria == filtro)
                    e.Accepted = true;
                else
                    e.Accepted = false;
            }
        }
        /// <summary>
        /// click seleziona autocomposizione
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelezionaAutoComposizione_Click(object sender, RoutedEventArgs e)
        {
            // Screen 0 needs a name and a category index of at least 1, so both index 0 and no
            // selection are rejected. Only then is the back button shown and the wizard moved to
            // screen 1.
            if ( ((WizardFiabaViewModel)this.DataContext).IDSchermata == 0)
            {
                if (string.IsNullOrEmpty(((WizardFiabaViewModel)this.DataContext).Nome))
                    MessageBox.Show("Inserisci il nome del protagonista", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    if (this.comboCat.SelectedIndex < 1)
                        MessageBox.Show("Seleziona il personaggio", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    else
                    {
                        bindietro.Visibility = Visibility.Visible;
                        ((WizardFiabaViewModel)this.DataContext).IDSchermata = 1;

                    }
            }
            else
                if (((WizardFiabaViewModel)this.DataContext).IDSchermata == 1)
                {
                    // Screen 1 needs a selected tale.
                    if (App.storeViewModel.SelectedFiaba == null)
                        MessageBox.Show("Seleziona una fiaba", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    else
                    {
                        try
                        {
                            // Deletes a cached file named like the one dowloadfiaba requests,
                            // because that control skips the download when its target already
                            // exists. A failed delete is only shown, and the download still
                            // starts.
                            File.Delete(Path.Combine(CommonData.HaltoPath.SyncPathFiabe, App.storeViewModel.SelectedFiaba.Priorita.ToString() + ".pys"));

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        // The tale's Priorita is used as its download ID.
                        downloader.StartDowloadFiaba(App.storeViewModel.SelectedFiaba.Priorita);
                        ((WizardFiabaViewModel)this.DataContext).CodeFiaba = App.storeViewModel.SelectedFiaba.CodeFiaba;
                    }
                }
        }


        /// <summary>
        /// Inizializzazione
        /// </summary>
        public void InitWizard()
        {
            // The fixed height and a fresh view model put the wizard back on screen 0, with an
            // empty name and Sesso "Bambino". Any previous tale choice is also cleared.
            this.Height = 630;
            this.DataContext = new WizardFiabaViewModel();
            App.storeViewModel.SelectedFiaba = null;
            
        }

   

        /// <summary>
        /// Vista view model
        /// </summary>
        public class WizardFiabaViewModel : INotifyPropertyChanged
        {
            #region proprieta'

            /// <summary>
            /// Identificativo del formato del libro
            /// </summary>
            public int IDFormato { get; set; }

            /// <summary>
            /// 0 is the name-and-character screen and 1 is the tale choice.
            /// </summary>
            private int idschermata = 0;
            /// <summary>
            /// identificativo della schermata
            /// </summary>
            public int IDSchermata
            {
                get
                {
                    return idschermata;
                }
                set
                {
                    idschermata = value;
                    NotifyPropertyChanged("IDSchermata");
                }
            }



            private string cognome = "";
            /// <summary>
            /// Cognome del protagonista
            /// </summary>
            public string Cognome
            {
                get
                {
                    return cognome;
                }
                set
                {
                    cognome = value;
                    NotifyPropertyChanged("Cognome");
                }
            }
            private string nome = "";
            /// <summary>
            /// Nome del protagonista
            /// </summary>
            public string Nome
            {
                get
                {
                    return nome;
                }
                set
                {
                    nome = value;
                    NotifyPropertyChanged("Nome");
                }
            }
            /// <summary>
            /// Keeps this default until the category combo box changes after load.
            /// </summary>
            private string sesso = "Bambino";
            /// <summary>
            /// Sesso del protagonista
            /// </summary>
            public string Sesso
            {
                get
                {
                    return sesso;
                }
                set
                {
                    sesso = value;
                    NotifyPropertyChanged("Sesso");
                }
            }
            /// <summary>
            /// Percorso del file scaricato
            /// </summary>
            public string File { get; set; }
            private string dedica = "";
            /// <summary>
            /// Testo da inserire nella dedica
            /// </summary>
            public string Dedica
            {
                get
                {
                    return dedica;
                }
                set
                {
                    dedica = value;
                    NotifyPropertyChanged("Dedica");
                }
            }
            private string codefiaba = "";

            public string CodeFiaba
            {
                get
                {
                    return codefiaba;
                }
                set
                {
                    codefiaba = value;
                    NotifyPropertyChanged("CodeFiaba");
                
                }
            }
            #endregion
            #region INotifyPropertyChanged Members
            /// <summary>
            /// Registrazione evento
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Evento proprieta' cambiate
            /// </summary>
            /// <param name="strInfo"></param>
            protected virtual void NotifyPropertyChanged(string strInfo)
            {
                // Raised only when there is a subscriber. Each notifying setter passes its own
                // property name.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
                }
            }
            #endregion

        }

        private void IndietroAutoComposizione_Click(object sender, RoutedEventArgs e)
        {
            // From screen 0 or 1, goes back to 0. Hidden, unlike Collapsed, keeps the back
            // button's space in the layout.
            if (((WizardFiabaViewModel)this.DataContext).IDSchermata <= 1)
            {
                ((WizardFiabaViewModel)this.DataContext).IDSchermata = 0;
                bindietro.Visibility = Visibility.Hidden;
            }

        }

        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {
            // IndexOf searches the list's current, filtered items. A selection not in the list
            // gives -1, so this button picks the first item, while the previous-item button leaves
            // the selection unchanged.
            int index = this.lbFiaba.Items.IndexOf(App.storeViewModel.SelectedFiaba);
            if (index + 1 < this.lbFiaba.Items.Count)
                App.storeViewModel.SelectedFiaba = (CalroBex.FiabaInfo)this.lbFiaba.Items[index + 1];
            // Scrolls to the list's own selected item after the store selection has changed.
            this.lbFiaba.ScrollIntoView(this.lbFiaba.SelectedItem);
        }

        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            int index = this.lbFiaba.Items.IndexOf(App.storeViewModel.SelectedFiaba);
            if (index - 1 >= 0)
                App.storeViewModel.SelectedFiaba = (CalroBex.FiabaInfo)this.lbFiaba.Items[index - 1];
            this.lbFiaba.ScrollIntoView(this.lbFiaba.SelectedItem);
          
        }

    
        private void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (CloseFiabiaClick != null)
            {
               
                // Only raises the event; hiding the wizard is left to the subscriber.
                CloseFiabiaClick(this, new RoutedEventArgs());
            }

          
        }

        private void comboCat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores changes fired before the control is loaded, when the list's view may not
            // exist yet.
            if (this.IsLoaded)
            {
                // Reruns CollectionViewSource_Filter with the new category. Sesso then gets the
                // full item text, including the type-name prefix the filter strips.
                System.Windows.Data.CollectionViewSource.GetDefaultView(this.lbFiaba.ItemsSource).Refresh();
                ((WizardFiabaViewModel)this.DataContext).Sesso = comboCat.SelectedItem.ToString();
            }
        }

    

        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
    }
}
