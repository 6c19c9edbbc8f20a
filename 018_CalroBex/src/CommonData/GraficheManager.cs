/*
 * Declares the layout choices for graphics and a sync-manager contract. The contract checks,
 * fetches and locates graphics by ID, and loads a list of syncable nodes from the web.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace CommonData
{
    /// <summary>
    /// All values are explicit and some numbers have no name: 2, 4, 25 and 26. The aliases PD, PE
    /// and PN hold 22, 23 and 24, the values of paginaDestra, paginaDoppia and paginaSinistra.
    /// </summary>
    public enum GraficheLayout
    {
        Destra = 1,
        Sinistra = 3,
        Full = 5,
        None = 0,
        Adatta = 6,
        AdattaInterno = 7,
        B = 8,
        BORDER = 9,
        Detach = 10,
        Drappeggiato = 11,
        DxCent = 12,
        FittingPage = 13,
        LeftLayout = 14,
        LeftPage = 15,
        MOSAICO = 16,
        Nessuno = 17,
        NoBordo = 18,
        NonAssegnato = 19,
        Orizzontale = 20,
        PageBackground = 21,
        paginaDestra = 22,
        paginaDoppia = 23,
        paginaSinistra = 24,
        // The background menu tests PE, PD and PN for the spread, right and left page it sets.
        PD = paginaDestra,
        PE = paginaDoppia,
        Personale = 27,
        Pieno = 28,
        PN = paginaSinistra,
        Posiziona = 30,
        RettangoloSfondo = 31,
        Riempi = 32,
        RightLayout = 33,
        RightPage = 34,
        Scalato = 35,
        ScaleToFill = 36,
        SfondoRapportoPagina = 37,
        Stretch = 38,
        Stretched = 39,
        stretchUniformToFill = 40,
        SxCent = 41,
        TUTTA = 42,
        tuttaPag = 43,
        Uniform = 44,
        Fill = 45
    }
    public interface ISyncManager
    {
        bool CheckGraficaPath(int IDGrafica);
        void GetGrafiche(List<int> IDGrafiche );
        void GetGrafica(int IDGrafica);
        void LoadFromWeb(List<CalroBex.Nodo> nodiSyncable);
        /// <summary>
        /// Returns both the graphic path and the mask path through out parameters, so a single call
        /// yields both.
        /// </summary>
        void GetGraficaPath(int IDGrafica, out string GraficaPath, out string MascheraPath);
    }
    }
