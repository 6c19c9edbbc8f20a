/*
 * Returns one of three texts about a YPromozioni object, chosen by the converter parameter: "txt"
 * gives the expiry date, "btn" gives a button caption, and any other parameter gives Descrizione1.
 */
using System;
using System.Windows.Data;
using IxtaVo.SolviMex;

namespace TorvoLin.Converters {
    public class ControllaYPromozione : System.Windows.Data.IValueConverter {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string retorno = "Offerte";
            YPromozioni ypromo = (YPromozioni)value;
            if ( (string)parameter == "txt" ) {
                // Day and month are not zero-padded, so day 5 of month 3 yields text starting
                // "5/3/".
                retorno = ypromo.DataScadenzaPromo.Day.ToString() + "/" + ypromo.DataScadenzaPromo.Month.ToString() + "/" + ypromo.DataScadenzaPromo.Year.ToString();
                if ( ypromo.Bruciato == 1 ) {
                    retorno += " (Solo WEB)";
                }
            } else if ( (string)parameter == "btn" ) {
                // Only a Bruciato of 0 gives the first caption, and any other value gives the web
                // caption. The txt branch, by contrast, adds its suffix only when Bruciato is
                // exactly 1.
                if ( ypromo.Bruciato == 0 ) {
                    retorno = "Ordina in Silver";
                } else {
                    retorno = "Vai al WEB";
                }
            } else {
                retorno = ypromo.Descrizione1;
            }
            return retorno;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
