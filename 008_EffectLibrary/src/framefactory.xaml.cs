/*
 * Edits the border of a caller-supplied Border, Element, and applies a frame style to the content
 * of the ContentControl ElementShow; both must be set before any update runs. Eight child borders
 * each hold one side or corner value in their Tag. Clicking one toggles it orange to select it,
 * and the two sliders write into the selected Tags. UpdateBorder scales those Tags by percentValue
 * into Element, then applicaCorniceEsterna applies the style chosen in comboBox1 and records the
 * unscaled values, the style and the color in a new CornerObject, which UpdateBorder(Border) can
 * load back into the editors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace EffectLibrary
{
    public partial class framefactory : UserControl
    {
        public framefactory()
        {
            InitializeComponent();
        }

        public Border Element { get; set; }
        public Border CornerObject { get; set; }
        public ContentControl ElementShow { get; set; }
        /// <summary>
        /// Pixels per Tag unit, set once to the shorter side of Element divided by 200 while it is
        /// still zero. For a 400 by 300 Element it is 1.5, so a Tag of 100 gives 150 pixels, half
        /// the shorter side. It is not recomputed if Element is resized later.
        /// </summary>
        double percentValue;
        /// <summary>
        /// type is the comboBox1 index; -1, meaning no selection, or any value above 2 skips every
        /// case, and -1 also leaves CornerObject null.
        /// </summary>
        public void applicaCorniceEsterna(int type)
        {
            switch (type)
            {
                // Style 0 clears Element's border and lets the content fill ElementShow with no
                // mask.
                case 0:

                    Element.BorderBrush = new SolidColorBrush(Colors.Transparent);
                    Element.BorderThickness = new Thickness(0);
                    Element.CornerRadius = new CornerRadius(0);

                    ((FrameworkElement)ElementShow.Content).Width = ElementShow.Width;
                    ((FrameworkElement)ElementShow.Content).Height = ElementShow.Height;
                    ((FrameworkElement)ElementShow.Content).Margin = new Thickness(0);
                    ElementShow.OpacityMask = null;

                    break;
                // Style 2 insets the content by Element's border thickness: a 200 by 100
                // ElementShow with a thickness of 10 on every side gives a margin of 10 and
                // content of 180 by 80.
                case 2:
 
                    ((FrameworkElement)ElementShow.Content).Margin = Element.BorderThickness;
                    ((FrameworkElement)ElementShow.Content).Width = ElementShow.Width - (Element.BorderThickness.Left + Element.BorderThickness.Right);
                    ((FrameworkElement)ElementShow.Content).Height = ElementShow.Height - (Element.BorderThickness.Top + Element.BorderThickness.Bottom);
                    ElementShow.OpacityMask = null;

                    break;
                // Style 1 fills ElementShow and masks the content with a black Border that copies
                // Element's size, thickness and corner radii, so the content is opaque only where
                // that Border paints.
                case 1:
                    ((FrameworkElement)ElementShow.Content).Width = ElementShow.Width;
                    ((FrameworkElement)ElementShow.Content).Height = ElementShow.Height;
                    ((FrameworkElement)ElementShow.Content).Margin = new Thickness(0);
                    Border Clip = new Border() { Width = Element.Width, Height = Element.Height, BorderBrush = new SolidColorBrush(Colors.Transparent), BorderThickness = Element.BorderThickness, CornerRadius = Element.CornerRadius, Background = new SolidColorBrush(Colors.Black) };
                    ElementShow.OpacityMask = new VisualBrush(Clip);
                    break;
            }
            // Passing false to convertdouble keeps the raw Tag values, which is the form
            // UpdateBorder(Border) reads back; the Tag of CornerObject stores the style index for
            // the same round trip.
            if (type > 0)
            {
                CornerObject = new Border();
                CornerObject.Tag = type;
                CornerObject.BorderThickness = new Thickness(convertdouble(bleft.Tag, false), convertdouble(btop.Tag, false), convertdouble(bright.Tag, false), convertdouble(bbottom.Tag, false));
                CornerObject.CornerRadius = new CornerRadius(convertdouble(btl.Tag, false), convertdouble(btr.Tag, false), convertdouble(bbr.Tag, false), convertdouble(bbl.Tag, false));
                CornerObject.BorderBrush = new SolidColorBrush(color.SelectedColor);

            }
            else
                CornerObject = null;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// colorpicker raises ColorChanged only from its chip handler, so this runs on chip edits
        /// and not when SelectedColor is assigned in code.
        /// </summary>
        private void color_ColorChanged(object sender, EffectLibrary.colorpicker.EventArgs<System.Windows.Media.Color> e)
        {
            UpdateBorder();
        }



        /// <summary>
        /// Toggles a side between Transparent, meaning not selected, and Orange, meaning selected;
        /// a null background counts as Transparent. The slider handlers cast these backgrounds, so
        /// they must stay SolidColorBrush.
        /// </summary>
        private void btop_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (((Border)sender).Background == null)
                ((Border)sender).Background = new SolidColorBrush(Colors.Transparent);

            if (((SolidColorBrush)((Border)sender).Background).Color == Colors.Transparent)
                ((Border)sender).Background = new SolidColorBrush(Colors.Orange);
            else
                ((Border)sender).Background = new SolidColorBrush(Colors.Transparent); 
        }

        /// <summary>
        /// Uses the same toggle for the corner borders, which cslide_ValueChanged reads.
        /// </summary>
        private void btl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
             if (((Border)sender).Background == null)
                ((Border)sender).Background = new SolidColorBrush(Colors.Transparent);

             if (((SolidColorBrush)((Border)sender).Background).Color == Colors.Transparent)
                 ((Border)sender).Background = new SolidColorBrush(Colors.Orange);
             else
                 ((Border)sender).Background = new SolidColorBrush(Colors.Transparent); 
         
        }

        private double convertdouble(object o){
            return convertdouble(o, true);
        }
        /// <summary>
        /// A null Tag becomes 0, and text that does not parse also gives 0 because TryParse sets
        /// its out value to 0 when it fails. With percento true the value is multiplied by
        /// percentValue, which is still 0 before the first update.
        /// </summary>
        private double convertdouble(object o, bool percento)
        {
            if(o == null)
                o="0";
            double r;
            Double.TryParse(o.ToString(), out r);
            if (!percento)
                return r;
            return r * percentValue;
           
        }
        private void UpdateBorder()
        {
            // A NaN size means no explicit size was set, so the rendered size of ElementShow is
            // used instead; that size is 0 before layout.
            if (Double.IsNaN(Element.Width))
                Element.Width = ElementShow.ActualWidth;
            if (Double.IsNaN(Element.Height))
                Element.Height = ElementShow.ActualHeight;
            if (percentValue == 0)
                percentValue  = (Element.Width < Element.Height ? Element.Width : Element.Height) / 200;
          

            Element.BorderThickness = new Thickness(convertdouble(bleft.Tag), convertdouble(btop.Tag), convertdouble(bright.Tag), convertdouble(bbottom.Tag));
            Element.CornerRadius = new CornerRadius(convertdouble(btl.Tag), convertdouble(btr.Tag), convertdouble(bbr.Tag), convertdouble(bbl.Tag));
            Element.BorderBrush = new SolidColorBrush(color.SelectedColor);
            // The style is applied after Element gets its new thickness and radii, because style 2
            // reads that thickness and style 1 copies both.
            applicaCorniceEsterna(comboBox1.SelectedIndex);
        }
        /// <summary>
        /// Restores the editors from a Border in the form CornerObject produces. Its thickness and
        /// radii must be unscaled values, its BorderBrush a SolidColorBrush, and its Tag something
        /// Convert.ToInt32 accepts; a null Tag gives style 0.
        /// </summary>
        public void UpdateBorder(Border b)
        {
            if (b == null)
                return;
            if (Double.IsNaN(Element.Width))
                Element.Width = ElementShow.ActualWidth;
            if (Double.IsNaN(Element.Height))
                Element.Height = ElementShow.ActualHeight;

            if (percentValue == 0)
                percentValue = (Element.Width < Element.Height ? Element.Width : Element.Height) / 200;

            bleft.Tag = b.BorderThickness.Left;
            bright.Tag = b.BorderThickness.Right;
            btop.Tag = b.BorderThickness.Top;
            bbottom.Tag = b.BorderThickness.Bottom;

            btl.Tag = b.CornerRadius.TopLeft;
            btr.Tag = b.CornerRadius.TopRight;
            bbr.Tag = b.CornerRadius.BottomRight;
            bbl.Tag = b.CornerRadius.BottomLeft;

            // Assigning SelectedColor directly raises no ColorChanged, so color_ColorChanged does
            // not run a second update here.
            color.SelectedColor = ((SolidColorBrush)b.BorderBrush).Color;

            Element.BorderThickness = new Thickness(convertdouble(bleft.Tag), convertdouble(btop.Tag), convertdouble(bright.Tag), convertdouble(bbottom.Tag));
            Element.CornerRadius = new CornerRadius(convertdouble(btl.Tag), convertdouble(btr.Tag), convertdouble(bbr.Tag), convertdouble(bbl.Tag));
            Element.BorderBrush = new SolidColorBrush(color.SelectedColor);
            comboBox1.SelectedIndex = Convert.ToInt32(b.Tag);
            applicaCorniceEsterna(comboBox1.SelectedIndex);
        }

        private void bslide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // When no side is selected, all four are selected first, so the slider changes every
            // side.
            if (((SolidColorBrush)btop.Background).Color == Colors.Transparent
                && ((SolidColorBrush)bleft.Background).Color == Colors.Transparent
                && ((SolidColorBrush)bright.Background).Color == Colors.Transparent
                && ((SolidColorBrush)bbottom.Background).Color == Colors.Transparent
                )
            {
                btop.Background = new SolidColorBrush(Colors.Orange);
                bright.Background = new SolidColorBrush(Colors.Orange);
                bleft.Background = new SolidColorBrush(Colors.Orange);
                bbottom.Background = new SolidColorBrush(Colors.Orange);
            }

            // Each selected side stores the raw slider value; UpdateBorder applies the
            // percentValue scaling.
            if (((SolidColorBrush)btop.Background).Color == Colors.Orange)
                btop.Tag = e.NewValue;
            if (((SolidColorBrush)bleft.Background).Color == Colors.Orange)
                bleft.Tag =e.NewValue;
            if (((SolidColorBrush)bright.Background).Color == Colors.Orange)
                bright.Tag = e.NewValue;
            if (((SolidColorBrush)bbottom.Background).Color == Colors.Orange)
                bbottom.Tag = e.NewValue;

            UpdateBorder();

        }

        private void cslide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Works the same way for corners: if none is selected, all four are selected before
            // the slider value is stored.
            if (((SolidColorBrush)btl.Background).Color == Colors.Transparent
                && ((SolidColorBrush)btr.Background).Color == Colors.Transparent
                && ((SolidColorBrush)bbl.Background).Color == Colors.Transparent
                && ((SolidColorBrush)bbr.Background).Color == Colors.Transparent
                )
            {
                btl.Background = new SolidColorBrush(Colors.Orange);
                btr.Background = new SolidColorBrush(Colors.Orange);
                bbl.Background = new SolidColorBrush(Colors.Orange);
                bbr.Background = new SolidColorBrush(Colors.Orange);
            }

            if (((SolidColorBrush)btl.Background).Color == Colors.Orange)
                btl.Tag = e.NewValue;
            if (((SolidColorBrush)btr.Background).Color == Colors.Orange)
                btr.Tag = e.NewValue;
            if (((SolidColorBrush)bbr.Background).Color == Colors.Orange)
                bbr.Tag = e.NewValue;
            if (((SolidColorBrush)bbl.Background).Color == Colors.Orange)
                bbl.Tag = e.NewValue;

            UpdateBorder();

        }

    }
}
