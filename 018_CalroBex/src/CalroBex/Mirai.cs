/*
 * Holds page decorations, margin and corner settings, and related products with a banner, a
 * description, and promo and list prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData;

namespace CalroBex
{
    public class Decoration
    {
        public Decoration Clone()
        {
            return (Decoration)this.MemberwiseClone();
        }
        public double Width { get; set; }

        public double Height { get; set; }

        public PositionsDecors Position { get; set; }

        public string Pages { get; set; }

        public FileDownloadInfo ImgDecorazione { get; set; }
    }

    public class Decorations : List<Decoration>
    {
        public List<Decoration> GetDecorationByIdPagina(int idpagina)
        {
            // Pages is a semicolon-separated list of page ids matched as whole tokens: with
            // "1;3;12", ids 3 and 12 match but 2 does not. Each decoration must have Pages set,
            // since Split is called on it.
            return this.Where(x => x.Pages.Split(';').Contains(idpagina.ToString())).ToList();
        }
    }

    public class MiraiConfig
    {
        public int Margin { get; set; }

        public int Corner { get; set; }

        public string Tipo { get; set; }
    }


    public class Correlazione
    {
        public int IDFormato { get; set; }

        public string Tag { get; set; }

        public FileDownloadInfo ImgBanner { get; set; }

        private string descrizione = "";
        public string Descrizione {
            // The stored text is kept as given; the yen sign is swapped for the euro sign only
            // when the property is read.
            get { return descrizione.Replace("¥", "€"); }
            set { descrizione = value; }
        }

        public double PrezzoPromo { get; set; }

        public double PrezzoListino { get; set; }
    }

    public class Correlazioni : List<Correlazione>
    {

    }

}
