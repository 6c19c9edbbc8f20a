/*
 * Runs a step-by-step image wizard in which the user picks an effect, picks a photo, crops it,
 * paints a mask and applies the result. Navigation goes through the RSF radio buttons: their
 * Checked handler moves the shared index one step per pass, slides the step panels and, when
 * leaving step 5, loads the cropped region into three stacked layers (ImageBack, ImageBlur,
 * Image). The crop window is the inner hole of brdCrop, whose BorderThickness holds the four
 * margins in display units; the drag handlers change those margins, and RefreshCrop or
 * RefreshCropResize turns them into the fractional _Result. At the last step applicaeffetto
 * renders the painted strokes into mask.png and sets it as the top layer's OpacityMask, so the
 * bottom layers show wherever nothing was painted. BSalva_Click moves the three layers into
 * CVSResult for the caller and closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Ink;
using FolderBrowser;
using CommonData;
using ImageUtility;
using SizeF = System.Drawing.SizeF;
using System.IO;
using System.Windows.Media.Animation;
using FxTool.VM;
using FxTool.DataModel;
using ShaderEffectLibrary;
using System.Windows.Media.Effects;
using System.Windows.Input;
using TorvoLin.ViewModel;

namespace TorvoLin.LaboratorioEffetti
{
    public partial class wmagiceffect : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Pack URI prefix for resources compiled into the TorvoLin assembly; pathIcoEffetti
        /// appends the icon folder, so icon paths such as the B&amp;N one built in the constructor
        /// resolve as application resources rather than files on disk.
        /// </summary>
        private static String rootFileICO = "pack://application:,,,/TorvoLin;component/";
        private static String pathIcoEffetti = rootFileICO + "icoEffetti/";

        /// <summary>
        /// Effect entries offered to the bindings; assigning the property replaces the whole
        /// collection and raises PropertyChanged, while Add on the existing instance is reported by
        /// the collection itself.
        /// </summary>
        private ObservableCollection<AppEffetti> _Effetti = new ObservableCollection<AppEffetti>();
        public ObservableCollection<AppEffetti> Effetti { get { return _Effetti; } set { _Effetti = value; OnPropertyChanged("Effetti"); } }
        private ObservableCollection<AppEffetti> _Texture = new ObservableCollection<AppEffetti>();

        public ObservableCollection<AppEffetti> Texture { get { return _Texture; } set { _Texture = value; OnPropertyChanged("Texture"); } }

        /// <summary>
        /// The bindable visibility flags below are set per chosen effect in Bord_Click;
        /// RSF0_Checked copies them onto the step controls (cb1, st1, st2) on every step change.
        /// </summary>
        private Visibility blurEffectVis = Visibility.Collapsed;
        public System.Windows.Visibility BlurEffectVis { get { return blurEffectVis; } set { blurEffectVis = value; OnPropertyChanged("BlurEffectVis"); } }

        private Visibility alrtiEffectVis = Visibility.Collapsed;
        public Visibility AltriEffectVis { get { return alrtiEffectVis; } set { alrtiEffectVis = value; OnPropertyChanged("AltriEffectVis"); } }

        private Visibility bnEffectVis = Visibility.Collapsed;
        public Visibility BNEffectVis { get { return bnEffectVis; } set { bnEffectVis = value; OnPropertyChanged("BNEffectVis"); } }

        /// <summary>
        /// Not bindable: RSF0_Checked copies it onto the paint canvas and brush tools, and
        /// Bord_Click sets it from the chosen effect's Tag.
        /// </summary>
        private Visibility PenEffectVis = Visibility.Collapsed;

        private Visibility TextEffectVis = Visibility.Collapsed;

        /// <summary>
        /// Filled by BSalva_Click with the three image layers just before the window closes; it
        /// stays null if the window is closed any other way.
        /// </summary>
        public Canvas CVSResult;

        ObservableCollection<FontFamily> fonts = new ObservableCollection<FontFamily>();
        /// <summary>
        /// Hint text per wizard step, read as info[index]; navigation keeps index between 0 and
        /// maxindex, so every read lands inside the list.
        /// </summary>
        private List<string> info = new List<string> { "", "Seleziona l'effetto magic che desideri", "Seleziona una foto", "Seleziona una foto", "Esegui il ritaglia se necessario", "Esegui il ritaglia se necessario", "Componi il tuo effetto", "Componi il tuo effetto", "" };
        /// <summary>
        /// Current wizard step. It starts at 1, the first selection step, and RSF0_Checked changes
        /// it by exactly one per loop pass.
        /// </summary>
        private int index = 1;
        private int maxindex = 7;
        /// <summary>
        /// True only while the effect with Tag "2" is chosen; applicaeffetto and
        /// AppMask_MouseLeftButtonDown then make the ImageBlur layer visible.
        /// </summary>
        private bool isFluidifica = false;
        /// <summary>
        /// Direction of the last slider change (true when the value did not decrease); RSF0_Checked
        /// uses it to decide whether each pass steps forward or back.
        /// </summary>
        private bool avanti = false;
        /// <summary>
        /// Full path of the selected photo, kept so that leaving step 5 can reload just the cropped
        /// region from disk.
        /// </summary>
        private string Fullpath = "";
        /// <summary>
        /// Current ink width and height; slDim_ValueChanged keeps it between 1 and 100.
        /// </summary>
        private int sizeBrush = 25;

        /// <summary>
        /// Null means a solid brush. BrushGradient_Checked stores the fill of the chosen button's
        /// ellipse, and applicaeffetto then rewraps every stroke as a CustomStroke carrying it.
        /// </summary>
        private System.Windows.Media.Brush brushpen = null;

        #region Ridimensiona
        /// <summary>
        /// Width-to-height ratio kept by the corner handles; 0 means free aspect, which turns off
        /// the proportional change of the second margin.
        /// </summary>
        private double ratio = 1;
        /// <summary>
        /// Last mouse position in the dragged element's parent coordinates; every move handler
        /// replaces it, so each delta is measured from the previous event, not from the press.
        /// </summary>
        private Point startPoint = new Point(0, 0);
        /// <summary>
        /// Crop state as fractions of brdCrop. X and Y are the left and top margin fractions, while
        /// Width and Height hold the right and bottom margin fractions, not the size of the crop.
        /// </summary>
        Rect _Result = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Actual crop rectangle as fractions of the source image, computed from _Result when
        /// leaving step 5 and exposed through Result.
        /// </summary>
        Rect _ResultOk = new Rect(0, 0, 1, 1);

        private Size MaxSize { get; set; }
        /// <summary>
        /// Minimum area in source pixels that a resize may leave; boFotoSel sets it to 32000 and
        /// RefreshCropResize rejects any handle move that would go below it.
        /// </summary>
        public Double Mpx { get; set; }
        public Size originalSize { get; set; }
        /// <summary>
        /// Source width divided by height, e.g. a 4000x3000 photo gives 1.333; set in boFotoSel
        /// before initfotocrop reads it.
        /// </summary>
        public Double Rapporto { get; set; }
        /// <summary>
        /// When true, the crop sizing code compares a portrait image by its inverted aspect and may
        /// scale a 1:ratio box instead of ratio:1.
        /// </summary>
        public bool Rotate { get; set; }
        #endregion
        /// <summary>
        /// Sets the window's starting state: every step panel visible, monochrome on the bottom
        /// layer, blur hidden, saving disabled, and one B&amp;N entry in Effetti.
        /// </summary>
        public wmagiceffect()
        {
            InitializeComponent();

            // All step panels start visible; RSF0_Checked slides them sideways by their own width
            // as the wizard moves.
            b1.Visibility = Visibility.Visible;
            b2.Visibility = Visibility.Visible;
            b3.Visibility = Visibility.Visible;
            b4.Visibility = Visibility.Visible;

            isFluidifica = false;
            ImageBlur.Visibility = Visibility.Collapsed;
            // The bottom layer starts with the monochrome effect, the same one as the single entry
            // added to Effetti below.
            ImageBack.Effect = new Monocromatico();

            EffettiVM v = new EffettiVM(TagFxFamiglia.MagicEffect);
            fonts.Clear();
            fonts.Add(new FontFamily("Cooper"));
            fonts.Add(new FontFamily("Arial"));
            fonts.Add(new FontFamily("Calibri"));
            fonts.Add(new FontFamily("Times New Roman"));

            // Raises the mask overlay above the image layers so it stays on top while painting.
            Panel.SetZIndex(brdmaskView, 150);
            (maskView.Child as TextBlock).Effect = new System.Windows.Media.Effects.DropShadowEffect();
            // Saving is allowed only after the final step applies the effect; RSF0_Checked enables
            // it there and disables it on every other move.
            bsalva.IsEnabled = false;
            (bsalva.Child as TextBlock).Foreground = new SolidColorBrush(Colors.DimGray);

            Effetti.Add(new AppEffettiDM { tagFxApp = TagFxApp.B_N, EffectFX = new Monocromatico(), Titolo = "B&N", PathIco = pathIcoEffetti + "bn.png" });
            maskCanvas.UseCustomCursor = true;
            maskCanvas.Cursor = Cursors.Hand;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property when anything is subscribed.
        /// </summary>
        private void OnPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            { PropertyChanged(this, new PropertyChangedEventArgs(property)); }
        }

        /// <summary>
        /// Slides a border from its current margin to the given one over 400 ms. The border's
        /// Effect is captured before the animation and written back in the Completed handler.
        /// </summary>
        private void AnimaInteraction(Border b, Thickness margin, double opacity)
        {

            Effect temp = b.Effect;
            ThicknessAnimation animation = new ThicknessAnimation();
            animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            animation.From = b.Margin;
            animation.To = margin;
            animation.Completed += delegate (object o, EventArgs i)
            {
                b.Effect = temp;
                bool ss = RSF3.IsChecked.Value;
            };

            b.BeginAnimation(Border.MarginProperty, animation);
        }

        /// <summary>
        /// Animates both axes of the grid's LayoutTransform to the same scale over 400 ms. The
        /// LayoutTransform must already be a ScaleTransform, because its current ScaleX and ScaleY
        /// are read as start values.
        /// </summary>
        private void AnimaInteraction(Grid g, double scale)
        {

            DoubleAnimation animationscaleX = new DoubleAnimation();
            animationscaleX.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            animationscaleX.From = (g.LayoutTransform as ScaleTransform).ScaleX;
            animationscaleX.To = scale;

            DoubleAnimation animationscaleY = new DoubleAnimation();
            animationscaleY.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            animationscaleY.From = (g.LayoutTransform as ScaleTransform).ScaleY;
            animationscaleY.To = scale;

            // Animating the layout transform rather than a render transform makes surrounding
            // elements reflow as the grid changes size.
            g.LayoutTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animationscaleX);
            g.LayoutTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animationscaleY);
        }

        /// <summary>
        /// Forward button. Checking RSF&lt;index&gt; hands control to RSF0_Checked, which performs
        /// the actual step change.
        /// </summary>
        private void Button_Click(object sender, MouseButtonEventArgs e)
        {
            // Clearing focus keeps the slider unfocused, so RSF0_Checked writes the slider value
            // (and through Slider_ValueChanged the direction flag) instead of skipping that write.
            FocusManager.SetFocusedElement(this, null);
            bindietro.IsEnabled = true;
            (this.FindName("RSF" + index.ToString()) as RadioButton).IsChecked = true;
        }

        /// <summary>
        /// Back button: checks the radio button two numbers below index, which RSF0_Checked turns
        /// into a backward move.
        /// </summary>
        private void Indietro_Click(object sender, MouseButtonEventArgs e)
        {

            FocusManager.SetFocusedElement(this, null);
            txtBAvanti.Text = "Avanti";
            // From index 0 or 1 there is no lower radio button to check, so nothing happens.
            if (index - 2 >= 0)
                (this.FindName("RSF" + (index - 2).ToString()) as RadioButton).IsChecked = true;

        }

        /// <summary>
        /// Closing this way leaves CVSResult unset.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Pass-through to the photo list's DataContext; boFotoSel_MouseLeftButtonDown casts it to
        /// FotosVM, so that is what must be assigned.
        /// </summary>
        public Object DataContextFotos
        {
            get { return lbFotos.DataContext; }
            set { lbFotos.DataContext = value; }
        }

        /// <summary>
        /// Handles a click on one of the effect choice borders: marks it, resets every preview and
        /// effect, then shows the previews and sets the layer effects and visibility flags that
        /// belong to the border's Tag.
        /// </summary>
        private void Bord_Click(object sender, MouseButtonEventArgs e)
        {
            // Every sibling border gets a thin black frame; the clicked one then gets a thick red
            // frame.
            foreach (object b in ((sender as Border).Parent as StackPanel).Children)
            {
                if (b is Border)
                {
                    (b as Border).BorderBrush = new SolidColorBrush(Colors.Black);
                    (b as Border).BorderThickness = new Thickness(1);
                }
            }
            (sender as Border).BorderBrush = new SolidColorBrush(Colors.Red);
            (sender as Border).BorderThickness = new Thickness(3);

            // Clears the previous choice: unchecks the effect swap, removes effects from both
            // layers and hides every preview image and caption before the ones for this Tag are
            // shown.
            cb1.IsChecked = false;
            ImageBack.Effect = null;
            Image.Effect = null;
            img1.Opacity = 0;
            img2.Opacity = 0;
            img4.Opacity = 0;
            img13.Opacity = 0;
            img23.Opacity = 0;
            img43.Opacity = 0;
            img14.Opacity = 0;
            img24.Opacity = 0;
            img44.Opacity = 0;
            txt1.Visibility = Visibility.Collapsed;
            txt2.Visibility = Visibility.Collapsed;
            txt4.Visibility = Visibility.Collapsed;

            // Blur and opacity sliders return to their start values for each new choice.
            blurIntensita.Value = 10;
            opacityIntensita.Value = 0.67;
            ImageBlur.Visibility = Visibility.Collapsed;
            ImageBack.Visibility = Visibility.Visible;
            Image.Visibility = Visibility.Visible;
            (this.FindName("img" + (sender as Border).Tag.ToString()) as Image).Opacity = 1;
            (this.FindName("img" + (sender as Border).Tag.ToString() + "3") as Image).Opacity = 1;
            (this.FindName("img" + (sender as Border).Tag.ToString() + "4") as Image).Opacity = 1;
            (this.FindName("txt" + (sender as Border).Tag.ToString()) as TextBlock).Visibility = Visibility.Visible;
            // Cleared here so that only the "1" case below turns them back on.
            BNEffectVis = Visibility.Collapsed;
            AltriEffectVis = Visibility.Collapsed;

            switch ((sender as Border).Tag.ToString())
            {
                // Monochrome choice: grey effect on the bottom layer with the colour-effect
                // options shown and the blur options hidden.
                case "1":
                    isFluidifica = false;
                    ImageBlur.Visibility = Visibility.Collapsed;
                    ImageBack.Effect = new Monocromatico();
                    BNEffectVis = Visibility.Visible;
                    AltriEffectVis = Visibility.Visible;
                    BlurEffectVis = Visibility.Collapsed;
                    break;
                // Blur choice: the bottom layer gets no colour effect; applicaeffetto shows
                // ImageBlur later because isFluidifica is set.
                case "2":
                    isFluidifica = true;
                    ImageBack.Effect = null;
                    AltriEffectVis = Visibility.Collapsed;
                    BlurEffectVis = Visibility.Visible;
                    break;
                // Any other Tag just hides the blur options; the block below handles Tag "3".
                default:
                    BlurEffectVis = Visibility.Collapsed;
                    break;
            }


            // Tag "3" turns off the paint canvas and brush tools for the following steps (through
            // PenEffectVis) and puts the monochrome effect back; every other Tag turns the paint
            // tools on.
            if ((sender as Border).Tag.ToString() == "3")
            {
                ImageBack.Effect = new Monocromatico();
                ImageBlur.Visibility = Visibility.Collapsed;
                isFluidifica = false;
                PenEffectVis = Visibility.Collapsed;
                TextEffectVis = Visibility.Visible;

            }
            else
            {
                PenEffectVis = Visibility.Visible;
                TextEffectVis = Visibility.Collapsed;

            }
        }

        /// <summary>
        /// Selects the clicked photo and prepares the crop step for it: records its path, size and
        /// aspect, then sizes the crop view.
        /// </summary>
        private void boFotoSel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only one photo may carry SelectedMF, so every current selection is cleared before
            // the clicked one is marked.
            foreach (var itemdeSel in (lbFotos.DataContext as FotosVM).FotoSingle.Where(x => x.SelectedMF))
                itemdeSel.SelectedMF = false;
            if (sender == null)
            {
                return;
            }

            // The clicked border's DataContext is the photo entry; without one nothing is
            // selected.
            PhotoBrowser photoBrowser = (PhotoBrowser)((Border)sender).DataContext;
            if (photoBrowser == null)
            {
                return;
            }

            photoBrowser.SelectedMF = true;
            // Preview and crop base both show the whole file; the actual cut happens only when
            // leaving step 5, using Fullpath.
            imgAnteprima.Source = ImageManipulation.ImageFromString(photoBrowser.FullPath);
            imgBase.Source = ImageManipulation.ImageFromString(photoBrowser.FullPath);
            Fullpath = photoBrowser.FullPath;



            // The work area starts at the source pixel size, and viewWork is fitted into the
            // scroll area less 24 units each way.
            brdWork.Width = photoBrowser.PxWidth;
            brdWork.Height = photoBrowser.PxHeight;
            viewWork.Width = scroll.ActualWidth - 24;
            viewWork.Height = scroll.ActualHeight - 24;
            originalSize = Utility.SizeSafe(photoBrowser.PxWidth, photoBrowser.PxHeight);
            // Aspect used by all crop sizing, e.g. 6000x4000 gives 1.5.
            Rapporto = ((Double)photoBrowser.PxWidth / (Double)photoBrowser.PxHeight);
            // Any resize that would leave fewer than 32000 source pixels is refused by
            // RefreshCropResize.
            Mpx = 32000;
            // Must run after originalSize and Rapporto are set, because initfotocrop sizes the
            // crop view from them.
            initfotocrop();
        }


        /// <summary>
        /// Clicking a step label TSFn checks the radio button RSFn with the same number, which
        /// starts the step change.
        /// </summary>
        private void TSF0_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            object ot = this.FindName((sender as TextBlock).Name.Replace("TSF", "RSF"));
            if (ot != null)
            {
                (ot as RadioButton).IsChecked = true;
            }
        }

        /// <summary>
        /// Keeps the step slider and the RSF radio buttons in sync and records the direction of
        /// every change.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The direction is stored first, because RSF0_Checked sets the slider value and reads
            // this flag right afterwards.
            avanti = e.NewValue >= e.OldValue;
            (sender as Slider).Maximum = 70;
            // Only a user drag (slider focused) selects a step here; RSF0_Checked writes the value
            // while the slider is unfocused, so that write stops here and does not loop back.
            if ((sender as Slider).IsFocused)
            {
                // Value / 10 rounded half-to-even gives the step number: 25 -> 2.5 -> 2, 35 -> 3.5
                // -> 4, 70 -> 7.
                switch ((int)
                    Math.Round(
                                (sender as Slider).Value / 10
                    , MidpointRounding.ToEven))
                {
                    case 0: RSF0.IsChecked = true; break;
                    case 1: RSF1.IsChecked = true; break;
                    case 2: RSF2.IsChecked = true; break;
                    case 3: RSF3.IsChecked = true; break;
                    case 4: RSF4.IsChecked = true; break;
                    case 5: RSF5.IsChecked = true; break;
                    case 6: RSF6.IsChecked = true; break;
                    case 7: RSF7.IsChecked = true; break;
                }
            }

        }

        /// <summary>
        /// Moves the current effect from the bottom layer to the masked top layer, so it applies
        /// where the mask keeps the top layer instead of everywhere else.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var effectIm = ImageBack.Effect;
            Image.Effect = effectIm;
            ImageBack.Effect = null;
        }

        /// <summary>
        /// Moves the effect back from the top layer to the bottom one.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var effectIm = Image.Effect;
            ImageBack.Effect = effectIm;
            Image.Effect = null;
        }

        /// <summary>
        /// Shared Checked handler for all step radio buttons; it moves index toward the button's
        /// Tag one step per pass, updating panels, hints, buttons and, at the edges, the crop and
        /// the final effect.
        /// </summary>
        private void RSF0_Checked(object sender, RoutedEventArgs e)
        {

            // Checked can fire while the XAML is still loading, before SLSF or the buttons exist;
            // these guards skip such calls.
            if (sender == null)
                return;
            if (SLSF == null)
                return;
            if (!(sender as RadioButton).IsLoaded)
                return;

            // Tag n sets the slider to (n-1)*10 and lights label TSF<n-1>. Setting the slider
            // fires Slider_ValueChanged, which updates avanti before the loop below reads it; if
            // the value does not change, the previous direction stays.
            Int32 tagint = Convert.ToInt32((sender as RadioButton).Tag);
            if (!SLSF.IsFocused)
                SLSF.Value = (tagint - 1) * 10;

            // All step labels are dimmed, then only the current one is lit.
            TSF0.Opacity = 0.3;
            TSF1.Opacity = 0.3;
            TSF2.Opacity = 0.3;
            TSF3.Opacity = 0.3;
            TSF4.Opacity = 0.3;
            TSF5.Opacity = 0.3;
            TSF6.Opacity = 0.3;
            TSF7.Opacity = 0.3;
            var t = this.FindName("TSF" + (tagint - 1).ToString());
            if (t != null)
                (t as FrameworkElement).Opacity = 1;


            // With skip-help checked, a label reading "help" is passed over: forward re-checks
            // RSF<tag>, backward checks RSF<tag-2>, and this call ends so the new Checked event
            // does the work.
            if (skipelp.IsChecked.Value)
                if (t is TextBlock)
                    if (((t as TextBlock).Text.ToLower() == "help"))
                    {
                        (t as FrameworkElement).Opacity = 0.3;
                        object st = this.FindName("RSF" + tagint.ToString());
                        if (!avanti)
                            st = this.FindName("RSF" + (tagint - 2).ToString());
                        (st as RadioButton).IsChecked = true;
                        return;
                    }

            // Creo il batch esecutivo in base al numero di passaggi

            int numpassaggi = Math.Abs(index - tagint);


            // Applies the visibility flags chosen in Bord_Click to the paint canvas, tools and
            // option controls on every step change.
            maskCanvas.Visibility = PenEffectVis;
            brdStrumenti.Visibility = PenEffectVis;
            cb1.Visibility = AltriEffectVis;
            st1.Visibility = BlurEffectVis;
            st2.Visibility = BlurEffectVis;

            // Any move disables saving; only the final-step branch below enables it again.
            bsalva.IsEnabled = false;
            (bsalva.Child as TextBlock).Foreground = new SolidColorBrush(Colors.DimGray);


            // One pass per step between index and the Tag, e.g. index 2 and Tag 5 gives three
            // passes, each moving index by one in the avanti direction.
            for (int i = 0; i < numpassaggi; i++)
            {
                if (avanti)
                {
                    bindietro.IsEnabled = true;
                    // Going forward from the last step (index 7) applies the effect instead of
                    // advancing: the tools are hidden, the result options shown, saving enabled,
                    // and the loop stops.
                    if (index >= maxindex)
                    {
                        applicaeffetto();
                        brdStrumenti.Visibility = Visibility.Collapsed;
                        brdOpt1.Visibility = Visibility.Visible;
                        (bsalva.Child as TextBlock).Foreground = new SolidColorBrush(Colors.Black);
                        bsalva.IsEnabled = true;
                        return;
                    }
                    txtBAvanti.Text = "Avanti";
                    // Slides the panel b<index> left by its own width; steps without such a panel
                    // get null from FindName and are skipped.
                    Border b = this.FindName("b" + index.ToString()) as Border;
                    if (b != null)
                    {
                        AnimaInteraction(b, new Thickness(b.Margin.Left - b.ActualWidth, 0, 0, 0), 0);
                    }
                    // Leaving step 5 commits the crop. With a 4000x3000 photo on a 400x300 crop
                    // view and margins l=40, t=30, r=60, b=30: _Result is (0.1, 0.075, 0.15, 0.1),
                    // _ResultOk becomes (0.1, 0.075, 0.75, 0.825), the source rectangle is (400,
                    // 225, 3000, 2475), and width and height are 3000 and 2475.
                    if (index == 5)
                    {
                        _ResultOk = new Rect(_Result.Left, _Result.Top, 1 - (_Result.Width + _Result.Left), 1 - (_Result.Height + _Result.Top));

                        Int32Rect source_ir = new Int32Rect((int)(originalSize.Width * Result.Left), (int)(originalSize.Height * Result.Top), (int)(originalSize.Width * Result.Width), (int)(originalSize.Height * Result.Height));

                        double width = (int)(originalSize.Width - (originalSize.Width * _Result.Left + originalSize.Width * _Result.Width));
                        double height = (int)(originalSize.Height - (originalSize.Height * _Result.Top + originalSize.Height * _Result.Height));

                        if (width < 0 || height < 0)
                            return;

                        // Every layer and the mask canvas get the cropped pixel size, so the mask
                        // painted later lines up one-to-one with the image.
                        brdWork.Width = width;
                        brdWork.Height = height;

                        Image.Width = width;
                        Image.Height = height;

                        ImageBack.Width = width;
                        ImageBack.Height = height;

                        ImageBlur.Width = width;
                        ImageBlur.Height = height;

                        maskCanvas.Width = width;
                        maskCanvas.Height = height;
                        maskCanvas.VerticalAlignment = VerticalAlignment.Center;
                        maskCanvas.HorizontalAlignment = HorizontalAlignment.Center;

                        brdmaskView.Width = width;
                        brdmaskView.Height = height;
                        maskView.VerticalAlignment = VerticalAlignment.Top;
                        maskView.HorizontalAlignment = HorizontalAlignment.Center;
                        // The overlay strip is a third of the shorter cropped side.
                        maskView.Height = Math.Min(width, height) / 3;

                        // Each layer loads its own copy of the cropped region from the file.
                        Image.Source = ImageManipulation.ImageFromString(Fullpath, source_ir);
                        ImageBack.Source = ImageManipulation.ImageFromString(Fullpath, source_ir);
                        ImageBlur.Source = ImageManipulation.ImageFromString(Fullpath, source_ir);

                        (maskView.Child as TextBlock).Background = new SolidColorBrush(Colors.Transparent);
                    }
                    // index moves only after the step-5 block, so that block sees the step being
                    // left.
                    index++;
                    txtInfo.Text = info[index];
                    // Reaching the last step relabels the forward button; the next forward move
                    // applies the effect.
                    if (index >= maxindex)
                        txtBAvanti.Text = "Applica";


                }
                else
                {
                    // Going back discards the painted strokes and the applied mask; a fully
                    // transparent OpacityMask hides the top layer until a new mask is applied.
                    txtBAvanti.Text = "Avanti";
                    maskCanvas.Strokes.Clear();
                    ImageBlur.Visibility = Visibility.Collapsed;
                    ImageBack.Visibility = Visibility.Visible;
                    Image.Visibility = Visibility.Visible;
                    Image.OpacityMask = new SolidColorBrush(Colors.Transparent);
                    // Slides the previous step's panel b<index-1> back by its width, undoing the
                    // forward slide.
                    Border b = this.FindName("b" + (index - 1).ToString()) as Border;
                    if (b != null)
                    {
                        AnimaInteraction(b, new Thickness(b.Margin.Left + b.ActualWidth, 0, 0, 0), 0);
                    }

                    index--;
                    // Keeps index at 0 or above.
                    if (index < 0)
                    {
                        index = 0;
                    }

                    txtInfo.Text = info[index];
                    // Step 1 is the first working step, so the back button is disabled there.
                    if (index == 1)
                    {
                        bindietro.IsEnabled = false;
                    }


                }
            }
        }

        /// <summary>
        /// Sizes the crop view for a newly picked photo and places the crop box centred inside it;
        /// ratio is left at 0, so a fresh photo starts in free-aspect mode with all edge handles
        /// shown.
        /// </summary>
        void initfotocrop()
        {
            // Source aspect; with Rotate set, a portrait image is measured by its inverse so it
            // compares against a landscape ratio.
            double wImg = originalSize.Width / originalSize.Height;

            if (Rotate && wImg < 1)
                wImg = (originalSize.Height / originalSize.Width);

            imgBase.Stretch = Stretch.Uniform;

            // Starting size comes from ScaleSizeF with the source size and the parent grid's width
            // and second-row height, each less 20.
            SizeF ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)originalSize.Width, (float)originalSize.Height),
                ((imgBase.Parent as Grid).Parent as Grid).ActualWidth - 20,
                ((imgBase.Parent as Grid).Parent as Grid).RowDefinitions[1].ActualHeight - 20, true);

            // When the aspect is within 0.05 of Rapporto, the size is taken from a Rapporto:1 box
            // and the image fills it; after boFotoSel, wImg equals Rapporto whenever Rotate is
            // false, so this branch runs.
            if (Math.Abs(wImg - Rapporto) <= 0.05)
            {
                // immagini quadrate
                ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)Rapporto, 1),
                ((imgBase.Parent as Grid).Parent as Grid).ActualWidth - 20,
                ((imgBase.Parent as Grid).Parent as Grid).RowDefinitions[1].ActualHeight - 20, true);
                imgBase.Stretch = Stretch.UniformToFill;
            }

            imgBase.Width = ret.Width;
            imgBase.Height = ret.Height;

            // The crop border takes the image's displayed size, so its BorderThickness margins
            // share the image's display units.
            brdCrop.Width = imgBase.Width;
            brdCrop.Height = imgBase.Height;

            ratio = Rapporto;
            ratio = 0;


            // Free aspect starts with all four edge handles visible.
            TopMiddle.Visibility = Visibility.Visible;
            LeftMiddle.Visibility = Visibility.Visible;
            RightMiddle.Visibility = Visibility.Visible;
            BottomMiddle.Visibility = Visibility.Visible;


            // ret is the box the crop starts from; with Rotate and a portrait display a 1:Rapporto
            // shape is scaled instead of Rapporto:1.
            if (Rotate)
            {
                if ((double)imgBase.Width > (double)imgBase.Height)
                {
                    ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)Rapporto, 1),
                        brdCrop.Width,
                        brdCrop.Height, true);

                }
                else
                {
                    ratio = Math.Round(1 / ratio, 1);

                    ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(1, (float)Rapporto),
                        brdCrop.Width,
                        brdCrop.Height, true);
                }
            }
            else
            {
                ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)Rapporto, 1),
                    brdCrop.Width,
                    brdCrop.Height, true);
            }

            ret = new SizeF((float)ret.Width, (float)ret.Height);

            MaxSize = Utility.SizeSafe(ret.Width, ret.Height);

            // Centres ret in the crop view: each side gets half the leftover, so when ret equals
            // the view size all four margins are 0 and the whole image is selected.
            RefreshCrop((brdCrop.Width - ret.Width) / 2, (brdCrop.Height - ret.Height) / 2, (brdCrop.Width - ret.Width) / 2, (brdCrop.Height - ret.Height) / 2);
        }

        /// <summary>
        /// Start of a drag on the crop window or a handle: the mouse is captured so moves outside
        /// the element still arrive, and the start is recorded in parent coordinates.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            brdCrop.Cursor = App.openHand;
            Mouse.Capture((Border)sender);
            startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);
        }

        /// <summary>
        /// End of a drag: the arrow cursor comes back and capture is released, which stops all move
        /// handlers.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdCrop.Cursor = Cursors.Arrow;
            Mouse.Capture(null);
        }

        /// <summary>
        /// Moves the whole crop window by shifting margin from one side to the opposite one, so the
        /// window keeps its size. Example: l=40, r=60 and a 10-unit drag right gives l=50, r=50; a
        /// move that would push the shrinking side below 0 is ignored on that axis only.
        /// </summary>
        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);


                double widthmod = curPoint.X - startPoint.X;
                double heightmod = curPoint.Y - startPoint.Y;

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;


                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                // startPoint is updated even when a move is refused, so the next delta starts from
                // here.
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);

                if (widthmod > 0)
                {
                    if (r - widthmod >= 0)
                    {
                        r -= widthmod;
                        l += widthmod;
                    }
                }
                else
                {
                    if (l + widthmod >= 0)
                    {
                        r -= widthmod;
                        l += widthmod;
                    }
                }

                if (heightmod > 0)
                {
                    if (b - heightmod >= 0)
                    {
                        b -= heightmod;
                        t += heightmod;
                    }
                }
                else
                {
                    if (t + heightmod >= 0)
                    {
                        b -= heightmod;
                        t += heightmod;
                    }
                }

                // RefreshCrop, not RefreshCropResize: moving keeps the size, so the minimum-area
                // check is not needed.
                RefreshCrop(l, t, r, b);
            }
        }

        /// <summary>
        /// Bottom-right corner. Moving right shrinks the right margin, hence the sign flip. The
        /// horizontal part runs first, with the bottom margin changed by widthmod/ratio to keep the
        /// aspect; margins are then re-read and the vertical part runs with r changed by
        /// heightmod*ratio. Example with ratio 1.5 and a 15-unit drag right: r drops by 15 and b by
        /// 10.
        /// </summary>
        private void BottomRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double widthmod = Math.Round(curPoint.X - startPoint.X, 0) * -1;
                double heightmod = Math.Round(curPoint.Y - startPoint.Y, 0) * -1;
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                r += widthmod;

                if (r < 0)
                    return;

                // ratio 0 means free aspect, so the other margin is left alone.
                if (ratio != 0)
                    b += widthmod / ratio;

                if (b < 0)
                    return;

                // If the horizontal half is refused (negative or too small), the vertical half is
                // not attempted.
                if (!RefreshCropResize(l, t, r, b))
                    return;


                // Re-read, because RefreshCropResize has just committed new margins.
                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                b += heightmod;

                if (b < 0)
                    return;
                if (ratio != 0)
                    r += heightmod * ratio;

                if (r < 0)
                    return;

                r = Math.Max(r, 0);
                RefreshCropResize(l, t, r, b);

            }
        }

        /// <summary>
        /// Crop rectangle as fractions of the source image, valid after leaving step 5; before that
        /// it is (0, 0, 1, 1).
        /// </summary>
        public Rect Result { get { return _ResultOk; } }

        /// <summary>
        /// Sets the crop margins without the minimum-area check; used when the crop is recentred or
        /// moved as a whole. Returns false on any negative margin, leaving the crop unchanged, or
        /// when the layout update throws.
        /// </summary>
        private Boolean RefreshCrop(double l, double t, double r, double b)
        {

            if (l < 0) return false;
            if (r < 0) return false;
            if (t < 0) return false;
            if (b < 0) return false;



            // Margins as fractions of the crop view, stored as X, Y, Width, Height in the order
            // left, top, right, bottom.
            Rect relativeRegion = new Rect((l / brdCrop.Width), (t / brdCrop.Height), (r / brdCrop.Width), (b / brdCrop.Height));

            _Result = relativeRegion;

            try
            {
                brdCrop.BorderThickness = new Thickness(l, t, r, b);
                // Each handle is placed from the new margins with a 10-unit offset; corner handles
                // use only the two margins of their own corner.
                TopMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 - brdCrop.BorderThickness.Bottom);
                LeftMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                RightMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                BottomMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 - brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);

                TopLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, 0, 0);
                TopRight.Margin = new Thickness(0, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, 0);
                BottomLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, 0, 0, -10 + brdCrop.BorderThickness.Bottom);
                BottomRight.Margin = new Thickness(0, 0, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);

                ((Border)brdCrop.Child).BorderThickness = new Thickness(Math.Round(brdCrop.BorderThickness.Left) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Top) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Right) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Bottom) > 0 ? 1 : 0);

                // Reached only after _Result and the layout are both updated.
                return true;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Commits margins from a resize handle only if the crop keeps at least Mpx source pixels;
        /// otherwise it shows brdquality and returns false with nothing changed. It does not reject
        /// negative margins, so every caller checks those first.
        /// </summary>
        private bool RefreshCropResize(double l, double t, double r, double b)
        {
            Rect relativeRegion = new Rect((l / brdCrop.Width), (t / brdCrop.Height), (r / brdCrop.Width), (b / brdCrop.Height));

            // Cropped size in source pixels, truncated. Example: a 4000x3000 source on a 400x300
            // view with l=r=190 and t=b=135 gives 200x300 = 60000 pixels, accepted; l=r=195 gives
            // 100x300 = 30000, refused.
            double wRifilare = (int)(originalSize.Width - ((originalSize.Width * relativeRegion.Left) + (originalSize.Width * relativeRegion.Width)));
            double hRifilare = (int)(originalSize.Height - ((originalSize.Height * relativeRegion.Top) + (originalSize.Height * relativeRegion.Height)));
            double resMpx = wRifilare * hRifilare;

            if (resMpx < this.Mpx)
            {
                brdquality.Visibility = Visibility.Visible;
                return false;
            }

            // The warning is hidden as soon as an allowed size is reached again.
            brdquality.Visibility = Visibility.Collapsed;
            _Result = relativeRegion;

            brdCrop.BorderThickness = new Thickness(l, t, r, b);
            TopMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 - brdCrop.BorderThickness.Bottom);
            LeftMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
            RightMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
            BottomMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 - brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);

            TopLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, 0, 0);
            TopRight.Margin = new Thickness(0, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, 0);
            BottomLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, 0, 0, -10 + brdCrop.BorderThickness.Bottom);
            BottomRight.Margin = new Thickness(0, 0, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);


            ((Border)brdCrop.Child).BorderThickness = new Thickness(Math.Round(brdCrop.BorderThickness.Left) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Top) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Right) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Bottom) > 0 ? 1 : 0);

            return true;
        }

        /// <summary>
        /// Bottom-left corner, same two-phase scheme as BottomRight: dragging right grows the left
        /// margin, so widthmod keeps its sign, while the vertical part is flipped because moving
        /// down shrinks the bottom margin.
        /// </summary>
        private void BottomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double widthmod = Math.Round(curPoint.X - startPoint.X, 0);
                double heightmod = Math.Round(curPoint.Y - startPoint.Y, 0) * -1;
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                l += widthmod;

                if (l < 0)
                    return;

                if (ratio != 0)
                    b += widthmod / ratio;

                if (b < 0)
                    return;

                if (!RefreshCropResize(l, t, r, b))
                    return;

                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                b += heightmod;

                if (b < 0)
                    return;

                if (ratio != 0)
                    l += heightmod * ratio;

                if (l < 0)
                    return;

                l = Math.Max(l, 0);

                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Top-left corner: both deltas keep their sign, since moving right or down grows the left
        /// or top margin; with a fixed ratio the top follows widthmod/ratio and the left follows
        /// heightmod*ratio.
        /// </summary>
        private void TopLeft_MouseMove(object sender, MouseEventArgs e)
        {

            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double widthmod = Math.Round(curPoint.X - startPoint.X, 0);
                double heightmod = Math.Round(curPoint.Y - startPoint.Y, 0);
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                l += widthmod;

                if (l < 0)
                    return;

                if (ratio != 0)
                    t += widthmod / ratio;

                if (t < 0)
                    return;

                if (!RefreshCropResize(l, t, r, b))
                    return;

                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                t += heightmod;

                if (t < 0)
                    return;

                if (ratio != 0)
                    l += heightmod * ratio;

                if (l < 0)
                    return;
                l = Math.Max(l, 0);

                RefreshCropResize(l, t, r, b);
            }

        }

        /// <summary>
        /// Top-right corner: the horizontal delta is flipped (moving right shrinks the right
        /// margin) and the vertical one is not (moving down grows the top margin).
        /// </summary>
        private void TopRight_MouseMove(object sender, MouseEventArgs e)
        {

            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double widthmod = Math.Round(curPoint.X - startPoint.X, 0) * -1;
                double heightmod = Math.Round(curPoint.Y - startPoint.Y, 0);
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                r += widthmod;

                if (r < 0)
                    return;

                if (ratio != 0)
                    t += widthmod / ratio;

                if (t < 0)
                    return;

                if (!RefreshCropResize(l, t, r, b))
                    return;

                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                t += heightmod;

                if (t < 0)
                    return;

                if (ratio != 0)
                    r += heightmod * ratio;

                if (r < 0)
                    return;

                r = Math.Max(r, 0);
                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Switches the crop aspect from the radio button's Tag and recentres a fresh crop box of
        /// that aspect. Only free mode shows the edge handles, since moving one edge alone cannot
        /// keep a fixed ratio.
        /// </summary>
        private void Ratio_Checked(Object sender, RoutedEventArgs e)
        {
            TopMiddle.Visibility = Visibility.Collapsed;
            LeftMiddle.Visibility = Visibility.Collapsed;
            RightMiddle.Visibility = Visibility.Collapsed;
            BottomMiddle.Visibility = Visibility.Collapsed;


            if ((sender as FrameworkElement).Tag.ToString().ToLower() == "libero")
            {
                ratio = 0;
                TopMiddle.Visibility = Visibility.Visible;
                LeftMiddle.Visibility = Visibility.Visible;
                RightMiddle.Visibility = Visibility.Visible;
                BottomMiddle.Visibility = Visibility.Visible;

            }

            if ((sender as FrameworkElement).Tag.ToString().ToLower() == "originale")
                ratio = Rapporto;

            if ((sender as FrameworkElement).Tag.ToString().ToLower() == "quadrato")
                ratio = 1;

            if ((sender as FrameworkElement).Tag.ToString().ToLower() == "4:3")
                ratio = 1.33333333333333333;

            if ((sender as FrameworkElement).Tag.ToString().ToLower() == "3:2")
                ratio = 1.5;

            if ((sender as FrameworkElement).Tag.ToString().ToLower() == "16:9")
                ratio = 1.7777777777777777;

            // With the view turned 90 degrees the ratio is inverted, e.g. 16:9 becomes 0.5625.
            if (Convert.ToInt32((brd.RenderTransform as RotateTransform).Angle / 90) == 1)
            {
                if (ratio != 0)
                    ratio = 1 / ratio;
            }

            // Same sizing as initfotocrop, but driven by ratio instead of Rapporto.
            double wImg = originalSize.Width / originalSize.Height;

            if (Rotate && wImg < 1)
                wImg = (originalSize.Height / originalSize.Width);

            imgBase.Stretch = Stretch.Uniform;

            SizeF ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)originalSize.Width, (float)originalSize.Height),
                ((imgBase.Parent as Grid).Parent as Grid).ActualWidth - 20,
                ((imgBase.Parent as Grid).Parent as Grid).RowDefinitions[1].ActualHeight - 20, true);

            // With a fixed ratio the crop view is re-fitted and ret is taken from a box of that
            // ratio; in free mode ret stays the first fitted size and brdCrop keeps its size.
            if (ratio != 0)
            {
                if (Math.Abs(wImg - ratio) <= 0.05)
                {
                    // immagini quadrate
                    ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1),
                    ((imgBase.Parent as Grid).Parent as Grid).ActualWidth - 20,
                    ((imgBase.Parent as Grid).Parent as Grid).RowDefinitions[1].ActualHeight - 20, true);
                    imgBase.Stretch = Stretch.UniformToFill;
                }

                imgBase.Width = ret.Width;
                imgBase.Height = ret.Height;

                brdCrop.Width = imgBase.Width;
                brdCrop.Height = imgBase.Height;

                if (Rotate)
                {
                    if ((double)imgBase.Width > (double)imgBase.Height)
                    {
                        ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1),
                            brdCrop.Width,
                            brdCrop.Height, true);

                    }
                    else
                    {
                        ratio = Math.Round(1 / ratio, 1);

                        ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(1, (float)ratio),
                            brdCrop.Width,
                            brdCrop.Height, true);
                    }
                }
                else
                {
                    ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1),
                        brdCrop.Width,
                        brdCrop.Height, true);
                }
            }

            // The recentring below works as in initfotocrop: if ret comes back as 400x225 in a
            // 400x300 view, left and right margins are 0 and top and bottom are 37.5.
            ret = new SizeF((float)ret.Width, (float)ret.Height);

            MaxSize = Utility.SizeSafe(ret.Width, ret.Height);


            RefreshCrop((brdCrop.Width - ret.Width) / 2, (brdCrop.Height - ret.Height) / 2, (brdCrop.Width - ret.Width) / 2, (brdCrop.Height - ret.Height) / 2);


        }

        /// <summary>
        /// Toggles the crop view between 0 and 90 degrees, keeping the state in the button's Tag,
        /// inverts the ratio to match, and recentres the crop box. Sizes here come from a fixed
        /// 600x600 box rather than from the parent grid.
        /// </summary>
        private void Ruota_Click(object sender, RoutedEventArgs e)
        {

            int tag = Convert.ToInt32((sender as Button).Tag);

            if (tag == 0)
                tag = 1;
            else
                tag = 0;

            brd.RenderTransform = new RotateTransform(tag * 90);
            (sender as Button).Tag = tag;

            // Inverting keeps the chosen aspect as seen on screen after the turn; 0 stays 0
            // (free).
            if (ratio != 0)
                ratio = 1 / ratio;

            double wImg = originalSize.Width / originalSize.Height;

            if (Rotate && wImg < 1)
                wImg = (originalSize.Height / originalSize.Width);

            imgBase.Stretch = Stretch.Uniform;

            SizeF ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)originalSize.Width, (float)originalSize.Height), 600, 600, true);

            if (ratio != 0)
            {
                if (Math.Abs(wImg - ratio) <= 0.05)
                {
                    // immagini quadrate
                    ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1), 600, 600, true);
                    imgBase.Stretch = Stretch.UniformToFill;
                }

                imgBase.Width = ret.Width;
                imgBase.Height = ret.Height;

                brdCrop.Width = imgBase.Width;
                brdCrop.Height = imgBase.Height;

                if (Rotate)
                {
                    if ((double)imgBase.Width > (double)imgBase.Height)
                    {
                        ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1),
                            brdCrop.Width,
                            brdCrop.Height, true);

                    }
                    else
                    {
                        ratio = Math.Round(1 / ratio, 1);

                        ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(1, (float)ratio),
                            brdCrop.Width,
                            brdCrop.Height, true);
                    }
                }
                else
                {
                    ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1),
                        brdCrop.Width,
                        brdCrop.Height, true);
                }
            }
            else
            {
                // In free mode the crop box is taken from the source size scaled into the current
                // crop view.
                ret = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)originalSize.Width, (float)originalSize.Height),
                  brdCrop.Width,
                  brdCrop.Height, true);
            }

            ret = new SizeF((float)ret.Width, (float)ret.Height);

            MaxSize = Utility.SizeSafe(ret.Width, ret.Height);

            RefreshCrop((brdCrop.Width - ret.Width) / 2, (brdCrop.Height - ret.Height) / 2, (brdCrop.Width - ret.Width) / 2, (brdCrop.Height - ret.Height) / 2);
        }

        /// <summary>
        /// Top edge handle: changes only the top margin and ignores ratio; Ratio_Checked hides the
        /// edge handles whenever a fixed ratio is set.
        /// </summary>
        private void TopMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double heightmod = Math.Round(curPoint.Y - startPoint.Y, 0);
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);


                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;


                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                t += heightmod;

                if (t < 0)
                    return;

                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Bottom edge handle: moving down shrinks the bottom margin, hence the sign flip.
        /// </summary>
        private void BottomMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double heightmod = Math.Round(curPoint.Y - startPoint.Y, 0) * -1;
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);


                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;


                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                b += heightmod;

                if (b < 0)
                    return;

                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Right edge handle: moving right shrinks the right margin, hence the sign flip.
        /// </summary>
        private void RightMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double widthmod = Math.Round(curPoint.X - startPoint.X, 0) * -1;
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);


                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;


                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                r += widthmod;

                if (r < 0)
                    return;

                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Left edge handle: moving right grows the left margin, so the delta keeps its sign.
        /// </summary>
        private void LeftMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point curPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);         // Get mouse positions

                // Calculate margin
                double widthmod = Math.Round(curPoint.X - startPoint.X, 0);
                startPoint = e.GetPosition((IInputElement)(sender as FrameworkElement).Parent);


                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;


                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                l += widthmod;

                if (l < 0)
                    return;

                RefreshCropResize(l, t, r, b);
            }
        }

        #region interazione
        /// <summary>
        /// Maps the 0-100 slider to a brush size in five linear bands (0-20 to 0-5, 20-40 to 5-10,
        /// 40-60 to 10-25, 60-80 to 25-50, 80-100 to 50-100), raises 0 to 1, and checks the preset
        /// button of the band. Example: 50 is in the third band, 10*15/20 = 7.5 rounds to 8, size
        /// 18.
        /// </summary>
        private void slDim_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Skips changes fired while the window is still loading.
            if (!slDim.IsLoaded)
                return;

            double vv = e.NewValue;
            if (vv >= 0 && vv <= 20)
            {
                sizeBrush = (int)Math.Round((vv * 5) / 20);
                if (sizeBrush == 0)
                    sizeBrush = 1;
                if (!RB1.IsChecked.Value)
                    RB1.IsChecked = true;
            }

            if (vv > 20 && vv <= 40)
            {
                // Subtracting the band start leaves vv at 20 or less, so none of the later band
                // tests can match afterwards.
                vv = vv - 20;
                sizeBrush = 5 + (int)Math.Round((vv * 5) / 20);
                if (sizeBrush == 0)
                    sizeBrush = 1;
                if (!RB2.IsChecked.Value)
                    RB2.IsChecked = true;
            }

            if (vv > 40 && vv <= 60)
            {
                vv = vv - 40;
                sizeBrush = 10 + (int)Math.Round((vv * 15) / 20);
                if (sizeBrush == 0)
                    sizeBrush = 1;
                if (!RB3.IsChecked.Value)
                    RB3.IsChecked = true;
            }

            if (vv > 60 && vv <= 80)
            {
                vv = vv - 60;
                sizeBrush = 25 + (int)Math.Round((vv * 25) / 20);
                if (sizeBrush == 0)
                    sizeBrush = 1;
                if (!RB4.IsChecked.Value)
                    RB4.IsChecked = true;
            }

            if (vv > 80 && vv <= 100)
            {
                vv = vv - 80;
                sizeBrush = 50 + (int)Math.Round((vv * 50) / 20);
                if (sizeBrush == 0)
                    sizeBrush = 1;
                if (!RB5.IsChecked.Value)
                    RB5.IsChecked = true;
            }

            // New strokes use sizeBrush as both width and height.
            if (maskCanvas != null)
            {
                maskCanvas.DefaultDrawingAttributes.Height =
                    maskCanvas.DefaultDrawingAttributes.Width = sizeBrush;
            }


            // The text is not overwritten while the user is typing in it.
            if (!txtsizebush.IsFocused)
                txtsizebush.Text = sizeBrush.ToString();
        }

        /// <summary>
        /// Rejects typed text that does not parse as an integer, so only digits reach the box.
        /// </summary>
        private void txtsizebush_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int result;
            if (!Int32.TryParse(e.Text, out result))
                e.Handled = true;
        }

        /// <summary>
        /// Each Text assignment here re-enters this handler with the new text. Non-numbers fall
        /// back to "25", values at or below 0 to "1", values above 100 to "25"; only typed input
        /// (box focused) pushes the number into the slider.
        /// </summary>
        private void txtsizebush_TextChanged(object sender, TextChangedEventArgs e)
        {
            int result;
            if (!Int32.TryParse(txtsizebush.Text, out result))
                txtsizebush.Text = "25";

            if (result <= 0) txtsizebush.Text = "1";

            if (result > 100) txtsizebush.Text = "25";

            if (txtsizebush.IsFocused)
                slDim.Value = result;
        }
        #endregion

        /// <summary>
        /// Turns the painted strokes into the top layer's opacity mask: they are rendered to a
        /// bitmap the size of brdWork, saved as mask.png in HaltoPath.HaltoFolderBase, loaded back
        /// and set as Image.OpacityMask. Painted areas keep the top layer; elsewhere the lower
        /// layers show through.
        /// </summary>
        private void applicaeffetto()
        {
            // Blur mode reveals the blurred layer under the masked top layer.
            if (isFluidifica)
            {
                ImageBlur.Visibility = Visibility.Visible;
            }

            //Dimensione dell'immagine di lavoro per creare la maschera
            double wimg = brdWork.ActualWidth;
            double himg = brdWork.ActualHeight;

            // ActualWidth is 0 until a photo has been laid out, so no mask can be built.
            if (wimg == 0 || himg == 0)
            {
                MessageBox.Show("attenzione devi selezionare un'immagine  per  applicare l'effetto");
                return;
            }

            // 96 DPI gives one bitmap pixel per device-independent unit, so the mask has the same
            // size as brdWork.
            RenderTargetBitmap r = new RenderTargetBitmap
                                   (
                                       (int)Math.Round(wimg),
                                       (int)Math.Round(himg),
                                       96.0,
                                       96.0,
                                       PixelFormats.Default
                                   );

            DrawingVisual drv = new DrawingVisual();

            if (brushpen != null)
            {

                // The strokes are copied first because the next loop inserts and removes items in
                // the canvas collection, which cannot be enumerated while it changes. Each stroke
                // is replaced at its own position, so the order stays the same.
                List<Stroke> listaStroke = new List<Stroke>();
                foreach (Stroke si in maskCanvas.Strokes)
                {
                    listaStroke.Add(si);
                }

                foreach (Stroke si in listaStroke)
                {
                    int intestroke = maskCanvas.Strokes.IndexOf(si);
                    maskCanvas.Strokes.Insert(intestroke, new CustomStroke(si.StylusPoints, brushpen) { DrawingAttributes = si.DrawingAttributes });
                    maskCanvas.Strokes.Remove(si);
                }

            }

            // Opaque white, non-highlighter strokes make painted areas fully opaque in the mask;
            // WPF draws highlighter ink semi-transparent.
            foreach (Stroke si in maskCanvas.Strokes)
            {
                si.DrawingAttributes.Color = Colors.White;
                si.DrawingAttributes.IsHighlighter = false;
            }

            using (DrawingContext ctx = drv.RenderOpen())
            {
                // The VisualBrush paints the live canvas into the drawing at the work-area size.
                VisualBrush vbr = new VisualBrush(maskCanvas);

                brdmaskView.Background = new SolidColorBrush(Colors.Transparent);
                brdmaskView.Arrange(new Rect(0, 0, wimg, himg));
                brdmaskView.Measure(Utility.SizeSafe(wimg, himg));
                maskView.Visibility = Visibility.Visible;


                ctx.DrawRectangle(vbr, null,
                new Rect(new System.Windows.Point(),
                         new System.Windows.Size(wimg, himg)));
            }

            r.Render(drv);

            // FileMode.Create overwrites any mask from an earlier run.
            using (FileStream fw = new FileStream(Path.Combine(HaltoPath.HaltoFolderBase, "mask.png"), FileMode.Create))
            {
                PngBitmapEncoder pe = new PngBitmapEncoder();
                pe.Frames.Add(BitmapFrame.Create(r));
                pe.Save(fw);
            }

            // With no effect and no blur, the bottom layer would only show the plain photo, so it
            // is hidden and just the masked top layer remains.
            if (ImageBack.Effect == null && ImageBlur.Visibility == Visibility.Collapsed)
                ImageBack.Visibility = Visibility.Collapsed;
            // The mask is read back from the file just written, not taken from the in-memory
            // bitmap.
            Image.OpacityMask = new ImageBrush(ImageManipulation.ImageFromString(Path.Combine(HaltoPath.HaltoFolderBase, "mask.png"), true));

            // Strokes get the yellow highlighter look for painting again before being cleared; the
            // result now lives in the OpacityMask.
            foreach (Stroke si in maskCanvas.Strokes)
            {
                si.DrawingAttributes.Color = Colors.Yellow;
                si.DrawingAttributes.IsHighlighter = true;
            }

            maskCanvas.Strokes.Clear();
        }

        /// <summary>
        /// Zooms in by 10% of the current width up to 1.5 times the work area, keeping the work
        /// area's aspect. Example: width 800 on a 1000x500 area becomes 880, height 440.
        /// </summary>
        private void Plus_Click(object sender, RoutedEventArgs e)
        {
            if (viewWork.Width < (brdWork.ActualWidth * 1.5))
            {
                viewWork.Width += (viewWork.Width * 10 / 100);
                viewWork.Height = viewWork.Width / (brdWork.Width / brdWork.Height);
            }
        }

        /// <summary>
        /// Zooms out by 10% while the width is above 15% of the scroll area, keeping the work
        /// area's aspect.
        /// </summary>
        private void Minus_Click(object sender, RoutedEventArgs e)
        {
            if (viewWork.Width > (scroll.ActualWidth * 0.15))
            {
                viewWork.Width -= (viewWork.Width * 10 / 100);
                viewWork.Height = viewWork.Width / (brdWork.Width / brdWork.Height);
            }
        }

        /// <summary>
        /// A double click fits the view back to the scroll area; single clicks are left to other
        /// handlers.
        /// </summary>
        private void Zoom_Click(object sender, MouseButtonEventArgs e)
        {

            if (e.ClickCount == 2)
            {
                viewWork.Width = scroll.ActualWidth;
                viewWork.Height = scroll.ActualHeight;
                e.Handled = true;
            }

        }

        /// <summary>
        /// Erase mode removes ink under the pointer instead of drawing.
        /// </summary>
        private void Erase_Checked(object sender, RoutedEventArgs e)
        {
            maskCanvas.EditingMode = InkCanvasEditingMode.EraseByPoint;
        }

        private void Erase_Unchecked(object sender, RoutedEventArgs e)
        {
            maskCanvas.EditingMode = InkCanvasEditingMode.Ink;
        }

        /// <summary>
        /// A null brush makes applicaeffetto keep the strokes as they are.
        /// </summary>
        private void BrushPieno_Checked(object sender, RoutedEventArgs e)
        {
            brushpen = null;
        }

        /// <summary>
        /// The fill of the button's ellipse becomes the stroke brush used in applicaeffetto.
        /// </summary>
        private void BrushGradient_Checked(object sender, RoutedEventArgs e)
        {

            brushpen = ((sender as RadioButton).Content as System.Windows.Shapes.Ellipse).Fill;
        }

        /// <summary>
        /// Each preset moves the slider to the top of its band (5-&gt;20, 10-&gt;40, 25-&gt;60,
        /// 50-&gt;80, 100-&gt;100), which slDim_ValueChanged turns back into exactly that size.
        /// </summary>
        private void RB_checked(object sender, RoutedEventArgs e)
        {
            string tag = (sender as RadioButton).Content.ToString();
            if (tag == "5") slDim.Value = 20;
            if (tag == "10") slDim.Value = 40;
            if (tag == "25") slDim.Value = 60;
            if (tag == "50") slDim.Value = 80;
            if (tag == "100") slDim.Value = 100;
        }

        /// <summary>
        /// Lets the window be dragged by its top bar.
        /// </summary>
        private void bTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Grid_PreviewMouseRightButtonDown_1(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Uses a ready-made mask: the source of the first Image inside the clicked grid becomes
        /// the top layer's OpacityMask, and any painted strokes are dropped.
        /// </summary>
        private void AppMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isFluidifica)
                ImageBlur.Visibility = Visibility.Visible;
            ImageBrush b = new ImageBrush(((sender as Grid).Children[0] as Image).Source);
            Image.OpacityMask = b;


            foreach (Stroke si in maskCanvas.Strokes)
            {
                si.DrawingAttributes.Color = Colors.Yellow;
                si.DrawingAttributes.IsHighlighter = true;

            }
            maskCanvas.Strokes.Clear();
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// These three handlers only move the overlay strip to the top, bottom or centre of the
        /// work area.
        /// </summary>
        private void Alto_checked(object sender, RoutedEventArgs e)
        {
            maskView.VerticalAlignment = VerticalAlignment.Top;
        }

        private void Giu_checked(object sender, RoutedEventArgs e)
        {
            maskView.VerticalAlignment = VerticalAlignment.Bottom;
        }

        private void Centro_checked(object sender, RoutedEventArgs e)
        {
            maskView.VerticalAlignment = VerticalAlignment.Center;
        }

        /// <summary>
        /// Entries with an EffectFX put that effect on the bottom layer and clear the top layer's;
        /// entries without one instead texture the overlay text with the entry's icon image and
        /// give it a thin grey shadow.
        /// </summary>
        private void AppEffect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!((sender as FrameworkElement).DataContext is AppEffetti))
                return;
            if (((sender as FrameworkElement).DataContext as AppEffetti).EffectFX != null)
            {
                ImageBack.Effect = ((sender as FrameworkElement).DataContext as AppEffetti).EffectFX;
                Image.Effect = null;
            }
            else
            {
                (maskView.Child as TextBlock).Foreground = new ImageBrush(ImageManipulation.ImageFromString(((sender as FrameworkElement).DataContext as AppEffetti).PathIco));
                brdmaskView.Effect = null;

                (maskView.Child as TextBlock).Effect = new System.Windows.Media.Effects.DropShadowEffect { ShadowDepth = 0, BlurRadius = 1, Color = Colors.DimGray };
            }
        }

        /// <summary>
        /// The Tag names the help border to close; while its bottom margin is positive it slides
        /// down by its height plus 30.
        /// </summary>
        private void ChiudiHelp1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border el = (Border)this.FindName((sender as FrameworkElement).Tag.ToString());
            if (el != null)
            {
                if (el.Margin.Bottom > 0)
                {
                    AnimaInteraction(el, new Thickness(0, 0, 0, el.Margin.Bottom - el.ActualHeight - 30), 0);
                }
            }

        }

        /// <summary>
        /// Hands the result to the caller: each layer is removed from its grid first, since a WPF
        /// element can have only one parent, then added to CVSResult from bottom to top. If
        /// ImageBack's Width was never set it is NaN, NaN &gt; 0 is false, and the canvas stays
        /// empty.
        /// </summary>
        private void BSalva_Click(object sender, MouseButtonEventArgs e)
        {
            (ImageBack.Parent as Grid).Children.Remove(ImageBack);
            (ImageBlur.Parent as Grid).Children.Remove(ImageBlur);
            (Image.Parent as Grid).Children.Remove(Image);
            CVSResult = new Canvas();
            CVSResult.Width = ImageBack.Width;
            CVSResult.Height = ImageBack.Height;
            if (CVSResult.Width > 0 && CVSResult.Height > 0)
            {
                CVSResult.Children.Add(ImageBack);
                CVSResult.Children.Add(ImageBlur);
                CVSResult.Children.Add(Image);
            }
            Close();
        }

        /// <summary>
        /// Ink stroke that carries a brush next to its points; drawing is left to the base Stroke.
        /// </summary>
        [Serializable]
        public class CustomStroke : Stroke
        {
            /// <summary>
            /// Chains to the points-only constructor, then stores the brush.
            /// </summary>
            public CustomStroke(System.Windows.Input.StylusPointCollection stylusPoints, System.Windows.Media.Brush brush) : this(stylusPoints)
            {
                this.brush = brush;
            }
            protected System.Windows.Media.Brush brush;

            public CustomStroke(System.Windows.Input.StylusPointCollection stylusPoints) : base(stylusPoints)
            {
            }
            protected override void DrawCore(System.Windows.Media.DrawingContext drawingContext, System.Windows.Ink.DrawingAttributes drawingAttributes)
            {
                base.DrawCore(drawingContext, drawingAttributes);
            }

        }
    }
}
