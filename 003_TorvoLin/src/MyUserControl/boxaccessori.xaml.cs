/*
 * A dismissable overlay for one order that builds a readable cover description on the order, binds
 * to it and attaches itself over a parent Grid. OpenBoxCorrelati must run first, since it places
 * the control in a Grid; the removal done by Dispose casts Parent to Grid. Button clicks remove
 * the control, raise ClickFunction or ClickAccessoriNoGrazie, and raise OnDispose after removal.
 * Because a removed element has no parent to bubble to, events raised after removal reach only
 * handlers attached to this control itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for boxaccessori.xaml
    /// </summary>
    public partial class boxaccessori : UserControl
    {
        // Declare the event.
        public static readonly RoutedEvent ClickEventFunction = EventManager.RegisterRoutedEvent("ClickFunction", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxaccessori));
        /// <summary>
        /// Registered under the name "ClickCorrelatiNoGrazie", the same name boxcorrelati uses, but
        /// a separate event because the owner type differs.
        /// </summary>
        public static readonly RoutedEvent ClickEventAccessoriNoGrazie = EventManager.RegisterRoutedEvent("ClickCorrelatiNoGrazie", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxaccessori));
        public static readonly RoutedEvent DisposeEvent = EventManager.RegisterRoutedEvent("OnDispose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(boxaccessori));
        

        // Provide CLR accessors for the event.
        public event RoutedEventClickHandler ClickFunction
        {
            add { AddHandler(ClickEventFunction, value); }
            remove { RemoveHandler(ClickEventFunction, value); }
        }
        public event RoutedEventClickHandler ClickAccessoriNoGrazie
        {
            add { AddHandler(ClickEventAccessoriNoGrazie, value); }
            remove { RemoveHandler(ClickEventAccessoriNoGrazie, value); }
        }

        public event RoutedEventHandler OnDispose
        {
            add { AddHandler(DisposeEvent, value); }
            remove { RemoveHandler(DisposeEvent, value); }
        }

        /// <summary>
        /// Shared signature for both click events; handlers read the clicked control or item from
        /// e.Source.
        /// </summary>
        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// Content starts hidden, and the store view model is the binding source until
        /// OpenBoxCorrelati replaces it with the order.
        /// </summary>
        public boxaccessori()
        {
            InitializeComponent();
            ((FrameworkElement)this.Content).Visibility = Visibility.Hidden;
            this.DataContext = App.storeViewModel;
        }

        /// <summary>
        /// Titles longer than 70 characters are cut to their first 65: an 80-character title
        /// becomes 65 characters, and a 70-character one is kept whole. Always returns 1.
        /// </summary>
        public int LoadData(List<string> Tags, string TitoloFormato)
        {
            if (TitoloFormato.Length > 70)
            {
                TitoloFormato = TitoloFormato.Substring(0, 65);
            }
            this.txtTitolo.Text = TitoloFormato;
            return 1;
        }

        /// <summary>
        /// Makes the element's parent visible, then over 250 ms fades the element from transparent
        /// to opaque while scaling it from half size to full around its centre.
        /// </summary>
        private void showSuggerimento(FrameworkElement element)
        {
            ((FrameworkElement)element.Parent).Visibility = Visibility.Visible;

            ScaleTransform scaleTransform = new ScaleTransform(1.0, 1.0, 1.0, 1.0);
            element.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            element.RenderTransform = scaleTransform;

            DoubleAnimation opacityAnimation = new DoubleAnimation();
            opacityAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            opacityAnimation.From = 0;
            opacityAnimation.To = 1;

            // The same animation object drives both ScaleX and ScaleY, so the two axes grow in
            // step.
            DoubleAnimation Animation = new DoubleAnimation();
            Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            Animation.From = 0.5;
            Animation.To = 1;

            element.BeginAnimation(OpacityProperty, opacityAnimation);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, Animation);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, Animation);
        }

        /// <summary>
        /// Hides the element's parent and sets the element's opacity to 0.
        /// </summary>
        private void hiddenSuggerimento(FrameworkElement element)
        {
            ((FrameworkElement)element.Parent).Visibility = Visibility.Hidden;
            element.Opacity = 0;
        }


        /// <summary>
        /// Mutates ord.DescrizioneCopertina before binding. A standard cover gives its extended
        /// description plus, when IDColoreCopertina &gt; 0, a space and the colour name; for
        /// example, colour id 3 appends " " followed by that colour's name. Returns true in every
        /// case.
        /// </summary>
        public bool OpenBoxCorrelati(int id, FrameworkElement Padre, CalroBex.StoreElement.Ordine ord)
        {
            if (ord.Copertina != null)
            {
                ord.DescrizioneCopertina = ord.Copertina.DescEstesa2;
                if (ord.IDColoreCopertina > 0)
                {
                    ord.DescrizioneCopertina += " " + TorvoLin.Manager.CopertineManager.GetColoreCopertina(ord.IDColoreCopertina);
                }
            }


            // A custom cover whose IDFormato is one of four listed values overwrites any standard
            // description with a fixed label; other values keep the description set above.
            if(ord.OrdineCopertinaPersonalizzata != null)
            {
                if(ord.OrdineCopertinaPersonalizzata.IDFormato == 13833)
                {
                    ord.DescrizioneCopertina = "Copertina Unica";
                

                }else if (ord.OrdineCopertinaPersonalizzata.IDFormato == 13890)
                {
                    ord.DescrizioneCopertina = "Copertina Preziosi Ricami";

                }else if (ord.OrdineCopertinaPersonalizzata.IDFormato == 14089)
                {
                    ord.DescrizioneCopertina = "Copertina Linea Design";

                }else if (ord.OrdineCopertinaPersonalizzata.IDFormato == 14316)
                {
                    ord.DescrizioneCopertina = "Copertina Linea Foil";
                }
            }

            // From here, bindings resolve against the order, not the store view model set in the
            // constructor.
            this.DataContext = ord;
            if (Padre is Grid)
            {
                ((Grid)Padre).Children.Add(this);
                // A span of 100 lets the overlay cover all rows of the parent Grid; Grid limits a
                // span to the rows it has. A parent that is not a Grid leaves the control
                // unattached.
                Grid.SetRowSpan(this, 100);
            }
            // Pauses the calling thread for 500 ms before the inset is shown.
            System.Threading.Thread.Sleep(500);
            if (id == 0)
                showSuggerimento(this.gridInserto);

            return true;
        }

        /// <summary>
        /// Removes the overlay first, then raises the decline event, which therefore reaches only
        /// handlers attached directly to this control.
        /// </summary>
        private void NoGrazie_Click(object sender, RoutedEventArgs e)
        {
            Dispose();
            if (ClickEventAccessoriNoGrazie != null)
            {
                RaiseEvent(new RoutedEventArgs(ClickEventAccessoriNoGrazie));
            }
        }

        /// <summary>
        /// Removing from the parent Grid detaches the control; OnDispose is raised afterwards, so
        /// it reaches only handlers attached directly to this control.
        /// </summary>
        private void Dispose()
        {
            ((Grid)this.Parent).Children.Remove(this);
            if (DisposeEvent != null)
            {
                RaiseEvent(new RoutedEventArgs(DisposeEvent));
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens a relative page path through the services layer.
            TorvoLin.Store2.Services.TServices.OpenBrowser(false, "libri/info/gold.aspx");
        }

        /// <summary>
        /// Whether the control is removed before or after ClickFunction is raised depends on the
        /// clicked button's caption.
        /// </summary>
        private void Function_Click(object sender, RoutedEventArgs e)
        {
            // A button captioned anything other than "Elimina" removes the overlay before the
            // event, so ancestors never see ClickFunction. A click whose original source is not a
            // Button raises the event without removing the overlay.
            if (e.OriginalSource is Button && (e.OriginalSource as Button).Content.ToString() != "Elimina")
            {
                Dispose();
            }
            if (ClickEventFunction != null)
            {
                // Source is the handling control, or null when sender is not a Control.
                RaiseEvent(new RoutedEventArgs(ClickEventFunction) { Source = sender as Control });
            }
            // For "Elimina", removal waits until the event has bubbled while the control is still
            // in the Grid, so ancestor handlers receive it too.
            if (e.OriginalSource is Button && (e.OriginalSource as Button).Content.ToString() == "Elimina")
            {
                Dispose();
            }
        }
    }
}
