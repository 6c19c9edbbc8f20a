/*
 * Event data naming a composer type and a product format, with an optional cover format that is
 * null when the argument is omitted.
 */
using System;
using CalroBex;

namespace CommonData
{
    public class EventArgsSceltaComposer : EventArgs
    {
        public TipoComposer Composer { get; set; }
        public ProductInfo Formato { get; set; }
        public ProductInfo FormatoCopertina { get; set; }
        public EventArgsSceltaComposer(TipoComposer Composer, ProductInfo Formato, ProductInfo FormatoCopertina = null)
        {
            this.Composer = Composer;
            this.Formato = Formato;
            this.FormatoCopertina = FormatoCopertina;
        }
    }
}
