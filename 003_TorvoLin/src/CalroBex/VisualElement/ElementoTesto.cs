using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalroBex.VisualElement
{
    public class ElementoTesto : System.Windows.Controls.RichTextBox, ElementoBase
    {
        /// <summary>
        /// Range over the whole document, rebuilt on each text change.
        /// </summary>
        private TextRange txtRange;
        private object valoreBackground { get; set; }
        /// <summary>
        /// Holds the BorderBrush from before the constructor sets the border transparent.
        /// </summary>
        public Brush defaultborderbrush { get; set; }
        public ElementoTesto()
        {
            Tag = "casella di testo";
            defaultborderbrush = BorderBrush;
            // Width and Height are NaN until set, so the page size starts unset; SizeChanged keeps
            // it in step afterwards.
            base.Document.PageWidth = this.Width;
            base.Document.PageHeight = this.Height;

            FontSize = 19;
            FontFamily = new FontFamily("Times New Roman");
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ElementoTesto_PreviewMouseLeftButtonDown);
            MouseLeftButtonDown += new MouseButtonEventHandler(ElementoTesto_MouseLeftButtonDown);
            TextChanged += new TextChangedEventHandler(ElementoTesto_TextChanged);
            SizeChanged += new SizeChangedEventHandler(ElementoTesto_SizeChanged);
            LostFocus += new RoutedEventHandler(ElementoTesto_LostFocus);
            GotFocus += new RoutedEventHandler(ElementoTesto_GotFocus);
            KeyDown += new KeyEventHandler(ElementoTesto_KeyDown);
            TextRange range = new TextRange(Document.ContentStart, Document.ContentEnd);
            Document.LineHeight = 1;
            if (range.Text.Trim() == "")
            {
                FontSize = 19;
            }

            BorderBrush = new SolidColorBrush(Colors.Transparent);
            ToolTip = new toolTipElement();
            ToolTipOpening += new ToolTipEventHandler(ElementoTesto_ToolTipOpening);

        }

        /// <summary>
        /// Fills the tooltip as it opens with the canvas position and the actual size, each rounded
        /// to two decimals, and the rotation angle. RenderTransform must be a TransformGroup whose
        /// first child is a RotateTransform, or the casts throw.
        /// </summary>
        void ElementoTesto_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ((toolTipElement)ToolTip).XY = new Point(
                Math.Round(Canvas.GetLeft(this), 2),
                Math.Round(Canvas.GetTop(this), 2));

            ((toolTipElement)ToolTip).LH = CommonData.Utility.SizeSafe(Math.Round(this.ActualWidth, 2), Math.Round(this.ActualHeight, 2));
            ((toolTipElement)ToolTip).Gradi = ((RotateTransform)((TransformGroup)this.RenderTransform).Children[0]).Angle.ToString();
            ((toolTipElement)ToolTip).IsNomefileEnabled = false;
        }
        void ElementoTesto_KeyDown(object sender, KeyEventArgs e)
        {
        }

        void ElementoTesto_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Restores the prompt text only when the box has no table and no embedded UI, whether
        /// block or inline, its text is blank, and the end caret is less than 10 units from the
        /// left. A box holding only a picture therefore keeps it.
        /// </summary>
        void ElementoTesto_LostFocus(object sender, RoutedEventArgs e)
        {
            TextRange range = new TextRange(Document.ContentStart, Document.ContentEnd);
            Rect rectFine = Document.ContentEnd.GetCharacterRect(LogicalDirection.Forward);
            bool soloTesto = true;
            foreach (Block blocco in Document.Blocks)
            {
                if (blocco.GetType() == typeof(BlockUIContainer))
                {
                    soloTesto = false;
                    break;
                }
                if (blocco.GetType() == typeof(Table))
                {
                    soloTesto = false;
                    break;
                }
                if (blocco.GetType() == typeof(Paragraph))
                {
                    foreach (Inline elemento in ((Paragraph)blocco).Inlines)
                    {
                        if (elemento is InlineUIContainer)
                        {
                            soloTesto = false;
                            break;
                        }
                    }
                }
            }
            if (soloTesto && range.Text.Trim() == "" && rectFine.Left < 10)
                range.Text = "<Fai doppio click ed inserisci il tuo testo>";
        }

        void ElementoTesto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// If setting the page size throws, a fixed 200 by 50 page is used. In both cases the
        /// padding becomes 5,5,5,10, the same value TextChanged applies.
        /// </summary>
        void ElementoTesto_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                base.Document.PageWidth = this.Width;
                base.Document.PageHeight = this.Height;
            }
            catch (Exception)
            {
                base.Document.PageWidth = 200;
                base.Document.PageHeight = 50;
            }
            base.Document.PagePadding = new Thickness(5, 5, 5, 10);
        }

        /// <summary>
        /// Counts every file in the folder, not only images, as the starting number, and returns a
        /// full path under DirectoryBase. The do-while always checks at least one name.
        /// </summary>
        private static string NuovoNomeImmagine()
        {
            int indice = System.IO.Directory.GetFiles(ObjectManager.DirectoryBase).Length;
            string nome;
            do
            {
                nome = ObjectManager.DirectoryBase + @"\img" + indice.ToString() + ".jpg";
                indice++;
            } while (System.IO.File.Exists(nome));
            return nome;
        }

        void ElementoTesto_TextChanged(object sender, TextChangedEventArgs e)
        {
            base.Document.PagePadding = new Thickness(5, 5, 5, 10);
            if (Document.Blocks.Count >= 0)
            {

                foreach (Block ba in Document.Blocks)
                {
                    if (ba is BlockUIContainer)
                    {
                        Image img = null;
                        if (((BlockUIContainer)ba).Child is Image)
                            img = (Image)((BlockUIContainer)ba).Child;
                        if (img != null && img != null && img.Source != null)
                        {
                            if (img.Source.ToString().Contains("pack://") || img.Source.ToString().Contains("http://"))
                            {
                                // The file name comes from the number of files already in the
                                // folder. For example, 3 files give img3.jpg; the number is raised
                                // until no file has that name.
                                string fileimgname = NuovoNomeImmagine();
                                if (img.Source.ToString().Contains("pack://"))
                                {
                                    // A pack source is encoded as JPEG from the bitmap in memory,
                                    // which needs the source to be a BitmapSource.
                                    using (var stream = new System.IO.FileStream(fileimgname, System.IO.FileMode.Create))
                                    {
                                        var encoder = new JpegBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create((BitmapSource)img.Source));
                                        encoder.Save(stream);
                                        stream.Close();
                                    }
                                }
                                else if (img.Source.ToString().Contains("http://"))
                                {
                                    System.Net.WebClient wc = new System.Net.WebClient();
                                    // Without the network the picture keeps its web source and is
                                    // fetched again at the next change.
                                    try
                                    {
                                        wc.DownloadFile(new Uri(img.Source.ToString()), fileimgname);
                                    }
                                    catch (System.Net.WebException)
                                    {
                                        continue;
                                    }
                                }
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad reads the whole file at EndInit, so the image does not
                                // keep the file open afterward.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new System.Uri(fileimgname, UriKind.RelativeOrAbsolute);
                                bi.EndInit();
                                img.Source = bi;
                            }
                        }
                    }
                    // Inline images inside paragraphs take the same save-and-repoint path as block
                    // images.
                    if (ba is Paragraph)
                    {
                        foreach (Inline ima in ((Paragraph)ba).Inlines)
                        {
                            if (ima is InlineUIContainer)
                            {
                                Image imgpp = null;
                                if (((InlineUIContainer)ima).Child is Image)
                                    imgpp = (Image)((InlineUIContainer)ima).Child;
                                if (imgpp != null && imgpp.Source != null)
                                {
                                    if (imgpp.Source.ToString().Contains("pack://") || imgpp.Source.ToString().Contains("http://"))
                                    {
                                        string fileimgname = NuovoNomeImmagine();
                                        if (imgpp.Source.ToString().Contains("pack://"))
                                        {
                                            using (var stream = new System.IO.FileStream(fileimgname, System.IO.FileMode.Create))
                                            {
                                                var encoder = new JpegBitmapEncoder();
                                                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)imgpp.Source));
                                                encoder.Save(stream);
                                                stream.Close();
                                            }
                                        }
                                        else if (imgpp.Source.ToString().Contains("http://"))
                                        {
                                            System.Net.WebClient wc = new System.Net.WebClient();
                                            try
                                            {
                                                wc.DownloadFile(new Uri(imgpp.Source.ToString()), fileimgname);
                                            }
                                            catch (System.Net.WebException)
                                            {
                                                // Here continue moves on to the next inline of the
                                                // same paragraph.
                                                continue;
                                            }
                                        }
                                        BitmapImage bi = new BitmapImage();
                                        bi.BeginInit();
                                        bi.CacheOption = BitmapCacheOption.OnLoad;
                                        bi.UriSource = new System.Uri(fileimgname, UriKind.RelativeOrAbsolute);
                                        bi.EndInit();
                                        imgpp.Source = bi;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            txtRange = new TextRange(((RichTextBox)sender).Document.ContentStart, ((RichTextBox)sender).Document.ContentEnd);
            // H1 is the bottom of the last character, never less than the current height; this is
            // the height the box grows to.
            Double H1 = txtRange.End.GetCharacterRect(LogicalDirection.Forward).BottomRight.Y;
            if (H1 < this.Height)
                H1 = this.Height;

            Point P1 = txtRange.Start.GetCharacterRect(LogicalDirection.Forward).TopLeft;
            // With the padding 5,5,5,10 set above, R2 starts at (5,5) and is PageWidth - 10 wide
            // and PageHeight - 15 high.
            Rect R2 = new Rect(Document.PagePadding.Left, Document.PagePadding.Right, Document.PageWidth - (Document.PagePadding.Left + Document.PagePadding.Right), Document.PageHeight - (Document.PagePadding.Bottom + Document.PagePadding.Top));
            // An empty character rectangle has infinite coordinates, so the start falls back to
            // the padding corner.
            if (Double.IsInfinity(P1.X))
                P1.X = Document.PagePadding.Left;
            if (Double.IsInfinity(P1.Y))
                P1.Y = Document.PagePadding.Top;
            #region verifica se outbound del rich text area
            // P2 is the page's bottom-right corner, moved down by however far the first character
            // sits below R2's top; with P1.Y equal to 5, it stays where it is.
            Point P2 = R2.BottomRight;
            P2.Y = P1.Y + P2.Y - R2.Top;
            TextRange rn = null;
            // Any exception in this check is swallowed, leaving the size and the text as they are.
            try
            {

                // A null text position ends the check with the size unchanged.
                if (GetPositionFromPoint(P2, true) == null)
                    return;
                rn = new TextRange(this.GetPositionFromPoint(P2, true), this.Document.ContentEnd);
                // If the end of the text lies outside R2, the content overflows the visible page.
                Point P3 = rn.End.GetCharacterRect(LogicalDirection.Forward).BottomLeft;

                if (!R2.Contains(P3))
                {
                    // With no container, the text from P2 to the end is deleted instead of growing
                    // the box.
                    if (ObjectManager.Container != null)
                    {
                        // The box grows only while the container is taller than H1. Its parent
                        // must be a Border inside a GenericContainer, whose height is made to
                        // match.
                        if (ObjectManager.Container.ActualHeight > H1)
                        {
                            this.Height = H1;
                            if (Parent != null)
                                ((GenericContainer)((Border)Parent).Parent).Height = this.Height;
                            Document.PageHeight = Height;
                            Document.PagePadding = new Thickness(5, 5, 5, 10);
                            this.Arrange(new Rect(CommonData.Utility.SizeSafe(this.Width, this.Height)));
                        }
                    }
                    else
                        rn.Text = "";
                }
            }
            catch (Exception)
            {
            }
            #endregion

        }

        /// <summary>
        /// The preview event runs before the RichTextBox handles the click. AttivaMenu is called
        /// only when the mouse, measured against ObjectManager.Container, falls inside the selected
        /// element's Left/Top/Width/Height rectangle, which ignores any RenderTransform.
        /// </summary>
        void ElementoTesto_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ObjectManager.SelectedElement == null)
                return;

            Rect rectSelected = new Rect(Canvas.GetLeft(ObjectManager.SelectedElement), Canvas.GetTop(ObjectManager.SelectedElement), ObjectManager.SelectedElement.Width, ObjectManager.SelectedElement.Height);
            if (rectSelected.Contains(Mouse.GetPosition(ObjectManager.Container)))
            {
                if (ObjectManager.AttivaMenu != null)
                {
                    ObjectManager.AttivaMenu();
                }
            }
        }

        public override string ToString()
        {
            return base.ToString() + ", ElementoBase";
        }
        #region ElementoBase Membri di


        public bool isSelect { get; set; }

        public bool isModified { get; set; }

        public bool isEdit { get; set; }

        public bool isBorder { get; set; }
        #endregion


    }
}
