/*
 * Reacts to navigation changes by showing the screen that matches the current navigator node's
 * title, and sets the window up when it loads. On load it subscribes to the view models' events,
 * starts the price-list refreshes and optional login, and drops multi-material orders from the
 * active cart. The navigation handler often reuses App.NavigatoreVM.NavigatorTree, checking
 * whether a parent node is "Store" to reopen a store category. Helpers open the delivery-times
 * link, render a blank white JPEG thumbnail for a page size, and change an order's format,
 * possibly through the cover-choice screen.
 */
using CommonData;
using Expression.Blend.DataStore.DataStore;
using TorteNex;
using TorvoLin.Manager;
using Microsoft.Win32;
using MiniatureLibrary;
using CalroBex;
using CalroBex.StoreElement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
namespace TorvoLin
{
	public partial class H5Main : Window, IComponentConnector, IStyleConnector
	{
		/// <summary>
		/// Checks the current node's title against fixed strings; the first match wins and each
		/// matched branch returns. Example: a tree of Home, Store, Fotolibri matches "Fotolibri",
		/// and because the node before the last is "Store" the store category is reopened.
		/// </summary>
		private void NavigatoreVM_NavigatoreAggiornato(object sender, EventArgs e)
		{
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Home")
			{
				ShowIniziale();
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Progetti")
			{
				MostraLibriSalvati(false);
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Carrello")
			{
				MostraCarrello();
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Invio Ordine")
			{
				ShowOrdiniUpload();
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "PartyPix")
			{
				ShowPartyPix();
				partypix.StartScreen();
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Store")
			{
				MostraMainStore();
				return;
			}
			// When the store grid is hidden, the store is shown first; when it is already visible,
			// the page is reset so the category opens fresh.
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Offerte" || App.NavigatoreVM.CurrentNodo.Titolo == "Pack")
			{
				if (gridStore.Visibility == Visibility.Collapsed || gridStore.Visibility == Visibility.Hidden)
				{
					MostraMainStore();
				}
				else if (App.NavigatoreVM.CurrentNodo.Titolo == "Offerte" || App.NavigatoreVM.CurrentNodo.Titolo == "Pack")
				{
					// StorePage is cleared before OpenStoreCategoria in every branch that reopens
					// a category.
					App.NavigatoreVM.StorePage = null;
					App.NavigatoreVM.MainStore.OpenStoreCategoria();
				}
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Fotolibri")
			{
				if (gridCarrello.IsVisible)
				{
					gridCarrello.Visibility = Visibility.Collapsed;
				}
				GridSceltaCopertine.Visibility = Visibility.Collapsed;
				GridCopertineIEN.Visibility = Visibility.Collapsed;
				GridCopertineRicami.Visibility = Visibility.Collapsed;
				gridStore.Visibility = Visibility.Visible;
				// Count - 2 is the node just before the current one, so this asks whether the user
				// came here straight from the store.
				if (App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2].Titolo == "Store")
				{
					App.NavigatoreVM.StorePage = null;
					App.NavigatoreVM.MainStore.OpenStoreCategoria();
				}
				GridLoCreiamoNoiComposer.Visibility = Visibility.Hidden;
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Stampe")
			{
				if (gridCarrello.IsVisible)
				{
					gridCarrello.Visibility = Visibility.Collapsed;
				}
				GridSceltaCopertine.Visibility = Visibility.Collapsed;
				gridStore.Visibility = Visibility.Visible;
				if (App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2].Titolo == "Store")
				{
					App.NavigatoreVM.StorePage = null;
					App.NavigatoreVM.MainStore.OpenStoreCategoria();
				}
				GridLoCreiamoNoiComposer.Visibility = Visibility.Hidden;
				return;
			}
			if (App.NavigatoreVM.CurrentNodo.Titolo == "Calendari & Agende")
			{
				if (gridCarrello.IsVisible)
				{
					gridCarrello.Visibility = Visibility.Collapsed;
				}
				if (GridFotoTessera.IsVisible)
				{
					GridFotoTessera.Visibility = Visibility.Collapsed;
				}
				if (GridFotoTessera2.IsVisible)
				{
					GridFotoTessera2.Visibility = Visibility.Collapsed;
				}
				GridSceltaCopertine.Visibility = Visibility.Collapsed;
				gridStore.Visibility = Visibility.Visible;
				if (App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2].Titolo == "Store")
				{
					App.NavigatoreVM.StorePage = null;
					App.NavigatoreVM.MainStore.OpenStoreCategoria();
				}
				GridLoCreiamoNoiComposer.Visibility = Visibility.Hidden;
				return;
			}
			// Titles with no branch of their own fall through to here, and only when the tree has
			// a parent node.
			if (App.NavigatoreVM.NavigatorTree.Count > 1)
			{
				if (App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2].Titolo == "Store")
				{
					App.NavigatoreVM.StorePage = null;
					App.NavigatoreVM.MainStore.OpenStoreCategoria();
					return;
				}
				// Looks two levels up; the photobook store is reshown only when the stored page is
				// already a StoreFotolibri.
				if (App.NavigatoreVM.NavigatorTree.Count >= 3 && App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 3].Titolo == "Store" && App.NavigatoreVM.StorePage is Store2.StoreFotolibri)
				{
					((Store2.StoreFotolibri)App.NavigatoreVM.StorePage).MostraStoreFotoLibro();
				}
			}
		}

		/// <summary>
		/// Opens the "TempiConsegna" link from the store's link table; failures while starting it
		/// are ignored.
		/// </summary>
		private void TempiConsegna()
		{
			String url = App.storeViewModel.LinksSilver.GetLink("TempiConsegna");
			if (url != "" && url.Contains("»"))
			{
				url = url.Split(new char[]
				{
					'»'
				})[1];
			}
			try
			{
				// TrimStart with an empty array trims whitespace, the same as Trim, so the path is
				// started without surrounding spaces.
				Process.Start(url.TrimStart(new char[0]).Trim());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Startup sequence for the window. The splash screen closes only after the listino
		/// refreshes are started and the optional login has run.
		/// </summary>
		private void H5Main_Loaded(object sender, RoutedEventArgs e)
		{
			AggiornaCaptionLibriSalvati();
			UploadManager = new OrdiniUploadManager(this);
			UploadManager.SincronizzaListaUpload();
			App.storeViewModel.OnBack += new EventHandler(storeViewModel_OnBack);
			App.storeViewModel.AggiuntoAlCarrello += new EventHandler<EventArgsSceltaComposer>(vetrinaViewModel_AggiuntoAlCarrello);
			Productview.StoreClick += new H5Productview.StoreClickEventHandler(Vetrina_StoreClick);
			Productview.PageDoubleClick += new H5Productview.PageDoubleClickEventHandler(Productview_PageDoubleClick);
			DataStoreGlobalStorage.Singleton.PanCarrelloVisualizzato = "false";
			// Each update handler is attached before its AggiornaListino call, so an update raised
			// during the call still reaches this window. The flag passed to every refresh is
			// whether a local test file exists.
			App.Listino.ListinoAggiornato += new EventHandler<AggiornaListinoEventArg>(Listino_ListinoAggiornato);
			App.Listino.AggiornaListino(File.Exists("c:\\temppy\\testpyconn.txt"));
			App.ListinoGrafiche.ListinoGraficheAggiornato += new EventHandler<AggiornaListinoEventArg>(ListinoGrafiche_ListinoGraficheAggiornato);
			App.ListinoGrafiche.AggiornaListino(File.Exists("c:\\temppy\\testpyconn.txt"));
			App.ComuniItaliaMng.ComuniItaliaAggiornato += new EventHandler<AggiornaListinoEventArg>(ComuniItaliaMng_ComuniItaliaAggiornato);
			App.ComuniItaliaMng.AggiornaComuiItalia(File.Exists("c:\\temppy\\testpyconn.txt"));
			// Login runs only when the user manager reports that no user data still has to be
			// entered.
			if (!App.MySettings.utenteManager.NeedInsertData())
			{
				ComunicazioniUtility.DoLogin(true, true, false);
			}
			Splash.EndDisplay();
			RefreshLibriSalvatiButton();
			if (App.CarrelloVM.ActiveCarrello.Ordini.Count > 0)
			{
				// Collects every order with a multi-material key, plus the order whose
				// DirectoryBase equals the first key's part before '_'. For example, key "abc_2"
				// also selects the order in directory "abc".
				List<Ordine> orders = App.CarrelloVM.ActiveCarrello.Ordini.Where((Ordine x) => !string.IsNullOrEmpty(x.ChiaveMultimateria)).ToList<Ordine>();
				if (orders.Count > 0)
				{
					orders.Add(App.CarrelloVM.ActiveCarrello.Ordini.Where((Ordine x) => x.DirectoryBase == orders[0].ChiaveMultimateria.Split(new char[]
					{
						'_'
					})[0]).FirstOrDefault<Ordine>());
					// Removal works from the separate list built by ToList, so the cart's
					// collection is not changed while it is being enumerated.
					foreach (Ordine ordine in orders)
					{
						App.CarrelloVM.ActiveCarrello.Ordini.Remove(ordine);
					}
				}
			}
			ShowBannerInfo();
		}

		private void storeViewModel_OnBack(object sender, EventArgs e)
		{
			ShowIniziale();
		}

		private void vetrinaViewModel_AggiuntoAlCarrello(object sender, EventArgsSceltaComposer e)
		{
			CreaLibroNuovo(e);
		}

		/// <summary>
		/// Scales so that a landscape or square size gets width 800 and a portrait size gets height
		/// 600. Example: 2000x1000 gives scale 0.4 and 800x400 pixels, while 1000x2000 gives 0.3
		/// and 300x600.
		/// </summary>
		public byte[] disegnaMiniatura(Size sz)
		{
			double height = sz.Height;
			double width = sz.Width;
			double scala = 1.0;
			if (width >= height)
			{
				scala = 800.0 / width;
			}
			else
			{
				scala = 600.0 / height;
			}
			double altezzaScalata = height * scala;
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)(width * scala), (int)altezzaScalata, 96.0, 96.0, PixelFormats.Default);
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				// The rectangle is drawn in unscaled coordinates, and the pushed transform maps it
				// onto the whole bitmap, filling it with white.
				drawingContext.PushTransform(new ScaleTransform(scala, scala));
				drawingContext.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(default(Point), Utility.SizeSafe(width, height)));
			}
			renderTargetBitmap.Render(drawingVisual);
			JpegBitmapEncoder encoder = new JpegBitmapEncoder();
			MemoryStream memoryStream = new MemoryStream();
			encoder.QualityLevel = 100;
			encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
			encoder.Save(memoryStream);
			byte[] result = memoryStream.ToArray();
			memoryStream.Close();
			return result;
		}

