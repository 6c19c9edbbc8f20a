// Stand-in for SplitContainer.SplitContainer of the absent SplitContainer assembly: a panel that
// lays its first child in a pane SplitterDistance pixels wide (Horizontal) or high (Vertical) and
// its second child in the rest.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SplitContainer
{
    public class SplitContainer : Panel
    {
        public static readonly DependencyProperty SplitterDistanceProperty =
            DependencyProperty.Register("SplitterDistance", typeof(SplitterDistance), typeof(SplitContainer),
                new FrameworkPropertyMetadata(new SplitterDistance(200), FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SplitContainer),
                new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public SplitterDistance SplitterDistance
        {
            get { return (SplitterDistance)GetValue(SplitterDistanceProperty); }
            set { SetValue(SplitterDistanceProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private Rect[] Panes(Size size)
        {
            bool h = Orientation == Orientation.Horizontal;
            double total = h ? size.Width : size.Height;
            double first = SplitterDistance == null ? total / 2 : SplitterDistance.Value;
            if (double.IsInfinity(total) || double.IsNaN(total))
                total = first;
            first = Math.Max(0, Math.Min(first, total));
            double rest = Math.Max(0, total - first);
            return h
                ? new[] { new Rect(0, 0, first, size.Height), new Rect(first, 0, rest, size.Height) }
                : new[] { new Rect(0, 0, size.Width, first), new Rect(0, first, size.Width, rest) };
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Rect[] panes = Panes(availableSize);
            double w = 0, hgt = 0;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement c = InternalChildren[i];
                c.Measure(i < 2 ? panes[i].Size : new Size(0, 0));
                if (Orientation == Orientation.Horizontal) { w += c.DesiredSize.Width; hgt = Math.Max(hgt, c.DesiredSize.Height); }
                else { hgt += c.DesiredSize.Height; w = Math.Max(w, c.DesiredSize.Width); }
            }
            return new Size(double.IsInfinity(availableSize.Width) ? w : availableSize.Width,
                            double.IsInfinity(availableSize.Height) ? hgt : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect[] panes = Panes(finalSize);
            for (int i = 0; i < InternalChildren.Count; i++)
                InternalChildren[i].Arrange(i < 2 ? panes[i] : new Rect());
            return finalSize;
        }
    }

    /// <summary>Size in pixels of the first pane of a SplitContainer.</summary>
    public class SplitterDistance
    {
        public SplitterDistance(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }
    }
}
