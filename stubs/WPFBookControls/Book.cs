// Stand-in for BookControls.Book of the absent WPFBookControls assembly: an items control that shows
// its items as the sheets of an open book (sheet 0: item 0 on the right; sheet n: items 2n-1 and 2n)
// and turns the sheets with a short fade instead of the page-curl animation.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BookControls
{
    public class Book : ItemsControl
    {
        public static readonly DependencyProperty CurrentSheetIndexProperty =
            DependencyProperty.Register("CurrentSheetIndex", typeof(int), typeof(Book),
                new FrameworkPropertyMetadata(0, (d, e) => ((Book)d).RefreshSheet(), (d, v) => ((Book)d).CoerceSheet((int)v)));

        private readonly ContentPresenter left = new ContentPresenter();
        private readonly ContentPresenter right = new ContentPresenter();
        private readonly Grid sheet = new Grid();

        public Book()
        {
            sheet.ColumnDefinitions.Add(new ColumnDefinition());
            sheet.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(right, 1);
            sheet.Children.Add(left);
            sheet.Children.Add(right);
            Template = new ControlTemplate(typeof(Book));
            AddVisualChild(sheet);
        }

        public int CurrentSheetIndex
        {
            get { return (int)GetValue(CurrentSheetIndexProperty); }
            set { SetValue(CurrentSheetIndexProperty, value); }
        }

        /// <summary>Number of items (pages) in the book.</summary>
        public int GetItemsCount()
        {
            return Items.Count;
        }

        /// <summary>
        /// Both fromTop and the page-curl animation are missing from this stub: it ignores fromTop,
        /// whereas the real Book uses it to choose the corner of the page the curl starts from.
        /// </summary>
        public void AnimateToNextPage(bool fromTop, int duration)
        {
            Turn(CurrentSheetIndex + 1, duration);
        }

        public void AnimateToPreviousPage(bool fromTop, int duration)
        {
            Turn(CurrentSheetIndex - 1, duration);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException("index");
            return sheet;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            sheet.Measure(constraint);
            return sheet.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            sheet.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            CoerceValue(CurrentSheetIndexProperty);
            RefreshSheet();
        }

        private int CoerceSheet(int value)
        {
            int last = Items.Count / 2;
            if (value > last) value = last;
            if (value < 0) value = 0;
            return value;
        }

        private void Turn(int index, int duration)
        {
            int target = CoerceSheet(index);
            if (target == CurrentSheetIndex)
                return;
            CurrentSheetIndex = target;
            DoubleAnimation fade = new DoubleAnimation(0.2, 1, new Duration(TimeSpan.FromMilliseconds(Math.Max(0, duration))));
            fade.Completed += (s, e) => OnSheetTurned();
            sheet.BeginAnimation(OpacityProperty, fade);
        }

        /// <summary>Called once a turn of the sheets is done.</summary>
        protected virtual void OnSheetTurned()
        {
        }

        private void RefreshSheet()
        {
            int s = CurrentSheetIndex;
            left.Content = null;
            right.Content = null;
            left.ContentTemplate = ItemTemplate;
            right.ContentTemplate = ItemTemplate;
            int l = 2 * s - 1;
            int r = 2 * s;
            if (l >= 0 && l < Items.Count)
                left.Content = Items[l];
            if (r < Items.Count)
                right.Content = Items[r];
        }
    }
}
