/*
 * Draws a frame of thumbs and labels around a selected element on a Canvas, so the user can resize
 * it from four corners, rotate it, delete it, trigger an effect action or open a context menu,
 * while labels show its size in millimetres, its angle, its position and, for images, a quality
 * flag. The constructor builds every child control into one VisualCollection and wires the drag
 * and click handlers. ArrangeOverride places the children around the element's desired size and
 * rewrites the label text on each layout pass. Resize and rotate handlers change the element's
 * Width, Height, Canvas.Left/Top and the RotateTransform at index 0 of its TransformGroup, then
 * call modifiedFunction. Drag-start handlers push an undo snapshot to ObjectManager.UndoRedoObject
 * before the matching DragDelta changes anything. RotateThumb_DragStarted must run before
 * RotateThumb_DragDelta, because it sets the shared pivot, start vector and canvas fields.
 */
using System;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using CommonData;

namespace CalroBex.VisualElement
{
    /// <summary>
    /// The adorned element must be a FrameworkElement whose RenderTransform is a TransformGroup
    /// with a RotateTransform at index 0 and a ScaleTransform at index 1. Most handlers also cast
    /// it to GenericContainer.
    /// </summary>
    public class BoxAdorner : Adorner
    {
        // To store and manage the adorner's visual children.
        Thumb topLeft, topRight, bottomLeft, bottomRight;
        /// <summary>
        /// The Thumb fields stay null until BuildAdornerCorner creates them. Only the thumbs built
        /// in the constructor get placed in ArrangeOverride.
        /// </summary>
        Thumb leftCenter, topCenter, bottomCenter, rightCenter, rotateThumbs, editThumbs, DelThumbs, moveAdorner, editFx;
        /// <summary>
        /// These Labels only display values; ArrangeOverride rewrites their Content on every
        /// arrange pass.
        /// </summary>
        Label editRight, editBottom, editAngle, editLeft, editQuality;
        /// <summary>
        /// Holds degrees right after it is read from the RotateTransform and radians after
        /// conversion. Each method reloads it before use, so its value between calls means nothing.
        /// </summary>
        double currentAngle;
        VisualCollection visualChildren;
        /// <summary>
        /// The rotation in degrees when a rotate drag starts. Each DragDelta adds the swept angle
        /// to this base, not to the running angle.
        /// </summary>
        double initialAngle;
        RotateTransform rotateTransform;
        /// <summary>
        /// Goes from the rotation pivot to the mouse at rotate start. Together with centerPoint it
        /// is the reference for Vector.AngleBetween during the drag.
        /// </summary>
        Vector startVector;
        Point centerPoint;
        /// <summary>
        /// The Canvas that directly parents the adorned element, found at rotate start. While it is
        /// null, RotateThumb_DragDelta does nothing.
        /// </summary>
        Canvas canvas;
        /// <summary>
        /// Optional callbacks. The delete and effect handlers fall back to the matching
        /// ObjectManager delegates when these are null, and modifiedFunction runs after every
        /// change to the element.
        /// </summary>
        public EffectElemento effectFunction;
        public DeleteElemento deleteFunction;
        public ModifiedElemento modifiedFunction;
        /// <summary>
        /// Context menu opened by the edit thumb. When it is null, the edit thumb does nothing.
        /// </summary>
        public ContextMenu Menu { get; set; }
        // Override the VisualChildrenCount and GetVisualChild properties to interface with adorner's visual collection.
        protected override int VisualChildrenCount { get { return this.visualChildren.Count; } }

        /// <summary>
        /// Index order in visualChildren is drawing order, so children added later in the
        /// constructor are drawn above earlier ones.
        /// </summary>
        protected override Visual GetVisualChild(int index) { return this.visualChildren[index]; }

