using System;

namespace CalroBex.LibriElement
{
    /// <summary>
    /// Product options for a book as chosen from the price list.
    /// </summary>
    public class LibroProperty
    {

        public CommonData.BookFormats.Formato Formato { get; set; }
        public int IDFInizialiFaceoff { get; set; }
        public double ImportoInizialiFaceoff { get; set; }
        public string Carta { get; set; }
        public string DescrizioneCarta { get; set; }
        public string DescrizioneFormato { get; set; }
        public string FormatoCarta { get; set; }
        public string TipoCopertina { get; set; }
        public string TipoPagina { get; set; }
        public bool IsBlackWhite { get; set; }

        public TonalityEffectItem TonalityEffectPage { get; set; }

        public CommonData.FileDownloadInfo BackgroundImage { get; set; }

        public IInfoMargini InfoMargini { get; set; }

        /// <summary>
        /// The codes "no", "plane" and "foil" are matched ignoring case; anything else is
        /// customizable. A null TipoCopertina throws.
        /// </summary>
        public ICopertinaAction CopertinaAction
        {
            get
            {   
                if(TipoCopertina.ToLower()=="no")
                    return ICopertinaAction.Senza;
                else if(TipoCopertina.ToLower()=="plane")
                        return ICopertinaAction.Scelta;
                    else if (TipoCopertina.ToLower() == "foil")
                        return ICopertinaAction.Scelta;
                    else return ICopertinaAction.Personalizzabile;
            }
        }
        
        public LockElement ElementoBloccato { get; set; }
        public LockElement QuadroCopertina { get; set; }

        public LockElement CollageBloccato { get; set; }

        /// <summary>
        /// Exact-case codes; any unknown code falls back to the hard-cover text.
        /// </summary>
        public string DescrizioneTipoCopertina
        {
            get
            {
                if (TipoCopertina == "MORB")
                    return "Copertina morbida";
                if (TipoCopertina == "RIG")
                    return "Copertina rigida";
                if (TipoCopertina == "NO")
                    return "Senza copertina";
                if (TipoCopertina == "STEP")
                    return "Copertina a step fisso";
                return "Copertina rigida";
            }
        }

        /// <summary>
        /// Looks up the paper node whose id matches Carta and reads Spessore50fogli. It assumes the
        /// node exists and holds a float value, otherwise the cast or access throws.
        /// </summary>
        public float SpessoreCarta50Fogli(NodoManager listino, string PathNodo)
        {
            return (float)((NodoValueFloat)listino.VerificaIdNodo(listino.GetListaNodi(PathNodo), Carta).Nodes["Spessore50fogli"]).Valore;         
        }

        public ITipoStampa TipoStampa { get; set; }

        /// <summary>
        /// Colour is the label for both COLORE and any unlisted value.
        /// </summary>
        public string DescrizioneTipoStampa
        {
            get
            {
                if (TipoStampa == ITipoStampa.BN)
                    return "Interno stampato in bianco e nero";
                if (TipoStampa == ITipoStampa.COLORE)
                    return "Interno stampato a colori";
                if (TipoStampa == ITipoStampa.IBRIDO)
                    return "Interno stampato mista bianco e nero e colore";
                return "Interno stampato a colori";
            }
        }

        /// <summary>
        /// Shallow copy: Formato, the lock elements, BackgroundImage and the other references stay
        /// shared with the original.
        /// </summary>
        public LibroProperty Clona()
        {
            return (LibroProperty)this.MemberwiseClone();
        }

        public CommonData.TipoFaceOff HasFaceOffPers { get; set; }
        public bool FaceOffSoloGrafica { get; set; }

        public bool HasBordo { get; set; }

        public bool HasCornice { get; set; }

        public bool HasAlette { get; set; }

        public float AlettePosition { get; set; }
    }

#if DUPLICATE_ICOPERTINAACTION // built from StorePreFlight.cs (the file of this namespace's enums)
    public enum ICopertinaAction { Scelta, Personalizzabile, Senza }
#endif
}
