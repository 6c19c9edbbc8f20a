/*
 * A WPF control lets the user pick one format from a SubItems list, shows that format's image, and
 * writes the choice back to the active order. Init fills the view model's list and preselects the
 * entry whose id matches App.ActiveOrdine.IDSubDettordine. Each selection change passes the item's
 * ImgFrame to SelectedNodoImage for display. Conferma copies the chosen id and title to the active
 * order and to the orders with the same DirectoryBase in the cart and in the saved books, raises
 * SubDettOrdineConfirm and hides the control.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CommonData;
using CommonData.StoreElement;
using CalroBex.StoreElement;

namespace TorvoLin.Composer
{
	/// <summary>
	/// Interaction logic for imagefromlistino.xaml
	/// </summary>
	public partial class ImageFromListino : UserControl
	{
		public event EventHandler SubDettOrdineConfirm;
		private TipoComposer Composer;

		public ImageFromListino()
		{
			this.InitializeComponent();
			// Init and the handlers cast DataContext back to AccessoriVM, so it must stay this
			// type.
			this.DataContext = new AccessoriVM();
		}
		public void Init(CommonData.StoreElement.SubItems items)
		{
			tbTitle.Text = "Scelta " + items.Titolo;
			lbAcc.SelectedIndex = ((AccessoriVM)this.DataContext).Init(items, App.ActiveOrdine.IDSubDettordine);
			// Cancel works only when the order already has a positive format id; otherwise the
			// user must confirm, and the dimmed button shows this.
			this.btnAnnulla.IsEnabled = (App.ActiveOrdine.IDSubDettordine > 0);
			double Opacity = 1;
			if (!btnAnnulla.IsEnabled)
				Opacity = 0.5;
			this.btnAnnulla.Opacity = Opacity;
		}

		public CommonData.ProvenienzaOrdine provenienzaOrdine { get; set; }
		
		private void Accessorio_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// AddedItems is empty when the selection is cleared, for example by NodiListino.Clear
			// in Init, and the image is then left as it was.
			if (e.AddedItems.Count > 0)
			{
				((AccessoriVM)this.DataContext).SelectedNodoImage = ((SubItemsFormato)e.AddedItems[0]).ImgFrame;
			}
		}
	
		private void Conferma_Click(object sender, RoutedEventArgs e)
		{
			if (lbAcc.SelectedItem != null)
			{
				App.ActiveOrdine.IDSubDettordine = ((SubItemsFormato)lbAcc.SelectedItem).IDFormato;

				// The previous format title inside the info title is swapped for the new one, so
				// "Libro A4" with old "A4" and new "A3" becomes "Libro A3".
				if (App.ActiveOrdine.DesTitoloInfo != "")
				{
					App.ActiveOrdine.Info.Titolo = App.ActiveOrdine.Info.Titolo.Replace(App.ActiveOrdine.DesTitoloInfo, ((SubItemsFormato)lbAcc.SelectedItem).Titolo);
				}
				App.ActiveOrdine.DesTitoloInfo = ((SubItemsFormato)lbAcc.SelectedItem).Titolo;

				// A copy found in the cart or in the saved books gets the same id and titles, and
				// AggiornaCampo("Info") is called on it.
				Ordine o = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == App.ActiveOrdine.DirectoryBase).FirstOrDefault();
				if (o != null)
				{
					o.IDSubDettordine = ((SubItemsFormato)lbAcc.SelectedItem).IDFormato;
					o.Info.Titolo = App.ActiveOrdine.Info.Titolo;
					o.DesTitoloInfo = ((SubItemsFormato)lbAcc.SelectedItem).Titolo;
					o.AggiornaCampo("Info");
				}
				o = App.ActiveLibriSalvati.Ordini.Where(x => x.DirectoryBase == App.ActiveOrdine.DirectoryBase).FirstOrDefault();
				if (o != null)
				{
					o.IDSubDettordine = ((SubItemsFormato)lbAcc.SelectedItem).IDFormato;
					o.Info.Titolo = App.ActiveOrdine.Info.Titolo;
					o.DesTitoloInfo = ((SubItemsFormato)lbAcc.SelectedItem).Titolo;
					o.AggiornaCampo("Info");
				}
			}
			// The event fires and the control hides even when nothing is selected, and in that
			// case the order is left unchanged.
			if (SubDettOrdineConfirm != null)
				SubDettOrdineConfirm(this, new EventArgs());
			this.Visibility = Visibility.Hidden;
		}

		private void Annulla_Click(object sender, RoutedEventArgs e)
		{
			this.Visibility = Visibility.Hidden;
		}
	}

	public class AccessoriVM:System.ComponentModel.INotifyPropertyChanged
	{
		private ObservableCollection<SubItemsFormato> nodiListino = new ObservableCollection<SubItemsFormato>();
		public ObservableCollection<SubItemsFormato> NodiListino
		{
			get { return this.nodiListino; }
			set { this.nodiListino = value; }
		}
		public int Init(SubItems items, int idformato)
		{
			// Index 0 is returned when no format matches idformato, and when several match the
			// last one is returned.
			int IndexSelected = 0;
			NodiListino.Clear();
			foreach (SubItemsFormato s in items.IDFormati)
			{
				if (s.IDFormato == idformato)
					IndexSelected = NodiListino.Count;
				NodiListino.Add(s);
			}
			return IndexSelected;
		}
		private FileDownloadInfo selectedNodoImage;
		public FileDownloadInfo SelectedNodoImage
		{
			get
			{
				return this.selectedNodoImage;
			}
			set
			{
				this.selectedNodoImage = value;
				RaisePropertyChangedEvent("SelectedNodoImage");
			}
		}




		#region INotifyPropertyChanged Members
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChangedEvent(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}

}
