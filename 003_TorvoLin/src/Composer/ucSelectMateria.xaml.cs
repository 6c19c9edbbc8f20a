/*
 * Offers the user the multi-material formats linked to a format id and reports the chosen one
 * through a bubbling SelectMateria event. SetMateria fills the shared store view model list the
 * view binds to. Before raising the event, IsMateriaSelezionabile checks the pick against the
 * book's allowed share of pages for that material.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroBex;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per ucSelectMateria.xaml    
    /// </summary>
    public partial class ucSelectMateria : UserControl
    {



        public CalroBex.LibriElement.Libro Libro { get; set; }

        public ucSelectMateria()
        {
            InitializeComponent();
        }

        public void SetMateria(int idformato)
        {
            this.DataContext = App.storeViewModel;

            // The shared list is cleared and refilled, so it holds only formats that are
            // multi-material and tagged with this id.
            App.storeViewModel.FormatiMateria.Clear(); 
            (from x in App.storeViewModel.AllFormati where x.IsMultiMateriale && x.Tags.Contains(idformato.ToString()) select x).ToList().ForEach(x => App.storeViewModel.FormatiMateria.Add(x));

        }
        public static readonly RoutedEvent SelectMateriaEvent = EventManager.RegisterRoutedEvent("SelectMateria", RoutingStrategy.Bubble, typeof(RoutedEventSelectMateriaHandler), typeof(ucSelectMateria));

        public event RoutedEventSelectMateriaHandler SelectMateria
        {
            add { AddHandler(SelectMateriaEvent, value); }
            remove { RemoveHandler(SelectMateriaEvent, value); }
        }
        public class RoutedEventSelectMateriaArgs : RoutedEventArgs
        {
            public RoutedEventSelectMateriaArgs(RoutedEvent e) { this.RoutedEvent = e; }
            public int IDFMateria { get; set; }
        }

        public delegate void RoutedEventSelectMateriaHandler(object sender, RoutedEventSelectMateriaArgs e);

        /// <summary>
        /// A percentage of 0 means no limit. Otherwise the cap is the percentage times the number
        /// of photo pages, rounded with decimal banker's rounding: 0.25 × 10 pages = 2.5 rounds to
        /// 2. With one page already using the material, 1 + 1 ≤ 2 allows it; with two, it is
        /// refused. Libro must be set first.
        /// </summary>
        public bool IsMateriaSelezionabile(CalroBex.ProductInfo materiale)        
        {            
            if (materiale.PercentualePagineBiancheMMAmmesse == 0) return true;
            int articoliattuali = this.Libro.Pagine.Where(x => x.Materiale == materiale.ItemInfo.IDFormato).Count();
            int articolimax = (int)Math.Round((decimal)materiale.PercentualePagineBiancheMMAmmesse * this.Libro.Pagine.Where(x =>x.Tipo == CalroBex.LibriElement.BaseType.Foto).Count() ,0);
            return  articoliattuali + 1 <= articolimax;
        }
        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            if (SelectMateriaEvent != null)
            {
                // On refusal it returns before collapsing, so the control stays open for another
                // choice.
                if (!IsMateriaSelezionabile((ProductInfo)((Button)sender).DataContext))
                {
                    MessageBox.Show("Attenzione hai superato la percentuale ammessa per " + ((ProductInfo)((Button)sender).DataContext).ItemInfo.DesBreve);
                    return;
                }
                // An informational note, if present, is shown but does not block the selection.
                if (!String.IsNullOrEmpty(((ProductInfo)((Button)sender).DataContext).InfoPaginaMateria))
                {
                    MessageBox.Show(((ProductInfo)((Button)sender).DataContext).InfoPaginaMateria);
                }

                RoutedEventSelectMateriaArgs selowner = new RoutedEventSelectMateriaArgs(SelectMateriaEvent)
                {
                     IDFMateria =((ProductInfo)((Button)sender).DataContext).ItemInfo.IDFormato
                };
                RaiseEvent(selowner);
            }
            Visibility = Visibility.Collapsed;

        }

        private void CompletaSequenzaAutomatica_Click(object sender, RoutedEventArgs e)
        {
           
            Visibility = Visibility.Collapsed;
        }

    }
}
