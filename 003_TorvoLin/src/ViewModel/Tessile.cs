/*
 * Adds display strings: a label (Etichetta, or Chiave when Etichetta is empty) joined to Valore by
 * a colon, plus Valore's first character in upper case.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.ViewModel
{
    public class Tessile : IxtaVo.SolviMex.Tessile
    {
        public string DesValore
        {
            get
            {
                return (Etichetta != "" ? Etichetta : Chiave) + ":" + Valore;
            }
        }
        public string InizialeValore
        {
            get
            {
                return Valore.Substring(0, 1).ToUpper();
            }
        }
    }
}
