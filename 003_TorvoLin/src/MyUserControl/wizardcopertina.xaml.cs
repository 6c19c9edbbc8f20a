/*
 * Shows a cover editor for an order on top of a host Grid, with a front face, a back face and, in
 * preview, a spine strip between them. The static OpenWizardCopertina either reloads the order's
 * saved cover XML or builds a blank two-page book, sizes the face borders from centimetres at
 * DPIBase, and adds the control to the container. One ElementManager (PManager) edits the canvas
 * of the face chosen by idSelect. Before Applica_Click switches faces, FinalizePagina serializes
 * the current canvas back to page XAML, and LoadPage then rebuilds the other face from its stored
 * XAML. The last step copies outside photos into the order folder, rewrites their paths in the
 * page XAML, saves the book with rotating revision copies, renders cover thumbnails and calls the
 * completion handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonData;
using CursorManager;
using EsploraFoto;
using ExifManager;
using FolderBrowser;
using FxTool.DataModel;
using FxTool.VM;
using TorvoLin.Composer;
using TorvoLin.GraficheElement;
using TorvoLin.LibriElement;
using TorvoLin.Manager;
using TorvoLin.Threading;
using TorvoLin.ViewModel;
using GarbeRel;
using RenteTor;
using ImageUtility;
using MiniatureLibrary;
using static MiniatureLibrary.Miniatura;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using SplitContainer;

namespace TorvoLin.MyUserControl
{
	public partial class wizardcopertina : UserControl
	{
		public event EventHandler ApplicaModifiche;

		public event EventHandler AnnullaModifiche;

		public string ZoomedValue { get; set; }

		public wizardcopertina()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Builds, fills and shows the editor for one order, and returns null when an existing
		/// cover file cannot be read. Face sizes are centimetres converted at DPIBase 96: a 21 cm
		/// wide face becomes 21 * 96 / 2.54 ≈ 793.7 px. The caller's WizardCopertinaCompleted is
		/// stored and is raised only by the final step of Applica_Click.
		/// </summary>
		public static wizardcopertina OpenWizardCopertina(Grid Container, Ordine ord, EventHandler<WizardCopertinaEventArgs> WizardCopertinaCompleted)
		{
			wizardcopertina copertina = new wizardcopertina();
			copertina.Ordine = ord;
			// Thumbnails and the rendered cover JPEGs are written to a Miniature subfolder of the
			// order folder, created here on first use.
			copertina.MiniatureFolder = Path.Combine(copertina.Ordine.DirectoryBase, "Miniature");
			if (!Directory.Exists(copertina.MiniatureFolder))
			{
				Directory.CreateDirectory(copertina.MiniatureFolder);
			}
			// Both price labels get the same text, formatted as currency in the current culture.
			copertina.txtPrezzoInfo.Text = (copertina.txtPrezzoTitolo.Text = "Prezzo " + copertina.Ordine.Info.Prezzo.ToString("C2"));
			bool creaNuovaCopertina = true;
			CopertinaFronte copertinaFronte = null;
			CopertinaRetro copertinaRetro = null;
			// The photo list starts empty, so a new cover begins with no photos and a reopened one
			// is filled by DeserializeFoto below.
			copertina.Fotos.DataContext = new FotosVM();
			copertina.bAttesa.Visibility = Visibility.Visible;
			// An existing cover file is reopened only when the order already names one. A new
			// order names a file not yet written, so the failed read falls through to the fresh
			// blank cover below. A file that exists but cannot be loaded is reported and the
			// wizard is not opened, so no blank cover is saved over it.
			if (ord.FileLibro != null && !string.IsNullOrEmpty(ord.FileLibro.FileName))
			{
				try
				{
					copertina.stInfo.Visibility = Visibility.Collapsed;
					copertina.Copertina = LibroManager.ReadFromXML(ord.FileLibro.FileName);
					// A saved cover is expected to hold the front at index 0 and the back at index
					// 1, and the casts depend on that order.
					copertinaFronte = (CopertinaFronte)copertina.Copertina.Pagine[0];
					copertinaRetro = (CopertinaRetro)copertina.Copertina.Pagine[1];
					FotosManager.DeserializeFoto(Path.Combine(ord.DirectoryBase, "listaFoto.xml"), (FotosVM)copertina.Fotos.DataContext, copertina.pbProgress, true, false);
					copertina.bAttesa.Visibility = Visibility.Collapsed;
					// The flag turns false only after the book and the photo list have been read,
					// so a failure in the radio-button or logo lines below is swallowed and the
					// loaded cover is kept.
					creaNuovaCopertina = false;
					// The three radio buttons mirror IDPosLogo: rb1 is 1, rb2 is 0 and rb3 is 2,
					// the same mapping LoadLogo reads back.
					copertina.rb1.IsChecked = new bool?(copertinaRetro.IDPosLogo == 1);
					copertina.rb2.IsChecked = new bool?(copertinaRetro.IDPosLogo == 0);
					copertina.rb3.IsChecked = new bool?(copertinaRetro.IDPosLogo == 2);
					if (!string.IsNullOrEmpty(copertinaRetro.PathLogo))
					{
						copertina.imgLogo.Source = ImageManipulation.ImageFromString(copertinaRetro.PathLogo);
					}
				}
				catch
				{
					if (creaNuovaCopertina && File.Exists(ord.FileLibro.FileName))
					{
						MessageBox.Show("Errore nel caricamento del progetto");
						return null;
					}
				}
			}
			if (creaNuovaCopertina)
			{
				copertina.stInfo.Visibility = Visibility.Visible;
				// A fresh book comes from the order's format. Only the models of its first two
				// pages are kept: its pages are replaced by a new front and back that reuse those
				// models, so the book always has exactly these two faces.
				copertina.Copertina = LibroManager.CreateLibro(App.Listino, ord.IDFormato, App.IsBrivobex, false, null, ord.OvveridePages);
				copertinaFronte = new CopertinaFronte
				{
					Modello = copertina.Copertina.Pagine[0].Modello
				};
				copertinaRetro = new CopertinaRetro
				{
					Modello = copertina.Copertina.Pagine[1].Modello
				};
				copertina.Copertina.Pagine.Clear();
				copertina.Copertina.Pagine.Add(copertinaFronte);
				copertina.Copertina.Pagine.Add(copertinaRetro);
			}
			// The element manager's static state is pointed at this order's folder and photo map
			// before any page is loaded, so elements resolve photos against this order.
			ElementManager.PathActiveOrdine = ord.DirectoryBase;
			ElementManager.InitFotoMaps(Path.Combine(ord.DirectoryBase, "FotoMaps.xml"));
			copertina.WizardCopertinaCompleted = WizardCopertinaCompleted;
			copertina.Container = Container;
			// Crop requests raised by elements on either face come back to this control through
			// PManager_OnRitagliaElement.
			copertina.PManager.OnRitagliaElement += copertina.PManager_OnRitagliaElement;
			copertina.PManager.CVSParent = (Canvas)copertina.bFronte.Child;
			// Each chained assignment gives the page model and its on-screen border the same pixel
			// size, so the saved page and the edited canvas agree.
			copertina.Copertina.Pagine[0].Width = (copertina.bFronte.Width = copertina.Copertina.Pagine[0].Modello.SuperficieCM.Width * copertina.DPIBase / 2.54);
			copertina.Copertina.Pagine[0].Height = (copertina.bFronte.Height = copertina.Copertina.Pagine[0].Modello.SuperficieCM.Height * copertina.DPIBase / 2.54);
			copertina.Copertina.Pagine[1].Width = (copertina.bRetro.Width = copertinaRetro.Modello.SuperficieCM.Width * copertina.DPIBase / 2.54);
			// The spine takes the back's height, and its width below is a fixed 2 cm, which is 2 *
			// 96 / 2.54 ≈ 75.6 px.
			copertina.Copertina.Pagine[1].Height = (copertina.bDorso.Height = (copertina.bRetro.Height = copertinaRetro.Modello.SuperficieCM.Height * copertina.DPIBase / 2.54));
			copertina.bDorso.Width = 2.0 * copertina.DPIBase / 2.54;
			// A high z-index and a span over every row and column make the editor cover the whole
			// container. Math.Max(1, …) handles a Grid with no definitions, which still has one
			// implicit row and column.
			Panel.SetZIndex(copertina, 1500);
			Grid.SetRowSpan(copertina, Math.Max(1, Container.RowDefinitions.Count));
			Grid.SetColumnSpan(copertina, Math.Max(1, Container.ColumnDefinitions.Count));
			Container.Children.Add(copertina);
			// Layout is forced here so that view.ActualWidth holds a measured value before it is
			// used as a divisor below and in InitCopertina.
			copertina.view.InvalidateArrange();
			copertina.view.InvalidateMeasure();
			copertina.view.UpdateLayout();
			// The border thickness is the ratio of page width to view width: for a 793.7 px page
			// in a 397 px view this gives about 2 px.
			copertina.bFronte.BorderThickness = new Thickness(copertina.Copertina.Pagine[0].Width / copertina.view.ActualWidth);
			// The red and green guide areas are stored in the model's own pixels at the model's
			// DPI and are rescaled to 96 DPI. For example, 3000 px at 300 DPI becomes 960 px.
			copertina.bFronteAreaRossa.Width = copertina.Copertina.Pagine[0].Modello.FoglioRedPx.Width * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bFronteAreaRossa.Height = copertina.Copertina.Pagine[0].Modello.FoglioRedPx.Height * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bFronteAreaVerde.Width = copertina.Copertina.Pagine[0].Modello.FoglioPx.Width * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bFronteAreaVerde.Height = copertina.Copertina.Pagine[0].Modello.FoglioPx.Height * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			// Crop marks are drawn as a border whose thickness on each side is half the gap
			// between the face and the green area, so they fill the margin all around.
			copertina.bFronteCrocini.BorderThickness = new Thickness(Math.Abs(copertina.bFronte.Width - copertina.bFronteAreaVerde.Width) / 2.0, Math.Abs(copertina.bFronte.Height - copertina.bFronteAreaVerde.Height) / 2.0, Math.Abs(copertina.bFronte.Width - copertina.bFronteAreaVerde.Width) / 2.0, Math.Abs(copertina.bFronte.Height - copertina.bFronteAreaVerde.Height) / 2.0);
			// The back's guides are sized from page 0's model and the front's measurements, so
			// both faces show guides of the same size.
			copertina.bRetroAreaRossa.Width = copertina.Copertina.Pagine[0].Modello.FoglioRedPx.Width * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bRetroAreaRossa.Height = copertina.Copertina.Pagine[0].Modello.FoglioRedPx.Height * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bRetroAreaVerde.Width = copertina.Copertina.Pagine[0].Modello.FoglioPx.Width * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bRetroAreaVerde.Height = copertina.Copertina.Pagine[0].Modello.FoglioPx.Height * copertina.DPIBase / copertina.Copertina.Pagine[0].Modello.DPI;
			copertina.bRetroCrocini.BorderThickness = new Thickness(Math.Abs(copertina.bFronte.Width - copertina.bFronteAreaVerde.Width) / 2.0, Math.Abs(copertina.bFronte.Height - copertina.bFronteAreaVerde.Height) / 2.0, Math.Abs(copertina.bFronte.Width - copertina.bFronteAreaVerde.Width) / 2.0, Math.Abs(copertina.bFronte.Height - copertina.bFronteAreaVerde.Height) / 2.0);
			copertina.bFronteAreaVerde.BorderThickness = (copertina.bRetro.BorderThickness = copertina.bFronte.BorderThickness);
			copertina.bDorso.BorderThickness = new Thickness(0.0, copertina.bRetro.BorderThickness.Top, 0.0, copertina.bRetro.BorderThickness.Bottom);
			copertina.bRetro.Padding = new Thickness(0.0, 0.0, 1.0, 1.0);
			ListBox lbcopcol = copertina.LBColor;
			ListBox lbgrafiche = copertina.LBgrafiche2;
			ListBox lbgraf = copertina.LBgrafiche;
			// One GraficheModel instance serves the background list, the layout list and the spine
			// colour list, and the later casts of any of their DataContexts rely on that.
			GraficheModel graficheModel = new GraficheModel();
			lbgraf.DataContext = graficheModel;
			lbgrafiche.DataContext = (lbcopcol.DataContext = graficheModel);
			// The font list starts with Times New Roman and then adds each family embedded under
			// the application's resources folder, skipping any family already present.
			copertina.fonts.Clear();
			copertina.fonts.Add(new FontFamily("Times New Roman"));
			foreach (Typeface typeface in Fonts.GetTypefaces(new Uri("pack://application:,,,/", UriKind.RelativeOrAbsolute), "./resources/"))
			{
				if (!copertina.fonts.Contains(typeface.FontFamily))
				{
					copertina.fonts.Add(typeface.FontFamily);
				}
			}
			// Two empty thumbnail slots are made, one for each face, and FinalizePagina later
			// fills slot idSelect.
			copertina.Miniature.LoadMiniatureVuote(2, new Canvas(), new string[]
			{
				"1.PaginaSingola",
				"2.PaginaSingola"
			}, new Size(copertina.Copertina.Pagine[0].Width, copertina.Copertina.Pagine[0].Height), new Size(copertina.Copertina.Pagine[0].Width, copertina.Copertina.Pagine[0].Height));
			copertina.InitCopertina(Container);
			return copertina;
		}

		/// <summary>
		/// Handles a crop request from an element. With no option the crop keeps the photo's own
		/// aspect ratio, real width over real height. Otherwise the option is unboxed as the ratio
		/// to use, and a non-double option throws here.
		/// </summary>
		private void PManager_OnRitagliaElement(ZentazoElement el, object option)
		{
			if (option == null)
			{
				el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, el.WidthPxReali / el.HeightPxReali, el.MegaPixelFoto(), true, false, false);
			}
			else
			{
				el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, (double)option, el.MegaPixelFoto(), false, false, false);
			}
			el.ArrangeRitaglia();
			if (this.PManager != null)
			{
				this.PManager.Modified = true;
				// LastIDFinalize is set to -100, which no page index can take, so no page counts
				// as last finalized after a crop.
				this.PManager.LastIDFinalize = -100;
			}
		}

		/// <summary>
		/// Sets up the tools and the face chosen by idSelect, which is 0 on first open, so the
		/// front is shown first. It must run after the control is laid out, because it divides by
		/// view.ActualWidth.
		/// </summary>
		private void InitCopertina(Grid Container)
		{
			this.FontCombo.DataContext = new FontsVM();
			// Font sizes are screen sizes. Index 13 is 20.0 and index 21 is 28.0, the values
			// TextCommandExecuted selects.
			this.FontSizeCombo.ItemsSource = new List<double>
			{
				7.0,
				8.0,
				9.0,
				10.0,
				11.0,
				12.0,
				13.0,
				14.0,
				15.0,
				16.0,
				17.0,
				18.0,
				19.0,
				20.0,
				21.0,
				22.0,
				23.0,
				24.0,
				25.0,
				26.0,
				27.0,
				28.0,
				36.0,
				48.0,
				72.0,
				86.0,
				96.0,
				128.0,
				144.0,
				160.0
			};
			this.FontSizeCombo.SelectedItem = this.FontSize;
			this.lsEffFQ.DataContext = new EffettiVM(TagFxCategoria.FotoQuadro);
			this.stcCop.IsHitTestVisible = true;
			Rect rect = default(Rect);
			rect.X = 0.0;
			rect.Y = 0.0;
			rect.Width = this.Copertina.Pagine[this.idSelect].Width;
			rect.Height = this.Copertina.Pagine[this.idSelect].Height;
			// AreaInner spans the whole face. AreaInnerRossa is overwritten two lines down with
			// the red area scaled from the model's DPI.
			this.PManager.AreaInner = this.PManager.AreaInnerRossa = rect;
			// The green area comes from the model's centimetre rectangle and the red area from its
			// pixel rectangle, and both end up in 96 DPI pixels.
			this.PManager.AreaInnerVerde = new Rect(this.Copertina.Pagine[this.idSelect].Modello.FoglioCM.X * this.DPIBase / 2.54, this.Copertina.Pagine[this.idSelect].Modello.FoglioCM.Y * this.DPIBase / 2.54, this.Copertina.Pagine[this.idSelect].Modello.FoglioCM.Width * this.DPIBase / 2.54, this.Copertina.Pagine[this.idSelect].Modello.FoglioCM.Height * this.DPIBase / 2.54);
			this.PManager.AreaInnerRossa = new Rect(this.Copertina.Pagine[this.idSelect].Modello.FoglioRedPx.X * this.DPIBase / Copertina.Pagine[idSelect].Modello.DPI, this.Copertina.Pagine[this.idSelect].Modello.FoglioRedPx.Y * this.DPIBase / Copertina.Pagine[idSelect].Modello.DPI, this.Copertina.Pagine[this.idSelect].Modello.FoglioRedPx.Width * this.DPIBase / Copertina.Pagine[idSelect].Modello.DPI, this.Copertina.Pagine[this.idSelect].Modello.FoglioRedPx.Height * this.DPIBase / Copertina.Pagine[idSelect].Modello.DPI);
			((GraficheModel)this.LBgrafiche2.DataContext).PopolaLayouts(this.PManager.AreaInner, new Rect((double)this.Copertina.Pagine[this.idSelect].Modello.FoglioPx.Left, (double)this.Copertina.Pagine[this.idSelect].Modello.FoglioPx.Top, this.Copertina.Pagine[this.idSelect].Width - 2.0 * (double)this.Copertina.Pagine[this.idSelect].Modello.FoglioPx.Left, this.Copertina.Pagine[this.idSelect].Height - 2.0 * (double)this.Copertina.Pagine[this.idSelect].Modello.FoglioPx.Top));
			((GraficheModel)this.LBColor.DataContext).PopolaColori();
			// The face canvas is measured and arranged at the full page size here, so its size is
			// already set when the page is loaded.
			this.bFronte.Child.Measure(CommonData.Utility.SizeSafe(this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Width * this.DPIBase / 2.54, this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Height * this.DPIBase / 2.54));
			this.bFronte.Child.Arrange(new Rect(CommonData.Utility.SizeSafe(this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Width * this.DPIBase / 2.54, this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Height * this.DPIBase / 2.54)));
			double rapportoPaginaVista = this.Copertina.Pagine[this.idSelect].Width / this.view.ActualWidth;
			// ZoomFactor is view width over page width. A 793.7 px page shown 397 px wide gives
			// about 0.5. Text sizes are divided by this value elsewhere, so they keep their
			// on-screen size.
			this.PManager.ZoomFactor = 1.0 / rapportoPaginaVista;
			this.left = 4.0 * this.DPIBase / 2.54;
			this.bottom = 5.0 * this.DPIBase / 2.54;
			// Wide containers give 60% of the width minus 100 px to the first splitter pane: 1100
			// px gives (1100 - 100) * 0.6 = 600. Narrow containers get a fixed 565.
			if (Container.ActualWidth > 800.0)
			{
				this.sp1.SplitterDistance = new SplitterDistance((Container.ActualWidth - 100.0) * 60.0 / 100.0);
			}
			else
			{
				this.sp1.SplitterDistance = new SplitterDistance(565.0);
			}
			this.LoadPage(this.Copertina.Pagine[this.idSelect].XAML);
			// The main border is disabled while the cover backgrounds are fetched and enabled
			// again afterwards.
			this.brdMain.IsEnabled = false;
			((GraficheModel)this.LBgrafiche.DataContext).GetCopertineProGrafiche();
			this.brdMain.IsEnabled = true;
		}

		/// <summary>
		/// Asks the user for photos from the PC and adds them to the photo list. The cover is
		/// marked modified only when at least one photo was chosen.
		/// </summary>
		private void OpenAddFoto()
		{
			List<string> fotoSelezionate = MainExploraFoto.SelezionaFotoFromPC(App.h5Main, FotoModelProperty.FotoModelPropertyFactory()).ToList<string>();
			if (fotoSelezionate.Count > 0)
			{
				if (this.PManager != null)
				{
					this.PManager.Modified = true;
				}
				this.AddFotoToComposer(fotoSelezionate, false, false, "");
			}
		}

		/// <summary>
		/// Loads the chosen files in a modal LoadFoto dialog and appends each loaded photo as a
		/// PhotoBrowser. Display dates come from the EXIF tag when it parses, and otherwise from
		/// the file creation time. A photo whose full path is already in the list is not added
		/// again, although its index number is still used up.
		/// </summary>
		private void AddFotoToComposer(List<string> ls, bool invisibile, bool forcenothumb = false, string Categoria = "")
		{
			LoadFoto loadFoto = new LoadFoto(ls, invisibile);
			loadFoto.ShowDialog();
			// Numbering continues from the current list size, so with 5 photos already listed the
			// first new one gets IndexPhoto 6.
			int indiceFoto = ((FotosVM)this.Fotos.DataContext).Fotos.Count;
			foreach (FotoElement fotoElement in loadFoto.FotoLoaded)
			{
				indiceFoto++;
				PhotoBrowser photoBrowser;
				try
				{
					photoBrowser = new PhotoBrowser
					{
						Categoria = Categoria,
						Loading = false,
						DimThumb = 80,
						FullPath = fotoElement.FullPath,
						ShowPath = fotoElement.PathShow
					};
				}
				catch
				{
					photoBrowser = new PhotoBrowser
					{
						Categoria = Categoria,
						Loading = false,
						DimThumb = 80,
						FullPath = fotoElement.FullPath,
						ShowPath = fotoElement.FullPath
					};
				}
				photoBrowser.IndexPhoto = indiceFoto;
				string dataFoto = "";
				try
				{
					if (photoBrowser.FullPath != "")
					{
						try
						{
							ExifTagCollection exifTagCollection = new ExifTagCollection(photoBrowser.FullPath);
							if (exifTagCollection != null && exifTagCollection.Count<ExifTag>() > 0)
							{
								ExifTag exifTag = exifTagCollection[306];
								if (exifTag != null)
								{
									dataFoto = exifTag.Value.ToString();
									// A tag value of the form YYYY:MM:DD hh:mm:ss splits on colons
									// and spaces into six numbers. Parts that are missing or not
									// numeric stay 0.
									string[] partiData = dataFoto.Split(new char[]
									{
										':',
										' '
									});
									int anno = 0;
									if (partiData.Length != 0)
									{
										int.TryParse(partiData[0], out anno);
									}
									int mese = 0;
									if (partiData.Length > 1)
									{
										int.TryParse(partiData[1], out mese);
									}
									int giorno = 0;
									if (partiData.Length > 2)
									{
										int.TryParse(partiData[2], out giorno);
									}
									int ore = 0;
									if (partiData.Length > 3)
									{
										int.TryParse(partiData[3], out ore);
									}
									int minuti = 0;
									if (partiData.Length > 4)
									{
										int.TryParse(partiData[4], out minuti);
									}
									int secondi = 0;
									if (partiData.Length > 5)
									{
										int.TryParse(partiData[5], out secondi);
									}
									// A date is built only when year, month and day are all
									// positive. Values out of range, such as month 13, make the
									// constructor throw, which clears the text and falls through
									// to the creation time.
									if (anno > 0 && mese > 0 && giorno > 0)
									{
										try
										{
											// The day name and date layout follow the current
											// culture because the format string contains "dddd".
											dataFoto = new DateTime(anno, mese, giorno, ore, minuti, secondi).ToString("dddd dd/MM/yyyy HH:mm:ss");
										}
										catch
										{
											dataFoto = "";
										}
									}
								}
							}
						}
						catch
						{
							dataFoto = "";
						}
					}
				}
				catch
				{
					dataFoto = "";
				}
				if (dataFoto == "")
				{
					dataFoto = new FileInfo(photoBrowser.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
				}
				photoBrowser.Data = dataFoto;
				photoBrowser.LoadFoto(true, false, forcenothumb);
				// Photos are removed from the list by full path, so adding the same file twice
				// leaves a single entry.
				if (((FotosVM)this.Fotos.DataContext).Fotos.Count((PhotoBrowser x) => x.FullPath == photoBrowser.FullPath) == 0)
				{
					((FotosVM)this.Fotos.DataContext).Fotos.Add(photoBrowser);
				}
			}
		}

		/// <summary>
		/// Rebuilds the canvas of face idSelect from XAML and attaches it to that face's border. An
		/// empty string is first replaced by the XAML of a transparent Canvas, so an untouched page
		/// loads as a blank face.
		/// </summary>
		private void LoadPage(string xaml)
		{
			if (string.IsNullOrEmpty(xaml))
			{
				xaml = XamlWriter.Save(new Canvas
				{
					Background = new SolidColorBrush(Colors.Transparent)
				});
			}
			Border border = (this.idSelect == 0) ? this.bFronte : this.bRetro;
			border.Child = PageBaseManager.LoadPage(this.Copertina, xaml, this.idSelect, this.PManager, false);
			double larghezza = this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Width * this.DPIBase / 2.54;
			double altezza = this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Height * this.DPIBase / 2.54;
			border.Width = larghezza;
			border.Height = altezza;
			// Background graphics need their menu set up for the current zoom each time the page
			// is rebuilt.
			foreach (object elemento in ((Panel)border.Child).Children)
			{
				if (elemento is GraficaSfondo)
				{
					((GraficaSfondo)elemento).InitMenu(this.PManager.ZoomFactor);
					((GraficaSfondo)elemento).DisableMenu = false;
				}
			}
			this.PManager.InitImage();
			this.PManager.InitGriglia(larghezza, altezza);
			this.PManager.SincronizzaGrafiche(new SyncManager());
			// LoadPage runs on every face switch, so removing the drop handler before adding it
			// keeps exactly one subscription.
			this.PManager.OnDropExecute -= this.PManager_OnDropExecute;
			this.PManager.OnDropExecute += this.PManager_OnDropExecute;
		}

		private void PManager_OnDropExecute(DragInfoEventArgs e)
		{
		}

		/// <summary>
		/// Sets the page state before serialization. A page with a XAML error keeps that state, and
		/// any other page becomes CoperturaCopertina. If BeginFinalizeElements returns true for the
		/// page's elements, the page is marked as changed by the user. The page size is reset from
		/// the model's centimetres.
		/// </summary>
		private void SetStatoPage(PageBase pagina, string despage)
		{
			if (pagina.PageStato != IStatoPage.ErroreXAML)
			{
				pagina.PageStato = IStatoPage.CoperturaCopertina;
			}
			if (this.PManager.BeginFinalizeElements(despage, ((FotosVM)this.Fotos.DataContext).Fotos))
			{
				pagina.PageStato = IStatoPage.ModificataDaUser;
			}
			pagina.Width = CommonData.Utility.DimSafe(pagina.Modello.SuperficieCM.Width * this.DPIBase / 2.54);
			pagina.Height = CommonData.Utility.DimSafe(pagina.Modello.SuperficieCM.Height * this.DPIBase / 2.54);
		}

		/// <summary>
		/// Writes face idSelect back into its page. It renders the face's thumbnail, strips
		/// selection adorners, serializes the canvas to XAML and detaches the canvas from its
		/// border, so LoadPage must run before the face is shown or edited again. An index out of
		/// range or a missing canvas returns without changes. Errors are reported and leave the
		/// cover marked modified.
		/// </summary>
		private void FinalizePagina()
		{
			if (this.idSelect < 0)
			{
				return;
			}
			if (this.idSelect > this.Copertina.Pagine.Count - 1)
			{
				return;
			}
			Border border = (this.idSelect == 0) ? this.bFronte : this.bRetro;
			try
			{
				if (border.Child == null)
				{
					return;
				}
				((Canvas)border.Child).Background = new SolidColorBrush(Colors.Transparent);
				// Page labels are 1-based, so the front is "Copertina 1" and the back "Copertina
				// 2".
				string despage = "Copertina " + (this.idSelect + 1).ToString();
				this.PManager.CVSParent = (Canvas)border.Child;
				this.SetStatoPage(this.Copertina.Pagine[this.idSelect], despage);
				List<FrameworkElement> elementiStampa = new List<FrameworkElement>();
				// Print-only elements are made visible just while the thumbnail is drawn and
				// hidden again, and the list passed by ref carries the affected elements between
				// the two calls.
				this.PManager.ShowCanvasStampa((Canvas)border.Child, Visibility.Visible, ref elementiStampa);
				this.Miniature.SetMiniatura(this.idSelect, (Canvas)border.Child, ITipoMiniatura.Modella, CommonData.Utility.SizeSafe(this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Width * this.DPIBase / 2.54, this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM.Height * this.DPIBase / 2.54), "", ModePage.Modifica, new List<FrameworkElement>(), null);
				this.PManager.ShowCanvasStampa((Canvas)border.Child, Visibility.Collapsed, ref elementiStampa);
				this.PManager.EndFinalizeElements();
				List<DragSelector> selettori = new List<DragSelector>();
				// Drag selectors are collected first and removed after the loop, because removing
				// children while enumerating the collection would throw. Removing them keeps them
				// out of the saved XAML.
				foreach (object elemento in ((Panel)border.Child).Children)
				{
					if (elemento is DragSelector)
					{
						selettori.Add((DragSelector)elemento);
					}
					if (elemento is GraficaSfondo)
					{
						((GraficaSfondo)elemento).FinalizeGrafica();
						this.Copertina.Pagine[this.idSelect].PageStato = IStatoPage.ModificataDaUser;
					}
				}
				foreach (DragSelector selettore in selettori)
				{
					((Canvas)border.Child).Children.Remove(selettore);
				}
				string xaml = XamlWriter.Save((Canvas)border.Child);
				// Detaching the canvas frees it to be loaded again, since an element can have only
				// one visual parent.
				border.Child = null;
				// These replacements edit the saved markup: the first renames the effect
				// identifier, and the second deletes this exact colour-adjust effect with these
				// fixed values.
				xaml = xaml.Replace("fx_RegolazioneColore", "Nulla");
				xaml = xaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
				this.Copertina.Pagine[this.idSelect].XAML = xaml;
				this.Copertina.Pagine[this.idSelect].Width = CommonData.Utility.DimSafe(border.Width);
				this.Copertina.Pagine[this.idSelect].Height = CommonData.Utility.DimSafe(border.Height);
				this.Copertina.Pagine[this.idSelect].Zoom = this.PManager.ZoomFactor;
				this.PManager.LastIDFinalize = this.idSelect;
			}
			catch (Exception ex)
			{
				Trace.TraceError("006: Errore su FinalizePagina");
				Trace.Write(ex);
				MessageBox.Show("Attenzione si è verificato un errore in una pagina, controlla prima di salvare");
				this.PManager.Modified = true;
			}
		}

		/// <summary>
		/// Drives the wizard steps from the sender's Tag. "0" edits the front, "1" edits the back,
		/// "2" shows both faces with the spine and the colour list, and any other tag saves and
		/// finishes. Leaving the other face first asks for confirmation when it has no photo or
		/// background, then finalizes it. Each branch retags the b0 and b1 buttons so that they
		/// point to the neighbouring steps.
		/// </summary>
		private void Applica_Click(object sender, RoutedEventArgs e)
		{
			// Lists are cleared first so that a pending selection does not apply a graphic or
			// photo to the face being switched to.
			this.LBgrafiche.SelectedIndex = -1;
			this.LBgrafiche2.SelectedIndex = -1;
			this.Fotos.SelectedIndex = -1;
			Mouse.OverrideCursor = Cursors.Wait;
			this.stcCop.IsHitTestVisible = true;
			// Tag is read with ToString, so every button that uses this handler needs a non-null
			// Tag.
			if (((Control)sender).Tag.ToString() == "0")
			{
				this.btnPulisci.Visibility = Visibility.Visible;
				// A face is finalized only when it is the one being left, and switching to the
				// face already shown just reloads it from its stored XAML.
				if (this.idSelect == 1)
				{
					if (this.PaginaVuota())
					{
						Mouse.OverrideCursor = null;
						if (MessageBox.Show(App.h5Main, "La copertina risulta senza foto. Continuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
						{
							return;
						}
					}
					this.FinalizePagina();
				}
				this.txtAnt.Text = "Fronte";
				this.b0.Visibility = Visibility.Collapsed;
				this.b1.Visibility = Visibility.Visible;
				// From the front, b1 leads to the back.
				this.b1.Tag = "1";
				this.b3.Visibility = Visibility.Collapsed;
				this.bFronte.Visibility = Visibility.Visible;
				this.bDorso.Visibility = Visibility.Collapsed;
				this.bRetro.Visibility = Visibility.Collapsed;
				this.idSelect = 0;
				this.LoadPage(this.Copertina.Pagine[this.idSelect].XAML);
				this.gSx1.Visibility = Visibility.Visible;
				this.grColors.Visibility = Visibility.Collapsed;
				if (this.Container.ActualWidth > 800.0)
				{
					this.sp1.SplitterDistance = new SplitterDistance((this.Container.ActualWidth - 100.0) * 60.0 / 100.0);
				}
				else
				{
					this.sp1.SplitterDistance = new SplitterDistance(565.0);
				}
				this.bFronteAreaVerde.Visibility = Visibility.Visible;
				this.bFronteCrocini.Visibility = Visibility.Visible;
				this.bRetroAreaVerde.Visibility = Visibility.Collapsed;
				this.bRetroCrocini.Visibility = Visibility.Collapsed;
			}
			else if (((Control)sender).Tag.ToString() == "1")
			{
				this.btnPulisci.Visibility = Visibility.Visible;
				if (this.idSelect == 0)
				{
					if (this.PaginaVuota())
					{
						Mouse.OverrideCursor = null;
						if (MessageBox.Show(App.h5Main, "La copertina risulta senza foto. Continuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
						{
							return;
						}
					}
					this.FinalizePagina();
				}
				if (this.Container.ActualWidth > 800.0)
				{
					this.sp1.SplitterDistance = new SplitterDistance((this.Container.ActualWidth - 100.0) * 60.0 / 100.0);
				}
				else
				{
					this.sp1.SplitterDistance = new SplitterDistance(565.0);
				}
				this.txtAnt.Text = "Retro";
				this.idSelect = 1;
				this.LoadPage(this.Copertina.Pagine[this.idSelect].XAML);
				this.b0.Visibility = Visibility.Visible;
				this.b1.Visibility = Visibility.Visible;
				// From the back, b0 returns to the front and b1 opens the preview.
				this.b1.Tag = "2";
				this.b0.Tag = "0";
				this.b3.Visibility = Visibility.Collapsed;
				this.bFronteAreaVerde.Visibility = Visibility.Collapsed;
				this.bFronteCrocini.Visibility = Visibility.Collapsed;
				this.bRetroAreaVerde.Visibility = Visibility.Visible;
				this.bRetroCrocini.Visibility = Visibility.Visible;
				this.bFronte.Visibility = Visibility.Collapsed;
				this.bDorso.Visibility = Visibility.Collapsed;
				this.bRetro.Visibility = Visibility.Visible;
				this.gSx1.Visibility = Visibility.Visible;
				// PManager is pointed at the back canvas so later additions, the logo and the
				// empty-page check act on the back.
				this.PManager.CVSParent = (Canvas)this.bRetro.Child;
				this.grColors.Visibility = Visibility.Collapsed;
			}
			else if (((Control)sender).Tag.ToString() == "2")
			{
				// In preview the faces stop reacting to the mouse. The step "0" and "1" branches
				// turn hit testing back on.
				this.stcCop.IsHitTestVisible = false;
				if (this.idSelect == 1)
				{
					Mouse.OverrideCursor = null;
					if (this.PaginaVuota())
					{
						if (MessageBox.Show(App.h5Main, "La copertina risulta senza foto. Continuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
						{
							return;
						}
					}
					this.FinalizePagina();
				}
				// Both faces are loaded in turn with placeholders hidden. idSelect ends at 1, so
				// leaving the preview for the back finalizes the back again.
				this.idSelect = 0;
				this.LoadPage(this.Copertina.Pagine[this.idSelect].XAML);
				this.PManager.SetVisualizzaSegnaposto(Visibility.Collapsed);
				this.idSelect = 1;
				this.LoadPage(this.Copertina.Pagine[this.idSelect].XAML);
				this.PManager.SetVisualizzaSegnaposto(Visibility.Collapsed);
				this.bFronteAreaVerde.Visibility = Visibility.Collapsed;
				this.bFronteCrocini.Visibility = Visibility.Collapsed;
				this.bRetroAreaVerde.Visibility = Visibility.Collapsed;
				this.bRetroCrocini.Visibility = Visibility.Collapsed;
				this.txtAnt.Text = "Anteprima Copertina";
				this.b0.Visibility = Visibility.Visible;
				this.b1.Visibility = Visibility.Collapsed;
				this.b0.Tag = "1";
				this.b1.Tag = "2";
				this.b3.Visibility = Visibility.Visible;
				this.bFronte.Visibility = Visibility.Visible;
				this.bDorso.Visibility = Visibility.Visible;
				this.bRetro.Visibility = Visibility.Visible;
				this.gSx1.Visibility = Visibility.Collapsed;
				// The first splitter pane shrinks to 1 px, so the preview takes the available
				// width.
				this.sp1.SplitterDistance = new SplitterDistance(1.0);
				this.grColors.Visibility = Visibility.Visible;
				this.btnPulisci.Visibility = Visibility.Collapsed;
			}
			else
			{
				// The save is blocked until a spine colour is chosen. CopColors_Selected sets a
				// nonzero IDSubDettordine.
				if (this.Ordine.IDSubDettordine == 0L)
				{
					Mouse.OverrideCursor = null;
					MessageBox.Show("Seleziona il dorso");
					return;
				}
				if (!this.EseguiSalvataggioDati(false))
				{
					Mouse.OverrideCursor = null;
					return;
				}
				// The editor is taken off the container before the callback runs, and the callback
				// receives the saved order.
				this.Container.Children.Remove(this);
				if (this.WizardCopertinaCompleted != null)
				{
					this.WizardCopertinaCompleted(this, new WizardCopertinaEventArgs
					{
						OrdineCopertina = this.Ordine
					});
				}
			}
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Returns true when the canvas PManager is attached to holds neither an element nor a
		/// background graphic. Placeholders alone still count as empty.
		/// </summary>
		private bool PaginaVuota()
		{
			bool result = true;
			foreach (object elemento in this.PManager.CVSParent.Children)
			{
				if (elemento is ZentazoElement || elemento is GraficaSfondo)
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Copies every listed photo that lies outside the order folder into it. Each copy goes to
		/// a subfolder named after the photo's parent folder, so photos with the same name in
		/// different folders do not collide. The pairs of old and new paths are kept in
		/// lsPathDaSostituire for rewriting the page XAML. If any listed file no longer exists or
		/// cannot be copied, the method stops and returns false.
		/// </summary>
		private bool SaveCompleto()
		{
			// Hit testing is switched off for the whole control during the copy and switched back
			// on at each exit, both on failure and on success.
			Mouse.OverrideCursor = Cursors.Wait;
			this.stInfo.Visibility = Visibility.Collapsed;
			this.bAttesa.Visibility = Visibility.Visible;
			this.txtProgress.Text = "Salvataggio foto...";
			this.pbProgress.Padre = this.grdProgress;
			base.IsHitTestVisible = false;
			this.pbProgress.Visualizza(Visibility.Visible);
			this.pbProgress.Value = 0.0;
			int numeroFoto = ((FotosVM)this.Fotos.DataContext).Fotos.Count;
			// The bar gets 10 extra steps for the first serialization, which uses them all at
			// once, plus one step per listed photo.
			this.pbProgress.Maximum = numeroFoto + 10;
			// The current list is saved first and read back as plain records, and these records
			// are what get checked, copied and saved again at the end.
			FotosManager.SerializeFoto(Path.Combine(this.Ordine.DirectoryBase, "listaFoto.xml"), (FotosVM)this.Fotos.DataContext, null);
			this.pbProgress.PerformStep(10.0);
			List<objSerialize> fotoSerializzate = FotosManager.GetFoto(Path.Combine(this.Ordine.DirectoryBase, "listaFoto.xml"));
			foreach (objSerialize foto in fotoSerializzate)
			{
				if (foto != null)
				{
					if (!File.Exists(foto.FullPath))
					{
						base.IsHitTestVisible = true;
						this.pbProgress.Visualizza(Visibility.Collapsed);
						MessageBox.Show("Attenzione il file: " + foto.FullPath + " è stato rinominato o spostato o eliminato, non posso continuare il salvataggio");
						return false;
					}
					this.pbProgress.PerformStep();
					FileInfo fi = null;
					if (foto != null && !string.IsNullOrEmpty(foto.FullPath))
					{
						fi = new FileInfo(foto.FullPath);
					}
					if (fi != null)
					{
						string percorsoRelativo = "";
						try
						{
							// The parent folder name is the next-to-last path segment. For
							// C:\Foto\Mare\a.jpg this gives Mare\a.jpg. A file at the drive root
							// gives "D:", which becomes disco_D, giving disco_D\a.jpg.
							string[] partiPercorso = fi.FullName.Split(new char[]
							{
								'\\'
							});
							string cartellaPadre = partiPercorso[partiPercorso.Length - 2];
							if (cartellaPadre.Contains(":"))
							{
								cartellaPadre = "disco_" + cartellaPadre.Split(new char[]
								{
									':'
								})[0];
							}
							percorsoRelativo = Path.Combine(cartellaPadre, fi.Name);
						}
						catch
						{
							try
							{
								// If the path cannot be split this way, the relative part falls
								// back to the full path combined with DirSilver. If even that
								// fails, the photo is skipped.
								percorsoRelativo = Path.Combine(fi.FullName, "DirSilver");
							}
							catch
							{
								continue;
							}
						}
						// Photos already inside the order folder are left where they are, and the
						// substring test is case-sensitive.
						if (!fi.FullName.Contains(this.Ordine.DirectoryBase))
						{
							string percorsoCopia = Path.Combine(this.Ordine.DirectoryBase, percorsoRelativo);
							this.lsPathDaSostituire.Add(new string[]
							{
								fi.FullName,
								""
							});
							fi = new FileInfo(percorsoCopia);
							// An existing copy from an earlier save is reused without copying
							// again.
							if (fi.Exists)
							{
								this.lsPathDaSostituire[this.lsPathDaSostituire.Count - 1][1] = percorsoCopia;
							}
							else if (!foto.IsMultifoto)
							{
								try
								{
									if (!Directory.Exists(fi.DirectoryName))
									{
										Directory.CreateDirectory(fi.DirectoryName);
									}
									try
									{
										File.Copy(foto.FullPath, percorsoCopia, true);
										// The photo map is re-keyed to the new path once the copy
										// exists, so data stored for the photo follows the copy.
										if (ElementManager.FotoMaps.ContainsKey(foto.FullPath))
										{
											string value = ElementManager.FotoMaps[foto.FullPath];
											ElementManager.FotoMaps.Remove(foto.FullPath);
											ElementManager.FotoMaps.Add(percorsoCopia, value);
										}
										// The on-screen photo entry is moved to the copy as well.
										// Its original path is kept in PathCliente if none was
										// set, and a display path equal to the old full path
										// follows the move.
										PhotoBrowser photoBrowser = ((FotosVM)this.Fotos.DataContext).Fotos.Where((PhotoBrowser x) => x.FullPath == foto.FullPath).FirstOrDefault<PhotoBrowser>();
										if (photoBrowser != null)
										{
											if (photoBrowser.ShowPath == photoBrowser.FullPath)
											{
												photoBrowser.ShowPath = percorsoCopia;
											}
											if (string.IsNullOrEmpty(photoBrowser.PathCliente))
											{
												photoBrowser.PathCliente = photoBrowser.FullPath;
											}
											photoBrowser.FullPath = percorsoCopia;
										}
										if (foto.ShowPath == foto.FullPath)
										{
											foto.ShowPath = percorsoCopia;
										}
										foto.FullPath = percorsoCopia;
										// A pair whose new path equals its old path would rewrite
										// nothing, so it is dropped.
										if (this.lsPathDaSostituire[this.lsPathDaSostituire.Count - 1][0] != percorsoCopia)
										{
											this.lsPathDaSostituire[this.lsPathDaSostituire.Count - 1][1] = percorsoCopia;
										}
										else
										{
											this.lsPathDaSostituire.RemoveAt(this.lsPathDaSostituire.Count - 1);
										}
									}
									catch (Exception ex)
									{
										Trace.TraceError(ex.Message);
										// The inner handler logs and rethrows, so the outer
										// handler below reports the failure and ends the save.
										throw;
									}
								}
								catch (Exception ex2)
								{
									Trace.TraceError(ex2.Message);
									// A photo that could not be copied stops the save.
									base.IsHitTestVisible = true;
									this.pbProgress.Visualizza(Visibility.Collapsed);
									MessageBox.Show(ex2.Message + "\nIl file potrebbe essere aperto chiuderlo e riprovare ");
									return false;
								}
							}
						}
					}
				}
			}
			// The updated records and the re-keyed photo map are saved only when every photo was
			// handled.
			FotosManager.SerializeFoto(Path.Combine(this.Ordine.DirectoryBase, "listaFoto.xml"), fotoSerializzate);
			ElementManager.SerializeFotoMaps(Path.Combine(this.Ordine.DirectoryBase, "FotoMaps.xml"));
			base.IsHitTestVisible = true;
			this.pbProgress.Visualizza(Visibility.Collapsed);
			return true;
		}

		/// <summary>
		/// Performs the whole save: photos are copied first, and the book is not written if that
		/// fails. Photo paths in each page's XAML are rewritten to the copies, then the photo list,
		/// photo map and book are saved. Older revisions are shifted and the cover thumbnails are
		/// rendered. Returns false on any failure. PManager.Modified is cleared in the finally
		/// block whether or not the save succeeded.
		/// </summary>
		private bool EseguiSalvataggioDati(bool withInfo = false)
		{
			if (!this.SaveCompleto())
			{
				return false;
			}
			Loading loading = new Loading
			{
				TestoLoad = "Salvataggio in corso"
			};
			bool result;
			try
			{
				loading.Width = CommonData.Utility.DimSafe(base.ActualWidth);
				loading.Height = CommonData.Utility.DimSafe(base.ActualHeight);
				loading.Show();
				loading.Topmost = false;
				// The order is flagged as hidden and not shown in the list. These values are saved
				// along with the other order fields set below.
				this.Ordine.HasFaceOffPers = false;
				this.Ordine.VisibileInLista = false;
				this.Ordine.Hidden = true;
				List<string[]> datiPagine = new List<string[]>();
				foreach (PageBase pageBase in this.Copertina.Pagine)
				{
					if (string.IsNullOrEmpty(pageBase.NomePagina))
					{
						// Each page without a name gets a new GUID as its name.
						pageBase.NomePagina = Guid.NewGuid().ToString();
					}
					if (this.lsPathDaSostituire.Count > 0)
					{
						foreach (string[] coppiaPercorsi in this.lsPathDaSostituire)
						{
							if (!string.IsNullOrEmpty(coppiaPercorsi[1]))
							{
								// Paths are replaced as plain text throughout the XAML, so every
								// occurrence of an old photo path in the page markup points to its
								// copy.
								pageBase.XAML = pageBase.XAML.Replace(coppiaPercorsi[0], coppiaPercorsi[1]);
							}
						}
					}
					datiPagine.Add(new string[]
					{
						this.Copertina.Pagine.IndexOf(pageBase).ToString(),
						pageBase.XAML,
						pageBase.Tipo.ToString()
					});
				}
				FotosManager.SerializeFoto(Path.Combine(this.Ordine.DirectoryBase, "listaFoto.xml"), (FotosVM)this.Fotos.DataContext, null);
				ElementManager.SerializeFotoMaps(Path.Combine(this.Ordine.DirectoryBase, "FotoMaps.xml"));
				LibroManager.SaveXML(this.Ordine.FileLibro.FileName, this.Copertina);
				// Revisions shift down before the new copy: rev2 goes to rev3, rev1 goes to rev2,
				// and the file just saved then becomes rev1. The loop runs downward so that no
				// revision is overwritten before it has been copied. The file names come from
				// removing ".xml" from the book path.
				for (int i = 3; i > 1; i--)
				{
					string fileRevisione = this.Ordine.FileLibro.FileName.Replace(".xml", "") + "rev" + i.ToString() + ".xml";
					string fileRevisionePrecedente = this.Ordine.FileLibro.FileName.Replace(".xml", "") + "rev" + (i - 1).ToString() + ".xml";
					if (File.Exists(fileRevisionePrecedente))
					{
						new FileInfo(fileRevisionePrecedente).CopyTo(fileRevisione, true);
					}
				}
				new FileInfo(this.Ordine.FileLibro.FileName).CopyTo(this.Ordine.FileLibro.FileName.Replace(".xml", "") + "rev1.xml", true);
				// The saved book is read back, so the in-memory cover and the revision copies come
				// from the same file.
				this.Copertina = LibroManager.ReadFromXML(this.Ordine.FileLibro.FileName);
				this.CreaMiniaturaCopertina();
				this.Miniature.SaveIntoFile(Path.Combine(this.MiniatureFolder, "_min.xps"));
				// The order's thumbnail path is set to the full cover image written by
				// CreaMiniaturaCopertina.
				this.Ordine.PathMiniaturaCopertina = (this.Ordine.PathImmagineCopertina);
				this.Ordine.Modificato = true;
				this.Ordine.NumeroPagineLibro = this.Copertina.PagineCompilate;
				this.Ordine.NumeroPagineCompilate = this.Copertina.NumeroPagineCompilate();
				this.Ordine.DataUltimaModifica = DateTime.Now;
				result = true;
			}
			catch (Exception ex)
			{
				Trace.TraceError("008: Errore su SalvataggiDati");
				Trace.Write(ex);
				MessageBox.Show("Attenzione si è verificato un errore durante il salvataggio");
				result = false;
			}
			finally
			{
				this.PManager.Modified = false;
				loading.Close();
			}
			return result;
		}

		/// <summary>
		/// Renders the visible cover panel into images. The result is an 800 px wide image whose
		/// height follows the panel's aspect ratio, so a 1200×600 panel gives 800×400. The plain
		/// image is saved to the order's cover path. Two halves of 400 px, each with its own frame,
		/// are added and the canvas is saved again as COPA.jpg and COPP.jpg. Red guides and the
		/// border label are hidden during the render and shown again afterwards.
		/// </summary>
		private void CreaMiniaturaCopertina()
		{
			this.txtBordo.Visibility = Visibility.Collapsed;
			this.bFronteAreaRossa.Visibility = Visibility.Collapsed;
			this.bRetroAreaRossa.Visibility = Visibility.Collapsed;
			// The bitmap takes the panel's ActualWidth and ActualHeight truncated to int, so the
			// panel must already be laid out.
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)this.stcCop.ActualWidth, (int)this.stcCop.ActualHeight, 96.0, 96.0, PixelFormats.Pbgra32);
			renderTargetBitmap.Render(this.stcCop);
			double rapportoAspetto = this.stcCop.ActualWidth / this.stcCop.ActualHeight;
			Image image = new Image
			{
				Source = renderTargetBitmap,
				Width = 800.0,
				Height = 800.0 / rapportoAspetto
			};
			Canvas canvas = new Canvas();
			Border bordoSinistro = new Border
			{
				BorderBrush = new SolidColorBrush(Colors.DimGray),
				BorderThickness = new Thickness(2.0)
			};
			bordoSinistro.Width = CommonData.Utility.DimSafe(image.Width / 2.0);
			bordoSinistro.Height = CommonData.Utility.DimSafe(image.Height);
			bordoSinistro.InvalidateArrange();
			bordoSinistro.UpdateLayout();
			Border bordoDestro = new Border
			{
				BorderBrush = new SolidColorBrush(Colors.DimGray),
				BorderThickness = new Thickness(0.0, 2.0, 2.0, 2.0)
			};
			bordoDestro.Width = CommonData.Utility.DimSafe(image.Width / 2.0);
			bordoDestro.Height = CommonData.Utility.DimSafe(image.Height);
			// The right frame starts where the left one ends, at half the image width. It has no
			// left edge, so the frames do not draw a double line in the middle.
			Canvas.SetLeft(bordoDestro, bordoDestro.Width);
			bordoDestro.InvalidateArrange();
			bordoDestro.UpdateLayout();
			canvas.Children.Add(image);
			// The first file is written before the frames are added to the canvas, so the cover
			// image has no frame lines.
			DrawManager.CanvasToImageFile(this.Ordine.PathImmagineCopertina, canvas, CommonData.Utility.SizeSafe(image.Width, image.Height), CommonData.Utility.SizeSafe(image.Width, image.Height), 0, DrawManager.PageArea.Normale, (int)this.DPIBase, 0, false, false);
			canvas.Children.Add(bordoSinistro);
			canvas.Children.Add(bordoDestro);
			DrawManager.CanvasToImageFile(Path.Combine(this.MiniatureFolder, "COPA.jpg"), canvas, CommonData.Utility.SizeSafe(image.Width, image.Height), CommonData.Utility.SizeSafe(image.Width, image.Height), 0, DrawManager.PageArea.LatoDx, (int)this.DPIBase, 0, false, false);
			DrawManager.CanvasToImageFile(Path.Combine(this.MiniatureFolder, "COPP.jpg"), canvas, CommonData.Utility.SizeSafe(image.Width, image.Height), CommonData.Utility.SizeSafe(image.Width, image.Height), 0, DrawManager.PageArea.LatoSx, (int)this.DPIBase, 0, false, false);
			this.txtBordo.Visibility = Visibility.Visible;
			this.bFronteAreaRossa.Visibility = Visibility.Visible;
			this.bRetroAreaRossa.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Discards the editing session after a Yes/No prompt. Nothing is saved and the completion
		/// handler is not raised.
		/// </summary>
		private void Annulla_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBox.Show("Annullo tutte le modifiche che hai fatto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
			{
				return;
			}
			this.Close();
		}

		/// <summary>
		/// Only takes the editor off its container. No event is raised and nothing is saved.
		/// </summary>
		public void Close()
		{
			this.Container.Children.Remove(this);
		}

		/// <summary>
		/// Clicking the graphic that is already selected sets the selection to null and back, so
		/// SelectionChanged fires again and the background is applied once more.
		/// </summary>
		private void Grafica_Click(object sender, MouseButtonEventArgs e)
		{
			if (((FrameworkElement)sender).DataContext is GraficaWithImage)
			{
				GraficaWithImage graficaWithImage = (GraficaWithImage)((FrameworkElement)sender).DataContext;
				if (this.LBgrafiche.SelectedItem == graficaWithImage)
				{
					this.LBgrafiche.SelectedItem = null;
					this.LBgrafiche.SelectedItem = graficaWithImage;
				}
			}
		}

		/// <summary>
		/// Adds an empty text element at the origin. If no canvas is attached yet, it falls back to
		/// the front canvas.
		/// </summary>
		private ZentazoElement AddText()
		{
			if (this.PManager.CVSParent == null)
			{
				this.PManager.CVSParent = (Canvas)this.bFronte.Child;
			}
			return this.PManager.AggiungiElemento("", new Point(0.0, 0.0), ZentazoElementType.Testo, "");
		}

		/// <summary>
		/// Returns the first child of the current canvas that matches type. Type 0 is a text
		/// element, 1 is an image with a nonzero clip-art id, 2 is an image marked as a face-off
		/// photo, and -1 is a placeholder. It returns null when nothing matches.
		/// </summary>
		private object getElement(int type)
		{
			foreach (UIElement uielement in this.PManager.CVSParent.Children)
			{
				if (uielement is ZentazoElement)
				{
					if (type == 0)
					{
						if (((ZentazoElement)uielement).TypeElement != ZentazoElementType.Testo)
						{
							continue;
						}
						return (ZentazoElement)uielement;
					}
					else if (type == 1)
					{
						if (((ZentazoElement)uielement).TypeElement != ZentazoElementType.Image || ((ZentazoElement)uielement).IdClipArt == 0)
						{
							continue;
						}
						return (ZentazoElement)uielement;
					}
					else
					{
						if (type != 2 || ((ZentazoElement)uielement).TypeElement != ZentazoElementType.Image || !((ZentazoElement)uielement).IsFotoFaceOff)
						{
							continue;
						}
						return (ZentazoElement)uielement;
					}
				}
				else if (uielement is ZentazoSegnaPosto && type == -1)
				{
					return (ZentazoSegnaPosto)uielement;
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces the background of the face idSelect with the chosen graphic, so a face keeps at
		/// most one background. The graphic's id is stored on the page. The file path is the
		/// download folder for the graphic's file type combined with its file name.
		/// </summary>
		private void AggiornaSfondo(GraficaWithImage grafica)
		{
			if (grafica == null)
			{
				return;
			}
			Mouse.OverrideCursor = Cursors.Wait;
			// Backgrounds are collected first and removed afterwards, because the children
			// collection cannot change during enumeration.
			List<UIElement> sfondiDaRimuovere = new List<UIElement>();
			string path = Path.Combine(FileTypeInfo.GetDirectory(grafica.GraficaInfo.TipoFile, TipoFileDownload.File), grafica.GraficaInfo.NomeFile);
			Canvas canvas = (this.idSelect == 0) ? ((Canvas)this.bFronte.Child) : ((Canvas)this.bRetro.Child);
			foreach (object elemento in canvas.Children)
			{
				if (elemento is GraficaSfondo)
				{
					sfondiDaRimuovere.Add((UIElement)elemento);
				}
			}
			foreach (UIElement sfondo in sfondiDaRimuovere)
			{
				canvas.Children.Remove(sfondo);
			}
			sfondiDaRimuovere.Clear();
			GraficaSfondo graficaSfondo = new GraficaSfondo(grafica.IDGrafica.ToString(), path)
			{
				Layout = GraficheLayout.Riempi,
				Width = ((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).Width,
				Height = ((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).Height,
				Reflection = false
			};
			// A very low z-index keeps the background under every other element on the face.
			Panel.SetZIndex(graficaSfondo, -1073741824);
			graficaSfondo.Visibility = Visibility.Collapsed;
			graficaSfondo.Visibility = Visibility.Visible;
			graficaSfondo.InvalidateArrange();
			graficaSfondo.InvalidateMeasure();
			graficaSfondo.UpdateLayout();
			canvas.Children.Add(graficaSfondo);
			((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).IdGrafica = grafica.IDGrafica;
			graficaSfondo.InitMenu(this.PManager.ZoomFactor);
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Selects the next background. With nothing selected it starts from the first one, so the
		/// click lands on index 1. At the last item the selection stays where it is.
		/// </summary>
		private void btnavanti_Click(object sender, RoutedEventArgs e)
		{
			GraficaWithImage graficaWithImage = (GraficaWithImage)this.LBgrafiche.SelectedItem;
			if (graficaWithImage == null && ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche.Count > 0)
			{
				graficaWithImage = ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche[0];
			}
			if (graficaWithImage != null)
			{
				int indiceGrafica = ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche.IndexOf(graficaWithImage);
				if (indiceGrafica + 1 < ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche.Count)
				{
					graficaWithImage = ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche[indiceGrafica + 1];
					this.LBgrafiche.ScrollIntoView(graficaWithImage);
				}
				this.LBgrafiche.SelectedItem = graficaWithImage;
			}
		}

		/// <summary>
		/// Selects the previous background. With nothing selected, or at index 0, the first item
		/// stays selected.
		/// </summary>
		private void btnindietro_Click(object sender, RoutedEventArgs e)
		{
			GraficaWithImage graficaWithImage = (GraficaWithImage)this.LBgrafiche.SelectedItem;
			if (graficaWithImage == null && ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche.Count > 0)
			{
				graficaWithImage = ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche[0];
			}
			if (graficaWithImage != null)
			{
				int indiceGrafica = ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche.IndexOf(graficaWithImage);
				if (indiceGrafica - 1 >= 0)
				{
					graficaWithImage = ((GraficheModel)this.LBgrafiche.DataContext).CopertinaProGrafiche[indiceGrafica - 1];
					this.LBgrafiche.ScrollIntoView(graficaWithImage);
				}
				this.LBgrafiche.SelectedItem = graficaWithImage;
			}
		}

		/// <summary>
		/// A new background is applied only after the control has loaded, so selections made while
		/// the lists are being filled do not change the face.
		/// </summary>
		private void LBgrafiche_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (base.IsLoaded && this.LBgrafiche.SelectedItem != null)
			{
				this.AggiornaSfondo((GraficaWithImage)this.LBgrafiche.SelectedItem);
			}
		}

		private void btnavanti2_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnindietro2_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// With no logo loaded yet, the user picks exactly one photo, which replaces any logo
		/// element on the back and becomes the back page's logo path. With a logo already set, the
		/// same path is placed again. Cancelling the picker leaves everything as it was.
		/// </summary>
		private void OpenAddFotoLogo()
		{
			if (this.imgLogo.Source == null)
			{
				FotoModelProperty fotoModelProperty = FotoModelProperty.FotoModelPropertyFactory();
				fotoModelProperty.NumFotoCount = 1;
				fotoModelProperty.LockNumFotoCount = true;
				List<string> fotoSelezionate = MainExploraFoto.SelezionaFotoFromPC(App.h5Main, fotoModelProperty).ToList<string>();
				if (fotoSelezionate.Count > 0)
				{
					this.ResetLogo();
					((CopertinaRetro)this.Copertina.Pagine[1]).PathLogo = fotoSelezionate[0];
				}
				else
				{
					return;
				}
			}
			this.LoadLogo();
		}

		/// <summary>
		/// Returns the first logo element on the back canvas. When the front is being edited, it
		/// returns null.
		/// </summary>
		private ZentazoElement GetLogo()
		{
			if (this.idSelect != 1)
			{
				return null;
			}
			List<ZentazoElement> loghi = new List<ZentazoElement>();
			foreach (object elemento in ((Canvas)this.bRetro.Child).Children)
			{
				if (elemento is ZentazoElement && ((ZentazoElement)elemento).IsLogoPro)
				{
					loghi.Add((ZentazoElement)elemento);
				}
			}
			if (loghi.Count > 0)
			{
				return loghi[0];
			}
			return null;
		}

		/// <summary>
		/// Removes every logo element from the back canvas. The logo path stored on the page is
		/// kept.
		/// </summary>
		private void ResetLogo()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			List<ZentazoElement> loghi = new List<ZentazoElement>();
			foreach (object elemento in ((Canvas)this.bRetro.Child).Children)
			{
				if (elemento is ZentazoElement && ((ZentazoElement)elemento).IsLogoPro)
				{
					loghi.Add((ZentazoElement)elemento);
				}
			}
			foreach (ZentazoElement logo in loghi)
			{
				((Canvas)this.bRetro.Child).Children.Remove(logo);
			}
			loghi = new List<ZentazoElement>();
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Places the back's logo 2 cm tall (75.6 px) with its width scaled to the image's aspect
		/// ratio, so an image twice as wide as tall becomes 151.2 px wide. The logo is locked and
		/// sits above other elements. It writes IDPosLogo from the radio buttons, so rb1, rb2 and
		/// rb3 must hold values.
		/// </summary>
		private void LoadLogo()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			this.imgLogo.Source = ImageManipulation.ImageFromString(((CopertinaRetro)this.Copertina.Pagine[1]).PathLogo);
			string keyLogo = Guid.NewGuid().ToString();
			((CopertinaRetro)this.Copertina.Pagine[1]).IDPosLogo = (this.rb1.IsChecked.Value ? 1 : (this.rb2.IsChecked.Value ? 0 : 2));
			// The logo is added to whatever canvas PManager is attached to, so this is meant to
			// run while the back is shown.
			ZentazoElement zentazoElement = this.PManager.AggiungiElemento(((CopertinaRetro)this.Copertina.Pagine[1]).PathLogo, new Point(20.0, 20.0), ZentazoElementType.Image, keyLogo, false);
			zentazoElement.IsLogoPro = true;
			Size dimensions = ImageHelper.GetDimensions(((CopertinaRetro)this.Copertina.Pagine[1]).PathLogo, 0);
			double rapportoAspetto = dimensions.Width / dimensions.Height;
			double heightContent = 2.0 * this.DPIBase / 2.54;
			double widthContent = heightContent * rapportoAspetto;
			zentazoElement.WidthContent = widthContent;
			zentazoElement.HeightContent = heightContent;
			// The top edge is the page height minus twice the green area's top margin, minus the
			// logo height and 1 cm. With a 1000 px page, a 50 px margin and a 75.6 px logo: 1000 -
			// 100 - (75.6 + 37.8) = 786.6.
			double topLogo = this.Copertina.Pagine[1].Height - this.PManager.AreaInnerVerde.Y * 2.0 - (heightContent + this.DPIBase / 2.54);
			// Position 0 centres the logo horizontally, 1 puts it 3 cm (113.4 px) from the left
			// edge, and 2 puts it 3 cm from the right edge.
			if (((CopertinaRetro)this.Copertina.Pagine[1]).IDPosLogo == 0)
			{
				zentazoElement.Position = new Point((this.Copertina.Pagine[1].Width - widthContent) / 2.0, topLogo);
			}
			else if (((CopertinaRetro)this.Copertina.Pagine[1]).IDPosLogo == 1)
			{
				zentazoElement.Position = new Point(3.0 * this.DPIBase / 2.54, topLogo);
			}
			else
			{
				zentazoElement.Position = new Point(this.Copertina.Pagine[1].Width - widthContent - 3.0 * this.DPIBase / 2.54, topLogo);
			}
			zentazoElement.LockElement = true;
			Panel.SetZIndex(zentazoElement, 1073741833);
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Applying a layout clears the current layout and adds one placeholder or text box per
		/// layout box. When the layout has any boxes, images are loaded into the placeholders, with
		/// the logo left out of the process. Resetting the selection to -1 lets the same layout be
		/// chosen again.
		/// </summary>
		private void LBgrafiche2_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (base.IsLoaded && this.LBgrafiche2.SelectedItem is GraficheModel.CopLayout)
			{
				GraficheModel.CopLayout copLayout = (GraficheModel.CopLayout)this.LBgrafiche2.SelectedItem;
				this.PManager.ResetLayOut(false, false);
				foreach (GraficheModel.BoxCopLayout boxCopLayout in copLayout.SegnaPosti)
				{
					if (boxCopLayout.Tipo == 0)
					{
						ZentazoSegnaPosto zentazoSegnaPosto = this.PManager.AggiungiSegnaposto(new Point(boxCopLayout.X, boxCopLayout.Y), CommonData.Utility.SizeSafe(boxCopLayout.W, boxCopLayout.H));
						if (boxCopLayout.Angle != 0.0)
						{
							zentazoSegnaPosto.Angle = boxCopLayout.Angle;
						}
					}
					else if (boxCopLayout.Tipo == 1)
					{
						ZentazoElement zentazoElement = this.PManager.AggiungiElemento("", new Point(boxCopLayout.X, boxCopLayout.H), ZentazoElementType.Testo, "");
						// The element is placed with SetTop at the box's Y, and its size is set to
						// the box size.
						Canvas.SetTop(zentazoElement, boxCopLayout.Y);
						zentazoElement.WidthContent = boxCopLayout.W;
						zentazoElement.HeightContent = boxCopLayout.H;
						if (boxCopLayout.Angle != 0.0)
						{
							zentazoElement.Angle = boxCopLayout.Angle;
						}
					}
				}
				List<ZentazoElement> esclusioni = new List<ZentazoElement>();
				ZentazoElement logo = this.GetLogo();
				if (copLayout.SegnaPosti.Count > 0)
				{
					if (logo != null)
					{
						esclusioni.Add(logo);
					}
					this.PManager.LoadImgToSegnapostoEResetRotazione(esclusioni);
				}
				this.LBgrafiche2.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Starts dragging a photo from the list. A photo whose file is gone is removed from the
		/// list instead. The drag data holds one entry under "py:FotoCop" with the full path twice
		/// and the file key, and the drag cursor is made from the display image.
		/// </summary>
		private void Fotos_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (((FrameworkElement)sender).DataContext != null && !File.Exists(((PhotoBrowser)((FrameworkElement)sender).DataContext).FullPath))
			{
				MessageBox.Show("la foto " + ((PhotoBrowser)((FrameworkElement)sender).DataContext).FullPath + " è stata spostata e/o eliminata sarà pertanto eliminato dall'archivio delle foto");
				((FotosVM)this.Fotos.DataContext).Fotos.Remove((PhotoBrowser)((FrameworkElement)sender).DataContext);
				return;
			}
			PhotoBrowser photoBrowser = (PhotoBrowser)((FrameworkElement)sender).DataContext;
			DragDropEffects effects = DragDropEffects.Move;
			Dictionary<string, List<string[]>> dictionary = new Dictionary<string, List<string[]>>();
			dictionary.Add("py:FotoCop", new List<string[]>());
			dictionary["py:FotoCop"].Add(new string[]
			{
				photoBrowser.FullPath,
				photoBrowser.FullPath,
				photoBrowser.KeyFile
			});
			if (sender == null)
			{
				return;
			}
			CursorHelper.CreateCursor((FrameworkElement)sender, ((PhotoBrowser)((FrameworkElement)sender).DataContext).ShowPath);
			DragDrop.DoDragDrop((DependencyObject)sender, dictionary, effects);
		}

		/// <summary>
		/// Puts the page's first face-off photo onto the face, adding the first layout's
		/// placeholders if none exist, and brings the logo forward so the photo does not cover it.
		/// It does nothing when the page has no photo list or an empty one.
		/// </summary>
		private void LoadFotoFaceoff()
		{
			if (((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).PathFotos == null)
			{
				return;
			}
			if (((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).PathFotos.Count == 0)
			{
				return;
			}
			// The shared active-order path is switched to "pathTemp" before the photo is added.
			ElementManager.PathActiveOrdine = "pathTemp";
			Mouse.OverrideCursor = Cursors.Wait;
			if ((ZentazoSegnaPosto)this.getElement(-1) == null)
			{
				this.AddSegnaposto();
			}
			this.PManager.AggiungiElementoCopertinaPro(((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).PathFotos[0], new Point(20.0, 20.0), ZentazoElementType.Image, ((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).KeyFotos[0], true, "");
			ZentazoElement logo = this.GetLogo();
			if (logo != null)
			{
				logo.OrdinaAvanti();
			}
		}

		private void Cancella_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBox.Show("Vuoi pulire la pagina della copertina", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
			{
				return;
			}
			this.PulisciFaceoff();
		}

		/// <summary>
		/// Empties the current face, saves that empty state into its page through FinalizePagina,
		/// and reloads it, so the cleared face is what gets stored.
		/// </summary>
		private void PulisciFaceoff()
		{
			this.gSx.IsEnabled = true;
			Mouse.OverrideCursor = Cursors.Wait;
			if (this.idSelect == 0)
			{
				((Canvas)this.bFronte.Child).Children.Clear();
			}
			else
			{
				((Canvas)this.bRetro.Child).Children.Clear();
			}
			this.FinalizePagina();
			this.LoadPage(((PaginaCopertina)this.Copertina.Pagine[this.idSelect]).XAML);
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Lays out the first layout from the layout list, with the same box handling as
		/// LBgrafiche2_SelectionChanged. At least one layout must exist.
		/// </summary>
		private void AddSegnaposto()
		{
			GraficheModel.CopLayout copLayout = ((GraficheModel)this.LBgrafiche2.DataContext).Layouts[0];
			this.PManager.ResetLayOut(false, false);
			foreach (GraficheModel.BoxCopLayout boxCopLayout in copLayout.SegnaPosti)
			{
				if (boxCopLayout.Tipo == 0)
				{
					ZentazoSegnaPosto zentazoSegnaPosto = this.PManager.AggiungiSegnaposto(new Point(boxCopLayout.X, boxCopLayout.Y), CommonData.Utility.SizeSafe(boxCopLayout.W, boxCopLayout.H));
					if (boxCopLayout.Angle != 0.0)
					{
						zentazoSegnaPosto.Angle = boxCopLayout.Angle;
					}
				}
				else if (boxCopLayout.Tipo == 1)
				{
					ZentazoElement zentazoElement = this.PManager.AggiungiElemento("", new Point(boxCopLayout.X, boxCopLayout.H), ZentazoElementType.Testo, "");
					Canvas.SetTop(zentazoElement, boxCopLayout.Y);
					zentazoElement.WidthContent = boxCopLayout.W;
					zentazoElement.HeightContent = boxCopLayout.H;
					if (boxCopLayout.Angle != 0.0)
					{
						zentazoElement.Angle = boxCopLayout.Angle;
					}
				}
			}
		}

		/// <summary>
		/// Runs only for a focused button after the control has loaded, so the IsChecked values set
		/// by OpenWizardCopertina do not move the logo. The cast to CopertinaRetro holds only while
		/// idSelect is 1.
		/// </summary>
		private void rb1_Checked(object sender, RoutedEventArgs e)
		{
			if (base.IsLoaded && ((FrameworkElement)sender).IsFocused)
			{
				if (this.rb2.IsChecked.Value)
				{
					((CopertinaRetro)this.Copertina.Pagine[this.idSelect]).IDPosLogo = 0;
				}
				else if (this.rb1.IsChecked.Value)
				{
					((CopertinaRetro)this.Copertina.Pagine[this.idSelect]).IDPosLogo = 1;
				}
				else
				{
					((CopertinaRetro)this.Copertina.Pagine[this.idSelect]).IDPosLogo = 2;
				}
				this.ResetLogo();
				this.LoadLogo();
			}
		}

		private void Eliminalogo_Click(object sender, RoutedEventArgs e)
		{
			this.ResetLogo();
			this.imgLogo.Source = null;
		}

		/// <summary>
		/// Rotates the first face-off photo on the current face by 90 degrees. Without one, the
		/// click does nothing.
		/// </summary>
		private void Ruota_Click(object sender, RoutedEventArgs e)
		{
			ZentazoElement zentazoElement = (ZentazoElement)this.getElement(2);
			if (zentazoElement != null)
			{
				Mouse.OverrideCursor = Cursors.Wait;
				zentazoElement.RuotaElement(90.0);
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// The waiting overlay, shown while a new cover is opened, is hidden before the picker
		/// appears.
		/// </summary>
		private void AddFoto_Click(object sender, RoutedEventArgs e)
		{
			this.bAttesa.Visibility = Visibility.Collapsed;
			this.OpenAddFoto();
		}

		private void btnindietro3_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnavanti3_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// A selection that is not a CopColor keeps the previous colour. Choosing a colour paints
		/// the spine and sets IDSubDettordine to a nonzero value, which the final step of
		/// Applica_Click requires.
		/// </summary>
		private void CopColors_Selected(object sender, SelectionChangedEventArgs e)
		{
			if (base.IsLoaded)
			{
				if (this.LBColor.SelectedItem is GraficheModel.CopColor)
				{
					this.copcol = (GraficheModel.CopColor)this.LBColor.SelectedItem;
				}
				this.bDorso.Background = this.copcol.Color;
				this.Ordine.IDSubDettordine = 2350;
			}
		}

		private void InserisciLogo_Click(object sender, RoutedEventArgs e)
		{
			this.OpenAddFotoLogo();
		}

		private void AggiornaLogo_Click(object sender, RoutedEventArgs e)
		{
			this.ResetLogo();
			this.LoadLogo();
		}

		/// <summary>
		/// Inserts the selected photo, or the first photo if none is selected, into the face. When
		/// empty placeholders remain (not counting the logo), the insert is made with the invisible
		/// flag set.
		/// </summary>
		private void InserisciFoto_Click(object sender, RoutedEventArgs e)
		{
			if (this.Fotos.SelectedItem == null && this.Fotos.Items.Count > 0)
			{
				this.Fotos.SelectedIndex = 0;
			}
			PhotoBrowser photoBrowser = null;
			if (this.Fotos.SelectedItem is PhotoBrowser)
			{
				photoBrowser = (PhotoBrowser)this.Fotos.SelectedItem;
			}
			List<ZentazoElement> esclusioni = new List<ZentazoElement>();
			ZentazoElement logo = this.GetLogo();
			if (logo != null)
			{
				esclusioni.Add(logo);
			}
			bool invisibile = this.PManager.ContaSegnapostoVuoti(esclusioni) > 0;
			if (photoBrowser == null)
			{
				return;
			}
			this.PManager.AggiungiElementoCopertinaPro(photoBrowser.FullPath, new Point(20.0, 20.0), ZentazoElementType.Image, photoBrowser.KeyFile, invisibile, "");
		}

		private void AnnullaInfo_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Adds a text box centred on the canvas and sets the toolbar to centred text at 28 on
		/// screen. ElementManager.TextInfo ends with the second set of values. The stored size is
		/// divided by zoom, so at zoom 0.5 the text is 56 page units.
		/// </summary>
		private void TextCommandExecuted(object sender, RoutedEventArgs e)
		{
			if (ElementManager.TextInfo == null)
			{
				ElementManager.TextInfo = new GarbeRel.InfoTesto();
			}
			ElementManager.TextInfo.Allineamento = TextAlignment.Left;
			ElementManager.TextInfo.Dimensione = 20.0 / this.PManager.ZoomFactor;
			this.bAlignLeft.IsChecked = new bool?(true);
			this.FontSizeCombo.SelectedIndex = 13;
			ElementManager.TextInfo.Allineamento = TextAlignment.Center;
			ElementManager.TextInfo.Dimensione = 28.0 / this.PManager.ZoomFactor;
			this.FontSizeCombo.SelectedIndex = 21;
			this.bAlignCenter.IsChecked = new bool?(true);
			// The box starts at a quarter of the width and 40% of the height and measures half the
			// width by a fifth of the height, so it is centred on both axes.
			ZentazoElement zentazoElement = this.PManager.AggiungiElemento("", new Point(this.PManager.CVSParent.ActualWidth / 2.0 - this.PManager.CVSParent.ActualWidth / 4.0, this.PManager.CVSParent.ActualHeight / 2.0 - this.PManager.CVSParent.ActualHeight / 10.0), ZentazoElementType.Testo, "");
			zentazoElement.WidthContent = this.PManager.CVSParent.ActualWidth / 2.0;
			zentazoElement.HeightContent = this.PManager.CVSParent.ActualHeight / 5.0;
			zentazoElement.IsSelected = true;
			foreach (object font in this.FontCombo.Items)
			{
				if (((FontFamily)font).ToString() == new FontFamily("Arial").ToString())
				{
					this.FontCombo.SelectedItem = font;
					break;
				}
			}
		}

		/// <summary>
		/// A button is checked only when the selection has one value for the property and it equals
		/// the expected value. Mixed formatting returns UnsetValue and leaves it unchecked.
		/// </summary>
		private void UpdateItemCheckedState(ToggleButton button, DependencyProperty formattingProperty, object expectedValue, TextRange txt)
		{
			object propertyValue = txt.GetPropertyValue(formattingProperty);
			button.IsChecked = new bool?(propertyValue != DependencyProperty.UnsetValue && propertyValue != null && propertyValue.Equals(expectedValue));
		}

		/// <summary>
		/// Bold, italic and underline are all applied from their toggle states at once, so clicking
		/// any one of them sets all three.
		/// </summary>
		private void bbold_Click(object sender, RoutedEventArgs e)
		{
			if (this.PManager.SelectedElement.Count == 0)
			{
				return;
			}
			ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
			if (zentazoElement != null)
			{
				zentazoElement.UpdateText(TextElement.FontWeightProperty, this.bbold.IsChecked.Value ? FontWeights.Bold : FontWeights.Normal);
				zentazoElement.UpdateText(TextElement.FontStyleProperty, this.bitalic.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal);
				zentazoElement.UpdateText(Inline.TextDecorationsProperty, this.bunderline.IsChecked.Value ? TextDecorations.Underline : null);
			}
		}

		/// <summary>
		/// The alignment comes from the radio button's name and defaults to left. It is applied to
		/// the first selected element.
		/// </summary>
		private void bAlignLeft_Click(object sender, RoutedEventArgs e)
		{
			TextAlignment textAlignment = TextAlignment.Left;
			if (((RadioButton)sender).Name == "bAlignLeft")
			{
				textAlignment = TextAlignment.Left;
			}
			if (((RadioButton)sender).Name == "bAlignCenter")
			{
				textAlignment = TextAlignment.Center;
			}
			if (((RadioButton)sender).Name == "bAlignRight")
			{
				textAlignment = TextAlignment.Right;
			}
			if (((RadioButton)sender).Name == "bAlignJustify")
			{
				textAlignment = TextAlignment.Justify;
			}
			if (this.PManager.SelectedElement.Count == 0)
			{
				return;
			}
			ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
			if (zentazoElement != null)
			{
				zentazoElement.UpdateText(Block.TextAlignmentProperty, textAlignment);
			}
		}

		private void bNumbers_Click(object sender, RoutedEventArgs e)
		{
			this.popNumb.PlacementTarget = this.bNumbers;
			this.popNumb.IsOpen = true;
		}

		/// <summary>
		/// The tag is an index: 0 decimal, 1 lower latin, 2 upper latin, 3 lower roman, 4 upper
		/// roman, 5 none. Any other value gives no numbering. With nothing selected, the toolbar
		/// button is unchecked again.
		/// </summary>
		private void Numbers_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.popNumb.IsOpen = false;
			if (this.PManager.SelectedElement.Count == 0)
			{
				this.bNumbers.IsChecked = new bool?(false);
				return;
			}
			ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
			int indiceStile = Convert.ToInt32(((FrameworkElement)sender).Tag);
			TextMarkerStyle markerStyle = TextMarkerStyle.None;
			switch (indiceStile)
			{
			case 0:
				markerStyle = TextMarkerStyle.Decimal;
				break;
			case 1:
				markerStyle = TextMarkerStyle.LowerLatin;
				break;
			case 2:
				markerStyle = TextMarkerStyle.UpperLatin;
				break;
			case 3:
				markerStyle = TextMarkerStyle.LowerRoman;
				break;
			case 4:
				markerStyle = TextMarkerStyle.UpperRoman;
				break;
			case 5:
				markerStyle = TextMarkerStyle.None;
				break;
			}
			if (zentazoElement != null)
			{
				zentazoElement.UpdateBullets(markerStyle);
			}
		}

		/// <summary>
		/// The tag is an index: 0 disc, 1 box, 2 circle, 3 square, 4 none. Any other value gives no
		/// marker.
		/// </summary>
		private void Bullet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.popBull.IsOpen = false;
			if (this.PManager.SelectedElement.Count == 0)
			{
				this.bBullets.IsChecked = new bool?(false);
				return;
			}
			ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
			int indiceStile = Convert.ToInt32(((FrameworkElement)sender).Tag);
			TextMarkerStyle markerStyle = TextMarkerStyle.None;
			switch (indiceStile)
			{
			case 0:
				markerStyle = TextMarkerStyle.Disc;
				break;
			case 1:
				markerStyle = TextMarkerStyle.Box;
				break;
			case 2:
				markerStyle = TextMarkerStyle.Circle;
				break;
			case 3:
				markerStyle = TextMarkerStyle.Square;
				break;
			case 4:
				markerStyle = TextMarkerStyle.None;
				break;
			}
			if (zentazoElement != null)
			{
				zentazoElement.UpdateBullets(markerStyle);
			}
		}

		private void bBullets_Click(object sender, RoutedEventArgs e)
		{
			this.popBull.PlacementTarget = this.bBullets;
			this.popBull.IsOpen = true;
		}

		/// <summary>
		/// Errors from applying a font are swallowed, so a failed change leaves the text as it was.
		/// </summary>
		private void FontCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (base.IsLoaded)
			{
				try
				{
					if (e.AddedItems.Count > 0)
					{
						FontFamily fontFamily = (FontFamily)e.AddedItems[0];
						if (this.PManager.SelectedElement.Count == 0)
						{
							return;
						}
						ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
						if (zentazoElement != null)
						{
							zentazoElement.UpdateText(TextElement.FontFamilyProperty, fontFamily);
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The chosen screen size is divided by zoom. 20 at zoom 0.5 is stored as 40.
		/// </summary>
		private void FontSizeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (base.IsLoaded)
			{
				if (e.AddedItems.Count == 0)
				{
					return;
				}
				double dimensione = (double)e.AddedItems[0];
				if (this.PManager.SelectedElement.Count == 0)
				{
					return;
				}
				ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
				if (zentazoElement != null)
				{
					zentazoElement.UpdateText(TextElement.FontSizeProperty, dimensione / this.PManager.ZoomFactor);
				}
			}
		}

		/// <summary>
		/// Steps the selected text's size by 0.25 on screen. The stored size is multiplied by zoom,
		/// stepped and divided again: 40 at zoom 0.5 gives 20.25 / 0.5 = 40.5. A selection with
		/// mixed sizes, or an element that is not text, is left unchanged.
		/// </summary>
		private void RepeatButton_Click(object sender, RoutedEventArgs e)
		{
			double incremento = 0.0;
			if (((FrameworkElement)sender).Tag.ToString() == "+")
			{
				incremento = 0.25;
			}
			else
			{
				incremento = -0.25;
			}
			if (this.PManager.SelectedElement == null)
			{
				return;
			}
			if (this.PManager.SelectedElement.Count == 0)
			{
				return;
			}
			ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
			if (zentazoElement.TypeElement != ZentazoElementType.Testo)
			{
				return;
			}
			if (zentazoElement != null)
			{
				object propertyValue = zentazoElement.GetTextSelection().GetPropertyValue(TextElement.FontSizeProperty);
				if (propertyValue != DependencyProperty.UnsetValue)
				{
					propertyValue = Convert.ToDouble(propertyValue) * this.PManager.ZoomFactor;
					if (Convert.ToDouble(propertyValue) >= 0.0)
					{
						zentazoElement.UpdateText(TextElement.FontSizeProperty, (Convert.ToDouble(propertyValue) + incremento) / this.PManager.ZoomFactor);
					}
				}
			}
		}

		/// <summary>
		/// Opens the colour popup on the clicked button with its current colour, which is kept in
		/// Tag as a hex string. The font-colour button gets a default tag when it has none.
		/// </summary>
		private void BFontColor_Click(object sender, RoutedEventArgs e)
		{
			string coloreHex = "";
			if (((Button)sender).Name == "BFontColor")
			{
				if (((Button)sender).Tag == null)
				{
					((Button)sender).Tag = "FFFF0000";
				}
				else if (((Button)sender).Tag == null)
				{
					((Button)sender).Tag = "FFFFFFFF";
				}
			}
			coloreHex = ((Button)sender).Tag.ToString();
			this.ColorPicker.Color = this.StringToColor(coloreHex);
			this.popColor.PlacementTarget = (Button)sender;
			this.popColor.IsOpen = true;
		}

		private void popup_Opned(object sender, EventArgs e)
		{
			this.actualPop = (Popup)sender;
		}

		private void interlinea_ValueChanged(object sender, RoutedEventArgs e)
		{
			try
			{
				if (this.PManager.SelectedElement.Count == 0)
				{
					return;
				}
				ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
				if (zentazoElement != null)
				{
					zentazoElement.Interlinea = this.interlinea.Value;
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("014: Errore su interlinea_ValueChanged");
				Trace.Write(ex);
			}
		}

		/// <summary>
		/// Paints the swatch inside the button, the second child of its StackPanel content, from
		/// the button's Tag and returns that brush. A six-digit tag gets FF in front, so it is
		/// drawn fully opaque.
		/// </summary>
		private Brush SetColorTagFont(Button b)
		{
			string coloreHex = "";
			if (b.Tag == null)
			{
				coloreHex = "FFFF0000";
			}
			if (b.Name.ToLower().Contains("dorso"))
			{
				coloreHex = "FFFF0000";
			}
			coloreHex = b.Tag.ToString();
			if (coloreHex.Length == 6)
			{
				coloreHex = "FF" + coloreHex;
			}
			((Border)((StackPanel)b.Content).Children[1]).Background = new SolidColorBrush(this.StringToColor(coloreHex));
			return ((Border)((StackPanel)b.Content).Children[1]).Background;
		}

		/// <summary>
		/// Reads eight hex digits as alpha, red, green and blue in that order. For example,
		/// 80112233 gives alpha 128. Anything shorter or not hex falls back to Colors.Red.
		/// </summary>
		private Color StringToColor(string color)
		{
			byte[] argb = new byte[4];
			Color result;
			try
			{
				argb[0] = byte.Parse(color.Substring(0, 2), NumberStyles.HexNumber);
				argb[1] = byte.Parse(color.Substring(2, 2), NumberStyles.HexNumber);
				argb[2] = byte.Parse(color.Substring(4, 2), NumberStyles.HexNumber);
				argb[3] = byte.Parse(color.Substring(6, 2), NumberStyles.HexNumber);
				result = Color.FromArgb(argb[0], argb[1], argb[2], argb[3]);
			}
			catch
			{
				result = Colors.Red;
			}
			return result;
		}

		/// <summary>
		/// When the popup closes, the picked colour goes back into the button's Tag without its
		/// leading "#" and updates the swatch. The colour then goes to the first selected element:
		/// as text foreground for BFontColor, as text background at half opacity for BEviColor, and
		/// as the element's background for any other button.
		/// </summary>
		private void popColor_Closed(object sender, EventArgs e)
		{
			((Button)this.popColor.PlacementTarget).Tag = this.ColorPicker.Color.ToString().Replace("#", "");
			Brush brush = this.SetColorTagFont((Button)this.popColor.PlacementTarget);
			if (this.PManager.SelectedElement.Count == 0)
			{
				return;
			}
			ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
			if (zentazoElement != null)
			{
				if (((Button)this.popColor.PlacementTarget).Name == "BFontColor")
				{
					zentazoElement.UpdateText(TextElement.ForegroundProperty, brush);
					return;
				}
				if (((Button)this.popColor.PlacementTarget).Name == "BEviColor")
				{
					brush.Opacity = 0.5;
					zentazoElement.UpdateText(TextElement.BackgroundProperty, brush);
					return;
				}
				zentazoElement.UpdateBack(brush);
			}
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.popNumb.IsOpen = false;
			this.popBull.IsOpen = false;
		}

		private void ResetLayout_Click(object sender, RoutedEventArgs e)
		{
			this.PManager.ResetLayOut(false, false);
		}

		/// <summary>
		/// Applies the clicked effect to every selected element. With nothing selected, the user is
		/// told to select a photo first.
		/// </summary>
		private void ApplicaFXFotoQuadro(object sender, MouseButtonEventArgs e)
		{
			if (this.PManager.SelectedElement.Count == 0)
			{
				MessageBox.Show("Non hai selezionato alcuna foto. Seleziona prima una foto e poi premi sull'effetto che desideri");
			}
			foreach (ZentazoElement zentazoElement in this.PManager.SelectedElement)
			{
				zentazoElement.ApplicaEffettoFX((AppEffetti)((FrameworkElement)sender).DataContext);
			}
		}

		/// <summary>
		/// The tag is an index into the ElementAlign values in declaration order. Right alignment
		/// shifts left by half the right margin: a 21 cm surface with the sheet ending at 20 cm
		/// gives 1 * 96 / 2.54 / 2 ≈ 18.9 px. Left alignment shifts right by half the left margin.
		/// </summary>
		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			ElementAlign[] allineamenti = new ElementAlign[Enum.GetValues(typeof(ElementAlign)).Length];
			Enum.GetValues(typeof(ElementAlign)).CopyTo(allineamenti, 0);
			System.Drawing.RectangleF foglioCM = this.Copertina.Pagine[this.idSelect].Modello.FoglioCM;
			System.Drawing.SizeF superficieCM = this.Copertina.Pagine[this.idSelect].Modello.SuperficieCM;
			Point point = new Point(0.0, 0.0);
			if (allineamenti[Convert.ToInt32(((FrameworkElement)sender).Tag)] == ElementAlign.Destra)
			{
				point = new Point(-((superficieCM.Width - foglioCM.Right) * this.DPIBase / 2.54) / 2.0, 0.0);
			}
			if (allineamenti[Convert.ToInt32(((FrameworkElement)sender).Tag)] == ElementAlign.Sinistra)
			{
				point = new Point(foglioCM.Left * this.DPIBase / 2.54 / 2.0, 0.0);
			}
			this.PManager.AlignElement(allineamenti[Convert.ToInt32(((FrameworkElement)sender).Tag)], point);
		}

		private void Size_Click(object sender, RoutedEventArgs e)
		{
			this.PManager.ResizeElement(((FrameworkElement)sender).Tag.ToString());
		}

		private void FrontBack_Click(object sender, RoutedEventArgs e)
		{
			this.PManager.FrontBack(((FrameworkElement)sender).Tag.ToString());
		}

		private Grid Container;

		private EventHandler<WizardCopertinaEventArgs> WizardCopertinaCompleted;

		private CalroBex.LibriElement.Libro Copertina;

		private Ordine Ordine;

		/// <summary>
		/// 0 means the front face and 1 the back. It picks the page, the border and the thumbnail
		/// slot.
		/// </summary>
		private int idSelect;

		/// <summary>
		/// The last spine colour picked, kept when a selection is not a colour.
		/// </summary>
		private GraficheModel.CopColor copcol;

		private double left;

		private double bottom;

		private double spw;

		private double spw2;

		private Popup actualPop;

		private ObservableCollection<FontFamily> fonts = new ObservableCollection<FontFamily>();

		private MiniatureControl Miniature = new MiniatureControl();

		/// <summary>
		/// A single manager serves both faces, and the canvas it works on is changed through
		/// CVSParent.
		/// </summary>
		private ElementManager PManager = new ElementManager(TipiComposizione.Libro);

		/// <summary>
		/// Pairs of old path and copied path, filled by SaveCompleto and applied to the page XAML
		/// by EseguiSalvataggioDati.
		/// </summary>
		private List<string[]> lsPathDaSostituire = new List<string[]>();

		private string MiniatureFolder = "";

		/// <summary>
		/// The screen DPI used for every centimetre conversion (cm * 96 / 2.54) and for rescaling
		/// model pixels.
		/// </summary>
		private double DPIBase = 96.0;
	}
}
