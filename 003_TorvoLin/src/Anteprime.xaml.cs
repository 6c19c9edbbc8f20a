/*
 * Builds a page-flip preview of a Libro inside a window sized to the screen's work area. When the
 * content is first rendered, window_ContentRendered sizes the container from the page surface,
 * turns page 0 into a fixed page for myBook, and starts the infoAnima storyboard.
 * Storyboard_Completed then converts pages 1 onward, each into one or more fixed pages, and
 * applies a monochrome effect for black-and-white printing. It relies on the container width and
 * height set in window_ContentRendered. The remaining handlers close the window or move myBook
 * between sheets.
 */
using ImageUtility;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.VisualElement;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using SizeF = System.Drawing.SizeF;
using ShaderEffectLibrary;

namespace TorvoLin {
	/// <summary>
	/// Logica di interazione per Anteprime.xaml
	/// </summary>
	public partial class Anteprime : Window {
		/// <summary>
		/// Book to preview; it must be assigned before the content is rendered, and
		/// Storyboard_Completed reads its pages and print type without a null check.
		/// </summary>
		public Libro Libro { get; set; }

		/// <summary>
		/// Effect applied to each generated page canvas: null for colour printing, a
		/// MonochromeEffect for black-and-white; a non-null value also turns every child's
		/// background white.
		/// </summary>
		private Effect Effetto { get; set; }
		public Anteprime() {
			this.InitializeComponent();
			// infoBorder starts fully transparent, and the window fills the work area, which
			// leaves the taskbar space free.
			infoBorder.Opacity = 0;
			this.Width = SystemParameters.WorkArea.Width;
			this.Height = SystemParameters.WorkArea.Height;
		}
	    private void window_ContentRendered(object sender, EventArgs e)
	    {
	        // Without a book nothing is added to myBook, but the storyboard below still starts.
	        if (Libro != null)
	        {
                // The book needs at least two pages here, because Pagine[1]'s surface in
                // centimetres sets the sheet aspect; a 42 × 29.7 cm surface, halved on both sides
                // and converted at 96 px per 2.54 cm, gives about 793.7 × 561.3 px.
                SizeF sizeBook = Libro.Pagine[1].Modello.SuperficieCM;
                SizeF sizeSheet = new SizeF((float)((sizeBook.Width / 2f)*96f/2.54d), (float)(sizeBook.Height / 2f * 96f / 2.54d));
                // The sheet size and the container's current actual size go to
                // ImageGeometry.ScaleSizeF, and the container is then set 5 px smaller than the
                // returned size on each axis.
                SizeF a4Size = ImageGeometry.ScaleSizeF(sizeSheet, container.ActualWidth, container.ActualHeight, true);
                container.Width = a4Size.Width-5;
                container.Height = a4Size.Height-5;
                double x = 0;
                // Source rectangle for page 0: half its surface width by its full height, in
                // rounded pixels, so 42 × 29.7 cm gives 794 × 1123.
                double width = Math.Round(Libro.Pagine[0].Modello.SuperficieCM.Width / 2f * 96f / 2.54d);
                double height = Math.Round(Libro.Pagine[0].Modello.SuperficieCM.Height * 96f / 2.54d);
                double y= 0;
                Rect rect = new Rect(x, y, width, height);
              // Page 0's XAML is rebuilt as a miniature canvas and passed with the rectangle to
              // Uielemen2to1; only the element at index 1 of the result is kept and shown.
              Canvas canvasBack = (Canvas)CalroBex.ServerPrinter.ServerPrinter.Uielemen2to1((Canvas)LibriElement.PageBaseManager.UIFrormXamlString(Libro.Pagine[0].XAML,TypeShow.Miniature, Libro.Pagine[0],false),rect)[1];
                PageContent page = new PageContent();
                FixedPage fixedPage = new FixedPage();
                fixedPage.Width = Math.Round(container.Width);
                fixedPage.Height = Math.Round( container.Height);

                canvasBack.RenderTransformOrigin = new Point(.5, .5);
                // Scales about the centre so the rectangle's width matches half the container
                // width and its height the full container height; a 1000 × 700 container with a
                // 794 × 1123 rectangle gives about 0.63 × 0.62.
                canvasBack.RenderTransform = new ScaleTransform(container.Width/2 /rect.Width,container.Height/ rect.Height);

                for (int i = 0; i < canvasBack.Children.Count; i++)
                {
                    // Exact type tests, so subclasses of WordBox and of the other element types
                    // are not matched and keep their settings.
                    if (canvasBack.Children[i].GetType()==typeof(WordBox))
                    {
                        ((RichTextBox)canvasBack.Children[i]).BorderThickness=new Thickness(0);
                        ((RichTextBox)canvasBack.Children[i]).Margin = ((WordBox)canvasBack.Children[i]).PageMargin;
                       
                        // The box keeps its width less its rounded left and right margins, plus
                        // 2.5 mm (9.45 px, rounded to 9). A 400 px box with 20 px margins becomes
                        // 369 px, its document page width follows, and it is arranged at its
                        // canvas position.
                        var returnWidth = ((RichTextBox)canvasBack.Children[i]).Width;
                        returnWidth -= Math.Round(((RichTextBox)canvasBack.Children[i]).Margin.Left) + Math.Round(((RichTextBox)canvasBack.Children[i]).Margin.Right);
                        ((RichTextBox)canvasBack.Children[i]).Width = returnWidth + Math.Round((2.5 * 96 / 25.4)); ;
                        ((RichTextBox)canvasBack.Children[i]).Document.PageWidth = returnWidth + Math.Round((2.5 * 96 / 25.4));//+2,5mm
                        ((RichTextBox)canvasBack.Children[i]).Arrange(new Rect(Canvas.GetLeft((RichTextBox)canvasBack.Children[i]), Canvas.GetTop((RichTextBox)canvasBack.Children[i]), ((RichTextBox)canvasBack.Children[i]).Width, ((RichTextBox)canvasBack.Children[i]).Height));

                    }

                    // Text elements without the border flag get a transparent brush, so no border
                    // shows in the preview.
                    if (canvasBack.Children[i].GetType() == typeof(ElementoTesto))
                        if (((ElementoTesto)canvasBack.Children[i]).isBorder == false)
                        ((ElementoTesto)canvasBack.Children[i]).BorderBrush = new SolidColorBrush(Colors.Transparent);

                    // Lock elements get a transparent background on this page.
                    if (canvasBack.Children[i].GetType() == typeof(ElementoLock))

                       ((ElementoLock)canvasBack.Children[i]).Background = new SolidColorBrush(Colors.Transparent);
                    // PDF elements switch to the Pagina state and show the fixed page from
                    // GetFixedPage(false) as their child.
                    if (canvasBack.Children[i].GetType() == typeof(ElementoPDF))
                    {
                        ((ElementoPDF)canvasBack.Children[i]).Stato = ElementoPDF.IStato.Pagina;
                        ((ElementoPDF)canvasBack.Children[i]).Child = ((ElementoPDF)canvasBack.Children[i]).GetFixedPage(false);
                    }


                }
                    fixedPage.Children.Add(canvasBack);
            // Page 0 becomes myBook's first item, ahead of the pages added in
            // Storyboard_Completed.
            myBook.Items.Add(fixedPage);
			}
			((Storyboard)this.FindResource("infoAnima")).Begin();
		}
		private void btnChiudi_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

