/*
 * Turns a bound value plus a "mostra" or "nascondi" parameter into a Visibility. A null value
 * counts as absent, a boolean is read as the state, and any other non-null value counts as
 * present. With "mostra" the element shows when the value is present or true. For a false boolean,
 * only "nascondi" shows it. For a null value, any parameter except "mostra" shows it. SConvert is
 * a separate order-based check of the format's cover options.
 */
using CalroBex.StoreElement;
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class ExistElementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is fixed only when both value and parameter are null; a null value with a
            // parameter goes to the absent branch below.
            if (value == null && parameter == null)
            {
                return Visibility.Collapsed;
            }
            // VALORE ASSENTE
            if (value == null) 
            {
                // With a null value, anything but "mostra" gives Visible, so "nascondi" shows the
                // element.
                if (parameter.ToString() == "mostra")
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }

            // ok prendo lo stato
            if (value is bool?)
            {
                if (((bool?)value).Value)
                {
                    if (parameter.ToString() == "mostra")
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                // With false, "nascondi" shows the element and every other parameter, "mostra"
                // included, collapses it.
                if (parameter.ToString() == "nascondi")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }

    
            // Non-null, non-boolean values count as present; for example, a string bound with
            // "mostra" is Visible and with "nascondi" is Collapsed.
            if (parameter.ToString() == "mostra")
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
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
                // For orders with general graphics info, a match on any of the three cover child
                // names makes the result Visible.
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
