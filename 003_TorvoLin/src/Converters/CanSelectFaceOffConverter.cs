/*
 * Maps an Ordine to a Visibility for one-way WPF binding. Convert gives null for null and
 * Collapsed for every other order, while the static SConvert applies the cover-variant rule:
 * Visible only when CopertineVM counts more than zero cases for the order's format. ConvertBack
 * throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class CanSelectFaceOffConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // The cast only checks the value's type: a non-Ordine value throws
            // InvalidCastException, and any Ordine ends in Collapsed.
            _ = (CalroBex.StoreElement.Ordine)value;

            return Visibility.Collapsed;
        }

        public static Visibility SConvert(object value)
        {
            // Unlike Convert, SConvert maps null to Collapsed, so its callers always get a
            // Visibility.
            if (value == null)
                return Visibility.Collapsed;

            CalroBex.StoreElement.Ordine order = (CalroBex.StoreElement.Ordine)value;

            // With graphics info present, the format node comes from the price list. The option
            // appears only if one of the three cover-variant children exists and the store view
            // model's product has a positive case count.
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


            // This is the fallback when there is no graphics info: the order's own flag and format
            // node replace the price list lookup.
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

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
}