        /// <summary>
        /// style needs at least seven entries and Template at least five, because the constructor
        /// indexes style[6] and Template[4]. A null entry leaves the child with its default look.
        /// </summary>
        public BoxAdorner(UIElement adornedElement, Style[] style, ControlTemplate[] Template) : base(adornedElement)
        {
            
            // Must exist before any BuildAdornerCorner call, because each overload adds its new
            // control to this collection.
            visualChildren = new VisualCollection(this);

            // Call a helper method to initialize the Thumbs           
            BuildAdornerCorner(ref this.editFx, Cursors.Hand, style[6], CommonData.Utility.SizeSafe(120, 48));            
            BuildAdornerCorner(ref this.editQuality, Cursors.Arrow, Template[4]);
            BuildAdornerCorner(ref this.editRight, Cursors.Arrow, Template[0]);
            BuildAdornerCorner(ref this.editBottom, Cursors.Arrow, Template[1]);
            BuildAdornerCorner(ref this.editAngle, Cursors.Arrow, Template[2]);
            BuildAdornerCorner(ref this.editLeft, Cursors.Arrow, Template[3]);
            // Each corner thumb gets a resize cursor that matches the diagonal it drags along.
            BuildAdornerCorner(ref this.topLeft, Cursors.SizeNWSE, style[0]);
            BuildAdornerCorner(ref this.topRight, Cursors.SizeNESW, style[0]);
            BuildAdornerCorner(ref this.bottomLeft, Cursors.SizeNESW, style[0]);
            BuildAdornerCorner(ref this.bottomRight, Cursors.SizeNWSE, style[0]);            
            BuildAdornerCorner(ref this.editThumbs, Cursors.Hand, style[3]);
            BuildAdornerCorner(ref this.rotateThumbs, Cursors.SizeWE, style[2]);
            BuildAdornerCorner(ref this.DelThumbs, Cursors.Hand, style[4]);
            // Each corner's DragDelta calls ResizeThumb with its own edge pair, so one routine
            // serves all four corners.
            this.bottomLeft.DragDelta += new DragDeltaEventHandler(this.HandleBottomLeft);
            this.bottomRight.DragDelta += new DragDeltaEventHandler(this.HandleBottomRight);
            this.topLeft.DragDelta += new DragDeltaEventHandler(this.HandleTopLeft);
            this.topRight.DragDelta += new DragDeltaEventHandler(this.HandleTopRight);
            // All four corners share one DragStarted handler, so each resize gesture records one
            // undo snapshot before the first delta.
            this.bottomLeft.DragStarted += new DragStartedEventHandler(bottomLeft_DragStarted);
            this.bottomRight.DragStarted += new DragStartedEventHandler(bottomLeft_DragStarted);
            this.topLeft.DragStarted += new DragStartedEventHandler(bottomLeft_DragStarted);
            this.topRight.DragStarted += new DragStartedEventHandler(bottomLeft_DragStarted);
            // The cast fails at once if the element's transforms do not have the layout the rest
            // of the class expects.
            ScaleTransform t = (ScaleTransform)((TransformGroup)adornedElement.RenderTransform).Children[1];
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(new ScaleTransform(1, 1));

            // The adorner gets its own identity scale, separate from the element's transforms.
            this.RenderTransform = transformGroup;
            // A MinWidth or MinHeight of 0 becomes 40, so the clamp in ResizeThumb keeps the
            // element at least 40 units on each side unless Shift lowers the limit.
            if (((FrameworkElement)adornedElement).MinHeight == 0)
                ((FrameworkElement)adornedElement).MinHeight = 40;
            if (((FrameworkElement)adornedElement).MinWidth == 0)
                ((FrameworkElement)adornedElement).MinWidth = 40;
            // The click actions use PreviewMouseLeftButtonDown, so they fire on press without a
            // drag gesture.
            this.editFx.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(editFx_PreviewMouseLeftButtonDown);
            this.editThumbs.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(editThumbs_PreviewMouseLeftButtonDown);
            this.rotateThumbs.DragDelta += new DragDeltaEventHandler(RotateThumb_DragDelta);
            this.rotateThumbs.DragStarted += new DragStartedEventHandler(RotateThumb_DragStarted);
            this.DelThumbs.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.DelThumbs_PreviewMouseLeftButtonDown);
        }

