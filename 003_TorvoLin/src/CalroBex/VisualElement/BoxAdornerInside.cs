using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using CalroBex.VisualElement;

namespace CalroBex.VisualElement
{
    /// <summary>
    /// Adorner drawn over one page item: four corner thumbs resize it, a delete thumb and an edit
    /// thumb start actions, and two labels show its height and width in millimetres.
    /// </summary>
    public class BoxAdornerInside : Adorner
    {
        // Resizing adorner uses Thumbs for visual elements.  
        // The Thumbs have built-in mouse input handling.
        Thumb topLeft;
        Thumb topRight;
        Thumb bottomLeft;
        Thumb bottomRight;
        Thumb editThumbs;
        Thumb DelThumbs;
        ContextMenu _Menu;
        public ContextMenu Menu
        {
            get { return _Menu; }
            set { _Menu = value; }
        }

        Label editRight;
        Label editBottom;
        double currentAngle;

        // To store and manage the adorner's visual children.
        VisualCollection visualChildren;
        double initialAngle;
        RotateTransform rotateTransform;
        Vector startVector;
        Point centerPoint;
        Canvas canvas;
        /// <summary>
        /// When left null, the delete and modify callbacks are taken from ObjectManager on first
        /// use and kept from then on.
        /// </summary>
        public DeleteElemento deleteFunction;
        public ModifiedElemento modifiedFunction;

