/*
 * Adds a display string that puts the occurrence count, formatted with N0 (digit grouping, no
 * decimals), before the description.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.ViewModel
{
    public class Notifica:IxtaVo.SolviMex.Notifica
    {
        public string DesNotifica
        {
            get
            {
                return Occorrenza.ToString("N0") + " " + Descrizione;
            }
        }
    }
}
