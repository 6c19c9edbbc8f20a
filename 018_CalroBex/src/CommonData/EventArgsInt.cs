/*
 * Event data carrying a single integer, Valore.
 */
using System;

namespace CommonData
{
    public class EventArgsInt : EventArgs
    {
        public int Valore { get; set; }

        public EventArgsInt(int Valore)
        {
            this.Valore = Valore;
        }
    }
}
