/*
 * Lets the user compose up to three lines of foil lettering for a book cover, choose its colour,
 * font and cover colour, and store them on App.ActiveOrdine.AccessorioFoil. OpenGriffeComposer
 * puts a fresh CopertineVM on the wizard as its DataContext. LoadFromAccessorioFoil then either
 * restores a saved foil or picks a default cover id from the price list, and it sets one cover
 * image on all three preview borders. The typed lines feed the live preview and, on confirm,
 * SaveToAccessorioFoil. Both pack the lines toward the bottom row in the same way, so a single
 * typed line always lands in the third slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ImageUtility;
using CommonData.NodoElements;
using TorvoLin.Manager;

namespace TorvoLin
{
	/// <summary>
	/// Interaction logic for GriffeComposer.xaml
	/// </summary>
	public partial class GriffeComposer : UserControl
	{
		public GriffeComposer()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Returns true when the order already has a foil (IDFoil &gt; 0), after restoring its
		/// lines, colour and font into the controls. Otherwise it chooses a cover id for the
		/// order's format and returns false. For a saved foil the preview shows the cover whose
		/// IDColore matches the order's cover colour; in every other case it shows the first
		/// CopertineEasy image.
		/// </summary>
		private bool LoadFromAccessorioFoil()
		{
			bool FoilFound = true;
			// Default preview image; it indexes CopertineEasy[0], so the view model must supply at
			// least one easy cover before this runs.
			string img1 = "pack://application:,,,/TorvoLin;component/" + ((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).CopertineEasy[0].ImageUrl; ;
			if (App.ActiveOrdine.AccessorioFoil.IDFoil > 0)
			{
				// SaveToAccessorioFoil stores the combo indexes directly as IdColore and
				// IdFontFamily, so the combo item order must stay the same between save and load.
				combocolorgriffe.SelectedIndex = App.ActiveOrdine.AccessorioFoil.IdColore;
				combofontgriffe.SelectedIndex = App.ActiveOrdine.AccessorioFoil.IdFontFamily;
				// These branches mirror the bottom packing used on save. For example, saved Riga1
				// "", Riga2 "A" and Riga3 "B" fall through to the Riga2/Riga3 branch and fill rows
				// two and three.
				if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga1) && !string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga2) && !string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga3))
				{
					riga1griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga1;
					riga2griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga2;
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga3;
				}
				else if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga1) && !string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga2))
				{
					riga1griffe.Text = "";
					riga2griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga1;
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga2;
				}
				else if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga1) && !string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga3))
				{
					riga1griffe.Text = "";
					riga2griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga1;
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga3;
				}
				else if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga2) && !string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga3))
				{
					riga1griffe.Text = "";
					riga2griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga2;
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga3;
				}
				else if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga1))
				{
					riga1griffe.Text = "";
					riga2griffe.Text = "";
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga1;
				}
				else if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga2))
				{
					riga1griffe.Text = "";
					riga2griffe.Text = "";
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga2;
				}
				else if (!string.IsNullOrEmpty(App.ActiveOrdine.AccessorioFoil.Riga3))
				{
					riga1griffe.Text = "";
					riga2griffe.Text = "";
					riga3griffe.Text = App.ActiveOrdine.AccessorioFoil.Riga3;
				}
				EasyCopertina selc = ((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).CopertineEasy.Where(x => x.IDColore == App.ActiveOrdine.IDColoreCopertina).FirstOrDefault();
				if (selc != null)
				{
					img1 = "pack://application:,,,/TorvoLin;component/" + selc.ImageUrl;
				}
            }
			else
			{
				FoilFound = false;
				// Looks for the format's cover group under three node names, trying them in this
				// order and keeping the first one found.
				CalroBex.Nodo cops = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato).Nodes.FindChildByName("VarieCopertine");
				if(cops==null)
					cops = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato).Nodes.FindChildByName("VarieCopertineNew");
				if (cops == null)
					cops = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato).Nodes.FindChildByName("VarieCopertineFoil");

				if (cops == null)
				{
					// A format with no cover group under any of the three names offers no custom
					// covers; this exception propagates out of OpenGriffeComposer.
					throw new Exception("Questo libro non ha copertine personalizzate");
				}
				else
				{
					// "Easy2" takes precedence over "Easy", and the integer value of the node
					// found becomes the order's cover id.
					if(cops.Nodes.FindChildByName("Easy2")!=null||cops.Nodes.FindChildByName("Easy")!=null)
					{
						CalroBex.Nodo n=cops.Nodes.FindChildByName("Easy2");
						if (n != null)
						{
							App.ActiveOrdine.IDCopertina = ((CalroBex.NodoValueInt)n).Valore;
						}
						else
						{
							n = cops.Nodes.FindChildByName("Easy");
							if (n != null)
							{
								App.ActiveOrdine.IDCopertina = ((CalroBex.NodoValueInt)n).Valore;
							}
							else
							{
								App.ActiveOrdine.IDCopertina = 0;
							}
						}
					}
					else
					{
						List<ViewModel.Filtro> listgruppiformatipuntinofiles;
						List<ViewModel.Filtro> listprint;
						string firstgruppoformatipuntinofile = "";
						string firstprint = "";
						
						List <AccessorioProfessionale> listcops=CopertineManager.GetCopertineValigePro(App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato), ""/*gruppoformatopuntinofile*/, ""/*print*/, TipoAccessorio.Copertine, out listgruppiformatipuntinofiles, out listprint, out firstgruppoformatipuntinofile, out firstprint);

						// With no easy cover node, the first professional cover's IDFormato
						// becomes the cover id; an empty list leaves IDCopertina unchanged.
						if (listcops.Count > 0)
						{
							App.ActiveOrdine.IDCopertina = listcops[0].IDFormato;
						}
					}
				}
			}
			// One brush is built here and the same instance is shared by all three preview
			// borders.
			brdCopertinaGriffe.Background = new ImageBrush(ImageManipulation.ImageFromString(img1)) { Stretch = Stretch.UniformToFill };
			brdCopertinaGriffe2.Background = brdCopertinaGriffe.Background;
			brdCopertinaGriffe3.Background = brdCopertinaGriffe.Background;
			return FoilFound;
        }

		private void SaveToAccessorioFoil()
		{
			// The foil product id comes from the "AccessoriLibriPro" then "ScrittaFolio0" nodes
			// under the price list root. When that node is absent, the method returns silently and
			// the control stays open.
			CalroBex.Nodo fogliosingolonode = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro").Nodes.FindChildByName("ScrittaFolio0");
			if (fogliosingolonode == null)
				return;
			//se le righe non sono popolate ed i valori nei combobox non sono impostati da messaggio di errore
			if (this.riga1griffe.Text.Trim() == "")
			{
				MessageBox.Show("Inserire il testo della prima riga");
				return;
			}
			// Checks run in this order and stop at the first failure with a message, which leaves
			// the control visible and the order untouched.
			if (combocolorgriffe.SelectedIndex < 0)
			{
				MessageBox.Show("Inserire il colore della scritta");
				return;
			}
			if (combofontgriffe.SelectedIndex < 0)
			{
				MessageBox.Show("Inserire il colore della scritta");
				return;
			}
			// A cover picked in the list overrides the order's cover colour; with no selection,
			// the existing IDColoreCopertina must already be positive.
			if (((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).SelectedCopertinaEasy != null)
			{
				App.ActiveOrdine.IDColoreCopertina = ((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).SelectedCopertinaEasy.IDColore;
			}
			if (App.ActiveOrdine.IDColoreCopertina <= 0)
			{
				MessageBox.Show("Inserire il colore della copertina");
				return;
			}
			// IDFoil is taken from the first child of the "ScrittaFolio0" node and is assigned only
			// once the checks above pass. If that node is missing, nothing is saved.
			App.ActiveOrdine.AccessorioFoil.IDFoil = ((CalroBex.NodoValueFormatoInfo)fogliosingolonode.Nodes[0]).Formato;
			// Lines are packed toward the bottom before they are stored. For example, riga1 "X",
			// riga2 "Y" and riga3 empty store Riga1 "", Riga2 "X" and Riga3 "Y", and
			// LoadFromAccessorioFoil lays them out the same way for display.
			if (riga1griffe.Text != "" && riga2griffe.Text != "" && riga3griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = riga1griffe.Text;
				App.ActiveOrdine.AccessorioFoil.Riga2 = riga2griffe.Text;
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga3griffe.Text;
			}
			else if (riga1griffe.Text != "" && riga2griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = "";
				App.ActiveOrdine.AccessorioFoil.Riga2 = riga1griffe.Text;
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga2griffe.Text;
			}
			else if (riga1griffe.Text != "" && riga3griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = "";
				App.ActiveOrdine.AccessorioFoil.Riga2 = riga1griffe.Text;
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga3griffe.Text;
			}
			else if (riga2griffe.Text != "" && riga3griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = "";
				App.ActiveOrdine.AccessorioFoil.Riga2 = riga2griffe.Text;
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga3griffe.Text;
			}
			else if (riga1griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = "";
				App.ActiveOrdine.AccessorioFoil.Riga2 = "";
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga1griffe.Text;
			}
			else if (riga2griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = "";
				App.ActiveOrdine.AccessorioFoil.Riga2 = "";
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga2griffe.Text;
			}
			else if (riga3griffe.Text != "")
			{
				App.ActiveOrdine.AccessorioFoil.Riga1 = "";
				App.ActiveOrdine.AccessorioFoil.Riga2 = "";
				App.ActiveOrdine.AccessorioFoil.Riga3 = riga3griffe.Text;
			}
			App.ActiveOrdine.AccessorioFoil.IdColore = combocolorgriffe.SelectedIndex;
			App.ActiveOrdine.AccessorioFoil.IdFontFamily = combofontgriffe.SelectedIndex;
			// Hiding the control marks success; every failed check above returns before reaching
			// this line.
			this.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Same as the two-argument overload with force set to false.
		/// </summary>
		public void OpenGriffeComposer(double r)
		{
			OpenGriffeComposer(r, false);
		}

		/// <summary>
		/// r chooses the preview: above 1 shows griffeh, below 1 shows griffev and exactly 1 shows
		/// griffeq, so r = 1.5 shows griffeh. When a saved foil is found and force is false, the
		/// data is still loaded but the control's visibility is left as it was.
		/// </summary>
		public void OpenGriffeComposer(double r,bool force)
		{
			// A new view model on each call resets any earlier cover selection before loading.
			ViewModel.CopertineVM myCopertineVM = new ViewModel.CopertineVM();
			this.brdGriffeWizard.DataContext = myCopertineVM;
			if (!LoadFromAccessorioFoil()|force)
			{
				this.griffeh.Visibility = Visibility.Hidden;
				this.griffev.Visibility = Visibility.Hidden;
				this.griffeq.Visibility = Visibility.Hidden;
				if (r > 1)
				{
					this.griffeh.Visibility = Visibility.Visible;
				}
				else if (r < 1)
				{
					this.griffev.Visibility = Visibility.Visible;
				}
				else
				{
					this.griffeq.Visibility = Visibility.Visible;
				}
				this.Visibility = Visibility.Visible;
			}
		}

		private void CopertineEasy_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A cleared selection is ignored, so the previous cover image stays. Otherwise each
			// border gets its own brush built from the selected cover's ImageUrl.
			if (((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).SelectedCopertinaEasy != null)
			{
				brdCopertinaGriffe.Background = new ImageBrush(ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/" + ((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).SelectedCopertinaEasy.ImageUrl)) { Stretch = Stretch.UniformToFill };
				brdCopertinaGriffe2.Background = new ImageBrush(ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/" + ((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).SelectedCopertinaEasy.ImageUrl)) { Stretch = Stretch.UniformToFill };
				brdCopertinaGriffe3.Background = new ImageBrush(ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/" + ((ViewModel.CopertineVM)this.brdGriffeWizard.DataContext).SelectedCopertinaEasy.ImageUrl)) { Stretch = Stretch.UniformToFill };
			}
		}

		/// <summary>
		/// Cancel only hides the control; the typed text stays in the boxes and nothing is written
		/// to the order.
		/// </summary>
		private void btnAnnCopGriffe_Click(object sender, RoutedEventArgs e)
		{
			this.Visibility = Visibility.Hidden;
		}

		private void btnCopGriffe_Click(object sender, RoutedEventArgs e)
		{
			SaveToAccessorioFoil();
		}

		/// <summary>
		/// Updates the preview blocks txt1 to txt3 with the same bottom packing as the save, so
		/// only riga3 "Z" gives txt1 "", txt2 "" and txt3 "Z". When all three boxes are empty, no
		/// branch matches and the preview keeps its previous text.
		/// </summary>
		private void Riga1griffe_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (riga1griffe.Text != "" && riga2griffe.Text != "" && riga3griffe.Text != "")
			{
				txt1.Text = riga1griffe.Text;
				txt2.Text = riga2griffe.Text;
				txt3.Text = riga3griffe.Text;
			}
			else if (riga1griffe.Text != "" && riga2griffe.Text != "")
			{
				txt1.Text = "";
				txt2.Text = riga1griffe.Text;
				txt3.Text = riga2griffe.Text;
			}
			else if (riga1griffe.Text != "" && riga3griffe.Text != "")
			{
				txt1.Text = "";
				txt2.Text = riga1griffe.Text;
				txt3.Text = riga3griffe.Text;
			}
			else if (riga2griffe.Text != "" && riga3griffe.Text != "")
			{
				txt1.Text = "";
				txt2.Text = riga2griffe.Text;
				txt3.Text = riga3griffe.Text;
			}
			else if (riga1griffe.Text != "")
			{
				txt1.Text = "";
				txt2.Text = "";
				txt3.Text = riga1griffe.Text;
			}
			else if (riga2griffe.Text != "")
			{
				txt1.Text = "";
				txt2.Text = "";
				txt3.Text = riga2griffe.Text;
			}
			else if (riga3griffe.Text != "")
			{
				txt1.Text = "";
				txt2.Text = "";
				txt3.Text = riga3griffe.Text;
			}
		}
    }
}
