/*
 * Shows a folder's photos as a list of thumbnails bound to a BrowserViewModel and keeps each
 * photo's Selected flag in step with the view model's SelectedPhotoCollection, matching photos by
 * FullPath. Every click handler toggles photos, applies the FolderViewModel limit when
 * LockNumFotoCount is set, mirrors the change into the selected list and then calls Notifica. A
 * click on a tick area is split across two events: mouse-down toggles the clicked photo and saves
 * the other highlighted photos in listaItem, and mouse-up toggles those. LoadDati must run while
 * the control is visible to create the view model and set DataContext, because the handlers cast
 * DataContext to BrowserViewModel. The OK and cancel buttons set WinParent.SelectOk and close that
 * dialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.DirectoryServices.AccountManagement;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Drawing.Imaging;

namespace FolderBrowser
{
    /// <summary>
    /// Interaction logic for FolderBrowserControl.xaml
    /// </summary>
    public partial class FolderBrowserControl : UserControl
    {
        static private string _CachePath = "";

        public static Boolean BloccaThread { get; set; }
        public static Boolean IsBRIVOBEX { get; set; }
        public static String CachePath
        {
            get
            {
                return FolderBrowserControl._CachePath;
            }
            set
            {
                FolderBrowserControl._CachePath = value;
            }
        }
        public static List<BackgroundWorker> ThreadAttivi = new List<BackgroundWorker>();

        public static BitmapImage ImageDefault;
        private BrowserViewModel _viewModel;
        private List<PhotoBrowser> listaItem;
        public FolderBrowserControl()
        {
            InitializeComponent();
            Anteprime.ItemTemplate = (DataTemplate)this.FindResource("GraficaImageTemplate");

            // Each new control rebuilds the shared static placeholder image, so every instance
            // ends up using the last one built.
            FolderBrowserControl.ImageDefault = new BitmapImage();
            FolderBrowserControl.ImageDefault.BeginInit();
            // Only the height is given, so the image is decoded at 96 pixels high and its width
            // scales to keep the aspect ratio, which keeps memory low.
            FolderBrowserControl.ImageDefault.DecodePixelHeight = 96;
            FolderBrowserControl.ImageDefault.UriSource = new Uri("pack://application:,,,/WPFFolderBrowser;component/Images/thumbnail_64.png");
            FolderBrowserControl.ImageDefault.CacheOption = BitmapCacheOption.OnLoad;
            FolderBrowserControl.ImageDefault.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
            FolderBrowserControl.ImageDefault.EndInit();
            // A frozen BitmapImage cannot change and can be used from threads other than the one
            // that created it, which a static image shared across controls needs.
            if (FolderBrowserControl.ImageDefault.CanFreeze)
            {
                FolderBrowserControl.ImageDefault.Freeze();
            }
        }

        /// <summary>
        /// Defaults to null, so the button handlers check for a parent dialog before closing it.
        /// </summary>
        public static DependencyProperty WinParentProperty = DependencyProperty.Register("WinParent", typeof(FolderBrowserDialog), typeof(FolderBrowserControl), new PropertyMetadata(null));
        public FolderBrowserDialog WinParent
        {
            get
            {
                return (FolderBrowserDialog)this.GetValue(FolderBrowserControl.WinParentProperty);
            }

            set
            {
                this.SetValue(FolderBrowserControl.WinParentProperty, value);
            }
        }
        /// <summary>
        /// Passes straight through to the view model, so it reads null and ignores assignments
        /// until LoadDati has created one.
        /// </summary>
        public ObservableCollection<PhotoBrowser> FotoSelezionate
        {
            get
            {
                if (this.ViewModel != null)
                {
                    return this.ViewModel.SelectedPhotoCollection;
                }
                return null;
            }
            set
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.SelectedPhotoCollection = value;
                }
            }
        }
        public BrowserViewModel ViewModel
        {
            get { return this._viewModel; }
        }
        /// <summary>
        /// Second half of a tick click. For example, with photos A, B and C highlighted and A's
        /// tick clicked, mouse-down toggles A and leaves B and C in listaItem, and this handler
        /// toggles B and C.
        /// </summary>
        private void gridCheck_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.DataContext == null) { return; }
            if (!(this.DataContext is BrowserViewModel)) { return; }
            if (listaItem == null) { return; }

            foreach (PhotoBrowser item in listaItem)
            {
                if (item != null)
                {
                    item.Selected = !item.Selected;

                    // With a limit on, stops at the first photo to be ticked once the list holds
                    // NumFotoCount, leaves it unticked and skips the rest.
                    if (FolderViewModel.LockNumFotoCount)
                    {
                        if (item.Selected && ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Count >= FolderViewModel.NumFotoCount)
                        {
                            item.Selected = false;
                            break;
                        }
                    }
                    // Keeps the selected list in step after each toggle, before the next photo is
                    // looked at.
                    TieniInPasso(item);
                }
            }
            ((BrowserViewModel)this.DataContext).Notifica();

            if (Anteprime.SelectedItems != null)
            {
                Anteprime.SelectedItems.Clear();
            }
            // Emptying the saved list means a later mouse-up with no new mouse-down toggles
            // nothing.
            listaItem.Clear();
        }

        /// <summary>
        /// Keeps SelectedPhotoCollection in step with a photo the bulk handlers just toggled,
        /// matching on FullPath: a photo not in the list is added as a copy, and one in the list
        /// that is now unticked is removed.
        /// </summary>
        private void TieniInPasso(PhotoBrowser foto)
        {
            BrowserViewModel vm = (BrowserViewModel)this.DataContext;
            // The match is by path, not by reference, because the selected list holds copies, not
            // the photos shown in the list.
            PhotoBrowser dest = vm.SelectedPhotoCollection.Where(x => x.FullPath == foto.FullPath).FirstOrDefault();
            if (dest == null)
            {
                vm.SelectedPhotoCollection.Add(new PhotoBrowser(foto, foto.Selected));
            }
            else if (!foto.Selected)
            {
                vm.SelectedPhotoCollection.Remove(dest);
            }
        }

        /// <summary>
        /// Toggles the photo whose tick was pressed. While the limit is reached, an unticked photo
        /// cannot be ticked but a ticked one can still be unticked; for example, with NumFotoCount
        /// 5 and five photos selected, clicking an unticked photo does nothing, while clicking a
        /// ticked one drops the count to 4.
        /// </summary>
        private void gridCheck_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            PhotoBrowser selected = (PhotoBrowser)((FrameworkElement)sender).DataContext;
            if (selected == null) { return; }
            if (FolderViewModel.LockNumFotoCount)
            {
                if (((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Count >= FolderViewModel.NumFotoCount)
                {
                    if (!selected.Selected)
                    {
                        // Marking the preview event as handled stops the bubbling mouse-down from
                        // reaching the list, so a blocked click does not change which items are
                        // highlighted.
                        e.Handled = true;
                        return;
                    }
                }
            }
            selected.Selected = !selected.Selected;
            
            PhotoBrowser dest = ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Where(x => x.FullPath == selected.FullPath).FirstOrDefault();

            if (selected.Selected)
            {
                // Adds a new PhotoBrowser built from the clicked one, which is why the selected
                // list is later searched by path.
                if (dest == null) { ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Add(new PhotoBrowser(selected, selected.Selected)); }
            }
            else
            {
                if (dest != null) { ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Remove(dest); }
            }
            ((BrowserViewModel)this.DataContext).Notifica();

            // Takes a copy of the other highlighted photos before the highlight is cleared. The
            // clicked photo is dropped from the copy because it has already been toggled, so
            // mouse-up will not toggle it back.
            listaItem = Anteprime.SelectedItems.OfType<PhotoBrowser>().ToList();
            listaItem.Remove(selected);
            Anteprime.SelectedItems.Clear();
            ((BrowserViewModel)this.DataContext).Notifica();
            e.Handled = true;
        }

        /// <summary>
        /// Highlighted items get a red border brush and unhighlighted ones a transparent brush; a
        /// new brush is created each time.
        /// </summary>
        private void Anteprime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (object item in e.AddedItems)
            {
                ((PhotoBrowser)item).SelectedBrush = new SolidColorBrush(Colors.Red);
            }
            foreach (object item in e.RemovedItems)
            {
                ((PhotoBrowser)item).SelectedBrush = new SolidColorBrush(Colors.Transparent);
            }
        }

        private void Container_MouseEnter(object sender, MouseEventArgs e)
        {
            ((BrowserViewModel)this.DataContext).OverPhoto = (PhotoBrowser)((FrameworkElement)sender).DataContext;
        }

        private void Container_MouseLeave(object sender, MouseEventArgs e)
        {
        }


        /// <summary>
        /// The image clicked here belongs to the copy in the selected list, so the shown photo with
        /// the same path is looked up in PhotoCollection and unticked before the copy is removed.
        /// </summary>
        private void selImg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PhotoBrowser selected = (PhotoBrowser)((FrameworkElement)sender).DataContext;

            PhotoBrowser originale = ((BrowserViewModel)this.DataContext).PhotoCollection.Where(x => x.FullPath == selected.FullPath).FirstOrDefault();
            if (originale != null) { originale.Selected = false; }
            ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Remove(selected);
            ((BrowserViewModel)this.DataContext).Notifica();
        }

        private void Anteprime_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((BrowserViewModel)this.DataContext).Msg = ((FrameworkElement)sender).Tag.ToString();
            }
        }

        /// <summary>
        /// Applies every path in the static BrowserViewModel.CurrentFile. A path found in the
        /// current PhotoCollection is toggled like in the other bulk handlers, while a path not
        /// shown there gets a new PhotoBrowser that is loaded and always ticked, not toggled.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, EventArgs e)
        {
            if (BrowserViewModel.CurrentFile == null) { return; }
            if (this.DataContext == null) { return; }
            if (((BrowserViewModel)this.DataContext).PhotoCollection == null) { return; }
            if (((BrowserViewModel)this.DataContext).SelectedPhotoCollection == null) { return; }
            foreach (String item in BrowserViewModel.CurrentFile)
            {
                if (item != null)
                {
                    PhotoBrowser foto = ((BrowserViewModel)this.DataContext).PhotoCollection.Where(x => x.FullPath == item).FirstOrDefault();
                    if (foto != null)
                    {
                        foto.Selected = !foto.Selected;
                        // Like the other bulk handlers, processing stops at the first file to be
                        // ticked once the limit is reached.
                        if (FolderViewModel.LockNumFotoCount)
                        {
                            if (foto.Selected && ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Count >= FolderViewModel.NumFotoCount)
                            {
                                foto.Selected = false;
                                break;
                            }
                        }
                        TieniInPasso(foto);
                    }
                    else
                    {
                        PhotoBrowser newitem = new PhotoBrowser()
                        {
                            Loading = false,
                            FullPath = item,
                            ShowPath = item
                        };
                        if (newitem != null)
                        {
                            // Loads the picture straight away because this photo is not in
                            // PhotoCollection and no thumbnail has been loaded for it yet.
                            newitem.LoadFoto(true);
                            newitem.Selected = true;

                            // The new photo is ticked first and then checked against the limit, so
                            // once the selected list is full it is unticked and the loop ends.
                            if (FolderViewModel.LockNumFotoCount)
                            {
                                if (((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Count >= FolderViewModel.NumFotoCount)
                                {
                                    newitem.Selected = false;
                                    break;
                                }
                            }
                            // Skips the add when a photo with the same path is already selected,
                            // so calling again with the same files adds no duplicates.
                            if ((BrowserViewModel)this.DataContext != null && ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Where(x => x.FullPath == newitem.FullPath).FirstOrDefault() == null)
                            {
                                ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Add(newitem);
                            }
                        }
                    }
                }
            }

            Anteprime.SelectedItems.Clear();
            if (listaItem != null)
            {
                listaItem.Clear();
            }
            if ((BrowserViewModel)this.DataContext != null)
            {
                ((BrowserViewModel)this.DataContext).Notifica();
            }
        }

        /// <summary>
        /// Unticks and removes every selected photo, always taking the first entry, because a
        /// foreach cannot remove items from the collection it is looping over. The loop ends when
        /// the list is empty.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, EventArgs e)
        {
            if (!(this.DataContext is BrowserViewModel)) { return; }
            if (((BrowserViewModel)this.DataContext) == null) { return; }
            while (((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Count > 0)
            {
                PhotoBrowser selected = ((BrowserViewModel)this.DataContext).SelectedPhotoCollection[0];
                if (selected != null)
                {
                    // The entries in the selected list are copies, so the shown photo is found by
                    // path to clear its tick.
                    PhotoBrowser originale = ((BrowserViewModel)this.DataContext).PhotoCollection.Where(x => x.FullPath == selected.FullPath).FirstOrDefault();
                    if (originale != null) { originale.Selected = false; }
                    ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Remove(selected);
                }
            }
            ((BrowserViewModel)this.DataContext).Notifica();
        }

        /// <summary>
        /// Toggles every highlighted photo in the list at once, with the same limit rule as the
        /// tick handler, and then clears the highlight.
        /// </summary>
        private void Border_MouseLeftButtonDown_1(object sender, EventArgs e)
        {
            foreach (PhotoBrowser item in Anteprime.SelectedItems)
            {
                item.Selected = !item.Selected;
                if (FolderViewModel.LockNumFotoCount)
                {
                    if (item.Selected && ((BrowserViewModel)this.DataContext).SelectedPhotoCollection.Count >= FolderViewModel.NumFotoCount)
                    {
                        item.Selected = false;
                        break;
                    }
                }
                TieniInPasso(item);
            }

            if (Anteprime != null)
            {
                if (Anteprime.SelectedItems != null) { Anteprime.SelectedItems.Clear(); }
            }
            ((BrowserViewModel)this.DataContext).Notifica();
        }

        private void brd_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a double-click opens the viewer, passing the whole collection and the clicked
            // photo's path so that the viewer can start on that photo.
            if (e.ClickCount == 2)
            {
                ViewPhoto windowPhoto = new ViewPhoto();
                windowPhoto.Photo = ((BrowserViewModel)this.DataContext).PhotoCollection;
                windowPhoto.FullPath = ((PhotoBrowser)((FrameworkElement)sender).DataContext).FullPath;
                windowPhoto.ShowDialog();
            }
        }

        /// <summary>
        /// Empties the selection before closing with SelectOk false, so the caller gets an empty
        /// selection back.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.FotoSelezionate != null)
            {
                this.FotoSelezionate.Clear();
            }
            if (this.WinParent != null)
            {
                this.WinParent.SelectOk = false;
                this.WinParent.Close();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Stays open and shows a message when nothing is selected, so the dialog only closes
            // with SelectOk true when at least one photo is selected.
            if (FotoSelezionate.Count == 0)
            {
                System.Windows.MessageBox.Show("Non hai selezionato nessuna foto");
                return;
            }
            if (this.WinParent != null)
            {
                this.WinParent.SelectOk = true;
                this.WinParent.Close();
            }
        }

        /// <summary>
        /// Does nothing while the control is hidden. An existing view model is kept, so calling
        /// again keeps the current selection; the wait cursor covers the time taken to build the
        /// view model.
        /// </summary>
        public void LoadDati()
        {
            if (this.IsVisible)
            {

                Mouse.OverrideCursor = Cursors.Wait;
                this._viewModel = this._viewModel ?? new BrowserViewModel(Anteprime);

                this.DataContext = this.ViewModel;
                Mouse.OverrideCursor = null;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void DettagliView_Click(object sender, RoutedEventArgs e)
        {
            // Switches the list to the detail layout by swapping the item template;
            // ThumbView_Click switches back to the thumbnail template used at start-up.
            Anteprime.ItemTemplate = (DataTemplate)this.FindResource("DetailImageTemplate");
        }

        private void ThumbView_Click(object sender, RoutedEventArgs e)
        {
            Anteprime.ItemTemplate = (DataTemplate)this.FindResource("GraficaImageTemplate");
        }
    }
    /// <summary>
    /// Maps true to Visible and maps null or false to Collapsed; a value that is not null and not a
    /// Boolean fails the cast. ConvertBack returns null.
    /// </summary>
    public class VisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && (Boolean)value) { return System.Windows.Visibility.Visible; }
            else { return System.Windows.Visibility.Collapsed; }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    public class MargineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Adds the converter parameter to the bound value, for example value 10 and parameter
            // "5" give 15.0. Both are parsed with the thread's current culture, not the culture
            // argument.
            return double.Parse(value.ToString()) + double.Parse(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// Chooses a brush from case-insensitive substring tests on the text: null gives black, text
    /// containing "ok" gives green, text containing "blocc" but not "almeno" also gives green, and
    /// any other text gives dark red.
    /// </summary>
    public class ForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return new SolidColorBrush(Colors.Black);
            }
            String s = (String)value;
            if (s.ToLower().Contains("ok"))
            {
                return new SolidColorBrush(Colors.Green);
            }
            else if (s.ToLower().Contains("blocc") && !s.ToLower().Contains("almeno"))
            {
                return new SolidColorBrush(Colors.Green);
            }
            else
            {
                return new SolidColorBrush(Colors.DarkRed);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
    public class StringToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Returns a Visibility, not a Boolean: Visible for a string that is not empty, and
        /// Collapsed for null or "".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return Visibility.Collapsed; }
            if ((String)value != "") { return Visibility.Visible; }
            else { return Visibility.Collapsed; }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
