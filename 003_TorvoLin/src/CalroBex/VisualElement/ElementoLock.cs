/*
 * Draws a gray Border on a Canvas over a given area, with dropping turned off. Once loaded, it
 * fills itself with a centered "add page" button if its left edge is past 10. The button calls
 * ObjectManager.addPage when that delegate is set. The Rect constructor must set LeftPosition
 * before Loaded fires, because the check only runs at load time.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace CalroBex.VisualElement
{
    public class ElementoLock : Border
    {
        public Int32 LeftPosition { get; set; }

        public ElementoLock()
        {
            Loaded += new RoutedEventHandler(ElementoLock_Loaded);

        }

        void ElementoLock_Loaded(object sender, RoutedEventArgs e)
        {
            // LeftPosition is Area.X truncated, so X 10.9 gives 10 and no button, while 11.2 gives
            // 11 and a button.
            if (LeftPosition > 10)
            {
                Grid griglia = new Grid();
                Button b = new Button();
                b.VerticalAlignment = VerticalAlignment.Center;
                b.HorizontalAlignment = HorizontalAlignment.Center;
                // For a 600×800 border the button gets Height 75 and Width 200; the minimums of 30
                // and 120 only apply to smaller borders.
                b.Height = this.Width/8;
                b.Width = this.Height/4;
                b.MinHeight = 30;
                b.MinWidth = 120;
                Viewbox viewBox = new Viewbox();
                viewBox.Margin=new Thickness(4);
                TextBlock text=new TextBlock();
                text.Text="Aggiungi nuova pagina";
                viewBox.Child = text;
                b.Content = viewBox;
                b.Click += new RoutedEventHandler(b_Click);
                griglia.Children.Add(b);
                this.Child = griglia;
            }
        }

        /// <summary>
        /// Chaining to the parameterless constructor is what attaches the Loaded handler.
        /// </summary>
        public ElementoLock(Rect Area) : this()
        {
            this.AllowDrop = false;
            this.Width = Area.Width;
            this.Height = Area.Height;
            Canvas.SetLeft(this, Area.X);
            Canvas.SetTop(this, Area.Y);
            this.Background = new SolidColorBrush(Colors.Gray);
            LeftPosition = ((Int32)Math.Truncate(Area.X));

        }

        void ElementoLock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        void b_Click(object sender, RoutedEventArgs e)
        {
            if (ObjectManager.addPage != null) ObjectManager.addPage();
        }


    }
}
