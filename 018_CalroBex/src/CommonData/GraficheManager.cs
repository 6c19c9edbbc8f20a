using System.Collections.Generic;
using System.Drawing.Imaging;
using CytaBexData;

namespace CommonData
{
    /// <summary>
    /// Layout codes; keep the numeric values as they are.
    /// </summary>
    public enum GraficheLayout
    {
        Destra = 1,
        Sinistra = 3,
        Full = 5,
        None = 0,
    }
    public interface ISyncManager
    {
        bool CheckGraficaPath(int IDGrafica);
        void GetGrafiche(List<int> IDGrafiche );
        void GetGrafica(int IDGrafica);
        void LoadFromWeb(List<CalroBex.Nodo> nodiSyncable);
        void GetGraficaPath(int IDGrafica, out string GraficaPath, out string MascheraPath);
    }
    }
