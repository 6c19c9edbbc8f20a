/*
 * Produces the display text for a Pocket's cover selection. A CopertinaPersonalizzataPocket takes
 * priority and yields a fixed label for the custom cover. Otherwise the catalogue Copertina
 * supplies its DescrizioneDettaglio, and a missing value or cover yields the no-selection text.
 * SConvert reports whether an order's format offers cover options.
 */
using CalroBex.StoreElement;
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CalroBex.LibriElement;
using CalroBex;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class NameCopPocketConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "Nessuna copertina selezionata";
            }

            // The direct cast throws for any non-Pocket value.
            Pocket c = (Pocket)value;
            // Copertina is read before the custom-cover check but is used only when no custom
            // cover is present.
            NodoValueFormatoInfo n = c.Copertina;

            // A Pocket that has both covers set shows the custom label, not the catalogue
            // description.
            if (c.CopertinaPersonalizzataPocket != null)
            {
                return "Copertina Unica per genitori";
            }

            if (n == null)
            {
                return "Nessuna copertina selezionata";
            }

            return n.DescrizioneDettaglio;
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
                // With general graphics info, any of the three cover children in the price-list
                // node makes the result Visible.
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
