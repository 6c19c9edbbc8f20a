/*
 * Adds rubber-band selection to a WPF ListBox through the attached property Enabled: dragging with
 * the left button draws a translucent rectangle and selects every realized item container it
 * touches. Each enabled ListBox gets one ListBoxSelector. Once the ListBox is loaded, the selector
 * finds its ScrollContentPresenter, puts a SelectionAdorner on it and hooks the mouse events.
 * Mouse down starts a drag, and mouse move updates the rectangle and lets AutoScroller scroll
 * while the pointer is outside the content. Mouse up ends the drag. AutoScroller reports each
 * scroll in pixels, so the drag anchor and ItemsControlSelector's previous rectangle move with the
 * content. Unloading tears the wiring down, and the next Loaded event rebuilds it.
 */
namespace EsploraFoto
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Collections.Generic;

    public sealed class ListBoxSelector
    {
        /// <summary>
        /// Defaults to false. Only a change of value reaches IsEnabledChangedCallback, so setting
        /// true twice creates one selector.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached(
            "Enabled", typeof(bool),
            typeof(ListBoxSelector),
            new UIPropertyMetadata(false, IsEnabledChangedCallback));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }


        private static void IsEnabledChangedCallback(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Setting Enabled on anything other than a ListBox has no effect.
            var listBox = d as ListBox;
            if (listBox != null)
            {
                if ((bool)e.NewValue)
                {
                    // Single mode would allow only one selected item, so it is widened to
                    // Extended. Multiple and Extended are left as they are, and disabling does not
                    // restore the earlier mode.
                    if (listBox.SelectionMode == SelectionMode.Single)
                        listBox.SelectionMode = SelectionMode.Extended;

                    // Dictionary.Add throws if this ListBox already has an entry.
                    attachedControls.Add(listBox, new ListBoxSelector(listBox));
                }
                else
                {
                    ListBoxSelector selector;
                    // The entry can be missing while the property is still true, after an Unloaded
                    // event. Then nothing is unhooked here, and the selector's pending Loaded
                    // handler detaches itself on the next load because GetEnabled returns false.
                    if (attachedControls.TryGetValue(listBox, out selector))
                    {
                        attachedControls.Remove(listBox);
                        listBox.Unloaded -= selector.OnListBoxUnloaded;
                        listBox.Loaded -= selector.OnListBoxLoaded;
                        selector.UnRegister();
                    }
                }
            }

        }

        /// <summary>
        /// Keeps each selector reachable while its ListBox is enabled and not unloaded, so the
        /// disable path can find the instance to unregister.
        /// </summary>
        private static readonly Dictionary<ListBox, ListBoxSelector> attachedControls =
                new Dictionary<ListBox, ListBoxSelector>();


        /// <summary>
        /// Breadth-first search of the visual tree, starting at reference itself. It returns the
        /// match nearest the root, or null when there is none, for example before the template is
        /// applied.
        /// </summary>
        static T FindChild<T>(DependencyObject reference) where T : class
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(reference);

            while (queue.Count > 0)
            {
                var current = queue.Dequeue();

                var child = current as T;
                if (child != null)
                    return child;

                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                    queue.Enqueue(VisualTreeHelper.GetChild(current, i));

            }

            return default(T);
        }


        /// <summary>
        /// The Unloaded handler is attached at once, and registration waits for Loaded if the
        /// ListBox is not loaded yet.
        /// </summary>
        private ListBoxSelector(ListBox listBox)
        {
            this.listBox = listBox;
            this.listBox.Unloaded += OnListBoxUnloaded;
            if (this.listBox.IsLoaded)
                Register();
            else
                this.listBox.Loaded +=
                    OnListBoxLoaded;
        }

        private readonly ListBox listBox;

        /// <summary>
        /// Null while not registered; OnListBoxUnloaded checks it to know whether there is anything
        /// to tear down.
        /// </summary>
        private ScrollContentPresenter scrollContent;
        private SelectionAdorner selectionRect;
        private AutoScroller autoScroller;

        private ItemsControlSelector selector;

        private bool mouseCaptured;
        /// <summary>
        /// Drag anchor, in presenter coordinates, taken at mouse down; end is the latest pointer
        /// position in the same coordinates.
        /// </summary>
        private Point start;
        private Point end;

        /// <summary>
        /// Returns false when the template has not yet produced a ScrollContentPresenter, so the
        /// caller keeps waiting for a later Loaded event.
        /// </summary>
        private bool Register()
        {
            scrollContent = FindChild<ScrollContentPresenter>(listBox);
            if (scrollContent != null)
            {
                // AutoScroller and ItemsControlSelector are created anew on each registration, so
                // no drag state carries over an unload.
                autoScroller = new AutoScroller(listBox);
                autoScroller.OffsetChanged +=
                    OnOffsetChanged;

                selectionRect = new SelectionAdorner(scrollContent);
                scrollContent.AdornerLayer.Add(selectionRect);

                selector = new ItemsControlSelector(listBox);

                listBox.PreviewMouseLeftButtonDown +=
                    OnPreviewMouseLeftButtonDown;
                listBox.MouseLeftButtonUp +=
                    OnMouseLeftButtonUp;
                listBox.MouseMove +=
                    OnMouseMove;
            }

            return scrollContent != null;
        }

        /// <summary>
        /// Removes the mouse handlers but leaves the adorner in the adorner layer;
        /// OnListBoxUnloaded removes it separately.
        /// </summary>
        private void UnRegister()
        {
            StopSelection();
            listBox.PreviewMouseLeftButtonDown -=
                    OnPreviewMouseLeftButtonDown;
            listBox.MouseLeftButtonUp -=
                    OnMouseLeftButtonUp;
            listBox.MouseMove -=
                    OnMouseMove;
            autoScroller.UnRegister();
        }

        private void OnListBoxLoaded(
            object sender,
            EventArgs e)
        {
            ListBoxSelector current;
            // Detaches this instance when the property has been turned off meanwhile, or when
            // another selector now owns the ListBox in the map, so a stale instance never
            // registers beside the current one.
            if (!GetEnabled(listBox) ||
                    (attachedControls.TryGetValue(listBox, out current) && current != this))
            {
                listBox.Loaded -= OnListBoxLoaded;
                listBox.Unloaded -= OnListBoxUnloaded;
                return;
            }
            // Restores the map entry that OnListBoxUnloaded removed.
            attachedControls[listBox] = this;
            // If the template is still missing, the handler stays attached so the next Loaded
            // event tries again.
            if (Register())
                listBox.Loaded -=
                    OnListBoxLoaded;
        }

        private void OnListBoxUnloaded(
            object sender,
            RoutedEventArgs e)
        {
            // The map entry and the registration are dropped while the ListBox is out of the
            // tree, and restored by the next Loaded event.
            ListBoxSelector current;
            if (attachedControls.TryGetValue(listBox, out current) && current == this)
                attachedControls.Remove(listBox);
            if (scrollContent != null)
            {
                mouseCaptured = false;
                UnRegister();
                scrollContent.AdornerLayer.Remove(selectionRect);
                scrollContent = null;
            }
            // Removing before adding keeps exactly one subscription, even when the handler was
            // still attached after a failed Register.
            listBox.Loaded -= OnListBoxLoaded;
            listBox.Loaded += OnListBoxLoaded;
        }

        private void OnOffsetChanged(
            object sender,
            OffsetChangedEventArgs e)
        {
            // previousArea moves by the same amount, so items that were inside the rectangle
            // before the scroll are compared at their new place.
            selector.Scroll(e.HorizontalChange, e.VerticalChange);

            UpdateSelection();
        }

        private void OnMouseLeftButtonUp(
            object sender,
            MouseButtonEventArgs e)
        {
            // Ignored unless this selector started the drag.
            if (mouseCaptured)
            {
                mouseCaptured = false;
                // TryCaptureMouse gave the capture to scrollContent, so it is released there.
                scrollContent.ReleaseMouseCapture();

                StopSelection();
            }
        }

        private void OnMouseMove(
            object sender,
            MouseEventArgs e)
        {
            if (mouseCaptured)
            {
                // Positions outside the presenter, negative or too large, are kept, because
                // AutoScroller uses them to choose the scroll direction.
                end = e.GetPosition(scrollContent);

                autoScroller.Update(end);

                UpdateSelection();
            }
        }

        private void OnPreviewMouseLeftButtonDown(
            object sender,
            MouseButtonEventArgs e)
        {
            var location = e.GetPosition(scrollContent);

            // Only presses inside the presenter's own area start a drag; its right and bottom
            // edges are excluded.
            if (location.X >= 0 && location.X < scrollContent.ActualWidth &&
                    location.Y >= 0 && location.Y < scrollContent.ActualHeight)
            {
                mouseCaptured = TryCaptureMouse(e);
                if (mouseCaptured)
                    StartSelection(location);
            }
        }

        private bool TryCaptureMouse(
            MouseButtonEventArgs e)
        {
            var position = e.GetPosition(scrollContent);
            var hit = scrollContent.InputHitTest(position) as UIElement;

            if (hit != null)
            {
                // The press is raised again as a plain MouseDown on the element under the pointer,
                // so that element gets its usual handling before any drag starts.
                var args =
                    new MouseButtonEventArgs(
                        e.MouseDevice,
                        e.Timestamp,
                        MouseButton.Left,
                        e.StylusDevice);
                args.RoutedEvent = Mouse.MouseDownEvent;
                args.Source = e.Source;
                hit.RaiseEvent(args);

                // After that event, the drag continues only if the ListBox holds the mouse
                // capture; any other owner, or none, means no rectangle is started.
                if (Mouse.Captured != listBox)
                    return false;
            }

            // Capture moves to the presenter, whose coordinates all later positions use. When
            // nothing was hit, this is the only check.
            return scrollContent.CaptureMouse();
        }

        private void StopSelection()
        {
            // Disabling the adorner redraws it without a rectangle, and disabling AutoScroller
            // stops its timer and clears its offset.
            selectionRect.IsEnabled = false;
            autoScroller.IsEnabled = false;
        }

        private void StartSelection(Point location)
        {
            listBox.Focus();

            start = location;
            end = location;

            // Without Ctrl or Shift, the previous selection is cleared; with either key held, the
            // rectangle adds to it.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0
                    && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
                listBox.SelectedItems.Clear();

            // A zero previous rectangle means no item is deselected on the first update.
            selector.Reset();

            // The first update uses a zero-size rectangle at the click point, before the adorner
            // is shown.
            UpdateSelection();

            selectionRect.IsEnabled = true;
            // Enabling here resets the scroll offset to zero, so the anchor counts only the
            // scrolling since this press.
            autoScroller.IsEnabled = true;
        }

        private void UpdateSelection()
        {
            // The anchor moves with the content: with start (10, 50) and 30 pixels scrolled down,
            // it becomes (10, 20), and it may lie outside the presenter.
            var targetStart = autoScroller.TranslatePoint(start);

            // Min and Abs normalize the rectangle so that dragging up or left works; anchor (100,
            // 80) and pointer (40, 20) give left 40, top 20 and a size of 60 by 60.
            var left = Math.Min(targetStart.X, end.X);
            var top = Math.Min(targetStart.Y, end.Y);
            var width = Math.Abs(end.X - targetStart.X);
            var height = Math.Abs(end.Y - targetStart.Y);

            var area = new Rect(left, top, width, height);
            selectionRect.SelectionArea = area;

            // ItemsControlSelector measures containers relative to the ListBox, so the rectangle
            // is moved from presenter coordinates into ListBox coordinates.
            var innerTopLeft =
                scrollContent.TranslatePoint(
                    area.TopLeft,
                    listBox);
            var innerBottomRidht =
                scrollContent.TranslatePoint(
                    area.BottomRight,
                    listBox);
            selector.UpdateSelection(
                new Rect(
                    innerTopLeft,
                    innerBottomRidht));
        }

        /// <summary>
        /// Tracks how far the content has scrolled since the drag began, and scrolls one line at a
        /// time while the pointer stays outside the presenter.
        /// </summary>
        private sealed class AutoScroller
        {
            public AutoScroller(ItemsControl itemsControl)
            {
                if (itemsControl == null)
                    throw new ArgumentNullException("itemsControl");

                this.itemsControl = itemsControl;
                scrollViewer =
                    FindChild<ScrollViewer>(itemsControl);
                scrollViewer.ScrollChanged +=
                    OnScrollChanged;
                scrollContent =
                    FindChild<ScrollContentPresenter>(
                        scrollViewer);

                autoScroll.Tick +=
                    (d, e) => { PreformScroll(); };
                // The timer interval follows the system keyboard repeat speed.
                autoScroll.Interval =
                    TimeSpan.FromMilliseconds(GetRepeatRate());
            }

            public event EventHandler<OffsetChangedEventArgs> OffsetChanged;

            public bool IsEnabled
            {
                get { return isEnabled; }
                set
                {
                    // Any change, on or off, stops the timer and clears the offset; setting the
                    // same value does nothing.
                    if (isEnabled != value)
                    {
                        isEnabled = value;
                        autoScroll.IsEnabled = false;
                        offset = default(Point);
                    }
                }
            }

            public Point TranslatePoint(Point point)
            {
                // Subtracting the offset maps a point taken at drag start onto where that content
                // is now.
                return new Point(
                    point.X - offset.X,
                    point.Y - offset.Y);
            }

            public void UnRegister()
            {
                scrollViewer.ScrollChanged -=
                OnScrollChanged;
            }

            public void Update(Point mouse)
            {
                this.mouse = mouse;
                // While the timer runs, the stored position is used at the next tick; otherwise a
                // scroll is tried at once, and the timer starts if it scrolled.
                if (!autoScroll.IsEnabled)
                    PreformScroll();
            }

            private static int GetRepeatRate()
            {
                // SystemParameters.KeyboardSpeed ranges from 0 to 31. That gives 400 ms at 0, 400
                // − 367 = 33 ms at 31, and 400 − 177 = 223 ms at 15.
                return 400 - (int)(SystemParameters.KeyboardSpeed * (400.0 - 33) / (31 - 0));
            }

            /// <summary>
            /// Adds the height and vertical margins of the containers from startIndex up to, but
            /// not including, endIndex; containers that are not realized add 0. The loop stops on
            /// equality, so startIndex must not exceed endIndex, which OnScrollChanged ensures.
            /// </summary>
            private double CalculateOffset(
                int startIndex,
                int endIndex)
            {
                double result = 0;

                for (var i = startIndex; i != endIndex; i++)
                {
                    var child =
                        itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                    if (child != null)
                    {
                        result += child.ActualHeight;
                        result += child.Margin.Top + child.Margin.Bottom;
                    }
                }

                return result;
            }

            private void OnScrollChanged(
                object sender,
                ScrollChangedEventArgs e)
            {
                // Scroll changes while no drag is running are ignored, since each drag starts from
                // a zero offset.
                if (IsEnabled)
                {
                    var horizantaolChange = e.HorizontalChange;
                    var verticalChange = e.VerticalChange;

                    // In item-based scrolling, VerticalChange counts items rather than pixels, so
                    // it is converted through container heights.
                    if (scrollViewer.CanContentScroll)
                    {
                        if (e.VerticalChange < 0)
                        {
                            // Scrolling up from offset 5 to 3 gives a change of −2, start 3 and
                            // end 5, and the summed height of items 3 and 4 is negated.
                            var startIndex = (int)e.VerticalOffset;
                            var endIndex =
                                (int)(e.VerticalOffset - e.VerticalChange);

                            verticalChange =
                                -CalculateOffset(startIndex, endIndex);
                        }
                        else
                        {
                            // Scrolling down from 3 to 5 gives start 3 and end 5, and the summed
                            // height of items 3 and 4 is used as is.
                            var startIndex =
                                (int)(e.VerticalOffset - e.VerticalChange);
                            var endIndex = (int)e.VerticalOffset;

                            verticalChange =
                                CalculateOffset(startIndex, endIndex);
                        }
                    }

                    // The horizontal change is used as reported.
                    offset.X += horizantaolChange;
                    offset.Y += verticalChange;

                    var handler = OffsetChanged;
                    if (handler != null)
                        handler(this,
                            new OffsetChangedEventArgs(
                                horizantaolChange,
                                verticalChange));
                }
            }

            private void PreformScroll()
            {
                var scrolled = false;

                // Each axis scrolls at most one line per call; a pointer inside the presenter
                // causes no scroll.
                if (mouse.X > scrollContent.ActualWidth)
                {
                    scrollViewer.LineRight();
                    scrolled = true;
                }
                else if (mouse.X < 0)
                {
                    scrollViewer.LineLeft();
                    scrolled = true;
                }

                if (mouse.Y > scrollContent.ActualHeight)
                {
                    scrollViewer.LineDown();
                    scrolled = true;
                }
                else if (mouse.Y < 0)
                {
                    scrollViewer.LineUp();
                    scrolled = true;
                }

                // The timer keeps running only while a call scrolled, so it stops once the pointer
                // is back inside.
                autoScroll.IsEnabled = scrolled;
            }

            readonly DispatcherTimer autoScroll =
                new DispatcherTimer();
            bool isEnabled;

            private readonly ItemsControl itemsControl;
            private readonly ScrollViewer scrollViewer;
            private readonly ScrollContentPresenter scrollContent;

            private Point offset;
            private Point mouse;
        }

        private sealed class SelectionAdorner : Adorner
        {
            public SelectionAdorner(UIElement parent)
                : base(parent)
            {
                // Not hit-testable, so the rectangle never takes mouse input from the items under
                // it.
                this.IsHitTestVisible = false;

                // OnRender checks IsEnabled, so any change must trigger a redraw to show or hide
                // the rectangle.
                IsEnabledChanged +=
                    (d, e) => { InvalidateVisual(); };
            }

            public Rect SelectionArea
            {
                get { return selectionRect; }
                set
                {
                    selectionRect = value;
                    InvalidateVisual();
                }
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                base.OnRender(drawingContext);

                if (IsEnabled)
                {
                    // Guidelines half a pixel off the edges snap the 1-pixel border to device
                    // pixels instead of spreading it over two.
                    var x =
                        new double[] { 
                        SelectionArea.Left + 0.5, 
                        SelectionArea.Right + 0.5 
                    };
                    var y =
                        new double[] { 
                        SelectionArea.Top + 0.5, 
                        SelectionArea.Bottom + 0.5 
                    };

                    drawingContext.PushGuidelineSet(
                        new GuidelineSet(x, y));

                    // System brushes are frozen, so a clone is made before lowering its opacity.
                    var fill =
                        SystemColors.HighlightBrush.Clone();
                    fill.Opacity = 0.4;

                    drawingContext.DrawRectangle(
                        fill,
                        new Pen(
                            SystemColors.HighlightBrush,
                            1),
                        SelectionArea);
                }
            }

            private Rect selectionRect;
        }

        /// <summary>
        /// Sets IsSelected on item containers from the rectangle, and remembers the last rectangle
        /// so that items it leaves are deselected.
        /// </summary>
        private sealed class ItemsControlSelector
        {
            public ItemsControlSelector(ItemsControl itemsControl)
            {
                if (itemsControl == null)
                    throw new ArgumentNullException("itemsControl");

                this.itemsControl = itemsControl;
            }

            public void Reset()
            {
                previousArea = default(Rect);
            }

            public void Scroll(double x, double y)
            {
                // Moves the remembered rectangle against the scroll so it keeps covering the same
                // content.
                previousArea.Offset(-x, -y);
            }

            public void UpdateSelection(
                Rect area)
            {
                var count = itemsControl.Items.Count;

                for (var i = 0; i < count; i++)
                {
                    // Only realized containers are tested; with virtualization, items whose
                    // containers were discarded are neither selected nor deselected.
                    var child =
                        itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;

                    if (child != null)
                    {
                        var position = child.TranslatePoint(new Point(0, 0), itemsControl);
                        var childArea =
                            new Rect(
                                position.X,
                                position.Y,
                                child.ActualWidth,
                                child.ActualHeight);

                        // Touching the rectangle selects an item. An item that touched the
                        // previous rectangle but not this one is deselected, and items outside
                        // both, such as those kept with Ctrl, stay as they were.
                        if (childArea.IntersectsWith(area))
                            Selector.SetIsSelected(child, true);
                        else if (childArea.IntersectsWith(previousArea))
                            Selector.SetIsSelected(child, false);
                    }
                }

                previousArea = area;
            }

            private readonly ItemsControl itemsControl;
            private Rect previousArea;
        }


        /// <summary>
        /// Carries pixel scroll amounts from AutoScroller to ListBoxSelector.
        /// </summary>
        private sealed class OffsetChangedEventArgs : EventArgs
        {
            private readonly double horizontal;
            private readonly double vertical;

            internal OffsetChangedEventArgs(
                double horizontal,
                double vertical)
            {
                this.horizontal = horizontal;
                this.vertical = vertical;
            }

            public double HorizontalChange
            {
                get { return horizontal; }
            }

            public double VerticalChange
            {
                get { return vertical; }
            }
        }
    }
}
