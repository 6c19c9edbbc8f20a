using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CalroBex.LibriElement;
using GarbeRel;
using PyXmlTranslator;

namespace TorvoLin.Composer
{
    /// <summary>
    /// The program's translator for the web product file (.wxml) of PyXmlTranslator. It turns a
    /// book, its pages and the elements of a page canvas into the Prodotto, its Pagine and Oggetti
    /// (TranslateTo*, then Salva), and reads a file (Load) whose pages become book pages
    /// (TranslateFromPagina). In the file sizes are pixels at the page's DPI; on the canvas they
    /// are WPF units (96 DPI), in centimetres in the page models.
    /// </summary>
    public class TraduttoreXml : IXmlTranslatorTo
    {
        private readonly XmlTranslatorManager manager = new XmlTranslatorManager();
        /// <summary>
        /// DPI of the page whose elements TranslateToOggetto converts; set by AggiungiOggetti.
        /// </summary>
        private int dpiPagina = 300;

        public TraduttoreXml(string FilePath)
        {
            this.FilePath = FilePath;
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// Manager of the canvas the elements come from: positions and sizes are divided by its
        /// zoom. Without one the canvas is taken at zoom 1.
        /// </summary>
        public ElementManager ManagerElement { get; set; }

        /// <summary>
        /// Outcome of the last Load or Salva, as XmlTranslatorManager words it.
        /// </summary>
        public string Esito { get; private set; }

        /// <summary>
        /// Reads FilePath; a missing file gives an empty product. A file that cannot be read throws
        /// with the reason, rather than passing for an empty product.
        /// </summary>
        public Prodotto Load()
        {
            string esito;
            Prodotto prodotto = manager.ReadProdotto(FilePath, out esito);
            Esito = esito;
            if (prodotto == null)
                throw new InvalidDataException(esito);
            return prodotto;
        }

        public void Salva()
        {
            string esito;
            manager.WriteProdotto(FilePath, out esito);
            Esito = esito;
            if (esito.StartsWith("Err"))
                throw new IOException(esito);
        }

        public Prodotto GetProdotto()
        {
            return manager.GetProdotto();
        }

        /// <summary>
        /// Starts a new product from a Libro: one Pagina per book page, in the book's order, so a
        /// page index of the book is the same in the product. The objects of a page are added
        /// with AggiungiOggetti.
        /// </summary>
        public Prodotto TranslateToProdotto(object ObjFrom)
        {
            Libro libro = ObjFrom as Libro;
            if (libro == null)
                throw new ArgumentException("Serve un Libro", "ObjFrom");

            manager.ClearProdotto();
            Prodotto prodotto = manager.GetProdotto();
            prodotto.IDFormato = libro.Formato;
            prodotto.DescProgetto = libro.Nome;
            prodotto.Descrizione = libro.Titolo;
            for (int i = 0; i < libro.Pagine.Count; i++)
            {
                Pagina pagina = TranslateToPagina(libro.Pagine[i]);
                pagina.IndexPage = i;
                manager.AddPagina(pagina);
                if (pagina.Tipo == PaginaType.Copertina && prodotto.ModelloCopertina == null)
                    prodotto.ModelloCopertina = pagina.Modello;
                if (pagina.Tipo == PaginaType.Pagina && prodotto.ModelloPagina == null)
                    prodotto.ModelloPagina = pagina.Modello;
            }
            return prodotto;
        }

        /// <summary>
        /// A book page (PageBase) as a Pagina without objects: the sheet (FoglioCM) gives Width and
        /// Height, the whole surface with bleed (SuperficieCM) WidthMargin and HeightMargin, the flap
        /// (AlettaWidth) the inner flap. Positions are kept relative to the surface, so UsaOffsetXY
        /// stays false.
        /// </summary>
        public Pagina TranslateToPagina(object ObjFrom)
        {
            PageBase page = ObjFrom as PageBase;
            if (page == null)
                throw new ArgumentException("Serve una PageBase", "ObjFrom");

            Pagina pagina = new Pagina();
            if (page is Copertina || page.Tipo == BaseType.Copertina)
                pagina.Tipo = PaginaType.Copertina;
            else if (page is FaceOff || page.Tipo == BaseType.FaceOff)
                pagina.Tipo = PaginaType.FaceOff;
            else
                pagina.Tipo = PaginaType.Pagina;

            int dpi = page.Modello.DPI > 0 ? page.Modello.DPI : 300;
            pagina.Modello = new PyXmlTranslator.Models()
            {
                DPI = dpi,
                Width = CmToPx(page.Modello.FoglioCM.Width, dpi),
                Height = CmToPx(page.Modello.FoglioCM.Height, dpi),
                WidthMargin = CmToPx(page.Modello.SuperficieCM.Width, dpi),
                HeightMargin = CmToPx(page.Modello.SuperficieCM.Height, dpi),
                UsaOffsetXY = false,
                Width_RisvoltoInterno = CmToPx(page.Modello.AlettaWidth, dpi),
                Height_RisvoltoInterno = page.Modello.AlettaWidth > 0 ? CmToPx(page.Modello.SuperficieCM.Height, dpi) : 0
            };
            return pagina;
        }

        /// <summary>
        /// One element of a page canvas (a ZentazoElement) as an Oggetto, at the DPI of the page
        /// last given to AggiungiOggetti. The crop keeps the element's RectCrop, whose Width and
        /// Height hold the right and bottom edges (as the web loader builds it).
        /// </summary>
        public Oggetto TranslateToOggetto(object ObjFrom)
        {
            ZentazoElement el = ObjFrom as ZentazoElement;
            if (el == null)
                throw new ArgumentException("Serve uno ZentazoElement", "ObjFrom");

            double zoom = ManagerElement != null ? ManagerElement.ZoomFactor : 1;
            double toPx = dpiPagina / 96d / zoom;

            Oggetto oggetto = new Oggetto();
            oggetto.Tipo = TipoOggetto(el);
            oggetto.Fill = FillType.Stretch;
            oggetto.PathFile = el.PathSource ?? "";

            Point position = el.Position;
            oggetto.Layout = new PyXmlTranslator.Layout()
            {
                Left = (int)Math.Round((double.IsNaN(position.X) ? 0 : position.X) * toPx),
                Top = (int)Math.Round((double.IsNaN(position.Y) ? 0 : position.Y) * toPx),
                Width = (int)Math.Round(el.WidthContent * toPx),
                Height = (int)Math.Round(el.HeightContent * toPx),
                ZIndex = Panel.GetZIndex(el)
            };

            Rect crop = el.RectCrop;
            if (crop.IsEmpty || crop.Width <= 0 || crop.Height <= 0)
                crop = new Rect(0, 0, 1, 1);
            oggetto.Crop = new AreaCrop() { X = crop.X, Y = crop.Y, Width = crop.Width - crop.X, Height = crop.Height - crop.Y };

            oggetto.Angle = (int)Math.Round(el.Angle);
            UIElement content = el.Content as UIElement;
            if (content != null)
            {
                oggetto.TipoRotazione = content.RenderTransformOrigin == new Point(0.5, 0.5) ? 1 : 0;
                oggetto.Opacity = content.Opacity;
            }

            if (oggetto.Tipo == OggettoType.Testo)
            {
                RichTextBox testo = el.GetElementoTesto();
                if (testo != null)
                {
                    oggetto.Text = new TextRange(testo.Document.ContentStart, testo.Document.ContentEnd).Text.Trim();
                    oggetto.FontFamily = testo.FontFamily != null ? testo.FontFamily.Source : null;
                    SolidColorBrush colore = testo.Foreground as SolidColorBrush;
                    if (colore != null)
                        oggetto.Color = colore.Color.ToString();
                }
            }
            return oggetto;
        }

        /// <summary>
        /// Adds the elements of a page canvas to page PageIndex of the product, lowest Z first.
        /// </summary>
        public void AggiungiOggetti(int PageIndex, Canvas CVSParent)
        {
            Pagina pagina = manager.GetPagina(PageIndex);
            dpiPagina = pagina.Modello != null && pagina.Modello.DPI > 0 ? pagina.Modello.DPI : 300;
            foreach (ZentazoElement el in CVSParent.Children.OfType<ZentazoElement>().OrderBy(x => Panel.GetZIndex(x)).ToList())
            {
                manager.AddOggetto(PageIndex, TranslateToOggetto(el));
            }
        }

        /// <summary>
        /// A Pagina read from the file as a book page: a Copertina, a FaceOff or a Page by its
        /// type, its model in centimetres from the pixel sizes at its DPI (300 when the file gives
        /// none).
        /// </summary>
        public object TranslateFromPagina(Pagina Pagina)
        {
            PageBase page;
            if (Pagina.Tipo == PaginaType.Copertina)
                page = new Copertina();
            else if (Pagina.Tipo == PaginaType.FaceOff)
                page = new FaceOff();
            else
                page = new CalroBex.LibriElement.Page();

            PyXmlTranslator.Models modello = Pagina.Modello ?? new PyXmlTranslator.Models();
            int dpi = modello.DPI > 0 ? modello.DPI : 300;
            float width = modello.Width;
            float height = modello.Height;
            float widthMargin = modello.WidthMargin > 0 ? modello.WidthMargin : modello.Width;
            float heightMargin = modello.HeightMargin > 0 ? modello.HeightMargin : modello.Height;

            page.Modello.DPI = dpi;
            page.Modello.SuperficieCM = new System.Drawing.SizeF(PxToCm(widthMargin, dpi), PxToCm(heightMargin, dpi));
            page.Modello.FoglioCM = new System.Drawing.RectangleF(PxToCm((widthMargin - width) / 2, dpi), PxToCm((heightMargin - height) / 2, dpi), PxToCm(width, dpi), PxToCm(height, dpi));
            page.Modello.AlettaWidth = PxToCm(modello.Width_RisvoltoInterno, dpi);
            page.Width = widthMargin;
            page.Height = heightMargin;
            page.NomePagina = Pagina.IndexPage.ToString();
            return page;
        }

        private static OggettoType TipoOggetto(ZentazoElement el)
        {
            switch (el.TypeElement)
            {
                case ZentazoElementType.Text:
                case ZentazoElementType.TextInfo:
                case ZentazoElementType.TextPathInfo:
                case ZentazoElementType.TextPathDorso:
                case ZentazoElementType.TextPathTitle:
                case ZentazoElementType.TextPathInferiore:
                case ZentazoElementType.TextPathGiustifica:
                case ZentazoElementType.TextPathFronte:
                case ZentazoElementType.TextPath7:
                case ZentazoElementType.ZentazoTesto:
                    return OggettoType.Testo;
                case ZentazoElementType.Adesivo:
                    return OggettoType.ClipArt;
                default:
                    return el.IdClipArt > 0 ? OggettoType.ClipArt : OggettoType.Foto;
            }
        }

        private static int CmToPx(double cm, int dpi)
        {
            return (int)Math.Round(cm * dpi / 2.54);
        }

        private static float PxToCm(float px, int dpi)
        {
            return px * 2.54f / dpi;
        }
    }
}
