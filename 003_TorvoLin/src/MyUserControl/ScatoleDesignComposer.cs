using CommonData;
using TorvoLin;
using TorvoLin.CarrelloView;
using TorvoLin.ViewModel;
using CalroBex;
using CalroBex.StoreElement;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
namespace TorvoLin.MyUserControl
{
#if SCATOLE_DESIGN_GENERATO
	public class ScatoleDesignComposer : UserControl, IComponentConnector
#else
	public partial class ScatoleDesignComposer : UserControl
#endif
	{
		private TipoComposerCopertine tipoComposer;

		private string Formato = "";

		private bool nograzie;

		private string nome1BK = "";

		private string nome2BK = "";

		private string datavalue = "";
#if SCATOLE_DESIGN_GENERATO

		internal BackGround sfondo;

		internal Image imgBack;

		internal TextBlock txtTitolo;

		internal Grid gridMaster;

		internal Border b1;

		internal Grid gridColorCopertine;

		internal Border b2;

		internal TextBlock txtTitoloMD;

		internal Grid b3;

		internal Border brdinserto;

		internal StackPanel stcRiga1;

		internal TextBox txt1;

		internal Grid stcRiga2;

		internal TextBox txt2;

		internal Grid stcRiga3;

		internal TextBox txt3;

		internal Grid stcRiga4;

		internal TextBox txt4;

		internal Grid stcData;

		internal DatePicker d1;

		internal Viewbox viewCopertina;

		internal Grid grRetro;

		internal Grid grDorso;

		internal Grid grFronte;

		internal Image imgClip;

		internal TextBlock txbRiga1;

		internal TextBlock txbRiga2;

		internal TextBlock txbRiga3;

		internal TextBlock txbRiga4;

		internal TextBlock txtCopLato;

		internal TextBlock txtdorso;

		internal TextBlock txtAvviso;

		internal Border brdRiepilogo;

		internal Border brdRiepilogoInserto;

		internal Border bCoordinate;

		internal CheckBox cb1;

		internal TextBox txtYR1;

		internal CheckBox cb2;

		internal TextBox txtYR2;

		internal CheckBox cb3;

		internal TextBox txtYR3;

		internal CheckBox cb4;

		internal TextBox txtYR4;

		internal CheckBox cb5;

		internal TextBox txtFR1;

		internal CheckBox cb6;

		internal TextBox txtFR2;

		internal CheckBox cb7;

		internal TextBox txtFR3;

		internal CheckBox cb8;

		internal TextBox txtFData;

		internal CheckBox cb9;

		internal TextBox txtXClip;

		internal CheckBox cb10;

		internal TextBox txtYClip;

		internal CheckBox cb11;

		internal TextBox txtWClip;

		internal CheckBox cb12;

		internal TextBox txtHClip;

		private bool _contentLoaded;
#endif

		public event EventHandler ScatoleDesignComposerClosed;

		public ScatoleDesignComposer()
		{
			InitializeComponent();
			stcRiga1.Visibility = Visibility.Collapsed;
			stcRiga2.Visibility = Visibility.Collapsed;
			stcRiga3.Visibility = Visibility.Collapsed;
			stcRiga4.Visibility = Visibility.Collapsed;
			stcData.Visibility = Visibility.Collapsed;
			txt1.MaxLength = 13;
			txt2.MaxLength = 13;
			txt3.MaxLength = 13;
			txt4.MaxLength = 13;
		}

		public static ScatoleDesignComposer CreateScatoleDesignComposer(Ordine ord, TipoComposerCopertine Tipo, Grid mainGrid)
		{
			ScatoleDesignComposer scatoleDesignComposer = new ScatoleDesignComposer();
			scatoleDesignComposer.Width = mainGrid.ActualWidth;
			scatoleDesignComposer.Height = mainGrid.ActualHeight;
			scatoleDesignComposer.Measure(CommonData.Utility.SizeSafe(scatoleDesignComposer.Width, scatoleDesignComposer.Height));
			scatoleDesignComposer.Arrange(new Rect(CommonData.Utility.SizeSafe(scatoleDesignComposer.Width, scatoleDesignComposer.Height)));
			scatoleDesignComposer.Load(ord, Tipo);
			scatoleDesignComposer.Tag = mainGrid;
			Grid.SetColumnSpan(scatoleDesignComposer, 100);
			Grid.SetRowSpan(scatoleDesignComposer, 100);
			Panel.SetZIndex(scatoleDesignComposer, 5000);
			mainGrid.Children.Add(scatoleDesignComposer);
			return scatoleDesignComposer;
		}

		public void Load(Ordine ord, TipoComposerCopertine Tipo)
		{
			((ScatoleDesign_ViewModel)base.DataContext).PrezzoTotale = ord.OrdineScatolaDesignPro.Prezzo;
			((ScatoleDesign_ViewModel)base.DataContext).AggiornaPrezzo();
			Formato = ord.OrdineScatolaDesignPro.Formato;
			App.ActiveOrdine.OrdineScatola = ord;
			nome1BK = "";
			nome2BK = "";
			nograzie = false;
			tipoComposer = Tipo;
			SetStatoComposer();
			if (ord.AddScatolaCarello)
			{
				txtAvviso.Visibility = Visibility.Visible;
			}
			else
			{
				txtAvviso.Visibility = Visibility.Hidden;
			}
			imgBack.Visibility = Visibility.Collapsed;
			brdRiepilogo.Visibility = Visibility.Collapsed;
			if (base.ActualHeight > 0.0)
			{
				gridMaster.Height = base.ActualHeight - 120.0;
			}
			else
			{
				gridMaster.Height = base.Height - 120.0;
			}
			((ScatoleDesign_ViewModel)base.DataContext).CaricaListaMateriali(Formato);
			CalcolaDimesioneFormato(Formato);
			if (ord.OrdineScatolaDesignPro != null && !string.IsNullOrEmpty(ord.OrdineScatolaDesignPro.ClipArt))
			{
				((ScatoleDesign_ViewModel)base.DataContext).SetRicordo(ord.OrdineScatolaDesignPro.ClipArt, ord.OrdineScatolaDesignPro.ColoreFont);
				txt1.Text = ord.OrdineScatolaDesignPro.Riga1;
				txt2.Text = ord.OrdineScatolaDesignPro.Riga2;
				txt3.Text = ord.OrdineScatolaDesignPro.Riga3;
				DateTime dataRicordo = default(DateTime);
				if (DateTime.TryParse(ord.OrdineScatolaDesignPro.Data.Trim(), out dataRicordo))
				{
					d1.SelectedDate = dataRicordo;
				}
				else
				{
					d1.SelectedDate = null;
				}
			}
		}

		private void ListViewClipart_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			GetScaleFactor();
			foreach (ClipArtRicordo removedItem in e.RemovedItems)
			{
				removedItem.IsSelect = false;
			}
			foreach (ClipArtRicordo addedItem in e.AddedItems)
			{
				addedItem.IsSelect = true;
				CalcolaDimesioneFormato(Formato);
			}
		}

