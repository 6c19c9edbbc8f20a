/*
 * Describes a product format as a tree node and carries its stored fields through XML. The node
 * derives several values from those fields. DescEstesa2 drops the last word of DescEstesa. The Is*
 * flags read the Fotografico code. DescrizioneDettaglio joins DescEstesa2 with a colour note, and
 * ToString shows NomeFormato. NodoValueFormatoInfoXml copies the stored fields both ways, renaming
 * NomeFormato to Nome, and on the way back also sets the node's Text and Name. NodoManager's
 * NodoByID finds these nodes by their Formato value.
 */
namespace CalroBex
{
    using System;
    using System.Linq;
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;
    using CalroBex.LibriElement;

    /// <summary>
    /// Questa classe ci permet di tenere le informazioni relative ad un formato.
    /// </summary>
    public class NodoValueFormatoInfo : CalroBex.Nodo
    {
        public NodoValueFormatoInfo()
            : base()
        {
            // Fixed node kind; NodoManager's ID search casts only nodes of this kind to
            // NodoValueFormatoInfo.
            this.TipoNodo = tagNodeType.ValueFormatoInfo;
        }

        [CategoryAttribute("Altro"), DescriptionAttribute("Indica il Tipo del NodoValueFormatoInfo")]
        public int Tipo { get; set; }

        /// <summary>
        /// Gets or sets the name formato.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Nome del prodotto")]
        public string NomeFormato { get; set; }

