using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;

namespace TorteNex
{
    public partial class RadialColorGradient : UserControl
    {
        /// <summary>
        /// This value is remember what ellipse color has just clicked on it.
        /// </summary>
        private Ellipse currentEllipse;

        /// <summary>
        /// This value is rememeber the current mouse positin in this control coordinate.
        /// </summary>
        private Point p;

        /// <summary>
        /// The point of angular gradient control is mouse down.
        /// </summary>
        private Point pAngle;

        /// <summary>
        /// The initial vector of mouse down.
        /// </summary>
        private Vector startVector;

        /// <summary>
        /// This value identify the initial angle of gradient control handler.
        /// </summary>
        double initiaangle;

        /// <summary>
        /// This constructor initialize the user control.
        /// </summary>
        public RadialColorGradient()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This Brush describe the current radial gradient that user has created.
        /// </summary>
        public Brush RadialGradient { get; set; }

        /// <summary>
        /// Colore di gradiente Radiale
        /// </summary>
        private void currentEllipseRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps move events coming to this stop while the pointer leaves its 12-pixel
            // area during a drag.
            Mouse.Capture((Ellipse)sender);
            p = e.GetPosition(radptEllipse);
            currentEllipse = (Ellipse)sender;
            // Focus is needed so KeyDown on this control receives Delete.
            Keyboard.Focus(this);
            e.Handled = true;
        }

