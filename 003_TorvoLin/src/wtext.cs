/*
 * Runs a WPF window for designing a piece of styled text: typeface, fill, texture, outline, drop
 * shadow, reflection, shader effect and size. Each pick is recorded in the 17-slot txt array as it
 * is made, as a "wp"/"ls" index, an effect index or a flag. Applica_MouseLeftButtonUp copies the
 * remaining control values into txt and joins the slots with '-' into TestoMagicID. It then moves
 * the finished preview element onto a new Canvas in CVSResult. When the window first renders,
 * Window_ContentRendered splits a stored TestoMagicID back into the slots and restores the
 * controls from them. The constructor sets the value it reads from the third '~' part of oldkey.
 */
namespace TorvoLin {
    using ImageUtility;
    using Microsoft.Win32;
    using ShaderEffectLibrary;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    
    
    public partial class wtext : System.Windows.Window {
        /// <summary>
        /// Settings slots, in order: 0 text, 1 font index, 2 bold, 3 italic, 4 size slider, 5 fill
        /// pick, 6 tile size, 7 stretch flag, 8 outline pick, 9 outline slider, 10 effect index, 11
        /// shadow flag, 12 blur, 13 distance, 14 shadow colour pick, 15 reflection flag, 16 style
        /// pick. Pick slots hold "wp" plus a panel child index, or "ls" plus a list index.
        /// </summary>
        private string[] txt = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Shader effects looked up by position: an element's Tag and slot 10 both hold an index
        /// into this list, so reordering entries changes what stored keys restore.
        /// </summary>
        private ObservableCollection<InfoEffect> Effetti = new ObservableCollection<InfoEffect>();
        private ObservableCollection<FontFamily> fonts = new ObservableCollection<FontFamily>();
        private ObservableCollection<Texture> texture = new ObservableCollection<Texture>();
        
        /// <summary>
        /// The '-'-joined slot string: built by Applica_MouseLeftButtonUp and parsed back in
        /// Window_ContentRendered.
        /// </summary>
        public string TestoMagicID { get; set; }
        
        /// <summary>
        /// Stays null unless Applica_MouseLeftButtonUp ran before the window closed.
        /// </summary>
        public Canvas CVSResult { get; set; }
        
        /// <summary>
        /// Reached through lbTexture's DataContext, which the constructor sets to this window; the
        /// setter swaps the whole collection.
        /// </summary>
        public ObservableCollection<Texture> ListTexture {
            get {
                return texture;
            }
            set {
                texture = value;
            }
        }
        
        /// <summary>
        /// oldkey is split on '~'; with at least three parts, the third becomes TestoMagicID, e.g.
        /// "a~b~text-0-..." gives "text-0-...". Keys with fewer parts leave it unset, so no
        /// settings are restored.
        /// </summary>
        public wtext(string oldkey = "") {
            InitializeComponent();
            fonts.Clear();
            fonts.Add(new FontFamily("Cooper"));
            fonts.Add(new FontFamily("Arial"));
            fonts.Add(new FontFamily("Calibri"));
            fonts.Add(new FontFamily("Times New Roman"));
            // Adds each family found in the application's resources/fontTexture folder, skipping
            // any already in the list, so the combo shows each family once.
            foreach (Typeface typeface in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontTexture/")) {
                if (!fonts.Contains(typeface.FontFamily)) {
                    fonts.Add(typeface.FontFamily);
                }
            }
            cbFont.Items.Clear();
            cbFont.ItemsSource = fonts;
            
            // The texture folder is taken from the first of three base paths where a TextureFonts
            // directory exists; if none exists, the texture list stays empty.
            string cartellaTexture = Path.Combine(CommonData.HaltoPath.ApplicationPath, "TextureFonts");
            if (!Directory.Exists(cartellaTexture)) {
                cartellaTexture = Path.Combine(CommonData.HaltoPath.SyncPath, "TextureFonts");
            }
            if (!Directory.Exists(cartellaTexture)) {
                cartellaTexture = Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "TextureFonts");
            }
            lbTexture.DataContext = this;
            if (Directory.Exists(cartellaTexture)) {
                // Only .jpg files are listed; each becomes a Texture whose PathIco is the full
                // file path.
                foreach (string file in Directory.GetFiles(cartellaTexture, "*.jpg")) {
                    ListTexture.Add(new Texture() { PathIco = file });
                }
            }
            
