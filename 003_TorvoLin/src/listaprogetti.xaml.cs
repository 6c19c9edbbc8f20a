/*
 * Code-behind for a list of project orders taken from App.storeViewModel.CurrentProject, whose
 * action buttons bubble a FunctionClick routed event up to the parent carrying the chosen function
 * and, as Source, the order the button is bound to. Loaded handlers on the circular progress bars
 * size and fill them from each order's page counts. Clicking an order's info copies that order
 * into the BrdInfo panel and reruns the stacked bar's handler to refresh it. The cbMostra check
 * box and App.MySettings.MostraCopertina are kept in step, and bulk helpers walk every order to
 * set cover display, selection or the edit-enabled flag, doing nothing while the view model or its
 * current project is null.
 */
#pragma warning disable 1591

namespace TorvoLin {
    using TorvoLin.MyUserControl;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// Logica di interazione per listaprogetti.xaml
    /// </summary>
    public partial class listaprogetti : UserControl {
        
        /// <summary>
        /// Eventohe Identifica il RoutedEvent Velore
        /// </summary>
        public static readonly RoutedEvent FunctionClickEvent = EventManager.RegisterRoutedEvent("FunctionClick", RoutingStrategy.Bubble, typeof(RoutedEventFunctionClickHandler), typeof(listaprogetti));
        
        public listaprogetti() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Evento specifico per informare il parent del controllo che l'azione richiesta dall'utente è stato scelta la funzione sul progetto sul quale è stato premuto.
        /// </summary>
        public event RoutedEventFunctionClickHandler FunctionClick {
            // Handlers are stored by the routed event system rather than in a delegate field, so
            // ancestors listening for FunctionClickEvent also receive it as it bubbles.
            add {
                this.AddHandler(FunctionClickEvent, value);
            }
            remove {
                this.RemoveHandler(FunctionClickEvent, value);
            }
        }

        /// <summary>
        /// The mainbutton's Title becomes the function through RoutedFunctionEventArgs' lower-case
        /// name match, so a title with no match leaves FunctionOnProject at the enum's default
        /// value; BrdInfo is collapsed first so the info panel closes whenever any action is
        /// picked.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if ((FunctionClickEvent!= null))
            {
                BrdInfo.Visibility = Visibility.Collapsed;

                RoutedFunctionEventArgs newEventArgs = new RoutedFunctionEventArgs(listaprogetti.FunctionClickEvent,
                    ((mainbutton)sender).Title);

                // Source is set before RaiseEvent, so it is kept and listeners get the bound order
                // instead of this control.
                newEventArgs.Source = ((mainbutton)sender).DataContext;
                this.RaiseEvent(newEventArgs);
            }
        }
        
