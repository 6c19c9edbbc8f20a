/*
 * Shape that draws a string as vector outlines, so Fill, Stroke and the other Shape settings apply
 * to the glyphs. Text, Origin and the five font properties share one change callback that rebuilds
 * the cached _textGeometry through FormattedText. DefiningGeometry hands that cache to the Shape
 * base for measuring and drawing. The geometry is built only when a property changes, so until the
 * first change the shape draws nothing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Threading;

namespace GarbeRel
{
    public class TextPath : Shape
    {
        /// <summary>
        /// Outline of the current text, rebuilt on every property change. It is null until the
        /// first change, which DefiningGeometry reports as Geometry.Empty.
        /// </summary>
        private Geometry _textGeometry;

        #region DependencyProperties

        /// <summary>
        /// Default is an empty string. AffectsMeasure and AffectsRender make layout re-measure and
        /// redraw the shape when the value changes, in addition to the rebuild done by
        /// OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
                                        typeof(String),
                                        typeof(TextPath),
                                        new FrameworkPropertyMetadata(
                                            String.Empty,
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender, OnPropertyChanged));
        /// <summary>
        /// Registered under the name Origin, matching the Origin wrapper below, although the field
        /// is called OriginPointProperty.
        /// </summary>
        public static readonly DependencyProperty OriginPointProperty =
            DependencyProperty.Register("Origin",
                                        typeof(Point),
                                        typeof(TextPath),
                                        new FrameworkPropertyMetadata(
                                            new Point(0, 0),
                                            FrameworkPropertyMetadataOptions.AffectsMeasure |
                                            FrameworkPropertyMetadataOptions.AffectsRender, OnPropertyChanged));
        /// <summary>
        /// The font properties reuse TextElement's definitions via AddOwner, so they accept the
        /// same values as text elements. Those flagged Inherits can pick up a value set on an
        /// ancestor, such as a FontFamily set on the Window. Defaults come from the system message
        /// font.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            TextElement.FontFamilyProperty.AddOwner(
                typeof(TextPath),
                new FrameworkPropertyMetadata(
                    SystemFonts.MessageFontFamily, 
                    FrameworkPropertyMetadataOptions.AffectsMeasure | 
                    FrameworkPropertyMetadataOptions.AffectsRender |
                    FrameworkPropertyMetadataOptions.Inherits, OnPropertyChanged));
        public static readonly DependencyProperty FontSizeProperty =
            TextElement.FontSizeProperty.AddOwner(
                typeof(TextPath),
                new FrameworkPropertyMetadata(
                    SystemFonts.MessageFontSize,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsRender, OnPropertyChanged));
        public static readonly DependencyProperty FontStretchProperty =
            TextElement.FontStretchProperty.AddOwner(
                typeof(TextPath),
                new FrameworkPropertyMetadata(
                    TextElement.FontStretchProperty.DefaultMetadata.DefaultValue,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsRender | 
                    FrameworkPropertyMetadataOptions.Inherits, OnPropertyChanged));
        public static readonly DependencyProperty FontStyleProperty =
            TextElement.FontStyleProperty.AddOwner(
                typeof(TextPath),
                new FrameworkPropertyMetadata(
                    SystemFonts.MessageFontStyle,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsRender |
                    FrameworkPropertyMetadataOptions.Inherits, OnPropertyChanged));
        public static readonly DependencyProperty FontWeightProperty =
            TextElement.FontWeightProperty.AddOwner(
                typeof(TextPath),
                new FrameworkPropertyMetadata(
                    SystemFonts.MessageFontWeight,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsRender |
                    FrameworkPropertyMetadataOptions.Inherits, OnPropertyChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Top-left corner of the text's layout box in the shape's coordinates. With Origin (10,5),
        /// every glyph outline is moved 10 units right and 5 down.
        /// </summary>
        [Bindable(true), Category("Appearance"), TypeConverter(typeof(PointConverter))]
        public Point Origin
        {
            get { return (Point)GetValue(OriginPointProperty); }
            set { SetValue(OriginPointProperty, value); }
        }

        [Bindable(true), Category("Appearance"), Localizability(LocalizationCategory.Font), TypeConverter(typeof(FontFamilyConverter))]
        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        [Bindable(true), Category("Appearance"), TypeConverter(typeof(FontSizeConverter)), Localizability(LocalizationCategory.None)]
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        [Bindable(true), Category("Appearance"), TypeConverter(typeof(FontStretchConverter))]
        public FontStretch FontStretch
        {
            get { return (FontStretch)GetValue(FontStretchProperty); }
            set { SetValue(FontStretchProperty, value); }
        }

        [Bindable(true), Category("Appearance"), TypeConverter(typeof(FontStyleConverter))]
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        [Bindable(true), Category("Appearance"), TypeConverter(typeof(FontWeightConverter))]
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }

        [Bindable(true), Category("Appearance")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Shape draws and measures whatever this returns, so the text appears only after
        /// CreateTextGeometry has run at least once.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                if (_textGeometry == null)
                    return Geometry.Empty;
                else
                    return _textGeometry;
            }
        }

        #endregion

        /// <summary>
        /// Shared by every property registered in this class. It runs only when a value actually
        /// changes, so a TextPath whose properties all keep their defaults never builds any
        /// geometry.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextPath)d).CreateTextGeometry();
        }

        private void CreateTextGeometry()
        {

            // Text can be set to null through the setter, so null is replaced by an empty string,
            // which yields an empty outline. The layout uses the calling thread's UI culture and
            // always flows left to right. The black brush does not shape the outline; colour comes
            // from the Shape's Fill and Stroke.
            FormattedText formattedText = new FormattedText(
                                Text ?? String.Empty,
                                Thread.CurrentThread.CurrentUICulture,
                                FlowDirection.LeftToRight,
                                new Typeface(
                                    FontFamily,
                                    FontStyle,
                                    FontWeight,
                                    FontStretch),
                                FontSize,
                                Brushes.Black);

            // Replaces the cached geometry wholesale. Glyph outlines are scaled with FontSize as
            // the em size, so FontSize 20 gives 20-unit em boxes, laid out from Origin.
            _textGeometry = formattedText.BuildGeometry(Origin);
        }

        public TextPath()
        {
        }

    }

}
