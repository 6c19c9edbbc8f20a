/*
 * Named colour category with a brush, shaped for XmlSerializer: it has a public parameterless
 * constructor, read-write properties, and XmlInclude entries for the brush and transform types it
 * may hold at runtime. The name defaults to empty and the brush to opaque white.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Windows;

namespace CommonData
{
    /// <summary>
    /// A named color category with its brush
    /// </summary>
    [XmlInclude(typeof(MatrixTransform))]
    [XmlInclude(typeof(Brush))]
    [XmlInclude(typeof(SolidColorBrush))]
    [XmlInclude(typeof(LinearGradientBrush))]
    [XmlInclude(typeof(RadialGradientBrush))]
    [XmlInclude(typeof(ColorCategory))]
    [Serializable]
    [XmlRoot("ColorCategory")]
    public class ColorCategory
    {
        private string categoryName = string.Empty;
        /// <summary>
        /// Opaque white, with alpha and every channel at 0xFF, is the brush for both the
        /// parameterless and the name-only constructors.
        /// </summary>
        private Brush colorBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));

        public ColorCategory()
        {
        }

        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }

        public Brush ColorBrush
        {
            get { return colorBrush; }
            set { colorBrush = value; }
        }

        public ColorCategory(string categoryName)
            : this(categoryName, new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF)))
        {
        }

        /// <summary>
        /// Stores the brush as given, so a null brush stays null and ColorBrush then returns null.
        /// </summary>
        public ColorCategory(string categoryName, Brush ColorBrush)
        {
            this.categoryName = categoryName;
            this.colorBrush = ColorBrush;
        }

        public override string ToString()
        {
            // A category named Blue prints as "Category: Blue"; the brush is not part of the text.
            return "Category: " + this.categoryName;
        }
    }        
}