        private void LinkDettagliProgressi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
        }
        
        private void Copertina_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
        }
        
        private void pbcircolare_Loaded(object sender, RoutedEventArgs e) {


            // The order is read from the bar's parent DataContext; TimeIsVisible turns off only
            // once compiled pages equal book pages.
            CalroBex.StoreElement.Ordine itemRootP = ((System.Windows.FrameworkElement)(((ProgressBarCircolare)(sender)).Parent)).DataContext as CalroBex.StoreElement.Ordine;
        ((ProgressBarCircolare)(sender)).TimeIsVisible = !(itemRootP.NumeroPagineLibro == itemRootP.NumeroPagineCompilate);
        // Each page counts as 2 units, or 2.5 when DivisorePagine is _2892: 40 pages with _2892
        // give Maximum 100, and 15 compiled pages give 37.5, rounded away from zero to 38.
        double d = 0;
        if (itemRootP.Info.DivisorePagine == CommonData.IDivisorePagine._2892)
        {
            d = 0.5;
        }

        ((ProgressBarCircolare)(sender)).Maximum = Math.Round((itemRootP.NumeroPagineLibro * (2 + d)), 0, MidpointRounding.AwayFromZero);
        // With zero compiled pages Valore is set directly instead of animating to 0.
        if (itemRootP.NumeroPagineCompilate != 0)
        {
            ((ProgressBarCircolare)(sender)).AnimaValore(Math.Round((itemRootP.NumeroPagineCompilate * (2 + d)), 0, MidpointRounding.AwayFromZero));
        }
        else
        {
            ((ProgressBarCircolare)(sender)).Valore = 0;
        }
        }
        
        /// <summary>
        /// Text and value are cleared first, so when no order is bound, or when this is rerun for
        /// another order, the bar shows blank at zero rather than the previous order's figures.
        /// </summary>
        private void pbcircolarestack_Loaded(object sender, RoutedEventArgs e) {


            ((ProgressBarCircolareStack)(sender)).TimeIsVisible = false;
            ((ProgressBarCircolareStack)(sender)).Testo1 = "";
            ((ProgressBarCircolareStack)(sender)).Testo2 = "";
            ((ProgressBarCircolareStack)(sender)).FontSize = 12;


            ((ProgressBarCircolareStack)(sender)).AnimaValore(0);

            // A null DataContext and a non-Ordine DataContext both return here, after the reset.
            if (((System.Windows.FrameworkElement)(((ProgressBarCircolareStack)(sender)).Parent)).DataContext == null)
            {
                return;
            }



            CalroBex.StoreElement.Ordine itemRootP = ((System.Windows.FrameworkElement)(((ProgressBarCircolareStack)(sender)).Parent)).DataContext as CalroBex.StoreElement.Ordine;

            if (itemRootP == null)
            {
                return;
            }

            ((ProgressBarCircolareStack)(sender)).TimeIsVisible = !(itemRootP.NumeroPagineLibro == itemRootP.NumeroPagineCompilate);
            ((ProgressBarCircolareStack)(sender)).Testo1 = itemRootP.TxtPagineCompilate;

            ((ProgressBarCircolareStack)(sender)).Testo2 = itemRootP.CopertinaPresenteCompilata;

            ((ProgressBarCircolareStack)(sender)).FontSize = 12;
            // Same scaling as pbcircolare_Loaded: 2 units per page, 2.5 for _2892, rounded away
            // from zero.
            double d = 0;
            if (itemRootP.Info.DivisorePagine == CommonData.IDivisorePagine._2892)
            {
                d = 0.5;
            }

            ((ProgressBarCircolareStack)(sender)).Maximum = Math.Round((itemRootP.NumeroPagineLibro * (2 + d)), 0, MidpointRounding.AwayFromZero);
            if (itemRootP.NumeroPagineCompilate != 0)
            {
                ((ProgressBarCircolareStack)(sender)).AnimaValore(Math.Round((itemRootP.NumeroPagineCompilate * (2 + d)), 0, MidpointRounding.AwayFromZero));
            }
            else
            {
                ((ProgressBarCircolareStack)(sender)).Valore = 0;
            }
        }
        
        private void TextBlock_Loaded(object sender, RoutedEventArgs e) {
            // Shown only when App.IsBrivobex is set, and this overrides the visibility binding declared
            // in XAML.
            if (App.IsBrivobex)
              ((FrameworkElement)sender).Visibility = Visibility.Visible;
          else
              ((FrameworkElement)sender).Visibility = Visibility.Collapsed;
        }
        
        private void toggleSwitch1_Checked(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// The setting and every order's MostraCopertina are written together so they don't
        /// diverge; with no current project nothing is written, not even the setting.
        /// </summary>
        private void SgowCompact(bool valore)
        {
            if (TorvoLin.App.storeViewModel == null) { return; }
            if (TorvoLin.App.storeViewModel.CurrentProject == null) { return; }
            App.MySettings.MostraCopertina = valore;
            foreach (CalroBex.StoreElement.Ordine itemRoot in TorvoLin.App.storeViewModel.CurrentProject)
            {
                itemRoot.MostraCopertina = valore;

            }
        }

        /// <summary>
        /// Unchecks toggleSwitch1 at the first order that shows its cover and stops there; if no
        /// order does, the switch is left as it was.
        /// </summary>
        private void SetSwitch()
        {
            if (TorvoLin.App.storeViewModel == null) { return; }
            if (TorvoLin.App.storeViewModel.CurrentProject == null) { return; }

            foreach (CalroBex.StoreElement.Ordine itemRoot in TorvoLin.App.storeViewModel.CurrentProject)
            {
                if (itemRoot.MostraCopertina == true)
                {
                    toggleSwitch1.IsChecked = false;
                    return;
                }

            }
        }
        /// <summary>
        /// The flag is written on each order's Info, then change notices are raised for three names
        /// so bindings on the whole Info, the nested path or a direct property all re-read the
        /// value.
        /// </summary>
        public void SetModificaOrdine(bool value)
        {
            if (TorvoLin.App.storeViewModel == null) { return; }
            if (TorvoLin.App.storeViewModel.CurrentProject == null) { return; }

            foreach (CalroBex.StoreElement.Ordine itemRoot in TorvoLin.App.storeViewModel.CurrentProject)
            {
                itemRoot.Info.AbilitaModificaOrdInviato = value;
                itemRoot.NotifyPropertyChanged("Info");
                itemRoot.NotifyPropertyChanged("Info.AbilitaModificaOrdInviato");
                itemRoot.NotifyPropertyChanged("AbilitaModificaOrdInviato");

            }
        }
        private void toggleSwitch1_Unchecked(object sender, RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Showing the control copies the saved setting into cbMostra; if that changes IsChecked,
        /// the Checked or Unchecked handler runs SgowCompact and applies it to every order.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            
            if (this.IsVisible)
            {
                cbMostra.IsChecked = App.MySettings.MostraCopertina;
            }
        }
        
        /// <summary>
        /// true or false sets every order's IsSelezionato; null flips each order on its own, so
        /// selections [true, false] become [false, true].
        /// </summary>
        private void CheckAll(bool? valore)
        {

            if (TorvoLin.App.storeViewModel == null) { return; }
            if (TorvoLin.App.storeViewModel.CurrentProject == null) { return; }
         
            foreach (CalroBex.StoreElement.Ordine itemRoot in TorvoLin.App.storeViewModel.CurrentProject)
            {
                if (valore != null)
                {
                    itemRoot.IsSelezionato = (bool)valore;  
                }
                else
                {
                    itemRoot.IsSelezionato = !itemRoot.IsSelezionato; 
                }
                
            }
        }

        /// <summary>
        /// The select-all check box passes true or false, while the invert button below passes
        /// null.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckAll(true);
        }
        
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckAll(false);
        }
        
        private void checkInverti_Click(object sender, RoutedEventArgs e) {
            CheckAll(null);
        }
        
        private void ApriCartella_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
          
            CalroBex.StoreElement.Ordine itemRootP = ((System.Windows.FrameworkElement)(sender)).DataContext as CalroBex.StoreElement.Ordine;
         
           
            // Explorer's /select switch opens the folder holding the file with it highlighted; the
            // quotes keep a path containing spaces as one argument.
            string args1 = "/select, \"" + itemRootP.FileLibro.FileName + "\"";
            System.Diagnostics.Process.Start("explorer.exe", args1);
        }
        
        private void OpenFolder_Click(object sender, RoutedEventArgs e) {
            
            CalroBex.StoreElement.Ordine itemRootP = ((System.Windows.FrameworkElement)(sender)).DataContext as CalroBex.StoreElement.Ordine;
          
            // Same Explorer launch as ApriCartella, reached from a button click instead of a
            // mouse-up.
            string args1 = "/select, \"" + itemRootP.FileLibro.FileName + "\"";
            System.Diagnostics.Process.Start("explorer.exe", args1);
        }
        
        private void InfoOrdine_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
           
            BrdInfo.DataContext = ((FrameworkElement)(sender)).DataContext;
           
            BrdInfo.Visibility = Visibility.Visible;

         
            
            
            // Loaded does not fire again when the panel's order changes, so the handler is called
            // by hand to recompute the stacked bar for the order just shown.
            this.pbcircolarestack_Loaded(this.pbcircolarestack, new RoutedEventArgs());

        }
        
        /// <summary>
        /// Collapsing only hides the panel; its DataContext stays until the next info click
        /// replaces it.
        /// </summary>
        private void ChiudiBrd_Click(object sender, MouseButtonEventArgs e) {
            BrdInfo.Visibility = Visibility.Collapsed;
        }
        
        /// <summary>
        /// Both cbMostra handlers pass the new check state straight to SgowCompact.
        /// </summary>
        private void cbMostra_Checked(object sender, RoutedEventArgs e) {
           
            SgowCompact(true);
        }
        
        private void cbMostra_Unchecked(object sender, RoutedEventArgs e) {
            SgowCompact(false);
        }

        /// <summary>
        /// Delegato marcato con EventHandler
        /// </summary>
        public delegate void RoutedEventFunctionClickHandler(object sender, RoutedFunctionEventArgs e);
    }
}

#pragma warning restore 1591
