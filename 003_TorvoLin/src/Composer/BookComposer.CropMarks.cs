/*
 * Lays out the editing guides for one page of the book and then decides which overlay image, if
 * any, covers that page. ArrangeCrocini first converts the page model's sheet and surface sizes
 * from centimetres to screen units. It writes the crop border, the three guide rectangles on
 * PManager, the four edge banners and the two tolerance rectangles. It then sets up the flap and
 * spine strip sizes and feeds the flap width back into the page model. Finally it chooses the
 * cover mask image, and each later block can re-hide or re-show elements an earlier block set, so
 * the order of the blocks decides what ends up visible. ShowSelectMateria separately shows or
 * hides the materia tab for a page and labels it with the chosen material.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using CommonData;
using CommonData.StoreElement;
using GarbeRel;
using Microsoft.Win32;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Threading;
using CalroBex.LibriElement;
using WPFFolderBrowser;
using ImageUtility;
using System.Windows.Ink;
using TorvoLin.ViewModel;
using TorvoLin.Manager;
using Clipboard = System.Windows.Clipboard;
namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Uso per sistemare crocini per logo trasparente!
        /// </summary>
        private void ArrangeCrocini(int index)
        {
            // Nothing is laid out until the window has loaded. A negative index or one past the
            // last page returns before any element changes, because Libro.Pagine[index] is read
            // throughout the method.
            if (!this.IsLoaded) return;
            if (index < 0) return;

            if (index >= Libro.Pagine.Count)
                return;

            // setDimensionBook receives the same index before any guide is computed from that
            // page's model.
            setDimensionBook(index);

            // The cover mask is hidden when the page's two graphic ids and the order's
            // IDGraficaTop are all zero. Later blocks may show it again, and the banner block
            // reads this visibility to decide whether the banners stay hidden.
            if (Libro.Pagine[index].IDGraficaBRIVOBEXTop == 0 && Libro.Pagine[index].IDGraficaTop == 0 && OrdineLibro.Info.IDGraficaTop == 0)
            {
                maskCopertina.Visibility = Visibility.Collapsed;
            }

            if (index > Libro.Pagine.Count - 1)
                return;

            if (index < 0)
                return;

            // Every centimetre value becomes screen units through DPIBase / 2.54, that is
            // centimetres to inches to dots. Assuming a DPIBase of 96, a FoglioCM.Left of 1.5 cm
            // gives 1.5 × 96 / 2.54 ≈ 56.7. leftPage and topPage are the offset of the sheet
            // inside the surface.
            double leftPage = Libro.Pagine[index].Modello.FoglioCM.Left * DPIBase / 2.54;
            double topPage = Libro.Pagine[index].Modello.FoglioCM.Top * DPIBase / 2.54;
            double widthPage = Libro.Pagine[index].Modello.FoglioCM.Width * DPIBase / 2.54;
            double heightpage = Libro.Pagine[index].Modello.FoglioCM.Height * DPIBase / 2.54;

            // The surface is the full outer area around the sheet. Only the OpzioneA/B/C branches
            // below use its size directly.
            double widthSurface = Libro.Pagine[index].Modello.SuperficieCM.Width * DPIBase / 2.54;
            double heightSurface = Libro.Pagine[index].Modello.SuperficieCM.Height * DPIBase / 2.54;

            // rightPage and bottomPage are the space left between the far edge of the sheet and
            // the surface. For example, a 32 cm surface with a sheet at left 1 cm and 30 cm wide
            // leaves 32 − (30 + 1) = 1 cm on the right.
            double rightPage = (Libro.Pagine[index].Modello.SuperficieCM.Width - (Libro.Pagine[index].Modello.FoglioCM.Width + Libro.Pagine[index].Modello.FoglioCM.Left)) * DPIBase / 2.54;

            double bottomPage = (Libro.Pagine[index].Modello.SuperficieCM.Height - (Libro.Pagine[index].Modello.FoglioCM.Height + Libro.Pagine[index].Modello.FoglioCM.Top)) * DPIBase / 2.54;

            // threshold is multiplied by 0, so it is always zero and adds nothing to the border.
            // small (0.5 cm), inferiorBorder (0.2 cm) and tollerance (0.3 cm) are offsets in
            // screen units for the guide areas built below.
            double threshold = 0.3 * DPIBase / 2.54 * 0;
            double small = 0.5 * DPIBase / 2.54;
            double inferiorBorder = 0.2 * DPIBase / 2.54;
            double tollerance = 0.3 * DPIBase / 2.54;
            // Calendars, unless calendariosenzadatario is set and unless the title lower-cased is
            // minicalendario, get fixed margins in place of the sheet-based ones. Wizard calendars
            // get 0.5 cm at the sides and 1 cm at top and bottom. Other calendars get 1 cm all
            // round, or zero when temagraficadesign is non-empty.
            if ((Libro.IsCalendario && !calendariosenzadatario))
            {
                if (Libro.Titolo.ToLower() != "minicalendario")
                {
                    if (wizardcalendario || wizardcalendarioscl)
                    {
                        leftPage = rightPage = 0.5 * DPIBase / 2.54;
                        bottomPage = topPage = 1 * DPIBase / 2.54;
                    }
                    else
                    {
                        leftPage = rightPage = 1 * DPIBase / 2.54;
                        bottomPage = topPage = 1 * DPIBase / 2.54;
                        if (temagraficadesign != "")
                        {
                            leftPage = rightPage = 0;
                            bottomPage = topPage = 0;

                        }
                        // Only calendars of exactly 13 or 14 pages get a caption. The first entry
                        // labels the cover, the 14-page list adds a second cover entry, and the
                        // last twelve are months. The earlier bounds check keeps index below
                        // Count, which equals the array length here.
                        if (Libro.Pagine.Count == 13)
                        {
                            string[] CaptionCalendario = { "COPERTINA", "GENNAIO", "FEBBRAIO", "MARZO", "APRILE", "MAGGIO", "GIUGNO", "LUGLIO", "AGOSTO", "SETTEMBRE", "OTTOBRE", "NOVEMBRE", "DICEMBRE", };
                            txtCaption.Text = CaptionCalendario[index];
                        }
                        if (Libro.Pagine.Count == 14)
                        {
                            string[] CaptionCalendario = { "COPERTINA", "RETRO-COP", "GENNAIO", "FEBBRAIO", "MARZO", "APRILE", "MAGGIO", "GIUGNO", "LUGLIO", "AGOSTO", "SETTEMBRE", "OTTOBRE", "NOVEMBRE", "DICEMBRE", };
                            txtCaption.Text = CaptionCalendario[index];
                        }
                    }
                }
            }

            // While ricarica is set, each side of the crop border is the margin plus the 0.2 cm
            // inferiorBorder, and 1 / ZoomFactor is added on the right and bottom. With DPIBase 96
            // and a 1 cm margin the left side is about 37.8 + 7.6 = 45.4. If the border rejects
            // the thickness, for example a negative or infinite side, the catch sets the whole
            // border to zero.
            try
            {
                if (ricarica)
                    brdCrocini.BorderThickness = new Thickness(
                                                    leftPage + threshold + inferiorBorder,
                                                    topPage + threshold + inferiorBorder,
                                                    rightPage + threshold + inferiorBorder + (1 / PManager.ZoomFactor),
                                                    bottomPage + threshold + inferiorBorder + (1 / PManager.ZoomFactor)
                                                    );
            }
            catch
            {
                brdCrocini.BorderThickness = new Thickness(0.0);
            }

            #region Area
            try
            {

                // The three nested guide areas are AreaInner 0.5 cm inside the sheet,
                // AreaInnerVerde 0.2 cm inside, and AreaInnerRossa 0.3 cm outside. For example, a
                // 1000 × 700 sheet at 37.8,37.8 with DPIBase 96 gives AreaInner at 56.7,56.7, size
                // about 962 × 662.
                PManager.AreaInner = new Rect(leftPage + small, topPage + small, widthPage - 2 * small, heightpage - 2 * small);
                PManager.AreaInnerVerde = new Rect(leftPage + inferiorBorder, topPage + inferiorBorder, widthPage - 2 * inferiorBorder, heightpage - 2 * inferiorBorder);

                double x = 0, y = 0, width = 0, height = 0;
                x = leftPage - tollerance;
                y = topPage - tollerance;
                width = widthPage + 2 * tollerance;
                height = heightpage + 2 * tollerance;
                // The outward expansion is dropped one axis at a time when it would start before
                // the origin. In that case the red area keeps the sheet's own position and size on
                // that axis. For example, leftPage 5 minus a tolerance of 11.3 gives −6.3, so x
                // falls back to 5 and the width to widthPage.
                if (x < 0)
                {
                    x = leftPage;
                    width = widthPage;
                }
                if (y < 0)
                {
                    y = topPage;
                    height = heightpage;
                }
                PManager.AreaInnerRossa = new Rect(x, y, width, height);

                // A calendar with an ElementoBloccato replaces all three areas with the sheet size
                // placed at the origin, ignoring the margins.
                if (Libro.IsCalendario && Libro.Property.ElementoBloccato != null)
                {
                    PManager.AreaInnerRossa = PManager.AreaInnerVerde = PManager.AreaInner = new Rect(0, 0, widthPage, heightpage);
                }

                // InfoMargini can widen the red area to the whole surface, with the green area
                // then 0.2 cm inside the surface edge. OpzioneA does this for Copertina pages
                // only, OpzioneB for CalroBex.LibriElement.Page pages only, and OpzioneC for every
                // page. Any other value keeps the areas computed above.
                switch (Libro.Property.InfoMargini)
                {
                    case CalroBex.LibriElement.IInfoMargini.OpzioneA:
                        if (Libro.Pagine[index] is Copertina)
                        {
                            PManager.AreaInnerRossa = new Rect(0, 0, widthSurface, heightSurface);
                            PManager.AreaInnerVerde = new Rect(inferiorBorder, inferiorBorder, widthSurface - 2 * inferiorBorder, heightSurface - 2 * inferiorBorder);
                        }
                        break;
                    case CalroBex.LibriElement.IInfoMargini.OpzioneB:
                        if (Libro.Pagine[index] is CalroBex.LibriElement.Page)
                        {
                            PManager.AreaInnerRossa = new Rect(0, 0, widthSurface, heightSurface);
                            PManager.AreaInnerVerde = new Rect(inferiorBorder, inferiorBorder, widthSurface - 2 * inferiorBorder, heightSurface - 2 * inferiorBorder);
                        }
                        break;
                    case CalroBex.LibriElement.IInfoMargini.OpzioneC:
                        PManager.AreaInnerRossa = new Rect(0, 0, widthSurface, heightSurface);
                        PManager.AreaInnerVerde = new Rect(inferiorBorder, inferiorBorder, widthSurface - 2 * inferiorBorder, heightSurface - 2 * inferiorBorder);
                        break;
                }
            }
            catch
            {
                // Any exception in the area block leaves all three areas equal to the plain sheet
                // rectangle, with no insets.
                PManager.AreaInner = new Rect(leftPage, topPage, widthPage, heightpage);
                PManager.AreaInnerVerde = new Rect(leftPage, topPage, widthPage, heightpage);
                PManager.AreaInnerRossa = new Rect(leftPage, topPage, widthPage, heightpage);
            }

            // All four edge banners start hidden and get textCrocini as their text. A null
            // textCrocini is turned into an empty string afterwards, so the sizing block below
            // runs only for non-empty text.
            viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
            viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
            viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
            viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
            ((TextBlock)((Viewbox)viewMessageTop.Child).Child).Text = textCrocini;
            ((TextBlock)((Viewbox)viewMessageBottom.Child).Child).Text = textCrocini;
            ((TextBlock)((Viewbox)viewMessageLeft.Child).Child).Text = textCrocini;
            ((TextBlock)((Viewbox)viewMessageRight.Child).Child).Text = textCrocini;
            if (textCrocini == null)
                textCrocini = "";
            if (textCrocini != "")
            {
                // Each banner is one third of the surface width long. Top and bottom both take
                // their height from the top border thickness; left and right both take it from the
                // left thickness. A 30 cm surface at DPIBase 96 gives 30 / 3 × 96 / 2.54 ≈ 378 per
                // banner.
                if (Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54 >= 0)
                {
                    viewMessageTop.Width = Utility.DimSafe(Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54);
                }
                if (brdCrocini.BorderThickness.Top >= 0)
                {
                    viewMessageTop.Height = Utility.DimSafe(brdCrocini.BorderThickness.Top);
                }
                viewMessageTop.Margin = new Thickness(0);
                if (Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54 >= 0)
                {
                    viewMessageBottom.Width = Utility.DimSafe(Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54);
                }
                if (brdCrocini.BorderThickness.Top >= 0)
                {
                    viewMessageBottom.Height = Utility.DimSafe(brdCrocini.BorderThickness.Top);
                }
                viewMessageBottom.Margin = new Thickness(0);
                if (Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54 >= 0)
                {
                    viewMessageLeft.Width = Utility.DimSafe(Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54);
                }
                // The margin of half the banner width backwards, plus half the left border, moves
                // the left banner's centre to the middle of the left border strip. A 378-wide
                // banner with a 45 border gets −189 + 22.5 = −166.5. The right banner mirrors this
                // with the right border.
                viewMessageLeft.Margin = new Thickness(-viewMessageLeft.Width / 2d + brdCrocini.BorderThickness.Left / 2d, 0, 0, 0);
                if (brdCrocini.BorderThickness.Left >= 0)
                {
                    viewMessageLeft.Height = Utility.DimSafe(brdCrocini.BorderThickness.Left);
                }
                if (Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54 >= 0)
                {
                    viewMessageRight.Width = Utility.DimSafe(Libro.Pagine[index].Modello.SuperficieCM.Width / 3f * DPIBase / 2.54);
                }
                viewMessageRight.Margin = new Thickness(0, 0, -viewMessageRight.Width / 2d + brdCrocini.BorderThickness.Right / 2d, 0);
                if (brdCrocini.BorderThickness.Left >= 0)
                {
                    viewMessageRight.Height = Utility.DimSafe(brdCrocini.BorderThickness.Left);
                }

                // A banner is shown only when its height, which comes from the border thickness,
                // is above 6. A thinner border keeps its banner hidden.
                if (viewMessageTop.Height > 6)
                {
                    viewMessageTop.Visibility = System.Windows.Visibility.Visible;
                }
                if (viewMessageBottom.Height > 6)
                {
                    viewMessageBottom.Visibility = System.Windows.Visibility.Visible;
                }
                if (viewMessageLeft.Height > 6)
                {
                    viewMessageLeft.Visibility = System.Windows.Visibility.Visible;
                }
                if (viewMessageRight.Height > 6)
                {
                    viewMessageRight.Visibility = System.Windows.Visibility.Visible;
                }

                viewMessageTop.BorderThickness = new Thickness(0);
                viewMessageBottom.BorderThickness = new Thickness(0);
                viewMessageLeft.BorderThickness = new Thickness(0);
                viewMessageRight.BorderThickness = new Thickness(0);
                // When the cover mask is already visible, all banners are hidden again and only
                // rsctIncertezza, the outer rectangle, remains shown.
                if (maskCopertina.Visibility == System.Windows.Visibility.Visible)
                {
                    rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                    rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            // rsctIncertezza is inset by the margin minus 0.3 cm, never below zero, and
            // rsctIncertezzap by the margin plus 0.25 cm. Both reuse the left and top values for
            // the right and bottom sides. With a 37.8 margin at DPIBase 96, the insets are 26.5
            // and about 47.2.
            double guessToll = 0.3 * DPIBase / 2.54;
            rsctIncertezza.Margin = new Thickness(Math.Max(leftPage - guessToll, 0), Math.Max(topPage - guessToll, 0), Math.Max(leftPage - guessToll, 0), Math.Max(topPage - guessToll, 0));
            // A nonzero CornerRadius rounds the canvas and both rectangles. It also clips the
            // canvas through a black rounded Border sized from the canvas's ActualWidth and
            // ActualHeight at the time of the call, so that mask reflects the last completed
            // layout.
            if (CornerRadius != 0)
            {
                brdCanvas.CornerRadius = new CornerRadius(CornerRadius);
                rsctIncertezza.RadiusY = rsctIncertezza.RadiusX = rsctIncertezzap.RadiusY = rsctIncertezzap.RadiusX = CornerRadius;
                brdCanvas.OpacityMask = new VisualBrush(new Border()
                {
                    Width = brdCanvas.ActualWidth,
                    Height = brdCanvas.ActualHeight,
                    CornerRadius = new CornerRadius(CornerRadius),
                    Background = Brushes.Black
                });
            }
            double guessTollP = 0.25 * DPIBase / 2.54;
            rsctIncertezzap.Margin = new Thickness(leftPage + guessTollP, topPage + guessTollP, leftPage + guessTollP, topPage + guessTollP);
            // With an ElementoBloccato the retro border takes the full canvas width; otherwise it
            // takes half.
            if (Libro.Property.ElementoBloccato != null)//BRIVOBEX
                brdPageRetro.Width = Utility.DimSafe(brdCanvas.Width);
            else
                brdPageRetro.Width = Utility.DimSafe(brdCanvas.Width / 2);

            // This follows the same InfoMargini rules as the areas above. Where they apply, the
            // outer rectangle loses its inset and the inner one sits a uniform 0.25 cm from the
            // edge.
            switch (Libro.Property.InfoMargini)
            {
                case CalroBex.LibriElement.IInfoMargini.OpzioneA:
                    if (Libro.Pagine[index] is Copertina)
                    {
                        rsctIncertezza.Margin = new Thickness(0);
                        rsctIncertezzap.Margin = new Thickness(guessTollP);
                    }
                    break;
                case CalroBex.LibriElement.IInfoMargini.OpzioneB:
                    if (Libro.Pagine[index] is CalroBex.LibriElement.Page)
                    {
                        rsctIncertezza.Margin = new Thickness(0);
                        rsctIncertezzap.Margin = new Thickness(guessTollP);
                    }
                    break;
                case CalroBex.LibriElement.IInfoMargini.OpzioneC:
                    rsctIncertezza.Margin = new Thickness(0);
                    rsctIncertezzap.Margin = new Thickness(guessTollP);
                    break;
            }
            // Both rectangles are made visible here even if the banner block hid rsctIncertezzap.
            // The mask, lock and gadget blocks below hide it again where they apply.
            rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
            rsctIncertezzap.Visibility = System.Windows.Visibility.Visible;

            #endregion
            // From here on, leftPage and topPage hold the surface width rather than margins.
            // brdap's height, the flap, is AlettePosition times that width, and it is set only
            // when the product is not negative.
            string info_dorso = "";
            leftPage = topPage = Libro.Pagine[index].Modello.SuperficieCM.Width * DPIBase / 2.54;
            brdinfocopertina.Width = Utility.DimSafe(leftPage);
            if (Libro.Property.AlettePosition * brdinfocopertina.Width >= 0)
            {
                brdap.Height = Libro.Property.AlettePosition * brdinfocopertina.Width;
            }
            // With flaps, brdap's height is converted back to centimetres (÷ DPIBase × 2.54) and
            // stored as the model's AlettaWidth. Without flaps, AlettaWidth becomes 0.
            // GetCoverAddendum reads this value next, so this step must come first.
            if (Libro.Property.HasAlette == true)
            {                
                brdap.Visibility = System.Windows.Visibility.Visible;
                Libro.Pagine[index].Modello.AlettaWidth = Utility.DimSafe(brdap.Height / DPIBase * 2.54);
                infodorso.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                brdap.Visibility = System.Windows.Visibility.Collapsed;
                Libro.Pagine[index].Modello.AlettaWidth = 0;
                infodorso.Visibility = System.Windows.Visibility.Collapsed;
            }
            // The addendum is computed from the price list, the format, the surface as a
            // centimetre rectangle at the origin, the sheet, the spine width and the flap width.
            // The spine width is 2 when DivisorePagine is SingolaPagina and DorsoWidth otherwise.
            // info_dorso goes by ref, so the call can fill it.
            addRectLogo(CoverInfoAggiuntive.GetCoverAddendum(App.Listino,
                Libro.Formato,
                new System.Drawing.RectangleF(0, 0,
                    (float)Libro.Pagine[index].Modello.SuperficieCM.Width,
                    (float)Libro.Pagine[index].Modello.SuperficieCM.Height),
                Libro.Pagine[index].Modello.FoglioCM,
                App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.SingolaPagina ? 2 : Libro.Pagine[index].Modello.DorsoWidth,
                Libro.Pagine[index].Modello.AlettaWidth,
                ref info_dorso,
                false));
            
            // infodorso is fixed at 80. brdcp gets half of the info width left after the spine
            // strip and two flaps, and brdca is that plus the strip. For example, 1134 wide with
            // 100 flaps gives (1134 − 80 − 200) / 2 = 427 and 507. The strip is collapsed again
            // afterwards whatever HasAlette set.
            infodorso.Height = 80;
            if ((brdinfocopertina.Width - infodorso.Height - brdap.Height * 2) / 2 >= 0)
            {
                brdcp.Height = (brdinfocopertina.Width - infodorso.Height - brdap.Height * 2) / 2;
            }
            brdca.Height = brdcp.Height + infodorso.Height;
            brdaa.Height = brdap.Height;           
            double widthBookcoverDorso = Libro.Pagine[index].Modello.DorsoWidth * DPIBase / 2.54;
            infodorso.Visibility = System.Windows.Visibility.Collapsed;

            // The zoom refresh runs after the guide areas are set and before the green area is
            // shrunk.
            refreshZomFactor();

            // A green area with a positive area is shrunk by 3 units on every side. For example,
            // 942 wide at x 45 becomes 936 wide at x 48.
            if (PManager.AreaInnerVerde.Width * PManager.AreaInnerVerde.Height > 0)
                PManager.AreaInnerVerde =
                    new Rect(PManager.AreaInnerVerde.X + 3,
                            PManager.AreaInnerVerde.Y + 3,
                            PManager.AreaInnerVerde.Width - 6,
                            PManager.AreaInnerVerde.Height - 6);
            // When the locked element works by page index, the locked graphics are loaded and the
            // page shows the mask alone. The crop border, inner rectangle, banners and caption are
            // hidden, and the mask uses UniformToFill.
            if (Libro.Property.ElementoBloccato != null && Libro.Property.ElementoBloccato.UsePageIndex == true)
            {
                LoadGraficheLock(index);
                brdCrocini.Visibility = Visibility.Collapsed;
                rsctIncertezza.Margin = new Thickness(0);
                rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                maskCopertina.Stretch = System.Windows.Media.Stretch.UniformToFill;
                txtCaption.Visibility = System.Windows.Visibility.Collapsed;
            }

            // An order-level IDGraficaTop forces the mask visible and hides the same guides.
            // Because this runs after the locked block, its Fill stretch replaces UniformToFill.
            if (App.ActiveOrdine.Info.IDGraficaTop != 0)
            {
                maskCopertina.Visibility = Visibility.Visible;
                maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;
                brdCrocini.Visibility = Visibility.Collapsed;
                rsctIncertezza.Margin = new Thickness(0);
                rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                txtCaption.Visibility = System.Windows.Visibility.Collapsed;
            }

            // A mask with no image source is hidden together with Elimina_Sfondo, however an
            // earlier block left it.
            if (maskCopertina.Source == null)
            {
                maskCopertina.Visibility = Visibility.Collapsed;
                Elimina_Sfondo.Visibility = Visibility.Collapsed;
            }


            // Cover handling applies only when no pages are locked. A cover id from the order or
            // the page takes priority over the BRIVOBEX graphic.
            if (Libro.Pagine[index] is Copertina && String.IsNullOrEmpty(Libro.PagineLockate))
            {


                if (App.ActiveOrdine.IDCopertina != 0 || Libro.Pagine[index].IDGraficaTop != 0)
                {
                    // When the order's cover id differs from the page's and OrdineLibro carries a
                    // nonzero IDCopertina, the page adopts OrdineLibro's id before the lookup.
                    if (App.ActiveOrdine.IDCopertina != Libro.Pagine[index].IDGraficaTop && OrdineLibro.IDCopertina != 0)//caso flusso editoria
                    {
                        Libro.Pagine[index].IDGraficaTop = OrdineLibro.IDCopertina;
                    }
                    // A new CopertineVM becomes the mask's DataContext on each call, with the
                    // copertina selected by the page's IDGraficaTop. The mask file is requested
                    // only when ShowMaskCopertinaPro accepts the format's node, using the selected
                    // copertina's grandparent node.
                    maskCopertina.DataContext = new TorvoLin.ViewModel.CopertineVM();
                    ((TorvoLin.ViewModel.CopertineVM)maskCopertina.DataContext).CopertinaSelezionata = CopertineManager.GetCopertina(Libro.Pagine[index].IDGraficaTop);
                    if (((TorvoLin.ViewModel.CopertineVM)maskCopertina.DataContext).ShowMaskCopertinaPro(App.Listino.GetNodoByFormato(Libro.Formato)))
                    {

                        CalroBex.Nodo n = (CalroBex.Nodo)((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata.Parent.Parent;
                        CommonData.FileDownloadInfo faginfo = CopertineManager.GetMaskCopertina(App.Listino.GetNodoByFormato(Libro.Formato), n);
                        // When download info comes back, its file name is kept in
                        // fileMaskCopertina and the loader sets the source while holding a lock on
                        // this window. Measure and arrange are invalidated so the new image is
                        // sized, and the guides are hidden as in the other mask paths.
                        if (faginfo != null)
                        {
                            fileMaskCopertina = faginfo.NomeFile;
                            lock (this)
                            {
                                PhotoLoader.Loader.SetSource(maskCopertina, faginfo);
                            }
                            maskCopertina.InvalidateMeasure();
                            maskCopertina.InvalidateArrange();
                            maskCopertina.Visibility = Visibility.Visible;
                            brdCrocini.Visibility = Visibility.Collapsed;
                            rsctIncertezza.Margin = new Thickness(0);
                            rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                            rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                }
                else
                {
                    if (Libro.Pagine[index].IDGraficaBRIVOBEXTop != 0)
                    {
                        GraficaWithImage decoder = null;

                        // Without locks the graphic comes from the BRIVOBEX catalogue, loading the
                        // first category's images on first use. With locks it comes from the
                        // locked graphics, which are loaded on demand.
                        if (Libro.Property.ElementoBloccato == null && String.IsNullOrEmpty(Libro.PagineLockate))
                        {
                            //questo solo se non bocca
                            if (App.graficheModel != null)
                            {
                                // The catalogue images are loaded from the first BRIVOBEX calendar
                                // category only when none are loaded yet. FirstOrDefault leaves
                                // decoder null when no graphic has the page's id.
                                if (App.graficheModel.GraficheImage == null)
                                    App.graficheModel.SetDataImage(App.graficheModel.CategorieCalendariBRIVOBEX[0].CategoryPath);
                                decoder = App.graficheModel.GraficheImage.Where(x => x.IDGrafica == Libro.Pagine[index].IDGraficaBRIVOBEXTop).FirstOrDefault();

                            }
                        }
                        else
                        {
                            // The locked graphics are loaded when the lock model or its image list
                            // is missing, and then searched for the page's id.
                            if (App.graficheLockModel == null || App.graficheLockModel.GraficheLockImage == null)
                                LoadGraficheLock(index);
                            decoder = App.graficheLockModel.GraficheLockImage.Where(x => x.IDGrafica == Libro.Pagine[index].IDGraficaBRIVOBEXTop).FirstOrDefault();
                        }
                        // The file path is the graphic's Grande download directory plus its file
                        // name. A file missing from disk is requested through the loader as
                        // PngTrasparenza; an existing file is read straight into the mask. The
                        // wizard panel is hidden and Elimina_Sfondo is shown.
                        if (decoder != null)
                        {                            
                            wizBRIVOBEXCalendar.Visibility = Visibility.Collapsed;
                            CommonData.FileDownloadInfo faginfo = new CommonData.FileDownloadInfo();
                            faginfo.NomeFile = System.IO.Path.Combine(FileTypeInfo.GetDirectory(decoder.GraficaInfo.TipoFile, TipoFileDownload.Grande), decoder.GraficaInfo.NomeFile);
                            if (!File.Exists(faginfo.NomeFile))
                            {
                                faginfo.TipoFile = SyncFileType.PngTrasparenza;
                                fileMaskCopertina = faginfo.NomeFile;
                                lock (this)
                                {
                                    PhotoLoader.Loader.SetSource(maskCopertina, faginfo);
                                }
                            }
                            else
                            {
                                maskCopertina.Source = ImageManipulation.ImageFromString(faginfo.NomeFile, false);
                            }
                            maskCopertina.InvalidateMeasure();
                            maskCopertina.InvalidateArrange();
                            maskCopertina.Visibility = Visibility.Visible;
                            Elimina_Sfondo.Visibility = Visibility.Visible;
                            if (Libro.Pagine.Count == 1)
                                BCompoaser.IsChecked = true;
                        }
                        else
                        {
                            // With no matching graphic and a page NomeGraficaTop set, the mask
                            // comes from OrdineLibro.Info.NomeGraficaTop in the PngTrasparenza
                            // directory, stretched to fill. It is loaded through the loader when
                            // missing from disk and read directly otherwise.
                            if (!String.IsNullOrEmpty(Libro.Pagine[index].NomeGraficaTop))
                            {
                                CommonData.FileDownloadInfo faginfo = new CommonData.FileDownloadInfo();
                                faginfo.NomeFile = System.IO.Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.PngTrasparenza, TipoFileDownload.Grande), OrdineLibro.Info.NomeGraficaTop);
                                faginfo.TipoFile = SyncFileType.PngTrasparenza;
                                maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;
                                if (!File.Exists(faginfo.NomeFile))
                                {
                                    faginfo.TipoFile = SyncFileType.PngTrasparenza;
                                    fileMaskCopertina = faginfo.NomeFile;
                                    lock (this)
                                    {
                                        PhotoLoader.Loader.SetSource(maskCopertina, faginfo);
                                    }
                                }
                                else
                                {
                                    maskCopertina.Source = ImageManipulation.ImageFromString(faginfo.NomeFile, false);
                                }
                                maskCopertina.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    // In this branch a single-page book always gets BCompoaser checked, whether or
                    // not a graphic was found.
                    if (Libro.Pagine.Count == 1)
                        BCompoaser.IsChecked = true;
                }

                // In the gadget composer, the selected sub-format's ImgMaskOn, when it names a
                // file, replaces the mask stretched to fill. The guides are then hidden the same
                // way as on the other mask paths.
                if (IsGadgetComposer)
                {
                    CommonData.StoreElement.SubItemsFormato subformato = GetSubDettSelected(FormatoCorrente);
                    if (subformato != null && (subformato.ImgMaskOn != null && !string.IsNullOrEmpty(subformato.ImgMaskOn.NomeFile)))
                    {
                        maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;
                        PhotoLoader.Loader.SetSource(maskCopertina, subformato.ImgMaskOn);
                        maskCopertina.Visibility = Visibility.Visible;
                        if (subformato.ImgOpacityMask != null)
                        {
                            PhotoLoader.Loader.SetSource(new System.Windows.Controls.Image(), subformato.ImgOpacityMask);
                        }
                        brdCrocini.Visibility = Visibility.Collapsed;
                        rsctIncertezza.Margin = new Thickness(0);
                        rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                        rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                        viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                        viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                        viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                        viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }
        /// <summary>
        /// Shows the materia tab only when SelectMateria has a Tag and the page is neither a
        /// Copertina nor a FaceOff. The label shows the short description of the store format whose
        /// IDFormato equals the page's Materiale.
        /// </summary>
        private void ShowSelectMateria(int index)
        {
            if (SelectMateria.Tag == null)
            {
                tabMateria.Visibility = Visibility.Collapsed;
                return;
            }

            if (Libro.Pagine[PageIndex] is Copertina || Libro.Pagine[index] is FaceOff)
            {
                tabMateria.Visibility = Visibility.Collapsed;
            }
            else
            {
                // SelectMateria is given the book only the first time it has none; later calls
                // keep whatever book it already holds.
                if (SelectMateria.Libro == null)
                {
                    SelectMateria.Libro = Libro;
                }
                tabMateria.Visibility = Visibility.Visible;

                // The default label stays when Materiale is 0 or when no store format matches the
                // id.
                m_lblmateria.Content = "Nessuna materia selezionata";
                if (Libro.Pagine[index].Materiale != 0)
                {
                    CalroBex.ProductInfo formatoMateriale = App.storeViewModel.FormatiMateria.Where(x => x.ItemInfo.IDFormato == Libro.Pagine[index].Materiale).FirstOrDefault();
                    if (formatoMateriale != null)
                    {
                        m_lblmateria.Content = formatoMateriale.ItemInfo.DesBreve;
                    }
                }
            }
        }
        #endregion
    }
}
