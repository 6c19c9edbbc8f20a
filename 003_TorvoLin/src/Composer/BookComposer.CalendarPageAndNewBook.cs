/*
 * Builds the date elements of a calendar page, prepares a newly imported book and opens the
 * composer's photo panel. CreaPaginaCalendario removes grid, selection and line elements from the
 * canvas and keeps the earlier date elements in a list. It then adds one, two, three, four or
 * twelve new date elements sized from the page surface, moving the shared month cursor with
 * nextMese as it goes. ArrangeDatarioSovrapposto nudges each new element off the kept ones.
 * LoadLibroNuovo trims and resets the pages between calls to setDimensionBook(1) and
 * setDimensionBook(0), and OpenPannelloFoto decides whether to show the help overlay.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Xml.Linq;
using CommonData;
using CommonData.StoreElement;
using EffectLibrary;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using GarbeRel;
using ImageUtility;
using Ionic.Zip;
using MiniatureLibrary;
using MultiFotoFXLibrary;
using Newtonsoft.Json;
using CalroBex.LibriElement;
using PyXmlTranslator;
using ShaderEffectLibrary;
using System;
using System.IO;
using System.Printing;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Xps;
using System.Xml.Serialization;
using IxtaVo;
using Path = System.IO.Path;
namespace TorvoLin.Composer
{
	/// <summary>
	/// Interaction logic for BookComposer.xaml
	/// </summary>
	public partial class BookComposer : Window
	{
		/// <summary>
		/// Places the date elements for one page from numMesiXpagina, MeseCalendar and
		/// AnnoCalendar, and writes the page label to DesMese. A value of 1, or 13 on any page
		/// after the first, gives one large element. Values 2, 3 and 4 give a row or a 2x2 grid. A
		/// value of 12, 6 on page 1 or 13 on page 0 gives a 3x4 year grid. A value of 6 on page 0
		/// only labels the page as the front.
		/// </summary>
		public void CreaPaginaCalendario(int numMesiXpagina)
		{
			string MESE = "";
			List<UIElement> lsdatari = new List<UIElement>();
			List<UIElement> lsfoto = new List<UIElement>();
			// Grid, selection and line elements are collected here and removed after the loop,
			// because removing from Children while enumerating it would break the enumeration;
			// date elements are only collected, so they stay on the canvas as obstacles.
			foreach (UIElement el in ((Canvas)(brdCanvas.Child)).Children)
			{
				if (el is griglia)
				{
					lsdatari.Add(el);
				}
				if (el is BRDSelect)
				{
					lsdatari.Add(el);
				}
				if (el is Line)
				{
					lsdatari.Add(el);
				}
				if (el is ZentazoElement)
				{
					if (((ZentazoElement)el).GetDatario() != null)
					{
						lsfoto.Add(el);
					}
				}
			}
			foreach (UIElement el in lsdatari)
			{
				((Canvas)(brdCanvas.Child)).Children.Remove(el);
			}
			// Surface centimetres become pixels as cm × DPIBase / 2.54; for example, 21 cm at a
			// DPIBase of 96 gives about 793.7 px.
			double W = Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54;
			double H = Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54;
			double posizione = 0;

			MESE = CommonData.Utility.GetNomeMesePagina(MeseCalendar, numMesiXpagina);
			bool b = false;
			// b selects the single large element.
			if (numMesiXpagina == 1)
			{
				b = true;
			}
			if (!b && numMesiXpagina == 13 && PageIndex > 0)
			{
				b = true;
			}
			// Orientation code for the descriptor: "0" here, "1" in the multi-month layouts and
			// "10" in the year grid, replaced by "2" or "3" from TipoCalendario whenever
			// calendarioHV is set.
			string orientamento = "0";
			if (calendarioHV)
			{
				if (TipoCalendario.SelectedIndex == 0)
				{
					orientamento = "2";
				}
				else
				{
					orientamento = "3";
				}
			}
			ZentazoElement hel;
			if (b)
			{
				// The descriptor is year;month;theme;notation;orientation;True from the current
				// cursors and combo selections; the Point(100, 100) start is overwritten once the
				// size is known.
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				// Fits the element into the surface minus 2.5 × distanzaCalendario and keeps its
				// ratio, first by width, then by clamping the height and recomputing the width.
				// With W=800, H=600, distance 20 and ratio 1.5, the width is 750 and the height
				// 500, under the 550 limit.
				double ratio = hel.GetRatio(true);
				hel.WidthContent = W - 2.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent / ratio;
				if (hel.HeightContent > (H - 2.5 * distanzaCalendario))
				{
					hel.HeightContent = (H - 2.5 * distanzaCalendario);
					hel.WidthContent = hel.HeightContent * ratio;
				}

				// Centred horizontally and bottom-aligned 1.5 distances above the edge; in the
				// example y = 600 − 30 − 500 = 70.
				hel.Position = new Point((2.5 * distanzaCalendario) / 2, H - 1.5 * distanzaCalendario - hel.HeightContent);
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();
				posizione = hel.Position.Y;
			}

			// Two squares of W/2 − 1.5d at x = d and x = 2d + width, one distance above the
			// bottom; with W=800 and d=20 each is 370 wide, at x 20 and 410, ending at 780 = W −
			// d.
			if (numMesiXpagina == 2)
			{
				orientamento = "1";
				if (calendarioHV)
				{
					if (TipoCalendario.SelectedIndex == 0)
					{
						orientamento = "2";
					}
					else
					{
						orientamento = "3";
					}
				}
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = W / 2 - 1.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent;
				hel.setDimDatario();
				hel.Position = new Point(distanzaCalendario, H - distanzaCalendario - hel.HeightContent);
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();

				// Advances the month cursor so the rebuilt descriptor carries the following month.
				nextMese();
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = W / 2 - 1.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent;
				hel.setDimDatario();
				hel.Position = new Point(2 * distanzaCalendario + hel.WidthContent, H - distanzaCalendario - hel.HeightContent);
				ArrangeDatarioSovrapposto(lsfoto, hel);
				posizione = H - distanzaCalendario - hel.HeightContent;

				hel.InvalidateArrange();
				hel.UpdateLayout();
			}
			else if (numMesiXpagina == 4)
			{
				// The 2x2 grid takes its side from the height, H/4 − 1.5d, and leaves a 2d gap
				// between the columns around the centre.
				orientamento = "1";
				if (calendarioHV)
				{
					if (TipoCalendario.SelectedIndex == 0)
					{
						orientamento = "2";
					}
					else
					{
						orientamento = "3";
					}
				}
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = H / 4 - 1.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent;
				hel.setDimDatario();
				hel.Position = new Point(W / 2 - hel.WidthContent - distanzaCalendario, H - 2 * (distanzaCalendario + hel.HeightContent));
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();
				// The left of this element is read back after arranging, so the month below it
				// shares its column even after an overlap shift.
				var xSinistra = Canvas.GetLeft(hel);

				nextMese();
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = H / 4 - 1.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent;
				hel.setDimDatario();
				hel.Position = new Point(W / 2 + distanzaCalendario, H - 2 * (distanzaCalendario + hel.HeightContent));
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();
				var xDestra = Canvas.GetLeft(hel);

				nextMese();
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = H / 4 - 1.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent;
				hel.setDimDatario();
				// The bottom row is exactly one side lower than the top row, so the rows touch.
				hel.Position = new Point(xSinistra, H - (2 * distanzaCalendario + hel.HeightContent));
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();

				nextMese();
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = H / 4 - 1.5 * distanzaCalendario;
				hel.HeightContent = hel.WidthContent;
				hel.setDimDatario();
				hel.Position = new Point(xDestra, H - (2 * distanzaCalendario + hel.HeightContent));
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();
			}
			else if (numMesiXpagina == 3)
			{
				orientamento = "1";
				if (calendarioHV)
				{
					if (TipoCalendario.SelectedIndex == 0)
					{
						orientamento = "2";
					}
					else
					{
						orientamento = "3";
					}
				}
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				// Three squares of (W − 2d)/3 placed edge to edge and centred at W/2 − 1.5w, W/2 −
				// w/2 and W/2 + w/2; with W=800 and d=20, w≈253.3 and x≈20, 273.3 and 526.7.
				double w = (W - 2 * distanzaCalendario) / 3;
				posizione = H - 4 * distanzaCalendario - w;
				hel.WidthContent = w;
				hel.HeightContent = w;
				hel.setDimDatario();
				hel.Position = new Point(W / 2 - w - w / 2, posizione);
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();

				nextMese();
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = w;
				hel.HeightContent = w;
				hel.setDimDatario();
				hel.Position = new Point((W - w) / 2, posizione);
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();

				nextMese();
				hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";" + NotazioneCalendario.SelectedIndex + ";" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
				hel.WidthContent = w;
				hel.HeightContent = w;
				hel.setDimDatario();
				hel.Position = new Point(W / 2 + w / 2, posizione);
				ArrangeDatarioSovrapposto(lsfoto, hel);
				hel.InvalidateArrange();
				hel.UpdateLayout();

				hel.InvalidateArrange();
				hel.UpdateLayout();
			}
			// Chooses the twelve-month year grid.
			b = false;
			if (numMesiXpagina == 12)
			{
				b = true;
			}
			if (!b && numMesiXpagina == 6 && PageIndex == 1)
			{
				b = true;
			}
			if (!b && numMesiXpagina == 13 && PageIndex == 0)
			{
				b = true;
			}
			if (b)
			{
				orientamento = "10";
				if (calendarioHV)
				{
					if (TipoCalendario.SelectedIndex == 0)
					{
						orientamento = "2";
					}
					else
					{
						orientamento = "3";
					}
				}
				int Year = AnnoCalendar;
				pbProgress.Maximum = numMesiXpagina;
				pbProgress.Value = 0;

				// The grid starts below mid-page with four columns of (W − 2d)/4 and a height of w
				// / 1.48. With W=800, H=600 and d=20, w=190 and h≈128.4, the columns sit at x 20,
				// 210, 400 and 590, and the first row at y=386.
				posizione = H / 2 + 3.5 * distanzaCalendario;
				double w = (W - 2 * distanzaCalendario) / 4;
				double h = w / 1.48;
				double y = posizione + 0.8 * distanzaCalendario;
				// fc counts the three rows and fr the four columns; y grows by one height per row,
				// so the rows touch.
				for (int fc = 0; fc < 3; fc++)
				{
					for (int fr = 0; fr < 4; fr++)
					{
						// The notation is fixed at 2 here, whatever NotazioneCalendario holds.
						hel = PManager.AggiungiElemento(AnnoCalendar + ";" + MeseCalendar + ";" + getTemaCalendario(TemaCalendario.SelectedIndex) + ";2;" + orientamento + ";True", new Point(100, 100), ZentazoElementType.Datario, "");
						pbProgress.PerformStep();
						hel.WidthContent = w;
						hel.HeightContent = h;
						hel.setDimDatario();
						if (fr == 0)
						{
							hel.Position = new Point(W / 2 - 2 * w, y);
							ArrangeDatarioSovrapposto(lsfoto, hel);
						}
						if (fr == 1)
						{
							hel.Position = new Point(W / 2 - w, y);
							ArrangeDatarioSovrapposto(lsfoto, hel);
						}
						if (fr == 2)
						{
							hel.Position = new Point(W / 2, y);
							ArrangeDatarioSovrapposto(lsfoto, hel);
						}
						if (fr == 3)
						{
							hel.Position = new Point(W / 2 + w, y);
							ArrangeDatarioSovrapposto(lsfoto, hel);
						}
						hel.InvalidateArrange();
						hel.UpdateLayout();
						// Runs after every element except the last, 11 times in all, so the grid
						// shows twelve consecutive months; the final advance happens at the end of
						// the method.
						if (fc != 2 || fr != 3)
							nextMese();
					}
					y += h;
				}
				// Uses the Year captured before the loop, so the result does not depend on how the
				// eleven nextMese calls changed AnnoCalendar.
				AnnoCalendar = Year - 1;
				MESE = "GEN-DIC";
			}
			// Six months on the first page places nothing and labels the page "Fronte", which also
			// skips the closing advance.
			if (numMesiXpagina == 6 && PageIndex == 0)
			{
				MESE = "Fronte";
			}

			// Moves the cursor once more, so the next page starts after the last month placed.
			if (MESE != "Fronte")
			{
				nextMese();
			}

			Libro.Pagine[PageIndex].DesMese = MESE;
		}

		/// <summary>
		/// Pushes el right and down in 25 px steps in one pass over the kept elements. A coordinate
		/// shifts when its distance, truncated to an int, is at most the shift so far, so at zero
		/// only a match within 1 px triggers, and the tolerance widens with each step. For example,
		/// an existing element at (100,100) moves a new one from (100,100) to (125,125). Elements
		/// added in the same CreaPaginaCalendario call are not in the list, so they never push each
		/// other.
		/// </summary>
		private static void ArrangeDatarioSovrapposto(List<UIElement> lsdatari, ZentazoElement el)
		{
			int shiftX = 0;
			int shiftY = 0;
			// The list can only hold ZentazoElement items, because the caller fills it with those
			// whose GetDatario() is not null. Any other type would make this cast throw.
			foreach (ZentazoElement fotal in lsdatari)
			{
				if ((int)(Math.Abs((fotal.Position.X) - (el.Position.X + shiftX))) <= shiftX)
				{
					shiftX += 25;
				}
				if ((int)(Math.Abs((fotal.Position.Y) - (el.Position.Y + shiftY))) <= shiftY)
				{
					shiftY += 25;
				}
			}
			if ((shiftX + shiftY) > 0)
			{
				el.Position = new Point(el.Position.X + shiftX, el.Position.Y + shiftY);
			}
		}

		/// <summary>
		/// Resets a freshly imported book by trimming it to the template's pages, clearing the
		/// XAML, optionally adding a photo frame and title to the cover, and marking every page
		/// SCONOSCUTO with the App.IsBrivobex logo flag.
		/// </summary>
		public void LoadLibroNuovo()
		{
			//dopo aver importato il modello del nuovo libro procedo con la creazione dei modelli di copertina e delle pagine
			//imposto le dimensioni del libro nel caso il LoadModelloLibro non avesse già provveduto (controllo nel for nel caso il template avesse infoaggiutive si deve fare un sovradimensionamento)
			setDimensionBook(1);
			if (TemaLibro != null)
			{
				// Removes pages from the end, so the first ListaPagine.Count pages remain; a book
				// that is already shorter is left as is.
				while (Libro.Pagine.Count > TemaLibro.ListaPagine.Count)
				{
					Libro.Pagine.RemoveAt(Libro.Pagine.Count - 1);
				}
			}

			//svuoto i contenuti delle pagine
			Libro.Copertina.XAML = XamlCanvasVuoto;
			// An empty string, not the empty canvas: the loop below fills it unless the frame
			// branch copies the cover XAML here.
			Libro.Pagine[0].XAML = "";
			//inserisco il segnaposto per le foto se richiesto
			if (FrameWithLayout)
			{
				// The frame is the sheet size plus 0.5 cm each way, in pixels, centred on the
				// surface; a 20 × 15 cm sheet at DPIBase 96 gives about 774.8 × 585.8 px.
				double larghezza = (Libro.Copertina.Modello.FoglioCM.Width + 0.5) * DPIBase / 2.54;
				double altezza = (Libro.Copertina.Modello.FoglioCM.Height + 0.5) * DPIBase / 2.54;

				double W = Libro.Copertina.Modello.SuperficieCM.Width * DPIBase / 2.54;
				double H = Libro.Copertina.Modello.SuperficieCM.Height * DPIBase / 2.54;

				ZentazoSegnaPosto hsp = PManager.AggiungiSegnaposto(new Point((W - larghezza) / 2, (H - altezza) / 2), new Size(larghezza, altezza));
				if (FrameBlackAndWhite)
				{
					hsp.NomeEffect = "Monocromatico";
					hsp.MediaEffect = new Monocromatico();
				}

				// aggiunta della scritta centrata al centro del foglio
				if (TextTitle != null)
				{
					ZentazoElement text = PManager.AggiungiTextPath(ElementManager.TextTitleDefault, TextTitle.GetLocationPixel(DPIBase), ZentazoElementType.Text, 1, new FontFamily("Arial"), TextTitle.GetValorePixel(TextTitle.TypeDimension.HorizontalSize, DPIBase), TextTitle.GetValorePixel(TextTitle.TypeDimension.VerticalSize, DPIBase), TextTitle.GetBrush(TextTitle.TypeBrush.Color), TextTitle.GetBrush(TextTitle.TypeBrush.ColorBorder), AlignmentX.Center);
					text.ImpostaHW(TextTitle.GetValorePixel(TextTitle.TypeDimension.HorizontalSize, DPIBase), TextTitle.GetValorePixel(TextTitle.TypeDimension.VerticalSize, DPIBase));
					text.SetManager(PManager);
				}
				//aggiungo il segnaposto
				if (chkSegnaposto.IsChecked != true)
					chkSegnaposto.IsChecked = true; //<-- genera l'aggiunta del frame per le foto

				// Saved after the checkbox change, so the XAML shows the canvas as that change
				// left it; the cover and page 0 get the same string.
				Libro.Copertina.XAML = XamlWriter.Save(((Canvas)brdCanvas.Child));
				Libro.Pagine[0].XAML = Libro.Copertina.XAML;
			}

			//configurazione delle copertine differenziale tra Scatolati e standard
			Libro.Copertina.IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;
			Libro.Copertina.PageStato = IStatoPage.SCONOSCUTO;
			// Any cover type other than "fixed", compared in lower case, takes page 0's model; a
			// null Property keeps the current model.
			if (Libro.Property != null && Libro.Property.TipoCopertina.ToLower() != "fixed")
			{
				Libro.Copertina.Modello = Libro.Pagine[0].Modello;
			}
			DorsoWidth(0);
			TorvoLin.Manager.SyncManager manager = new TorvoLin.Manager.SyncManager();
			foreach (PageBase page in Libro.Pagine)
			{
				// Fills every page left empty, including page 0 when no frame was added.
				if (String.IsNullOrEmpty(page.XAML))
				{
					page.XAML = XamlCanvasVuoto;
				}
				page.IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;
				page.PageStato = IStatoPage.SCONOSCUTO;
			}

			setDimensionBook(0);

		}

		/// <summary>
		/// Re-enables hit testing if it was off and resets the progress bar. It then shows
		/// brdChiedi with a 500 ms fade-in when both list files are missing and there are no
		/// arguments, or when the photo list is empty; otherwise it hides it.
		/// </summary>
		private void OpenPannelloFoto()
		{
			if (!IsHitTestVisible)
			{
				IsHitTestVisible = true;
				pbProgress.Visualizza(Visibility.Collapsed);
				maskCopertina.IsHitTestVisible = false;
				pbProgress.Value = 0;
			}

			// This branch is taken even if photos are loaded, as long as both list files are
			// missing and there are no arguments.
			if (!(System.IO.File.Exists(Path.Combine(App.ActiveOrdine.DirectoryBase, "listaFoto.xml")) || File.Exists(Path.Combine(App.ActiveOrdine.DirectoryBase, "listaPDF.xml"))) && App.Args.Length == 0)
			{
				//il file listaFoto.xml non esiste e sono in una nuova istanza di composer senza argomenti
				if (!((Libro.IsCalendario || Libro.IsAgenda) || Libro.Pagine[0] is FaceOff))
					BCompoaser.IsChecked = true;
				brdChiedi.Visibility = Visibility.Visible;
				DoubleAnimation opacity = new DoubleAnimation();
				opacity.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
				opacity.From = 0;
				opacity.To = 1;
				((Border)brdChiedi.Child).BeginAnimation(OpacityProperty, opacity);
			}
			else if (((FotosVM)LBFotos.DataContext).Fotos.Count > 0)
			{
				brdChiedi.Visibility = Visibility.Collapsed;
			}
			else
			{
				if (!((Libro.IsCalendario || Libro.IsAgenda) || Libro.Pagine[0] is FaceOff))
					BCompoaser.IsChecked = true;

				//il brdChiedi mostra l'immagine con le spiegazioni delle funzioni ammissibili in questo pannello
				brdChiedi.Visibility = Visibility.Visible;
				DoubleAnimation opacity = new DoubleAnimation();
				opacity.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
				opacity.From = 0;
				opacity.To = 1;
				((Border)brdChiedi.Child).BeginAnimation(OpacityProperty, opacity);
			}

			// Runs after the overlay choice and checks BCompoaser for any book type before
			// selecting the preflight page's miniature.
			if (IDPaginaPreflight >= 0)
			{
				// se devo aprire il preflight forzo il check di pagina
				BCompoaser.IsChecked = true;
				Miniature.SelezionaMiniatura(IDPaginaPreflight);
			}
		}
	}
}
