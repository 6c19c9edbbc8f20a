/*
 * Loads the locked graphics and backgrounds for a page into the shared App.graficheLockModel and
 * sets the visibility of the tab, background list and cover mask from how many images were found.
 * It also rebuilds the cover from the price list for the current format while keeping the cover
 * XAML, and shows the discounted quote total when a quote finishes. The quote total is written
 * through the window's Dispatcher.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TorvoLin.Manager;
using TorvoLin.Properties;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PatternGenerator;
using CalroBex;
using CalroBex.LibriElement;

namespace TorvoLin.Composer
{
	public partial class BookComposer : Window, IDisposable
	{
		private void LoadGraficheLock(int pageIndex)
		{
			if (App.graficheLockModel == null)
			{
				return;
			}
			// oldPageLoad holds the last loaded page index as a string, so a repeat call for the
			// same page does nothing. It is updated before any loading happens.
			if (oldPageLoad == pageIndex.ToString())
			{
				return;
			}
			oldPageLoad = pageIndex.ToString();
			string graficheCategory = this.Libro.Property.ElementoBloccato.GraficheCategory;
			if (graficheCategory != null)
			{
				try
				{
					// With a "Fiabe" category and a CodeFiaba, the category is taken from the
					// format of OrdineLibro and page indexing is forced. The key becomes category,
					// separator, code, separator, "PAG", and the page index is appended below, so
					// page 3 ends in "PAG3". Any exception is swallowed and the category read
					// above is kept.
					if (graficheCategory.Contains("Fiabe") && !string.IsNullOrEmpty(this.Libro.Property.ElementoBloccato.CodeFiaba))
					{
						this.Libro.Property.ElementoBloccato.GraficheCategory = App.GetFormato(BookComposer.OrdineLibro).Property.ElementoBloccato.GraficheCategory;
						graficheCategory = this.Libro.Property.ElementoBloccato.GraficheCategory;
						this.Libro.Property.ElementoBloccato.OnlyCopertina = false;
						this.Libro.Property.ElementoBloccato.UsePageIndex = true;
						graficheCategory = string.Concat(new string[]
						{
							graficheCategory,
							NodoManager.Separatore,
							this.Libro.Property.ElementoBloccato.CodeFiaba,
							NodoManager.Separatore,
							"PAG"
						});
					}
				}
				catch
				{
				}
			}
			if (this.Libro.Property.ElementoBloccato.UsePageIndex)
			{
				graficheCategory += pageIndex.ToString();
			}
			// Graphics are reloaded only when indexing by page, on page 0, or when a CodeFiaba is
			// set. Otherwise the model keeps the images it already holds.
			if (this.Libro.Property.ElementoBloccato.UsePageIndex || pageIndex == 0 || !string.IsNullOrEmpty(this.Libro.Property.ElementoBloccato.CodeFiaba))
			{
				App.graficheLockModel.SetDataImage("ModelsSilver" + NodoManager.Separatore + graficheCategory, 0, 0);
			}
			if (App.graficheLockModel.GraficheLockImage.Count > 1)
			{
				if (!this.Libro.IsLibroBloccoto)
				{
					this.tabGraficheLock.Visibility = Visibility.Visible;
				}
				// On Frame pages with FrameWithLayout the tab stays hidden even when there are
				// several graphics.
				if (this.Libro.Pagine[pageIndex].Tipo == BaseType.Frame && this.FrameWithLayout)
				{
					this.tabGraficheLock.Visibility = Visibility.Collapsed;
				}
			}
			if (App.graficheLockModel.SfondiLockImage != null)
			{
				// Clearing first makes the background counts checked below reflect only this page.
				App.graficheLockModel.SfondiLockImage.Clear();
			}
			if (App.graficheLockModel.GraficheLockImage.Count > 0)
			{
				this.maskCopertina.Visibility = Visibility.Visible;
				string sfondiCategory = this.Libro.Property.ElementoBloccato.SfondiCategory;
				if (this.Libro.Property.ElementoBloccato.UseSfondiPageIndex)
				{
					sfondiCategory += pageIndex.ToString();
				}
				// A non-empty detail list selects SetDataImageLock. Otherwise SetDataImage is
				// called with 1, 0, where the graphics call above uses 0, 0.
				if (this.Libro.Property.ElementoBloccato.SfondiCategoryDettaglio.Count > 0)
				{
					App.graficheLockModel.SetDataImageLock("ModelsSilver" + NodoManager.Separatore + sfondiCategory, this.Libro.Property.ElementoBloccato.SfondiCategoryDettaglio);
				}
				else
				{
					App.graficheLockModel.SetDataImage("ModelsSilver" + NodoManager.Separatore + sfondiCategory, 1, 0);
				}
				if (!this.Libro.IsLibroBloccoto)
				{
					this.txtSfondiLock.Visibility = Visibility.Visible;
					this.LBSfondiLock.Visibility = Visibility.Visible;
				}
				if (!this.IsGadgetComposer)
				{
					if (App.graficheLockModel.SfondiLockImage.Count == 0)
					{
						this.txtSfondiLock.Visibility = Visibility.Collapsed;
						this.LBSfondiLock.Visibility = Visibility.Collapsed;
					}
					else if (App.graficheLockModel.SfondiLockImage.Count > 1 && !this.Libro.IsLibroBloccoto)
					{
						this.tabGraficheLock.Visibility = Visibility.Visible;
					}
				}
				else
				{
					// The gadget composer skips the background count checks and only stretches the
					// mask to fill.
					this.maskCopertina.Stretch = Stretch.Fill;
				}
			}
			// Runs on every path past the early returns, so the column always matches the list's
			// final visibility.
			this.AdjustLBSfondiLockColumn();
		}

		private void AdjustLBSfondiLockColumn()
		{
			if (this.LBSfondiLock.Parent is Grid)
			{
				if (this.LBSfondiLock.Visibility == Visibility.Collapsed)
				{
					((Grid)this.LBSfondiLock.Parent).ColumnDefinitions[Grid.GetColumn(this.LBSfondiLock)].Width = GridLength.Auto;
					return;
				}
				((Grid)this.LBSfondiLock.Parent).ColumnDefinitions[Grid.GetColumn(this.LBSfondiLock)].Width = new GridLength(0.5, GridUnitType.Star);
			}
		}

		private void RicalcolaCopertina()
		{
			if (App.Listino == null)
			{
				return;
			}
			if (this.Libro.Copertina == null)
			{
				return;
			}
            if (this.Libro.Copertina.XAML == null)
            {
                return;
            }
			Nodo nodoByFormato = App.Listino.GetNodoByFormato(this.FormatoCorrente);
			if (nodoByFormato != null)
			{
				NodoValueFormatoInfo nodoValueFormatoInfo = (NodoValueFormatoInfo)nodoByFormato;
				string coverXaml = this.Libro.Copertina.XAML;
				// Page 0's XAML is preferred when it is a Copertina. It is read before
				// Libro.Copertina is replaced, so the current content survives the rebuild.
				if (this.Libro.Pagine[0] is Copertina)
				{
					coverXaml = this.Libro.Pagine[0].XAML;
				}
				this.Libro.Copertina = LibroManager.CopertinaByNodo(NodoManager.GetCopertina(nodoValueFormatoInfo, BookComposer.OrdineLibro.Copertina));
				// The colour adjustment effect is removed from the saved XAML before it is put
				// back on the new cover.
				coverXaml = coverXaml.Replace("fx_RegolazioneColore", "Nulla");
				coverXaml = coverXaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
				this.Libro.Copertina.XAML = coverXaml;
				this.DorsoWidth(0);
				if (this.Libro.Pagine[0] is Copertina)
				{
					this.Libro.Pagine[0].XAML = coverXaml;
					this.Libro.Pagine[0].Modello = this.Libro.Copertina.Modello;
					// Crop marks are arranged only when the page on screen is the cover.
					if (this.Libro.Pagine[this.PageIndex] is Copertina)
					{
						this.ArrangeCrocini(this.PageIndex);
					}
				}
			}
		}

		private void PreventivoManager_PreventivoVetrinaEnd(object sender, EventArgsPreventivo e)
		{
			// A null event or a null Preventivo is passed on as -1, which shows the placeholder
			// total.
			if (e != null)
			{
				if (e.Preventivo != null)
				{
					this.PreventivoEnd(e.Preventivo.PrezzoSiSconto);
					return;
				}
			}
			this.PreventivoEnd(-1.0);
		}

		public void PreventivoEnd(double PreventivoSiSconto)
		{
			// The text is set on the window's Dispatcher at Background priority. Any negative
			// value shows "---". Otherwise the total is formatted with {0:C} in the current
			// culture.
			base.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate()
			{
				if (PreventivoSiSconto >= 0.0)
				{
					this.tbPrezzo.Text = "Totale: " + string.Format("{0:C}", PreventivoSiSconto);
					return;
				}
				this.tbPrezzo.Text = "Totale: --- ";
			}));
		}
	}
}
