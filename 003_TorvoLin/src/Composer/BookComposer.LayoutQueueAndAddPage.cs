/*
 * Drives the page-by-page automatic composition of a book and adds blank pages to it.
 * caricalayoutsync loads a layout file and queues its application to the current page on the WPF
 * Dispatcher. Its Completed event is wired to taskDisp_Completed, which finishes the page with
 * background, dropped photo, placeholder images and effects. taskDisp_Completed then takes the
 * next index from autocomposizioneToken.PageAutocomposizione and restarts the active mode, or
 * resets the composing controls when that queue is empty. Both methods lock the window and share
 * autocomposizioneToken as the list of queued pages and pending operations; autoComposizione and
 * AddPage work on their own, filling pages with photos or inserting blank pages.
 */
using CommonData;
using CommonData.StoreElement;
using FolderBrowser;
using GarbeRel;
using TorvoLin.GraficheElement;
using TorvoLin.ViewModel;
using MiniatureLibrary;
using static MiniatureLibrary.Miniatura;
using CalroBex;
using CalroBex.LayoutElement;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace TorvoLin.Composer
{
	public partial class BookComposer : Window, IDisposable, IComponentConnector, IStyleConnector
	{
		/// <summary>
		/// Loads the layout whose file is NomeFile from all layouts in the same folder and applies
		/// it to the page at PageIndex; when no layout matches, it moves on to the next queued page
		/// instead.
		/// </summary>
		private void caricalayoutsync(string NomeFile, bool addfoto = false, string pathFoto = "", bool eliminafoto = true)
		{
			// Shares the window's monitor with taskDisp_Completed, so the two never run their
			// bodies at the same time.
			lock (this)
			{
				xmalTextBox.Text += "caricalayoutsync " + PageIndex.ToString() + "\n";
				LayOutManager layOutManager = new LayOutManager();
				layOutManager.LoadDataFromPath(Path.GetDirectoryName(NomeFile));
				if (pathFoto != "")
				{
					addfoto = true;
				}
				LY selLayout = layOutManager.GetFromPath(NomeFile);
				if (selLayout != null)
				{
					// The page work runs later as a Dispatcher operation, and the operation is
					// kept in MainDispatcherOperation until taskDisp_Completed removes it;
					// PageIndex is read when the action runs, so an index past the page list end
					// does nothing.
					autocomposizioneToken.MainDispatcherOperation.Add(Dispatcher.BeginInvoke(new Action(delegate
					{
						if (PageIndex < Libro.Pagine.Count)
						{
							PManager.Modified = true;
							// Same LastIDFinalize value that AddPage sets when it inserts a page.
							PManager.LastIDFinalize = -100;
							if (eliminafoto)
							{
								EliminaAllSfondi();
								PManager.EliminaAllElementi(true);
							}
							xmalTextBox.Text += "selLayout.CaricaGrafica " + PageIndex.ToString() + "\n";
							// A cover with FrameWithLayout gets one centred frame placeholder and
							// an optional title in place of the layout's graphics; every other
							// page takes the layout as it is.
							if (Libro.Pagine[PageIndex].Tipo == BaseType.Copertina && FrameWithLayout)
							{
								// The frame is the sheet size plus 0.5 cm, converted from cm to
								// pixels at DPIBase; with DPIBase 96 and a 30 cm sheet, (30 + 0.5)
								// * 96 / 2.54 ≈ 1152.8 px.
								double frameWidth = (Libro.Copertina.Modello.FoglioCM.Width + 0.5) * DPIBase / 2.54;
								double frameHeight = (Libro.Copertina.Modello.FoglioCM.Height + 0.5) * DPIBase / 2.54;
								double surfaceWidth = Libro.Copertina.Modello.SuperficieCM.Width * DPIBase / 2.54;
								double surfaceHeight = Libro.Copertina.Modello.SuperficieCM.Height * DPIBase / 2.54;
								// The offset is half the gap between surface and frame, so the
								// frame sits centred; with a 1209.4 px surface and a 1152.8 px
								// frame it starts at about 28.3 px, and a frame larger than the
								// surface gets a negative offset.
								GarbeRel.ZentazoSegnaPosto haltoSegnaPosto = PManager.AggiungiSegnaposto(new System.Windows.Point((surfaceWidth - frameWidth) / 2.0, (surfaceHeight - frameHeight) / 2.0), new System.Windows.Size(frameWidth, frameHeight));
								if (FrameBlackAndWhite)
								{
									haltoSegnaPosto.NomeEffect = "Monocromatico";
									haltoSegnaPosto.MediaEffect = new Monocromatico();
								}
								if (TextTitle != null)
								{
									// The title is drawn as an outlined text path in Arial,
									// centred, with outline and fill brushes and sizes read from
									// TextTitle in pixels at DPIBase.
									GarbeRel.ZentazoElement haltoElement = PManager.AggiungiTextPath(ElementManager.TextTitleDefault, TextTitle.GetLocationPixel(DPIBase), ZentazoElementType.HaltoTextSagoma, 1.0, new FontFamily("Arial"), TextTitle.GetValorePixel(TextTitle.TypeDimension.OutHeight, DPIBase), TextTitle.GetValorePixel(TextTitle.TypeDimension.OutWidth, DPIBase), TextTitle.GetBrush(TextTitle.TypeBrush.OutColor), TextTitle.GetBrush(TextTitle.TypeBrush.FillColor), AlignmentX.Center);
									haltoElement.ImpostaHW(TextTitle.GetValorePixel(TextTitle.TypeDimension.OutHeight, DPIBase), TextTitle.GetValorePixel(TextTitle.TypeDimension.OutWidth, DPIBase));
									haltoElement.SetManager(PManager);
								}
							}
							else
							{
								// The layout is laid out on the page surface converted from cm at
								// a fixed 96 px per inch, not at DPIBase.
								selLayout.CaricaGrafica(PManager, Utility.SizeSafe((double)Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * 96.0 / 2.54, (double)Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * 96.0 / 2.54));
							}
							// Runs only when the caller asked for photos and gave no pathFoto;
							// setting addfoto from pathFoto above does not reach this branch.
							if (pathFoto == "" && addfoto)
							{
								// The photo count taken before the prompt shows afterwards whether
								// OpenAddFoto added any photo.
								int count = ((FotosVM)Fotos.DataContext).Fotos.Count;
								if (AddElementiPerSegnapostiVuoti() > 0 && countNo == 0)
								{
									if (System.Windows.MessageBox.Show("Hai messo la spunta ad \"Inserisci le foto in automatico\"" + Environment.NewLine + "Hai già usato tutte le foto della tua lista." + Environment.NewLine + "Vuoi aggiungere altre foto adesso?", "Aggiungi foto", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
									{
										OpenAddFoto();
										if (count < ((FotosVM)Fotos.DataContext).Fotos.Count)
										{
											AddElementiPerSegnapostiVuoti();
											// Leaves only the queued action; the operation still
											// completes, so taskDisp_Completed runs next.
											return;
										}
										System.Windows.MessageBox.Show("Non hai aggiunto nuove foto");
									}
									else
									{
										ResetHelpFotoLock(passainanteprima: true);
									}
								}
							}
						}
					})));
					if (autocomposizioneToken.MainDispatcherOperation.Count - 1 < autocomposizioneToken.MainDispatcherOperation.Count && autocomposizioneToken.MainDispatcherOperation.Count - 1 >= 0)
					{
						// Acts on the operation just added: it is lowered to Background priority
						// and its completion continues the chain in taskDisp_Completed.
						autocomposizioneToken.MainDispatcherOperation[autocomposizioneToken.MainDispatcherOperation.Count - 1].Priority = DispatcherPriority.Background;
						autocomposizioneToken.MainDispatcherOperation[autocomposizioneToken.MainDispatcherOperation.Count - 1].Completed += taskDisp_Completed;
					}
					return;
				}
				xmalTextBox.Text += "sellayout == null " + NomeFile + PageIndex.ToString() + "\n";
				// PageAutocomposizione must hold at least one index here, since reading element 0
				// of an empty list throws ArgumentOutOfRangeException.
				int nextPage = autocomposizioneToken.PageAutocomposizione[0];
				autocomposizioneToken.PageAutocomposizione.RemoveAt(0);
				// The next page is selected and the active mode restarted, so a missing layout
				// skips one page without ending the run.
				Miniature.SelezionaMiniatura(nextPage);
				if (cbTemiAuto.IsChecked.Value)
				{
					SetPageAuto(true);
				}
				if (cbFotoInsLock.IsChecked.Value)
				{
					SetPageFotoLock(true);
				}
			}
		}

		/// <summary>
		/// Stops automatic themes and hides the progress panel.
		/// </summary>
		private void bannAC_Click(object sender, RoutedEventArgs e)
		{
			cbTemiAuto.IsChecked = false;
			brdProgress.Visibility = System.Windows.Visibility.Collapsed;
		}

		private void bopenPDF_Click(object sender, RoutedEventArgs e)
		{
			// Resets the PDF progress bar to a range of one step per page, then toggles the save
			// panel.
			pbProgressPDF.Maximum = Libro.Pagine.Count;
			pbProgressPDF.Value = 0.0;
			brdPDFSave.Visibility = ((brdPDFSave.IsVisible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible));
		}

		/// <summary>
		/// Finishes a page once its queued layout action has run, then either starts the next
		/// queued page or ends the composing run.
		/// </summary>
		private void taskDisp_Completed(object sender, System.EventArgs e)
		{
			try
			{
				lock (this)
				{
					xmalTextBox.Text += "taskDisp_Completed " + PageIndex.ToString() + "\n";
					// Only pending operations stay in the token's list.
					autocomposizioneToken.MainDispatcherOperation.Remove((System.Windows.Threading.DispatcherOperation)sender);
					// Without automatic themes only the graphic ID is stored on the page; with
					// them the current graphic is applied at once as a page-fitting background.
					if (!cbTemiAuto.IsChecked.Value)
					{
						Libro.Pagine[PageIndex].IDGraficaBRIVOBEXTop = autocomposizioneToken.CurrentGraficaWithImage.IDGrafica;
					}
					else
					{
						Dictionary<string, List<object>> dictionary = new Dictionary<string, List<object>>();
						// ApplicaSfondo receives under "py:GraficheImage" the graphic ID joined by
						// NodoManager.Separatore to its file path, followed by the graphic object.
						dictionary.Add("py:GraficheImage", new List<object>
						{
							autocomposizioneToken.CurrentGraficaWithImage.IDGrafica.ToString() + NodoManager.Separatore + Path.Combine(FileTypeInfo.GetDirectory(autocomposizioneToken.CurrentGraficaWithImage.GraficaInfo.TipoFile, TipoFileDownload.Normale), autocomposizioneToken.CurrentGraficaWithImage.GraficaInfo.NomeFile),
							autocomposizioneToken.CurrentGraficaWithImage
						});
						RSfondo.Layout = GraficheLayout.FittingPage;
						ApplicaSfondo(dictionary);
					}
					if (autocomposizioneToken.DragPathFoto != "")
					{
						// A photo dropped onto the page is looked up by full path in the photo
						// list; when found it is marked used and added at the origin, keeping its
						// QR code text.
						PhotoBrowser photoBrowser = ((FotosVM)tabFoto.DataContext).Fotos.Where((PhotoBrowser x) => x.FullPath == autocomposizioneToken.DragPathFoto).FirstOrDefault();
						if (photoBrowser != null)
						{
							photoBrowser.SetUsed(1, Libro.NascondiFotoUsate);
							PManager.AggiungiElemento(autocomposizioneToken.DragPathFoto, default(System.Windows.Point), ZentazoElementType.HaltoShapeImage, photoBrowser.KeyFile).TestoQRCode = photoBrowser.TestoQRCode;
						}
					}
					if (autocomposizioneToken.LoadFotoInSegnaposto || cbFotoInsLock.IsChecked.Value || cbTemiAuto.IsChecked.Value)
					{
						PManager.LoadImgToSegnaposto(false);
					}
					// With none of the three effects chosen, the model falls back to VuotoEffect.
					if (!lyModel.OmbraEffect && !lyModel.BordoEffect && !lyModel.BordoOmbraEffect)
					{
						lyModel.VuotoEffect = true;
					}
					if (lyModel.BordoEffect)
					{
						// Each chosen effect is found by display name among TopEffect and applied,
						// so several flags apply several effects in turn.
						PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where((InfoTopEffect x) => x.DisplayName == "Bordino bianco").FirstOrDefault());
					}
					if (lyModel.OmbraEffect)
					{
						PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where((InfoTopEffect x) => x.DisplayName == "Ombra").FirstOrDefault());
					}
					if (lyModel.BordoOmbraEffect)
					{
						PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where((InfoTopEffect x) => x.DisplayName == "Ombra + bordino").FirstOrDefault());
					}
					// Runs after placeholders are loaded, so only photos still left outside a
					// placeholder are removed.
					PManager.EliminaFotoSenzaSegnaposto();
					xmalTextBox.Text += "fatto tutto" + PageIndex.ToString() + " brdFotoLockHelp.IsVisible = " + brdFotoLockHelp.IsVisible.ToString() + " cbTemiAuto.IsChecked = " + cbTemiAuto.IsChecked.Value.ToString() + "\n";
					// The chain goes on only while the help panel is shown or automatic themes are
					// on; otherwise this single page ends the run.
					if (brdFotoLockHelp.IsVisible || cbTemiAuto.IsChecked.Value)
					{
						autocomposizioneToken.LoadFotoInSegnaposto = true;
						pbProgressExt.PerformStep();
						pbProgress.PerformStep();
						// An empty queue ends the run: the composing checkboxes are cleared, the
						// window takes input again and the composer button is unchecked.
						if (autocomposizioneToken.PageAutocomposizione.Count == 0)
						{
							ResetHelpFotoLock(passainanteprima: true);
							xmalTextBox.Text += "Finito autocomposizioneToken.PageAutocomposizione.Count <= 0 - pageindex = " + PageIndex.ToString() + " brdFotoLockHelp.IsVisible = " + brdFotoLockHelp.IsVisible.ToString() + " cbTemiAuto.IsChecked = " + cbTemiAuto.IsChecked.Value.ToString() + "\n";
							autocomposizioneToken.LoadFotoInSegnaposto = false;
							cbFotoInsLock.IsChecked = false;
							cbTemiAuto.IsChecked = false;
							IsHitTestVisible = true;
							BCompoaser.IsChecked = false;
							// A final composition reverts to the default type with no background
							// brush, the backup settings are copied from it and the effect
							// checkboxes are cleared.
							if (PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.CompFinale)
							{
								txtTipoComp.Text = " Classica ";
								PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Default;
								PManager.InfoTipoComposizione.BrushSfondo = null;
								PManager.InfoTipoComposizioneBK.TipoComposizione = PManager.InfoTipoComposizione.TipoComposizione;
								PManager.InfoTipoComposizioneBK.BrushSfondo = PManager.InfoTipoComposizione.BrushSfondo;
								ly_bordoombra.IsChecked = false;
								ly_ombra.IsChecked = false;
								ly_bordo.IsChecked = false;
							}
							// The early return below skips the refresh further down, so the
							// dropped-photo page is refreshed here.
							if (autocomposizioneToken.DragPathFoto != "")
							{
								RefreshPagina(PageIndex);
							}
							autocomposizioneToken.DragPathFoto = "";
							return;
						}
						else if (autocomposizioneToken.PageAutocomposizione.Count > 0)
						{
							xmalTextBox.Text += "taskDisp_Completed devo andare avanti" + PageIndex.ToString() + "\n";
							// Same step as in caricalayoutsync: take the first queued index,
							// select its thumbnail and restart the active mode.
							int nextPage = autocomposizioneToken.PageAutocomposizione[0];
							autocomposizioneToken.PageAutocomposizione.RemoveAt(0);
							Miniature.SelezionaMiniatura(nextPage);
							if (cbTemiAuto.IsChecked.Value)
							{
								SetPageAuto(true);
							}
							if (cbFotoInsLock.IsChecked.Value)
							{
								SetPageFotoLock(true);
							}
						}
						else
						{
							xmalTextBox.Text += "Finito autocomposizioneToken.PageAutocomposizione.Count <= 0 - pageindex = " + PageIndex.ToString() + " brdFotoLockHelp.IsVisible = " + brdFotoLockHelp.IsVisible.ToString() + " cbTemiAuto.IsChecked = " + cbTemiAuto.IsChecked.Value.ToString() + "\n";
							autocomposizioneToken.LoadFotoInSegnaposto = false;
							cbFotoInsLock.IsChecked = false;
							cbTemiAuto.IsChecked = false;
							pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
							IsHitTestVisible = true;
						}
					}
					else
					{
						// Ending a single page clears both composing checkboxes, hides the
						// progress bar and gives input back to the window.
						xmalTextBox.Text += "Finito" + PageIndex.ToString() + " brdFotoLockHelp.IsVisible = " + brdFotoLockHelp.IsVisible.ToString() + " cbTemiAuto.IsChecked = " + cbTemiAuto.IsChecked.Value.ToString() + "\n";
						autocomposizioneToken.LoadFotoInSegnaposto = false;
						cbFotoInsLock.IsChecked = false;
						cbTemiAuto.IsChecked = false;
						pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
						IsHitTestVisible = true;
					}
					if (autocomposizioneToken.DragPathFoto != "")
					{
						RefreshPagina(PageIndex);
					}
					// Cleared on every path, the early return above included, so a dropped photo is
					// applied to one page only.
					autocomposizioneToken.DragPathFoto = "";
				}
			}
			catch (System.Exception ex)
			{
				// Any failure is shown to the user; the finally block always restores the cursor
				// and the graphics lock list.
				System.Windows.MessageBox.Show(ex.Message);
			}
			finally
			{
				Mouse.OverrideCursor = null;
				LBGraficheLock.IsHitTestVisible = true;
			}
		}

		/// <summary>
		/// Fills the pages in order with one photo each, taken in list order and fitted to the
		/// page, then reloads the current page.
		/// </summary>
		private void autoComposizione()
		{
			int index = 0;
			Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
			try
			{
				for (int i = 0; i < Libro.Pagine.Count; i++)
				{
					((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Clear();
					setDimensionBook(i);
					// The photo list must not be empty, since element 0 is read before any check.
					PhotoBrowser photoBrowser = ((FotosVM)LBFotos.DataContext).Fotos[index];
					GarbeRel.ZentazoElement haltoElement = PManager.AggiungiElemento(photoBrowser.FullPath, default(System.Windows.Point), ZentazoElementType.HaltoFreeImageHalto, "");
					photoBrowser.SetUsed(1, Libro.NascondiFotoUsate);
					haltoElement.TestoQRCode = photoBrowser.TestoQRCode;
					haltoElement.Adatta("");
					FinalizePagina(i, setdim: false);
					index++;
					// The check comes after the page is finalized, so with 5 pages and 3 photos
					// pages 0 to 2 get a photo and the loop stops.
					if (index >= ((FotosVM)LBFotos.DataContext).Fotos.Count)
					{
						break;
					}
				}
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
			// From the first page the view moves forward one page before the current page's XAML
			// is loaded.
			if (PageIndex == 0)
			{
				GoToPage(PageDirection.Avanti);
			}
			LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);
		}

		/// <summary>
		/// Inserts a blank page after Index, or two pages when showfronteretro is set, and moves
		/// the view forward after each insert.
		/// </summary>
		private void AddPage(int Index, bool Next)
		{
			try
			{
				int pagesToAdd = 1;
				if (showfronteretro)
				{
					pagesToAdd = 2;
				}
				for (int i = 0; i < pagesToAdd; i++)
				{
					lockMenuTab = true;
					// The page limit is pagineTotali plus one for a leading cover or FaceOff and
					// one more for a FaceOff second page; with 20, a cover and a FaceOff the limit
					// is 22, and a book already at 22 pages is refused.
					double maxPages = Libro.pagineTotali;
					if (Libro.Pagine[0] is Copertina || Libro.Pagine[0] is FaceOff)
					{
						maxPages += 1.0;
					}
					if (Libro.Pagine.Count > 1 && Libro.Pagine[1] is FaceOff)
					{
						maxPages += 1.0;
					}
					if (Libro.Pagine.Count + 1 > maxPages)
					{
						AggiornaStatoIndicatori(imgok: false);
						if (Next)
						{
							System.Windows.MessageBox.Show("Hai raggiunto il numero massimo di pagine disponibile");
						}
						// The loop stops here, so in two-page mode only the first page is added
						// when the second would pass the limit.
						return;
					}
					else
					{
						// New pages never go before the cover or between it and a FaceOff: Index 0
						// with a cover becomes 1, and an Index on a FaceOff moves one past it.
						if (Index == 0 && Libro.Pagine[0] is Copertina)
						{
							Index = 1;
						}
						if (Libro.Pagine[Index] is FaceOff)
						{
							Index++;
						}
						int newIndex = Index;
						newIndex++;
						if (PManager != null)
						{
							PManager.Modified = true;
							PManager.LastIDFinalize = -100;
						}
						if (newIndex >= Libro.Pagine.Count)
						{
							Libro.Pagine.Add(new CalroBex.LibriElement.Page());
						}
						else
						{
							Libro.Pagine.Insert(newIndex, new CalroBex.LibriElement.Page());
						}
						// The model is cloned from the first content page, past a cover and a
						// FaceOff, so the new page gets its own copy of that page's size.
						int modelIndex = 0;
						if (Libro.Pagine[modelIndex] is Copertina)
						{
							modelIndex++;
						}
						if (Libro.Pagine[modelIndex] is FaceOff)
						{
							modelIndex++;
						}
						Libro.Pagine[newIndex].Modello = Libro.Pagine[modelIndex].Modello.Clone();
						Libro.Pagine[newIndex].XAML = XamlCanvasVuoto;
						Libro.Pagine[newIndex].IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;
						Libro.Pagine[newIndex].PageStato = IStatoPage.Compositore;
						Libro.Pagine[newIndex].NomePagina = Guid.NewGuid().ToString();
						System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();
						canvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
						canvas.ClipToBounds = true;
						// The canvas is measured and arranged at the surface size in pixels only
						// when both cm dimensions are numbers.
						if (!double.IsNaN((double)Libro.Pagine[newIndex].Modello.SuperficieCM.Width) && !double.IsNaN((double)Libro.Pagine[newIndex].Modello.SuperficieCM.Height))
						{
							canvas.Measure(Utility.SizeSafe((double)Libro.Pagine[newIndex].Modello.SuperficieCM.Width * DPIBase / 2.54, (double)Libro.Pagine[newIndex].Modello.SuperficieCM.Height * DPIBase / 2.54));
							canvas.Arrange(new System.Windows.Rect(Utility.SizeSafe((double)Libro.Pagine[newIndex].Modello.SuperficieCM.Width * DPIBase / 2.54, (double)Libro.Pagine[newIndex].Modello.SuperficieCM.Height * DPIBase / 2.54)));
						}
						// The thumbnail style follows the order's page divider: gallery or none
						// shows the page alone and hides the index, book order drops the lock
						// effect, and every other divider keeps the lock effect.
						MiniatureLibrary.Miniatura.ITipoMiniatura type = ITipoMiniatura.SecondaWithLockEffect;
						if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.OrderGallery || OrdineLibro.Info.DivisorePagine == IDivisorePagine.Nessuno)
						{
							type = ITipoMiniatura.JustPage;
							Miniature.VisualizzaIndex = System.Windows.Visibility.Collapsed;
						}
						if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.OrderBook)
						{
							type = ITipoMiniatura.SenzaLockEffect;
						}
						Miniature.InsertMiniatura(newIndex, canvas, type, Utility.SizeSafe((double)Libro.Pagine[newIndex].Modello.SuperficieCM.Width * DPIBase / 2.54, (double)Libro.Pagine[newIndex].Modello.SuperficieCM.Height * DPIBase / 2.54));
						AggiornaStatoIndicatori(imgok: false);
						brdFineLibro.Visibility = System.Windows.Visibility.Collapsed;
						GoToPage(PageDirection.Avanti);
					}
				}
			}
			catch (System.Exception ex)
			{
				// A failure clears lockMenuTab and is written to the trace with no message shown
				// to the user.
				lockMenuTab = false;
				Trace.TraceError("012: Errore su AddPage");
				Trace.Write(ex);
			}
		}
	}
}
