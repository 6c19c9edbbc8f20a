/*
 * Maps an Ordine to a Visibility for frame (bordo) selection controls. Convert looks up the
 * product info of the order's format and shows the control only when that info's Property reports
 * HasCornice; a null order or an unknown format collapses it. The static SConvert checks cover
 * options instead. It uses the price-list node's three cover children when the order has
 * InfoGeneraliGraphics, and HasVarieCopertine otherwise.
 */
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CommonData.NodoElements;
using CalroBex.StoreElement;
using TorvoLin.ViewModel;

namespace TorvoLin.Converters
{
    public class CanSelectBordoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            Ordine o = (Ordine)value;

            CalroBex.ProductInfo pi = App.storeViewModel.GetFormato(o.Info.IDFormato);

            if (pi == null)
            {
                return Visibility.Collapsed;
            }

            // pi.Property is dereferenced without a check, so any product info returned here must
            // carry a Property object.
            if (pi.Property.HasCornice)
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
                if (o.InfoGeneraliGraphics != null)
                {
                    // The node returned for the format id is used directly, so the id must resolve
                    // to a price-list node.
                    CalroBex.Nodo fo = App.Listino.GetNodoByFormato(o.Info.IDFormato);
                   
                    // The three child names are tried in order and the first match returns
                    // Visible; any one of them is enough.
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