        /// <summary>
        /// Key compared by NodoManager.NodoByID; equality is the only test made on it there.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica l'IDFormato del prodotto")]
        public int Formato { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica descizione1 della tabella formato")]
        public string DescBreve { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica descizione2 della tabella formato")]
        public string DescEstesa { get; set; }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica il DescEstesa del NodoValueFormatoInfo senza l'utimo elemento della stringa")]
        public string DescEstesa2
        {
            // Splits DescEstesa on single spaces, keeps every word but the last, trims each word
            // and rejoins them. "Stampa 10x15 lucida" gives "Stampa 10x15"; a one-word or empty
            // value gives an empty string. Runs of spaces leave empty words that keep a double
            // gap, so "A  B C" gives "A  B". DescEstesa must not be null, since Split is called on
            // it.
            get 
            {
                string[] parole = DescEstesa.Split(' ');
                string edit = "";

                for (int i = 0; i < parole.Length -1; i++)
                {
                    edit += parole[i].Trim() + " ";
                }

                return edit.Trim();
            }
        }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica il Nome del NodoValueFormatoInfo")]
        public string FamigliaFormato { get; set; }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica il Nome del NodoValueFormatoInfo")]
        public string FamigliaFormatoTitolo { get; set; }

        /// <summary>
        /// Unlike its neighbours it has no category or description attributes, and the XML class
        /// does not carry it.
        /// </summary>
        public FileDownloadInfo FamigliaFormatoImg { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il numero minimo di copie del prodotto")]
        public int NMinCopie { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il PixGreen del prodotto")]
        public int PixGreen { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il PixYellow del prodotto")]
        public int PixYellow { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il PixResize del prodotto")]
        public int PixResize { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il JPEGQuality del prodotto")]
        public int JPEGQuality { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il tipo fotografico del prodotto")]
        public int Fotografico { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il numero massimo di copie del prodotto")]
        public int NMaxCopie { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il la pagina web per le info dettagliate del prodotto")]
        public string LinkDesc { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Prezzo del prodotto")]
        public float Prezzo { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Numero del NodoValueFormatoInfo")]
        public int Numero { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il XProp del NodoValueFormatoInfo")]
        public int XProp { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il YProp del NodoValueFormatoInfo")]
        public int YProp { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il MaxClVers del NodoValueFormatoInfo")]
        public int MaxClVers { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il MinClVers del NodoValueFormatoInfo")]
        public int MinClVers { get; set; }

        /// <summary>
        /// True only for Fotografico 1. IsLibro needs 2 and IsIbrido needs 3, so at most one of the
        /// three is true, and any other code makes all three false.
        /// </summary>
        [CategoryAttribute("Silver"), DescriptionAttribute("Indica che il tipo di formato è fotografico")]
        public bool IsFoto
        {
            get 
            {
                if (this.Fotografico == 1)
                { 
                    return true; 
                }

                return false;
            }
        }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica che il tipo di formato è un libro")]
        public bool IsLibro
        {
            get
            {
                if (this.Fotografico == 2)
                {
                    return true;
                }

                return false;
            }
        }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica che il tipo di formato è un ibrido")]
        public bool IsIbrido
        {
            get
            {
                if (this.Fotografico == 3)
                {
                    return true;
                }

                return false;
            }
        }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica le property del libro")]
        public LibroProperty Property { get; set; }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica la descrizione del colore di dettaglio per copertina, valigia e cornice")]
        public string DescColore { get; set; }

        [CategoryAttribute("Silver"), DescriptionAttribute("Indica la descrizione estesa + la descrizione del colore di dettaglio per copertina, valigia e cornice")]
        public string DescrizioneDettaglio
        {
            // Reading this property changes state. A null DescColore becomes empty, and DescColore
            // is cleared when DescEstesa2 contains "copertina" and DescColore contains "ganci",
            // both checked case-insensitively through ToLower. The result is DescEstesa2, a space,
            // then DescColore, so an empty colour leaves a trailing space. For example, DescEstesa
            // "Copertina rigida XL" with DescColore "Ganci oro" yields "Copertina rigida " and
            // leaves DescColore empty afterwards.
            get 
            {
                if (string.IsNullOrEmpty(this.DescColore))
                {
                    this.DescColore = string.Empty;
                }

                if (this.DescEstesa2.ToLower().Contains("copertina") && this.DescColore.ToLower().Contains("ganci"))
                {
                    this.DescColore = string.Empty;
                }

                return this.DescEstesa2 + " " + this.DescColore;
            }
        }
        /// <summary>
        /// Returns the string representation of the product.
        /// </summary>
        /// <returns>String rappresentation of product.</returns>
        public override string ToString()
        {
            // A null or empty NomeFormato falls back to the base ToString.
            if (string.IsNullOrEmpty(this.NomeFormato))
            {
                return base.ToString();
            }
            else
            {
                return this.NomeFormato;
            }
        }
    }

    /// <summary>
    /// Questa classe rappresenta i dati di un formato dentro XML.
    /// </summary>
    public class NodoValueFormatoInfoXml : NodoXml
    {
        /// <summary>
        /// Holds only stored values. FamigliaFormato, FamigliaFormatoTitolo, FamigliaFormatoImg,
        /// Property and DescColore have no counterpart here, so after ConvertToNodo they keep
        /// whatever the node already had.
        /// </summary>
        public int Tipo { get; set; }
        public string Nome { get; set; }
        public int Formato { get; set; }
        public string DescBreve { get; set; }
        public string DescEstesa { get; set; }
        public int NMinCopie { get; set; }
        public int PixGreen { get; set; }
        public int PixYellow { get; set; }
        public int PixResize { get; set; }
        public int JPEGQuality { get; set; }
        public int Fotografico { get; set; }
        public int NMaxCopie { get; set; }
        public string LinkDesc { get; set; }
        public float Prezzo { get; set; }
        public int Numero { get; set; }
        public int XProp { get; set; }
        public int YProp { get; set; }
        public int MaxClVers { get; set; }
        public int MinClVers { get; set; }

        /// <summary>
        /// Copies the node into this object after the base step; NomeFormato is the only field
        /// renamed, and it goes to Nome.
        /// </summary>
        public void ConvertForXML(NodoValueFormatoInfo nd)
        {
            base.ConvertForXML(nd);
            this.Tipo = nd.Tipo;
            this.Nome = nd.NomeFormato;
            this.Formato = nd.Formato;
            this.DescBreve = nd.DescBreve;
            this.DescEstesa = nd.DescEstesa;
            this.NMinCopie = nd.NMinCopie;
            this.PixGreen = nd.PixGreen;
            this.PixYellow = nd.PixYellow;
            this.PixResize = nd.PixResize;
            this.JPEGQuality = nd.JPEGQuality;
            this.Fotografico = nd.Fotografico;
            this.NMaxCopie = nd.NMaxCopie;
            this.LinkDesc = nd.LinkDesc;
            this.Prezzo = nd.Prezzo;
            this.Numero = nd.Numero;
            this.XProp = nd.XProp;
            this.YProp = nd.YProp;
            this.MaxClVers = nd.MaxClVers;
            this.MinClVers = nd.MinClVers;
        }

        /// <summary>
        /// Fills an existing node from this object; the base step runs first.
        /// </summary>
        public void ConvertToNodo(NodoValueFormatoInfo nd)
        {
            base.ConvertToNodo(nd);
            nd.Tipo = this.Tipo;
            // Nome becomes both the stored name and the visible tree text, replacing whatever the
            // base step left in Text.
            nd.Text = nd.NomeFormato = this.Nome;
            // The TreeNode key is the name without spaces, so "Foto 10 x 15" becomes "Foto10x15".
            // Two formats whose names differ only in spaces get the same key. Nome must not be
            // null, or Replace throws.
            nd.Name = nd.NomeFormato.Replace(" ", "");
            nd.Formato = this.Formato;
            nd.DescBreve = this.DescBreve;
            nd.DescEstesa = this.DescEstesa;
            nd.NMinCopie = this.NMinCopie;
            nd.PixGreen = this.PixGreen;
            nd.PixYellow = this.PixYellow;
            nd.PixResize = this.PixResize;
            nd.JPEGQuality = this.JPEGQuality;
            nd.Fotografico = this.Fotografico;
            nd.NMaxCopie = this.NMaxCopie;
            nd.LinkDesc = this.LinkDesc;
            nd.Prezzo = this.Prezzo;
            nd.Numero = this.Numero;
            nd.XProp = this.XProp;
            nd.YProp = this.YProp;
            nd.MaxClVers = this.MaxClVers;
            nd.MinClVers = this.MinClVers;
        }
    }
}