		/// <summary>
		/// brdCambioFormato.Tag holds the order being changed; without it nothing happens. The wait
		/// cursor covers only the building of the new order.
		/// </summary>
		private void CambiaFormato(ProductInfo info)
		{
			if ((Ordine)brdCambioFormato.Tag == null)
			{
				return;
			}
			Mouse.OverrideCursor = Cursors.Wait;
			Ordine newOrdine = InitH5MIProduct(info.ItemInfo);
			Ordine oldOrdine = (Ordine)brdCambioFormato.Tag;
			NodoValueFormatoInfo nodoByFormato = App.Listino.GetNodoByFormato(info.ItemInfo.IDFormato);
			newOrdine.NodoFormato = nodoByFormato;
			Mouse.OverrideCursor = null;
			lsorderschange.Clear();
			// Products with several covers go through the cover-choice screen. lsorderschange
			// keeps the new order first and the old one second.
			if (newOrdine.HasVarieCopertine)
			{
				brdCambioFormato.Visibility = Visibility.Collapsed;
				lsorderschange.Add(newOrdine);
				lsorderschange.Add(oldOrdine);
				App.ActiveOrdine = newOrdine;
				ShowSceltaCopertine(newOrdine.NodoFormato, ProvenienzaOrdine.CopertineDaCarrello);
				return;
			}
			// Products without cover choices are switched at once, and any exception from the
			// switch is ignored.
			try
			{
				ChangeFormato(newOrdine, oldOrdine);
			}
			catch (Exception)
			{
			}
		}
	}
}
