/*
 * Generates the pages of an agenda or of a greeting card in one pass over every page of the book,
 * and places note elements on them. CreaAgenda and CreaBiglietto walk Libro.Pagine in order. For
 * each page they take the live canvas if it is the page being shown, or load it from storage
 * otherwise, then lay down a background and fill in content. SetStatoPage then begins element
 * finalization, a thumbnail is rendered with print helpers hidden, EndFinalizeElements closes the
 * finalization, and the canvas is serialized into the page's XAML. AddNota sizes and positions
 * notes from PManager.AreaInnerVerde, so that area must be set for the current page first. Both
 * generators end by reloading the shown page from its stored XAML.
 */
using CommonData;
using TorvoLin.LibriElement;
using CalroBex;
using CalroBex.LibriElement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
namespace TorvoLin.Composer;

public partial class BookComposer : Window, IDisposable
{
	/// <summary>
	/// Adds note elements through PManager, each described by a semicolon-joined string of type,
	/// scale in pixels, theme, label, 5 and True. IdType below 3 gives one note whose scale is 1 cm
	/// adjusted by SelDimNote (0 halves it, 2 doubles it, any other value keeps 1 cm), placed by
	/// wizardagenda. IdType 3 gives a left/right pair labelled by letter group n, IdType 4 gives
	/// one right-half note, and any other value adds nothing.
	/// </summary>
	public void AddNota(int IdType, string Tema, int SelDimNote, int n)
	{
		// Half a centimetre in pixels (DPIBase pixels per inch divided by 2.54 cm per inch); types
		// 3 and 4 keep this value.
		double noteScale = 0.5 * DPIBase / 2.54;
		if (IdType < 3)
		{
			noteScale = DPIBase / 2.54;
			switch (SelDimNote)
			{
			case 0:
				noteScale *= 0.5;
				break;
			case 2:
				noteScale *= 2.0;
				break;
			}
			GarbeRel.ZentazoElement haltoElement = PManager.AggiungiElemento(IdType + ";" + noteScale + ";" + Tema + ";Note;" + 5 + ";True", new Point(0.0, 0.0), GarbeRel.ZentazoElementType.NoteElement, "");
			// Layout 1: right half of the inner area, half its height plus 0.4 cm, starting 0.4 cm
			// above the vertical middle so that the bottom lands exactly on the inner area's lower
			// edge.
			if (wizardagenda == 1)
			{
				haltoElement.WidthContent = PManager.AreaInnerVerde.Width / 2.0;
				haltoElement.HeightContent = PManager.AreaInnerVerde.Height / 2.0 + 0.4 * DPIBase / 2.54;
				haltoElement.Position = new Point(PManager.AreaInnerVerde.X + PManager.AreaInnerVerde.Width / 2.0, PManager.AreaInnerVerde.Y + PManager.AreaInnerVerde.Height / 2.0 - 0.4 * DPIBase / 2.54);
			}
			// Layout 2: right half, starting 6 cm below the top and two thirds of the height plus
			// 0.4 cm tall, so the bottom lies 6.4 cm plus two thirds of the height below the top;
			// it stays within the area when the inner height is at least 19.2 cm.
			if (wizardagenda == 2)
			{
				haltoElement.WidthContent = PManager.AreaInnerVerde.Width / 2.0;
				haltoElement.HeightContent = PManager.AreaInnerVerde.Height / 1.5 + 0.4 * DPIBase / 2.54;
				haltoElement.Position = new Point(PManager.AreaInnerVerde.X + PManager.AreaInnerVerde.Width / 2.0, PManager.AreaInnerVerde.Y + 6.0 * DPIBase / 2.54);
			}
			// Forces a layout pass so the new size and position are applied before the page is
			// measured, thumbnailed or serialized.
			haltoElement.InvalidateArrange();
			haltoElement.UpdateLayout();
		}
		else if (IdType == 3)
		{
			string noteLabel = "";
			// Maps n from 0 to 7 onto the eight letter groups; any other n leaves the label empty.
			switch (n)
			{
			case 0:
				noteLabel = "ABC";
				break;
			case 1:
				noteLabel = "DEF";
				break;
			case 2:
				noteLabel = "GHI";
				break;
			case 3:
				noteLabel = "JKLM";
				break;
			case 4:
				noteLabel = "NOP";
				break;
			case 5:
				noteLabel = "QRS";
				break;
			case 6:
				noteLabel = "TUV";
				break;
			case 7:
				noteLabel = "WXYZ";
				break;
			}
			// Out-of-range groups fall back to a plain type-0 note labelled Note, still using the
			// half-centimetre scale set above; CreaAgenda reaches this with n = 8 on the pages
			// after the eighth note page.
			if (noteLabel == "")
			{
				IdType = 0;
				noteLabel = "Note";
			}
			// The left note's label is prefixed with " -", the right one's only with a space; both
			// take half the width and the full height of the inner area.
			GarbeRel.ZentazoElement leftNote = PManager.AggiungiElemento(IdType + ";" + noteScale + ";" + Tema + "; -" + noteLabel + ";" + 5 + ";True", new Point(0.0, 0.0), GarbeRel.ZentazoElementType.NoteElement, "");
			leftNote.WidthContent = PManager.AreaInnerVerde.Width / 2.0;
			leftNote.HeightContent = PManager.AreaInnerVerde.Height;
			leftNote.Position = new Point(PManager.AreaInnerVerde.X, PManager.AreaInnerVerde.Y);
			leftNote.InvalidateArrange();
			leftNote.UpdateLayout();
			GarbeRel.ZentazoElement rightNote = PManager.AggiungiElemento(IdType + ";" + noteScale + ";" + Tema + "; " + noteLabel + ";" + 5 + ";True", new Point(0.0, 0.0), GarbeRel.ZentazoElementType.NoteElement, "");
			rightNote.WidthContent = PManager.AreaInnerVerde.Width / 2.0;
			rightNote.HeightContent = PManager.AreaInnerVerde.Height;
			rightNote.Position = new Point(PManager.AreaInnerVerde.X + PManager.AreaInnerVerde.Width / 2.0, PManager.AreaInnerVerde.Y);
			rightNote.InvalidateArrange();
			rightNote.UpdateLayout();
		}
		else if (IdType == 4)
		{
			// A single note on the right half whose label is just "-"; nothing is added on the
			// left half here.
			GarbeRel.ZentazoElement rightHalfNote = PManager.AggiungiElemento(IdType + ";" + noteScale + ";" + Tema + "; -;" + 5 + ";True", new Point(0.0, 0.0), GarbeRel.ZentazoElementType.NoteElement, "");
			rightHalfNote.WidthContent = PManager.AreaInnerVerde.Width / 2.0;
			rightHalfNote.HeightContent = PManager.AreaInnerVerde.Height;
			rightHalfNote.Position = new Point(PManager.AreaInnerVerde.X + PManager.AreaInnerVerde.Width / 2.0, PManager.AreaInnerVerde.Y);
			rightHalfNote.InvalidateArrange();
			rightHalfNote.UpdateLayout();
		}
	}

