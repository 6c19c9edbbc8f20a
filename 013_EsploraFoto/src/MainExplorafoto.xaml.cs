/*
 * Runs a modal photo picker with a folder tree, a thumbnail list of the current folder, a strip of
 * chosen photos and an optional preview pane, and hands the chosen full paths back to the caller
 * after confirmation. The current folder lives in a hosted Windows Forms text box. Enter in that
 * box, the back, forward and up buttons and start-up all go through RicercaFoto, which selects the
 * nearest tree node and calls LoadFoto to refill the list from disk; clicking a tree node writes
 * its path into the box and calls LoadFoto directly. The thumbnail list and the selection strip
 * share one FotoViewModel, while the type filter, quota and message switches are static members of
 * FotoViewModel, so the constructor sets Property before anything counts or lists files. Selecting
 * and deselecting go through SelectedElemento and the FotoSelezionabile quota check, and each
 * change redraws the status banner in AggiornaInfo.
 */
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Forms = System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System;
using System.Windows.Media.Animation;
using RedEyeRemoval;
using CommonData;

#pragma warning disable 1591

namespace EsploraFoto
{
	public partial class MainExploraFoto : Window{

        /// <summary>
        /// Placeholder child, always null, put into each lazily loaded folder node so the tree
        /// shows an expander before the subfolders are read; folder_Expanded and TrovaNodo
        /// recognise it by being null.
        /// </summary>
        private object dummyNode = null;
        /// <summary>
        /// Windows Forms text box, hosted in grTxt by the constructor for its file-system directory
        /// autocomplete; its Text is the folder that LoadFoto reads and Window_Closed saves.
        /// </summary>
        Forms.TextBox txtDirectory = new Forms.TextBox();
        /// <summary>
        /// Context menu of a settings icon pressed with the left button; it is set on mouse down
        /// and consumed by lsImage_MouseLeftButtonUp on release, which opens it instead of toggling
        /// a photo.
        /// </summary>
        ContextMenu isSettingMenu = null;
        
		/// <summary>
		/// Shows the picker modally and returns the confirmed full paths; the collection stays
		/// empty when the window closes without Conferma_Click.
		/// </summary>
		public static ObservableCollection<string> SelezionaFotoFromPC (Window Owner, FotoModelProperty Property){
            MainExploraFoto mef = new MainExploraFoto(Owner,Property);
            mef.ShowDialog();
            return mef.FotoSelected;
            
		}
        /// <summary>
        /// Full path of the photo last hovered, or of the first photo after a folder load;
        /// ButtonPreview_Click rotates or retouches this file.
        /// </summary>
        string FileOver = "";

		public MainExploraFoto(Window Owner, FotoModelProperty Property){
			this.InitializeComponent();
			this.Owner = Owner;
            this.FotoSelected = new ObservableCollection<string>();
            // Property is static and so shared by every FotoViewModel; it is set here because
            // AggiornaInfo at the end of this constructor and the image counts in Window_Loaded
            // read it.
            FotoViewModel.Property = Property;

            // The default size is 92% of the working area's width and 90% of its height; with an
            // owner it is replaced by the owner's size divided by 1.08 and 1.10, so an owner 1080
            // wide gives 1000.
            Rect winsize = WpfScreen.GetScreenFrom(this).WorkingArea;
            this.Width = winsize.Width - winsize.Width * 0.08;
            this.Height = winsize.Height - winsize.Height * 0.10;

            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth / 1.08;
                this.Height = this.Owner.ActualHeight / 1.10;
            }
            
            
            // stkSelected binds to the same view model as the photo list, and the command bar
            // binds to that model's navigator history.
            this.lsImage.DataContext = new FotoViewModel();
            this.stkSelected.DataContext = this.lsImage.DataContext;
            ((FotoViewModel)this.lsImage.DataContext).ComandiNavigatore = new Command();
            this.stcCommand.DataContext = ((FotoViewModel)this.lsImage.DataContext).ComandiNavigatore;

            WindowsFormsHost wind = new WindowsFormsHost();
            wind.Child = txtDirectory;
            // While the user types, the box suggests existing directories and appends the best
            // match.
            txtDirectory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            txtDirectory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;

            txtDirectory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDirectory_KeyDown);

            
            grTxt.Children.Add(wind);

