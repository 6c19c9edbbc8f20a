using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonData;

namespace GarbeRel
{
    /// <summary>
    /// Dependency properties behind the element's CLR wrappers, and the members the page code
    /// calls on the element (link name, redraw, empty-text check, paste, note and week setup).
    /// </summary>
    public partial class ZentazoElement
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(ZentazoElement),
                new PropertyMetadata(false, OnSelectedChanged));

        public static readonly DependencyProperty BorderThickProperty =
            DependencyProperty.Register("BorderThick", typeof(Thickness), typeof(ZentazoElement),
                new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(ZentazoElement),
                new PropertyMetadata(0d, OnAngleChanged));

        public static readonly DependencyProperty FotoErrorProperty =
            DependencyProperty.Register("FotoError", typeof(bool), typeof(ZentazoElement),
                new PropertyMetadata(false));

        public static readonly DependencyProperty PathSourceProperty =
            DependencyProperty.Register("PathSource", typeof(string), typeof(ZentazoElement),
                new PropertyMetadata(""));

        public static readonly DependencyProperty PathShowProperty =
            DependencyProperty.Register("PathShow", typeof(string), typeof(ZentazoElement),
                new PropertyMetadata(""));

        /// <summary>
        /// The default is not a real point, so the first assignment, (0,0) included, always
        /// reaches OnPositionChanged and places the element on the canvas.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Point), typeof(ZentazoElement),
                new PropertyMetadata(new Point(double.NaN, double.NaN), OnPositionChanged));

        public static readonly DependencyProperty ElementSizeProperty =
            DependencyProperty.Register("ElementSize", typeof(Size), typeof(ZentazoElement),
                new PropertyMetadata(new Size(0, 0)));

        /// <summary>
        /// "M." marks the main element of a linked group and "C." its companions (caption,
        /// comment); an empty name means no link.
        /// </summary>
        public string NomeLink
        {
            get { return _NomeLink; }
            set { _NomeLink = value ?? ""; }
        }

        /// <summary>
        /// Marks the element as changed and redraws its image from the current crop and visible
        /// window; ignoreImageCache rereads the file when it was rewritten on disk.
        /// </summary>
        public void DirtySource(bool ignoreImageCache)
        {
            this.Modified = true;
            if (this.ElementoImage == null) return;
            if (this.TypeElement != ZentazoElementType.Foto && this.TypeElement != ZentazoElementType.FotoText) return;
            if (string.IsNullOrEmpty(this.PathSource)) return;
            this.RenderImage(ignoreImageCache);
        }

        /// <summary>
        /// True when the element has no text box or its text is only white space.
        /// </summary>
        public bool TestoAssente()
        {
            RichTextBox testo = this.ElementoTesto;
            if (testo == null || testo.Document == null) return true;
            return new TextRange(testo.Document.ContentStart, testo.Document.ContentEnd).Text.Trim().Length == 0;
        }

        /// <summary>
        /// The smallest size the element may take, as set on its grid.
        /// </summary>
        public Size GetSizeMin()
        {
            return Utility.SizeSafe(grid.MinWidth, grid.MinHeight);
        }

        /// <summary>
        /// Pastes what the manager copied; with soloEffetti only the look goes onto the selection.
        /// </summary>
        public void Incolla(bool soloEffetti = false)
        {
            SetFristElement();
            Manager.IncollaElementi(soloEffetti);
        }

        public bool CanPaste()
        {
            return Manager != null && Manager.CanPaste();
        }

        /// <summary>
        /// Applies the crop in RectCrop to a bitmap being initialised. RectCrop holds fractional
        /// edges of the source (0,0,1,1 is no crop); they are taken on the size the bitmap decodes
        /// to (DecodePixelWidth when set, else the real pixels). Returns true when a crop was
        /// applied.
        /// </summary>
        public bool ritaglioEseguito(BitmapImage bmp)
        {
            if (rectCrop.X == 0 && rectCrop.Width == 1 && rectCrop.Y == 0 && rectCrop.Height == 1) return false;
            if (rectCrop.IsEmpty || WidthPxReali <= 0 || HeightPxReali <= 0) return false;
            double w = WidthPxReali;
            double h = HeightPxReali;
            if (bmp.DecodePixelWidth > 0)
            {
                w = bmp.DecodePixelWidth;
                h = bmp.DecodePixelWidth * HeightPxReali / WidthPxReali;
            }
            int x = (int)(rectCrop.X * w);
            int y = (int)(rectCrop.Y * h);
            int cw = (int)(System.Math.Min(rectCrop.Width, 1) * w) - x;
            int ch = (int)(System.Math.Min(rectCrop.Height, 1) * h) - y;
            if (x < 0 || y < 0 || cw <= 0 || ch <= 0) return false;
            bmp.SourceRect = new System.Windows.Int32Rect(x, y, cw, ch);
            return true;
        }

        /// <summary>
        /// Refits the content to the cropped part of the photo after RectCrop changed: the box
        /// keeps its longer side and takes the crop's proportions, then the image is redrawn.
        /// </summary>
        public void ArrangeRitaglia()
        {
            double fw = rectCrop.Width - rectCrop.X;
            double fh = rectCrop.Height - rectCrop.Y;
            if (fw > 0 && fh > 0 && WidthPxReali > 0 && HeightPxReali > 0 && LockLayout != LockType.Inner)
            {
                Size size = ElementManager.Proporziona(Utility.SizeSafe(WidthPxReali * fw, HeightPxReali * fh), WidthContent, HeightContent);
                WidthContent = size.Width;
                HeightContent = size.Height;
            }
            DirtySource(true);
        }

        /// <summary>
        /// Sets up the note element and returns the background brush of its lined area.
        /// </summary>
        public Brush SetNoteElement(int IdType, double DimNote, int TemaNota, string DesNota)
        {
            InfoNote = new NoteInfo(IdType, DimNote, TemaNota, DesNota);
            ucNote note = NoteElement;
            if (note == null) return null;
            note.Info = InfoNote;
            Brush sfondo = note.initucNote();
            note.GetBorder().Background = sfondo;
            note.Width = Utility.DimSafe(WidthContent);
            note.Height = Utility.DimSafe(HeightContent);
            return sfondo;
        }

        /// <summary>
        /// Sets up the week-planner element for the given year, ISO week and theme.
        /// </summary>
        public void SetWeekElement(int Year, int Week, int TemaAgenda)
        {
            ucWeekElement week = WeekElement;
            if (week == null) return;
            week.Year = Year;
            week.Week = Week;
            week.TemaAgenda = TemaAgenda;
            week.Width = Utility.DimSafe(WidthContent);
            week.Height = Utility.DimSafe(HeightContent);
            week.InitWeekElement();
        }

        /// <summary>
        /// Screen path: the source loads at the base resolution.
        /// </summary>
        public void ImpostaSource(bool CheckDimensione)
        {
            ImpostaSource((int)DPIBase, CheckDimensione, 172, false, false);
        }

        public void ImpostaSource()
        {
            ImpostaSource(false);
        }
    }
}
