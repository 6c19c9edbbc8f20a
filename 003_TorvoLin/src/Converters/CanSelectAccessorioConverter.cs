/*
 * Decides whether accessory controls for an order are shown by turning an Ordine into a WPF
 * Visibility. Convert asks the store view model for the product info of the order's format id. It
 * shows the element only when that info exists and has a non-empty TagsCorrelati collection. The
 * static SConvert follows a separate path. For orders with InfoGeneraliGraphics it looks up the
 * format node in the price list and requires one of the three cover child nodes, then counts
 * valige on the product's format node. For other orders it uses HasVarieCopertine and the same
 * count on the order's own format node.
 */
using CalroBex.StoreElement;
using TorvoLin.ViewModel;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class CanSelectAccessorioConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null binding value returns null here, not a Visibility value as every other exit
            // does.
            if (value == null)
            {
                return null;
            }

            // The direct cast throws InvalidCastException when the binding supplies anything other
            // than an Ordine.
            Ordine o = (Ordine)value;
                //vediamo se il formato prevede scatole come accessorio
                CalroBex.ProductInfo pi = App.storeViewModel.GetFormato(o.Info.IDFormato);
                if (pi == null)
                {
                    return Visibility.Collapsed;
                }

                // A missing tag list and an empty one are both treated as having no related
                // accessories; only a list with at least one entry makes the element visible.
                if (pi.TagsCorrelati == null)
                {
                    return Visibility.Collapsed;
                }

                if (pi.TagsCorrelati.Count == 0)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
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
                // For orders with general graphics info, the price-list node is checked first; the
                // product info lookup and the valige count run only when one of the three cover
                // children exists.
                if (o.InfoGeneraliGraphics != null)
                {
                    CalroBex.Nodo fo = App.Listino.GetNodoByFormato(o.Info.IDFormato);
                   
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertine)) != null || fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineNew)) != null || fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineFoil)) != null)
                    {
                        CalroBex.ProductInfo pi = App.storeViewModel.GetFormato(o.Info.IDFormato);
                        if (pi == null)
                        {
                            return Visibility.Collapsed;
                        }
                        // Visible needs at least one valigia on the product's format node; a count
                        // of zero collapses the element.
                        if (CopertineVM.GetValigeCount(pi.NodoFormato) > 0)
                        {
                            return Visibility.Visible;
                        }
                        return Visibility.Collapsed;
                    }
                    return Visibility.Collapsed;
                }
            // Without general graphics info, the order's own HasVarieCopertine flag and its own
            // NodoFormato decide.
            if (o.HasVarieCopertine)
            {
                if (CopertineVM.GetValigeCount(o.NodoFormato) > 0)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }
    }
}
