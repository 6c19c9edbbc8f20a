/*
 * Shows an element for a cart order only when the order's format has related tags. The format is
 * found by matching the order's IDFormato in App.storeViewModel.AllFormati. A static helper
 * records promo codes in App.PromoInCarrello and copies their cart text, and the order of its
 * calls decides which order gets the text.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using CalroBex.StoreElement;
using CommonData.NodoElements;
using CalroBex;

namespace TorvoLin.Converters {
    class PromoCorrelatiToVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (App.IsBrivobex) {
                return Visibility.Collapsed;
            }
            if (value == null) {
                return Visibility.Collapsed;
            }
            //TagsCorrelatiCarrello
            Ordine ord = (Ordine)value;
            // The first format with the same IDFormato is used. If none matches, the element is
            // collapsed.
            ProductInfo info = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == ord.IDFormato).FirstOrDefault();
            if (info == null) {
                return Visibility.Collapsed;
            }
            if (info.TagsCorrelati == null) {
                return Visibility.Collapsed;
            }
            if (info.TagsCorrelati.Count == 0) {
                return Visibility.Collapsed;
            }
            
            return Visibility.Visible;           
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false only when the product's promo code exists in App.ManagerPromo and is
        /// already in App.PromoInCarrello. Otherwise it adds the code and returns true. So the
        /// first call for a code returns true and every later call returns false. It also returns
        /// true when there is no code or the promo is unknown.
        /// </summary>
        public static bool AggiornaInfoPromo(Ordine ord, ProductInfo info) {
            if (!string.IsNullOrEmpty(info.ItemInfo.CodePromo)) {
                var node = App.ManagerPromo.Where(x => x.NomeReale == info.ItemInfo.CodePromo).FirstOrDefault();
                if (node != null) {
                    if (App.PromoInCarrello.Contains(info.ItemInfo.CodePromo)) {
                        return false;
                    } else {
                        App.PromoInCarrello.Add(info.ItemInfo.CodePromo);
                        if (node.Nodes.FindChildByName("TestoPromoCarrello") != null) {
                            // The promo child must be a NodoValueString, because the cast throws
                            // otherwise. The text is written to both the order and the shared
                            // product info.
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
