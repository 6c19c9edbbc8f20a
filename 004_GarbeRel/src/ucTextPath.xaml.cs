/*
 * Draws outlined text with a TextPath that is the Visual of a VisualBrush. That brush paints the
 * Background of the control's Border content, or of the nested Border when the outer one has a
 * child. Each property setter stores its value in a backing field and then pushes it into that
 * TextPath. InitTextPath applies text, colours, thickness, font and alignment in one call, and can
 * clear the outer border's brushes first.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace GarbeRel
{
    /// <summary>
    /// Logica di interazione per l'elemento testo
    /// </summary>
    public partial class ucTextPath : UserControl
    {
        /// <summary>
        /// The backing fields hold the last assigned values, and the getters return these rather
        /// than reading the TextPath back, so the two agree only after a setter has run.
        /// </summary>
        string _Text = "";
        Brush _Fill = new SolidColorBrush(Colors.Black);
        Brush _Stroke = new SolidColorBrush(Colors.Black);
        double _StrokeThickness=1;
        AlignmentX _Allineamento = AlignmentX.Center;

        /// <summary>
        /// When 1, InitTextPath clears the outer border's border brush to transparent, and its
        /// background too when the VisualBrush sits on a nested child.
        /// </summary>
        public int Type { get; set; }

        public ucTextPath()
        {
            InitializeComponent();
        }

        #region FILL
        /// <summary>
        /// Assumes Content is a Border whose Background, or whose child's Background, is a
        /// VisualBrush over a TextPath; any other tree makes the casts throw InvalidCastException.
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                // The nested Border is preferred whenever it exists, so the outer Background is
                // used only when the outer Border has no child.
                if (((Border)Content).Child != null)
                    ((TextPath)(((VisualBrush)((Border)((Border)Content).Child).Background)).Visual).Text = _Text;
                else
                    ((TextPath)(((VisualBrush)((Border)Content).Background)).Visual).Text = _Text;
            }
        }
        public Brush Fill
        {
            get { return _Fill; }
            set
            {
                _Fill = value;
                if (((Border)Content).Child != null)
                    ((TextPath)(((VisualBrush)((Border)((Border)Content).Child).Background)).Visual).Fill = _Fill;
                else
                    ((TextPath)(((VisualBrush)((Border)Content).Background)).Visual).Fill = _Fill;
            }
        }
        public Brush Stroke
        {
            get { return _Stroke; }
            set
            {
                _Stroke = value;
                if (((Border)Content).Child != null)
                    ((TextPath)(((VisualBrush)((Border)((Border)Content).Child).Background)).Visual).Stroke = _Stroke;
                else
                    ((TextPath)(((VisualBrush)((Border)Content).Background)).Visual).Stroke = _Stroke;
            }
        }
        public double StrokeThickness
        {
            get { return _StrokeThickness; }
            set
            {
                _StrokeThickness = value;
                if (((Border)Content).Child != null)
                    ((TextPath)(((VisualBrush)((Border)((Border)Content).Child).Background)).Visual).StrokeThickness = _StrokeThickness;
                else
                    ((TextPath)(((VisualBrush)((Border)Content).Background)).Visual).StrokeThickness = _StrokeThickness;
            }
        }
        /// <summary>
        /// Alignment is set on the VisualBrush, not on the TextPath, so it positions the whole
        /// drawn text inside the border.
        /// </summary>
        public AlignmentX Allineamento
        {
            get { return _Allineamento; }
            set
            {
                _Allineamento = value;
                if (((Border)Content).Child != null)
                    ((VisualBrush)((Border)((Border)Content).Child).Background).AlignmentX = _Allineamento;
                else
                    ((VisualBrush)((Border)Content).Background).AlignmentX = _Allineamento;

            }
        }
        #endregion

        /// <summary>
        /// Text is set before anything else. A null borderbrush or background leaves the current
        /// Stroke or Fill unchanged, while bordo is always applied as StrokeThickness. The font and
        /// alignment are written straight into the TextPath and the brush, along the same
        /// child-or-outer path the setters use.
        /// </summary>
        public void InitTextPath(string testo, double bordo, Brush background, Brush borderbrush, FontFamily font, AlignmentX align)
        {
            Text = testo;
            // FontSize is set on the user control only; unlike FontFamily below, it is not copied
            // into the TextPath here.
            FontSize = 30;

            if (Type == 1)
            {
                if (((Border)this.Content).Child != null)
                    ((Border)this.Content).Background = new SolidColorBrush(Colors.Transparent);
                ((Border)this.Content).BorderBrush = new SolidColorBrush(Colors.Transparent);
            }

            if (borderbrush != null)
                this.Stroke = borderbrush;
            
            this.StrokeThickness = bordo;
            
            if (background != null)
                Fill = background;

            this.FontFamily = font;


            if (((Border)Content).Child != null)
                ((TextPath)(((VisualBrush)((Border)((Border)Content).Child).Background)).Visual).FontFamily = this.FontFamily;
            else
                ((TextPath)(((VisualBrush)((Border)Content).Background)).Visual).FontFamily = this.FontFamily;

            // Writing the backing field and then the brush has the same effect as assigning the
            // Allineamento property.
            _Allineamento=align ;



            if (((Border)Content).Child != null)
                ((VisualBrush)((Border)((Border)Content).Child).Background).AlignmentX = _Allineamento;
            else
                ((VisualBrush)((Border)Content).Background).AlignmentX = _Allineamento;
        }

    }
}
