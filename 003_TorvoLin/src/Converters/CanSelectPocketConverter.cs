/*
 * Decides pocket option visibility for an order in a WPF binding. Convert reads two flags on the
 * order's format info and shows the option when either is set. The static SConvert uses the
 * cover-variant rule instead, returning Visible only when CopertineVM counts more than zero cases
 * for the order's format. It uses the price list lookup for orders that carry graphics info.
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class CanSelectPocketConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Null yields null instead of Collapsed. Any other value must be an Ordine whose Info
            // is set, since the flags are read from it directly.
            if (value == null)
                return null;

            CalroBex.StoreElement.Ordine o = (CalroBex.StoreElement.Ordine)value;

            // Standard and pro pockets are treated alike, so either flag alone shows the option.
            if (o.Info.HasPocket || o.Info.HasPocketPro)
                return Visibility.Visible;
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


            // Orders without graphics info use their own HasVarieCopertine flag and NodoFormato. A
            // false flag hides the option without counting cases.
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
