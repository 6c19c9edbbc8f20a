using System;
using CalroBex.StoreElement;

namespace CommonData
{
    /// <summary>
    /// Raised when the cover wizard closes; carries the cover order it worked on.
    /// </summary>
    public class WizardCopertinaEventArgs : EventArgs
    {
        public Ordine OrdineCopertina { get; set; }
    }

    /// <summary>
    /// Raised when a menu title is collapsed (true) or expanded (false).
    /// </summary>
    public class CollapseEventArg : EventArgs
    {
        public bool Collapse { get; set; }
    }

    /// <summary>
    /// Raised when the mouse moves over an item of a showcase list.
    /// </summary>
    public class ItemMouseEventArgs : EventArgs
    {
    }
}
