/*
 * Serialisable root of a book project. It holds the ordered page list, the cover, the product
 * options in Property, and counts derived from them. Subclass constructors set each page's Tipo,
 * and the counting members combine Tipo and PageStato with Property.HasFaceOffPers. Most derived
 * getters index Pagine[0] or dereference Property and Titolo without checks, so they need a
 * non-empty list and non-null values. The cover kind is chosen from Property.TipoCopertina,
 * HasAlette and the cover's spine width.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Xml.Serialization;
using CommonData;
using CalroBex.StoreElement;

namespace CalroBex.LibriElement
{
    /// <summary>
    /// XmlSerializer needs these XmlInclude entries to write and read the derived page and pocket
    /// types stored in base-typed members such as Pagine.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PageBase))]
    [XmlInclude(typeof(Page))]     
    [XmlInclude(typeof(Copertina))]
    [XmlInclude(typeof(CopertinaFronte))]
    [XmlInclude(typeof(CopertinaRetro))]
    [XmlInclude(typeof(FaceOff))]
    [XmlInclude(typeof(Pockets))]
    [XmlInclude(typeof(Pocket))]
    [XmlInclude(typeof(LockElement))]
    public class Libro
    {
        public Libro()
        {
            // New books start at version 7. When deserialising, XmlSerializer runs this
            // constructor first and then overwrites the value with the stored one.
            this.Versione = 7;
        }


        public int Versione { get; set; }
        public string VersioneClient { get; set; }
        public string TemaUsato { get; set; }

        public string TagLayoutPage { get; set; }
        public string TagLayoutCover { get; set; }


        public string PagineLockate { get; set; }

        

        public int Formato { get; set; }
        public string Nome { get; set; }
        public string Titolo { get; set; }
        public int MinCopie { get; set; }
        public int MaxCopie { get; set; }
        public int pagineTotali { get; set; }
        public int pagineMax { get; set; }
        public int pagineObbligatorie { get; set; }
        public double ScalaX { get; set; }
        public double ScalaY { get; set; }
        /// <summary>
        /// Initialised so Pagine is a non-null list on a new instance; the public setter can still
        /// replace it.
        /// </summary>
        private List<PageBase> _pagine = new List<PageBase>();
        public Copertina Copertina { get; set; }
        public string Wizard { get; set; }
        public PosPrimaPagina PosPrimaPagina { get; set; }
        [XmlArray("PageBaseList"), XmlArrayItem("PageBaseItem")]
        public List<PageBase> Pagine
        {
            get { return _pagine; }
            set { _pagine = value; }
        }

        /// <summary>
        /// Cases are checked in this order. A null Property gives Intera. Exactly "NO" gives
        /// Nessuna. HasAlette gives Alette. "fixed_rivista" in any case gives Rivista. "fixed"
        /// gives SoloFronte when the spine width is 0 and Intera otherwise. Every other code gives
        /// Intera. The "fixed" branch reads Copertina.DorsoCM, so Copertina must be set. A null
        /// TipoCopertina with HasAlette false throws at ToLower.
        /// </summary>
        public CopertinaTypes CopertinaType
        {
            get
            {
                if (Property != null)
                {
                    if (Property.TipoCopertina == "NO")
                        return CopertinaTypes.Nessuna;

                    if (Property.HasAlette)
                    {
                        return CopertinaTypes.Alette;
                    }
                    else
                    {
                        if (Property.TipoCopertina.ToLower() == "fixed_rivista")
                        {
                            return CopertinaTypes.Rivista;
                        }
                        else if (Property.TipoCopertina.ToLower() == "fixed")
                        {
                            if (Copertina.DorsoCM.Width == 0)
                            {
                                return CopertinaTypes.SoloFronte;
                            }
                            else
                            {
                                return CopertinaTypes.Intera;
                            }
                        }
                    }
                }
                return CopertinaTypes.Intera;
            }
        }

        public LibroProperty Property { get; set; }


        /// <summary>
        /// Delegates to the overload below with a fixed node path for the price list.
        /// </summary>
        public double getSpessoreDorso(NodoManager listino)
        {
            return getSpessoreDorso(listino, "TipografiaæCarte");
        }


        public double getSpessoreDorso(NodoManager listino, string PathNodo)
        {

            if (Property != null)
            {
                // Scales the per-50-sheet thickness by one less than the number of entries in
                // Pagine. For example, 0.5 × (41 − 1) / 50 = 0.4. The result is 0 when Property is
                // null.
                return Property.SpessoreCarta50Fogli(listino, PathNodo) * (Pagine.Count - 1) / 50.0;
            }
            return 0;
        }

        /// <summary>
        /// Counts the pages in Pagine, leaving out a cover at index 0. It subtracts one more when
        /// HasFaceOffPers is anything other than Nessuno or Standard. For example, 22 entries with
        /// a cover first and a personalised face-off give 20. It needs at least one page and a
        /// non-null Property.
        /// </summary>
        public int PagineCompilate
        {
            get
            {
                int ncompilate = 0;
                    if (Pagine[0].Tipo == BaseType.Copertina)
                    {
                    ncompilate = Pagine.Count-1 ;
                }
                else
                {
                    ncompilate = Pagine.Count;
                }
                 if (this.Property.HasFaceOffPers != TipoFaceOff.Nessuno && this.Property.HasFaceOffPers != TipoFaceOff.Standard)
                     ncompilate--;
                return ncompilate;
            }
        }


        public string CopertinaPresenteCompilata()
        {
            // A book without a cover first gets an empty label rather than a status.
            if (Pagine[0].Tipo != BaseType.Copertina )
                return "";
            else
            {
                if (IsCopertinaCompilata)
                    return "Copertina compilata";
                else
                    return "Copertina non compilata";
            }
        }

        public bool NascondiFotoUsate { get; set; }


        public bool IsCopertinaCompilata
        {
            get
            {
                // The result is true when there is no cover at index 0, so only a present cover in
                // the Unedited or Special state counts as not compiled.
                if (Pagine[0].Tipo == BaseType.Copertina)
                {
                    if (Pagine[0].PageStato == IStatoPage.Unedited || Pagine[0].PageStato == IStatoPage.Special)
                        return false;                    
                }
                return true;
            }
        }

        public bool IsCalendario
        {
            get
            {
                // A case-insensitive substring test on the title; a null Titolo throws.
                return Titolo.ToLower().Contains("calendario");
            }
        }
               
        /// <summary>
        /// XmlIgnore keeps this and DescrizioneMeseCalendario out of the saved XML, so they return
        /// to their defaults after loading.
        /// </summary>
        [XmlIgnore]
        public bool InfoLogoBarcode { get; set; }

        [XmlIgnore]
        public string DescrizioneMeseCalendario { get; set; }
       
        public bool IsLibroBloccoto { get; set; }

        public bool IsAgenda
        {
            get
            {
                return Titolo.ToLower().Contains("agenda");
            }
        }

        /// <summary>
        /// Ritorna il numero di pagine effettivamente utilizzate.
        /// Non conta la copertina
        /// </summary>
        /// <returns></returns>
        public int NumeroPagineCompilate( )
        {
            // Subtracts the empty pages from PagineCompilate. Both counts leave out covers, but
            // only ContaPagineVuote leaves out FaceOff pages by type.
            int PagineVuote=0;
            ContaPagineVuote( out PagineVuote);
            return PagineCompilate - PagineVuote ;
        }

        /// <summary>
        /// Ritorna la lista delle pagine vuote
        /// e il numero delle pagine vuote
        /// </summary>
        /// <returns></returns>
        public List< String> ContaPagineVuote(out int PagineVuote)
        {
            PagineVuote = 0;
            List<string> ListaPagineVuote =  new List<string>();
            for(int i= 0; i< Pagine.Count;i++)
            {
                // The is checks match runtime types, so any subclass of FaceOff or Copertina is
                // also skipped.
                if (!(Pagine[i] is FaceOff) && !(Pagine[i] is Copertina) )
                    {
                    string Codice = "";
                     if (Pagine[i].PageStato == IStatoPage.Unedited ||Pagine[i].PageStato == IStatoPage.Special)
                     {
                        // Labels use the 1-based position in the whole list, cover included,
                        // padded to three digits. Index 4 gives "Pag.: 005".
                        Codice = "Pag.: " + (i + 1).ToString().PadLeft(3, '0');
                        ListaPagineVuote.Add(Codice);
                        PagineVuote++;
                    }
                    
               
                }
            }

            return ListaPagineVuote;
           

        }


 
        public Pockets LibriPockets
        {
            get
            {
                // Created on first read, so LibriPockets never returns null.
                if (this._LibriPockets == null)
                    this._LibriPockets = new Pockets();
                return this._LibriPockets;

            }
        }
        private Pockets _LibriPockets;

    }
}
