/*
 * Keeps the selected photo groups and their pages, flags each page whose photo aspect ratio
 * differs from the print format ratio, and can centre-crop those pages to the format or undo the
 * crop. It also sums pages against a minimum copy count, and builds cover and page-background
 * pickers from images found in the assembly's compiled resources. Reading FotoBordoBianco also
 * sets each page's stretch mode, so the message and the display stay in step.
 * RisolviBordiBianchiAuto and ResetBordiBianchiAuto raise FotoBordoBianco and then call
 * Evidenzia(false), so bound views re-read the message with highlights cleared. Tipo reaches
 * _EasyInfo[1], so it depends on the order in which the constructor adds the three picker items.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ImageUtility;
using System.Windows.Controls;

namespace TorvoLin.ViewModel
{
	public class EasyInfoVM : FotosVM
	{
		private PhotoPrint _PhotoDrop;
		public PhotoPrint PhotoDrop { get { return _PhotoDrop; } set { _PhotoDrop = value; this.Notifica("PhotoDrop"); } }

		private PhotoPrint _PhotoDropDest;
		public PhotoPrint PhotoDropDest { get { return _PhotoDropDest; } set { _PhotoDropDest = value; this.Notifica("PhotoDropDest"); } }

		#region Notifiche Foto senza ritaglio sui bodi

		public string FotoBordoBianco
		{
			get
			{
				// Besides building the message, the loop sets FotoStrech on every page: Uniform
				// for a mismatched ratio, UniformToFill otherwise. For example, with 2 mismatches
				// out of 8 pages, Perc is 0.25 and the text shows 2 with a percentage of about 25.
				int contaPresent = 0;

				if (InBoxSelezionato == null)
					return " ";

				if (InBoxSelezionato.Pagine.Count == 0)
					return " ";

				foreach (PhotoPrint p in InBoxSelezionato.Pagine)
				{
					if (p.RapportoFoto != p.RapportoFormato)
					{
						p.FotoStrech = Stretch.Uniform;
						contaPresent++;
					}
					else
					{
						p.FotoStrech = Stretch.UniformToFill;
					}
				}

				String auto = " (Scelta consigliata ritaglia automatico)";
				double Perc = ((double)contaPresent) / InBoxSelezionato.Pagine.Count;
				// With no mismatches the result is "" only when the group is in automatic mode,
				// and a single space otherwise; null or empty groups also get a single space.
				if (contaPresent == 0)
				{
					if (InBoxSelezionato.Automatico)
						return "";
					else
						return " ";
				}
				else if (contaPresent == 1)
				{
					return "Attenzione è presente una foto con bordi bianchi " + auto;
				}
				else
				{
					return "Attenzione ci sono " + contaPresent.ToString("N0") + "[" + Perc.ToString("p0") + "] foto con bordi bianchi " + auto;
				}
			}
		}

		public void Evidenzia(bool value)
		{
			if (InBoxSelezionato == null)
				return;

			foreach (PhotoPrint p in InBoxSelezionato.Pagine)
			{
				// When true, pages already matching the format are highlighted and dimmed to half
				// contrast, and mismatched pages show only the warning, with their Evidenza and
				// Contrasto left as they were. When false, every page is reset to no marks and
				// full contrast.
				if (value)
				{
					if (p.RapportoFoto == p.RapportoFormato)
					{
						p.Evidenza = Visibility.Visible;
						p.Warning = Visibility.Collapsed;
						p.Contrasto = 0.5;
					}
					else
					{
						p.Warning = Visibility.Visible;
					}
				}
				else
				{
					p.Warning = Visibility.Collapsed;
					p.Evidenza = Visibility.Collapsed;
					p.Contrasto = 1;
				}
			}
		}

		public void AttivaDelete(bool value)
		{
			if (InBoxSelezionato == null)
				return;

			foreach (PhotoPrint p in InBoxSelezionato.Pagine)
			{
				p.CanDelete = value;
			}
		}

		/// <summary>
		/// Automatico is set inside the loop, so a group with no pages keeps its previous mode.
		/// </summary>
		public void RisolviBordiBianchiAuto(InBoxPrint inbox)
		{
			foreach (PhotoPrint p in inbox.Pagine)
			{
				inbox.Automatico = true;
				if (p.RapportoFoto != p.RapportoFormato)
				{
					p.Evidenza = Visibility.Collapsed;
					System.Drawing.SizeF sizeCrop;
					// The reference size is laid out along the photo's longer side, so landscape
					// and portrait photos are both cropped along the right axis.
					if (p.WidthPXReali > p.HeightPXReali)
						sizeCrop = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)p.RapportoFormato, 1), p.WidthPXReali, p.HeightPXReali, true);
					else
						sizeCrop = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(1, (float)p.RapportoFormato), p.WidthPXReali, p.HeightPXReali, true);

					// Half the leftover space on each side centres the crop, and dividing by the
					// pixel size makes the rectangle fractional. For example, a crop 3000 wide in
					// a 4000-pixel photo gives XCrop = 500/4000 = 0.125 and a width of 1 - 0.25 =
					// 0.75.
					double XCrop = ((double)(p.WidthPXReali - sizeCrop.Width) / 2);
					double YCrop = ((double)(p.HeightPXReali - sizeCrop.Height) / 2);

					XCrop = XCrop / (double)p.WidthPXReali;
					YCrop = YCrop / (double)p.HeightPXReali;

					p.RCrop = new Rect(XCrop, YCrop, 1 - 2 * XCrop, 1 - 2 * YCrop);

					// Matching the ratios here makes FotoBordoBianco stop counting this page.
					p.RapportoFoto = p.RapportoFormato;
					p.StretchDirection= StretchDirection.Both;
					p.FotoStrech = Stretch.UniformToFill;
				}
			}
			this.Notifica("FotoBordoBianco");
			this.Evidenzia(false);
		}

		public void ResetBordiBianchiAuto(InBoxPrint inbox)
		{
			foreach (PhotoPrint p in inbox.Pagine)
			{
				inbox.Automatico = false;
				// The ratio is recomputed from the real pixels, rounded to one decimal, so
				// 4000x3000 gives 1.3. The comparison with RapportoFormato below works on these
				// rounded values.
				p.RapportoFoto = Math.Round(((double)p.WidthPXReali) / ((double)p.HeightPXReali), 1);
				if (p.RapportoFoto != p.RapportoFormato)
				{
					p.Evidenza = Visibility.Visible;
					// The full-image rectangle drops any earlier crop, and Uniform stretch shows
					// the whole photo again with its borders.
					p.RCrop = new Rect(0, 0, 1, 1);
					p.StretchDirection = StretchDirection.Both;
					p.FotoStrech = Stretch.Uniform;
				}
			}
			this.Notifica("FotoBordoBianco");
			this.Evidenzia(false);
		}
		#endregion

		public bool EasyOrdinabile
		{
			get
			{
				// Counts pages across all books rather than books. The result is false whenever no
				// format node is set on the active order.
				int CopieTotali = 0;
				foreach(var v in LibriPrint)
				{
					CopieTotali += v.Pagine.Count;
				}
				return (App.ActiveOrdine.NodoFormato != null && CopieTotali>=App.ActiveOrdine.NodoFormato.NMinCopie);

			}
		}

		public bool InBoxOrdinabile
		{
			get
			{
				// The same rule as EasyOrdinabile, applied to the pages of all inbox groups.
				int CopieTotali = 0;
				foreach (var v in InBoxesPrint)
				{
					CopieTotali += v.Pagine.Count;
				}
				return (App.ActiveOrdine.NodoFormato != null && CopieTotali >= App.ActiveOrdine.NodoFormato.NMinCopie);

			}
		}


		private ObservableCollection<LibroPrint> _LibriPrint = new ObservableCollection<LibroPrint>();
		private ObservableCollection<InBoxPrint> _InBoxesPrint = new ObservableCollection<InBoxPrint>();

		public ObservableCollection<LibroPrint> LibriPrint { get { return _LibriPrint; } }
		public ObservableCollection<InBoxPrint> InBoxesPrint { get { return _InBoxesPrint; } }

		private LibroPrint libroselezionato = new LibroPrint();

		public LibroPrint LibroSelezionato { get { return libroselezionato; } set { libroselezionato = value; this.Notifica("LibroSelezionato"); } }

		private InBoxPrint inBoxselezionato = new InBoxPrint();
		public InBoxPrint InBoxSelezionato { get { return inBoxselezionato; } set { inBoxselezionato = value; this.Notifica("InBoxSelezionato"); } }

		private ObservableCollection<InfoViewItem> _EasyInfo = new ObservableCollection<InfoViewItem>();
		/// <summary>
		/// Adds the pickers in a fixed order: the layout picker at index 0, the cover backgrounds
		/// at index 1, and the page backgrounds at index 2. The page-background picker gets the
		/// same cover images, and its own filter narrows them later.
		/// </summary>
		public EasyInfoVM()
		{
			string[] imgCopertine = GetResourcesUnder(@"Images/Easy/Copertine");
			string[] imgLayout = GetResourcesUnder(@"Images/Easy/LyFull");

			LayoutInfo lay = new LayoutInfo("Scegli il layout della copertina");

			foreach (string ss in imgLayout)
			{
				// Resource names come back relative to the folder, so each one is appended to the
				// matching folder path of a pack URI.
				lay.Images.Add(new Uri("pack://application:,,,/TorvoLin;component/Images/Easy/LyFull/" + ss));
			}
			_EasyInfo.Add(lay);

			SfondiInfo sogg = new SfondiInfo("Scegli lo sfondo della copertina");
			foreach (string ss in imgCopertine)
			{
				sogg.Images.Add(new Uri("pack://application:,,,/TorvoLin;component/Images/Easy/Copertine/" + ss));
			}
			_EasyInfo.Add(sogg);


			SfondiPaginaInfo sotto = new SfondiPaginaInfo("Scegli lo sfondo delle pagine");
			foreach (string ss in imgCopertine)
			{
				sotto.Images.Add(new Uri("pack://application:,,,/TorvoLin;component/Images/Easy/Copertine/" + ss));
			}
			_EasyInfo.Add(sotto);
		}


		public string Tipo
		{
			get
			{
				return ((SfondiInfo)_EasyInfo[1]).Tipo;
			}
			set
			{
				((SfondiInfo)_EasyInfo[1]).Tipo = value;
				// When a type filter is set and no cover background has been chosen yet, the first
				// image that passes the filter becomes the default.
				if(((SfondiInfo)_EasyInfo[1]).Tipo != null && Copertina.Sfondo == null && ((SfondiInfo)_EasyInfo[1]).ImagesCopertine.Count > 0)
				{
					Copertina.Sfondo = ((SfondiInfo)_EasyInfo[1]).ImagesCopertine[0];
				}
			}
		}
		/// <summary>
		/// Lists the entries of the calling assembly's "&lt;name&gt;.g.resources" whose keys start
		/// with the lowercased folder plus a slash, and returns each key with that prefix removed.
		/// The folder is lowercased because WPF stores these resource keys in lowercase. A folder
		/// with no entries gives an empty array.
		/// </summary>
		public static string[] GetResourcesUnder(string strFolder)
		{
			strFolder = strFolder.ToLower() + @"/";
			Assembly curAsm = Assembly.GetCallingAssembly();
			string backingFile = curAsm.GetName().Name + ".g.resources";
			return (from p in new ResourceReader(curAsm.GetManifestResourceStream(backingFile)).OfType<System.Collections.DictionaryEntry>()
					select new { theme = p, strTheme = (string)p.Key } into b
					where b.strTheme.StartsWith(strFolder)
					select b.strTheme.Substring(strFolder.Length)).ToArray();
		}

		private InfoViewItem _SelectedInfo;
		public InfoViewItem SelectedInfo { get { return _SelectedInfo; } set { _SelectedInfo = value; Notifica("SelectedInfo"); } }

		public ObservableCollection<InfoViewItem> EasyInfo { get { return _EasyInfo; } }

		private InfoCopertina _Copertina = new InfoCopertina();
		public InfoCopertina Copertina { get { return _Copertina; } set { _Copertina = value; Notifica("Copertina"); } }
	}

	public class LayoutInfo : InfoViewItem
	{
		public LayoutInfo(string Titolo)
		{
			this.Titolo = Titolo;
		}
	}

	public class SfondiInfo : InfoViewItem
	{
		public SfondiInfo(string Titolo)
		{
			this.Titolo = Titolo;
		}

		string _Tipo = "";
		public string Tipo
		{
			get
			{
				return _Tipo;
			}
			set
			{
				_Tipo = value;
				OnPropertyChanged("Tipo");
				OnPropertyChanged("ImagesCopertine");
			}
		}
		private ObservableCollection<Uri> imagesCopertine = new ObservableCollection<Uri>();

		/// <summary>
		/// The same collection is cleared and refilled on every read: with a null Tipo it stays
		/// empty, with an empty Tipo it holds all images, and otherwise it holds images whose URI
		/// contains Tipo, ignoring case. The Tipo setter raises this property so bindings read it
		/// again.
		/// </summary>
		public ObservableCollection<Uri> ImagesCopertine
		{
			get
			{
				imagesCopertine.Clear();
				if (Tipo != null)
				{
					if (Tipo == "")
					{
						foreach (Uri s in Images)
						{
							imagesCopertine.Add(s);
						}
					}
					else
					{
						foreach (Uri s in Images.Where(x => x.ToString().ToLower().Contains(Tipo.ToLower())).ToList())
						{
							if (s != null)
								imagesCopertine.Add(s);

						}
					}
				}
				return imagesCopertine;
			}
		}
	}

	public class SfondiPaginaInfo : InfoViewItem
	{
		public SfondiPaginaInfo(string Titolo)
		{
			this.Titolo = Titolo;
		}

		string Tipo = "FULL_";
		private ObservableCollection<Uri> imagesSfondi = new ObservableCollection<Uri>();

		public ObservableCollection<Uri> ImagesCopertine
		{
			get
			{
				// Filled once, from images whose URI contains "FULL_" ignoring case, and reused
				// afterwards. If nothing matches, the images are scanned again on every read.
				if (imagesSfondi.Count == 0)
				{
					foreach (Uri s in Images.Where(x => x.ToString().ToLower().Contains(Tipo.ToLower())).ToList())
					{
						if (s != null)
							imagesSfondi.Add(s);

					}
				}
				return imagesSfondi;
			}
		}
	}


	/// <summary>
	/// The common base for the pickers, holding a title, the candidate image URIs and the selected
	/// index.
	/// </summary>
	public class InfoViewItem : System.ComponentModel.INotifyPropertyChanged
	{
		private string _Titolo = "";
		private ObservableCollection<Uri> images = new ObservableCollection<Uri>();
		int selectedValue;

		public string Titolo { get { return _Titolo; } set { _Titolo = value; OnPropertyChanged("Titolo"); } }

		public ObservableCollection<Uri> Images { get { return images; } }

		public int SelectedValue { get { return selectedValue; } set { selectedValue = value; OnPropertyChanged("SelectedValue"); } }
		protected void OnPropertyChanged(string name)
		{
			// The handler is copied to a local before the null check, so a subscriber leaving
			// between the check and the call cannot cause a null call.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}



	/// <summary>
	/// Holds text, font and colour with defaults, and raises no change notifications, so a binding
	/// sees a new value only when the whole InfoTesto is replaced.
	/// </summary>
	public class InfoTesto
	{
		string testo = "Inserisci qui il testo";
		FontFamily font = new FontFamily("Arial");
		Color coloreFont = Colors.Red;

		public string Testo { get { return testo; } set { testo = value; } }
		public FontFamily Font { get { return font; } set { font = value; } }
		public Color ColorFont { get { return coloreFont; } set { coloreFont = value; } }
	}

	/// <summary>
	/// Holds the cover data: a dedication and three text slots, front and back cover images, and a
	/// background. Each setter raises a notification named after its property.
	/// </summary>
	public class InfoCopertina : System.ComponentModel.INotifyPropertyChanged
	{
		private InfoTesto _Dedica = new InfoTesto();
		private InfoTesto _Testo1 = new InfoTesto();
		private InfoTesto _Testo2 = new InfoTesto();
		private InfoTesto _Testo3 = new InfoTesto();

		public InfoTesto Dedica { get { return _Dedica; } set { _Dedica = value; OnPropertyChanged("Dedica"); } }
		public InfoTesto Testo1 { get { return _Testo1; } set { _Testo1 = value; OnPropertyChanged("Testo1"); } }
		public InfoTesto Testo2 { get { return _Testo2; } set { _Testo2 = value; OnPropertyChanged("Testo2"); } }
		public InfoTesto Testo3 { get { return _Testo3; } set { _Testo3 = value; OnPropertyChanged("Testo3"); } }

		private Uri _ImgCopertina;
		public Uri ImgCopertina { get { return _ImgCopertina; } set { _ImgCopertina = value; OnPropertyChanged("ImgCopertina"); } }

		private Uri _ImgRetroCopertina;
		public Uri ImgRetroCopertina { get { return _ImgRetroCopertina; } set { _ImgRetroCopertina = value; OnPropertyChanged("ImgRetroCopertina"); } }

		private Uri _Sfondo;
		public Uri Sfondo { get { return _Sfondo; } set { _Sfondo = value; OnPropertyChanged("Sfondo"); } }

		protected void OnPropertyChanged(string name)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}


	#region COPERTINA
	[XmlRoot("Copertina")]
	[Serializable()]
	public class InBoxCopertina : System.ComponentModel.INotifyPropertyChanged
	{
		private ObservableCollection<string> _Images = new ObservableCollection<string>();
		private ObservableCollection<object> _ImagesSource = new ObservableCollection<object>();

		/// <summary>
		/// Both collections are excluded from XML serialization, so serializing this type writes a
		/// Copertina root without them.
		/// </summary>
		[XmlIgnore]
		public ObservableCollection<string> Images { get { return _Images; } set { _Images = value; OnPropertyChanged("Images"); } }
		[XmlIgnore]
		public ObservableCollection<object> ImagesSource { get { return _ImagesSource; } set { _ImagesSource = value; OnPropertyChanged("ImagesSource"); } }

		protected void OnPropertyChanged(string name)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
	#endregion

	public class LibroPrint : System.ComponentModel.INotifyPropertyChanged
	{
		private string _Titolo = "";
		private bool usadata;
		private InfoCopertina copertina = new InfoCopertina();
		private ObservableCollection<PhotoPrint> pagine = new ObservableCollection<PhotoPrint>();
		private Uri _SfondoPagina;

		public string Titolo { get { return _Titolo; } set { _Titolo = value; OnPropertyChanged("Titolo"); } }
		public bool UsaData { get { return usadata; } set { usadata = value; OnPropertyChanged("UsaData"); } }
		public InfoCopertina Copertina { get { return copertina; } set { copertina = value; OnPropertyChanged("Copertina"); } }
		public ObservableCollection<PhotoPrint> Pagine { get { return pagine; } set { pagine = value; OnPropertyChanged("Pagine"); } }
		/// <summary>
		/// The background is pushed to the pages present at the time of setting. Pages added later
		/// do not receive it until the property is set again.
		/// </summary>
		public Uri SfondoPagina { get { return _SfondoPagina; } set { _SfondoPagina = value; foreach (var p in Pagine) { p.SfondoPagina = _SfondoPagina; } OnPropertyChanged("SfondoPagina"); } }
		protected void OnPropertyChanged(string name)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
}
