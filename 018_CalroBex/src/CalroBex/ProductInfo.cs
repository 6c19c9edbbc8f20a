/*
 * Describes one catalog product for the editor: identity and links, page counts and their display
 * text, images, store sub-items, tags, decorations and related-product data. The constructor
 * creates ItemInfo, Property, ImgScheda, ImgDettaglio, Tags and Decorazioni, so the computed
 * properties that read them work on a fresh object. Page figures are stored as pages and doubled
 * into faces when ItemInfo.PosPrimaPagina is PrimaPaginaCentrale or PrimaPaginaEdizioni. Clone
 * copies a subset of fields from another instance. FiabaInfo is a separate, simpler record for a
 * story theme with example images.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroBex.LibriElement;
using CommonData;

namespace CalroBex
{
    public class ProductInfo
    {
        /// <summary>
        /// Created with the object and exposed without a setter, so FormatoScatola is never null
        /// and callers fill this same list. InfoCorrelazioni follows the same pattern.
        /// </summary>
        private List<CommonData.StoreElement.FormatoScatola> formatoScatola = new List<CommonData.StoreElement.FormatoScatola>();
        private Correlazioni infoCorrelazioni = new Correlazioni();

        public ProductInfo()
        {
            ItemInfo = new ItemInformation();
            Property = new LibroProperty();
            ImgScheda = new FileDownloadInfo();
            ImgDettaglio = new List<FileDownloadInfo>();
            Tags = new List<string>();
            Decorazioni = new Decorations();
        }
        /// <summary>
        /// Copies only ItemInfo and Property (through their Clona methods), Nome, FullPath,
        /// LinkDesc and the decorations; every other field keeps its current value. The decorations
        /// are appended to this object's current Decorazioni, so entries already present remain. A
        /// null source throws NullReferenceException on the first line.
        /// </summary>
        public void Clone(ProductInfo source)
        {
            ItemInfo = source.ItemInfo.Clona();
            Property = source.Property.Clona();
            Nome = source.Nome;
            FullPath = source.FullPath;
            LinkDesc = source.LinkDesc;
            foreach (Decoration item in source.Decorazioni)
            {
                // Each decoration is copied with its own Clone, so the two products do not share
                // Decoration instances.
                Decorazioni.Add(item.Clone());
            }
        }
        public Decorations Decorazioni { get; set; }

        public string DescrizioneMeseCalendario { get; set; }

        public List<CommonData.StoreElement.FormatoScatola> FormatoScatola
        {
            get
            {
                return formatoScatola;
            }
        }
        public MiraiConfig MiraiConfig { get; set; }
            
        public bool InfoLogoBarcode { get; set; }
        public bool RuotaMisureFormato { get; set; }
        
        public bool HasDesign { get; set; }
        
        public bool NoDivisorePagine { get; set; }

        public double PaginaWidth { get; set; }
        public double PagineHeight { get; set; }
        public System.Windows.Rect RectFoglio { get; set; }

        public FileDownloadInfo ImgScheda { get; set; }
        public List<FileDownloadInfo> ImgDettaglio { get; set; }
        public CommonData.StoreElement.Raggruppamento Gruppo { get; set; }
        public CommonData.StoreElement.SubItems ItemDettaglio { get; set; }
        public CommonData.StoreElement.SubItems CorniceDettaglio { get; set; }
        public CommonData.StoreElement.SubItems PassepartoutDettaglio { get; set; }
        public CommonData.StoreElement.SubItems SupportoDettaglio { get; set; }
        public CommonData.StoreElement.SubItems VetroDettaglio { get; set; }
        public CommonData.StoreElement.SubItems BordoDettaglio { get; set; }

        public ItemInformation ItemInfo { get; set; }
        public NodoValueFormatoInfo NodoFormato { get; set; }

        /// <summary>
        /// A group's GraficaOverride wins over the item's own frame image. With no group, or a
        /// group without an override, the result is ItemInfo.ImgFrame.
        /// </summary>
        public FileDownloadInfo ImgFrameDisplay
        {
            get
            {
                if (Gruppo == null)
                {
                    return ItemInfo.ImgFrame;
                }
                else if (Gruppo.GraficaOverride != null)
                {
                    return Gruppo.GraficaOverride;
                }
                return ItemInfo.ImgFrame;
            }
        }
        
        [Category("JalreTix.it")]
        [Description("Indica le property del libro")]
        public LibroProperty Property { get; set; }
        
        public string Descrizione { get; set; }
        public string DescrizioneScheda { get; set; }
        
        public string TitoloRiepilogo { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il se questo prodotto può essere creato dal grafico Jalretix")]
        public bool LoCreamoNoi { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il se questo prodotto sarà visionato dal grafico Jalretix")]
        public bool Visionatore { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il Nome del Prodotto")]
        public string Nome { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il il percorso completo del nodo da cui deriva il prodotto")]
        public string FullPath { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il la pagina info del Prodotto")]
        public string LinkDesc { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        [Category("JalreTix.it")]
        [Description("")]
        public List<string> TagsCorrelati { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public List<string> Tags { get; set; }


        [Category("JalreTix.it")]
        [Description("")]
        public string Tag0
        {
            get
            {
                if (Tags == null)
                {
                    return "";
                }
                if (Tags.Count < 1)
                {
                    return "";
                }
                return Tags[0];
            }
        }

        [Category("JalreTix.it")]
        [Description("")]
        public string Tag1
        {
            get
            {
                if (Tags == null)
                {
                    return "";
                }
                if (Tags.Count < 2)
                {
                    return "";
                }
                return Tags[1];
            }
        }

        public int NumeroPagineOpzionali { get; set; }
        public int NumeroPagineTotali { get; set; }

        /// <summary>
        /// Faces instead of pages: doubled for PrimaPaginaCentrale or PrimaPaginaEdizioni, so 10
        /// optional pages give 20; any other position returns the page count unchanged. ItemInfo
        /// must not be null.
        /// </summary>
        public int NumeroFacciateOpzionali
        {
            get
            {
                if (this.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaCentrale || this.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaEdizioni)
                {
                    return 2 * NumeroPagineOpzionali;
                }
                return NumeroPagineOpzionali;
            }
        }
        public int NumeroFacciateTotali
        {
            get
            {
                if (this.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaCentrale || this.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaEdizioni)
                {
                    return 2 * NumeroPagineTotali;
                }
                return NumeroPagineTotali;
            }
        }

        /// <summary>
        /// Uses raw page counts with no doubling. For example, 10 and 30 give "Da 10 a 30 pagine",
        /// and 20 and 20 give "20 pagine".
        /// </summary>
        public string DescrizionePagine
        {
            get
            {
                if (NumeroPagineOpzionali != NumeroPagineTotali)
                {
                    return "Da " + NumeroPagineOpzionali.ToString() + " a " + NumeroPagineTotali.ToString() + " pagine";
                }
                else
                {
                    return NumeroPagineOpzionali.ToString() + " pagine";
                }
            }
        }
        
        /// <summary>
        /// Like DescrizionePagine but with the same doubling as NumeroFacciateTotali. For example,
        /// 10 and 30 pages with PrimaPaginaCentrale give "Da 20 a 60 pagine".
        /// </summary>
        public string DesPagine
        {
            get
            {
                int tot = NumeroPagineTotali;
                int opz = NumeroPagineOpzionali;
                if (this.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaCentrale || this.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaEdizioni)
                {
                    tot *= 2;
                    opz *= 2;
                }
                if (opz != tot)
                {
                    return "Da " + opz.ToString() + " a " + tot.ToString() + " pagine";
                }
                else
                {
                    return opz.ToString() + " pagine";
                }
            }
        }
        public int Priorita { get; set; }
        public int PrioritaBRIVOBEX { get; set; }

        public bool NoBRIVOBEX { get; set; }

        public bool FrameWithLayout { get; set; }

        public bool FrameBlackAndWhite { get; set; }

        public bool IsMultiMateriale { get; set; }

        public bool IsPaginaMMVuota { get; set; }

        public double PercentualePagineBiancheMMAmmesse { get; set; }

        public string InfoPaginaMateria { get; set; }

        public string TemaSelezionato { get; set; }

        public int CatCambioFormato { get; set; }

        public CommonData.StoreElement.TextTitle TextTitle { get; set; }

        public Correlazioni InfoCorrelazioni {
            get {
                return infoCorrelazioni;
            }
        }

        public Correlazione CurrentCorrelazione { get; set; }

    }

    /// <summary>
    /// A story theme with category, name, links, codes, icon and example images, ordered by
    /// Priorita.
    /// </summary>
    public class FiabaInfo
    {
        /// <summary>
        /// Creates the example list so ImageFirst and ImageSecond can count it safely on a new
        /// object.
        /// </summary>
        public FiabaInfo()
        {
            ImgEsempi = new List<FileDownloadInfo>();
        }

        [Category("JalreTix.it")]
        [Description("Indica il Nome del Tema")]
        public string Categoria { get; set; }
        [Category("JalreTix.it")]
        [Description("Indica il Nome del Tema")]
        public string Nome { get; set; }
        [Category("JalreTix.it")]
        [Description("Indica il il percorso completo del nodo da cui deriva il prodotto")]
        public string FullPath { get; set; }
        [Category("JalreTix.it")]
        [Description("Indica il la pagina info del Prodotto")]
        public string LinkDesc { get; set; }
        /// <summary>
        /// Joins category and name with " - ", e.g. "Animali" and "Leone" give "Animali - Leone"; a
        /// null part adds nothing, so a missing Categoria gives " - Leone".
        /// </summary>
        public string NomeCat
        {
            get
            {
                return this.Categoria + " - " + this.Nome;
            }
        }

        public string CodeFiaba { get; set; }
        public string OptionFiaba { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public string Descrizione { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public FileDownloadInfo IcoTema { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public List<FileDownloadInfo> ImgEsempi { get; set; }

        /// <summary>
        /// First example image, or null when there are none; ImageSecond does the same for the
        /// second image.
        /// </summary>
        public FileDownloadInfo ImageFirst
        {
            get
            {
                if (ImgEsempi.Count > 0)
                {
                    return ImgEsempi[0];
                }
                else
                {
                    return null;
                }
            }
        }
        public FileDownloadInfo ImageSecond
        {
            get
            {
                if (ImgEsempi.Count > 1)
                {
                    return ImgEsempi[1];
                }
                else
                {
                    return null;
                }
            }
        }

        public int Priorita { get; set; }

    }
}