        /// <summary>
        /// Only defers to the base Adorner, so the adorner follows the element's transform as
        /// usual.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            return base.GetDesiredTransform(transform);
        }

        /// <summary>
        /// Records the selected element's Canvas position before a move, so undo can restore it.
        /// </summary>
        void moveAdorner_DragStarted(object sender, DragStartedEventArgs e)
        {
            ChangeRepresentationObject item = ObjectManager.UndoRedoObject.MakeChangeRepresentationObjectForMove(new Point(Canvas.GetLeft(ObjectManager.SelectedElement), Canvas.GetTop(ObjectManager.SelectedElement)), ObjectManager.SelectedElement);
            ObjectManager.UndoRedoObject.InsertObjectforUndoRedo(item);
        }

        /// <summary>
        /// Records position, Width and Height together, because a corner resize can move the
        /// element as well as resize it.
        /// </summary>
        void bottomLeft_DragStarted(object sender, DragStartedEventArgs e)
        {
            ChangeRepresentationObject item = ObjectManager.UndoRedoObject.MakeChangeRepresentationObjectForResize(new Point(Canvas.GetLeft(ObjectManager.SelectedElement), Canvas.GetTop(ObjectManager.SelectedElement)), ObjectManager.SelectedElement.Width, ObjectManager.SelectedElement.Height, ObjectManager.SelectedElement);
            ObjectManager.UndoRedoObject.InsertObjectforUndoRedo(item);
        }



        /// <summary>
        /// Moves the element by projecting the mouse drag onto its rotated axes. At angle 0 every
        /// sine term is 0 and every (1 - cos) term is 0, so Top grows by VerticalChange and Left by
        /// HorizontalChange.
        /// </summary>
        void moveAdorner_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FrameworkElement element = AdornedElement as FrameworkElement;
            if (element == null)
                return;
           
            // The names are crossed: diffHorizontal holds the vertical change and diffVertical the
            // horizontal change, and the formulas below use them that way.
            double diffHorizontal = e.VerticalChange;
            double diffVertical = e.HorizontalChange;
            currentAngle = ((RotateTransform)((TransformGroup)AdornedElement.RenderTransform).Children[0]).Angle;
            // Math.Sin and Math.Cos take radians; for example 90 degrees becomes about 1.5708.
            currentAngle = currentAngle * Math.PI / 180;
            // Projects the drag along the element's rotated vertical axis. The
            // RenderTransformOrigin.Y terms offset the shift that rotating about that origin would
            // cause.
            Canvas.SetTop(element, Canvas.GetTop(element) + diffHorizontal * Math.Cos(-currentAngle) + element.RenderTransformOrigin.Y * diffHorizontal * (1 - Math.Cos(-currentAngle)));
            Canvas.SetLeft(element, Canvas.GetLeft(element) + diffHorizontal * Math.Sin(-currentAngle) - element.RenderTransformOrigin.Y * diffHorizontal * Math.Sin(-currentAngle));

            // Projects along the rotated horizontal axis, using RenderTransformOrigin.X the same
            // way.
            Canvas.SetTop(element, Canvas.GetTop(element) + diffVertical * Math.Sin(currentAngle) - element.RenderTransformOrigin.X * diffVertical * Math.Sin(currentAngle));
            Canvas.SetLeft(element, Canvas.GetLeft(element) + diffVertical * Math.Cos(currentAngle) + element.RenderTransformOrigin.X * diffVertical * (1 - Math.Cos(currentAngle)));
            if (modifiedFunction != null)
                modifiedFunction();

        }
        /// <summary>
        /// Collapses the adorner before calling the delete callback, so the frame is hidden at
        /// once. modifiedFunction runs only if a delete callback was found.
        /// </summary>
        void DelThumbs_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(AdornedElement is FrameworkElement))
                return;

            // The ObjectManager fallback is cached in the field, so later clicks reuse it.
            if (deleteFunction == null)
                deleteFunction = ObjectManager.deleteFunction;
           
            if (deleteFunction != null)
            {
                this.Visibility = Visibility.Collapsed;
                deleteFunction();
                if (modifiedFunction != null)
                    modifiedFunction();
            }
           
        }

        /// <summary>
        /// Runs the effect callback, falling back to ObjectManager.effectFunction. Clicks on an
        /// element that is not a FrameworkElement are ignored.
        /// </summary>
        void editFx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(AdornedElement is FrameworkElement))
                return;

            if (effectFunction == null)
                effectFunction = ObjectManager.effectFunction;

            if (effectFunction != null) effectFunction(); 
        }

        /// <summary>
        /// Opens the context menu for GenericContainer elements. First it hides the item named
        /// "RDL" for text containers and shows it for every other type.
        /// </summary>
        void editThumbs_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GenericContainer item = AdornedElement as GenericContainer;
            if (item == null)
                return; 
            if (Menu != null) 
            {
                // Every entry in Menu.Items must be a MenuItem, or the cast throws.
                foreach (var itM in Menu.Items)
                {
                    if (((MenuItem)itM).Name == "RDL")
                    {
                        if (item.Type == GenericContainerType.Text)
                            ((MenuItem)itM).Visibility = Visibility.Collapsed;
                        else
                            ((MenuItem)itM).Visibility = Visibility.Visible;
                    }
                }
                Menu.IsOpen = true; 
            }
        }

        /// <summary>
        /// The pair (0, 1) selects the bottom edge and the right edge in ResizeThumb.
        /// </summary>
        void HandleBottomRight(object sender, DragDeltaEventArgs args)
        {
            GenericContainer adornedElement = AdornedElement as GenericContainer;
            Thumb hitThumb = sender as Thumb;
            if (adornedElement == null ||  hitThumb == null)
                return;
            ResizeThumb(args, 0, 1);
            
        }

        /// <summary>
        /// Resizes from one corner. v picks the vertical edge (0 bottom, 1 top) and h the
        /// horizontal edge (0 left, 1 right). Each delta is the amount the size shrinks, capped by
        /// Actual minus Min, so shrinking stops at the minimum while growing has no cap. For
        /// example, with ActualHeight 100 and MinHeight 40, dragging the top edge down by 80 gives
        /// min(80, 60) = 60 and a height of 40. Canvas.Top/Left are adjusted so the opposite edges
        /// stay in place.
        /// </summary>
        private void ResizeThumb(DragDeltaEventArgs e, int v, int h)
        {
            
            // The direct cast throws for any element that is not a GenericContainer, so the null
            // check below only catches a missing element.
            FrameworkElement adornedElement = (GenericContainer)AdornedElement;
            double lockRatio = 0;
            if (adornedElement == null)
                return;
             currentAngle = ((RotateTransform)((TransformGroup)AdornedElement.RenderTransform).Children[0]).Angle;
            currentAngle = currentAngle * Math.PI / 180;
            // Images keep their aspect ratio unless Shift is the only modifier held. The exact
            // comparison means Shift combined with Ctrl still locks the ratio.
            if (((GenericContainer)AdornedElement).Type == GenericContainerType.Image)
            {
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                    lockRatio = (double)adornedElement.Width / (double)adornedElement.Height;
            }
            // Text elements never lock their ratio, whatever their Type.
            if (adornedElement is ElementoTesto) lockRatio = 0;

            if (adornedElement != null)
            {
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    double actHeight = adornedElement.ActualHeight;
                    double minHeight = adornedElement.MinHeight;

                    
                    if (adornedElement.ActualWidth == adornedElement.MinWidth)
                    {
                    }
                }
                else
                {
                    // With Shift held, the minimum drops to 35 on both sides. That changes the
                    // clamp for this drag and every later one.
                    adornedElement.MinHeight = 35;
                    adornedElement.MinWidth = 35;
                }
                double top = Canvas.GetTop(adornedElement);
                double left = Canvas.GetLeft(adornedElement);

                // Joins the two flags into a key, so (1, 0) becomes "10".
                switch (v.ToString() + h.ToString())
                {
                    // Bottom edge and left edge. Dragging down by 10 gives minDeltaVertical = -10,
                    // so Height grows by 10. Dragging right by 10 gives minDeltaHorizontal = 10,
                    // so Width shrinks by 10 and Left moves right by 10 at angle 0.
                    case "00":
                        double minDeltaVertical = Math.Min(-e.VerticalChange, adornedElement.ActualHeight - adornedElement.MinHeight);
                        double minDeltaHorizontal = Math.Min(e.HorizontalChange, adornedElement.ActualWidth - adornedElement.MinWidth);
                        if (lockRatio != 0)
                        {
                            // With a locked ratio the horizontal delta comes from the vertical one
                            // alone, so the mouse's horizontal motion is ignored.
                            minDeltaHorizontal = minDeltaVertical * lockRatio;
                        }
                        // At angle 0 both vertical-edge terms are 0, so the top stays put while
                        // Height changes. When rotated, they offset the pivot shift from the new
                        // height.
                        Canvas.SetTop(AdornedElement, Canvas.GetTop(AdornedElement) + AdornedElement.RenderTransformOrigin.Y * minDeltaVertical * (1 - Math.Cos(-currentAngle)));
                        Canvas.SetLeft(AdornedElement, Canvas.GetLeft(AdornedElement) - minDeltaVertical * AdornedElement.RenderTransformOrigin.Y * Math.Sin(-currentAngle));
                        adornedElement.Height -= minDeltaVertical;                        
                        Canvas.SetTop((AdornedElement), Canvas.GetTop(AdornedElement) + minDeltaHorizontal * Math.Sin(currentAngle) - AdornedElement.RenderTransformOrigin.X * minDeltaHorizontal * Math.Sin(currentAngle));
                        Canvas.SetLeft((AdornedElement), Canvas.GetLeft(AdornedElement) + minDeltaHorizontal * Math.Cos(currentAngle) + AdornedElement.RenderTransformOrigin.X * minDeltaHorizontal * (1 - Math.Cos(currentAngle)));
                        adornedElement.Width -= minDeltaHorizontal;
                        break;
                    // Bottom edge and right edge. Both deltas are negated, so dragging down and
                    // right grows the element with no Canvas move at angle 0.
                    case "01":
                        minDeltaVertical = Math.Min(-e.VerticalChange, adornedElement.ActualHeight - adornedElement.MinHeight);
                        minDeltaHorizontal = Math.Min(-e.HorizontalChange, adornedElement.ActualWidth - adornedElement.MinWidth);
                        if (lockRatio != 0)
                        {
                            minDeltaHorizontal = minDeltaVertical * lockRatio;
                        }
                        Canvas.SetTop(AdornedElement, Canvas.GetTop(AdornedElement) + AdornedElement.RenderTransformOrigin.Y * minDeltaVertical * (1 - Math.Cos(-currentAngle)));
                        Canvas.SetLeft(AdornedElement, Canvas.GetLeft(AdornedElement) - minDeltaVertical * AdornedElement.RenderTransformOrigin.Y * Math.Sin(-currentAngle));
                        adornedElement.Height -= minDeltaVertical;
                        // For the right edge there is no full Cos term: at angle 0 Left stays put
                        // and only Width changes.
                        Canvas.SetTop(adornedElement, Canvas.GetTop(AdornedElement) - AdornedElement.RenderTransformOrigin.X * minDeltaHorizontal * Math.Sin(currentAngle));
                        Canvas.SetLeft(adornedElement, Canvas.GetLeft(AdornedElement) + minDeltaHorizontal * AdornedElement.RenderTransformOrigin.X * (1 - Math.Cos(currentAngle)));
                        adornedElement.Width -= minDeltaHorizontal;
                        break;

                    // Top edge and left edge. Dragging down or right shrinks the element and moves
                    // its Top and Left by the same amount at angle 0.
                    case "10":
                        minDeltaVertical = Math.Min(e.VerticalChange, adornedElement.ActualHeight - adornedElement.MinHeight);
                        minDeltaHorizontal = Math.Min(e.HorizontalChange, adornedElement.ActualWidth - adornedElement.MinWidth);
                        if (lockRatio != 0)
                        {
                            minDeltaHorizontal = minDeltaVertical * lockRatio;
                        }
                        // The full Cos term moves Top by the whole delta, so the bottom edge stays
                        // fixed while the top edge follows the mouse.
                        Canvas.SetTop(AdornedElement, Canvas.GetTop(AdornedElement) +minDeltaVertical * Math.Cos(-currentAngle) + AdornedElement.RenderTransformOrigin.Y * minDeltaVertical * (1 - Math.Cos(-currentAngle)));
                        Canvas.SetLeft(AdornedElement, Canvas.GetLeft(AdornedElement) + minDeltaVertical * Math.Sin(-currentAngle) - AdornedElement.RenderTransformOrigin.Y * minDeltaVertical * Math.Sin(-currentAngle));
                        adornedElement.Height -= minDeltaVertical;
                        Canvas.SetTop(AdornedElement, Canvas.GetTop(AdornedElement) + minDeltaHorizontal * Math.Sin(currentAngle) - AdornedElement.RenderTransformOrigin.X * minDeltaHorizontal * Math.Sin(currentAngle));
                        Canvas.SetLeft(AdornedElement, Canvas.GetLeft(AdornedElement) + minDeltaHorizontal * Math.Cos(currentAngle) + AdornedElement.RenderTransformOrigin.X * minDeltaHorizontal * (1 - Math.Cos(currentAngle)));
                        adornedElement.Width -= minDeltaHorizontal;
                        break;
                    // Top edge and right edge. This case computes the horizontal delta first, but
                    // the lock still takes it from the vertical delta.
                    case "11":
                        minDeltaHorizontal = Math.Min(-e.HorizontalChange, adornedElement.ActualWidth - adornedElement.MinWidth);
                        minDeltaVertical = Math.Min(e.VerticalChange, adornedElement.ActualHeight - adornedElement.MinHeight);
                        if (lockRatio != 0)
                        {
                            minDeltaHorizontal = minDeltaVertical * lockRatio;
                        }
                        Canvas.SetTop(AdornedElement, Canvas.GetTop(AdornedElement) + minDeltaVertical * Math.Cos(-currentAngle) + AdornedElement.RenderTransformOrigin.Y * minDeltaVertical * (1 - Math.Cos(-currentAngle)));
                        Canvas.SetLeft(AdornedElement, Canvas.GetLeft(AdornedElement) + minDeltaVertical * Math.Sin(-currentAngle) - AdornedElement.RenderTransformOrigin.Y * minDeltaVertical * Math.Sin(-currentAngle));
                        adornedElement.Height -= minDeltaVertical;
                        Canvas.SetTop(AdornedElement, Canvas.GetTop(AdornedElement) - AdornedElement.RenderTransformOrigin.X * minDeltaHorizontal * Math.Sin(currentAngle));
                        Canvas.SetLeft(AdornedElement, Canvas.GetLeft(AdornedElement) + minDeltaHorizontal * AdornedElement.RenderTransformOrigin.X * (1 - Math.Cos(currentAngle)));
                        adornedElement.Width -= minDeltaHorizontal;

                        break;

                }


                // A text element's parent must be a Border. It is pinned top-left and sized to
                // match, so the text element and its frame stay the same size.
                if (adornedElement is ElementoTesto)
                {
                    ((Border)((ElementoTesto)adornedElement).Parent).VerticalAlignment = VerticalAlignment.Top;
                    ((Border)((ElementoTesto)adornedElement).Parent).HorizontalAlignment = HorizontalAlignment.Left;
                    ((Border)((ElementoTesto)adornedElement).Parent).Width = adornedElement.Width;
                    ((Border)((ElementoTesto)adornedElement).Parent).Height = adornedElement.Height;
                }
            }
            // Publishes the new image size to ObjectManager after every resize step.
            if (((GenericContainer)AdornedElement).Type == GenericContainerType.Image)
                ObjectManager.FotoSize = Utility.SizeSafe(adornedElement.Width, adornedElement.Height);
            if (modifiedFunction != null)
                modifiedFunction();
            // Asks for a new layout, so ArrangeOverride moves the thumbs and labels to the new
            // size.
            AdornedElement.InvalidateArrange();            
            e.Handled = true;

        }

        /// <summary>
        /// The pair (1, 1) selects the top edge and the right edge. The parent lookup does not
        /// affect the resize.
        /// </summary>
        void HandleTopRight(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
            if (adornedElement == null || hitThumb == null)
                return;

            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
            ResizeThumb(args, 1,1);
        }

        /// <summary>
        /// Resizes the inner ContentElement from the top edge and gives the container the same
        /// height. Top moves up by exactly the growth, so the bottom stays fixed. For example,
        /// height 100 dragged up by 10 becomes 110, and Top drops by 10.
        /// </summary>
        void HandleTopCenter(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = ((GenericContainer)AdornedElement).ContentElement;

            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;

            // Ensure that the Height and Top are set to Auto

            EnforceSize(adornedElement);

            double h = adornedElement.Height;
            // The height never goes below the thumb's own desired height.
            double dragValue = Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
            double top = Canvas.GetTop(AdornedElement);

            adornedElement.Height = dragValue;
            ((GenericContainer)AdornedElement).Height = dragValue;
            Canvas.SetTop(AdornedElement, top - (dragValue - h));
            if (modifiedFunction != null)
                modifiedFunction();
        }

        /// <summary>
        /// Grows or shrinks from the bottom edge. Top is not moved, so the top stays fixed.
        /// </summary>
        void HandleBottomCenter(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = ((GenericContainer)AdornedElement).ContentElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;

            // Ensure that the Height and Top are set to Auto

            EnforceSize(adornedElement);

            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the width or height of an adorner, respectively.

            adornedElement.Height = Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);
            ((GenericContainer)AdornedElement).Height = adornedElement.Height;
            if (modifiedFunction != null)
                modifiedFunction();
        }

        /// <summary>
        /// The pair (1, 0) selects the top edge and the left edge.
        /// </summary>
        void HandleTopLeft(object sender, DragDeltaEventArgs args)
        {

            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
            if (adornedElement == null || hitThumb == null) return;
            ResizeThumb(args, 1, 0);
        }

        /// <summary>
        /// The horizontal twin of HandleTopCenter: Left moves by the change in width, so the right
        /// edge stays fixed.
        /// </summary>
        void HandleLeftCenter(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = ((GenericContainer)AdornedElement).ContentElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Replaces NaN (auto) sizes with measured ones first; otherwise the arithmetic below
            // would produce NaN.
            EnforceSize(adornedElement);

            double w = adornedElement.Width;
            double dragValue = Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
            double left = Canvas.GetLeft(AdornedElement);

            adornedElement.Width = dragValue;
            ((GenericContainer)AdornedElement).Width = dragValue;
            Canvas.SetLeft(AdornedElement, left - (dragValue - w));
            if (modifiedFunction != null)
                modifiedFunction();
        }

        /// <summary>
        /// Grows or shrinks from the right edge. The width is floored at the thumb's desired width,
        /// and Left is not touched.
        /// </summary>
        void HandleRightCenter(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = ((GenericContainer)AdornedElement).ContentElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;
            EnforceSize(adornedElement);
            adornedElement.Width = Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);
            ((GenericContainer)AdornedElement).Width = adornedElement.Width;
            if (modifiedFunction != null)
                modifiedFunction();
        }

        /// <summary>
        /// The pair (0, 0) selects the bottom edge and the left edge. Marking the event handled
        /// stops it from routing further.
        /// </summary>
        void HandleBottomLeft(object sender, DragDeltaEventArgs e)
        {
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;

            ResizeThumb(e, 0, 0);

            e.Handled = true;
            
        }

        /// <summary>
        /// Finds the rotation pivot in canvas coordinates: ContentElement size times
        /// RenderTransformOrigin, translated to the Canvas. It then stores the vector from there to
        /// the mouse. Without a direct Canvas parent, nothing is stored and the drag is ignored.
        /// </summary>
        void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            GenericContainer adornedElement = AdornedElement as GenericContainer;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            canvas = VisualTreeHelper.GetParent(AdornedElement) as Canvas;

            if (canvas != null)
            {
                centerPoint = AdornedElement.TranslatePoint(new Point(adornedElement.ContentElement.Width * AdornedElement.RenderTransformOrigin.X,adornedElement.ContentElement.Height* AdornedElement.RenderTransformOrigin.Y),canvas);

                Point startPoint = Mouse.GetPosition(canvas);
                startVector = Point.Subtract(startPoint, centerPoint);

                rotateTransform = (RotateTransform)((TransformGroup)AdornedElement.RenderTransform).Children[0];
                // A null slot at index 0 gets a fresh zero-angle RotateTransform, so the drag
                // starts from 0.
                if (rotateTransform == null)
                {
                    ((TransformGroup)AdornedElement.RenderTransform).Children[0] = new RotateTransform(0);
                    initialAngle = 0;
                }
                else
                    initialAngle = rotateTransform.Angle;
            }
        }

        /// <summary>
        /// Vector.AngleBetween returns the signed angle in degrees from the start vector to the
        /// current one. It is rounded to whole degrees and added to initialAngle. For example, 30
        /// plus a swept 45.4 gives 75.
        /// </summary>
        void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (AdornedElement != null && canvas != null)
            {
                Point currentPoint = Mouse.GetPosition(canvas);
                Vector deltaVector = Point.Subtract(currentPoint, centerPoint);
                double angle = Vector.AngleBetween(startVector, deltaVector);

                TransformGroup transformGroup = AdornedElement.RenderTransform as TransformGroup;


                // Each step puts in a new RotateTransform instead of changing the old one, so any
                // earlier reference to the old transform no longer affects the element.
                transformGroup.Children[0] = new RotateTransform();             
                ((RotateTransform)transformGroup.Children[0]).Angle = initialAngle + Math.Round(angle, 0);
                // A new measure pass leads to ArrangeOverride, which refreshes the angle label.
                AdornedElement.InvalidateMeasure();
                    if (modifiedFunction != null)
                        modifiedFunction();
            }
        }




        // Arrange the Adorners.
        protected override Size ArrangeOverride(Size finalSize)
        {
            // desiredWidth and desiredHeight are the width and height of the element that's being adorned.  
            // These will be used to place the ResizingAdorner at the corners of the element.
            double desiredWidth;double desiredHeight;double adornerWidth;double adornerHeight;Point monitDPI;
           // Skips placement while ObjectManager reports a drag, so children keep their last
           // positions until it ends.
           if (ObjectManager._isDragging)
                return finalSize;                   
            desiredWidth = AdornedElement.DesiredSize.Width;
            desiredHeight = AdornedElement.DesiredSize.Height;
            // adornerWidth & adornerHeight are used for placement as well.
            adornerWidth = this.DesiredSize.Width;
            adornerHeight = this.DesiredSize.Height;
            // The thumb slot is set to the element's own size. Each Rect is then centred on its
            // anchor point, so a thumb with a fixed size and default alignment ends up centred
            // there. For example, topLeft's Rect from (-W/2, -H/2) puts the thumb's centre at the
            // element's corner.
            adornerWidth = desiredWidth; adornerHeight = desiredHeight;

            monitDPI = CommonData.Monitor.DPIDensity;
            // This replaces the density just read, so every offset multiplied by monitDPI below
            // keeps its written value, such as 22 or 44.
            monitDPI = new Point(1, 1);

            //Riposizionamento thumb di rimozione (rosso)
            DelThumbs.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 22* (monitDPI.X), -adornerHeight / 2, adornerWidth, adornerHeight));

            // The four corner thumbs are centred on the element's four corners.
            topLeft.Arrange(new Rect(-adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
            topRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));

            bottomLeft.Arrange(new Rect(-adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
            bottomRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
            editThumbs.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 22*( monitDPI.X), -adornerHeight / 2+22 * (monitDPI.Y), adornerWidth, adornerHeight));
            // The rotate thumb sits horizontally centred, 44 units above the top edge. The angle
            // label is placed 30 units to its right.
            rotateThumbs.Arrange(new Rect(desiredWidth / 2 - adornerWidth / 2, -adornerHeight / 2 - 44*(monitDPI.Y), adornerWidth, adornerHeight));
            editRight.Arrange(new Rect(desiredWidth, desiredHeight / 2 - adornerHeight / 2,  50*( monitDPI.Y), desiredHeight));
            editQuality.Arrange(new Rect(desiredWidth - adornerWidth / 2 - 50 * monitDPI.X, -adornerHeight / 2 -22*monitDPI.Y,  adornerWidth, desiredHeight));
            editFx.Arrange(new Rect(-50,-35,200,100));
            editBottom.Arrange(new Rect(desiredWidth / 2 - adornerWidth / 2, desiredHeight + 10* monitDPI.Y, desiredWidth, 22* monitDPI.Y));
            editAngle.Arrange(new Rect(desiredWidth / 2 - adornerWidth / 2 + 30* monitDPI.X, -adornerHeight / 2 - 44*monitDPI.Y, adornerWidth, adornerHeight));
            editLeft.Arrange(new Rect(-adornerWidth / 2 + 80 , -adornerHeight / 2 -22*monitDPI.Y*monitDPI.Y, adornerWidth, adornerHeight));
            // The angle is brought into [0, 360) for display with one add or subtract. For
            // example, -30 shows as 330 and 370 as 10.
            currentAngle = ((RotateTransform)((TransformGroup)AdornedElement.RenderTransform).Children[0]).Angle;
            if (currentAngle < 0)
                currentAngle += 360;
            else if (currentAngle >= 360)
                currentAngle -= 360;
            // Only images show the quality label and the effect button. Any other type collapses
            // both.
            if (((GenericContainer)AdornedElement).Type == GenericContainerType.Image)
            {
                # region Gestione etichettatura QUALITA'
                // The label reads one of two texts. A true VerificaQuality gives a red background
                // and a false one a green background, both at alpha 200.
                if (((GenericContainer)AdornedElement).ContentElement is ElementoImage)
                {
                    if ((((GenericContainer)AdornedElement).ContentElement as ElementoImage).VerificaQuality)
                    {
                        editQuality.Content = "Qualità Bassa";
                        editQuality.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, 255, 0, 0));
                    }
                    else
                    {
                        editQuality.Content = "Qualità Alta";
                        editQuality.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, 0, 255, 0));
                    }
                }
                else if (((GenericContainer)AdornedElement).ContentElement is ElementoContainer)
                {
                    if ((((GenericContainer)AdornedElement).ContentElement as ElementoContainer).VerificaQuality)
                    {
                        editQuality.Content = "Qualità Bassa";
                        editQuality.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, 255, 0, 0));
                    }
                    else
                    {
                        editQuality.Content = "Qualità Alta";
                        editQuality.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, 0, 255, 0));
                    }
                }
                #endregion
            }
            else
            {
                editQuality.Visibility = Visibility.Collapsed;
                editFx.Visibility = Visibility.Collapsed;
            }
            // Converts device-independent units to millimetres: 96 units per inch and 25.4 mm per
            // inch. For example, 378 gives 378 / 96 * 25.4 = 100.01, shown as "100 mm". The right
            // label shows the height and the bottom label the width.
            editRight.Content = Math.Round(desiredHeight / 96 * 25.4).ToString() + " mm";
            editBottom.Content = Math.Round(desiredWidth / 96 * 25.4).ToString() + " mm";
            editAngle.Content = Math.Round(currentAngle).ToString() + "°";          
            // From here currentAngle is in radians, for the position terms.
            currentAngle = currentAngle * Math.PI / 180;
            // The X and Y shown start from Canvas.Left/Top, adjusted by terms in the angle and
            // RenderTransformOrigin. They are then converted to millimetres like the size labels.
            double top = Canvas.GetTop((AdornedElement)) + Math.Sin(currentAngle) ;
            double y = top - AdornedElement.RenderTransformOrigin.X * Math.Sin(currentAngle); 
            double left = Canvas.GetLeft((AdornedElement)) + Math.Cos(currentAngle);
            double x = left + AdornedElement.RenderTransformOrigin.Y * (1 - Math.Cos(currentAngle));

            editLeft.Content = "X: " + Math.Round(x / 96 * 25.4).ToString() + " mm; Y: " + Math.Round(y / 96 * 25.4).ToString() + " mm";
            return finalSize;
        }

        #region Helper Methods

        // Helper method to instantiate the corner Thumbs, set the Cursor property, 
        // some appearance properties, and add the elements to the visual tree.
        void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor, Style style)
        {
            // Does nothing if the field already holds a control, so a repeated call cannot add a
            // second copy to visualChildren.
            if (cornerThumb != null) return;
            cornerThumb = new Thumb();

            if (style != null)
                cornerThumb.Style = style;
            cornerThumb.Cursor = customizedCursor;
            // Corner thumbs are 22 units on each side, scaled by the monitor density on each axis.
            cornerThumb.Width = 22*CommonData.Monitor.DPIDensity.X;
            cornerThumb.Height = 22* CommonData.Monitor.DPIDensity.Y;
            visualChildren.Add(cornerThumb);
        }
        /// <summary>
        /// The same as the overload above, but with a caller-given size, scaled by density.
        /// </summary>
        void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor, Style style,Size dim)
        {
            if (cornerThumb != null) return;
            cornerThumb = new Thumb();

            if (style != null)
                cornerThumb.Style = style;
            cornerThumb.Cursor = customizedCursor;
            cornerThumb.Width = dim.Width * CommonData.Monitor.DPIDensity.X;
            cornerThumb.Height = dim.Height * CommonData.Monitor.DPIDensity.Y;
            visualChildren.Add(cornerThumb);
        }

        /// <summary>
        /// Creates a display Label. Unlike the thumb overloads, it leaves the size to the template
        /// and the layout.
        /// </summary>
        void BuildAdornerCorner(ref Label cornerThumb, Cursor customizedCursor, ControlTemplate template)
        {
            if (cornerThumb != null) return;
            cornerThumb = new Label();
            if (template != null)
              cornerThumb.Template = template;
            cornerThumb.Cursor = customizedCursor;
            visualChildren.Add(cornerThumb);
        }

        // This method ensures that the Widths and Heights are initialized.  Sizing to content produces
        // Width and Height values of Double.NaN.  Because this Adorner explicitly resizes, the Width and Height
        // need to be set first.  It also sets the maximum size of the adorned element to the Parent's ActualSize.
        void EnforceSize(FrameworkElement adornedElement)
        {
            // The exact type check applies only to a plain Label; subclasses of Label are still
            // resized. Equals is used because NaN == NaN is false, while Double.Equals reports
            // true for NaN.
            if (adornedElement.GetType() != typeof(System.Windows.Controls.Label))
            {
                if (adornedElement.Width.Equals(Double.NaN))
                    adornedElement.Width = adornedElement.DesiredSize.Width;
                if (adornedElement.Height.Equals(Double.NaN))
                    adornedElement.Height = adornedElement.DesiredSize.Height;
            }
            // Caps the size at the parent's current actual size. A parent that is not a
            // FrameworkElement leaves the limits unchanged.
            FrameworkElement parent = adornedElement.Parent as FrameworkElement;
            if (parent != null)
            {
                adornedElement.MaxHeight = parent.ActualHeight;
                adornedElement.MaxWidth = parent.ActualWidth;
            }
        }
        #endregion
    }
}