            // Draws the status banner for the starting selection before the window is shown.
            this.AggiornaInfo();

		}
        /// <summary>
        /// Only Return starts a search; other keys are left to the text box and its autocomplete.
        /// </summary>
        void txtDirectory_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Forms.Keys.Return)
            {
                this.RicercaFoto();
            }
        }

		void AddImage(string file){
            ((FotoViewModel)this.lsImage.DataContext).AddFoto(file);
		}

		/// <summary>
		/// Builds a BitmapImage from raw encoded bytes by wrapping them in a MemoryStream between
		/// BeginInit and EndInit.
		/// </summary>
		public static BitmapImage GetBitmapImage (byte[] imageBytes){
			var image = new BitmapImage();
			image.BeginInit(); image.StreamSource = new MemoryStream(imageBytes); image.EndInit();
			return image;}// GetBitmapImage	
		
        /// <summary>
        /// Path made of tree node display names joined by backslashes, such as "Questo PC\Desktop",
        /// built in foldersItem_SelectedItemChanged; it is not a file-system path.
        /// </summary>
        public string SelectedImagePath { get; set; }
		
        /// <summary>
        /// Maps a drive type to the tree's icon category; fixed disks and every type not listed,
        /// such as network or RAM drives, share Disco.
        /// </summary>
        private static DirectoryInfoTreeTypes ConvertFromDriveType(System.IO.DriveType DrivaType)
        {
            switch (DrivaType)
            {
                case DriveType.CDRom:
                    return DirectoryInfoTreeTypes.CDRom;
                case DriveType.Fixed:
                    return DirectoryInfoTreeTypes.Disco;
                case DriveType.Removable:
                    return DirectoryInfoTreeTypes.DiscoEsterno;
                default:
                    return DirectoryInfoTreeTypes.Disco;
            }
        }


		void Window_Loaded(object sender, RoutedEventArgs e){
            TreeViewItem Item;
            Item = new TreeViewItem();

            // The root node has an empty Path and no placeholder or Expanded handler, so it never
            // reads the disk; its children are added directly below.
            Item.Header = new DirectoryInfoTree() { Path = "" , Name = "Questo PC", Tipo = DirectoryInfoTreeTypes.Computer     };
            Item.Tag = "";
            Item.FontWeight = FontWeights.Normal;
            foldersItem.Items.Add(Item);

            this.AddNodoDirectory(Item, Environment.GetFolderPath(Environment.SpecialFolder.Desktop),"Desktop", DirectoryInfoTreeTypes.Desktop);

            // Raccolta is a path-less group with counting turned off; the four library folders
            // added below come after its placeholder, so folder_Expanded later only drops the
            // placeholder.
            TreeViewItem Nodoraccolta = AddNodoDirectory(Item, "", "Raccolta", DirectoryInfoTreeTypes.Raccolta,false);
            this.AddNodoDirectory(Nodoraccolta, Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Immagini", DirectoryInfoTreeTypes.Images);
            this.AddNodoDirectory(Nodoraccolta, Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Documenti", DirectoryInfoTreeTypes.Documenti);
            this.AddNodoDirectory(Nodoraccolta, Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "Musica", DirectoryInfoTreeTypes.Musica);
            this.AddNodoDirectory(Nodoraccolta, Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "Video", DirectoryInfoTreeTypes.Video);
            Nodoraccolta.IsExpanded = true;


            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // The label is the volume label, "Disco locale" when the label is empty, or the
                // drive type name for a drive that is not ready, followed by the letter without a
                // backslash: an unlabelled C:\ gives "Disco locale (C:)". Images are counted only
                // on ready drives.
                this.AddNodoDirectory(Item, drive.RootDirectory.FullName, (drive.IsReady ? ( drive.VolumeLabel == "" ? "Disco locale" : drive.VolumeLabel) : drive.DriveType.ToString()) + " (" + drive.Name.Replace("\\", "") + ")", ConvertFromDriveType(drive.DriveType), drive.IsReady);
            }
            Item.IsExpanded = true;
            // On first use, or when the saved value is empty, the user's Pictures folder is used.
            if (Properties.Settings.Default.LastDirectory == "")
            {
                Properties.Settings.Default.LastDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            txtDirectory.Text = Properties.Settings.Default.LastDirectory;
            
            // Selects the matching tree node and loads the photos of the saved folder.
            this.RicercaFoto();
			
		}

        /// <summary>
        /// Adds a lazy folder node under ItemPadre with its image count, a null placeholder child
        /// so the expander appears, and the handler that swaps the placeholder for real subfolders.
        /// Counting reads the folder once per enabled image type, so each new node costs several
        /// directory listings.
        /// </summary>
        TreeViewItem AddNodoDirectory(TreeViewItem ItemPadre, string Path, string Name, DirectoryInfoTreeTypes Tipo = DirectoryInfoTreeTypes.Folder, bool CountImages = true)
        {

            TreeViewItem TmpItem;
            TmpItem = new TreeViewItem();
            int count = 0;
            if (CountImages)
                count = ContaImmagini(Path);
            TmpItem.Header = new DirectoryInfoTree() { Path = Path, Name = Name, ImagesCount = count, Tipo = Tipo };
            TmpItem.Tag = Path;
            TmpItem.FontWeight = FontWeights.Normal;            
            TmpItem.Items.Add(dummyNode);
            TmpItem.Expanded += new RoutedEventHandler(folder_Expanded);
            ItemPadre.Items.Add(TmpItem);
            
            return TmpItem;
        }

        /// <summary>
        /// Full paths returned by SelezionaFotoFromPC; only Conferma_Click fills it.
        /// </summary>
        ObservableCollection<string> FotoSelected { get; set; }

        /// <summary>
        /// Counts the files directly in Path, not in its subfolders, that match each image type
        /// enabled in the ImgType flags; a missing folder gives 0.
        /// </summary>
        private static int ContaImmagini(string Path)
        {
            if (System.IO.Directory.Exists(Path) == false)
                return 0;
            int count = 0;
            bool errore = false;

            if ((FotoViewModel.Property.ImgType & ImagesType.Bmp) == ImagesType.Bmp)
            {
                // Once a listing throws, errore stays true and every later type is skipped; files
                // the failing call collected before the exception are still counted.
                if (errore == false)
                    count = count + GetFiles(Path, ImagesType.Bmp,out errore).Count;
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Jpg) == ImagesType.Jpg)
            {
                if (errore == false)
                    count = count + GetFiles(Path, ImagesType.Jpg, out errore).Count;
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Png) == ImagesType.Png)
            {
                if (errore == false)
                    count = count + GetFiles(Path, ImagesType.Png, out errore).Count;
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Gif) == ImagesType.Gif)
            {
                if (errore == false)
                    count = count + GetFiles(Path, ImagesType.Gif, out errore).Count;
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Tif) == ImagesType.Tif)
            {
                if (errore == false)
                    count = count + GetFiles(Path, ImagesType.Tif, out errore).Count;
            }
            

            return count;
            
        }
        void folder_Expanded(object sender, RoutedEventArgs e)
        {
            
            TreeViewItem nodo = (TreeViewItem)sender;
            // A node whose only child is the placeholder has never been read, so it is cleared and
            // filled with its subfolders in name order. Expanded bubbles, so expanding a child
            // also runs this handler for its ancestors; they do nothing because their first child
            // is no longer the placeholder.
            if (nodo.Items.Count == 1 && nodo.Items[0] == dummyNode)
            {
                // Clearing happens before the try, so a folder that cannot be listed is left with
                // no children after the error message.
                nodo.Items.Clear();
                try
                {
                    foreach (string s in System.IO.Directory.GetDirectories(nodo.Tag.ToString()).OrderBy(x => x))
                    {
                        DirectoryInfo di = new DirectoryInfo(s);
                        // Hidden folders are left out of the tree.
                        if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            try
                            {
                                // The label is the text after the last backslash; an exception
                                // while adding one subfolder drops only that subfolder.
                                this.AddNodoDirectory(nodo, s, s.Substring(s.LastIndexOf("\\") + 1));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }
            else if (nodo.Items.Count > 1 && nodo.Items[0] == dummyNode)
            {
                // A placeholder followed by real children happens for nodes filled at start-up,
                // such as Raccolta; their Tag is empty and cannot be listed, so the placeholder is
                // only removed.
                nodo.Items.RemoveAt(0);
            }
        }
		
		void foldersItem_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null while the selection is being cleared, as when RicercaFoto
            // deselects a node before reselecting it.
            TreeViewItem itemnodo = (TreeViewItem)((TreeView)sender).SelectedItem;
            if (itemnodo == null)
                return;
            DirectoryInfoTree Item = (DirectoryInfoTree)itemnodo.Header;
            this.SelectedImagePath = "";
            string nomeNodo = "";
            string separatore = "";
            // Walks up to the top node, adding each ancestor's name and a backslash in front, with
            // no backslash after a name that already contains one. A Foto folder under "Disco
            // locale (C:)" gives "Foto", then "Disco locale (C:)\Foto", then "Questo PC\Disco
            // locale (C:)\Foto".
            while (true)
            {
                nomeNodo = Item.Name;
                if (nomeNodo.Contains("\\"))
                    separatore = "";
                this.SelectedImagePath = nomeNodo + separatore + this.SelectedImagePath;
                if (itemnodo.Parent.GetType().Equals(typeof(TreeView)))
                {
                    break;
                }
                itemnodo = (TreeViewItem)itemnodo.Parent;
                separatore = "\\";
            }
            // Item still refers to the clicked node's header. A user click writes its path into
            // the box, or its name for path-less nodes such as Raccolta; during RicercaFoto the
            // typed text is kept.
            if (noncercarefoto == false)
            {
                txtDirectory.Text = Item.Path == "" ? Item.Name : Item.Path;
            }
            // With noncercarefoto set, this call only clears the flag, and RicercaFoto does the
            // real load afterwards.
            LoadFoto();
		
		}

        /// <summary>
        /// Set by RicercaFoto just before it selects a node in code, so the resulting
        /// SelectedItemChanged neither rewrites the text box nor loads photos; the next LoadFoto
        /// call clears it and returns.
        /// </summary>
        bool noncercarefoto = false;

        /// <summary>
        /// Refills the list from the folder in the text box. The path enters the navigator history
        /// first, even when it is not a folder. The list is then cleared and, if the folder exists,
        /// filled for each enabled type in the order Jpg, Bmp, Png, Gif, Tif.
        /// </summary>
        private void LoadFoto()
        {
            if (noncercarefoto)
            {
                noncercarefoto = false;
                return;
            }
            string Path = txtDirectory.Text; 
            ((FotoViewModel)this.lsImage.DataContext).ComandiNavigatore.AddPath(Path);
            ((FotoViewModel)this.lsImage.DataContext).Fotos.Clear();
            if (System.IO.Directory.Exists(Path) == false)
                return;
            // As in ContaImmagini, the first listing error stops all later types, so the list can
            // be partial.
            bool errore = false;
            if ((FotoViewModel.Property.ImgType & ImagesType.Jpg) == ImagesType.Jpg)
            {
                if (errore == false)
                    foreach (string file in GetFiles(Path, ImagesType.Jpg, out errore))
                    {
                        AddImage(file);
                    }

            }
            if ((FotoViewModel.Property.ImgType & ImagesType.Bmp) == ImagesType.Bmp)
            {
                if (errore == false)
                    foreach (string file in GetFiles(Path, ImagesType.Bmp, out errore))
                    {
                        AddImage(file);
                    }
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Png) == ImagesType.Png)
            {
                if (errore == false)
                    foreach (string file in GetFiles(Path, ImagesType.Png, out errore))
                    {
                        AddImage(file);
                    }
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Gif) == ImagesType.Gif)
            {
                if (errore == false)
                    foreach (string file in GetFiles(Path, ImagesType.Gif, out errore))
                    {
                        AddImage(file);
                    }
            }

            if ((FotoViewModel.Property.ImgType & ImagesType.Tif) == ImagesType.Tif)
            {
                if (errore == false)
                    foreach (string file in GetFiles(Path, ImagesType.Tif, out errore))
                    {
                        AddImage(file);
                    }
            }
            
            // The first photo becomes the rotate and red-eye target and, when the preview box is
            // ticked, the previewed image.
            if (((FotoViewModel)this.lsImage.DataContext).Fotos.Count > 0) {
                FileOver = ((FotoViewModel)this.lsImage.DataContext).Fotos[0].File.FullName;

                if (cbkanteprima.IsChecked.Value == true)
                {
                    imgpreview.DataContext = ((FotoViewModel)this.lsImage.DataContext).Fotos[0];
                    ShowPreview(Visibility.Visible);
                }
            }
            
        }


        /// <summary>
        /// Lists the files of one image type directly in Path; Jpg and Tif each search two
        /// extensions. Any exception sets errore and returns what was already collected, which is
        /// empty unless the second pattern of a pair was the one that failed.
        /// </summary>
        private static List<string> GetFiles(string Path,ImagesType Ext,out bool errore)
        {
            List<string> filename = new List<string>();
            errore = false;
            try
            {
                if (Ext == ImagesType.Bmp)
                {
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.bmp"));
                }
                else if (Ext == ImagesType.Jpg)
                {
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.jpg"));
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.jpeg"));
                }
                else if (Ext == ImagesType.Png)
                {
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.png"));
                }
                else if (Ext == ImagesType.Gif)
                {
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.gif"));
                }
                else if (Ext == ImagesType.Tif)
                {
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.tif"));
                    filename.AddRange(System.IO.Directory.GetFiles(Path, "*.tiff"));
                }
            }
            catch
            {                
                errore = true;
            }


            return filename;
        }

		void Foto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e){
		}

        /// <summary>
        /// Toggles one photo in or out of the selection. Without Shift the photo becomes the anchor
        /// ActualFotoSelected; with Shift held, a click on the anchor itself returns before
        /// anything changes.
        /// </summary>
        void SelectedElemento (FotoModel fmactual)
        {
            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                ((FotoViewModel)this.lsImageSel.DataContext).ActualFotoSelected = fmactual;

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (((FotoViewModel)this.lsImageSel.DataContext).ActualFotoSelected != null)
                {
                    if (fmactual.PathFile == ((FotoViewModel)this.lsImageSel.DataContext).ActualFotoSelected.PathFile)
                        return;
                }
            }

            fmactual.IsSelected = !fmactual.IsSelected;
            // The selected collection is searched by path because it can hold a different
            // FotoModel instance from the list. When nothing matches, a model is built from the
            // path so itm is never null below.
            FotoModel itm = ((FotoViewModel)this.lsImageSel.DataContext).FotoSelected.Where(x => x.PathFile == fmactual.PathFile).FirstOrDefault();
            if (itm == null)
                itm = new FotoModel() { File = new FileInfo(fmactual.PathFile) };
            if (fmactual.IsSelected)
            {                
                ((FotoViewModel)this.lsImageSel.DataContext).AddFotoSelected(itm.PathFile);
            }
            else
            {                
                ((FotoViewModel)this.lsImageSel.DataContext).RemoveFotoSelected(itm);
            }
            this.AggiornaInfo();
        }

		/// <summary>
		/// Clicking a photo in the selected strip removes it and, if the same path is in the
		/// current listing, clears that photo's IsSelected; the banner is redrawn only in that
		/// second case.
		/// </summary>
		void FotoSel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e){
            FotoModel Item = ((FotoViewModel)this.lsImageSel.DataContext).FotoSelected.Where(x => x.PathFile == ((FotoModel)((FrameworkElement)sender).DataContext).PathFile).FirstOrDefault();
            if (Item == null)
                return;            
            ((FotoViewModel)this.lsImageSel.DataContext).RemoveFotoSelected(Item);
            Item = ((FotoViewModel)this.lsImage.DataContext).Fotos.Where(x => x.PathFile == Item.PathFile).FirstOrDefault();
            if (Item == null)
                return;
            Item.IsSelected = false;
            this.AggiornaInfo();
		}

        
        /// <summary>
        /// Rewrites and animates the status banner. The text comes from
        /// Property.NumFotoSelezionabili for the current selected count, and the banner colour
        /// depends on words in that text.
        /// </summary>
        private void AggiornaInfo()
        {
            txtInfo.Text = FotoViewModel.Property.NumFotoSelezionabili(((FotoViewModel)this.lsImage.DataContext).FotoSelected.Count);
            txtInfo.Foreground = new SolidColorBrush(Colors.Black);
            txtInfo.Margin = new Thickness(5, 2, 5, 2);
            ((Border)txtInfo.Parent).BorderThickness = new Thickness(0);
            ((Border)txtInfo.Parent).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D8F76F13"));
            Color cl = Colors.White;
            string txt = txtInfo.Text;

            // Green when the lower-cased text contains "ok", or contains "blocc" without "almeno";
            // red otherwise. The wording returned by NumFotoSelezionabili therefore decides the
            // colour.
            if (txt.ToLower().Contains("ok"))
            {
                cl = (Color)ColorConverter.ConvertFromString("#FF7AC101");
            }
            else if (txt.ToLower().Contains("blocc") && !txt.ToLower().Contains("almeno"))
            {
                cl = (Color)ColorConverter.ConvertFromString("#FF7AC101");
            }
            else
            {
                cl = (Color)ColorConverter.ConvertFromString("#FFFF4727");
            }

            // The background fades to the chosen colour after a 400 ms delay. Over 400 ms the text
            // also slides in, its right margin moving from minus its width back to 5, and fades
            // in.
            ColorAnimation colorAnimation = new ColorAnimation();
            colorAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 400);
            colorAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            colorAnimation.To = cl;

            ThicknessAnimation aniftickess = new ThicknessAnimation();
            aniftickess.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            aniftickess.From = new Thickness(0, 0, -txtInfo.ActualWidth, 0);
            aniftickess.To = new Thickness(5, 2, 5, 2);


            double start = 0;
            DoubleAnimation anifopacity = new DoubleAnimation();
            anifopacity.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            anifopacity.From = start;
            // Math.Abs(0 - 1) is 1, so the opacity animation runs from 0 to fully visible.
            anifopacity.To = Math.Abs(start - 1);


            ((Border)txtInfo.Parent).Background.BeginAnimation(SolidColorBrush.ColorProperty, colorAnimation);
            txtInfo.BeginAnimation(MarginProperty, aniftickess);
            txtInfo.BeginAnimation(OpacityProperty, anifopacity);

            // Non-empty text gets a 1-pixel black left border; the border was reset to zero at the
            // top of the method.
            if (txtInfo.Text != "")
            {
                ((Border)txtInfo.Parent).SnapsToDevicePixels = true;
                ((Border)txtInfo.Parent).BorderThickness = new Thickness(1, 0, 0, 0);
                ((Border)txtInfo.Parent).BorderBrush = new SolidColorBrush(Colors.Black);
            }
		}
        void animation_Completed(object sender, EventArgs e)
        { 
        
        }


        private void lsImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press on a settings icon inside an item opens that icon's menu and skips selection
            // for this click.
            if (isSettingMenu != null)
            {
                isSettingMenu.IsOpen = true;
                isSettingMenu = null;
                return;
            }
            FotoViewModel.NotShowMessaggioErrore = false;
            // NotShowMessaggioErrore is set only when several items were picked at once.
            if (lsImage.SelectedItems.Count > 1)
                FotoViewModel.NotShowMessaggioErrore = true;
            foreach (FotoModel foto in lsImage.SelectedItems)
            {
                // FotoSelezionabile is checked again for each item as the selection grows; photos
                // that are already selected can always be toggled off.
                if (FotoSelezionabile() || foto.IsSelected)
                        SelectedElemento(foto);
            }
            // The ListBox's own selection is cleared after each click; the real state lives in
            // FotoModel.IsSelected and FotoSelected.
            lsImage.SelectedItems.Clear();
        }

        /// <summary>
        /// Switches the list layout by the radio button's Tag: "0" gives FotoTemplate and "1" gives
        /// FotoTemplate96, both in a WrapPanel; anything else gives FotoTemplateList in a
        /// StackPanel with CalcolaDimensioni on. Checked events raised before the window has
        /// loaded, such as one from an initial IsChecked, are ignored.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                FrameworkElementFactory fact = new FrameworkElementFactory(typeof(WrapPanel));
                FotoViewModel.CalcolaDimensioni = false;
                if (((FrameworkElement)sender).Tag.ToString() == "0")
                {
                    lsImage.ItemTemplate = (DataTemplate)this.FindResource("FotoTemplate");
                }
                else if (((FrameworkElement)sender).Tag.ToString() == "1")
                {
                    lsImage.ItemTemplate = (DataTemplate)this.FindResource("FotoTemplate96");
                }
                else
                {
                    FotoViewModel.CalcolaDimensioni = true;
                    lsImage.ItemTemplate = (DataTemplate)this.FindResource("FotoTemplateList");
                    fact = new FrameworkElementFactory(typeof(StackPanel));

                }
                ItemsPanelTemplate itm = new ItemsPanelTemplate();
                itm.VisualTree = fact;

                lsImage.ItemsPanel = itm;
            }
        }

        /// <summary>
        /// Up moves the current item of the list's view forward and Down moves it back, wrapping at
        /// either end. Every key is marked handled, so the ListBox's own key handling never runs;
        /// focus then moves to the next element when an item is selected.
        /// </summary>
        private void lsImage_KeyDown(object sender, KeyEventArgs e)
        {
            ListBox lb = sender as ListBox;
            switch (e.Key)
            {
                case Key.Up:
                    if (!lb.Items.MoveCurrentToNext())
                    {
                        lb.Items.MoveCurrentToLast();
                    }
                    break;
                case Key.Down:
                    if (!lb.Items.MoveCurrentToPrevious())
                        lb.Items.MoveCurrentToFirst();
                    break;
            }
            e.Handled = true;
            if (lb.SelectedItem != null)
                (Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            
        }

		/// <summary>
		/// Tag "+" selects each unselected photo in the folder until FotoSelezionabile refuses, and
		/// "-" deselects each selected one, with messages suppressed for the batch. Each toggle
		/// goes through SelectedElemento, so the banner is redrawn for every photo.
		/// </summary>
		void Button_Click(object sender, RoutedEventArgs e){
            FotoViewModel.NotShowMessaggioErrore = true;
            foreach (FotoModel foto in ((FotoViewModel)this.lsImage.DataContext).Fotos)
            {

                if (((FrameworkElement)sender).Tag.ToString() == "+")
                {
                    if (foto.IsSelected)
                        continue;
                }
                else
                {
                    if (!foto.IsSelected)
                        continue;
                }
                    // && binds tighter than ||, so this reads ("+" and selectable) or "-": the
                    // quota limits only adding.
                    if (((FrameworkElement)sender).Tag.ToString() == "+" && FotoSelezionabile() || ((FrameworkElement)sender).Tag.ToString() == "-")
                        SelectedElemento(foto);
                
            }
		}

        /// <summary>
        /// With LockNumFotoCount off there is no limit. Otherwise current selections plus
        /// NumFotoGiaInserite must stay below NumFotoCount: with a limit of 10 and 3 already
        /// inserted, a seventh pick is allowed (6+3=9&lt;10) and an eighth is not (7+3=10).
        /// </summary>
        private bool FotoSelezionabile()
        {
            bool ok = false;
            if (FotoViewModel.Property.LockNumFotoCount == false)
            {
                ok = true;
            }
            else
            {
                ok = ((FotoViewModel)this.lsImage.DataContext).FotoSelected.Count + FotoViewModel.Property.NumFotoGiaInserite < FotoViewModel.Property.NumFotoCount;
            }
            return ok;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Remembers the folder for the next opening, where Window_Loaded reads it back.
            Properties.Settings.Default.LastDirectory = txtDirectory.Text;
        }

        private void GoBack_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Tag "←" goes back in history and anything else goes forward; the returned path is
            // then searched as if it were typed.
            if (((FrameworkElement)sender).Tag.ToString() == "←")
            {
                txtDirectory.Text = ((FotoViewModel)this.lsImage.DataContext).ComandiNavigatore.GoBack();
            }
            else
            {                
                txtDirectory.Text = ((FotoViewModel)this.lsImage.DataContext).ComandiNavigatore.GoNext();
            }
            this.RicercaFoto();
        }

        /// <summary>
        /// Finds the loaded node whose Path equals PathFind, ignoring case and a trailing
        /// backslash, among Item's children and their descendants. Subtrees on a different drive
        /// root are skipped, while path-less groups such as Raccolta are always searched, and null
        /// placeholders are passed over. With continuaparent true and no match, it retries with the
        /// parent folder, so a never-expanded subfolder of Pictures resolves to the Immagini node.
        /// </summary>
        TreeViewItem TrovaNodo(TreeViewItem Item,string PathFind,bool continuaparent = true)
        {
            if (string.IsNullOrEmpty(PathFind))
                return null;
            // dinfo is built before the trailing backslash is removed; it supplies the drive root
            // for the skip test and the parent for the retry.
            DirectoryInfo dinfo = new DirectoryInfo(PathFind);
            if (PathFind.Substring(PathFind.Length - 1) == "\\")
            {
                PathFind= PathFind.Substring(0, PathFind.Length - 1);
            }
            foreach (TreeViewItem nodo in Item.Items)
            {
                if (nodo != null)
                {
                    if (((DirectoryInfoTree)nodo.Header).Path.ToLower() == PathFind.ToLower())
                        return nodo;
                    if (((DirectoryInfoTree)nodo.Header).Path != "")
                        if (new DirectoryInfo(((DirectoryInfoTree)nodo.Header).Path).Root.FullName != dinfo.Root.FullName)
                        {
                            continue;
                        }
                    if (nodo.Items.Count > 0)
                    {
                        foreach (TreeViewItem nodoFiglio in nodo.Items)
                        {
                            if (nodoFiglio != null)
                            {
                                DirectoryInfoTree itm = (DirectoryInfoTree)nodoFiglio.Header;
                                if (((DirectoryInfoTree)nodoFiglio.Header).Path.ToLower() == PathFind.ToLower())
                                    return nodoFiglio;
                                // Nested searches pass false, so only the outermost call climbs to
                                // parent folders.
                                TreeViewItem ti = TrovaNodo(nodoFiglio, PathFind, false);
                                if (ti != null)
                                    return ti;
                            }
                        }
                    }
                }
            }
            if (continuaparent)
            {
                if (dinfo.Parent != null)
                {
                    TreeViewItem ti = TrovaNodo(Item, dinfo.Parent.FullName);
                    if (ti != null)
                        return ti;

                }
            }
            return null;
        }

        private void GoUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Moves the text box to the parent folder and searches it; at a root, Parent is null
            // and nothing changes.
            DirectoryInfo dinfo = new DirectoryInfo(txtDirectory.Text);
            if (dinfo.Parent == null)
                return;
            txtDirectory.Text = dinfo.Parent.FullName;
            this.RicercaFoto();
        }

        /// <summary>
        /// Selects the node for the typed folder, or its nearest loaded ancestor, then loads the
        /// photos of the exact typed folder. noncercarefoto makes the selection handler skip its
        /// own load. Deselecting first makes SelectedItemChanged fire even when the node was
        /// already selected.
        /// </summary>
        void RicercaFoto()
        {
            TreeViewItem Item = TrovaNodo((TreeViewItem)foldersItem.Items[0], txtDirectory.Text);
            if (Item != null)
            {
                noncercarefoto = true;
                if (Item.IsSelected == true)
                    Item.IsSelected = false;
                Item.IsSelected = true;
            }
            LoadFoto();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ShowPreview(Visibility.Collapsed);
            imgpreview.DataContext = null;
            // calc is the share of the current list width that 400 pixels take, capped at 1. A
            // 1600-pixel list gives 0.25, so 0.75* for the list and 0.25* for the preview with a
            // 3-pixel column between them; a list of 400 pixels or less, including 0 width (400/0
            // is infinity), gives 1 and a 0* list share.
            double slen = gfotos.ColumnDefinitions[0].ActualWidth;            
            const double anteprimawidth = 400;
            double calc = Math.Min(anteprimawidth / slen, 1);
            gfotos.ColumnDefinitions[0].Width = new GridLength(1 - calc, GridUnitType.Star);
            gfotos.ColumnDefinitions[1].Width = new GridLength(3);
            gfotos.ColumnDefinitions[2].MinWidth = anteprimawidth;
            gfotos.ColumnDefinitions[2].Width  = new GridLength(calc, GridUnitType.Star); 

            if (((FotoViewModel)this.lsImage.DataContext).Fotos.Count > 0)
            {
                imgpreview.DataContext = ((FotoViewModel)this.lsImage.DataContext).Fotos[0];
            }
            if (imgpreview.DataContext != null)
            {
                ShowPreview(Visibility.Visible);
                
            }
            // Anteprima records the preview state: 1 when ticked, 2 when unticked.
            Properties.Settings.Default.Anteprima = 1;
        }

        

        /// <summary>
        /// Applies the visibility to every child of the Grid that holds imgpreview, so the image
        /// and the controls beside it show or hide together.
        /// </summary>
        private void ShowPreview(Visibility visibility)
        {
            foreach (UIElement elemento in ((Grid)imgpreview.Parent).Children)
            {
                ((FrameworkElement)elemento).Visibility = visibility;
            }
            
        }

        private void cbkanteprima_Unchecked(object sender, RoutedEventArgs e)
        {
            // Gives the whole width back to the list column and shrinks the middle and preview
            // columns to zero.
            Properties.Settings.Default.Anteprima = 2;
            gfotos.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            gfotos.ColumnDefinitions[1].Width = new GridLength(0);
            gfotos.ColumnDefinitions[2].MinWidth = 0;
            gfotos.ColumnDefinitions[2].Width = new GridLength(0);
        }

        /// <summary>
        /// Steps the preview through the current list: "←" goes back and anything else goes
        /// forward, clamped at the first and last photo, so "←" at position 0 stays on 0. A
        /// previewed photo no longer in the list has IndexOf -1, and in a non-empty list either
        /// arrow then lands on position 0.
        /// </summary>
        private void Preview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (imgpreview.DataContext == null)
                return;
            if (imgpreview.DataContext is FotoModel == false)
                return;
            int pos = ((FotoViewModel)this.lsImage.DataContext).Fotos.IndexOf((FotoModel)imgpreview.DataContext);
            if (((FrameworkElement)sender).Tag.ToString() == "←")
            {
                if (pos - 1 < 0)
                    pos = 0;
                else
                    pos--;
            }
            else
            {
                if (pos + 1 > ((FotoViewModel)this.lsImage.DataContext).Fotos.Count - 1)
                    pos = ((FotoViewModel)this.lsImage.DataContext).Fotos.Count - 1;
                else
                    pos++;
            }
            imgpreview.DataContext = ((FotoViewModel)this.lsImage.DataContext).Fotos[pos];
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering a thumbnail makes it the rotate and red-eye target and, with the preview
            // ticked, the previewed image.
            FileOver = ((FotoModel)((FrameworkElement)sender).DataContext).File.FullName;
            if (cbkanteprima.IsChecked.Value == true)
            {                
                imgpreview.DataContext = (FotoModel)((FrameworkElement)sender).DataContext;
                ShowPreview(Visibility.Visible);
            }
        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching FotoSelected, so the caller gets an empty collection.
            this.Close();
        }

        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            // An empty selection is refused with a warning; otherwise the full paths of the
            // selected photos are copied into FotoSelected.
            if (((FotoViewModel)this.lsImage.DataContext).FotoSelected.Count == 0)
            {
                MessageBox.Show("Nessuna foto selezionata", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            foreach (FotoModel foto in ((FotoViewModel)this.lsImage.DataContext).FotoSelected)
            {
                FotoSelected.Add(foto.File.FullName);
            }
            // The clicked button's Tag is copied to the window, where it can be read after
            // ShowDialog returns.
            this.Tag = (sender as Control).Tag;
            this.Close();
        }

        /// <summary>
        /// Works on FileOver, the photo last hovered or first loaded. "ruo" rotates it 90 degrees
        /// clockwise and overwrites the same file, and "red" opens the red-eye tool and uses the
        /// path it returns. Both then refresh the view through AggiornaFoto.
        /// </summary>
        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            string pathout = FileOver;
            string pathin = FileOver;
            
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "ruo")
                {
                     using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(pathin))
                     {
                         // The pixels are copied into bmp2 and the original is disposed at once,
                         // because a System.Drawing Bitmap opened from a file keeps that file
                         // locked and saving over it would fail.
                         using (System.Drawing.Bitmap bmp2 = new System.Drawing.Bitmap(bmp))
                         {
                             bmp.Dispose();
                             // The format follows the extension: .png, .gif, .tif and .tiff keep
                             // theirs, and any other extension is written as JPEG.
                             System.Drawing.Imaging.ImageFormat imgformat = System.Drawing.Imaging.ImageFormat.Jpeg;
                             if (Path.GetExtension(pathout).ToLower() == ".png")
                             {
                                 imgformat = System.Drawing.Imaging.ImageFormat.Png;
                             }
                             if (Path.GetExtension(pathout).ToLower() == ".gif")
                             {
                                 imgformat = System.Drawing.Imaging.ImageFormat.Gif;
                             }
                             if (Path.GetExtension(pathout).ToLower() == ".tif")
                             {
                                 imgformat = System.Drawing.Imaging.ImageFormat.Tiff;
                             }
                             if (Path.GetExtension(pathout).ToLower() == ".tiff")
                             {
                                 imgformat = System.Drawing.Imaging.ImageFormat.Tiff;
                             }
                             bmp2.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                             bmp2.Save(pathout, imgformat);
                             AggiornaFoto(pathout, pathin);
                         }
                     }
                }                
                else if (((FrameworkElement)sender).Tag.ToString().ToLower() == "red")
                {
                    // grtop covers the window while the red-eye tool is open and is hidden again
                    // when the tool returns.
                    grtop.Visibility = System.Windows.Visibility.Visible;
                    pathout = RedEyeRemoval.RedEyesRemovalForm.OpenRedEyeRemoval(pathin);
                    grtop.Visibility = System.Windows.Visibility.Collapsed;
                    this.AggiornaFoto(pathout, pathin);
                }
        }

        /// <summary>
        /// Refreshes the view after a photo was rewritten, only when the input path is in the
        /// current list. The output path goes to InsertFoto with -1, and to InsertFotoSelected too
        /// if the input was selected; the preview then shows the returned model.
        /// </summary>
        private void AggiornaFoto(string output,string input)
        {
            FotoModel fotoInLista = ((FotoViewModel)this.lsImage.DataContext).Fotos.Where(x => x.PathFile == input).FirstOrDefault();
            FotoModel fotoSelezionata = ((FotoViewModel)this.lsImage.DataContext).FotoSelected.Where(x => x.PathFile == input).FirstOrDefault();
            if (fotoInLista != null)
            {                
                fotoInLista = ((FotoViewModel)this.lsImage.DataContext).InsertFoto(output, -1);
                if (fotoSelezionata != null)
                {                    
                    fotoSelezionata = ((FotoViewModel)this.lsImage.DataContext).InsertFotoSelected(output, -1);
                }


                if (imgpreview.DataContext != null)
                {
                    // Setting the context to null and back forces the preview MultiBinding to
                    // re-run its converter and reload the changed file, even when fotoInLista is the
                    // same object.
                    imgpreview.DataContext = null;
                    imgpreview.DataContext = fotoInLista;
                }
                
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // grtopcm covers the window while a context menu is open.
            grtopcm.Visibility = System.Windows.Visibility.Visible;
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            grtopcm.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Remembers the pressed icon's menu; lsImage_MouseLeftButtonUp opens it when the
            // button is released over the list.
            isSettingMenu = ((Image)sender).ContextMenu;
        }

        /// <summary>
        /// Hover highlight: icons are fully opaque under the mouse and drop back to 0.7 when it
        /// leaves.
        /// </summary>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            ((FrameworkElement)sender).Opacity = 1;
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            ((FrameworkElement)sender).Opacity = 0.7;
        }

        private void Prosegui_Click(object sender, RoutedEventArgs e)
        {
            // Hides the photo grid and shows the step1 panel in its place.
            this.gridFoto.Visibility = System.Windows.Visibility.Collapsed;
            this.step1.Visibility = System.Windows.Visibility.Visible;
        }


	}
}
