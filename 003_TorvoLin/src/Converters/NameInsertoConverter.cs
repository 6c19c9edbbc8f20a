/*
 * Gives the display text for an order's colour magazine insert (inserto). Convert returns the
 * insert's Info.Descrizione only when OrdineInserto is set and OrdineInsertoInserito is not false.
 * Every other case that returns a value gives the same fixed availability message. SConvert
 * reports whether the order's format offers cover options.
 */
using CalroBex.StoreElement;
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class NameInsertoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "Per questo prodotto è disponibile il magazine a colori ";
            }
            Ordine o = ((Ordine)value);
            // Without an insert, the availability message is returned; OrdineInsertoInserito.Value
            // is read first, so the flag must have a value here.
            if (o.OrdineInserto == null)
            {
                if (!o.OrdineInsertoInserito.Value) return "Per questo prodotto è disponibile il magazine a colori ";
                return "Per questo prodotto è disponibile il magazine a colori ";
            }

            if (o.OrdineInserto != null)
            {
                // A null flag is treated like true, so the insert description is shown; only an
                // explicit false falls back to the message.
                if (o.OrdineInsertoInserito!=null)
                {
                    if (!o.OrdineInsertoInserito.Value) return "Per questo prodotto è disponibile il magazine a colori ";
                }
            }
            
            // This is reached only with OrdineInserto set, since the null case returned above; its
            // Info must be non-null.
            return o.OrdineInserto.Info.Descrizione;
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
                // Orders with general graphics info are decided by the price-list node's three
                // cover children.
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
