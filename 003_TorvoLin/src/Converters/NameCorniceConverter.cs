/*
 * Builds the frame (cornice) description from a multi-binding in which values[0] is the frame id
 * and values[1] is the frame colour id. The frame is fetched through
 * CopertineManager.GetCopertina, and its DescColore is set from GetColoreCopertina. Its
 * DescrizioneDettaglio is then returned. A null array, a non-int or zero frame id, or an unknown
 * frame gives the no-selection text. SConvert is an order-based check of cover options.
 */
using CalroBex;
using CalroBex.StoreElement;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CommonData.NodoElements;
using TorvoLin.Manager;


namespace TorvoLin.Converters
{
    public class NameCorniceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return "Nessuna cornice selezionata";
            }

            // values[0] is indexed after only a null check on the array, so the binding must
            // supply at least one value; a null or non-int entry fails this test.
            if (!(values[0] is int))
            {
                return "Nessuna cornice selezionata";
            }

            // The unboxing cast needs an int; any other value is treated as no frame.
            int idCornice = (int)values[0];

            // Zero is treated as no frame chosen and skips the manager lookup.
            if (idCornice == 0)
            {
                return "Nessuna cornice selezionata";
            }

            // The colour defaults to 0 when values[1] is not an int. values[1] is still indexed,
            // so the binding must supply two values.
            int idColoreCornice = 0;

            if (values[1] is int)
            {
                idColoreCornice = (int)values[1];
            }

            NodoValueFormatoInfo tmp = CopertineManager.GetCopertina(idCornice);

            if (tmp == null)
            {
                return "Nessuna cornice selezionata";
            }

            // DescColore is set on the object GetCopertina returned, before its description is
            // read. For example, ids (12, 3) look up frame 12, set its colour text from colour 3,
            // then return frame 12's DescrizioneDettaglio.
            tmp.DescColore = CopertineManager.GetColoreCopertina(idColoreCornice);

            return tmp.DescrizioneDettaglio;
        }

       public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        public static Visibility SConvert(object value)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            Ordine o = (Ordine)value;
                // Orders with general graphics info use the price-list node's cover children;
                // other orders use HasVarieCopertine.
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