        /// <summary>
        /// Release the mouse capture of the color gradient ellipse.
        /// </summary>
        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            e.Handled = true;
        }

        /// <summary>
        /// Move the selectd gradient color ellipse to new location.
        /// </summary>
        private void EllipseRad_MouseMove(object sender, MouseEventArgs e)
        {
            // Only the stop holding capture moves, so hovering over other stops does nothing.
            if (Mouse.Captured != (Ellipse)sender)
            {
                return;
            }

            double x = Canvas.GetLeft((Ellipse)sender);
            x -= p.X - e.GetPosition(radptEllipse).X;
            // The anchor is updated before the range checks, so pointer travel past an edge is
            // dropped rather than saved up for the return trip.
            p = e.GetPosition(radptEllipse);

            // 218 is the 230-wide track minus the 12-pixel stop, so a stop is never dragged past
            // either edge.
            if (x > 218)
            {
                return;
            }

            if (x < 0)
            {
                return;
            }

            Canvas.SetLeft((Ellipse)sender, x);
            UpdateGradientRad();
            e.Handled = true;
        }

        /// <summary>
        /// Fill the gradient ellipse in gradient color Brush.
        /// </summary>
        private void RiempiRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Color c = colorDesign.SelectedColor;
            AddEllipseRad(c);
            UpdateGradientRad();
            e.Handled = true;
        }

        /// <summary>
        /// Remove the selected color gradient ellipse from canvas when user clicked delete button in keyboard.
        /// </summary>
        private void OpacityGradient_KeyDown(object sender, KeyEventArgs e)
        {
            if (currentEllipse != null)
            {
                if (e.Key == Key.Delete || e.Key == Key.Cancel)
                {
                    // After a removal currentEllipse still refers to the removed stop. Its Parent
                    // is then null, so pressing Delete again removes nothing.
                    Canvas parent = currentEllipse.Parent as Canvas;
                    if (parent != null)
                    {
                        parent.Children.Remove(currentEllipse);
                    }
                }

                UpdateGradientRad();
            }

            // Focus is cleared after every key, so deleting another stop needs a fresh click on
            // it.
            Keyboard.Focus(null);
        }

        /// <summary>
        /// This method update the gradient Brush when user move gradient ellipse and also add new ellipse to 
        /// gradient colors.
        /// </summary>
        private void UpdateGradientRad()
        {
            GradientStopCollection myGradientStopCollection = new GradientStopCollection();

            foreach (object child in radptEllipse.Children)
            {
                if (child is Ellipse)
                {
                    Ellipse el = (Ellipse)child;
                    double offset = Canvas.GetLeft(el);
                    // The offset is the stop's left edge as a share of the canvas width, rounded
                    // to two places. For example, 115 / 230 gives 0.5, and the rightmost stop at
                    // 218 gives 0.95, not 1.
                    offset = Math.Round(offset / radptEllipse.ActualWidth, 2);

                    // Clamped to the 0..1 range a gradient stop offset accepts.
                    if (offset < 0)
                        offset = 0;
                    if (offset > 1)
                        offset = 1;

                    // The cast holds because AddEllipseRad and colorDesign_ColorChanged only ever
                    // assign a SolidColorBrush fill.
                    myGradientStopCollection.Add(new GradientStop(((SolidColorBrush)el.Fill).Color, offset));
                }
            }

            // A new brush is built each time rather than editing the old one, so anything holding
            // the previous RadialGradient keeps the old gradient.
            RadialGradient = new RadialGradientBrush();
            ((RadialGradientBrush)RadialGradient).GradientStops = myGradientStopCollection;

            // Before Loaded the point maps have no centres yet, so the brush keeps its default
            // geometry. The radius map's centre is used directly as RadiusX and RadiusY.
            if (this.IsLoaded)
            {
                ((RadialGradientBrush)RadialGradient).RadiusX = radius.Center.X;
                ((RadialGradientBrush)RadialGradient).RadiusY = radius.Center.Y;
                ((RadialGradientBrush)RadialGradient).Center = inner.Center;
                ((RadialGradientBrush)RadialGradient).GradientOrigin = outher.Center;
            }

            anteprima.Fill = RadialGradient;
        }

        /// <summary>
        /// This method add new gradoemt ellipse to canvas.
        /// </summary>
        /// <param name="c">New ellipse Color.</param>
        private void AddEllipseRad(Color c)
        {
            double left = 2;
            if (currentEllipse != null)
            {
                left = Canvas.GetLeft(currentEllipse);
                // The new stop goes 6 to the right of the selected one. If that passes 218 it is
                // moved back 12 instead, so 218 becomes 224 and then 212.
                left = left + 6;

                if (left > 218)
                {
                    left = left - 12;
                }
            }

            currentEllipse = new Ellipse();
            currentEllipse.Width = currentEllipse.Height = 12;
            currentEllipse.Stroke = new SolidColorBrush(Colors.White);
            currentEllipse.StrokeThickness = 2;
            Canvas.SetLeft(currentEllipse, left);
            currentEllipse.Fill = new SolidColorBrush(c);
            // Preview events are used so the stop reacts before the events reach anything else.
            currentEllipse.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(currentEllipseRad_MouseLeftButtonDown);
            currentEllipse.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_MouseLeftButtonUp);
            currentEllipse.PreviewMouseMove += new MouseEventHandler(EllipseRad_MouseMove);

            radptEllipse.Children.Add(currentEllipse);
        }
        private void sldY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateGradientRad();
        }

        /// <summary>
        /// Initialize the user control gradient ellipse when user loaded this control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting these centres can raise CenterChanged, and radius_CenterChanged ignores it
            // until IsLoaded is true.
            radius.Center = new Point(.5, .5);
            inner.Center = new Point(.5, .5);
            outher.Center = new Point(.5, .5);

            radptEllipse.Children.Clear();
            AddEllipseRad(Colors.White);
            // AddEllipseRad always leaves currentEllipse pointing at the stop it just added, so
            // this moves that new stop. The second stop starts at 6 and is then placed at 218.
            Canvas.SetLeft(currentEllipse, 0);
            AddEllipseRad(Colors.Black);
            Canvas.SetLeft(currentEllipse, 218);
            UpdateGradientRad();
        }

        /// <summary>
        /// Update the gradient color Brush when user select new color.
        /// </summary>
        private void colorDesign_ColorChanged(object sender, EffectLibrary.colorpicker.EventArgs<Color> e)
        {
            if (currentEllipse != null)
            {
                currentEllipse.Fill = new SolidColorBrush(colorDesign.SelectedColor);
                UpdateGradientRad();
            }
        }

        /// <summary>
        /// Update the gradient color when user define new radial gradient region.
        /// </summary>
        private void radius_CenterChanged(object sender, EffectLibrary.pointMap.EventArgs<Point> e)
        {
            if (IsLoaded)
            {
                UpdateGradientRad();
            }
        }
    }
}
