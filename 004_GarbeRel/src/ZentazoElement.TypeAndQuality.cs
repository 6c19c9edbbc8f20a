/*
 * Keeps an element's effects, child visuals and quality checks in step with its state. Effect data
 * moves both ways between the element and a ZentazoSegnaPosto placeholder: SetDataEffectFromHS
 * first clears everything through EliminaEffetto, then reapplies the effect through
 * ApplicaEffetto. Setting TypeElement keeps the child visual that fits the type and detaches the
 * others, and setting NomeSegnaposto hides or shows the matching placeholder on the parent Canvas.
 * The quality members compare the source's pixel count (WidthPxReali × HeightPxReali, reduced by
 * RectCrop) with the pixels the printed size needs at the Manager's QualityFoto or QualityPage
 * density. The thumb members size and show the selection handles for the current zoom, theme lock
 * and cut-margin state.
 */
using CommonData;
using FolderBrowser;
using FxTool;
using FxTool.DataModel;
using ImageMagick;
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace GarbeRel
{
	/// <summary>
	/// Logica di interazione per ZentazoElement.xaml
	/// </summary>
    public partial class ZentazoElement : UserControl
    {
		#region Gestione connessione effetto su HS
		/// <summary>
		/// Copies the applied effect onto the placeholder; with no effect name it returns at once
		/// and the placeholder keeps its earlier data.
		/// </summary>
		public void SetDataEffectToHS(ZentazoSegnaPosto hs)
		{
			if (this.EffettoApplicato == null) return;
			if (this.EffettoApplicato == "") return;
			hs.NomeEffect = this.EffettoApplicato;

			// The colour string and brush are copied only for a SolidColorBrush, so gradient or
			// image borders leave ColoreBordo and BrushBorder as they were.
			if (this.CorniceUp.getInnerFirst().BorderBrush is SolidColorBrush)
			{
				hs.ColoreBordo = this.CorniceUp.getInnerFirst().BorderBrush.ToString();
				hs.BrushBorder = this.CorniceUp.getInnerFirst().BorderBrush;
			}
			// Each side is multiplied by 2.54/9.6, which is the same as dividing by 96 and
			// multiplying by 25.4; a 9.6-unit side is stored as 2.54.
			hs.ThicknessBorder = new Thickness((this.CorniceUp.getInnerFirst().BorderThickness.Left * 2.54 / 9.6), (this.CorniceUp.getInnerFirst().BorderThickness.Top * 2.54 / 9.6), (this.CorniceUp.getInnerFirst().BorderThickness.Right * 2.54 / 9.6), (this.CorniceUp.getInnerFirst().BorderThickness.Bottom * 2.54 / 9.6));
			hs.MarginBorder = this.GetElementoImage().Margin;
			// The Effect object itself is handed over, so the placeholder and the image share one
			// instance.
			hs.MediaEffect = this.ElementoImage.Effect;

		}
		/// <summary>
		/// Rebuilds the effect from the placeholder; with no effect name it returns before anything
		/// on the element is cleared.
		/// </summary>
		public void SetDataEffectFromHS(ZentazoSegnaPosto hs)
		{

			if (hs.NomeEffect == null) return;
			if (hs.NomeEffect == "") return;
			// Clears every current effect, linked element and reflection first, so the effect from
			// the placeholder is applied to a clean element.
			this.EliminaEffetto("");
			InfoTopEffect info = new InfoTopEffect();
			info.Effect = hs.MediaEffect;
			info.DisplayName = hs.NomeEffect;
			info.ThicknessBorder = hs.ThicknessBorder;
			info.BrushBorder = hs.BrushBorder;
			if (hs.ColoreBordo != null && hs.ColoreBordo != "")
				info.Colore = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hs.ColoreBordo);
			this.ApplicaEffetto(info);

		}
		#endregion
		#region Gestione dei linked element
		/// <summary>
		/// Removes from the parent canvas every element that shares this element's link name, then
		/// clears the name; nothing happens when there is no link name.
		/// </summary>
		public void ResetLinked()
		{
			if (this.NomeLink == null) return;
			if (this.NomeLink == "") return;
			foreach (ZentazoElement el in Manager.GetElementiLinked(this.NomeLink))
			{
				el.IsSelected = false;
				// Clearing the placeholder name runs the NomeSegnaposto setter, which casts Parent
				// to Canvas, so it must happen while the element is still on the canvas, before
				// the Remove below.
				el.NomeSegnaposto = "";
				Manager.CVSParent.Children.Remove(el);
			}
			this.NomeLink = "";
		}
		#endregion
		/// <summary>
		/// Clears the effect state in a fixed order: linked elements, design, reset button, control
		/// effect, frame, reflection, then the child effects chosen by the effect name.
		/// </summary>
		public void EliminaEffetto(string effect, TagFxFamiglia tag = TagFxFamiglia.UnTaggeabile)
		{
			ResetLinked();
			ResetDesign(tag);
			if (this.brdUp != null)
				this.brdUp.TFxReset.Visibility = Visibility.Hidden;
			EffettoApplicato = "";
			this.Effect = null;
			// The frame is switched off only for the default untaggable tag; a tagged reset keeps
			// CorniceAttiva as it is.
			if (tag == TagFxFamiglia.UnTaggeabile) this.CorniceAttiva = false;
			applicariflesso(false);
			// An empty name clears the effects on the text, calendar and image children,
			// "regolazionecolore" clears only the image, and any other name leaves the child
			// effects in place.
			if (effect == "")
			{
				if (ElementoTesto != null) ElementoTesto.Effect = null;
				if (Datario != null) Datario.Effect = null;
				ElementoImage.Effect = null;
			}
			else if (effect == "regolazionecolore")
			{
				ElementoImage.Effect = null;
			}
			TagFxApplicato = TagFxApp.Nessuno;
			// The Manager is told which effect was removed, whatever the name, and the redraw
			// comes last so it shows the final state.
			Manager.DeleteEffectEseguito(effect);
			this.Refresh();
		}
		/// <summary>
		/// The parameter is not used; the result is always the image's current effect, or null.
		/// </summary>
		public Effect GetEffetto(string effect = "")
		{
			if (this.ElementoImage.Effect != null)
				return this.ElementoImage.Effect;
			else
				return null;
		}

		#region Gestione Reset Effetti
		/// <summary>
		/// Walks down the nested Grids under the first Border of grid, always through Children[0],
		/// and unwraps the first Grid that carries an Effect. Only that one layer is removed on
		/// each call. The walk stops when a Grid's first child is an Image, so that innermost Grid
		/// is never tested for an effect.
		/// </summary>
		public void ResetEffetti()
		{
			
			Grid g = (Grid)((Border)grid.Children[0]).Child;
			Grid Trovato = null;
			while (!(g.Children[0] is Image))
			{
				if (g.Effect != null)
				{
					Trovato = g;
					break;
				}
				g = (Grid)(g.Children[0]);
			}
			if (Trovato != null)
			{
				// The child is taken out of the effect Grid before it is put into the parent,
				// because a WPF element can have only one logical parent and inserting it while
				// still attached throws.
				g = (Grid)(Trovato.Children[0]);
				Trovato.Children.RemoveAt(0);
				if (Trovato.Parent is Grid)
				{
					Grid GParente = (Grid)(Trovato.Parent);
					GParente.Children.RemoveAt(0);
					GParente.Children.Insert(0, g);
				}
				// When the effect Grid sits directly under the Border, Child is set to null first,
				// which drops the old Grid, and then set to the inner Grid.
				if (Trovato.Parent is Border)
				{
					Border GParente = (Border)(Trovato.Parent);
					GParente.Child = null;
					GParente.Child = g;
				}

			}
		}
		#endregion
		public TypeTaglio TaglioMargini { get; set; }
		/// <summary>
		/// Converts the content grid size to centimetres at DPIBase: width × 2.54 / DPIBase, so 600
		/// units at a DPIBase of 300 give 5.08 cm.
		/// </summary>
		public Size DimCM { get { return CommonData.Utility.SizeSafe(grid.Width * 2.54 / DPIBase, grid.Height * 2.54 / DPIBase); } }
        public ZentazoElementType TypeElement
        {
            get
            {
                return _TypeElement;
            }
            set
            {
                // Every assignment, even of the same value, runs RefreshTypeElement again.
                _TypeElement = value;
                RefreshTypeElement();
            }
        }
        /// <summary>
        /// Makes the child visuals fit the current type: the visual that belongs to the type is
        /// made visible and the others are detached from their parent Grid. LockElement is reset
        /// first, so only WeekElement and NoteElement end up locked. Nothing in this method puts a
        /// detached child back.
        /// </summary>
        private void RefreshTypeElement()
        {
            LockElement = false;
            switch (TypeElement)
            {
                case ZentazoElementType.Foto:
                case ZentazoElementType.PDF:
                    ElementoImage.Visibility = Visibility.Visible;
                    if (TextDecoretor != null)
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    if (TextPathInfo != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    if (ElementoTesto != null)
                        ((Grid)ElementoTesto.Parent).Children.Remove(ElementoTesto);
                    if(NoteElement!= null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    break;
                case ZentazoElementType.Text:
                    ElementoImage.Visibility = Visibility.Collapsed;
                    if (ElementoTesto != null)
                        ElementoTesto.Visibility = Visibility.Visible;
                    // The text decorator is shown only on an element that is not blocked.
                    if (!Bloccato)
                        TextDecoretor.Visibility = Visibility.Visible;
                    if (TextPathInfo != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    if (NoteElement != null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    if (TextPathInfo != null && TextPathInfo.Parent != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    break;
                case ZentazoElementType.FotoText:
                    ElementoImage.Visibility = Visibility.Visible;
                    if (ElementoTesto != null)
                        ElementoTesto.Visibility = Visibility.Visible;
                    if (TextDecoretor != null)
                    {
                        TextDecoretor.Visibility = Visibility.Hidden;
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    }
                    if (TextPathInfo != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    if (NoteElement != null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    if (TextPathInfo != null && TextPathInfo.Parent != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    break;
                case ZentazoElementType.Datario:
                    ElementoImage.Visibility = Visibility.Hidden;
                    if (TextDecoretor != null)
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    if (ElementoTesto != null)
                        ((Grid)ElementoTesto.Parent).Children.Remove(ElementoTesto);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    if (NoteElement != null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (Datario != null)
                        Datario.Visibility = Visibility.Visible;
                    if (TextPathInfo != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    break;
                case ZentazoElementType.WeekElement:
                    ElementoImage.Visibility = Visibility.Hidden;
                    if (ElementoTesto != null)
                        ElementoTesto.Visibility = Visibility.Collapsed;
                    if (TextDecoretor != null)
                    {
                        TextDecoretor.Visibility = Visibility.Hidden;
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    }
                    if (ElementoTesto != null)
                        ((Grid)ElementoTesto.Parent).Children.Remove(ElementoTesto);
                    if (NoteElement != null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        WeekElement.Visibility = Visibility.Visible;
                    if (TextPathInfo != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    LockElement = true;
                    break;
                case ZentazoElementType.NoteElement:
                    ElementoImage.Visibility = Visibility.Hidden;
                    if (TextDecoretor != null)
                    {
                        TextDecoretor.Visibility = Visibility.Hidden;
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    }
                    if (ElementoTesto != null)
                        ElementoTesto.Visibility = Visibility.Collapsed;
                    if (ElementoTesto != null)
                        ((Grid)ElementoTesto.Parent).Children.Remove(ElementoTesto);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    if (NoteElement != null)
                        NoteElement.Visibility = Visibility.Visible;
                    if (TextPathInfo != null)
                        ((Grid)TextPathInfo.Parent).Children.Remove(TextPathInfo);
                    LockElement = true;
                    break;
                case ZentazoElementType.TextPathInfo:
                    // For the text-path types only TextPathInfo is shown; ElementoImage keeps
                    // whatever visibility it had.
                    TextPathInfo.Visibility = Visibility.Visible;
                    if (TextDecoretor != null)
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    if (NoteElement != null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (ElementoTesto != null)
                        ((Grid)ElementoTesto.Parent).Children.Remove(ElementoTesto);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    break;
                case ZentazoElementType.TextPathTitle:
                case ZentazoElementType.TextPathDorso:
                    TextPathInfo.Visibility = Visibility.Visible;
                    if (TextDecoretor != null)
                    {
                        TextDecoretor.Visibility = Visibility.Hidden;
                        ((Grid)TextDecoretor.Parent).Children.Remove(TextDecoretor);
                    }
                    if (NoteElement != null)
                        ((Grid)NoteElement.Parent).Children.Remove(NoteElement);
                    if (ElementoTesto != null)
                        ((Grid)ElementoTesto.Parent).Children.Remove(ElementoTesto);
                    if (Datario != null)
                        ((Grid)Datario.Parent).Children.Remove(Datario);
                    if (WeekElement != null)
                        ((Grid)WeekElement.Parent).Children.Remove(WeekElement);
                    break;
                // These types change nothing except the LockElement reset above, so they end
                // unlocked.
                case ZentazoElementType.TextPathFronte:
                    break;
                case ZentazoElementType.TextPathGiustifica:
                    break;
                case ZentazoElementType.TextPathInferiore:
                    break;
                case ZentazoElementType.TextPath7:
                    break;
                case ZentazoElementType.PDFSoloColore:
                    break;
            }
            // Hit testing follows the lock only for an element that is not blocked; a blocked
            // element keeps its current IsHitTestVisible value.
            if (!Bloccato)
                IsHitTestVisible = !LockElement;
        }
        /// <summary>
        /// Hides the image, text and decorator without detaching them, unlike RefreshTypeElement.
        /// </summary>
        public void EliminaDecorator()
        {
            ElementoImage.Visibility = Visibility.Hidden;
            if (ElementoTesto != null)
                ElementoTesto.Visibility = Visibility.Hidden;
            TextDecoretor.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// A colour other than Transparent swaps the photo for a tinted shape: CorniceUp is sized
        /// to the content, filled with the colour and masked by a brush built from the source
        /// image. Its borders are zeroed and the image is hidden. Colors.Transparent is #00FFFFFF,
        /// so another fully clear colour such as #00000000 is not equal to it and still takes the
        /// tint branch.
        /// </summary>
        public Color AlphaBrush
        {
            set
            {
                this.alphaBrush = value;
                if (alphaBrush != Colors.Transparent)
                {
                    CorniceUp.Width = CommonData.Utility.DimSafe(this.WidthContent);
                    CorniceUp.Height = CommonData.Utility.DimSafe(this.HeightContent);
                    CorniceUp.Background = new SolidColorBrush(this.alphaBrush);
                    CorniceUp.OpacityMask = this.createImage(this.PathSource, false);
                    CorniceUp.getFirst().BorderThickness = new Thickness(0);
                    CorniceUp.getInnerFirst().BorderThickness = new Thickness(0);
                    CorniceUp.getInnerSecond().BorderThickness = new Thickness(0);
                    CorniceUp.Visibility = Visibility.Visible;
                    ElementoImage.Visibility = Visibility.Hidden;
                }
                else
                {
                    CorniceUp.OpacityMask = null;
                    CorniceUp.Visibility = Visibility.Hidden;
                    ElementoImage.Visibility = Visibility.Visible;
                }
            }
            get
            {
                return alphaBrush;
            }
        }
        public bool EffettoAttivo { get; set; } = false;
        public bool PolaroidAttiva { get; set; } = false;
        public bool FileMancante { get; set; } = false;
        /// <summary>
        /// The source image size in pixels; the quality checks, GetCropSize and the NomeSegnaposto
        /// setter all read these two values.
        /// </summary>
        public double WidthPxReali { get; set; }
        public double HeightPxReali { get; set; }
        public double WidthPxSReali { get; set; }
        public double HeightPxSReali { get; set; }
        public double WidthPxShow { get; set; }
        public double HeightPxShow { get; set; }
        public double XPxShow { get; set; }
        public double YPxShow { get; set; }
        /// <summary>
        /// The content size is the size of grid itself, passed through DimSafe; DimCM and so every
        /// quality check depends on it.
        /// </summary>
        public double WidthContent
        {
            get
            {
                return grid.Width;
            }
            set
            {
                grid.Width = CommonData.Utility.DimSafe(value);
            }
        }
        public double HeightContent
        {
            get
            {
                return grid.Height;
            }
            set
            {
                grid.Height = CommonData.Utility.DimSafe(value);
            }
        }
        /// <summary>
        /// When a name is assigned, the placeholder with the new name is hidden. When the name is
        /// cleared, the element goes back to its source aspect ratio and the old placeholder is
        /// shown again. Going straight from one name to another hides the new placeholder and
        /// leaves the old one as it was.
        /// </summary>
        public string NomeSegnaposto
        {
            get
            {
                return _NomeSegnaposto;
            }
            set
            {
                string Oldvalue = value;
                // An earlier value of null also counts as different from "", so Oldvalue becomes
                // null and the ratio step below is skipped.
                if (value == "" & _NomeSegnaposto != "")
                {
					Oldvalue = _NomeSegnaposto;
					if (Oldvalue != null && value == "")
					{
						LockLayout = LockType.None;
						// aggiorno il ratio in base alla grandezza reale dell'immagine sorgente
						ratio = this.WidthPxReali / this.HeightPxReali;
						this.HeightContent = this.WidthContent / ratio;
						this.DirtySource(false);
					}
				}
                _NomeSegnaposto =value;
                if (Oldvalue != "")
                {
                    // Parent must be a Canvas: the placeholder is looked up by name in its
                    // namescope.
                    ZentazoSegnaPosto hs = (ZentazoSegnaPosto)((Canvas)this.Parent).FindName(Oldvalue);
                    if (hs != null)
                        if (_NomeSegnaposto != "")
                            hs.Visualizza(System.Windows.Visibility.Collapsed);
                        else
                            hs.Visualizza(System.Windows.Visibility.Visible);
                }
            }
        }
        /// <summary>
        /// Every new crop marks the source dirty. The quality checks take X and Y as the start and
        /// Width and Height as the end of the crop in the 0–1 range, so the full image is (0, 0, 1,
        /// 1).
        /// </summary>
        public Rect RectCrop
        {
            get
            {
                return rectCrop;
            }
            set
            {
                rectCrop = value;
                this.DirtySource(false);
            }
        }
        /// <summary>
        /// Returns a plain pixel count (not millions) needed to print DimCM at QualityFoto pixels
        /// per inch, first setting the quality to 100 when it is zero. For 10×15 cm: 393.7 × 590.6
        /// ≈ 232,500 pixels.
        /// </summary>
        public double MegaPixelFoto()
        {
            if (this.Manager.QualityFoto == 0)
                this.Manager.QualityFoto = 100;
            return this.DimCM.Width * Manager.QualityFoto / 2.54 * (DimCM.Height * Manager.QualityFoto / 2.54);
        }
        /// <summary>
        /// The same count as MegaPixelFoto at QualityPage, which defaults to 300. If there is no
        /// Manager, a new Smart one is created and kept. For 10×15 cm: 1181.1 × 1771.7 ≈ 2.09
        /// million pixels.
        /// </summary>
        private double MegaPixelPage
        {
            get
            {
                if (this.Manager == null)
                    Manager = new ElementManager(TipiComposizione.Smart);
                if (this.Manager.QualityPage == 0)
                    this.Manager.QualityPage = 300;
                return this.DimCM.Width * Manager.QualityPage / 2.54 * DimCM.Height * Manager.QualityPage / 2.54;
            }

        }
        public bool VerificaQuality
        {

            get
            {
                // Clip art never reports a quality problem.
                if (this.IdClipArt != 0) return false;
                double PixRealiTot = this.WidthPxReali * this.HeightPxReali;
                if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
                    PixRealiTot = ((int)(rectCrop.Width * WidthPxReali) - (int)(rectCrop.X * this.WidthPxReali)) * ((int)(rectCrop.Height * HeightPxReali) - (int)(rectCrop.Y * HeightPxReali));
                // True means a shortfall: the print needs more pixels than the source has after
                // cropping. A 2000×1500 source (3 million) at 10×15 cm and 100 gives false.
                return this.MegaPixelFoto() > PixRealiTot;
            }
        }
        /// <summary>
        /// Opens the source file with Magick.NET only for a single photo that is not clip art, and
        /// disposes the image at once. The result is the profile name and the colour space joined
        /// by a space. With no embedded profile the name part is empty, which leaves a leading
        /// space.
        /// </summary>
        public string ProfiloColore()
        {
            string Ret = "";
			if (PathSource != "" && IsMultiFoto == false && IdClipArt == 0)
			{
				using (MagickImage image = new MagickImage(this.PathSource))
				{
					Ret = (image.GetColorProfile()?.Name ?? "") + " " + image.ColorSpace.ToString();
				}
			}
            return Ret;
        }
        /// <summary>
		/// compone la dimensione finale del crop come verrà risoluto alla msdimensione.
		/// yè infatti calctola che la dimensione finale risultante e compatibile conrispetto
		/// alla dimenzione reale della foto in bas a se la risuluzione sorgente è maggiore o inferiore 
		/// alla dimensione di visualizzazione.
		/// </summary>
		public Size GetCropSize
        {
            get
            {
                // The shown width is kept and the height is derived from it through the source
                // ratio; either branch does the same, so HeightPxShow is never used. For a
                // 1200-wide view of a 4000×3000 source, YNew is 900, and since 1.08 million is
                // less than 12 million, the source size is returned.
                double XNew = this.WidthPxShow;
                double YNew = this.HeightPxShow;
                double RatioSorgente = WidthPxReali / HeightPxReali;
                if (WidthPxReali > HeightPxReali)
                    YNew = XNew / RatioSorgente;
                else
                    YNew = XNew / RatioSorgente;
                if (XNew * YNew > WidthPxReali * HeightPxReali)
                    return CommonData.Utility.SizeSafe(XNew, YNew);
                else
                    return CommonData.Utility.SizeSafe(WidthPxReali, HeightPxReali);
            }
        }
        public bool QualityTolerance(double tolerance)
        {
            // Values above 1 are read as percentages, so 10 becomes 0.1; exactly 1 stays as 1 and
            // means 100%.
            if (tolerance > 1)
                tolerance /= 100;
            double PixRealiTot = this.WidthPxReali * this.HeightPxReali;
            if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
                PixRealiTot = ((int)(rectCrop.Width * WidthPxReali) - (int)(rectCrop.X * this.WidthPxReali)) *
                    ((int)(rectCrop.Height * HeightPxReali) -
                    (int)(rectCrop.Y * HeightPxReali));
            // Result is the available pixels over the required pixels, minus 1. With any surplus
            // (Result > 0) there is no problem, and an exact match gives 0, which never exceeds
            // the tolerance. For 200,000 available against 232,500 required, Result ≈ −0.14, so a
            // tolerance of 10 returns true. Unlike VerificaQuality, clip art is not excluded here.
            double Result = PixRealiTot / this.MegaPixelFoto() - 1;
            if (Result > 0)
                return false;
            return Math.Abs(Result) > tolerance;
        }
        public bool VerificaQualityPage
        {
            get
            {
                double PixRealiTot = this.WidthPxReali * this.HeightPxReali;
                if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
                    PixRealiTot = ((int)(rectCrop.Width * WidthPxReali) - (int)(rectCrop.X * this.WidthPxReali)) *
                        ((int)(rectCrop.Height * HeightPxReali) -
                        (int)(rectCrop.Y * HeightPxReali));
                // The sense is the opposite of VerificaQuality: true here means the source has
                // more pixels than the page density needs.
                return MegaPixelPage < PixRealiTot;
            }
        }
        /// <summary>
        /// Dimensiona in base al fattore di Zoom le icone delle telle,
        /// multiplicandole o dividendole in base al parametro
        /// </summary>
        /// <param name="dividi"> Se è false ingigantisce se true dividi</param>
        private void DimensionaThumbs(bool dividi)
        {
            // Without the rotation thumb the handles do not exist yet, and a zero zoom would
            // divide by zero below.
            if (TRotazione == null)
                return;
            if (this.Manager.ZoomFactor == 0)
                return;
            double ntime = this.Manager.ZoomFactor;
            if (dividi)
                ntime = 1 / ntime;
            // These sizes are multiplied, so a call with dividi false followed by one with dividi
            // true at the same zoom brings them back.
            brdUp.TXTXY.Height *= ntime;
            brdUp.TXTXY.Width *= ntime;
            TXTWH.Height *= ntime;
            TXTWH.Width *= ntime;
            TTopLeft.Width *= ntime;
            TTopLeft.Height *= ntime;
            TTopRight.Width *= ntime;
            TTopRight.Height *= ntime;
            TBottomLeft.Width *= ntime;
            TBottomLeft.Height *= ntime;
            TBottomRight.Width *= ntime;
            TBottomRight.Height *= ntime;
            TTaglio.Height *= ntime;
            // These icons are assigned, not scaled: ntime / 1.4 is read as centimetres and
            // converted at DPIBase. A factor of 1.4 gives 1 cm, which is DPIBase / 2.54 units.
            double NewDim = ntime;
            NewDim /= 1.4;
            TRotazione.Height = TRotazione.Width = NewDim * DPIBase / 2.54;
            TCestino.Width = TCestino.Height = TOpzioni.Width = TOpzioni.Height = brdUp.TFxReset.Width = brdUp.TFxReset.Height = brdUp.TStcLay.Width = brdUp.TStcLay.Height = NewDim * DPIBase / 2.54;
            snpulsanti.BEffect.Width *= ntime;
            snpulsanti.BEffect.Height *= ntime;
            snpulsanti.BFrame.Width *= ntime;
            snpulsanti.BFrame.Height *= ntime;
            ((Viewbox)((Grid)snpulsanti.Content).Children[1]).Width *= ntime;
            ((Viewbox)((Grid)snpulsanti.Content).Children[1]).Height *= ntime;
            // On a locked theme the resize corners are hidden for every type except text.
            if (ElementManager.IsTemaComposition && ElementManager.IsTemaLockato && TypeElement != ZentazoElementType.Text)
            {
                TTopLeft.Visibility = Visibility.Hidden;
                TTopRight.Visibility = Visibility.Hidden;
                TBottomLeft.Visibility = Visibility.Hidden;
                TBottomRight.Visibility = Visibility.Hidden;
            }
            if (this.ViewTemplate != null)
            {
                // The margin works out to 15% of the shorter side: 200 gives 140, then (200 − 140)
                // / 2 = 30. P can be negative only for a negative size, and then 5 is used.
                double P = Math.Min(this.WidthContent, this.HeightContent) * 0.7;
                P = (Math.Min(this.WidthContent, this.HeightContent) - P) / 2;
                if (P < 0)
                    P = 5;
                this.ViewTemplate.Margin = new Thickness(P);
            }
        }

        public void ShowResetEffect()
        {
            // The button is only ever made visible here, when an effect, mask, frame or effect
            // name is present. Hiding it is left to other code, except in design mode, which
            // always hides it.
            if (GetElementoImage().Effect != null || this.PathMaschera != "" || this.PathCornice != "" || !String.IsNullOrEmpty(this.EffettoApplicato))
            {
                brdUp.TFxReset.Visibility = Visibility.Visible;
            }
            if (ElementManager.IsDesignComposition)
            {
                brdUp.TFxReset.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Metodo per visualizzare o nascondere i Thumb di selezione dell'elemento
        /// </summary>
        /// <param name="visibility"></param>
        public void ShowThumbs(Visibility visibility)
        {
            if (TRotazione == null)
                return;
            TRotazione.Visibility = visibility;
            TTopLeft.Visibility = visibility;
            TTopRight.Visibility = visibility;
            TBottomLeft.Visibility = visibility;
            TBottomRight.Visibility = visibility;
            TCestino.Visibility = visibility;
            // A locked theme hides the corners even when the thumbs are being shown, except in
            // design mode.
            if (ElementManager.IsTemaComposition && ElementManager.IsTemaLockato && !ElementManager.IsDesignComposition)
            {
                TTopLeft.Visibility = Visibility.Hidden;
                TTopRight.Visibility = Visibility.Hidden;
                TBottomLeft.Visibility = Visibility.Hidden;
                TBottomRight.Visibility = Visibility.Hidden;
            }
            TOpzioni.Visibility = visibility;
            // A None cut hides the cut indicator; a Probabile cut uses the ActiveTaglio style and
            // any other value uses the red style.
            if (TaglioMargini == TypeTaglio.None)
                TTaglio.Visibility = Visibility.Hidden;
            else
            {
                if (TaglioMargini == TypeTaglio.Probabile)
                    TTaglio.Style = (Style)brdUp.FindResource("ActiveTaglio");
                else
                    TTaglio.Style = (Style)brdUp.FindResource("ActiveTaglioRed");
                TTaglio.Visibility = Visibility.Visible;
            }
            if (this.Forma != "")
            {
                TTaglio.Visibility = Visibility.Hidden;
            }
            // The cut indicator only gives information and never takes mouse input.
            TTaglio.IsHitTestVisible = false;
            // For the template.jpg placeholder image, the options, trash, layout and reset buttons
            // are collapsed; each one is changed only if it is currently visible.
            if (TOpzioni.Visibility == Visibility.Visible)
                TOpzioni.Visibility = this.PathSource == Path.Combine(ZentazoPath.ApplicationPath, "template.jpg") ? Visibility.Collapsed : Visibility.Visible;
            if (brdUp.TCestino.Visibility == Visibility.Visible)
                brdUp.TCestino.Visibility = this.PathSource == Path.Combine(ZentazoPath.ApplicationPath, "template.jpg") ? Visibility.Collapsed : Visibility.Visible;
            if (brdUp.TStcLay.Visibility == Visibility.Visible)
                brdUp.TStcLay.Visibility = this.PathSource == Path.Combine(ZentazoPath.ApplicationPath, "template.jpg") ? Visibility.Collapsed : Visibility.Visible;
            if (brdUp.TFxReset.Visibility == Visibility.Visible)
                brdUp.TFxReset.Visibility = this.PathSource == Path.Combine(ZentazoPath.ApplicationPath, "template.jpg") ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Searches only the direct children of Parent and returns the first one whose Tag text
        /// equals Tag, or null if none matches.
        /// </summary>
        private FrameworkElement ElementoByTag(string Tag, Grid Parent)
        {
            FrameworkElement fek = null;
            foreach (FrameworkElement FEK in Parent.Children)
            {
                if (FEK.Tag != null && FEK.Tag.ToString() == Tag)
                    return FEK;
            }
            return fek;
        }
        private void SetFristElement()
        {

            // The list is checked again after IsSelected is set, so the element is not added twice
            // if setting IsSelected already put it in the list.
            if (!Manager.SelectedElement.Contains(this))
                this.IsSelected = true;
            if (!Manager.SelectedElement.Contains(this))
                Manager.SelectedElement.Add(this);
        }

        /// <summary>
        /// Restituisce la lista di tutti gli elementi selezionati oppure se non è selezionato aggiunge l'elemento alla lista
        /// </summary>
        /// <returns></returns>
        private List<ZentazoElement> GetAllSelectedElement()
        {
            if (!Manager.SelectedElement.Contains(this))
                this.IsSelected = true;
            if (!Manager.SelectedElement.Contains(this))
                Manager.SelectedElement.Add(this);
            // ToList returns a new list, so changes made to the selection later do not affect the
            // list returned here.
            return Manager.SelectedElement.ToList<ZentazoElement>();
        }
        public bool CorniceAttiva
        {
            get
            {
                return _CorniceAttiva;
            }
            set
            {
                _CorniceAttiva = value;
                // Hidden rather than Collapsed keeps the frame's layout space while it is not
                // shown.
                if (_CorniceAttiva)
                    CorniceUp.Visibility = Visibility.Visible;
                else
                    CorniceUp.Visibility = Visibility.Hidden;
            }
        }
	}
}
