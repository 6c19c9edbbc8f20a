/*
 * Decides whether the case selection is shown for an order in a WPF binding. Convert and the
 * static SConvert follow the same two paths. Orders carrying graphics info resolve their format
 * node in the price list, require one of three named cover-variant children, and then ask
 * CopertineVM for the case count of the product's format node. Other orders use their own
 * HasVarieCopertine flag and format node. The option is Visible only for a count above zero, and
 * the two methods differ only on null input.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using TorvoLin.ViewModel;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class CanSelectValigeConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Convert returns null for null, whereas SConvert returns Collapsed, so code callers
            // always receive a Visibility.
            if (value == null)
                return null;

            CalroBex.StoreElement.Ordine o = (CalroBex.StoreElement.Ordine)value;

            if (o.InfoGeneraliGraphics != null)
            {
                CalroBex.Nodo nodo = App.Listino.GetNodoByFormato(o.Info.IDFormato);
                NavigationNode cvalige = nodo.Nodes.FindChildByName("VarieCopertine");
                NavigationNode cvaligeNew = nodo.Nodes.FindChildByName("VarieCopertineNew");
                NavigationNode cvaligeFoil = nodo.Nodes.FindChildByName("VarieCopertineFoil");

                // Any one of the three children is enough. For example, a format with only
                // VarieCopertineFoil still reaches the count check.
                if (cvalige != null || cvaligeNew != null || cvaligeFoil != null)
                {
                    CalroBex.ProductInfo info = App.storeViewModel.GetFormato(o.Info.IDFormato);
                    // The product comes from the store view model rather than from the order, and
                    // a format the view model does not know hides the option.
                    if (info == null)
                        return Visibility.Collapsed;

                    // Only a positive count shows the option: 0 cases gives Collapsed, and 1 or
                    // more gives Visible.
                    if (CopertineVM.GetValigeCount(info.NodoFormato) > 0)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else
                    return Visibility.Collapsed;
            }


            // A false flag hides the option without consulting the case count.
            if (o.HasVarieCopertine)
            {
                if (CopertineVM.GetValigeCount(o.NodoFormato) > 0)
                    return Visibility.Visible;
                else                
                    return Visibility.Collapsed;
            }
            else
                return Visibility.Collapsed;
        }

        public static Visibility SConvert(object value)
        {
            if (value == null)
                return Visibility.Collapsed;

            CalroBex.StoreElement.Ordine order = (CalroBex.StoreElement.Ordine)value;

            if (order.InfoGeneraliGraphics != null)
            {
                CalroBex.Nodo nodo = App.Listino.GetNodoByFormato(order.Info.IDFormato);
                NavigationNode cvalige = nodo.Nodes.FindChildByName("VarieCopertine");
                NavigationNode cvaligeNew = nodo.Nodes.FindChildByName("VarieCopertineNew");
                NavigationNode cvaligeFoil = nodo.Nodes.FindChildByName("VarieCopertineFoil");

                if (cvalige != null || cvaligeNew != null || cvaligeFoil != null)
                {
                    CalroBex.ProductInfo info = App.storeViewModel.GetFormato(order.Info.IDFormato);

                    if (info == null)
                        return Visibility.Collapsed;

                    if (CopertineVM.GetValigeCount(info.NodoFormato) > 0)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else
                    return Visibility.Collapsed;


            }


            if (order.HasVarieCopertine)
            {
                if (CopertineVM.GetValigeCount(order.NodoFormato) > 0)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
}