	/// <summary>
	/// Advances the calendar month and rolls 12 over to 1 of the following year, so month 12 of
	/// year Y becomes month 1 of Y+1.
	/// </summary>
	private void nextMese()
	{
		MeseCalendar++;
		if (MeseCalendar > 12)
		{
			AnnoCalendar++;
			MeseCalendar = 1;
		}
	}

	/// <summary>
	/// Adjusts a theme index: 5 becomes 15 when calendarioHVN is set, 6 becomes 7 when
	/// TemaCalendario holds exactly seven items, and every other value is returned unchanged.
	/// </summary>
	private int getTemaCalendario(int valore)
	{
		if (valore == 5 && calendarioHVN)
		{
			return valore + 10;
		}
		if (valore == 6 && TemaCalendario.Items.Count == 7)
		{
			return valore + 1;
		}
		return valore;
	}

	/// <summary>
	/// Builds an agenda by page position. Page 0 gets a personal-data note, and pages 1 to 53
	/// become numbered weeks with one photo, a placeholder, the AddAgenda content and a note. Pages
	/// 54 to 61 get the letter-group note pairs and later pages get plain note pairs. Input stays
	/// blocked under a wait cursor until the loop ends.
	/// </summary>
	public void CreaAgenda(ucWizardAgenda.RoutedEventWizardAgendaArgs e)
	{
		gfCalendar = e.Grafica;
		Mouse.OverrideCursor = Cursors.Wait;
		TorvoLin.Manager.SyncManager manager = new TorvoLin.Manager.SyncManager();
		txtProgress.Text = "Generazione Agenda...";
		pbProgress.Padre = grdProgress;
		base.IsHitTestVisible = false;
		pbProgress.Visualizza(Visibility.Visible);
		pbProgress.Value = 0.0;
		// Clears the help mark on every photo so that only photos picked during this run end up
		// marked.
		foreach (FolderBrowser.PhotoBrowser foto in ((TorvoLin.ViewModel.FotosVM)LBFotos.DataContext).Fotos)
		{
			foto.HelpSelected = false;
		}
		ImagesCheckHelp.Clear();
		AnnoCalendar = e.Anno;
		// weekNumber counts weeks starting at 1, noteGroup is the index of the note letter group,
		// and nextPhoto is the next unused photo.
		int weekNumber = 1;
		int noteGroup = 0;
		pbProgress.Maximum = Libro.Pagine.Count;
		int nextPhoto = 0;
		// Template image element carrying the "bordinobiancoplus" effect; it is not placed on a
		// page here, and SetDataEffectToHS uses it to pass that effect to each week's placeholder.
		GarbeRel.ZentazoElement haltoElement = new GarbeRel.ZentazoElement();
		haltoElement.TypeElement = GarbeRel.ZentazoElementType.IMMAGINE;
		haltoElement.SetManager(PManager);
		GarbeRel.InfoTopEffect infoTopEffect = new GarbeRel.InfoTopEffect();
		infoTopEffect.Effect = null;
		infoTopEffect.DisplayName = "bordinobiancoplus";
		haltoElement.ApplicaEffetto(infoTopEffect);
		foreach (PageBase pagina in Libro.Pagine)
		{
			pbProgress.PerformStep();
			Canvas canvas;
			// The page being shown is edited on its live canvas; every other page is loaded fresh
			// and has its effect cleared.
			if (Libro.Pagine.IndexOf(pagina) == PageIndex)
			{
				canvas = (Canvas)brdCanvas.Child;
			}
			else
			{
				canvas = PageBaseManager.LoadPage(pagina, manager);
				canvas.Effect = null;
			}
			// PManager acts on whichever canvas is set here, so this must come before ResetPagina
			// and before any element is added.
			PManager.CVSParent = canvas;
			ResetPagina(pagina, aggiornafoto: true);
			double sheetLeft = pagina.Modello.FoglioCM.Left * DPIBase / 2.54;
			double sheetTop = pagina.Modello.FoglioCM.Top * DPIBase / 2.54;
			double sheetWidth = pagina.Modello.FoglioCM.Width * DPIBase / 2.54;
			double sheetHeight = pagina.Modello.FoglioCM.Height * DPIBase / 2.54;
			double innerMargin = 0.2 * DPIBase / 2.54;
			// Measures and arranges only when the surface size is known, so that later layout uses
			// the real page size.
			if (!double.IsNaN(pagina.Modello.SuperficieCM.Width) && !double.IsNaN(pagina.Modello.SuperficieCM.Height))
			{
				canvas.Measure(Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54));
				canvas.Arrange(new Rect(Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54)));
			}
			// The inner area is the sheet inset by 0.2 cm on each side. For example, a 21 cm sheet
			// at 96 DPI is about 793.7 px wide and its inner width about 778.6 px.
			PManager.AreaInnerVerde = new Rect(sheetLeft + innerMargin, sheetTop + innerMargin, sheetWidth - 2.0 * innerMargin, sheetHeight - 2.0 * innerMargin);
			if (gfCalendar != null)
			{
				// An ImageBrush in slot 2 means slots 0 and 1 identify the graphic, which is
				// rebuilt from those strings; any other brush is used directly. Either way the
				// background uses MOSAICO layout over the displayed canvas size.
				TorvoLin.GraficheElement.GraficaSfondo graficaSfondo = ((!(gfCalendar[2] is ImageBrush)) ? new TorvoLin.GraficheElement.GraficaSfondo((Brush)gfCalendar[2])
				{
					Layout = GraficheLayout.MOSAICO,
					Width = Utility.DimSafe(brdCanvas.ActualWidth),
					Height = Utility.DimSafe(brdCanvas.ActualHeight),
					Reflection = false
				} : new TorvoLin.GraficheElement.GraficaSfondo(gfCalendar[0].ToString(), gfCalendar[1].ToString())
				{
					Layout = GraficheLayout.MOSAICO,
					Width = Utility.DimSafe(brdCanvas.ActualWidth),
					Height = Utility.DimSafe(brdCanvas.ActualHeight),
					Reflection = false
				});
				if (graficaSfondo != null)
				{
					graficaSfondo.Opacity = e.Opacity;
					canvas.Children.Add(graficaSfondo);
				}
			}
			if (Libro.Pagine.IndexOf(pagina) == 0)
			{
				AddNota(4, e.Tema, e.dimMotivo, 0);
				pagina.DesMese = "Dati personali";
			}
			else if (Libro.Pagine.IndexOf(pagina) >= 1 && Libro.Pagine.IndexOf(pagina) <= 53)
			{
				ImagesCheckHelp.Clear();
				// Takes at most one photo per week, continuing from nextPhoto; once the list is
				// used up, the remaining weeks get no photo.
				for (int i = 0; i < 1; i++)
				{
					if (((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos.Count == 0 || nextPhoto > ((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos.Count - 1)
					{
						break;
					}
					ImagesCheckHelp.Add(((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos[nextPhoto].FullPath);
					((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos[nextPhoto].HelpSelected = true;
					nextPhoto++;
				}
				PManager.ResetLayOut(resetangle: false);
				foreach (string itemf in ImagesCheckHelp)
				{
					FolderBrowser.PhotoBrowser photoBrowser = ((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos.Where((FolderBrowser.PhotoBrowser x) => x.FullPath == itemf).FirstOrDefault();
					if (photoBrowser != null)
					{
						photoBrowser.SetUsed(1, Libro.NascondiFotoUsate);
						PManager.AggiungiElemento(itemf, new Point(0.0, 0.0), GarbeRel.ZentazoElementType.IMMAGINE, photoBrowser.KeyFile).TestoQRCode = photoBrowser.TestoQRCode;
					}
				}
				GarbeRel.ZentazoSegnaPosto haltoSegnaPosto = null;
				// Layout 1 placeholder: half the inner width minus 2 cm wide, with x at the centre
				// plus 1 cm plus a quarter of the 2 cm difference, i.e. 1.5 cm right of centre, so
				// it ends 0.5 cm short of the right edge.
				double placeholderWidth = PManager.AreaInnerVerde.Width / 2.0 - 2.0 * (DPIBase / 2.54);
				double placeholderX = PManager.AreaInnerVerde.X + PManager.AreaInnerVerde.Width / 2.0 + DPIBase / 2.54;
				placeholderX += (PManager.AreaInnerVerde.Width / 2.0 - placeholderWidth) / 4.0;
				if (wizardagenda == 1)
				{
					haltoSegnaPosto = PManager.AggiungiSegnaposto(new Point(placeholderX, PManager.AreaInnerVerde.Top + 0.5 * (DPIBase / 2.54)), Utility.SizeSafe(placeholderWidth, PManager.AreaInnerVerde.Height / 2.0 - DPIBase / 2.54));
				}
				// Layout 2 placeholder: one third of the inner width minus 2 cm wide, right edge 1
				// cm inside the inner area, one third of the height minus 1 cm tall, and 0.5 cm
				// below the top.
				if (wizardagenda == 2)
				{
					haltoSegnaPosto = PManager.AggiungiSegnaposto(new Point(PManager.AreaInnerVerde.X + PManager.AreaInnerVerde.Width - (PManager.AreaInnerVerde.Width / 3.0 - 2.0 * (DPIBase / 2.54)) - DPIBase / 2.54, PManager.AreaInnerVerde.Top + 0.5 * (DPIBase / 2.54)), Utility.SizeSafe(PManager.AreaInnerVerde.Width / 3.0 - 2.0 * (DPIBase / 2.54), PManager.AreaInnerVerde.Height / 3.0 - DPIBase / 2.54));
				}
				// Turns the placeholder option on if it is off, before images are loaded into the
				// placeholder.
				if (!chkSegnaposto.IsChecked.Value)
				{
					chkSegnaposto.IsChecked = true;
				}
				haltoElement.SetDataEffectToHS(haltoSegnaPosto);
				PManager.LoadImgToSegnaposto(false);
				ImagesCheckHelp.Clear();
				// Week content and the note use the wizard's theme; weekNumber then advances, so
				// page k from 1 to 53 is week k.
				AddAgenda(e.Anno, weekNumber, e.Tema);
				AddNota(e.Motivo, e.Tema, e.dimMotivo, 0);
				pagina.DesMese = "Settimana " + weekNumber;
				weekNumber++;
			}
			else if (Libro.Pagine.IndexOf(pagina) > 53 && noteGroup <= 7)
			{
				// Pages after 53 take the eight letter groups in order, one page each.
				AddNota(3, e.Tema, e.dimMotivo, noteGroup);
				noteGroup++;
				pagina.DesMese = "Note";
			}
			else if (noteGroup > 7)
			{
				// noteGroup stays at 8 from here on, which AddNota turns into a plain Note pair on
				// every further page.
				AddNota(3, e.Tema, e.dimMotivo, noteGroup);
				pagina.DesMese = "Note";
			}
			Elimina_Sfondo.Visibility = Visibility.Collapsed;
			maskCopertina.Visibility = Visibility.Collapsed;
			// Builds the label "Pagina N_<thumbnail title>_<index>", with N one-based and index
			// zero-based.
			string pageLabel = "Pagina " + (Libro.Pagine.IndexOf(pagina) + 1);
			pageLabel = pageLabel + "_" + Miniature.MiniaturaTitle(Libro.Pagine.IndexOf(pagina)) + "_" + Libro.Pagine.IndexOf(pagina);
			SetStatoPage(pagina, pageLabel);
			// The monochrome effect applies only while the thumbnail is rendered; the effect is
			// removed again before serializing.
			if (Libro.Property.IsBlackWhite)
			{
				canvas.Effect = new ShaderEffectLibrary.Monocromatico();
			}
			List<FrameworkElement> printHelpers = new List<FrameworkElement>();
			// Print helper elements are hidden while the thumbnail renders and shown again
			// afterwards; printHelpers carries them between the two calls.
			PManager.ShowCanvasStampa(canvas, Visibility.Collapsed, ref printHelpers);
			Miniature.SetMiniatura(Libro.Pagine.IndexOf(pagina), canvas, MiniatureLibrary.Miniatura.ITipoMiniatura.CUSTOM, Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54), pagina.DesMese, GetModeDrawPage(Libro.Pagine.IndexOf(pagina)), new List<FrameworkElement>
			{
				(FrameworkElement)brdCrocini.Parent,
				maskCopertina.IsVisible ? maskCopertina : null,
				rsctIncertezza,
				rsctIncertezzap
			}, Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
			PManager.ShowCanvasStampa(canvas, Visibility.Visible, ref printHelpers);
			canvas.Effect = null;
			// Closes the finalization begun in SetStatoPage before the canvas is saved.
			PManager.EndFinalizeElements();
			string xaml = System.Windows.Markup.XamlWriter.Save(canvas);
			// Renames the colour-adjust effect key and strips a neutral colour-adjust block
			// (brightness 0, contrast 1, temperature 0, saturation 1) from the saved markup.
			xaml = xaml.Replace("fx_RegolazioneColore", "Nulla");
			xaml = xaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
			pagina.XAML = xaml;
			pagina.Width = Utility.DimSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54);
			pagina.Height = Utility.DimSafe(pagina.Modello.SuperficieCM.Height * DPIBase / 2.54);
			if (PManager != null)
			{
				pagina.Zoom = PManager.ZoomFactor;
			}
		}
		foreach (FolderBrowser.PhotoBrowser foto in ((TorvoLin.ViewModel.FotosVM)LBFotos.DataContext).Fotos)
		{
			foto.HelpSelected = false;
		}
		base.IsHitTestVisible = true;
		pbProgress.Visualizza(Visibility.Collapsed);
		// Detaches the edited canvas and rebuilds the shown page from the XAML just stored, so the
		// view matches the saved page.
		brdCanvas.Child = null;
		LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);
		RefreshPagina(PageIndex);
		Mouse.OverrideCursor = null;
	}

	/// <summary>
	/// Sets page state and size. Non-original pages are reset to Nessuno, and any page becomes
	/// Finito when BeginFinalizeElements returns true. DesMese is overwritten by index parity,
	/// front/back or inside/outside, with inside/outside winning when both flags are set. Callers
	/// must close the finalization with EndFinalizeElements.
	/// </summary>
	private void SetStatoPage(PageBase item, string despage)
	{
		if (item.PageStato != IStatoPage.Originale)
		{
			item.PageStato = IStatoPage.Nessuno;
		}
		if (PManager.BeginFinalizeElements(despage, ((TorvoLin.ViewModel.FotosVM)Fotos.DataContext).Fotos))
		{
			item.PageStato = IStatoPage.Finito;
		}
		if (showfronteretro)
		{
			item.DesMese = ((Libro.Pagine.IndexOf(item) % 2 != 0) ? "Retro" : "Fronte");
		}
		if (showinternoesterno)
		{
			item.DesMese = ((Libro.Pagine.IndexOf(item) % 2 != 0) ? "Esterno" : "Interno");
		}
		item.Width = Utility.DimSafe(item.Modello.SuperficieCM.Width * DPIBase / 2.54);
		item.Height = Utility.DimSafe(item.Modello.SuperficieCM.Height * DPIBase / 2.54);
	}

	/// <summary>
	/// Builds a greeting card: page 0 gets the interior graphic and every other page the exterior
	/// one, each as a non-deletable background. Every page is then rendered and saved as in
	/// CreaAgenda, after which the thumbnails are set read-only and PManager is flagged modified.
	/// </summary>
	public void CreaBiglietto(GraficaBiglietto biglietto)
	{
		string sideLabel = "";
		Mouse.OverrideCursor = Cursors.Wait;
		TorvoLin.Manager.SyncManager manager = new TorvoLin.Manager.SyncManager();
		txtProgress.Text = "Generazione biglietto...";
		pbProgress.Padre = grdProgress;
		base.IsHitTestVisible = false;
		pbProgress.Visualizza(Visibility.Visible);
		pbProgress.Value = 0.0;
		pbProgress.Maximum = Libro.Pagine.Count;
		foreach (PageBase pagina in Libro.Pagine)
		{
			pbProgress.PerformStep();
			pagina.NomeTemaBiglietto = biglietto.Nome;
			Canvas canvas;
			if (Libro.Pagine.IndexOf(pagina) == PageIndex)
			{
				// Guide overlays (grid, selection border, lines, drag selector) are collected
				// first and removed afterwards, because the children collection cannot change
				// while it is being enumerated.
				List<UIElement> guideElements = new List<UIElement>();
				UIElementCollection children = ((Canvas)brdCanvas.Child).Children;
				foreach (UIElement item in children)
				{
					if (item is GarbeRel.griglia)
					{
						guideElements.Add(item);
					}
					if (item is GarbeRel.BRDSelect)
					{
						guideElements.Add(item);
					}
					if (item is Line)
					{
						guideElements.Add(item);
					}
					if (item is GarbeRel.DragSelector)
					{
						guideElements.Add(item);
					}
				}
				foreach (UIElement guideElement in guideElements)
				{
					((Canvas)brdCanvas.Child).Children.Remove(guideElement);
				}
				canvas = (Canvas)brdCanvas.Child;
			}
			else
			{
				canvas = PageBaseManager.LoadPage(pagina, manager);
				canvas.Effect = null;
			}
			PManager.CVSParent = canvas;
			ResetNonModificabileAllSfondi();
			if (!double.IsNaN(pagina.Modello.SuperficieCM.Width) && !double.IsNaN(pagina.Modello.SuperficieCM.Height))
			{
				canvas.Measure(Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54));
				canvas.Arrange(new Rect(Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54)));
			}
			TorvoLin.GraficheElement.GraficaSfondo graficaSfondo = null;
			// Without a card no background is added, and sideLabel stays empty for every page.
			if (biglietto != null)
			{
				string graficaPath = "";
				int graficaId = 0;
				if (Libro.Pagine.IndexOf(pagina) == 0)
				{
					sideLabel = "Interno";
					graficaPath = System.IO.Path.Combine(FileTypeInfo.GetDirectory(biglietto.GraficaInterno.GraficaInfo.TipoFile, TipoFileDownload.None), biglietto.GraficaInterno.GraficaInfo.NomeFile);
					graficaId = biglietto.GraficaInterno.IDGrafica;
				}
				else
				{
					sideLabel = "Esterno";
					graficaPath = System.IO.Path.Combine(FileTypeInfo.GetDirectory(biglietto.GraficaEsterno.GraficaInfo.TipoFile, TipoFileDownload.None), biglietto.GraficaEsterno.GraficaInfo.NomeFile);
					graficaId = biglietto.GraficaEsterno.IDGrafica;
				}
				graficaSfondo = new TorvoLin.GraficheElement.GraficaSfondo(graficaId.ToString(), graficaPath)
				{
					Layout = GraficheLayout.MOSAICO,
					Width = Utility.DimSafe(brdCanvas.ActualWidth),
					Height = Utility.DimSafe(brdCanvas.ActualHeight),
					Reflection = false
				};
				if (graficaSfondo != null)
				{
					graficaSfondo.NonCancellabile = true;
					canvas.Children.Add(graficaSfondo);
				}
			}
			Elimina_Sfondo.Visibility = Visibility.Collapsed;
			maskCopertina.Visibility = Visibility.Collapsed;
			SetStatoPage(pagina, sideLabel);
			// Reapplied because SetStatoPage may have replaced DesMese with a parity label.
			pagina.DesMese = sideLabel;
			List<FrameworkElement> printHelpers = new List<FrameworkElement>();
			PManager.ShowCanvasStampa(canvas, Visibility.Collapsed, ref printHelpers);
			Miniature.SetMiniatura(Libro.Pagine.IndexOf(pagina), canvas, MiniatureLibrary.Miniatura.ITipoMiniatura.CALENDARIO, Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54), pagina.DesMese, GetModeDrawPage(Libro.Pagine.IndexOf(pagina)), new List<FrameworkElement>
			{
				(FrameworkElement)brdCrocini.Parent,
				maskCopertina.IsVisible ? maskCopertina : null,
				rsctIncertezza,
				rsctIncertezzap
			}, Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
			PManager.ShowCanvasStampa(canvas, Visibility.Visible, ref printHelpers);
			canvas.Effect = null;
			PManager.EndFinalizeElements();
			string xaml = System.Windows.Markup.XamlWriter.Save(canvas);
			xaml = xaml.Replace("fx_RegolazioneColore", "Nulla");
			xaml = xaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
			pagina.XAML = xaml;
			pagina.DesMese = sideLabel;
			pagina.Width = Utility.DimSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54);
			pagina.Height = Utility.DimSafe(pagina.Modello.SuperficieCM.Height * DPIBase / 2.54);
			if (PManager != null)
			{
				pagina.Zoom = PManager.ZoomFactor;
			}
		}
		base.IsHitTestVisible = true;
		Miniature.SetSoloLettura();
		pbProgress.Visualizza(Visibility.Collapsed);
		if (PManager != null)
		{
			PManager.Modified = true;
		}
		brdCanvas.Child = null;
		LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);
		Mouse.OverrideCursor = null;
	}
}
