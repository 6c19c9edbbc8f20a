/*
 * Shows or hides content depending on whether a Pocket already has a cover. The cover may be a
 * catalogue Copertina or a CopertinaPersonalizzataPocket. The converter parameter sets the
 * polarity. With "mostra" the content shows only when a cover exists; with any other parameter it
 * shows only when none does. SConvert works on an Ordine instead and reports whether the order's
 * format offers cover options.
 */
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class ExistCopertinaPocketElementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast throws for any value that is not a Pocket; null passes the cast and
            // reaches the check below.
            Pocket o = (Pocket)value;
            // A null Pocket returns early and collapses the content.
            if (o == null)
            {
                return Visibility.Collapsed;
            }
            // VALORE ASSENTE
            if (o.Copertina == null && o.CopertinaPersonalizzataPocket == null)
            {
                // Either cover kind counts as present. parameter.ToString() throws when no
                // parameter is given, so the binding must always supply one.
                if (parameter.ToString() == "mostra")
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }

            // Mostro il contenido
            if (parameter.ToString() == "mostra")
            {
                // For example, a Pocket with only CopertinaPersonalizzataPocket set and the
                // parameter "mostra" returns Visible, while the same Pocket with "nascondi"
                // returns Collapsed.
                return Visibility.Visible;
            }

            // Nascondi il contenuto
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
                // Orders with general graphics info are decided by the three cover children of the
                // price-list node; other orders fall back to HasVarieCopertine.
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
