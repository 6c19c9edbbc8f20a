/*
 * Returns the image for a cover from a two-element int array. The first element is a cover index
 * resolved by CopertineManager, and that cover's grandparent node is taken as the case node. The
 * second element selects the image for that case. A zero in either element, a missing cover, or a
 * missing parent or grandparent yields null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using CalroBex;
using TorvoLin.Manager;

namespace TorvoLin.Converters
{
    public class ShowImageCorniceConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            int[] values = (int[])value;

            if (values[0] == 0)
                return null;

            if (values[1] == 0)
                return null;

            int IndiceCopertina = values[0];

            NodoValueFormatoInfo info = CopertineManager.GetCopertina(IndiceCopertina);

            if (info == null)
                return null;

            if (info.Parent == null)
                return null;

            if (info.Parent.Parent == null)
                return null;

            // The cover's grandparent must be a Nodo, or the cast throws.
            Nodo nodoValigia = (Nodo)info.Parent.Parent;
            
            ImmagineEasyRet img = CopertineManager.GetImmagineCopertina(values[1], nodoValigia);

            if (img != null)
                return img.Image;
            else
                return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
       
    }
}