		private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			GetScaleFactor();
			foreach (OggettoIEN removedItem in e.RemovedItems)
			{
				removedItem.IsSelect = false;
			}
			foreach (OggettoIEN addedItem in e.AddedItems)
			{
				addedItem.IsSelect = true;
			}
		}

		private void ListViewColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			foreach (ColoreTestoRicordo removedItem in e.RemovedItems)
			{
				removedItem.IsSelect = false;
			}
			foreach (ColoreTestoRicordo addedItem in e.AddedItems)
			{
				addedItem.IsSelect = true;
				txbRiga1.Foreground = txbRiga2.Foreground = txbRiga3.Foreground = txbRiga4.Foreground = addedItem.Colore;
			}
		}

		private void CalcolaDimesioneFormato(string InsertoFormato)
		{
			double.TryParse(Formato.ToLower().Split('x')[0], out var larghezzaFormato);
			double.TryParse(Formato.ToLower().Split('x')[1], out var altezzaFormato);
			if (larghezzaFormato > 90.0)
			{
				larghezzaFormato /= 10.0;
				altezzaFormato /= 10.0;
			}
			double rapporto = grFronte.ActualWidth / (larghezzaFormato * 10.0);
			((Grid)viewCopertina.Child).Height = ((Grid)viewCopertina.Child).ActualWidth / (larghezzaFormato / altezzaFormato);
			if (((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo != null)
			{
				imgClip.Width = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.LayoutClipart.Width * rapporto;
				imgClip.Height = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.LayoutClipart.Height * rapporto;
				Canvas.SetLeft(imgClip, ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.LayoutClipart.X * rapporto);
				Canvas.SetTop(imgClip, ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.LayoutClipart.Y * rapporto);
				AdattadimensioniRighe(rapporto);
				stcRiga1.Visibility = ((((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga1 > -1000) ? Visibility.Visible : Visibility.Collapsed);
				stcRiga2.Visibility = ((((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga2 > -1000) ? Visibility.Visible : Visibility.Collapsed);
				stcRiga3.Visibility = ((((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga3 > -1000) ? Visibility.Visible : Visibility.Collapsed);
				stcData.Visibility = ((((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosData > -1000) ? Visibility.Visible : Visibility.Collapsed);
				if (stcData.Visibility == Visibility.Collapsed)
				{
					if (txt4.Text != "")
					{
						datavalue = txt4.Text;
						txt4.Text = "";
					}
				}
				else if (datavalue != "")
				{
					txt4.Text = datavalue;
				}
				txbRiga3.FontSize = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga3 * rapporto;
				txbRiga4.FontSize = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeData * rapporto;
				foreach (System.Windows.Media.FontFamily fontsCopertine in ((ScatoleDesign_ViewModel)base.DataContext).FontsCopertine)
				{
					if (fontsCopertine.ToString().Split('#')[1].Replace(" ", "") == ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontFamily.Replace(" ", ""))
					{
						txbRiga1.FontFamily = txbRiga2.FontFamily = txbRiga3.FontFamily = txbRiga4.FontFamily = fontsCopertine;
						break;
					}
				}
				txt1.MaxLength = txt2.MaxLength = txt3.MaxLength = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.MaxLength;
				if (txt1.Text.Length > txt1.MaxLength)
				{
					txt1.Text = txt1.Text.Substring(0, txt1.MaxLength);
				}
				if (txt2.Text.Length > txt2.MaxLength)
				{
					txt2.Text = txt2.Text.Substring(0, txt2.MaxLength);
				}
				if (txt3.Text.Length > txt3.MaxLength)
				{
					txt3.Text = txt3.Text.Substring(0, txt3.MaxLength);
				}
				((ScatoleDesign_ViewModel)base.DataContext).SelectedColor = null;
				((ScatoleDesign_ViewModel)base.DataContext).SelectedColor = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.Colori[0];
				txbRiga1.InvalidateMeasure();
				txbRiga1.InvalidateArrange();
				txbRiga1.UpdateLayout();
				txbRiga2.InvalidateMeasure();
				txbRiga2.InvalidateArrange();
				txbRiga2.UpdateLayout();
				txbRiga3.InvalidateMeasure();
				txbRiga3.InvalidateArrange();
				txbRiga3.UpdateLayout();
				txbRiga4.InvalidateMeasure();
				txbRiga4.InvalidateArrange();
				txbRiga4.UpdateLayout();
			}
			((Border)grFronte.Parent).BorderThickness = new Thickness(1.0 / GetScaleFactor());
			((Border)grRetro.Parent).BorderThickness = new Thickness(1.0 / GetScaleFactor());
			((Border)grDorso.Parent).BorderThickness = new Thickness(1.0 / GetScaleFactor());
		}

		private void AdattadimensioniRighe(double rapporto)
		{
			Canvas.SetTop(txbRiga1, ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga1 * rapporto);
			Canvas.SetTop(txbRiga2, ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga2 * rapporto);
			Canvas.SetTop(txbRiga3, ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga3 * rapporto);
			Canvas.SetTop(txbRiga4, Math.Max(((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga1, ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosData) * rapporto);
			Canvas.SetLeft(txbRiga1, 0.0);
			Canvas.SetLeft(txbRiga2, 0.0);
			Canvas.SetLeft(txbRiga3, 0.0);
			Canvas.SetLeft(txbRiga4, 0.0);
			txbRiga1.FontSize = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga1 * rapporto;
			txbRiga2.FontSize = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga2 * rapporto;
			txbRiga3.FontSize = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga3 * rapporto;
			txbRiga4.FontSize = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeData * rapporto;
			txbRiga1.Width = grFronte.ActualWidth;
			txbRiga2.Width = grFronte.ActualWidth;
			txbRiga3.Width = grFronte.ActualWidth;
			txbRiga4.Width = grFronte.ActualWidth;
		}

		private void Inserto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		public double GetScaleFactor()
		{
			if (viewCopertina.Child == null || !(viewCopertina.Child is FrameworkElement))
			{
				return double.NaN;
			}
			FrameworkElement frameworkElement = viewCopertina.Child as FrameworkElement;
			return viewCopertina.ActualWidth / frameworkElement.ActualWidth;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBox.Show("Attenzione! continuando tutte le modifiche saranno eliminate." + Environment.NewLine + "Continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
			{
				return;
			}
			if (tipoComposer == TipoComposerCopertine.Scatola)
			{
				App.ActiveOrdine.OrdineScatola = null;
			}
			if (Tag is TorvoLin.CarrelloView.CarrelloView)
			{
				if (tipoComposer == TipoComposerCopertine.Scatola)
				{
					App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.Carrello);
				}
			}
			else if (Tag is Grid)
			{
				if (Tag == base.Parent)
				{
					((Grid)base.Parent).Children.Remove(this);
					base.Visibility = Visibility.Collapsed;
				}
			}
			else if (tipoComposer == TipoComposerCopertine.Scatola)
			{
				if (App.ActiveOrdine.NodoFormato == null)
				{
					App.h5Main.GridScatoleDesign.Visibility = Visibility.Collapsed;
				}
				if (Tag is SceltaCopertine)
				{
					App.h5Main.ShowCarrello();
				}
			}
			if (this.ScatoleDesignComposerClosed != null)
			{
				this.ScatoleDesignComposerClosed(this, new EventArgs());
			}
		}

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (base.IsLoaded)
			{
				((ScatoleDesign_ViewModel)base.DataContext).AggiornaPrezzo();
			}
		}

		private void Aggiungi_Al_Carrello_Click(object sender, RoutedEventArgs e)
		{
			if (((ScatoleDesign_ViewModel)base.DataContext).IsCompleted())
			{
				brdRiepilogo.Visibility = Visibility.Visible;
			}
		}

		private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			App.h5Main.GridScatoleDesign.Visibility = Visibility.Hidden;
			if (Tag is SceltaCopertine)
			{
				((SceltaCopertine)Tag).gridFiltri.Visibility = Visibility.Visible;
				((SceltaCopertine)Tag).imgBack.Visibility = Visibility.Collapsed;
			}
		}

		private void Conferma_Click(object sender, RoutedEventArgs e)
		{
			if (Tag == base.Parent)
			{
				((Grid)base.Parent).Children.Remove(this);
				base.Visibility = Visibility.Collapsed;
			}
			else if (Tag is SceltaCopertine)
			{
				App.h5Main.ShowCarrello();
			}
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.TipoCopertina = "";
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Formato = Formato;
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.IDFormato = App.ActiveOrdine.OrdineScatola.IDFormato;
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.ScriptFormato = "";
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Stile = "Linea Design";
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Riga1 = txt1.Text.Trim();
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Riga2 = txt2.Text.Trim();
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Riga3 = txt3.Text.Trim();
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Data = txt4.Text.Trim();
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.Font = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontFamily;
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.ColoreFont = ((ScatoleDesign_ViewModel)base.DataContext).SelectedColor.Nome;
			App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro.ClipArt = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.Nome;
			if (App.ActiveOrdine.AddScatolaCarello)
			{
				App.ActiveOrdine.OrdineScatolaDesignPro = App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro;
				App.ActiveOrdine.OrdineScatola = null;
				App.ActiveOrdine.AddScatolaCarello = false;
				App.ActiveOrdine.NumeroCopie = 1;
				App.CarrelloVM.AggiungiOrdine(App.ActiveOrdine, true, true);
			}
			if (this.ScatoleDesignComposerClosed != null)
			{
				this.ScatoleDesignComposerClosed(this, new EventArgs());
			}
		}

		private void Annulla_Click(object sender, RoutedEventArgs e)
		{
			brdRiepilogo.Visibility = Visibility.Collapsed;
		}

		private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			Process.Start(e.Uri.ToString());
		}

		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
		}

		private void SetStatoComposer()
		{
			foreach (UIElement child in gridColorCopertine.Children)
			{
				child.Visibility = Visibility.Visible;
			}
			txt1.Text = "";
			txt2.Text = "";
			txt3.Text = "";
			txt4.Text = "";
			d1.SelectedDate = null;
		}

		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
		}

		private void Txt1_TextChanged(object sender, TextChangedEventArgs e)
		{
		}

		private void D1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{
			if (d1.SelectedDate.HasValue)
			{
				txt4.Text = datavalue = d1.SelectedDate.Value.ToShortDateString().Replace("/", ".");
			}
		}

		private void Reset_Click(object sender, RoutedEventArgs e)
		{
			((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo = null;
			if (((ScatoleDesign_ViewModel)base.DataContext).Cliparts != null && ((ScatoleDesign_ViewModel)base.DataContext).Cliparts.Count > 0)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo = ((ScatoleDesign_ViewModel)base.DataContext).Cliparts[0];
			}
			SetStatoComposer();
			CalcolaDimesioneFormato(Formato);
		}

		private void Aumenta_Click(object sender, RoutedEventArgs e)
		{
			int incremento;
			int.TryParse(((Button)sender).Tag.ToString(), out incremento);
			if (cb1.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga1 += incremento;
				txtYR1.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga1.ToString();
			}
			if (cb2.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga2 += incremento;
				txtYR2.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga2.ToString();
			}
			if (cb3.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga3 += incremento;
				txtYR3.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosRiga3.ToString();
			}
			if (cb4.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosData += incremento;
				txtYR4.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.PosData.ToString();
			}
			if (cb5.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga1 += incremento;
				txtFR1.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga1.ToString();
			}
			if (cb6.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga2 += incremento;
				txtFR2.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga2.ToString();
			}
			if (cb7.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga3 += incremento;
				txtFR3.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeRiga3.ToString();
			}
			if (cb8.IsChecked.Value)
			{
				((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeData += incremento;
				txtFData.Text = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.FontSizeData.ToString();
			}
			Rect layoutClipart = ((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.LayoutClipart;
			double rapportoAspetto = layoutClipart.Width / layoutClipart.Height;
			if (cb9.IsChecked.Value)
			{
				layoutClipart.X += incremento;
				txtXClip.Text = layoutClipart.X.ToString();
			}
			if (cb10.IsChecked.Value)
			{
				layoutClipart.Y += incremento;
				txtYClip.Text = layoutClipart.Y.ToString();
			}
			if (cb11.IsChecked.Value)
			{
				layoutClipart.Width += incremento;
				layoutClipart.Height += incremento / rapportoAspetto;
				txtWClip.Text = layoutClipart.Width.ToString();
				txtHClip.Text = layoutClipart.Height.ToString();
			}
			if (cb12.IsChecked.Value)
			{
				layoutClipart.Height += incremento;
				layoutClipart.Width += incremento * rapportoAspetto;
				txtWClip.Text = layoutClipart.Width.ToString();
				txtHClip.Text = layoutClipart.Height.ToString();
			}
			((ScatoleDesign_ViewModel)base.DataContext).SelectedClipArtRicordo.LayoutClipart = layoutClipart;
			CalcolaDimesioneFormato(Formato);
		}

		private void Txt1_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void Path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			d1.SelectedDate = null;
			txt4.Text = "";
		}

		private void Cambia_Lato_Click(object sender, RoutedEventArgs e)
		{
			if (((Button)sender).Content.ToString().ToLower() == "retro")
			{
				((Button)sender).Content = "Fronte";
				txtCopLato.Text = "Retro";
				txbRiga1.Visibility = txbRiga2.Visibility = txbRiga3.Visibility = txbRiga4.Visibility = imgClip.Visibility = Visibility.Hidden;
				b3.Opacity = 0.7;
				b3.IsEnabled = false;
			}
			else
			{
				((Button)sender).Content = "Retro";
				txtCopLato.Text = "Fronte";
				txbRiga1.Visibility = txbRiga2.Visibility = txbRiga3.Visibility = txbRiga4.Visibility = imgClip.Visibility = Visibility.Visible;
				b3.Opacity = 1.0;
				b3.IsEnabled = true;
			}
		}
#if SCATOLE_DESIGN_GENERATO

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/TorvoLin;component/myusercontrol/scatoledesigncomposer.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal Delegate _CreateDelegate(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((ScatoleDesignComposer)target).IsVisibleChanged += UserControl_IsVisibleChanged;
				break;
			case 2:
				sfondo = (BackGround)target;
				break;
			case 3:
				imgBack = (Image)target;
				imgBack.MouseLeftButtonDown += imgBack_MouseLeftButtonDown;
				break;
			case 4:
				txtTitolo = (TextBlock)target;
				break;
			case 5:
				gridMaster = (Grid)target;
				break;
			case 6:
				b1 = (Border)target;
				break;
			case 7:
				((System.Windows.Controls.ListView)target).SelectionChanged += ListView_SelectionChanged;
				break;
			case 8:
				gridColorCopertine = (Grid)target;
				break;
			case 9:
				((System.Windows.Controls.ListView)target).SelectionChanged += ListView_SelectionChanged;
				break;
			case 10:
				b2 = (Border)target;
				break;
			case 11:
				txtTitoloMD = (TextBlock)target;
				break;
			case 12:
				((System.Windows.Controls.ListView)target).SelectionChanged += ListView_SelectionChanged;
				break;
			case 13:
				((System.Windows.Controls.ListView)target).SelectionChanged += ListView_SelectionChanged;
				break;
			case 14:
				b3 = (Grid)target;
				break;
			case 15:
				brdinserto = (Border)target;
				break;
			case 16:
				((System.Windows.Controls.ListView)target).SelectionChanged += ListViewClipart_SelectionChanged;
				break;
			case 17:
				((System.Windows.Controls.ListView)target).SelectionChanged += ListViewColor_SelectionChanged;
				break;
			case 18:
				stcRiga1 = (StackPanel)target;
				break;
			case 19:
				txt1 = (TextBox)target;
				txt1.KeyUp += Txt1_KeyDown;
				txt1.TextChanged += Txt1_TextChanged;
				break;
			case 20:
				stcRiga2 = (Grid)target;
				break;
			case 21:
				txt2 = (TextBox)target;
				break;
			case 22:
				stcRiga3 = (Grid)target;
				break;
			case 23:
				txt3 = (TextBox)target;
				break;
			case 24:
				stcRiga4 = (Grid)target;
				break;
			case 25:
				txt4 = (TextBox)target;
				break;
			case 26:
				stcData = (Grid)target;
				break;
			case 27:
				d1 = (DatePicker)target;
				d1.SelectedDateChanged += D1_SelectedDateChanged;
				break;
			case 28:
				((System.Windows.Shapes.Path)target).MouseLeftButtonUp += Path_MouseLeftButtonUp;
				break;
			case 29:
				viewCopertina = (Viewbox)target;
				break;
			case 30:
				grRetro = (Grid)target;
				break;
			case 31:
				grDorso = (Grid)target;
				break;
			case 32:
				grFronte = (Grid)target;
				break;
			case 33:
				imgClip = (Image)target;
				break;
			case 34:
				txbRiga1 = (TextBlock)target;
				break;
			case 35:
				txbRiga2 = (TextBlock)target;
				break;
			case 36:
				txbRiga3 = (TextBlock)target;
				break;
			case 37:
				txbRiga4 = (TextBlock)target;
				break;
			case 38:
				txtCopLato = (TextBlock)target;
				break;
			case 39:
				txtdorso = (TextBlock)target;
				break;
			case 40:
				((System.Windows.Documents.Hyperlink)target).RequestNavigate += Hyperlink_RequestNavigate;
				break;
			case 41:
				txtAvviso = (TextBlock)target;
				break;
			case 42:
				((System.Windows.Controls.Button)target).Click += Reset_Click;
				break;
			case 43:
				((System.Windows.Controls.Button)target).Click += Button_Click;
				break;
			case 44:
				((System.Windows.Controls.Button)target).Click += Aggiungi_Al_Carrello_Click;
				break;
			case 45:
				brdRiepilogo = (Border)target;
				break;
			case 46:
				brdRiepilogoInserto = (Border)target;
				break;
			case 47:
				((System.Windows.Controls.Button)target).Click += Annulla_Click;
				break;
			case 48:
				((System.Windows.Controls.Button)target).Click += Conferma_Click;
				break;
			case 49:
				bCoordinate = (Border)target;
				break;
			case 50:
				cb1 = (CheckBox)target;
				break;
			case 51:
				txtYR1 = (TextBox)target;
				break;
			case 52:
				cb2 = (CheckBox)target;
				break;
			case 53:
				txtYR2 = (TextBox)target;
				break;
			case 54:
				cb3 = (CheckBox)target;
				break;
			case 55:
				txtYR3 = (TextBox)target;
				break;
			case 56:
				cb4 = (CheckBox)target;
				break;
			case 57:
				txtYR4 = (TextBox)target;
				break;
			case 58:
				cb5 = (CheckBox)target;
				break;
			case 59:
				txtFR1 = (TextBox)target;
				break;
			case 60:
				cb6 = (CheckBox)target;
				break;
			case 61:
				txtFR2 = (TextBox)target;
				break;
			case 62:
				cb7 = (CheckBox)target;
				break;
			case 63:
				txtFR3 = (TextBox)target;
				break;
			case 64:
				cb8 = (CheckBox)target;
				break;
			case 65:
				txtFData = (TextBox)target;
				break;
			case 66:
				cb9 = (CheckBox)target;
				break;
			case 67:
				txtXClip = (TextBox)target;
				break;
			case 68:
				cb10 = (CheckBox)target;
				break;
			case 69:
				txtYClip = (TextBox)target;
				break;
			case 70:
				cb11 = (CheckBox)target;
				break;
			case 71:
				txtWClip = (TextBox)target;
				break;
			case 72:
				cb12 = (CheckBox)target;
				break;
			case 73:
				txtHClip = (TextBox)target;
				break;
			case 74:
				((System.Windows.Controls.Button)target).Click += Aumenta_Click;
				break;
			case 75:
				((System.Windows.Controls.Button)target).Click += Aumenta_Click;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
#endif
	}
}