        // Initialize the ResizingAdorner.
        public BoxAdornerInside(UIElement adornedElement, Style[] style, ControlTemplate[] Template)
            : base(adornedElement)
        {
            // The collection must exist before any BuildAdornerCorner call, because each built
            // child is added to it.
            visualChildren = new VisualCollection(this);


            // Call a helper method to initialize the Thumbs
            // with a customized cursors.
            BuildAdornerCorner(ref editRight, Cursors.SizeWE, Template[0]);
            // The arrays are indexed directly, so callers must pass at least two templates and
            // five styles; a shorter array throws IndexOutOfRangeException here.
            BuildAdornerCorner(ref editBottom, Cursors.SizeWE, Template[1]);
            // Index 0 is used for all four corner thumbs, and indexes 1 and 2 of the style array
            // are never read.
            BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE, style[0]);
            BuildAdornerCorner(ref topRight, Cursors.SizeNESW, style[0]);
            BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW, style[0]);
            BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE, style[0]);
            BuildAdornerCorner(ref editThumbs, Cursors.Hand, style[3]);
            BuildAdornerCorner(ref DelThumbs, Cursors.Hand, style[4]);
            // Attach delta event handlers for resizing.
            bottomLeft.DragDelta += new DragDeltaEventHandler(HandleBottomLeft);
            bottomRight.DragDelta += new DragDeltaEventHandler(HandleBottomRight);
            topLeft.DragDelta += new DragDeltaEventHandler(HandleTopLeft);
            topRight.DragDelta += new DragDeltaEventHandler(HandleTopRight);
            // PreviewMouseLeftButtonDown is used rather than Click because a Thumb is not a Button
            // and raises no Click event.
            editThumbs.PreviewMouseLeftButtonDown+=new MouseButtonEventHandler(editThumbs_PreviewMouseLeftButtonDown);


            DelThumbs.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(DelThumbs_PreviewMouseLeftButtonDown);
            // Both action thumbs start collapsed, so they are built and arranged but stay hidden
            // until something outside this constructor shows them.
            DelThumbs.Visibility = Visibility.Collapsed;
            editThumbs.Visibility = Visibility.Collapsed;

            // An unset minimum becomes 10% of the current rendered size; for example, an item 300
            // px high gets MinHeight 30. If the element has not been laid out yet, ActualHeight is
            // 0 and the minimum stays 0.
            if (((FrameworkElement)adornedElement).MinHeight == 0)
            {
                ((FrameworkElement)adornedElement).MinHeight = (((FrameworkElement)adornedElement)).ActualHeight * 10 / 100;
            }
            if (((FrameworkElement)adornedElement).MinWidth == 0)
            {
                (((FrameworkElement)adornedElement)).MinWidth = (((FrameworkElement)adornedElement)).ActualWidth * 10 / 100;
            }
        }
        private void moveAdorner_DragDelta(object sender, DragDeltaEventArgs e)
        {

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;

            if (adornedElement == null)
                return;


            // The change is capped so the element cannot go below its minimum; a positive change
            // larger than ActualHeight - MinHeight is cut to that gap.
            double deltaVertical = Math.Min(e.VerticalChange, adornedElement.ActualHeight - adornedElement.MinHeight);
            double deltaHorizontal = Math.Min(e.HorizontalChange, adornedElement.ActualWidth - adornedElement.MinWidth);

            if (adornedElement.RenderTransform is TransformGroup)
            {
                // The code assumes the first child of a TransformGroup is a RotateTransform; the
                // cast throws if it is not.
                currentAngle = ((RotateTransform)((TransformGroup)adornedElement.RenderTransform).Children[0]).Angle;
                currentAngle = currentAngle * Math.PI / 180;
                // Shifts the position along the rotated axes so the move follows the item's
                // orientation, weighted by RenderTransformOrigin.
                Canvas.SetTop(adornedElement, Canvas.GetTop(adornedElement) + deltaVertical * Math.Cos(-currentAngle) + adornedElement.RenderTransformOrigin.Y * deltaVertical * (1 - Math.Cos(-currentAngle)));

                Canvas.SetLeft(adornedElement, Canvas.GetLeft(adornedElement) + deltaVertical * Math.Sin(-currentAngle) - adornedElement.RenderTransformOrigin.Y * deltaVertical * Math.Sin(-currentAngle));


                Canvas.SetTop(adornedElement, Canvas.GetTop(adornedElement) + deltaHorizontal * Math.Sin(currentAngle) - adornedElement.RenderTransformOrigin.X * deltaHorizontal * Math.Sin(currentAngle));

                Canvas.SetLeft(adornedElement, Canvas.GetLeft(adornedElement) + deltaHorizontal * Math.Cos(currentAngle) + adornedElement.RenderTransformOrigin.X * deltaHorizontal * (1 - Math.Cos(currentAngle)));

            }
            if (modifiedFunction == null) modifiedFunction = ObjectManager.Modifica;
            if (modifiedFunction != null) modifiedFunction();
        }
        /// <summary>
        /// Deletes the adorned item through the callback, then reports the change only if a delete
        /// callback was found.
        /// </summary>
        void DelThumbs_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            if (!(this.AdornedElement is FrameworkElement))
                return;
            if (deleteFunction == null)
            {
                deleteFunction = ObjectManager.deleteFunction;
            }
            if (deleteFunction != null)
            {
                deleteFunction();
                if (modifiedFunction == null) modifiedFunction = ObjectManager.Modifica;
                if (modifiedFunction != null) modifiedFunction();
            }

        }
        void editThumbs_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            if (!(this.AdornedElement is FrameworkElement))
                return;
            if (Menu!=null)
            {
                Menu.IsOpen = true;
            }

        }
        void HandleBottomRight(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Get the Canvas that contains the item we're resizing and its bounds.
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
            ResizeThumb(args, 0, 1);
        }

        /// <summary>
        /// v and h select the corner: "00" bottom-left, "01" bottom-right, "10" top-left, "11"
        /// top-right. The sign of each delta is flipped so that dragging outward makes the item
        /// larger.
        /// </summary>
        private void ResizeThumb(DragDeltaEventArgs e, int v, int h)
        {
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            double maximo = 0;
            if (adornedElement == null) return;
            if (adornedElement.RenderTransform is TransformGroup)
            {
                currentAngle = ((RotateTransform)((TransformGroup)adornedElement.RenderTransform).Children[0]).Angle;
                currentAngle = currentAngle * Math.PI / 180;

            }
            // Only an exact ElementoImage keeps its aspect ratio, and only while Shift is not the
            // sole modifier. A subclass does not match this check.
            if (AdornedElement.GetType() == typeof(ElementoImage))
            {

                if (Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    // The ratio is width over height; for example, a 200 x 100 image gives 2, so
                    // each 1 px of vertical change changes the width by 2 px.
                    maximo = adornedElement.Width / adornedElement.Height;
                }

            }
            if (adornedElement != null)
            {


                // Without Shift the two minimums are made equal once the item has shrunk below one
                // of them; with Shift both are fixed at 35 px.
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    if (adornedElement.ActualHeight < adornedElement.MinHeight && adornedElement.MinHeight >= 0)
                    {
                        adornedElement.MinWidth = adornedElement.MinHeight;
                    }
                    if (adornedElement.ActualWidth < adornedElement.MinWidth && adornedElement.MinWidth >= 0)
                    {
                        adornedElement.MinHeight = adornedElement.MinWidth;
                    }
                }
                else
                {
                    adornedElement.MinHeight = 35;
                    adornedElement.MinWidth = 35;
                }
                // The key is built from two digits, so only 0 or 1 for v and h match a case; any
                // other value leaves the size unchanged.
                switch (v.ToString() + h.ToString())
                {
                    case "00":
                        double deltaVertical = -e.VerticalChange;
                        double deltaHorizontal = e.HorizontalChange;
                        // With a ratio set, the horizontal change comes from the vertical one, and
                        // the horizontal drag is ignored.
                        if (maximo != 0)
                            deltaHorizontal = deltaVertical * maximo;
                        // A change is applied only if it leaves a positive size. Height and Width
                        // must not be NaN here, or the comparison is false and nothing changes.
                        if (adornedElement.Height - deltaVertical > 0) adornedElement.Height -= deltaVertical;
                        if (adornedElement.Width - deltaHorizontal > 0)
                        {
                            adornedElement.Width -= deltaHorizontal;
                            Canvas.SetLeft(adornedElement, Canvas.GetLeft(adornedElement) + deltaHorizontal);
                        }
                        break;
                    case "01":
                        deltaVertical = -e.VerticalChange;
                        deltaHorizontal = -e.HorizontalChange;
                        if (maximo != 0)
                            deltaHorizontal = deltaVertical * maximo;
                        if (adornedElement.Height - deltaVertical > 0) adornedElement.Height -= deltaVertical;
                        if (adornedElement.Width - deltaHorizontal > 0) adornedElement.Width -= deltaHorizontal;

                        break;
                    case "10":

                        deltaVertical = e.VerticalChange;
                        deltaHorizontal = e.HorizontalChange;
                        if (maximo != 0)
                            deltaHorizontal = deltaVertical * maximo;
                        if (adornedElement.Height - deltaVertical > 0)
                        {
                            adornedElement.Height -= deltaVertical;
                            Canvas.SetTop(adornedElement, Canvas.GetTop(adornedElement) + deltaVertical);
                        }
                        if (adornedElement.Width - deltaHorizontal > 0)
                        {
                            adornedElement.Width -= deltaHorizontal;
                            Canvas.SetLeft(adornedElement, Canvas.GetLeft(adornedElement) + deltaHorizontal);
                        }
                        break;
                    case "11":
                        deltaHorizontal = -e.HorizontalChange;
                        deltaVertical = e.VerticalChange;
                        if (maximo != 0)
                            deltaHorizontal = deltaVertical * maximo;
                        if (adornedElement.Height - deltaVertical > 0)
                        {
                            adornedElement.Height -= deltaVertical;
                            Canvas.SetTop(adornedElement, Canvas.GetTop(adornedElement) + deltaVertical);
                        }
                        if (adornedElement.Width - deltaHorizontal > 0) adornedElement.Width -= deltaHorizontal;

                        break;

                }
            }
            if (modifiedFunction == null) modifiedFunction = ObjectManager.Modifica;
            if (modifiedFunction != null) modifiedFunction();
            // Marking the event handled stops the same drag from being processed again further up
            // the tree.
            e.Handled = true;
        }
        void HandleTopRight(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Get the Canvas that contains the item we're resizing and its bounds.
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
            ResizeThumb(args, 1, 1);

        }
        void HandleTopCenter(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Get the Canvas that contains the item we're resizing and its bounds.
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;

            // Ensure that the Width and Height are properly initialized after the resize.
            EnforceSize(adornedElement);
            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the Width or Height of an adorner, respectively.
            double oldheight = adornedElement.Height;
            // The new height never drops below the thumb's own desired height. Top moves up by the
            // growth, so the bottom edge stays fixed.
            double height = Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
            double top = Canvas.GetTop(adornedElement);
            adornedElement.Height = height;
            Canvas.SetTop(adornedElement, top - (height - oldheight));
            if (modifiedFunction != null) modifiedFunction();
        }
        void HandleBottomCenter(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Get the Canvas that contains the item we're resizing and its bounds.
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
            // Ensure that the Width and Height are properly initialized after the resize.
            EnforceSize(adornedElement);

            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the Width or Height of an adorner, respectively.
            adornedElement.Height = Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);
            if (modifiedFunction != null) modifiedFunction();
        }
        void HandleTopLeft(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;
            ResizeThumb(args, 1, 0);

        }
        void HandleLeftCenter(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Ensure that the Width and Height are properly initialized after the resize.
            EnforceSize(adornedElement);
            double oldWidth = adornedElement.Width;
            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the Width or Height of an adorner, respectively.

            double Width = Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
            double left = Canvas.GetLeft(adornedElement);
            adornedElement.Width = Width;
            Canvas.SetLeft(adornedElement, left - (Width - oldWidth));
            if (modifiedFunction != null) modifiedFunction();
        }
        void HandleRightCenter(object sender, DragDeltaEventArgs args)
        {
            // Use e.HorizontalChange and e.VerticalChange here to resize AdornedElement.
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Ensure that the Width and Height are properly initialized after the resize.
            EnforceSize(adornedElement);

            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the Width or Height of an adorner, respectively.
            adornedElement.Width = Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);
            if (modifiedFunction != null) modifiedFunction();
        }
        void HandleBottomLeft(object sender, DragDeltaEventArgs e)
        {
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;

            ResizeThumb(e, 0, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Stores the pivot in canvas coordinates and the starting mouse vector. Later drag deltas
        /// measure the angle against these values.
        /// </summary>
        void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb rotateThumb = (sender as Thumb);

            if (adornedElement == null || rotateThumb == null) return;
            // Rotation only works when the direct visual parent is a Canvas. Otherwise canvas
            // stays null and DragDelta does nothing.
            canvas = VisualTreeHelper.GetParent(AdornedElement) as Canvas;
            if (adornedElement.RenderTransform is TransformGroup && canvas != null)
            {
                // Calculate the center of adorned item.
                centerPoint = AdornedElement.TranslatePoint(new Point(((FrameworkElement)AdornedElement).Width * AdornedElement.RenderTransformOrigin.X,
                                                                      ((FrameworkElement)AdornedElement).Height * AdornedElement.RenderTransformOrigin.Y), canvas);
                // Get the mouse position relative to a canvas.
                Point clickPosition = Mouse.GetPosition(canvas);
                // Get the vector offset of the mouse and the centroid.
                startVector = Point.Subtract(clickPosition, centerPoint);
                // Get the rotate transformation we are going to use.
                rotateTransform = (RotateTransform)((AdornedElement.RenderTransform as TransformGroup).Children[0]);
                // Create a new transform if we can't find one.
                if (rotateTransform == null)
                {
                    (AdornedElement.RenderTransform as TransformGroup).Children[0] = new RotateTransform(0);
                    initialAngle = 0;
                }
                else
                {
                    initialAngle = rotateTransform.Angle;
                }

            }
        }
        void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Rotate thumb start point, center and vector.
            if (AdornedElement != null && canvas != null)
            {
                // Get the current mouse position relative to the canvas and calculate the vector offset from our centroid.
                Vector currentPoint = Point.Subtract(Mouse.GetPosition(canvas), centerPoint);
                // Get angle between two vectors (how much to rotate).
                double angle = Vector.AngleBetween(startVector, currentPoint);

                if (AdornedElement.RenderTransform is TransformGroup)
                {
                    ((((AdornedElement.RenderTransform as TransformGroup).Children[0]) as RotateTransform)).Angle = initialAngle + Math.Round(angle, 0);
                    AdornedElement.InvalidateMeasure();
                }

                if (modifiedFunction != null) modifiedFunction();
            }
        }
        // Arrange the Adorners.
        protected override Size ArrangeOverride(Size finalSize)
        {
            // desiredWidth and desiredHeight are the width and height of the element that's being adorned.  
            // These will be used to place the ResizingAdorner at the corners of the element.


            double desiredWidth = AdornedElement.DesiredSize.Width;
            double desiredHeight = AdornedElement.DesiredSize.Height;
            // adornerWidth & adornerHeight are used for placement as well.
            double adornerWidth = this.DesiredSize.Width;
            double adornerHeight = this.DesiredSize.Height;
            // The thumb size is set to the element's own size, so every thumb is offset by half of
            // the element's width and height.
            adornerWidth = desiredWidth;
            adornerHeight = desiredHeight;
            // The delete and edit thumbs sit 20 px to the right of the top-right corner, and the
            // edit thumb is also 20 px lower.
            DelThumbs.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 20, -adornerHeight / 2, adornerWidth, adornerHeight));
            topLeft.Arrange(new Rect(-adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
            topRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
            bottomLeft.Arrange(new Rect(-adornerWidth / 2, (desiredHeight - adornerHeight / 2), adornerWidth, adornerHeight));
            bottomRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
            editThumbs.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 20, -adornerHeight / 2 + 20, adornerWidth, adornerHeight));
            editRight.Arrange(new Rect(desiredWidth , desiredHeight / 2 - adornerHeight / 2, 50, desiredHeight));
            editBottom.Arrange(new Rect(desiredWidth / 2 - adornerWidth / 2, desiredHeight+10, desiredWidth, 20));

            // Converts 96-dpi device-independent pixels to millimetres (25.4 mm per inch); for
            // example, 378 px gives 100 mm.
            editRight.Content = Math.Round((desiredHeight / 96) * 25.4) + " mm";
            editBottom.Content= Math.Round((desiredWidth / 96) * 25.4)+" mm";

            // Return the final size.
            return finalSize;
        }

		
		
        /// <summary>
        /// Builds a 22 x 22 thumb and adds it as a visual child. If the field is already set, it
        /// returns without doing anything, so each field is built only once.
        /// </summary>
        void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor,Style style)
        {
            if(cornerThumb != null) 
                return;
            cornerThumb = new Thumb();
            if (style!=null) cornerThumb.Style=style;
            // Set some arbitrary visual characteristics.
            cornerThumb.Cursor = customizedCursor;
            cornerThumb.Height = cornerThumb.Width = 22;

            visualChildren.Add(cornerThumb); 
			
        }
        void BuildAdornerCorner(ref Label cornerThumb, Cursor customizedCursor,ControlTemplate template)
        {
            if(cornerThumb != null) 
                return;
            cornerThumb = new Label();
            if (template != null) cornerThumb.Template=template;
            // Set some arbitrary visual characteristics.
            cornerThumb.Cursor = customizedCursor;
            
            visualChildren.Add(cornerThumb); 
			
        }
        
		/// <summary>
		/// Replaces NaN (auto) sizes with the desired size so that arithmetic on them works, except
		/// on an exact Label. It also caps the size at the parent's current size.
		/// </summary>
		void EnforceSize(FrameworkElement adornedElement)
        {
            if (adornedElement.GetType() != typeof(Label))
            {
                // Equals is used because NaN == NaN is false, while Double.Equals treats NaN as
                // equal to NaN.
                if (adornedElement.Width.Equals(Double.NaN))
                    adornedElement.Width = adornedElement.DesiredSize.Width;
                if (adornedElement.Height.Equals(Double.NaN))
                    adornedElement.Height = adornedElement.DesiredSize.Height;
            }
            FrameworkElement parent = adornedElement.Parent as FrameworkElement;
            if (parent != null)
            {
                adornedElement.MaxHeight = parent.ActualHeight;
                adornedElement.MaxWidth = parent.ActualWidth;
            }
        }

		// Override the VisualChildrenCount and GetVisualChild properties to interface with 
        // the adorner's visual collection.
        protected override int VisualChildrenCount { get { return visualChildren.Count; } }
        protected override Visual GetVisualChild(int index) { return visualChildren[index]; }
    }
}
