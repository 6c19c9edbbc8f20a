/*
 * Names the FaceOff option of an order for display. Convert compares IDFaceOffPers with four fixed
 * ids, each mapped to its own label. Any other positive id gets a generic graphic label. Zero, a
 * negative id or a null order gives the no-selection text. SConvert reports whether the order's
 * format offers cover options.
 */
using CalroBex.StoreElement;
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;
using CommonData.NodoElements;

namespace TorvoLin.Converters
{
    public class NameFaceOffConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "Nessun FaceOff selezionato";
            }

            // The direct cast throws for any value that is not an Ordine.
            Ordine o = (Ordine)value;

            // The fixed ids are tested before the positive-id fallback, so their labels take
            // precedence; for example, 6031 returns its own label while 5000 would get the generic
            // one.
            if (o.IDFaceOffPers == 8721)
            {
                return "FaceOff Personalizzato";
            }
            if (o.IDFaceOffPers == 10135)
            {
                return "Prima dedica";
            }
            if (o.IDFaceOffPers == 6031)
            {
                return "FaceOff Classico Nero";
            }
            if (o.IDFaceOffPers == 6034)
            {
                return "FaceOff Classico Avorio";
            }
            if (o.IDFaceOffPers > 0)
            {
                return "FaceOff con grafica senza foto";
            }
           
            // Zero and negative ids mean no FaceOff has been chosen.
            return "Nessun FaceOff selezionato";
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
                // With general graphics info, the three cover child names in the price-list node
                // decide; otherwise HasVarieCopertine does.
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
