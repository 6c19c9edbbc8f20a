/*
 * Event data carrying a format id, a page count and a copy count, set by the constructor and still
 * writable afterwards.
 */
using System;

namespace CommonData
{
    public class EventArgsCopie : EventArgs
    {
        public int IDFormato { get; set; }
        public int NumeroPagine { get; set; }
        public int NumeroCopie { get; set; }
        public EventArgsCopie(int IDFormato, int NumeroPagine, int NumeroCopie)
        {
            this.IDFormato = IDFormato;
            this.NumeroPagine = NumeroPagine;
            this.NumeroCopie = NumeroCopie;
        }
    }
}
