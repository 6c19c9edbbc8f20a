/*
 * Two one-way converters turn a ProductInfo into display text: one gives the price line, the other
 * gives a label for the photo's aspect ratio. Both return null for null and an empty string when
 * App.IsBrivobex is set, and they pass any other type through unchanged.
 */
using CalroBex;
using System;
using System.Windows.Data;

namespace TorvoLin.Converters {
    /// <summary>
    /// Formats a product's price for display. A null value stays null, and when App.IsBrivobex is set
    /// the price is hidden by returning an empty string.
    /// </summary>
    public class ItemInfoPrezzoConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                return null;
            }
            if (App.IsBrivobex) {
                return "";
            }
            if (value is ProductInfo) {
                var pinfo = ((ProductInfo)value);
                // With no converter parameter, a grouped product shows its group's starting price.
                // Passing any parameter forces the item's own price, even when the product is
                // grouped.
                if (parameter == null && pinfo.Gruppo != null) {
                    return string.Format(culture.NumberFormat, "da {0:C}", pinfo.Gruppo.Prezzo);
                }
                if (pinfo.ItemInfo.PrezzoPerPagina > 0) {
                    // "{0:C}" rounds to the culture's currency decimals, so a per-page price such
                    // as 0.035 would lose digits. F3 keeps three decimals, with a literal euro
                    // sign in place of the culture's symbol.
                    if (pinfo.ItemInfo.PrezzoPerPagina < 0.1) {
                        return string.Format(culture.NumberFormat, "{0:C} + € {1:F3} a pag", pinfo.ItemInfo.Prezzo, pinfo.ItemInfo.PrezzoPerPagina);
                    } else {
                        return string.Format(culture.NumberFormat, "{0:C} + {1:C} a pag", pinfo.ItemInfo.Prezzo, pinfo.ItemInfo.PrezzoPerPagina);
                    }
                }
                return string.Format(culture.NumberFormat, "da {0:C}", pinfo.ItemInfo.Prezzo);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Names the aspect ratio of photographic formats, such as "formato 3/2".
    /// </summary>
    public class NodoFormatoRapportoFotoConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                return null;
            }

            if (App.IsBrivobex) {
                return "";
            }

            if (value is ProductInfo) {
                var pinfo = ((ProductInfo)value);
                // Only formats with Fotografico equal to 1 get a label, and all others return an
                // empty string.
                if (pinfo.NodoFormato.Fotografico == 1) {
                    // Example: XProp 3000 and YProp 2000 give 1.5. If YProp is 0, float division
                    // gives infinity or NaN, so no test below matches and the result is "".
                    float temp = pinfo.NodoFormato.XProp / (float)pinfo.NodoFormato.YProp;

                    // Each test rounds the ratio and the target to one decimal and accepts a gap
                    // of up to 0.1. The tests run in this order and the first match wins. For 1.5,
                    // the 4/3 target 1.3 fails and the 3/2 target 1.5 matches.
                    if ((Math.Abs(Math.Round(temp, 1) - Math.Round((float)4 / 3, 1)) >= 0) && (Math.Abs(Math.Round(temp, 1) - Math.Round((float)4 / 3, 1)) <= 0.1)) {
                        return "formato 4/3";
                    }
                    if ((Math.Abs(Math.Round(temp, 1) - Math.Round((float)3 / 2, 1)) >= 0) && (Math.Abs(Math.Round(temp, 1) - Math.Round((float)3 / 2, 1)) <= 0.1)) {
                        return "formato 3/2";
                    }
                    if ((Math.Abs(Math.Round(temp, 1) - Math.Round((float)16 / 9, 1)) >= 0) && (Math.Abs(Math.Round(temp, 1) - Math.Round((float)16 / 9, 1)) <= 0.1)) {
                        return "formato 16/9";
                    }
                    if ((Math.Abs(Math.Round(temp, 1) - Math.Round((float)5 / 4, 1)) >= 0) && (Math.Abs(Math.Round(temp, 1) - Math.Round((float)5 / 4, 1)) <= 0.1)) {
                        return "formato 5/4";
                    }
                    if ((Math.Abs(Math.Round(temp, 1) - Math.Round((float)1, 1)) >= 0) && (Math.Abs(Math.Round(temp, 1) - Math.Round((float)1, 1)) <= 0.1)) {
                        return "formato quadrato";
                    }                                    
                }
                // This is reached for non-photographic formats and for ratios that match no listed
                // target.
                return "";
            }
            return value;
        }

               public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
