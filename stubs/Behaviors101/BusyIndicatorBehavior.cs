// Stand-in for Behaviors101.BusyIndicatorBehavior of the absent Behaviors101 assembly: an attached
// state that shows a spinning wheel (and the message, if any) over an element while it is busy.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Behaviors101
{
    public static class BusyIndicatorBehavior
    {
        public static readonly DependencyProperty BusyStateProperty =
            DependencyProperty.RegisterAttached("BusyState", typeof(InfoProgress), typeof(BusyIndicatorBehavior),
                new PropertyMetadata(null, OnBusyStateChanged));

        /// <summary>
        /// The adorner currently shown on an element, so the next state can take it away.
        /// </summary>
        private static readonly DependencyProperty AdornerProperty =
            DependencyProperty.RegisterAttached("Adorner", typeof(BusyAdorner), typeof(BusyIndicatorBehavior));

        public static InfoProgress GetBusyState(UIElement element)
        {
            return (InfoProgress)element.GetValue(BusyStateProperty);
        }

        public static void SetBusyState(this UIElement element, InfoProgress value)
        {
            element.SetValue(BusyStateProperty, value);
        }

        private static void OnBusyStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Apply((UIElement)d);
        }

        private static void Apply(UIElement element)
        {
            var shown = (BusyAdorner)element.GetValue(AdornerProperty);
            if (shown != null)
            {
                AdornerLayer oldLayer = AdornerLayer.GetAdornerLayer(element);
                if (oldLayer != null)
                {
                    oldLayer.Remove(shown);
                }
                element.ClearValue(AdornerProperty);
            }

            InfoProgress state = GetBusyState(element);
            if (state == null || !state.IsBusy)
            {
                return;
            }

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
            {
                // Not in a window yet: show it once the element is loaded.
                var fe = element as FrameworkElement;
                if (fe != null)
                {
                    RoutedEventHandler onLoaded = null;
                    onLoaded = (s, a) =>
                    {
                        fe.Loaded -= onLoaded;
                        Apply(fe);
                    };
                    fe.Loaded += onLoaded;
                }
                return;
            }

            var adorner = new BusyAdorner(element, state);
            layer.Add(adorner);
            element.SetValue(AdornerProperty, adorner);
        }

        private sealed class BusyAdorner : Adorner
        {
            private readonly Grid content;

            public BusyAdorner(UIElement adorned, InfoProgress state)
                : base(adorned)
            {
                IsHitTestVisible = state.IsModal;
                content = new Grid();
                if (state.IsModal)
                {
                    content.Background = new SolidColorBrush(Color.FromArgb(0x60, 0xFF, 0xFF, 0xFF));
                }

                var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                var wheel = new Ellipse
                {
                    Width = 16,
                    Height = 16,
                    StrokeThickness = 3,
                    Stroke = new LinearGradientBrush(Colors.SteelBlue, Colors.Transparent, 0),
                    RenderTransformOrigin = new Point(0.5, 0.5)
                };
                var turn = new RotateTransform();
                wheel.RenderTransform = turn;
                turn.BeginAnimation(RotateTransform.AngleProperty,
                    new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever });
                panel.Children.Add(wheel);
                if (state.Message.Length > 0)
                {
                    panel.Children.Add(new TextBlock { Text = state.Message, Margin = new Thickness(0, 4, 0, 0), HorizontalAlignment = HorizontalAlignment.Center });
                }
                content.Children.Add(panel);
                AddVisualChild(content);
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            protected override Visual GetVisualChild(int index)
            {
                return content;
            }

            protected override Size MeasureOverride(Size constraint)
            {
                content.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                content.Arrange(new Rect(finalSize));
                return finalSize;
            }
        }
    }
}
