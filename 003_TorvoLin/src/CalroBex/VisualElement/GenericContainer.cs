/*
 * Hosts an element on a Canvas with three children at fixed indices: a Border holding the content
 * at 0, a Border used as a frame at 1, and a transparent ElementoUp at 2, which the accessor
 * properties reach by index. The constructor moves the content's position, size, transform,
 * opacity and mask onto the container and places the content at the container's origin.
 * applicaCorniceEsterna scales the frame from the shorter side, then places the content inside the
 * frame, under it, or clipped to its shape, and moves any effect between the content and the
 * frame. SizeChanged resizes all three children and applies the stored frame again.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroBex.VisualElement
{
    public class GenericContainer : Canvas, ElementoBase
    {
        public FrameType Frame { get; set; }
        public bool isSelect { get; set; }
        public bool isModified { get; set; }
        public bool isEdit { get; set; }
        public bool isBorder { get; set; }
        public float WidthPxReali { get; set; }
        public float HeightPxReali { get; set; }

        public double QualityFoto { get; set; }
        public double QualityPage { get; set; }
        public int IdElement { get; set; }
        public string NomeElemento { get; set; }
        public bool RenderLayout { get; set; }
        GenericContainerType _Type;
        /// <summary>
        /// The getter ignores _Type and derives the kind from the content: an ElementoTesto gives
        /// Text, and any other content, including none, gives Image.
        /// </summary>
        public GenericContainerType Type
        {
            get
            {
                if (ContentElement is ElementoTesto)
                {
                    return GenericContainerType.Text;
                }
                else
                {
                    return GenericContainerType.Image;
                }

            }
            set
            {
                _Type = value;
            }
        }

        //Contengo un Border per cui sfrutto il proprietario
        public FrameworkElement ContentElement
        {
            get
            {
                // Returns the child of the Border at index 0. It needs at least one child, and
                // child 0 must be a Border.
                return (FrameworkElement)((Border)this.Children[0]).Child;
            }
        }
        public FrameworkElement TopElement
        {
            get
            {
                // Index 2 is the ElementoUp added by the content constructor.
                return (FrameworkElement)this.Children[2];
            }
        }
        //Contengo un Border per cui sfrutto il CornerElement
        public FrameworkElement CornerElement
        {
            get
            {
                return (FrameworkElement)this.Children[1];
            }
        }
        /// <summary>
        /// Swaps the Border's child in place, so the new content keeps index 0, the z-order, and
        /// the Border's margin and mask. The current content must exist so that its Parent can be
        /// found.
        /// </summary>
        public void ChangeContent(FrameworkElement ContentElement)
        {
            ((Border)this.ContentElement.Parent).Child = ContentElement;
        }
        public override string ToString()
        {
            return base.ToString() + ", ElementoBase";
        }
        public void ExitCommand()
        {
            // int.MinValue for the content and int.MinValue + 1 for the frame keep the frame drawn
            // over the content, while ElementoUp at int.MaxValue stays above both.
            Panel.SetZIndex((UIElement)ContentElement.Parent, int.MinValue);
            Panel.SetZIndex(CornerElement, -2147483647);
            Panel.SetZIndex(TopElement, int.MaxValue);
            TopElement.Visibility = Visibility.Visible;
            // Text content also loses the editing border.
            if (this.ContentElement is ElementoTesto)
            {
                ((ElementoTesto)this.ContentElement).BorderBrush = null;
                ((ElementoTesto)this.ContentElement).BorderThickness = new Thickness(0);
            }
        }
        public Border bcorner { get; set; }
        public void applicaCorniceEsterna(Border bord)
        {
            // The frame is stored unscaled, so each resize scales from the original thickness
            // instead of compounding earlier scaling.
            bcorner = bord;



            if (bord != null)
            {
                // The scale factor is the shorter side over 200. For example, 400 x 300 gives 1.5,
                // so a thickness of 10 becomes 15 and a radius of 20 becomes 30.
                double factor = this.Width < this.Height ? this.Width / 200 : this.Height / 200;
                ((Border)this.CornerElement).BorderThickness = new Thickness(bord.BorderThickness.Left * factor, bord.BorderThickness.Top * factor, bord.BorderThickness.Right * factor, bord.BorderThickness.Bottom * factor);
                ((Border)this.CornerElement).CornerRadius = new CornerRadius(bord.CornerRadius.TopLeft * factor, bord.CornerRadius.TopRight * factor, bord.CornerRadius.BottomRight * factor, bord.CornerRadius.BottomLeft * factor);
                ((Border)this.CornerElement).BorderBrush = bord.BorderBrush;
                // The frame kind is the Border's Tag converted to an integer, so Tag must hold a
                // value Convert.ToInt32 accepts.
                this.Frame = (FrameType)Convert.ToInt32(bord.Tag);
            }
            else
            {
                this.Frame = FrameType.None;
            }

            switch (this.Frame)
            {
                case FrameType.None:
                    //Correzione se cornice GenericContainer' Outher
                    ((Border)this.CornerElement).BorderBrush = new SolidColorBrush(Colors.Transparent);
                    ((Border)this.CornerElement).BorderThickness = new Thickness(0);
                    ((Border)this.CornerElement).CornerRadius = new CornerRadius(0);
                    this.ContentElement.Width = this.Width;
                    this.ContentElement.Height = this.Height;
                    ((Border)this.ContentElement.Parent).Margin = new Thickness(0);
                    ((Border)this.ContentElement.Parent).OpacityMask = null;
                    break;
                case FrameType.Inner:
                    ((Border)this.ContentElement.Parent).Margin = ((Border)this.CornerElement).BorderThickness;
                    this.ContentElement.Width = this.Width - (((Border)this.CornerElement).BorderThickness.Left + ((Border)this.CornerElement).BorderThickness.Right);
                    this.ContentElement.Height = this.Height - (((Border)this.CornerElement).BorderThickness.Top + ((Border)this.CornerElement).BorderThickness.Bottom);
                    ((Border)this.ContentElement.Parent).OpacityMask = null;
                    break;
                case FrameType.Outher:
                    // Outer frame: the content keeps the full size and the frame is drawn over it.
                    this.ContentElement.Width = this.Width;
                    this.ContentElement.Height = this.Height;
                    ((Border)this.ContentElement.Parent).Margin = new Thickness(0);

                    // This border exists only as the mask shape. Its black background supplies the
                    // opaque part of the mask, so the content is clipped to this border's shape.
                    Border bfittizio = new Border()
                    {
                        Width = this.Width,
                        Height = this.Height,
                        BorderBrush = new SolidColorBrush(Colors.Transparent),
                        BorderThickness = ((Border)this.CornerElement).BorderThickness,
                        CornerRadius = ((Border)this.CornerElement).CornerRadius,
                        Background = new SolidColorBrush(Colors.Black)
                    };
                    ((Border)this.ContentElement.Parent).OpacityMask = new VisualBrush(bfittizio);

                    break;
            }

            // Effects follow the frame. Without a frame, an effect on the frame border moves to
            // the content; with one, the content's effect moves to the frame. Afterwards at most
            // one of the two carries an effect.
            if (this.Frame == FrameType.None)
            {
                //Status Prima di eseguire cambio frame
                if (this.CornerElement.Effect != null)
                {
                    this.ContentElement.Effect = this.CornerElement.Effect;
                }
                this.CornerElement.Effect = null;
            }
            else
            {
                //Status dopo cambio frame, sono passato da none ad un frame
                if (this.ContentElement.Effect != null)
                {
                    this.CornerElement.Effect = this.ContentElement.Effect;
                    this.ContentElement.Effect = null;
                }
            }
        }
        /// <summary>
        /// Parameterless version: the caller must add the children at indices 0 to 2 before Loaded
        /// or SizeChanged runs, because both handlers read them.
        /// </summary>
        public GenericContainer()
        {
            base.KeyDown += new KeyEventHandler(this.ElementoImage_KeyDown);
            base.PreviewMouseWheel += new MouseWheelEventHandler(this.ElementoImage_PreviewMouseWheel);
            base.ToolTip = new toolTipElement();
            base.ToolTipOpening += new ToolTipEventHandler(this.ElementoImage_ToolTipOpening);

            base.Loaded += new RoutedEventHandler(GenericContainer_Loaded);

            base.SizeChanged += new SizeChangedEventHandler(GenericContainer_SizeChanged);
        }

        private void GenericContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // All three layers take the new size, then the stored frame is applied again. For an
            // inner frame that shrinks the content again and rescales the thickness to the new
            // shorter side.
            ContentElement.Width = e.NewSize.Width;
            ContentElement.Height = e.NewSize.Height;
            TopElement.Width = e.NewSize.Width;
            TopElement.Height = e.NewSize.Height;
            CornerElement.Width = e.NewSize.Width;
            CornerElement.Height = e.NewSize.Height;

            applicaCorniceEsterna(bcorner);
        }

        private void GenericContainer_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the same z-order as ExitCommand once the element is loaded.
            Panel.SetZIndex((UIElement)ContentElement.Parent, int.MinValue);
            Panel.SetZIndex(CornerElement, -2147483647);
            Panel.SetZIndex(TopElement, int.MaxValue);
            TopElement.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Content must have a TransformGroup with the rotation at index 0 and the scale at index
        /// 1. Unlike ElementoContainer, no zero skew is added here, so the group may hold only two
        /// transforms.
        /// </summary>
        public GenericContainer(FrameworkElement Content)
        {
            Border ContentUsed = new Border();//ContentUsed è un elemento con massimo un elemento figlio che sarebbe ContentControl
            Border CornerEffect = new Border();
            //Nome alias del Container
            this.Name = "MC_" + CommonData.Utility.RemoveSpecialCharacters(Guid.NewGuid().ToString());
            this.RenderTransformOrigin = new Point(0.5, 0.5);
            this.RenderTransform = new TransformGroup();
            TransformGroup tgExgroup = (TransformGroup)Content.RenderTransform;

            ((TransformGroup)this.RenderTransform).Children.Add(new RotateTransform(((RotateTransform)tgExgroup.Children[0]).Angle));
            ((TransformGroup)this.RenderTransform).Children.Add(new ScaleTransform(((ScaleTransform)tgExgroup.Children[1]).ScaleX, ((ScaleTransform)tgExgroup.Children[1]).ScaleY));
            if (tgExgroup.Children.Count > 2)//Le ho calcolate anche se possono essere inserite effetti di skew unpurpose
            {
                ((TransformGroup)this.RenderTransform).Children.Add(new SkewTransform(((SkewTransform)tgExgroup.Children[2]).AngleX, ((SkewTransform)tgExgroup.Children[2]).AngleY));
            }
            //Partiamo dal presupposto che opacity e opacitymask siano attributi possedute sempre anche dell container stesso
            this.Opacity = Content.Opacity;
            this.OpacityMask = Content.OpacityMask;
            // The container takes the content's Canvas position, then the content is placed at 0,0
            // inside it, so the content stays where it was on screen.
            Canvas.SetLeft(this, Canvas.GetLeft(Content));
            Canvas.SetTop(this, Canvas.GetTop(Content));
            //Mettiamo a zero le coordinate e quindi andranno a 0,0 del container stesso
            Canvas.SetLeft(Content, 0);
            Canvas.SetTop(Content, 0);
            //Posizioni e taglie adattate
            this.Width = Content.Width;
            this.Height = Content.Height;
            //Settagio dei cildren
            ContentUsed.Child = Content;

            ElementoUp ElementoUp = new ElementoUp()
            {
                Background = new SolidColorBrush(Colors.Transparent)
            };


            // ContentElement, CornerElement and TopElement rely on these indices, so the three
            // children must stay in this order.
            this.Children.Add(ContentUsed);//0 fisso
            this.Children.Add(CornerEffect);//1 fisso
            this.Children.Add(ElementoUp);//2 fisso
            // ElementoUp has a transparent background and is hit-testable, so as the topmost child
            // it receives mouse input over the content.
            ElementoUp.IsHitTestVisible = true;
            //Eventi da ereditare dal container stesso
            base.KeyDown += new KeyEventHandler(this.ElementoImage_KeyDown);
            base.PreviewMouseWheel += new MouseWheelEventHandler(this.ElementoImage_PreviewMouseWheel);
            base.ToolTip = new toolTipElement();
            base.ToolTipOpening += new ToolTipEventHandler(this.ElementoImage_ToolTipOpening);
            this.Background = new SolidColorBrush(Colors.Transparent);
            this.Loaded += new RoutedEventHandler(GenericContainer_Loaded);

            // Until a frame is applied, bcorner is null, and applicaCorniceEsterna treats null as
            // no frame.
            this.SizeChanged += new SizeChangedEventHandler(GenericContainer_SizeChanged);
        }

        void GenericContainer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ClickCount == 2)
            {
                Keyboard.Focus(this.ContentElement);
            }
        }

        private void ElementoImage_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ((toolTipElement)this.ToolTip).XY = new Point(Math.Round(Canvas.GetLeft(this), 2), Math.Round(Canvas.GetTop(this), 2));
            ((toolTipElement)this.ToolTip).LH = CommonData.Utility.SizeSafe(Math.Round(this.ActualWidth, 2), Math.Round(this.ActualHeight, 2));
            ((toolTipElement)this.ToolTip).Gradi = ((RotateTransform)((TransformGroup)this.RenderTransform).Children[0]).Angle.ToString();
        }
        private void ElementoImage_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                // Each wheel event changes the size by 5% of its current value: 200 becomes 210
                // going up, or 190 going down.
                this.Width += (((this.Width * 5) / 100));
                this.Height += (((this.Height * 5) / 100));
            }
            else
            {
                this.Width -= (((this.Width * 5) / 100));
                this.Height -= (((this.Height * 5) / 100));
            }
            e.Handled = true;
        }
        private void ElementoImage_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape shows ElementoUp again, then calls RemoveBoxAdorner, sets this container as
            // SelectedElement and calls ShowBoxAdorner, in that order.
            if (e.Key == Key.Escape)
            {
                this.Children[2].Visibility = Visibility.Visible;
                ObjectManager.RemoveBoxAdorner();
                ObjectManager.SelectedElement = this;
                ObjectManager.ShowBoxAdorner();
            }
        }
    }
}
