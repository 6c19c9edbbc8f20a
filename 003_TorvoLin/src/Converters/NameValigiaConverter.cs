/*
 * Turns a bound NodoValueFormatoInfo for the selected suitcase (valigia) into display text. It
 * uses the value's DescrizioneDettaglio, or a no-selection message when nothing is bound. SConvert
 * is a separate static check on an Ordine that reports whether its format offers cover options.
 */
using CalroBex.StoreElement;
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CalroBex;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class NameValigiaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "Nessuna valigia selezionata";
            }

            // The direct cast throws for any value that is not a NodoValueFormatoInfo; a null
            // value has already returned above.
            NodoValueFormatoInfo c = (NodoValueFormatoInfo)value;

            if (c == null)
            {
                return "Nessuna valigia selezionata";
            }

            return c.DescrizioneDettaglio;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public static Visibility SConvert(object value)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            Ordine o = (Ordine)value;
                // Orders with general graphics info use the price-list node's three cover
                // children; other orders use HasVarieCopertine.
                if (o.InfoGeneraliGraphics != null)
                {
                    CalroBex.Nodo fo = App.Listino.GetNodoByFormato(o.Info.IDFormato);
                   
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertine)) != null) return Visibility.Visible;
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineNew)) != null) return Visibility.Visible;
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineFoil)) != null) return Visibility.Visible;
                    return Visibility.Collapsed;
                }
            if (o.HasVarieCopertine)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }
    }
}
