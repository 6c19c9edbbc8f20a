/*
 * Decides whether the insert option is shown for an order in a WPF binding, combining an app-wide
 * mode flag with the product's item info. Convert checks App.IsBrivobex first, then resolves the
 * product through App.GetFormato and tests the insert field and then the high-quality magazine
 * field against TipoInserto.NONE. The static SConvert does not look at inserts. It applies the
 * cover-variant rule instead, returning Visible only when CopertineVM counts more than zero cases
 * for the order's format. ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using CalroBex;
using GarbeRel;
using CalroBex.StoreElement;
using CalroBex.LibriElement;
using TorvoLin.Manager;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    /// <summary>
    /// Shows the insert option only when the order's format declares an insert or a high-quality
    /// magazine insert, and never in Brivobex mode.
    /// </summary>
    public class CanSelectInsertoConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null order gives null before the mode check, so even in Brivobex mode an unbound
            // value leaves the target at its default.
            if (value == null)
                return null;

            // Brivobex mode hides inserts before the order is even read, so its format is never looked
            // up.
            if (App.IsBrivobex == true)
                return Visibility.Collapsed;


            Ordine order = (Ordine)value;
            CalroBex.ProductInfo prod = App.GetFormato(order);

            // A missing product or missing item info hides the option rather than throwing.
            if (prod == null)
                return Visibility.Collapsed;
            if (prod.ItemInfo == null)
                return Visibility.Collapsed;

            if (prod.ItemInfo.HasInserto != CommonData.TipoInserto.NONE)
                return Visibility.Visible;

            // Either field alone is enough: a format with HasInserto at NONE but a HasMagazineHQ
            // other than NONE still shows the option.
            if (prod.ItemInfo.HasMagazineHQ != CommonData.TipoInserto.NONE)
                return Visibility.Visible;
            
            return Visibility.Collapsed;
        }

        public static Visibility SConvert(object value)
        {
            if (value == null)
                return Visibility.Collapsed;

            Ordine order = (Ordine)value;

            // Graphics orders take their format node from the price list. Without one of the three
            // cover-variant children the result is Collapsed, whatever the case count.
            if (order.InfoGeneraliGraphics != null)
            {
                Nodo nodo = App.Listino.GetNodoByFormato(order.Info.IDFormato);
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

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
}