            // Entry order matters because stored keys refer to entries by position: "Bianco&Nero"
            // is 0, "Seppia" is 3, and the last entry is 13.
            this.Effetti.Add(new InfoEffect() { DisplayName = "Bianco&Nero", Effetto = new Monocromatico() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Old style", Effetto = new PellicolaVecchia() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Neon", Effetto = new FascioLuminoso() });
            this.Effetti.Add(new InfoEffect() {
                DisplayName = "Seppia",
                Effetto = new SepiaEffect() {
                    DarkColor = Color.FromArgb(0, 73, 33, 1),
                    LightColor = Color.FromArgb(255, 251, 213, 181),
                    DesaturationFactor = 0.5,
                    Toned = 1d
                }
            });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Piastrelle", Effetto = new Piastrelle() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Fumetto", Effetto = new Fumetto() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Rilievo", Effetto = new Rilievo() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Matita+", Effetto = new MatitaPlus() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Carboncino", Effetto = new Carboncino() });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Congelato", Effetto = new Congelato() });
            // The three "Nero" entries share a label and differ only in filter colour, red, green
            // and blue at indexes 10, 11 and 12.
            this.Effetti.Add(new InfoEffect() { DisplayName = "Nero", Effetto = new Monocromatico() { FilterColor = Colors.Red } });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Nero", Effetto = new Monocromatico() { FilterColor = Colors.Green } });
            this.Effetti.Add(new InfoEffect() { DisplayName = "Nero", Effetto = new Monocromatico() { FilterColor = Colors.Blue } });
            // An entry with a null effect, so choosing it clears the effect on brdEffect.
            this.Effetti.Add(new InfoEffect() { DisplayName = "", Effetto = null });
            
            CVSResult = null;
            if (!string.IsNullOrEmpty(oldkey)) {
                string[] parti = oldkey.Split('~');
                if (parti.Length >= 3) {
                    TestoMagicID = parti[2];
                }
            }
        }
        
        /// <summary>
        /// Closes without building a result, so CVSResult stays null.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Close();
        }
        
        private void bTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DragMove();
        }
        
        /// <summary>
        /// With no fonts listed it falls back to Cooper; otherwise it applies the newly selected
        /// family, and ignores a change that only deselects.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (fonts.Count == 0) {
                TextBrush.FontFamily = new FontFamily("Cooper");
                return;
            }
            if (e.AddedItems.Count > 0) {
                TextBrush.FontFamily = (FontFamily)e.AddedItems[0];
            }
        }
        
        /// <summary>
        /// The clicked element is assumed to be a Border. Its position is stored in slot 5, as a
        /// WrapPanel child index ("wp3") or as its Texture's index in ListTexture ("ls3").
        /// </summary>
        private void Texture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            FrameworkElement elemento = (FrameworkElement)sender;
            WrapPanel pannello = elemento.Parent as WrapPanel;
            if (pannello != null) {
                int indice = pannello.Children.IndexOf(elemento);
                txt[5] = "wp" + indice.ToString();
            } else {
                int indice = ListTexture.IndexOf((Texture)elemento.DataContext);
                txt[5] = "ls" + indice.ToString();
            }
            this.TextPath.Fill = ((Border)sender).Background;
            // Image backgrounds are rebuilt as a new ImageBrush, so the stretch and tile settings
            // change only this brush. With cbAdatta checked the image fills the text; otherwise it
            // is tiled in squares of slDimFill units.
            if (this.TextPath.Fill is ImageBrush) {
                ImageBrush pennello = new ImageBrush(ImageManipulation.ImageFromString(((ImageBrush)((Border)sender).Background).ImageSource.ToString()));
                if (cbAdatta.IsChecked.Value) {
                    pennello.Stretch = Stretch.Fill;
                } else {
                    pennello.Viewport = new Rect(0d, 0d, slDimFill.Value, slDimFill.Value);
                    pennello.ViewportUnits = BrushMappingMode.Absolute;
                    pennello.TileMode = TileMode.Tile;
                }
                this.TextPath.Fill = pennello;
            }
        }
        
        /// <summary>
        /// Assumes the window's Owner is a Composer.BookComposer; any text edit shows its bGenera
        /// button.
        /// </summary>
        private void TextBrush_TextChanged(object sender, TextChangedEventArgs e) {
            ((Composer.BookComposer)Owner).bGenera.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// A zero outline thickness is bumped to 2 so the new colour shows (2 / 10 = 0.2 stroke).
        /// Only WrapPanel picks are stored in slot 8.
        /// </summary>
        private void Bordo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (slBordo.Value == 0d) {
                slBordo.Value = 2d;
            }
            this.TextPath.Stroke = ((Border)sender).Background;
            FrameworkElement elemento = (FrameworkElement)sender;
            WrapPanel pannello = elemento.Parent as WrapPanel;
            if (pannello != null) {
                int indice = pannello.Children.IndexOf(elemento);
                txt[8] = "wp" + indice.ToString();
            }
        }
        
        /// <summary>
        /// The slider works in tenths: a value of 5 gives a 0.5 stroke.
        /// </summary>
        private void slBordo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            this.TextPath.StrokeThickness = slBordo.Value / 10d;
        }
        
        private void ToggleButton_Click(object sender, RoutedEventArgs e) {
            this.TextPath.FontWeight = ((ToggleButton)sender).IsChecked.Value ? FontWeights.Bold : FontWeights.Normal;
        }
        
        private void ToggleButton_Click_1(object sender, RoutedEventArgs e) {
            this.TextPath.FontStyle = ((ToggleButton)sender).IsChecked.Value ? FontStyles.Italic : FontStyles.Normal;
        }
        
        /// <summary>
        /// Copies the clicked Border's own Effect onto brdLayer and stores its panel index in slot
        /// 16.
        /// </summary>
        private void Stile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            brdLayer.Effect = ((Border)sender).Effect;
            FrameworkElement elemento = (FrameworkElement)sender;
            WrapPanel pannello = elemento.Parent as WrapPanel;
            if (pannello != null) {
                int indice = pannello.Children.IndexOf(elemento);
                if (txt.Length >= 17) {
                    txt[16] = "wp" + indice.ToString();
                }
            }
        }
        
        private void ApriTexture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            open();
        }
        
        /// <summary>
        /// A texture chosen from disk is always stretched to fill, and it is not recorded in slot
        /// 5. A load failure is shown as a message box and the fill is left unchanged.
        /// </summary>
        private void open() {
            OpenFileDialog dialogo = new OpenFileDialog();
            dialogo.Filter = "File Immagini|*.jpg;*.jpeg;*.png;*.bmp;*.tif;*.tiff;*.gif";
            if (dialogo.ShowDialog().Value) {
                try {
                    ImageBrush pennello = new ImageBrush(createImage(dialogo.FileName));
                    pennello.Stretch = Stretch.Fill;
                    this.TextPath.Fill = pennello;
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        
        /// <summary>
        /// Returns null for an empty path. OnLoad decodes the whole file at EndInit, so the file is
        /// not held open afterwards. IgnoreImageCache makes a file read again from the same path
        /// load fresh. Freezing makes the image immutable and usable from any thread. Load errors
        /// are rethrown with the path in the message.
        /// </summary>
        private BitmapSource createImage(string FilePNG) {
            try {
                if (string.IsNullOrEmpty(FilePNG)) {
                    return null;
                }
                BitmapImage immagine = new BitmapImage();
                immagine.BeginInit();
                immagine.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                immagine.UriSource = new Uri(FilePNG, UriKind.RelativeOrAbsolute);
                immagine.CacheOption = BitmapCacheOption.OnLoad;
                immagine.EndInit();
                if (immagine.CanFreeze) {
                    immagine.Freeze();
                }
                return immagine;
            } catch (Exception ex) {
                throw new Exception("Errore grafica: " + FilePNG, ex);
            }
        }
        
        /// <summary>
        /// With no shadow yet, it ticks cbOmbra and starts from the default shadow scaled ×10
        /// (WPF's default radius and depth of 5 become 50). With a shadow already present, it takes
        /// blur and depth from the sliders ×10. The colour comes from the clicked Border's solid
        /// background either way.
        /// </summary>
        private void Ombra_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            DropShadowEffect ombra;
            if (brdLayerOmbra.Effect == null) {
                cbOmbra.IsChecked = true;
                ombra = new DropShadowEffect();
                ombra.Color = ((SolidColorBrush)((Border)sender).Background).Color;
                ombra.BlurRadius *= 10d;
                ombra.ShadowDepth *= 10d;
            } else {
                ombra = new DropShadowEffect();
                ombra.Color = ((SolidColorBrush)((Border)sender).Background).Color;
                ombra.BlurRadius = slBlur.Value * 10d;
                ombra.ShadowDepth = SlDist.Value * 10d;
            }
            // A zero slider is set back from the effect (50 / 10 = 5), so the slider matches the
            // shadow being shown.
            if (slBlur.Value == 0d) {
                slBlur.Value = ombra.BlurRadius / 10d;
            }
            if (SlDist.Value == 0d) {
                SlDist.Value = ombra.ShadowDepth / 10d;
            }
            FrameworkElement elemento = (FrameworkElement)sender;
            WrapPanel pannello = elemento.Parent as WrapPanel;
            if (pannello != null) {
                int indice = pannello.Children.IndexOf(elemento);
                if (txt.Length >= 15) {
                    txt[14] = "wp" + indice.ToString();
                }
            }
            brdLayerOmbra.Effect = ombra;
        }
        
        /// <summary>
        /// Builds a black default shadow scaled ×10 and syncs any zero slider to it. It replaces
        /// any shadow already present, so a chosen shadow colour is lost when the box is re-ticked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e) {
            DropShadowEffect ombra = new DropShadowEffect();
            ombra.BlurRadius *= 10d;
            ombra.ShadowDepth *= 10d;
            if (slBlur.Value == 0d) {
                slBlur.Value = ombra.BlurRadius / 10d;
            }
            if (SlDist.Value == 0d) {
                SlDist.Value = ombra.ShadowDepth / 10d;
            }
            brdLayerOmbra.Effect = ombra;
        }
        
        private void cbOmbra_Unchecked(object sender, RoutedEventArgs e) {
            brdLayerOmbra.Effect = null;
        }
        
        /// <summary>
        /// Blur is the slider ×10. The null checks cover calls before the shadow layer exists or
        /// while no shadow is applied, as after cbOmbra is unticked.
        /// </summary>
        private void slBlur_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (brdLayerOmbra != null && brdLayerOmbra.Effect != null) {
                ((DropShadowEffect)brdLayerOmbra.Effect).BlurRadius = slBlur.Value * 10d;
            }
        }
        
        /// <summary>
        /// Depth is the slider ×10, with the same guards as slBlur_ValueChanged.
        /// </summary>
        private void slDist_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (brdLayerOmbra != null && brdLayerOmbra.Effect != null) {
                ((DropShadowEffect)brdLayerOmbra.Effect).ShadowDepth = SlDist.Value * 10d;
            }
        }
        
        private void Riflesso_click(object sender, RoutedEventArgs e) {
            brdRiflesso.Visibility = ((CheckBox)sender).IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
        }
        
        /// <summary>
        /// Shows the hint again only when the box is left empty or holds only whitespace.
        /// </summary>
        private void TextBrush_LostFocus(object sender, RoutedEventArgs e) {
            if (TextBrush.Text.Trim() == "") {
                txtHelp.Visibility = Visibility.Visible;
            }
        }
        
        private void TextBrush_GotFocus(object sender, RoutedEventArgs e) {
            txtHelp.Visibility = Visibility.Collapsed;
        }
        
        /// <summary>
        /// The sender's Tag must convert to a valid index into Effetti. The raw Tag text is stored
        /// in slot 10.
        /// </summary>
        private void Effect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            brdEffect.Effect = this.Effetti[Convert.ToInt32(((FrameworkElement)sender).Tag)].Effetto;
            if (txt.Length >= 11) {
                txt[10] = ((FrameworkElement)sender).Tag.ToString();
            }
        }
        
        /// <summary>
        /// Size changes are ignored until the slider is loaded. The shadow layer width is 3112 ×
        /// value, and the Viewbox width is that width × value again. For example, 0.5 gives a layer
        /// 1556 wide and a Viewbox 778 wide.
        /// </summary>
        private void sldim_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            slDim.Maximum = 2d;
            if (!slDim.IsLoaded) {
                return;
            }
            brdLayerOmbra.Width = 3112d * slDim.Value;
            brdRiflesso.Margin = new Thickness(0d, -95d, 0d, 0d);
            ((Viewbox)brdEffect.Parent).Width = brdLayerOmbra.Width * slDim.Value;
        }
        
        /// <summary>
        /// Slots 5, 8, 10, 14 and 16 are filled by the pick handlers; this fills the rest. A slot
        /// never picked stays "", so the joined key keeps 17 parts.
        /// </summary>
        private void Applica_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (txt.Length >= 17) {
                txt[0] = TextBrush.Text;
                if (cbFont.SelectedIndex >= 0) {
                    // Stored as the combo index, so it restores correctly only while the font list
                    // keeps the same order.
                    txt[1] = cbFont.SelectedIndex.ToString();
                } else {
                    txt[1] = "";
                }
                txt[2] = bold.IsChecked.Value ? "1" : "0";
                txt[3] = italic.IsChecked.Value ? "1" : "0";
                txt[4] = slDim.Value.ToString();
                txt[6] = slDimFill.Value.ToString();
                txt[7] = cbAdatta.IsChecked.Value ? "1" : "0";
                txt[9] = slBordo.Value.ToString();
                txt[11] = cbOmbra.IsChecked.Value ? "1" : "0";
                txt[12] = slBlur.Value.ToString();
                txt[13] = SlDist.Value.ToString();
                txt[15] = cbRiflesso.IsChecked.Value ? "1" : "0";
            }
            TestoMagicID = string.Join("-", txt);
            
            // brdEffect has to leave the Viewbox before it can be added to the Canvas, because a
            // WPF element can have only one parent. After this the window no longer shows the
            // preview.
            CVSResult = new Canvas();
            ((Viewbox)brdEffect.Parent).Child = null;
            // The canvas is the layer width plus 80. It is 1300 tall when a reflection is on, or
            // 815 without one; the preview sits at (30, 30).
            CVSResult.Width = brdLayerOmbra.Width + 80d;
            if (cbRiflesso.IsChecked.Value) {
                CVSResult.Height = 1300d;
            } else {
                CVSResult.Height = 815d;
            }
            Canvas.SetLeft(brdEffect, 30d);
            Canvas.SetTop(brdEffect, 30d);
            CVSResult.Children.Add(brdEffect);
            Close();
        }
        
        /// <summary>
        /// Retiles only when the fill is an image brush in tile mode. The TextPath check covers
        /// calls made before the named element is available.
        /// </summary>
        private void DimFill_Changed(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.TextPath == null) {
                return;
            }
            if (!(this.TextPath.Fill is ImageBrush)) {
                return;
            }
            if (cbAdatta.IsChecked.Value) {
                return;
            }
            ((ImageBrush)this.TextPath.Fill).Viewport = new Rect(0d, 0d, slDimFill.Value, slDimFill.Value);
            ((ImageBrush)this.TextPath.Fill).ViewportUnits = BrushMappingMode.Absolute;
            ((ImageBrush)this.TextPath.Fill).TileMode = TileMode.Tile;
        }
        
        /// <summary>
        /// Switches an existing image fill to stretch; solid fills are left alone.
        /// </summary>
        private void cbAdatta_Checked(object sender, RoutedEventArgs e) {
            if (this.TextPath == null) {
                return;
            }
            if (!(this.TextPath.Fill is ImageBrush)) {
                return;
            }
            ((ImageBrush)this.TextPath.Fill).Stretch = Stretch.Fill;
        }
        
        /// <summary>
        /// Switches an existing image fill back to tiling in squares of slDimFill units.
        /// </summary>
        private void cbAdatta_Unchecked(object sender, RoutedEventArgs e) {
            if (this.TextPath == null) {
                return;
            }
            if (!(this.TextPath.Fill is ImageBrush)) {
                return;
            }
            ((ImageBrush)this.TextPath.Fill).Viewport = new Rect(0d, 0d, slDimFill.Value, slDimFill.Value);
            ((ImageBrush)this.TextPath.Fill).ViewportUnits = BrushMappingMode.Absolute;
            ((ImageBrush)this.TextPath.Fill).TileMode = TileMode.Tile;
        }
        
        /// <summary>
        /// Runs once the window has rendered. Keys shorter than 17 slots restore only their leading
        /// slots and stop at the first missing one.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(TestoMagicID)) {
                return;
            }
            // Splitting on '-' gives extra parts when the text (slot 0) holds a '-'; those are
            // joined back into slot 0. A '-' in another slot still shifts the later slots.
            txt = TestoMagicID.Split('-');
            // For example, text "a-b" yields 18 parts: parts 0 and 1 are rejoined as "a-b" and the
            // last 16 parts fill slots 1–16.
            if (txt.Length > 17) {
                string[] parti = new string[17];
                parti[0] = string.Join("-", txt, 0, txt.Length - 16);
                Array.Copy(txt, txt.Length - 16, parti, 1, 16);
                txt = parti;
            }
            if (txt.Length == 0) {
                return;
            }
            TextBrush.Text = txt[0];
            if (txt[0] != "") {
                txtHelp.Visibility = Visibility.Collapsed;
            }
            
            int valoreIntero = 0;
            if (txt.Length < 2) {
                return;
            }
            // An empty or unreadable slot parses as 0, so it selects the first font.
            int.TryParse(txt[1], out valoreIntero);
            if (valoreIntero >= 0) {
                cbFont.SelectedIndex = valoreIntero;
            }
            if (txt.Length < 3) {
                return;
            }
            int.TryParse(txt[2], out valoreIntero);
            bold.IsChecked = valoreIntero == 1;
            if (txt.Length < 4) {
                return;
            }
            int.TryParse(txt[3], out valoreIntero);
            italic.IsChecked = valoreIntero == 1;
            
            double valoreDecimale = 0d;
            if (txt.Length < 5) {
                return;
            }
            double.TryParse(txt[4], out valoreDecimale);
            slDim.Value = valoreDecimale;
            // Slot 7 is read before slot 5, so a texture rebuilt from slot 5 gets the restored
            // stretch-or-tile mode.
            if (txt.Length < 8) {
                return;
            }
            int.TryParse(txt[7], out valoreIntero);
            cbAdatta.IsChecked = valoreIntero == 1;
            if (txt.Length < 6) {
                return;
            }
            // "wp" picks a Border in wrcolor by index. An index outside the panel, or a child that
            // is not a Border, leaves the fill unchanged.
            if (txt[5].StartsWith("wp")) {
                int.TryParse(txt[5].Replace("wp", ""), out valoreIntero);
                if (valoreIntero < wrcolor.Children.Count && valoreIntero >= 0 && wrcolor.Children[valoreIntero] is Border) {
                    this.TextPath.Fill = ((Border)wrcolor.Children[valoreIntero]).Background;
                }
            } else if (txt[5].StartsWith("ls")) {
                // A slot prefixed "ls" is taken as a list index; an empty slot leaves the fill
                // as it is.
                int.TryParse(txt[5].Replace("ls", ""), out valoreIntero);
                object elemento = null;
                if (valoreIntero < lbTexture.Items.Count && valoreIntero >= 0) {
                    elemento = lbTexture.Items[valoreIntero];
                }
                if (elemento != null) {
                    // List items can be Borders, whose backgrounds are used as they are, or
                    // Texture objects, whose PathIco image is rebuilt into a brush the same way
                    // Texture_MouseLeftButtonUp does.
                    if (elemento is Border) {
                        this.TextPath.Fill = ((Border)elemento).Background;
                    } else {
                        ImageBrush pennello = new ImageBrush(ImageManipulation.ImageFromString(((Texture)lbTexture.Items[valoreIntero]).PathIco));
                        if (cbAdatta.IsChecked.Value) {
                            pennello.Stretch = Stretch.Fill;
                        } else {
                            pennello.Viewport = new Rect(0d, 0d, slDimFill.Value, slDimFill.Value);
                            pennello.ViewportUnits = BrushMappingMode.Absolute;
                            pennello.TileMode = TileMode.Tile;
                        }
                        this.TextPath.Fill = pennello;
                    }
                }
            }
            if (txt.Length < 7) {
                return;
            }
            // The tile size is restored after the fill brush was built, so an "ls" texture was
            // tiled with the slider's earlier value.
            double.TryParse(txt[6], out valoreDecimale);
            slDimFill.Value = valoreDecimale;
            if (txt.Length < 10) {
                return;
            }
            // Slot 9 is read before slot 8, so the fallback to 2 below applies only when the
            // stored thickness is 0.
            double.TryParse(txt[9], out valoreDecimale);
            slBordo.Value = valoreDecimale;
            if (txt.Length < 9) {
                return;
            }
            if (txt[8].StartsWith("wp")) {
                int.TryParse(txt[8].Replace("wp", ""), out valoreIntero);
                if (slBordo.Value == 0d) {
                    slBordo.Value = 2d;
                }
                if (valoreIntero < wrBordo.Children.Count && valoreIntero >= 0 && wrBordo.Children[valoreIntero] is Border) {
                    this.TextPath.Stroke = ((Border)wrBordo.Children[valoreIntero]).Background;
                }
            }
            if (txt.Length < 11) {
                return;
            }
            // A blank slot leaves the effect as set in the window. An out-of-range index is
            // ignored.
            if (txt[10].Trim() != "") {
                int.TryParse(txt[10], out valoreIntero);
                if (valoreIntero < this.Effetti.Count && valoreIntero >= 0) {
                    brdEffect.Effect = this.Effetti[valoreIntero].Effetto;
                }
            }
            if (txt.Length < 12) {
                return;
            }
            int.TryParse(txt[11], out valoreIntero);
            cbOmbra.IsChecked = valoreIntero == 1;
            if (txt.Length < 13) {
                return;
            }
            double.TryParse(txt[12], out valoreDecimale);
            slBlur.Value = valoreDecimale;
            if (txt.Length < 14) {
                return;
            }
            double.TryParse(txt[13], out valoreDecimale);
            SlDist.Value = valoreDecimale;
            if (txt.Length < 15) {
                return;
            }
            // The shadow is rebuilt only when the restored flag is on. It is black unless slot 14
            // names a Border in wrOmbra, and it has the default values scaled ×10 (50).
            if (cbOmbra.IsChecked.Value) {
                DropShadowEffect ombra = new DropShadowEffect();
                if (txt[14].StartsWith("wp")) {
                    int.TryParse(txt[14].Replace("wp", ""), out valoreIntero);
                    if (valoreIntero < wrOmbra.Children.Count && valoreIntero >= 0 && wrOmbra.Children[valoreIntero] is Border) {
                        ombra.Color = ((SolidColorBrush)((Border)wrOmbra.Children[valoreIntero]).Background).Color;
                    }
                }
                ombra.BlurRadius *= 10d;
                ombra.ShadowDepth *= 10d;
                if (slBlur.Value == 0d) {
                    slBlur.Value = ombra.BlurRadius / 10d;
                }
                if (SlDist.Value == 0d) {
                    SlDist.Value = ombra.ShadowDepth / 10d;
                }
                brdLayerOmbra.Effect = ombra;
            }
            if (txt.Length < 16) {
                return;
            }
            // Setting IsChecked from code raises no Click event, so the bold, italic and
            // reflection states are applied directly at the end. That happens only for keys with
            // all 17 slots.
            int.TryParse(txt[15], out valoreIntero);
            cbRiflesso.IsChecked = valoreIntero == 1;
            if (txt.Length < 17) {
                return;
            }
            if (txt[16].StartsWith("wp")) {
                int.TryParse(txt[16].Replace("wp", ""), out valoreIntero);
                if (valoreIntero < wrStyle.Children.Count && valoreIntero >= 0 && wrStyle.Children[valoreIntero] is Border) {
                    brdLayer.Effect = ((Border)wrStyle.Children[valoreIntero]).Effect;
                }
            }
            this.TextPath.FontWeight = bold.IsChecked.Value ? FontWeights.Bold : FontWeights.Normal;
            this.TextPath.FontStyle = italic.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal;
            brdRiflesso.Visibility = cbRiflesso.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
        }
        
        /// <summary>
        /// Item shown in the texture list: PathIco holds the full path of a .jpg from the texture
        /// folder.
        /// </summary>
        public class Texture : INotifyPropertyChanged {
            public string Titolo { get; set; }
            
            public string PathIco { get; set; }
            
            public event PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// Copies the handler to a local first, so an unsubscribe between the null check and
            /// the call cannot leave a null delegate to invoke.
            /// </summary>
            protected void OnPropertyChanged(string name) {
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if ((handler != null)) {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }
    }
}