		private void Storyboard_Completed(object sender, EventArgs e) {
			// A loading window stays open while all the pages are built and is closed at the end.
			Threading.Loading load = new Threading.Loading { TestoLoad = "Caricamento in corso" };
			load.Show();
			// Only Colori and BiancoNero change Effetto; any other print type keeps whatever value
			// it already held.
			if (Libro.Property.TipoStampa == ITipoStampa.Colori)
				Effetto = null;
			if (Libro.Property.TipoStampa == ITipoStampa.BiancoNero)
				Effetto = new MonochromeEffect();

            // Starts at index 1 because page 0 was added in window_ContentRendered; the rectangle
            // always uses Pagine[1]'s size, half its width by its full height.
            for (int i = 1; i < Libro.Pagine.Count; i++)
            {
                PageBase pagina =  Libro.Pagine[i];
                Rect rect = new Rect(0,0, Math.Round(Libro.Pagine[1].Modello.SuperficieCM.Width / 2f * 96f / 2.54d), Math.Round(Libro.Pagine[1].Modello.SuperficieCM.Height * 96f / 2.54d));
                var elementi = CalroBex.ServerPrinter.ServerPrinter.Uielemen2to1((Canvas)LibriElement.PageBaseManager.UIFrormXamlString(pagina.XAML, TypeShow.Miniature, pagina, false), rect);

                if (elementi != null)
                {
                    // Each returned canvas becomes its own fixed page of container size, so one
                    // book page can add several items to myBook.
                    foreach (Canvas canvas in elementi)
                    {
                        PageContent page = new PageContent();
                        FixedPage fixedPage = new FixedPage();
                        fixedPage.Width = Math.Round(container.Width);
                        fixedPage.Height = Math.Round(container.Height);
                        canvas.RenderTransformOrigin = new Point(.5, .5);
                        // Same centre scaling as page 0, and with hit testing off the canvas and
                        // its elements receive no mouse input.
                        canvas.RenderTransform = new ScaleTransform(container.Width /2 / rect.Width, container.Height / rect.Height);
                        canvas.IsHitTestVisible = false;
                        for (int z = 0; z < canvas.Children.Count; z++)
                        {
                            // With an effect active, every child's background is set to white
                            // before its type-specific changes.
                            if (Effetto != null)
                            {
                                ((FrameworkElement)canvas.Children[z]).SetValue(Control.BackgroundProperty, new SolidColorBrush(Colors.White));
                            }

                            if (canvas.Children[z].GetType() == typeof(WordBox))
                            {
                                RichTextBox rich = (RichTextBox)canvas.Children[z];
                                rich.BorderThickness = new Thickness(0);
                                // The box is arranged at its current actual size both before and
                                // after its document layout changes.
                                rich.Arrange(new Rect(Canvas.GetLeft(rich), Canvas.GetTop(rich), rich.ActualWidth, rich.ActualHeight));
                                // Boxes tagged with the text-box tag keep their document layout;
                                // the others take PageMargin as page padding and their own Height
                                // and Width as page size.
                                if (rich.Tag.ToString() != "casella di testo")
                                {
                                    rich.Document.PagePadding = ((WordBox)(canvas.Children[z])).PageMargin;
                                    rich.Document.PageHeight = rich.Height;
                                    rich.Document.PageWidth = rich.Width;
                                }
                                rich.Arrange(new Rect(Canvas.GetLeft(rich), Canvas.GetTop(rich), rich.ActualWidth, rich.ActualHeight));
                                double left = Canvas.GetLeft(rich);
                                // When Canvas.Left is unset (NaN), left becomes the Canvas.Right
                                // value minus the width and is stored as Canvas.Left; Right 500
                                // and Width 200 give 300.
                                if (double.IsNaN(left))
                                {
                                    left = Canvas.GetRight(rich);
                                    left -= rich.Width;
                                    Canvas.SetLeft(rich, left);
                                }
                            }

                            if (canvas.Children[z].GetType() == typeof(ElementoTesto))
                                if (((ElementoTesto)canvas.Children[z]).isBorder == false)
                                    ((ElementoTesto)canvas.Children[z]).BorderBrush = new SolidColorBrush(Colors.Transparent);

                            //lock
                            if (canvas.Children[z].GetType() == typeof(ElementoLock)) {
                                // Lock elements are transparent in colour mode and white when the
                                // monochrome effect is on, matching the white set on the other
                                // children.
                                if (Effetto == null)
                                    ((ElementoLock)canvas.Children[z]).Background = new SolidColorBrush(Colors.Transparent);
                                else
                                    ((ElementoLock)canvas.Children[z]).Background = new SolidColorBrush(Colors.White);
                            }
                            if (canvas.Children[z].GetType() == typeof(ElementoPDF))
                            {
                                ((ElementoPDF)canvas.Children[z]).Stato = ElementoPDF.IStato.Pagina;
                                ((ElementoPDF)canvas.Children[z]).Child = ((ElementoPDF)canvas.Children[z]).GetFixedPage(false);
                            }
                        }

                        // The effect covers the whole canvas; the 2 px black border added after it
                        // sits on top and outlines the page.
                        canvas.Effect = Effetto;
                        System.Windows.Controls.Border border = new System.Windows.Controls.Border();
                        border.BorderBrush = new SolidColorBrush(Colors.Black);
                        border.BorderThickness = new Thickness(2);
                        border.Width = Math.Round(container.Width);
                        border.Height = Math.Round(container.Height);
                        fixedPage.Children.Add(canvas);
                        fixedPage.Children.Add(border);
                        myBook.Items.Add(fixedPage);
                    }
                }
            }
			load.Close();
		}

		private void btninizio_Click(object sender, RoutedEventArgs e) {
			myBook.CurrentSheetIndex = 0;
		}

		private void btnfine_Click(object sender, RoutedEventArgs e) {
			// Sheet index is half the item count by integer division, so 9 items give sheet 4.
			myBook.CurrentSheetIndex = myBook.GetItemsCount() / 2;
		}

		private void btnindietro_Click(object sender, RoutedEventArgs e) {
			// Animated flip by one page, with the arguments true and 1000 passed to the book
			// control.
			myBook.AnimateToPreviousPage(true, 1000);
		}

		private void btnavanti_Click(object sender, RoutedEventArgs e) {
			myBook.AnimateToNextPage(true, 1000);
		}
	}
}
