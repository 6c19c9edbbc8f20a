/*
 * Contract for a cover view. It raises quote, order and close events, holds an image directory,
 * and loads its data, with showCiudi defaulting to true.
 */
using System;

namespace CommonData
{
    public interface ICoverInterface
    {
        event EventHandler<DatiCopertina> OnClickPreventivo;
        event EventHandler<DatiCopertina> OnClickOrdina;
        event EventHandler OnClickChiudi;
        string DirectoryImage
        {
            get;
            set;
        }
        void LoadData(bool showCiudi = true);
    }
}
