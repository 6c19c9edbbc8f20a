/*
 * Shows an element only when an order already holds at least one pocket book. Convert maps null, a
 * null LibriPocket collection and an empty one to Collapsed, and any non-empty collection to
 * Visible. The static SConvert does not look at pockets. It applies the cover-variant rule,
 * returning Visible only when CopertineVM counts more than zero cases for the order's format.
 * ConvertBack throws, so the binding must be one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class ExistPocket : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Null maps to Collapsed rather than to null, so the target always receives a
            // Visibility value.
            if (value == null)
                return Visibility.Collapsed;

            CalroBex.StoreElement.Ordine o = (CalroBex.StoreElement.Ordine)value;

            if (o.LibriPocket == null)
                return Visibility.Collapsed;

            // Only the count matters: one pocket or many give the same Visible result.
            if (o.LibriPocket.Count == 0)
                return Visibility.Collapsed;
            else
                return Visibility.Visible;
        }

        public static Visibility SConvert(object value)
        {
            if (value == null)
                return Visibility.Collapsed;

            CalroBex.StoreElement.Ordine order = (CalroBex.StoreElement.Ordine)value;

            // Graphics orders need one of the three cover-variant children in their price list
            // node, and a known product, before the count decides.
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
