/*
 * Shows one page of a PDF file as a rounded Border, either as the rendered page or as a lighter
 * Segnaposto panel with two buttons. ShowChild picks the file-name label from GetBookMark or the
 * page from GetFixedPage. GetFixedPage first asks ObjectManager for a page held under the
 * element's Name and builds one only when none comes back. It then fits the page into Bounds.
 * Stato, together with the shared ObjectManager.StatoPDF, chooses between the panel and the real
 * page, and the panel's buttons switch this element, or every PDF element on the same canvas, to
 * the rendered form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TallComponents.PDF.Rasterizer.Configuration;
using TallComponents.PDF.Rasterizer.Diagnostics;
using TallComponents.PDF.Rasterizer.Fonts;
using Microsoft.Win32;
using System.IO;


namespace CalroBex.VisualElement
{
    public class ElementoPDF : Border, ElementoBase
    {
        /// <summary>
        /// Segnaposto builds the button panel without touching the PDF file; Pagina loads and
        /// converts the real page.
        /// </summary>
        public enum IStato
        {
            Segnaposto, Pagina
        }
        public IStato Stato { get; set; }
        /// <summary>
        /// Rendering settings kept across conversions of this element: init hooks the font resolver
        /// on them, and GetFixedPage raises their quality before the first real render.
        /// </summary>
        private RenderSettings renderSettings;
         private TallComponents.PDF.Rasterizer.ConvertToWpfOptions convertOptions;
        private Summary summary;
        private string path = "";
        /// <summary>
        /// Last flag passed to GetFixedPage(bool), forwarded to each ObjectManager page call.
        /// </summary>
        private bool IsServer =false;
        /// <summary>
        /// Reading Path is not a plain getter. It first follows ObjectManager.OldPathPDF, so a file
        /// that was relocated once resolves to its new place. If the file still doesn't exist, it
        /// warns and shows a file dialog until path names an existing file. The setter stores the
        /// value as given.
        /// </summary>
        public string Path
        {
            get
            {
                OpenFileDialog f = new OpenFileDialog();
                f.Filter = "File PDF|*.pdf;";
                f.Multiselect = false;
                if (ObjectManager.OldPathPDF.ContainsKey(path))
                    path = ObjectManager.OldPathPDF[path];
                // The starting path is kept so the old-to-new mapping is recorded only when the
                // user picked a different file.
                string inizio = path;
                if (!System.IO.File.Exists(path))
                {
                    MessageBox.Show("Attenzione il file PDF che avevi precedentemente selezionato è stato spostato o eliminato.\nCaricalo nuovamente ");
                    // Only a confirmed dialog changes path, so the dialog is shown again until the
                    // chosen file exists.
                    while (!System.IO.File.Exists(path))
                    {
                        if (f.ShowDialog() == true)
                            path = f.FileName;
                    }
                    if (inizio != path)
                    {
                        // Creating the entry first and then assigning it works for a first
                        // relocation and for later ones alike. For example, with a.pdf missing and
                        // b.pdf chosen, OldPathPDF["a.pdf"] becomes "b.pdf", and the next element
                        // still pointing at a.pdf resolves at the lookup above without a dialog.
                        if (!ObjectManager.OldPathPDF.ContainsKey(inizio))
                            ObjectManager.OldPathPDF.Add(inizio, "");
                        ObjectManager.OldPathPDF[inizio] = path;
                    }
                }
                return path;
            }

            set
            {
                path = value;

            }
        }
        public int PageIndex { get; set; }
        public Rect Bounds { get; set; }
        public ElementoPDF()
        {
            init();
        }
        public ElementoPDF(Rect Area)
        {
            init();
            // Bounds is the area that both the Segnaposto panel and the rendered page are sized
            // and scaled to.
            Bounds = Area;
        }
        /// <summary>
        /// Both constructors call this. It recreates the log, the settings, the conversion options
        /// and the summary. Smoothing starts off and is raised only when a real page renders.
        /// Setting ConvertToImages to false asks for WPF elements instead of bitmaps.
        /// </summary>
        public void init()
        {
            LogConversionePagina = new List<String>();

            renderSettings = new TallComponents.PDF.Rasterizer.Configuration.RenderSettings();

            renderSettings.TextSettings.ResolveFont += new ResolveFontEventHandler(TextSettings_ResolveFont);

            convertOptions = new TallComponents.PDF.Rasterizer.ConvertToWpfOptions();
            convertOptions.ConvertToImages = false;
            renderSettings.CurveSettings.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;// Use higher settings if required

            CornerRadius = new CornerRadius(4);
            summary = new Summary();
        }
        #region ElementoBase Membri di
        public bool isSelect { get; set; }

        public bool isModified { get; set; }

        public bool isEdit { get; set; }

        public bool isBorder { get; set; }
        #endregion

        public void ClearLog()
        {
            LogConversionePagina.Clear();
        }
        public List<String> LogConversionePagina { get; private set; }

        /// <summary>
        /// The child is cleared first, so a TypeShow other than Miniature or Pagina leaves the
        /// border empty.
        /// </summary>
        public void ShowChild(TypeShow visualizza)
        {
            this.Child = null;
            if (visualizza == TypeShow.Miniature)
                Child = GetBookMark();
            if (visualizza == TypeShow.Pagina)
            {
                Child = GetFixedPage();
            }
        }

        /// <summary>
        /// Builds a label page: a black rounded box with the file name and the 1-based page number,
        /// placed on a canvas the size of Bounds inside a FixedPage that shares this DataContext.
        /// Reading Path here can open the file dialog if the file has moved.
        /// </summary>
        public FrameworkElement GetBookMark()
        {
            Grid g = new Grid();
            g.ClipToBounds = true;
            TextBlock tb = new TextBlock();
            tb.FontSize = 90;
            tb.Margin = new Thickness(10);
            tb.TextWrapping = TextWrapping.Wrap;
            tb.Text = new FileInfo(Path).Name + "\nPagina: " + (PageIndex + 1).ToString();

            // With a Bounds.Width of 600, the text wraps at 510.
            tb.Width = this.Bounds.Width - 90;
            tb.Foreground = new SolidColorBrush(Colors.White);
            Border b = new Border();
            b.Child = tb;
            b.BorderBrush = new SolidColorBrush(Colors.Silver);
            b.Background = new SolidColorBrush(Colors.Black);
            b.CornerRadius = new CornerRadius(20);
            b.BorderThickness = new Thickness(10);
            b.Margin = new Thickness(0, 250, 0, 0);
            g.Children.Add(b);
            Canvas c = new Canvas();
            c.Children.Add(g);
            FixedPage fp = new FixedPage();
            c.Width = Bounds.Width;
            c.Height = Bounds.Height;
            fp.DataContext = this.DataContext; ;
            fp.Children.Add(c);
            return fp;
        }

        public FixedPage GetFixedPage()
        {
            return GetFixedPage(false);
        }

        /// <summary>
        /// Returns this element's page, preferring the one ObjectManager holds under Name, then
        /// fits it into Bounds. The result is null when a real page is wanted but PageIndex lies
        /// past the end of the document.
        /// </summary>
        public FixedPage GetFixedPage(Boolean IsServer)
        {
            this.IsServer = IsServer;
            // Once the shared mode is Pagina, a Segnaposto element upgrades itself and drops what
            // is held under its name, so the lookup below cannot hand back the old panel.
            if (ObjectManager.StatoPDF==IStato.Pagina && Stato == IStato.Segnaposto)
            {
                Stato = IStato.Pagina;
                ObjectManager.DelGetFixedPage(this.Name);
            }
            FixedPage fp = null;
            // Passing a null page asks for the one held under this Name; a null result means the
            // page is built below.
            fp = ObjectManager.AddGetFixedPage(this.Name, fp, IsServer);
                #region Abbiamo richiesto di trasformarlo in segnaposto per migliorare la rapidità

                if (fp == null)
                {
                    if (Stato == IStato.Pagina)
                    {
                        // These settings stay on renderSettings, so later renders of this element
                        // keep the higher quality.
                        renderSettings.CurveSettings.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;// Use higher settings if required
                        renderSettings.ColorSettings.BackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
                        renderSettings.RenderPurpose = TallComponents.PDF.Rasterizer.Configuration.RenderPurpose.Printing;
                        // If loading or converting fails, the document is fetched again with the
                        // extra true argument and converted once more. An exception on that second
                        // try leaves this method.
                        try
                        {
                            TallComponents.PDF.Rasterizer.Document pdfDocument = ObjectManager.getPDFDocument(Path);
                            // A PageIndex outside the document leaves fp null; for example, a
                            // 3-page file with PageIndex 3.
                            if (pdfDocument.Pages.Count > PageIndex)
                                fp = pdfDocument.Pages[PageIndex].ConvertToWpf(renderSettings, convertOptions, summary);
                        }

                        catch (Exception)
                        {
                            TallComponents.PDF.Rasterizer.Document pdfDocument = ObjectManager.getPDFDocument(Path, true);
                            if (pdfDocument.Pages.Count > PageIndex)
                                fp = pdfDocument.Pages[PageIndex].ConvertToWpf(renderSettings, convertOptions, summary);
                        }
                    }
                    #region Segnaposto pdf
                    else
                    {
                        // Three equal rows: the file text, the two buttons, and the speed note.
                        Grid sp = new Grid(); 
                        sp.Background = new SolidColorBrush(Colors.Transparent);
                        sp.ClipToBounds = true;
                        sp.Width = Bounds.Width;
                        sp.Height = Bounds.Height;

                        sp.RowDefinitions.Add(new RowDefinition());  // titolo
                        sp.RowDefinitions.Add(new RowDefinition());      // bottoni
                        sp.RowDefinitions.Add(new RowDefinition());

                        // Each row gets a third of Bounds.Height in pixels; with a height of 900,
                        // each row is 300.
                        sp.RowDefinitions[0].Height = new GridLength(Bounds.Height / 3, GridUnitType.Pixel);
                        sp.RowDefinitions[1].Height = new GridLength(Bounds.Height / 3, GridUnitType.Pixel);
                        sp.RowDefinitions[2].Height = new GridLength(Bounds.Height / 3, GridUnitType.Pixel);

                        TextBlock tb = new TextBlock();
                        // Margins are 5% of each side: a 600 by 900 panel gives 30 left and right
                        // and 45 top and bottom.
                        tb.Margin = new Thickness(sp.Width*5/100, sp.Height * 5 / 100, sp.Width * 5 / 100 , sp.Height * 5 / 100);
                        tb.TextWrapping = TextWrapping.Wrap;
                        tb.Text = "Documento PDF: " + new FileInfo(Path).Name + "\nPagina: " + (PageIndex + 1).ToString()+"\nAttenzione per visualizzare la pagina del file pdf basta fare click su uno dei tasti in basso.";
                        // The box leaves room for both margins: with 600 by 900 it is 540 wide and
                        // 300 - 90 = 210 high.
                        tb.Width = this.Bounds.Width - sp.Width * 10 / 100;
                        tb.Height = Bounds.Height / 3 -sp.Height * 10 / 100;
                        tb.Background = new SolidColorBrush(Colors.Gainsboro);
                        tb.Effect = new DropShadowEffect();
                        Grid.SetRow(tb, 0);

                        tb.FontSize = ObjectManager.CalculateMaximumFontSize(
                         100d, 12d, 0.25,
                          tb.Text,
                           tb.FontFamily, CommonData.Utility.SizeSafe(tb.Width,tb.Height)
                          ,tb.Margin
                         );

                        Button b1 = new Button();
                        b1.Content = "Visualizza la pagina pdf";
                        // Both buttons sit in row 1 and stack by their top margins, 5% and 22% of
                        // the width. Their size scales with the width: at 600 they are 60 high
                        // with font 24, b1 starts 30 and b2 132 below the row top, and both have
                        // side margins of 132.
                        b1.Margin = new Thickness(sp.Width * 22 / 100, sp.Width * 5 / 100, sp.Width * 22 / 100, 0);
                        b1.VerticalAlignment = VerticalAlignment.Top;
                        b1.Height = sp.Width * 10 / 100;
                        b1.FontSize = sp.Width * 4 / 100;
                        b1.Click += new RoutedEventHandler(btn1_Click);
                        Grid.SetRow(b1, 1);

                        Button b2 = new Button();
                        b2.VerticalAlignment = VerticalAlignment.Top;
                        b2.Content = "Visualizza tutte le pagina pdf";
                        b2.Margin = new Thickness(sp.Width * 22 / 100, sp.Width * 22 / 100, sp.Width * 22 / 100, 0);
                        b2.Height = sp.Width * 10 / 100;
                        b2.FontSize = sp.Width * 4 / 100;
                        b2.Click += new RoutedEventHandler(btn2_Click);
                        Grid.SetRow(b2, 1);

                        sp.Children.Add(tb);
                        sp.Children.Add(b1);
                        sp.Children.Add(b2);

                        TextBlock tb1 = new TextBlock();
                        tb1.Margin = new Thickness(sp.Width * 5 / 100, sp.Height * 5 / 100, sp.Width * 5 / 100, sp.Height * 5 / 100);
                        
                        tb1.TextWrapping = TextWrapping.Wrap;
                        tb1.Text = "Attenzione la visualizzazione del contenuto della pagina del documento pdf può comportare una minore rapidità nello scorrimento delle pagine";
                        tb1.Width = this.Bounds.Width - sp.Width * 10 / 100;
                        tb1.Height = Bounds.Height / 3 - sp.Height * 10 / 100;
                        tb1.Background = new SolidColorBrush(Colors.Gainsboro);
                        tb1.Effect = new DropShadowEffect();
                        Grid.SetRow(tb1, 2);

                        tb1.VerticalAlignment = VerticalAlignment.Top;
                        tb1.FontSize = ObjectManager.CalculateMaximumFontSize(
                                                 100d, 12d, 0.25,
                                                  tb.Text,
                                                   tb.FontFamily, CommonData.Utility.SizeSafe(tb.Width, tb.Height),
                                                   tb.Margin);

                        sp.Children.Add(tb1);

                        // The canvas sized to Bounds is the FixedPage's first child, which makes
                        // the scaling step below leave this panel unscaled.
                        Canvas cs = new Canvas();
                        
                        cs.Background = new SolidColorBrush(Colors.Transparent);
                        cs.Children.Add(sp);
                        fp = new System.Windows.Documents.FixedPage();
                        cs.Width = Bounds.Width;
                        cs.Height = Bounds.Height;
                        fp.Background = new SolidColorBrush(Colors.Transparent);
                        fp.DataContext = this.DataContext; ;
                        fp.Children.Add(cs);
                    }
                    #endregion
                    // A null page returns at once and skips the scaling below. A built page is
                    // handed to ObjectManager under this Name.
                    if (fp == null)
                        return fp;
                    ObjectManager.AddGetFixedPage(this.Name, fp, IsServer);
                }
                #endregion

            // ridimensiono i fixedpage
            /* scala automatica ed impostamento dimensioni dell'elemento*/

            System.Drawing.SizeF target = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)((FrameworkElement)fp.Children[0]).Width, (float)((FrameworkElement)fp.Children[0]).Height), Bounds.Width, Bounds.Height, true);

            // The ratios compare the fitted target size with the child's width and the FixedPage's
            // height. For example, a 612 by 792 page fitted to 306 by 396 gives 0.5 on both axes.
            double orgW = ((FrameworkElement)fp.Children[0]).Width;
            double orgH = fp.Height;
            double ratioW = target.Width / orgW;
            double ratioH = target.Height / orgH;

            // The Segnaposto panel's Canvas child already matches Bounds, so only other children,
            // such as a converted page, are shifted and scaled.
            if (fp.Children[0].GetType() != typeof(Canvas))
            {
                double dw = 0;
                double dh = 0;
                // When the page is larger than Bounds, the negative margin pulls it back by half
                // the overflow on each axis, matching the centre-origin scale. A 792-high page in
                // a 396-high Bounds gets dh = 198.
                if (Bounds.Width < fp.Width)
                    dw = (fp.Width - Bounds.Width) / 2;
                if (Bounds.Height < fp.Height)
                    dh = (fp.Height - Bounds.Height) / 2;
                fp.Margin = new Thickness(-dw, -dh, 0, 0);
                fp.Children[0].RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                fp.Children[0].RenderTransform = new ScaleTransform(ratioW, ratioH);
            }
            return fp;
        }

        /// <summary>
        /// Switches the shared mode to Pagina and re-renders every ElementoPDF that is a direct
        /// child of this element's parent. The elements are collected first because a Children
        /// collection can't change while it is being enumerated. The parent and
        /// ObjectManager.Container must both be Canvas, or the casts throw.
        /// </summary>
        void btn2_Click(object sender, RoutedEventArgs e)
        {
             ObjectManager.StatoPDF= ElementoPDF.IStato.Pagina;
             List<ElementoPDF> listPDF = new List<ElementoPDF>();
             foreach (FrameworkElement el in ((Canvas)this.Parent).Children)
                 if (el.GetType() == typeof(ElementoPDF))
                     listPDF.Add((ElementoPDF)el);
             foreach (ElementoPDF child in listPDF)
             {
                 if (child.Parent != null)
                     ((Canvas)child.Parent).Children.Remove(child);
                 ((Canvas)ObjectManager.Container).Children.Remove(child);
                 child.Stato = ElementoPDF.IStato.Pagina;
                 // Dropping the held page makes GetFixedPage render the real page instead of
                 // returning the panel.
                 ObjectManager.DelGetFixedPage(child.Name);
                 child.Child = child.GetFixedPage();

                 ((Canvas)ObjectManager.Container).Children.Add(child);
             }
        }

        /// <summary>
        /// Switches only this element to a rendered page. It drops what is held under name, removes
        /// the element found under that name from the container, and detaches this element from its
        /// parent before building the page and adding it back. Through btn1, name is this element's
        /// own Name, so both removals target the same element.
        /// </summary>
        public void ShowPDF(string name)
        {
            Stato = IStato.Pagina;
            ObjectManager.DelGetFixedPage(name);
            ElementoPDF child = (ElementoPDF)((Canvas)ObjectManager.Container).FindName(name);
            ((Canvas)ObjectManager.Container).Children.Remove(child);
            // The element is detached first, because WPF throws when a child that already has a
            // parent is added to another panel.
            if (this.Parent != null)
                ((Canvas)this.Parent).Children.Remove(this);
            this.Child = GetFixedPage();

            ((Canvas)ObjectManager.Container).Children.Add(this);
        }
        void btn1_Click(object sender, RoutedEventArgs e)
        {

            ShowPDF(this.Name);
       
        }

        /// <summary>
        /// Logs each font request. For fonts not embedded in the PDF, it maps the regular, bold and
        /// italic Times and Helvetica names to installed families and sets the matching style flag.
        /// Any other name returns with args untouched.
        /// </summary>
        private void TextSettings_ResolveFont(TallComponents.PDF.Rasterizer.Configuration.TextRenderSettings sender, TallComponents.PDF.Rasterizer.Fonts.ResolveFontEventArgs args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("font ({0}, {1}, {2})", args.PdfFontName, args.SystemFontName, args.FontPath));

            if (args.FontLocation != FontLocation.Embedded)
            {
                switch (args.PdfFontName)
                {
                    case "Times-Roman":
                        args.SystemFontName = "Times New Roman";
                        break;
                    case "Times-Bold":
                        args.SystemFontName = "Times New Roman";
                        args.Bold = true;
                        break;
                    case "Times-Italic":
                        args.SystemFontName = "Times New Roman";
                        args.Italic = true;
                        break;
                    case "Helvetica":
                        args.SystemFontName = "Arial Unicode MS";
                        break;
                    case "Helvetica-Bold":
                        args.SystemFontName = "Arial Unicode MS";
                        args.Bold = true;
                        break;
                    case "Helvetica-Italic":
                        args.SystemFontName = "Arial Unicode MS";
                        args.Italic = true;
                        break;
                    default:
                        return;
                }
            }
        }
        public override string ToString()
        {
            return base.ToString() + ", ElementoBase";
        }
    }
}
