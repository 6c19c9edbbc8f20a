/*
 * Decides whether the cover (copertina) choice is offered, returning Visible or Collapsed. Convert
 * serves two kinds of binding, selected by the converter parameter. With "pocket" the value is a
 * Pocket, and the choice is visible only if its format node in the price list has one of the three
 * cover children. Otherwise the value is an Ordine. For an order, general graphics info leads to
 * the same node check, an already set OrdineCopertina hides the choice, and HasVarieCopertine
 * decides the rest. SConvert repeats the order path without the OrdineCopertina check.
 */
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CalroBex.StoreElement;
using CommonData.NodoElements;
using TorvoLin.Manager;
using CalroBex;
using CalroBex.LibriElement;


namespace TorvoLin.Converters
{
    public class CanSelectCopertinaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null value returns null rather than a Visibility value.
                return null;
            }

            // The cast throws if the parameter is not a string; a null parameter casts to null,
            // fails the comparison and takes the order path.
            if ((string)parameter == "pocket")
            {
                Pocket po = (Pocket)value;
                // GetNodoByFormato's result is used without a check, so the pocket's IdFormato
                // must resolve to a node.
                Nodo fo = App.Listino.GetNodoByFormato(po.IdFormato);
                if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertine)) != null) return Visibility.Visible;
                if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineNew)) != null) return Visibility.Visible;
                if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineFoil)) != null) return Visibility.Visible;

                return Visibility.Collapsed;
            }

            Ordine o = (Ordine)value;

            // This test runs before the OrdineCopertina check, so an order with general graphics
            // info shows the choice whenever its node offers covers, even if a cover is already
            // set.
            if (o.InfoGeneraliGraphics != null)
            {
                   
                    Nodo fo = App.Listino.GetNodoByFormato(o.Info.IDFormato);
                    
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertine)) != null) return Visibility.Visible;
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineNew)) != null) return Visibility.Visible;
                    if (fo.Nodes.FindChildByName(nameof(Resource.Altro.VarieCopertineFoil)) != null) return Visibility.Visible;

                    return Visibility.Collapsed;
               
            }

            // For an order without general graphics info, a cover already chosen hides the choice
            // whatever HasVarieCopertine says.
            if (o.OrdineCopertina != null) return Visibility.Collapsed;

            if (o.HasVarieCopertine)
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

            // Unlike Convert, a chosen OrdineCopertina does not hide the result here.
            if (o.InfoGeneraliGraphics != null)
            {
                
                    Nodo fo = App.Listino.GetNodoByFormato(o.Info.IDFormato);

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
