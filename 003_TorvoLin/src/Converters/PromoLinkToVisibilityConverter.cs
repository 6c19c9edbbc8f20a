/*
 * For a cart order, finds its format, refreshes the promo link from the promo node, stores the
 * link on the order and raises a change notice. It then shows the element when the link is
 * non-empty, optionally also requiring that the link contains the parameter text. Because Convert
 * changes order and product state, every re-evaluation rewrites them.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using CalroBex.StoreElement;
using CommonData.NodoElements;
using CalroBex;

namespace TorvoLin.Converters {
    /// <summary>
    /// Shows the cart promo link. Unlike the text, the link shows on every order with the code,
    /// because its update never checks or records App.PromoInCarrello. It is also not suppressed by
    /// App.IsBrivobex.
    /// </summary>
    class PromoLinkToVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            //LinkPromoCarrello
            if (value == null) {
                return Visibility.Collapsed;
            }
            Ordine ord = (Ordine)value;
            ProductInfo info = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == ord.IDFormato).FirstOrDefault();
            if (info == null) {
                return Visibility.Collapsed;
            }
            // The result is ignored, since this version always returns true.
            AggiornaInfoPromo(ord, info);
            // If the promo node has no link child, the order still receives whatever link the
            // shared product info already holds, which may come from an earlier update.
            ord.Info.LinkPromoCarrello = info.ItemInfo.LinkPromoCarrello;
            // Raises a change notice under this name so that bindings refresh after the link is
            // set.
            ord.NotifyPropertyChanged("Info.LinkPromoCarrello");
            if (string.IsNullOrEmpty(ord.Info.LinkPromoCarrello)) {
                return Visibility.Collapsed;
            }
            // A non-empty parameter acts as a case-insensitive substring filter. Example: a link
            // containing "Video" with parameter "video" gives Visible, and with "pdf" gives
            // Collapsed.
            if (parameter != null && parameter.ToString() != "") {
                return ord.Info.LinkPromoCarrello.ToLower().Contains(parameter.ToString().ToLower()) ? Visibility.Visible : Visibility.Collapsed;
            } else {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies the LinkPromoCarrello child of the matching promo node into both the product info
        /// and the order. It leaves both unchanged when there is no code, no node or no such child.
        /// </summary>
        public static bool AggiornaInfoPromo(Ordine ord, ProductInfo info) {
            if (!string.IsNullOrEmpty(info.ItemInfo.CodePromo)) {
                var node = App.ManagerPromo.Where(x => x.NomeReale == info.ItemInfo.CodePromo).FirstOrDefault();
                if (node != null) {
                    if (node.Nodes.FindChildByName("LinkPromoCarrello") != null) {
                        info.ItemInfo.LinkPromoCarrello = ((NodoValueString)node.Nodes.FindChildByName("LinkPromoCarrello")).Valore;
                        ord.Info.LinkPromoCarrello = ((NodoValueString)node.Nodes.FindChildByName("LinkPromoCarrello")).Valore;

                    }
                }
            }
            return true;
        }
    }
}
