/*
 * Turns a book layout and its product record into one JSON string, using Newtonsoft.Json.
 * ConvertFormato reads the cover size, the format options and the first ordinary page, and fills
 * the DTO classes below them. Those DTOs are then serialized as a whole, so their property names
 * become the JSON keys. Comune is a separate string-only record and takes no part in the
 * conversion.
 */
using System.Collections.Generic;

namespace TorvoLin
{
    public class Comune
    {
        public string CAP { get; set; }
        public string Localita { get; set; }
        public string Provincia { get; set; }
        public string Tipo { get; set; }
    }
    public class ConvertFormatoJson
    {
        /// <summary>
        /// Dereferences libro, libro.Pagine, info and info.NodoFormato without null checks, so all
        /// of them must be set.
        /// </summary>
        public static string ConvertFormato(CalroBex.LibriElement.Libro libro, CalroBex.ProductInfo info)
        {
            FogliJSON paginejson = new FogliJSON();
            List<Option> lstOption = new List<Option>();
            // The cover is optional. Without one, Fogli.Copertina is serialized as null.
            // CopertinaJSON.DPI is never set here, so it stays 0.
            if (libro.Copertina != null)
                paginejson.Copertina = new CopertinaJSON { CopH = libro.Copertina.Height, CopW = libro.Copertina.Width, CopSupW = libro.Copertina.CopAreaCM.Width, CopSupH = libro.Copertina.CopAreaCM.Height};
            // If either guard fails, Options is still emitted, but as an empty list. Each format's
            // ImgFrame must be non-null, because it is read without a check.
            if (info.ItemDettaglio != null && info.ItemDettaglio.IDFormati!=null)
            {
                foreach(var fromat in info.ItemDettaglio.IDFormati)
                {
                    lstOption.Add(new Option { name = fromat.Titolo, id = fromat.IDFormato, filename = fromat.ImgFrame.NomeFile });
                }
            }
            paginejson.Pagine = new List<PaginaJSON>();
            // Only the first page that is neither cover nor dust jacket is used, since both
            // branches below end in break. Its model supplies the sheet sizes for every range. If
            // no such page exists, Pagine stays an empty list.
            foreach (var pag in libro.Pagine)
            {
                if (pag.Tipo != CalroBex.LibriElement.BaseType.Copertina && pag.Tipo != CalroBex.LibriElement.BaseType.Sovracoperta)
                {
                    // The first range covers the mandatory pages with Opz 0. For example, with
                    // pagineObbligatorie 20 and pagineTotali 40, it spans pages 0 to 19, and the
                    // next range spans pages 20 to 39 with Opz 1.
                    paginejson.Pagine.Add(new PaginaJSON()
                    {
                        DPI = pag.Modello.DPI,
                        FoglioH = pag.Modello.FoglioCM.Height,
                        FoglioW = pag.Modello.FoglioCM.Width,
                        FoglioSupH = pag.Modello.SuperficieCM.Height,
                        FoglioSupW = pag.Modello.SuperficieCM.Width,
                        Opz = 0,
                        PagIniz = 0,
                        PagFin = (libro.pagineObbligatorie-1)
                    });
                    // When every page is mandatory, no Opz 1 range is added and Pagine holds one
                    // entry.
                    if (libro.pagineObbligatorie == libro.pagineTotali)
                        break;
                    paginejson.Pagine.Add(new PaginaJSON()
                    {
                        DPI = pag.Modello.DPI,
                        FoglioH = pag.Modello.FoglioCM.Height,
                        FoglioW = pag.Modello.FoglioCM.Width,
                        FoglioSupH = pag.Modello.SuperficieCM.Height,
                        FoglioSupW = pag.Modello.SuperficieCM.Width,
                        Opz = 1,
                        PagIniz = libro.pagineObbligatorie,
                        PagFin = (libro.pagineTotali - 1)
                    });
                    break;
                }
            }
            // Prezzo uses the "C2" currency format, so its symbol and separators follow the
            // current thread culture. Device is always emitted with App, Web and Silver set to 1.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new ProdottoJSON()
            {
                Nome = info.NodoFormato.NomeFormato,
                DescBreve = info.NodoFormato.DescBreve,
                DescEstesa = info.NodoFormato.DescEstesa,
                Device = new DeviceJSON() { App = 1, Web = 1, Silver = 1 },
                IDFormato = info.NodoFormato.Formato,
                Fotografico = info.NodoFormato.Fotografico,
                JPEGQuality = info.NodoFormato.JPEGQuality,
                LinkDesc = info.NodoFormato.LinkDesc,
                NumMax = info.NodoFormato.NMaxCopie,
                NumMin = info.NodoFormato.NMinCopie,
                PixGreen = info.NodoFormato.PixGreen,
                PixResize = info.NodoFormato.PixResize,
                PixYellow = info.NodoFormato.PixYellow,
                Prezzo = info.NodoFormato.Prezzo.ToString("C2"),
                IDTipoProdotti = info.NodoFormato.Tipo,
                XProp = info.NodoFormato.XProp,
                YProp = info.NodoFormato.YProp,
                Fogli = paginejson,
                Options = lstOption
            });
        }
    }
    public class ProdottoJSON
    {
        public string Nome { get; set; }
        public int IDTipoProdotti { get; set; }
        public int IDFormato { get; set; }
        public string DescBreve { get; set; }
        public string DescEstesa { get; set; }
        public int NumMin { get; set; }
        public int NumMax { get; set; }
        public int PixGreen { get; set; }
        public int PixYellow { get; set; }
        public int PixResize { get; set; }
        public int JPEGQuality { get; set; }
        public int Fotografico { get; set; }
        public string LinkDesc { get; set; }
        public string Prezzo { get; set; }
        public int XProp { get; set; }
        public int YProp { get; set; }
        public DeviceJSON Device { get; set; }
        public FogliJSON Fogli { get; set; }
        public List<Option> Options { get; set; }
    }
    public class DeviceJSON
    {
        public int App { get; set; }
        public int Silver { get; set; }
        public int Web { get; set; }
    }
    public class FogliJSON
    {
        public List<PaginaJSON> Pagine { get; set; }
        public CopertinaJSON Copertina { get; set; }
    }
    public class PaginaJSON
    {
        /// <summary>
        /// PagIniz and PagFin are zero-based and inclusive, which is why PagFin is a count minus
        /// one.
        /// </summary>
        public int PagIniz { get; set; }
        public int PagFin { get; set; }
        public double FoglioW { get; set; }
        public double FoglioH { get; set; }
        public double FoglioSupW { get; set; }
        public double FoglioSupH { get; set; }
        public int DPI { get; set; }
        /// <summary>
        /// Holds 0 for the mandatory range and 1 for the range after it.
        /// </summary>
        public int Opz { get; set; }
    }
    public class CopertinaJSON
    {
        public double CopW { get; set; }
        public double CopH { get; set; }
        public double CopSupW { get; set; }
        public double CopSupH { get; set; }
        public int DPI { get; set; }
    }
    public class Option
    {
        public string name { get; set; }
        public int id { get; set; }
        public string filename { get; set; }
        /// <summary>
        /// ConvertFormato never fills this property, so it serializes as null.
        /// </summary>
        public string filestream { get; set; }
    }
}
