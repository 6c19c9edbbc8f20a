/*
 * Loads the design graphics for one format from App.ListinoGrafiche into ListaGrafiche, highest
 * Priorita first. From those graphics it builds ListaCatGrafiche, one name-and-count entry per
 * category. CatGraficaDesign is that pair and raises its own change notifications. The two
 * selection properties only store a value and notify; nothing here ties them to the lists.
 */
using CalroBex;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorvoLin.ViewModel
{
    public class GraficheDesignVM : Base_ViewModel
    {
        private ListaGraficheDesign listaGrafiche = new ListaGraficheDesign();
        private ObservableCollection<CatGraficaDesign> listaCatGrafiche = new ObservableCollection<CatGraficaDesign>();
        private GraficaDesign selectGrafica;
        private CatGraficaDesign selectCatGrafica;

        public ObservableCollection<CatGraficaDesign> ListaCatGrafiche
        {
            get { return listaCatGrafiche; }
        }

        public ListaGraficheDesign ListaGrafiche
        {
            get { return listaGrafiche; }
        }

        public GraficaDesign SelectedGrafica
        {
            get { return selectGrafica; }
            set
            {
                selectGrafica = value;
                NotifyPropertyChanged("SelectedGrafica");
            }

        }

        public CatGraficaDesign SelectedCatGrafica
        {
            get { return selectCatGrafica; }
            set
            {
                selectCatGrafica = value;
                NotifyPropertyChanged("SelectedCatGrafica");
            }

        }

        /// <summary>
        /// Both collections are cleared first, so a second call for another format replaces the
        /// previous results instead of appending to them. The current selections are left
        /// untouched.
        /// </summary>
        public void CaricaListaGrafiche(string Formato)
        {
            ListaGrafiche.Clear();
            ListaCatGrafiche.Clear();
            ListaGrafiche.CaricaDaNodi(App.ListinoGrafiche.GetGraficheDesign("GraficheDesign", Formato).Cast<GraficaDesign>().OrderByDescending(x => x.Priorita), "");
            // Categories appear in the order they are first met while enumerating ListaGrafiche.
            // For example, graphics A (Priorita 10, category X), B (5, Y) and C (3, X) give X with
            // ItemCount 2, then Y with 1.
            foreach (var cat in ListaGrafiche.GroupBy(category => category.Categoria).Select(grouping => new CatGraficaDesign { Name = grouping.Key, ItemCount = grouping.Count() }).ToList())
            {
                ListaCatGrafiche.Add(cat);
            }
        }
    }

    public class CatGraficaDesign : System.ComponentModel.INotifyPropertyChanged
    {
        private string name;
        private int itemCount;

        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; NotifyPropertyChanged("ItemCount"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name only when a handler is attached.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(strInfo));
        }
    }
}
