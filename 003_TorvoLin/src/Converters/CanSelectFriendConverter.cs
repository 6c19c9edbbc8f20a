/*
 * Decides whether the friend option is shown for an order in a WPF binding. Convert resolves the
 * order's product through App.GetFormato and shows the option only when its item info declares a
 * friend type other than TipoInserto.NONE. A missing product or missing item info hides it. The
 * static SConvert ignores friends and applies the cover-variant rule, returning Visible only when
 * CopertineVM counts more than zero cases for the order's format. ConvertBack throws, so the
 * binding must be one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class CanSelectFriendConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Null returns null, not Collapsed, so the target falls back to its default
            // Visibility. A non-Ordine value throws on the cast.
            if (value == null)
                return null;

            CalroBex.StoreElement.Ordine o = (CalroBex.StoreElement.Ordine)value;
            CalroBex.ProductInfo prod = App.GetFormato(o);

            if(prod == null)
                return Visibility.Collapsed;
            if (prod.ItemInfo == null)
                return Visibility.Collapsed;

            // Any TipoInserto value other than NONE counts, so every friend type shows the option
            // the same way.
            if (prod.ItemInfo.HasFriend != CommonData.TipoInserto.NONE)
                return Visibility.Visible;
            
            return Visibility.Collapsed;
        }

        public static Visibility SConvert(object value)
        {
            if (value == null)
                return Visibility.Collapsed;

            CalroBex.StoreElement.Ordine order = (CalroBex.StoreElement.Ordine)value;

            // Graphics orders look up their format node in the price list and need one of the
            // three cover-variant children before the case count is checked. Otherwise the order's
            // own HasVarieCopertine flag decides.
            if (order.InfoGeneraliGraphics != null)
            {
                CalroBex.Nodo nodo = App.Listino.GetNodoByFormato(order.Info.IDFormato);
                CommonData.NodoElements.NavigationNode cvalige = nodo.Nodes.FindChildByName("VarieCopertine");
                CommonData.NodoElements.NavigationNode cvaligeNew = nodo.Nodes.FindChildByName("VarieCopertineNew");
                CommonData.NodoElements.NavigationNode cvaligeFoil = nodo.Nodes.FindChildByName("VarieCopertineFoil");

                if (cvalige != null || cvaligeNew != null || cvaligeFoil != null)
                {
                    CalroBex.ProductInfo info = App.storeViewModel.GetFormato(order.Info.IDFormato);

                    if (info == null)
                        return Visibility.Collapsed;

                    if (ViewModel.CopertineVM.GetValigeCount(info.NodoFormato) > 0)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else
                    return Visibility.Collapsed;


            }


            if (order.HasVarieCopertine)
            {
                if (ViewModel.CopertineVM.GetValigeCount(order.NodoFormato) > 0)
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
