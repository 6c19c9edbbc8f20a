using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using CalroBex.StoreElement;
using CommonData.NodoElements;
using CalroBex;

namespace TorvoLin.Converters {
    /// <summary>
    /// Shows the cart promo text for an order. Each promo code's text is shown only for the first
    /// order it is met on, because it is tracked in App.PromoInCarrello.
    /// </summary>
    class PromoTextToVisibilityConverter : IValueConverter {
        private static readonly Dictionary<string, Ordine> promoOwners = new Dictionary<string, Ordine>();
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (App.IsBrivobex) {
                return Visibility.Collapsed;
            }
            //TestoPromoCarrello
            if (value == null) {
                return Visibility.Collapsed;
            }
            Ordine ord = (Ordine)value;
            ProductInfo info = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == ord.IDFormato).FirstOrDefault();
            if (info == null) {
                return Visibility.Collapsed;
            }
            // Formats with related tags use the related-products converter instead, so the promo
            // text is hidden for them.
            if (info.TagsCorrelati != null) {
                return Visibility.Collapsed;
            }
            // A false result means this promo code was already claimed by another row, so the text
            // is hidden.
            bool Aggiorna = AggiornaInfoPromo(ord, info);
            if (!Aggiorna) {
                return Visibility.Collapsed;
            }
            // The text is copied back onto the order and a change is raised, which makes the
            // converter write binding state as a side effect.
            ord.Info.TestoPromoCarrello = info.ItemInfo.TestoPromoCarrello;
            ord.NotifyPropertyChanged("Info.TestoPromoCarrello");
            if (string.IsNullOrEmpty(ord.Info.TestoPromoCarrello)) {
                return Visibility.Collapsed;
            } else {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false only when the promo code exists and is already in App.PromoInCarrello for another order. On
        /// a first sight it records the code and pulls the cart text from the promo node if
        /// present. Re-running the conversion for the same order keeps its text shown.
        /// </summary>
        public static bool AggiornaInfoPromo(Ordine ord, ProductInfo info) {
            if (!string.IsNullOrEmpty(info.ItemInfo.CodePromo)) {
                var node = App.ManagerPromo.Where(x => x.NomeReale == info.ItemInfo.CodePromo).FirstOrDefault();
                if (node != null) {
                    if (App.PromoInCarrello.Contains(info.ItemInfo.CodePromo)) {
                        Ordine owner;
                        if (!promoOwners.TryGetValue(info.ItemInfo.CodePromo, out owner) || !ReferenceEquals(owner, ord)) {
                            return false;
                        }
                    } else {
                        App.PromoInCarrello.Add(info.ItemInfo.CodePromo);
                        promoOwners[info.ItemInfo.CodePromo] = ord;
                        if (node.Nodes.FindChildByName("TestoPromoCarrello") != null) {
                            ord.Info.TestoPromoCarrello = ((NodoValueString)node.Nodes.FindChildByName("TestoPromoCarrello")).Valore;
                            info.ItemInfo.TestoPromoCarrello = ((NodoValueString)node.Nodes.FindChildByName("TestoPromoCarrello")).Valore;
                        }
                    }

                }
            }
            return true;
        }
    }
}
