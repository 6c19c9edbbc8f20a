/*
 * Event data that carries a single ProductInfo exposed as Formato.
 */
using System;
using CalroBex;

namespace CommonData
{
    public class EventArgsFormato : EventArgs
    {
        public ProductInfo Formato { get; set; }
        public EventArgsFormato(ProductInfo Formato)
        {
            this.Formato = Formato;
        }
    }
}
