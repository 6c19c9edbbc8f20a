/*
 * A dismissable overlay that lists related product formats from the shared store view model and
 * lets the user add one or decline. LoadData first fills the shared FormatiCorrelati collection
 * from "id;tag" strings. OpenBoxCorrelati then attaches the control over a parent Grid and, when
 * id is 0, shows the inset. Each button removes the control from its Grid before raising CreaOra
 * or NoGrazie and then OnDispose, so those events reach only handlers attached directly to the
 * control.
 */
using System;

using System.Collections.Generic;

using System.Linq;



using System.Windows;

using System.Windows.Controls;




using System.Windows.Media;




using System.Windows.Media.Animation;
using CalroBex;

namespace TorvoLin.MyUserControl
{
    public partial class boxcorrelati : UserControl
    {



        // Declare the event.
        public static readonly RoutedEvent ClickEventCorrelatiCreaOra = EventManager.RegisterRoutedEvent("ClickCorrelatiCreaOra", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxcorrelati));
        public static readonly RoutedEvent ClickEventCorrelatiNoGrazie = EventManager.RegisterRoutedEvent("ClickCorrelatiNoGrazie", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxcorrelati));
        public static readonly RoutedEvent DisposeEvent = EventManager.RegisterRoutedEvent("OnDispose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(boxcorrelati));


        // Provide CLR accessors for the event.
        public event RoutedEventClickHandler ClickCorrelatiCreaOra
        {
            add { AddHandler(ClickEventCorrelatiCreaOra, value); }
            remove { RemoveHandler(ClickEventCorrelatiCreaOra, value); }
        }

        public event RoutedEventClickHandler ClickCorrelatiNoGrazie
        {
            add { AddHandler(ClickEventCorrelatiNoGrazie, value); }
            remove { RemoveHandler(ClickEventCorrelatiNoGrazie, value); }
        }

        public event RoutedEventHandler OnDispose
        {
            add { AddHandler(DisposeEvent, value); }
            remove { RemoveHandler(DisposeEvent, value); }
        }

        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);

        public boxcorrelati()
        {
            InitializeComponent();
            
            ((FrameworkElement)this.Content).Visibility = Visibility.Hidden;
            this.DataContext = App.storeViewModel;
            

        }

        /// <summary>
        /// Returns how many formats were listed; an empty Tags list gives 0.
        /// </summary>
        public int LoadData(List<string> Tags, string TitoloFormato)
        {
            this.txtTitolo.Text = TitoloFormato;

            // Cleared first, so each call replaces the previous list in the shared view model.
            App.storeViewModel.FormatiCorrelati.Clear();
            foreach (string s in Tags)
            {
                // Each entry is "IDFormato" or "IDFormato;tag", and any parts after the second are
                // ignored.
                string[] cor = s.Split(';');
                string idf = cor[0];
                string tag = "";
                if (cor.Length > 1)
                    tag = cor[1];

                // Matches on the text form of IDFormato, so "42" matches 42 but "042" does not.
                ProductInfo myps = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato.ToString() == idf).FirstOrDefault();
                if (myps != null)
                {
                    myps.CurrentCorrelazione = null;
                    if (myps.InfoCorrelazioni != null && myps.InfoCorrelazioni.Count > 0)
                    {
                        // "42;A" selects the correlation tagged "A", and "42;Z" with no such tag
                        // leaves it null; a bare "42" takes the first correlation.
                        if (tag != "")
                        {
                            myps.CurrentCorrelazione = myps.InfoCorrelazioni.Where(x => x.Tag == tag).FirstOrDefault();
                        }
                        else
                        {
                            myps.CurrentCorrelazione = myps.InfoCorrelazioni.ElementAt(0);
                        }
                    }

                    // Products without a chosen correlation are skipped. If an id appears twice,
                    // the same object is added twice, and CurrentCorrelazione keeps the value from
                    // the later entry.
                    if (myps.CurrentCorrelazione != null)
                    {
                        App.storeViewModel.FormatiCorrelati.Add(myps);
                    }
                }
            }

            return App.storeViewModel.FormatiCorrelati.Count ;
        }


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

            DoubleAnimation Animation = new DoubleAnimation();
            Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            Animation.From = 0.5;
            Animation.To = 1;

            element.BeginAnimation(OpacityProperty, opacityAnimation);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, Animation);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, Animation);
        }

        
        private void hiddenSuggerimento(FrameworkElement element)
        {
            ((FrameworkElement)element.Parent).Visibility = Visibility.Hidden;
            element.Opacity = 0;
        }
 

        /// <summary>
        /// Parents that are not Grids leave the control unattached. The thread pauses for 500 ms,
        /// and only id 0 shows the inset. Always returns true.
        /// </summary>
        public bool OpenBoxCorrelati(int id, FrameworkElement Padre)
        {
            if (Padre is Grid)
            {
                ((Grid)Padre).Children.Add(this);
                Grid.SetRowSpan(this, 100);
            }
            System.Threading.Thread.Sleep(500);
            if (id == 0)
                showSuggerimento(this.gridInserto);
            return true;
        }


        /// <summary>
        /// Removal happens before the event, so only direct handlers on this control see it.
        /// </summary>
        private void NoGrazie_Click(object sender, RoutedEventArgs e)
        {
            Dispose();
            if (ClickEventCorrelatiNoGrazie != null)
            {
                RaiseEvent(new RoutedEventArgs(ClickEventCorrelatiNoGrazie));
            }
        }

        /// <summary>
        /// The cast requires the control to be inside a Grid, as OpenBoxCorrelati arranges.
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
            TorvoLin.Store2.Services.TServices.OpenBrowser(false, "libri/info/gold.aspx");
        }


        /// <summary>
        /// The clicked element's DataContext, the related format it is bound to, travels as the
        /// event's Source.
        /// </summary>
        private void Aggiungi_Al_Carrello_Click(object sender, RoutedEventArgs e)
        {
            Dispose();
            if (ClickEventCorrelatiCreaOra != null)
            {
                // Handlers must read e.Source for the item, since sender is this control.
                RaiseEvent(new RoutedEventArgs(ClickEventCorrelatiCreaOra) { Source = ((Control)sender).DataContext });
            }
        }
    }
}
