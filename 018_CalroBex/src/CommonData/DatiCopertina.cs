/*
 * Event-argument type that adds no data of its own to EventArgs.
 */
using System;

namespace CommonData
{
    public class DatiCopertina: EventArgs
    {
    }
}
