/*
 * Builds a word out of photos: each letter of txtParola becomes a square placeholder, masked by
 * that letter's PNG and filled with a photo from the view model's list, laid out in a row, a
 * column or a zigzag. A lazily created ElementManager works on the canvas inside brdCanvas and
 * holds the placeholders and photos. CreaFotoTesto sizes the borders from the free space and
 * rebuilds the word. Effect, shadow and style swatches change the Effect of the canvas or borders
 * and record the choice in txt. Applica_Button joins txt into TestoMagicID, scales the layout
 * fivefold and moves brdStyle into CVSResult, which stays null unless that handler ran.
 */
using FolderBrowser;
using GarbeRel;
using TorvoLin.ViewModel;
using MiniatureLibrary;
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace TorvoLin
{
    public partial class wfototext : Window
    {
        private ElementManager pManager = null;
        public string TestoMagicID { get; set; }
        /// <summary>
        /// Seventeen choice slots joined into TestoMagicID; in this window only index 10 (effect
        /// Tag), 14 (shadow swatch position) and 16 (style swatch position) are written.
        /// </summary>
        private string[] txt = new string[17] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// The photo list's DataContext; CreaFotoTesto casts it to FotosVM, so it must hold one
        /// before a word is built.
        /// </summary>
        public object DataContextFotos
        {
            get
            {
                return lbFotos.DataContext;
            }
            set
            {
                lbFotos.DataContext = value;
            }
        }

        /// <summary>
        /// Index order matters: Effect_MouseLeftButtonUp uses a swatch's Tag as the index into this
        /// list.
        /// </summary>
        private ObservableCollection<InfoEffect> Effetti = new ObservableCollection<InfoEffect>();
        public Canvas CVSResult { get; set; }

        /// <summary>
        /// Created on first use so the canvas inside brdCanvas exists by then; any access, even
        /// from a click handler, creates it.
        /// </summary>
        private ElementManager PManager
        {
            get
            {
                if (pManager == null)
                {
                    pManager = new ElementManager(TipiComposizione.SingolaDoppiaMulti);
                    pManager.CVSParent = (Canvas)brdCanvas.Child;
                    // Removing the handler before adding it keeps the crop handler subscribed
                    // once.
                    pManager.OnRitagliaElement -= PManager_OnRitagliaElement;
                    pManager.OnRitagliaElement += PManager_OnRitagliaElement;
                }
                return pManager;
            }
            set
            {
                pManager = value;
            }
        }

        /// <summary>
        /// Recomputes an element's crop rectangle: a null option crops to the photo's own pixel
        /// ratio, otherwise the option is read as the target width/height ratio.
        /// </summary>
        private void PManager_OnRitagliaElement(ZentazoElement el, object option)
        {
            if (option == null)
            {
                // Example: a 4000x3000 photo passes 4000/3000 ≈ 1.33 as the ratio.
                el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, el.WidthPxReali / el.HeightPxReali, el.MegaPixelFoto(), true, false, false);
            }
            else
            {
                // The cast throws unless the option is a boxed double.
                el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, (double)option, el.MegaPixelFoto(), false, false, false);
            }
            el.ArrangeRitaglia();
            if (PManager != null)
            {
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }

        /// <summary>
        /// Effects are registered here once, so the swatch Tags in the window must match these
        /// positions.
        /// </summary>
        public wfototext(string oldkey = "")
        {
            InitializeComponent();

            Effetti.Add(new InfoEffect { DisplayName = "Bianco&Nero", Effetto = new Monocromatico() });
            Effetti.Add(new InfoEffect { DisplayName = "Old style", Effetto = new PellicolaVecchia() });
            Effetti.Add(new InfoEffect { DisplayName = "Seppia", Effetto = new SepiaEffect { DarkColor = Color.FromArgb(0, 73, 33, 1), LightColor = Color.FromArgb(255, 251, 213, 181), DesaturationFactor = .5, Toned = 1 } });
            Effetti.Add(new InfoEffect { DisplayName = "Fumetto", Effetto = new Fumetto() });
            Effetti.Add(new InfoEffect { DisplayName = "Rilievo", Effetto = new Rilievo() });
            Effetti.Add(new InfoEffect { DisplayName = "Matita+", Effetto = new MatitaPlus() });
            Effetti.Add(new InfoEffect { DisplayName = "Carboncino", Effetto = new Carboncino() });
            Effetti.Add(new InfoEffect { DisplayName = "Congelato", Effetto = new Congelato() });
            // The last entry has no effect, so choosing it clears the canvas effect.
            Effetti.Add(new InfoEffect { DisplayName = "", Effetto = null });
            CVSResult = null;
        }

        private  void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void bTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Starts a move drag whose payload is a dictionary keyed "fototesto" holding one array per
        /// photo.
        /// </summary>
        private void boFotoSel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragDropEffects de = DragDropEffects.Move;
            Dictionary<string, List<string[]>> strsag = new Dictionary<string, List<string[]>>();
            PhotoBrowser fbsel = (PhotoBrowser)(((FrameworkElement)sender).DataContext);

            strsag.Add("fototesto", new List<String[]>());
            // The array holds the full path twice, then the file key.
            strsag["fototesto"].Add(new String[3] { fbsel.FullPath, fbsel.FullPath, fbsel.KeyFile });
            DragDrop.DoDragDrop((UIElement)sender, strsag, de);
        }

        /// <summary>
        /// Layout mode read by CreaFotoTesto: "orizzontale", "verticale" or "scacchi";
        /// Disp_MouseLeftButtonUp sets it from a Tag.
        /// </summary>
        private string disp = "orizzontale";

        private void crea_click(object sender, RoutedEventArgs e)
        {
            disp = "orizzontale";
            CreaFotoTesto();
        }

        /// <summary>
        /// Finishes the window: builds the ID string, enlarges the result and hands brdStyle over
        /// in CVSResult.
        /// </summary>
        private void Applica_Button(object sender, RoutedEventArgs e)
        {
            TestoMagicID = "";
            // A dash goes in only once the ID is non-empty, so leading empty slots add nothing.
            // Example: txt[10]="3", txt[14]="wp2", txt[16]="wp1" give "3----wp2--wp1".
            foreach (string t in txt)
            {
                if (!string.IsNullOrEmpty(TestoMagicID))
                {
                    TestoMagicID += "-";
                }
                TestoMagicID += t;
            }
            PManager.ImpostaFormaCanvas();

            CVSResult = new Canvas();
            // Every size is multiplied by 5; for example an 810x210 word becomes 4050x1050.
            brdStyle.Width *= 5;
            brdStyle.Height *= 5;
            brdCanvas.Width *= 5;
            brdCanvas.Height *= 5;
            ((Canvas)brdCanvas.Child).Width *= 5;
            ((Canvas)brdCanvas.Child).Height *= 5;

            // brdMain's content is detached before brdStyle is added to CVSResult, since a WPF
            // element can have only one parent.
            brdMain.Child = null;
            // The extra 10 and the offset of 5 below leave a 5-pixel margin on each side, so
            // 4050x1050 gives a 4060x1060 result.
            CVSResult.Width = brdStyle.Width + 10;
            CVSResult.Height = brdStyle.Height + 10;

            Canvas.SetLeft(brdStyle, 5);
            Canvas.SetTop(brdStyle, 5);
            CVSResult.Children.Add(brdStyle);

            Close();
        }

        /// <summary>
        /// Rebuilds the word: measures the free space, chooses a square side h, resizes the three
        /// nested elements, then adds a placeholder per letter and a photo where one is available.
        /// </summary>
        private void CreaFotoTesto()
        {
            brdStyle.HorizontalAlignment = brdCanvas.HorizontalAlignment = ((Canvas)brdCanvas.Child).HorizontalAlignment = HorizontalAlignment.Stretch;
            brdStyle.VerticalAlignment = brdCanvas.VerticalAlignment = ((Canvas)brdCanvas.Child).VerticalAlignment = VerticalAlignment.Stretch;
            // NaN sizes plus Stretch let the elements fill their container, and the forced layout
            // passes below make ActualWidth and ActualHeight current before h is computed.
            brdStyle.Width = brdCanvas.Width = ((Canvas)brdCanvas.Child).Width = double.NaN;
            brdStyle.Height = brdCanvas.Height = ((Canvas)brdCanvas.Child).Height = double.NaN;

            ((Canvas)brdCanvas.Child).InvalidateArrange();
            ((Canvas)brdCanvas.Child).UpdateLayout();
            brdCanvas.InvalidateArrange();
            brdCanvas.UpdateLayout();
            brdStyle.InvalidateArrange();
            brdStyle.UpdateLayout();

            // Shadows are cleared before the rebuild; the checkbox is set again at the end.
            brdCanvas.Effect = null;
            brdStyle.Effect = null;
            cbOmbra.IsChecked = false;

            // When this returns true no photos are added below, only placeholders.
            bool soloSegnaposto = PManager.EliminaSoloSegnaposto();

            // The side is the largest square that fits every letter. Example: 800x300 space and
            // "CIAO" give horizontal h = min(200, 300) = 200.
            double h = Math.Min(((Canvas)brdCanvas.Child).ActualWidth / txtParola.Text.Length, ((Canvas)brdCanvas.Child).ActualHeight);

            // Vertical: h = min(300/4, 800) = 75. Zigzag uses two rows: h = min(800/4, 300/2) =
            // 150.
            if (disp == "verticale")
            {
                h = Math.Min(((Canvas)brdCanvas.Child).ActualHeight / txtParola.Text.Length, ((Canvas)brdCanvas.Child).ActualWidth);
            }
            else if (disp == "scacchi")
            {
                h = Math.Min(((Canvas)brdCanvas.Child).ActualWidth / txtParola.Text.Length, ((Canvas)brdCanvas.Child).ActualHeight / 2);
            }
            // Each size adds 10 to the letters' extent: 4x200 gives 810x210, vertical gives
            // 85x310, zigzag gives 610x310.
            if (disp == "orizzontale")
            {
                brdStyle.Width = brdCanvas.Width = ((Canvas)brdCanvas.Child).Width = h * txtParola.Text.Length + 10;
                brdStyle.Height = brdCanvas.Height = ((Canvas)brdCanvas.Child).Height = h + 10;
            }
            else if (disp == "verticale")
            {
                brdStyle.Width = brdCanvas.Width = ((Canvas)brdCanvas.Child).Width = h + 10;
                brdStyle.Height = brdCanvas.Height = ((Canvas)brdCanvas.Child).Height = h * txtParola.Text.Length + 10;
            }
            if (disp == "scacchi")
            {
               brdStyle.Width = brdCanvas.Width = ((Canvas)brdCanvas.Child).Width = h * txtParola.Text.Length + 10;
               brdStyle.Height = brdCanvas.Height = ((Canvas)brdCanvas.Child).Height = h * 2 + 10;
            }
            brdStyle.HorizontalAlignment = brdCanvas.HorizontalAlignment = ((Canvas)brdCanvas.Child).HorizontalAlignment = HorizontalAlignment.Center;
            brdStyle.VerticalAlignment = brdCanvas.VerticalAlignment = ((Canvas)brdCanvas.Child).VerticalAlignment = VerticalAlignment.Center;
            
            ((Canvas)brdCanvas.Child).InvalidateArrange();
            ((Canvas)brdCanvas.Child).UpdateLayout();
            brdCanvas.InvalidateArrange();
            brdCanvas.UpdateLayout();
            brdStyle.InvalidateArrange();
            brdStyle.UpdateLayout();

            // Letters map one to one to placeholders; any Tag value other than the three modes
            // leaves segnaposto null.
            for (int i = 0; i < txtParola.Text.Length; i++)
            {                
                ZentazoSegnaPosto segnaposto = null;
                if (disp == "orizzontale")
                {
                    // Squares sit side by side, centred vertically: with height 210 and h 200 each
                    // one starts at y = 5.
                    segnaposto = PManager.AggiungiSegnaposto(new Point(i * h, (((Canvas)brdCanvas.Child).Height - h) / 2), new Size(h, h));
                }
                else if (disp == "verticale")
                {
                    segnaposto = PManager.AggiungiSegnaposto(new Point((((Canvas)brdCanvas.Child).Width - h) / 2, i * h), new Size(h, h));
                }
                else if (disp == "scacchi")
                {                    
                    // Even letters sit in the upper row and odd ones in the lower: with height 310
                    // and h 150 the rows start at y = 5 and y = 155.
                    if (i % 2 == 0)
                    {
                        segnaposto = PManager.AggiungiSegnaposto(new Point(i * h, ((Canvas)brdCanvas.Child).Height / 2 - h), new Size(h, h));
                    }
                    else
                    {
                        segnaposto = PManager.AggiungiSegnaposto(new Point(i * h, ((Canvas)brdCanvas.Child).Height / 2), new Size(h, h));
                    }
                }
                // The mask is the PNG named after the lower-case letter, so each character needs a
                // matching image in that resource folder.
                segnaposto.PathMaschera = "pack://application:,,,/TorvoLin;component/LaboratorioEffetti/Image/LettereNumeri/" + txtParola.Text.Substring(i, 1).ToLower() + ".png";
                segnaposto.IdGrafica = -999;
                segnaposto.Forma = txtParola.Text.Substring(i, 1).ToUpper();

                // Photos go to letters in order, so letters beyond the photo count get no photo.
                // Each photo starts off the canvas at (-1000, -1000).
                if (!soloSegnaposto && i < (((FotosVM)DataContextFotos).FotoSingle.Count))
                {                    
                    PManager.AggiungiElemento(((FotosVM)DataContextFotos).FotoSingle[i].FullPath, new Point(-1000, -1000), ZentazoElementType.Foto, ((FotosVM)DataContextFotos).FotoSingle[i].KeyFile);
                }
            }
            // Called only once every placeholder and photo is added.
            PManager.LoadImgToSegnaposto(false);
            PManager.AnnullaSelezione();

            // Setting this back to true raises the Checked event.
            cbOmbra.IsChecked = true;            
        }

        /// <summary>
        /// Puts the chosen effect on the manager's canvas and records its Tag in slot 10.
        /// </summary>
        private void Effect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PManager.CVSParent.Effect = Effetti[Convert.ToInt32(((FrameworkElement)sender).Tag)].Effetto;
            if (txt.Length >= 11)
            {
                txt[10] = ((FrameworkElement)sender).Tag.ToString();
            }
        }

        /// <summary>
        /// Installs a default drop shadow and copies its defaults into any slider that is still at
        /// zero.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            DropShadowEffect shadow = new DropShadowEffect();
            if (slBlur.Value == 0) slBlur.Value = shadow.BlurRadius;
            if (SlDist.Value == 0) SlDist.Value = shadow.ShadowDepth;

            brdCanvas.Effect = shadow;
        }

        private void cbOmbra_Unchecked(object sender, RoutedEventArgs e)
        {
            brdCanvas.Effect = null;
        }

        /// <summary>
        /// Applies a shadow in the clicked swatch's colour: with no shadow yet it uses the default
        /// blur and depth, otherwise the current slider values.
        /// </summary>
        private void Ombra_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DropShadowEffect shadow;
            if (brdCanvas.Effect == null)
            {
                cbOmbra.IsChecked = true;
                shadow = new DropShadowEffect();
                shadow.Color = ((SolidColorBrush)((Border)sender).Background).Color;
            }
            else
            {
                shadow = new DropShadowEffect();
                shadow.Color = ((SolidColorBrush)((Border)sender).Background).Color;
                shadow.BlurRadius = slBlur.Value;
                shadow.ShadowDepth = SlDist.Value;
            }
            if (slBlur.Value == 0) slBlur.Value = shadow.BlurRadius;
            if (SlDist.Value == 0) SlDist.Value = shadow.ShadowDepth;

            // The swatch's position in its WrapPanel is stored as "wp" plus the index, e.g. "wp2"
            // for the third swatch.
            WrapPanel wrp = (WrapPanel)((FrameworkElement)sender).Parent;
            if (wrp != null)
            {
                int p = wrp.Children.IndexOf(((FrameworkElement)sender));
                if (txt.Length >= 15)
                {
                    txt[14] = "wp" + p.ToString();
                }
            }

            brdCanvas.Effect = shadow;
        }

        /// <summary>
        /// Copies the clicked swatch's effect onto brdStyle and stores its position in slot 16 in
        /// the same "wp" form.
        /// </summary>
        private void Stile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdStyle.Effect = ((Border)sender).Effect;
            WrapPanel wrp = (WrapPanel)((FrameworkElement)sender).Parent;
            if (wrp != null)
            {
                int p = wrp.Children.IndexOf(((FrameworkElement)sender));
                if (txt.Length >= 17)
                {
                    txt[16] = "wp" + p.ToString();
                }
            }
        }

        /// <summary>
        /// ValueChanged can fire while InitializeComponent is still running, before brdCanvas is
        /// set, hence the null check. The cast holds because this window only sets brdCanvas.Effect
        /// to a DropShadowEffect or null.
        /// </summary>
        private void slBlur_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (brdCanvas != null)
            {
                if (brdCanvas.Effect != null)
                {
                    ((DropShadowEffect)brdCanvas.Effect).BlurRadius = slBlur.Value;
                }                
            }
        }

        private void slDist_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (brdCanvas != null)
            {
                if (brdCanvas.Effect != null)
                {
                    ((DropShadowEffect)brdCanvas.Effect).ShadowDepth = SlDist.Value;
                }
            }
        }

        private void BrdMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PManager.AnnullaSelezione();
        }

        /// <summary>
        /// The clicked element's Tag becomes the layout mode and the word is rebuilt at once.
        /// </summary>
        private void Disp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            disp = ((FrameworkElement)sender).Tag.ToString();
            CreaFotoTesto();
        }

        private void LbFotos_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void CloseCommandExecuted(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
