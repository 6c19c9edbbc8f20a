/*
 * Steps through the promotional boxes offered before the cart, using the counter in idPanel and
 * showing at most one box for each call. ordPanel and idPanel are stored before the null-order and
 * Brivobex checks, which show nothing.
 */
using System.Windows;
using CalroBex.StoreElement;

namespace TorvoLin
{
    //------ METODI PER I BOX IN HOMEPAGE
    public partial class H5Main
    {
        public void CheckPannelli(int id, Ordine ord)
        {
            ordPanel = ord;
            idPanel = id;
            if (ord == null) return;
            if (App.IsBrivobex) return;

            // An id of 0 only moves the counter to 1.
            if (idPanel == 0)
            {
                idPanel = 1;
                return;
            }
            if (idPanel == 1)
            {
                idPanel = 2;
                if (ShowBoxPrimaDelCarrello(this.Content as FrameworkElement, ord)) return;
            }
            if (idPanel == 2)
            {
                idPanel = 3;
                if (ShowBoxFriendPrimaDelCarrello(this.Content as FrameworkElement, ord)) return;
            }
            // Example: for id 1, the counter moves to 2 and the first box is tried, then the
            // friend box if the first was not shown. This last step checks the id argument rather
            // than idPanel, so it runs only when the call was made with 3.
            if (id == 3)
            {
                idPanel = 4;
                ShowBoxMagazineHQPrimaDelCarrello(this.Content as FrameworkElement, ord);
            }
        }
    }
}
