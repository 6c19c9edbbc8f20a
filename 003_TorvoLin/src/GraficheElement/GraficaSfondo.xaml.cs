/*
 * Shows an image or brush in two stacked borders: the first holds the picture and the second its
 * reflection, and the Brush property paints both. Setting PathGrafica to an existing file loads it
 * into an ImageBrush. If the file is missing and IdGrafica holds a download id, a SyncManager
 * fetches the graphic, and its completion handler feeds the new path back into PathGrafica. Layout
 * sizes and places the control on its parent Canvas as the whole width, the left half or the right
 * half, and sibling graphics are removed or swapped to match. Photo usage counts in
 * App.CurrentFotos go up in the path constructor and down in EliminaGrafica.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonData;
using FolderBrowser;
using TorvoLin.Manager;

namespace TorvoLin.GraficheElement
{
    public partial class GraficaSfondo : UserControl
    {
        private SyncManager sync;

        GraficheLayout _Layout = GraficheLayout.tuttaPag;

        /// <summary>
        /// Every assignment, even of the same value, calls SetLayout, so the control is moved and
        /// resized at once.
        /// </summary>
        public GraficheLayout Layout
        {
            get { return _Layout; }
            set
            {
                _Layout = value;
                SetLayout();
            }
        }

        /// <summary>
        /// InitMenu creates these with true and false as the second argument. Both stay null when
        /// InitMenu returns early or is never called.
        /// </summary>
        MenuGrafiche mgts;
        MenuGrafiche mgbr;

        private static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof (Brush), typeof (GraficaSfondo),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnBrushPropertyChanged));

        [Bindable(true)]
        [Browsable(true)]
        [Category("Altro")]
        public Brush Brush
        {
            get { return (Brush) GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// A null brush is passed through as well, which leaves both borders unpainted. The casts
        /// in GetChild need the Grid, StackPanel and Border content to exist.
        /// </summary>
        static void OnBrushPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (GraficaSfondo) o;
            var val = (Brush) e.NewValue;
            ctl.GetChild(0).Background = val;
            ctl.GetChild(1).Background = val;
        }

        /// <summary>
        /// The backgrounds are cleared first because GetChild reaches the borders through Content,
        /// which is detached right after.
        /// </summary>
        public void Dispose()
        {
            this.GetChild(0).Background = null;
            this.GetChild(1).Background = null;

            this.Content = null;
            this.RenderTransform = null;
        }

        private static readonly DependencyProperty PathGraficaProperty =
            DependencyProperty.Register("PathGrafica", typeof (string), typeof (GraficaSfondo),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPathGraficaPropertyChanged));

        [Bindable(true)]
        [Browsable(true)]
        [Category("Altro")]
        public string PathGrafica
        {
            get { return (string) GetValue(PathGraficaProperty); }
            set { SetValue(PathGraficaProperty, value); }
        }

        /// <summary>
        /// An empty path does nothing and keeps the current Brush. A missing file with a download
        /// id starts a download and returns. A missing file with id "-1", "-99" or "" just returns.
        /// An existing file becomes a new ImageBrush.
        /// </summary>
        static void OnPathGraficaPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (GraficaSfondo) o;
            var val = (string) e.NewValue;

            if (val != "")
            {
                if (!File.Exists(val))
                {
                    // Any id other than these three counts as a download id. A non-numeric one
                    // makes Convert.ToInt32 throw, and the error is traced and swallowed.
                    if (ctl.IdGrafica != "-1" && ctl.IdGrafica != "-99" && ctl.IdGrafica != "")
                    {
                        try
                        {
                            Trace.TraceInformation(val);
                            ctl.sync = new SyncManager();

                            ctl.sync.DownloadGraficheCompleted -= ctl.sync_DownloadGraficheCompleted;
                            ctl.sync.DownloadGraficheCompleted += ctl.sync_DownloadGraficheCompleted;
                            ctl.sync.GetGrafica(Convert.ToInt32(ctl.IdGrafica));
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(val + " " + ex.Message);
                            Trace.WriteLine(ex);
                        }
                    }
                    // No load is tried for the missing file. When the download completes, it sets
                    // PathGrafica again and this callback runs once more.
                    return;
                }

                try
                {
                    var bi3 = new BitmapImage();
                    bi3.BeginInit();
                    // OnLoad keeps the decoded image in memory so the file is not held open.
                    // IgnoreColorProfile skips embedded profiles, and Freeze makes the bitmap
                    // immutable and usable from other threads.
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                    try
                    {
                        // If no Uri can be built, EndInit fails for lack of a source, and the
                        // outer catch leaves Brush unchanged.
                        bi3.UriSource = new Uri(val, UriKind.RelativeOrAbsolute);
                    }
                    catch
                    {
                    }

                    bi3.EndInit();
                    bi3.Freeze();

                    ImageBrush ib = new ImageBrush(bi3);

                    // Id "-1" keeps the picture's aspect ratio and crops the overflow. Any other
                    // id stretches the picture to fill the border exactly.
                    if (ctl.IdGrafica == "-1")
                    {
                        ib.Stretch = Stretch.UniformToFill;
                    }
                    else
                    {
                        ib.Stretch = Stretch.Fill;
                    }

                    ctl.Brush = ib;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The update is queued on the control's Dispatcher so that the dependency property is set
        /// on the thread that owns it. An empty file list changes nothing.
        /// </summary>
        void sync_DownloadGraficheCompleted(object sender, EventArgsInfoFile e)
        {
            if (e.Files.Count > 0)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    // Clearing first forces a real value change. If the downloaded path equals the
                    // current path, setting it again alone would not fire the callback. The empty
                    // value in between is ignored by that callback.
                    PathGrafica = "";
                    PathGrafica = e.Files[0].FullPath;
                });
            }
        }

        private static readonly DependencyProperty IdGraficaProperty =
            DependencyProperty.Register("IdGrafica", typeof (string), typeof (GraficaSfondo),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIdGraficaPropertyChanged));

        [Bindable(true)]
        [Browsable(true)]
        [Category("Altro")]
        public string IdGrafica
        {
            get { return (string) GetValue(IdGraficaProperty); }
            set { SetValue(IdGraficaProperty, value); }
        }

        /// <summary>
        /// Works on the current PathGrafica. If that file is missing, a download id starts a
        /// download and "-1" searches for the file by name. Every path that reaches the end then
        /// refreshes the stretch of an existing ImageBrush for the new id.
        /// </summary>
        static void OnIdGraficaPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (GraficaSfondo) o;

            if (!File.Exists(ctl.PathGrafica))
            {
                if (ctl.IdGrafica != "-1" && ctl.IdGrafica != "-99" && ctl.IdGrafica != "")
                {
                    try
                    {
                        Trace.TraceInformation(ctl.PathGrafica);
                        ctl.sync = new SyncManager();

                        ctl.sync.DownloadGraficheCompleted -= ctl.sync_DownloadGraficheCompleted;
                        ctl.sync.DownloadGraficheCompleted += ctl.sync_DownloadGraficheCompleted;
                        ctl.sync.GetGrafica(Convert.ToInt32(ctl.IdGrafica));
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(ctl.PathGrafica + " " + ex.Message);
                        Trace.WriteLine(ex);
                    }
                }
                else
                {
                    try
                    {
                        // Example: PathGrafica "a\b\foto.jpg" is missing, so foto.jpg is tried
                        // first in App.ActiveOrdine.DirectoryBase and then in
                        // HaltoPath.HaltoFotoScioltePath. If neither exists, the method returns
                        // before the stretch update.
                        if (ctl.IdGrafica == "-1")
                        {
                            string pathtest = Path.Combine(App.ActiveOrdine.DirectoryBase, Path.GetFileName(ctl.PathGrafica));
                            if (!File.Exists(pathtest))
                            {
                                pathtest = Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(ctl.PathGrafica));
                                if (!File.Exists(pathtest))
                                {
                                    return;
                                }
                            }
                            // The empty value in between forces the PathGrafica callback to fire,
                            // and that callback then loads the file that was found.
                            ctl.PathGrafica = "";
                            ctl.PathGrafica = pathtest;
                           
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if (ctl.Brush is ImageBrush)
            {
                if (ctl.IdGrafica == "-1")
                {
                    ((ImageBrush) ctl.Brush).Stretch = Stretch.UniformToFill;
                }
                else
                {
                    ((ImageBrush) ctl.Brush).Stretch = Stretch.Fill;
                }
            }
        }

        private static readonly DependencyProperty ReflectionProperty =
            DependencyProperty.Register("Reflection", typeof (bool?), typeof (GraficaSfondo),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnReflectionPropertyChanged));

        [Bindable(true)]
        [Browsable(true)]
        [Category("Altro")]
        public bool Reflection
        {
            // The property is registered as bool? with a null default, so unboxing it to bool
            // throws until a value is set, and the catch then reports false.
            get
            {
                try
                {
                    return (bool) GetValue(ReflectionProperty);
                }
                catch
                {
                    return false;
                }
            }
            set { SetValue(ReflectionProperty, value); }
        }

        /// <summary>
        /// With reflection on, a Height of 200 gives each border 140 and the StackPanel 280, and
        /// the second border is shown. With it off, that border is hidden, and the first border and
        /// the panel take the full Height.
        /// </summary>
        static void OnReflectionPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (GraficaSfondo) o;
            var val = (bool) e.NewValue;
            if (val)
            {
                ctl.GetChild(0).Height = ctl.Height*70/100;
                ctl.GetChild(1).Height = ctl.Height*70/100;
                ctl.GetChild(1).Visibility = Visibility.Visible;

                ((StackPanel) ctl.GetChild(0).Parent).Height = 2*(ctl.Height*70/100);
            }
            else
            {
                ctl.GetChild(1).Visibility = Visibility.Hidden;
                ctl.GetChild(0).Height = ctl.Height;
                ((StackPanel) ctl.GetChild(0).Parent).Height = ctl.Height;
            }
        }

        /// <summary>
        /// IdGrafica is set while PathGrafica is still empty, so File.Exists fails in its callback
        /// and a download id already starts a download there. Setting the path afterwards loads the
        /// file or requests it again. The matching photo's Used count goes up here.
        /// </summary>
        public GraficaSfondo(string id, string path) {
            InitializeComponent();
            this.IdGrafica = id;
            this.PathGrafica = path;

            if (this.PathGrafica != "") {
                if (App.CurrentFotos != null) {
                    PhotoBrowser p = App.CurrentFotos.Where(x => x.FullPath == this.PathGrafica).FirstOrDefault();
                    if (p != null) {
                        p.Used += 1;
                    }
                }
            }

            this.Layout = GraficheLayout.tuttaPag;
        }

        /// <summary>
        /// Both callbacks exclude id "-99" from downloads, so the given brush is shown as it is.
        /// The minimum Z-index puts the control at the back of its panel's stacking order.
        /// </summary>
        public GraficaSfondo(Brush Brush)
        {
            InitializeComponent();
            this.IdGrafica = "-99";
            this.Layout = GraficheLayout.tuttaPag;
            this.Brush = Brush;
            Panel.SetZIndex(this, Int32.MinValue);
        }

        public GraficaSfondo()
        {
            InitializeComponent();
            Panel.SetZIndex(this, Int32.MinValue);
        }

        public void InitGrafica(Size sz)
        {
            this.GetChild(0).Background = Brush;
            this.GetChild(1).Background = Brush;
        }

        /// <summary>
        /// Both menus get a side of 24 / ZoomFactor, raised to at least 60. A ZoomFactor of 0.2
        /// gives 120, while a ZoomFactor of 1 gives 24 and so becomes 60. A NonCancellabile graphic
        /// gets no menus.
        /// </summary>
        public void InitMenu(double ZoomFactor)
        {
            if (NonCancellabile) { return; };

            mgts = new MenuGrafiche(this, true);

            mgts.Width = 24 / ZoomFactor;
            mgts.Height = mgts.Width;

            if (mgts.Width < 60) { mgts.Width = 60; }
            if (mgts.Height < 60) { mgts.Height = 60; }

            mgbr = new MenuGrafiche(this, false);

            mgbr.Width = 24 / ZoomFactor;
            mgbr.Height = mgbr.Width;

            if (mgbr.Width < 60) { mgbr.Width = 60; }
            if (mgbr.Height < 60) { mgbr.Height = 60; }
        }

        private bool _DisableMenu;

        /// <summary>
        /// Setting true hides menus that already exist. Setting it back to false does not show them
        /// again.
        /// </summary>
        public bool DisableMenu
        {
            get { return _DisableMenu; }
            set
            {
                _DisableMenu = value;
                if (_DisableMenu && mgts != null)
                {
                    mgts.Visibility = Visibility.Hidden;
                    mgbr.Visibility = Visibility.Hidden;
                }
            }
        }

        private Boolean _NonCancellabile = false;

        /// <summary>
        /// Any assignment sets the DisableMenu field to true directly and bypasses its setter, so
        /// menus that already exist are not hidden by this.
        /// </summary>
        public Boolean NonCancellabile
        {
            get { return _NonCancellabile; }
            set
            {
                _DisableMenu = true;
                _NonCancellabile = value;
            }
        }

        /// <summary>
        /// Only path-based graphics lose their Brush, so a brush given to the constructor survives.
        /// Both menus are then taken out of the Grid.
        /// </summary>
        public void FinalizeGrafica()
        {
            if (this.PathGrafica != "") {
                this.Brush = null;
            }
            ((Grid) this.Content).Children.Remove(mgts);
            ((Grid) this.Content).Children.Remove(mgbr);
        }

        /// <summary>
        /// Index 0 is the picture border and index 1 the reflection border, inside the StackPanel
        /// that is the Grid's first child. Any other content shape makes the casts throw.
        /// </summary>
        public Border GetChild(int idChild)
        {
            return (Border) ((StackPanel)((Grid)this.Content).Children[0]).Children[idChild];
        }

        /// <summary>
        /// Does nothing when the content, or the Grid's first child, is itself a Border. Otherwise
        /// the removal shifts later borders down, so after RemoveChild(0) the reflection border
        /// sits at index 0.
        /// </summary>
        public void RemoveChild(int idChild)
        {
            if (this.Content is Border)
            {
                return;
            }

            if (((Panel)this.Content).Children[0] is Border)
            {
                return;
            }

            ((Panel)((Panel)this.Content).Children[0]).Children.RemoveAt(idChild);
        }

        /// <summary>
        /// Acts only when the parent is a Canvas. A NonCancellabile graphic stays on the canvas,
        /// but the photo usage count still drops, and it never goes below zero.
        /// </summary>
        public void EliminaGrafica()
        {
            if (this.Parent as Canvas == null)
            {
                return;
            }

            if (!NonCancellabile) {
                (this.Parent as Canvas).Children.Remove(this);
            }

            if (!string.IsNullOrEmpty(PathGrafica))
            {
                if (App.CurrentFotos != null)
                {
                    PhotoBrowser p = App.CurrentFotos.Where(x => x.FullPath == PathGrafica).FirstOrDefault();
                    if (p != null && p.Used > 0)
                    {
                        p.Used -= 1;
                    }
                }
            }
        }

        /// <summary>
        /// The size is the larger of the parent Canvas's actual size and the control's own size.
        /// With no parent it is the control's own size, and with a non-Canvas parent it stays 0.
        /// Example: an 800x600 Canvas with paginaDestra gives Left 400, Width 400 and Height 600.
        /// </summary>
        private void SetLayout()
        {
            double posx = 0;
            double posy = 0;
            double width = 0;
            double height = 0;
            if (this.Parent != null)
            {
                if (this.Parent is Canvas)
                {
                    width = Math.Max(((Canvas) this.Parent).ActualWidth, this.Width);
                    height = Math.Max(((Canvas) this.Parent).ActualHeight, this.Height);
                }
            }
            else
            {
                width = this.Width;
                height = this.Height;
            }

            switch (this.Layout)
            {
                case GraficheLayout.paginaDestra:
                    width = width/2;
                    posx = width;
                    break;
                case GraficheLayout.paginaSinistra:
                    width = width/2;
                    break;
            }

            Canvas.SetLeft(this, posx);
            Canvas.SetTop(this, posy);
            this.Width = width;
            this.Height = height;
        }

        private void SetLayout(Size sz)
        {
            double posx = 0;
            double posy = 0;
            double width = 0;
            double height = 0;
            width = sz.Width;
            height = sz.Height;
            

            switch (this.Layout)
            {
                case GraficheLayout.paginaDestra:
                    width = width / 2;
                    posx = width;
                    break;
                case GraficheLayout.paginaSinistra:
                    width = width / 2;
                    break;
            }

            Canvas.SetLeft(this, posx);
            Canvas.SetTop(this, posy);
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Other graphics are collected first and removed afterwards, because removing from
        /// Children while enumerating it would break the loop. Graphics whose Layout equals the
        /// argument are kept.
        /// </summary>
        public void removeGrafiche(GraficheLayout layout)
        {
            var visToRemove = new System.Collections.Generic.List<UIElement>();
            foreach (UIElement item in ((Canvas)this.Parent).Children)
            {
                if (item is GraficaSfondo)
                {
                    if (item != this)
                    {
                        visToRemove.Add(item);
                    }
                }
            }
            foreach (var el in visToRemove)
            {
                if (((GraficaSfondo)el).Layout != layout)
                {
                    ((Canvas)this.Parent).Children.Remove(el);
                }
            }
        }

        /// <summary>
        /// Picks the last paginaSinistra and the last paginaDestra graphic on the canvas and swaps
        /// them. If either one is missing, Canvas.SetLeft gets null and throws. Swapping Layout
        /// then reruns SetLayout, which recomputes both positions.
        /// </summary>
        public void invertiGrafiche()
        {
            UIElement[] l = new UIElement[2];
            foreach (UIElement item in ((Canvas)this.Parent).Children)
            {
                if (item is GraficaSfondo)
                {
                    if (((GraficaSfondo)item).Layout == GraficheLayout.paginaDestra)
                    {
                        l[1] = item;
                    }

                    if (((GraficaSfondo)item).Layout == GraficheLayout.paginaSinistra)
                    {
                        l[0] = item;
                    }

                }
            }
            Canvas.SetLeft(l[0], Canvas.GetLeft(l[1]));
            Canvas.SetLeft(l[1], 0);
            ((GraficaSfondo)l[0]).Layout = GraficheLayout.paginaDestra;
            ((GraficaSfondo)l[1]).Layout = GraficheLayout.paginaSinistra;
        }

        /// <summary>
        /// Siblings whose Layout differs from this one's current Layout are removed first. For
        /// example, a paginaSinistra graphic drops its paginaDestra siblings, keeps other
        /// paginaSinistra ones, and then becomes paginaDoppia.
        /// </summary>
        public void PaginaDoppia()
        {
            this.removeGrafiche(this.Layout);
            this.Layout = GraficheLayout.paginaDoppia;
        }

        public void PaginaSinistra()
        {
            this.removeGrafiche(this.Layout);
            this.Layout = GraficheLayout.paginaSinistra;
        }

        public void PaginaDestra()
        {
            this.removeGrafiche(this.Layout);
            this.Layout = GraficheLayout.paginaDestra;
        }

        /// <summary>
        /// Flips the sign of ScaleX on the TransformGroup's second child, so two calls restore the
        /// original. This needs RenderTransform to be a TransformGroup, and Dispose sets it to
        /// null.
        /// </summary>
        public void Speculare()
        {
            ((ScaleTransform) ((TransformGroup) this.RenderTransform).Children[1]).ScaleX *= -1;
        }

        public bool IsSpeculare()
        {
            // Returns true only for exactly -1, so a scale of 2 that was flipped to -2 reports
            // false.
            return ((ScaleTransform) ((TransformGroup) this.RenderTransform).Children[1]).ScaleX == -1;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
