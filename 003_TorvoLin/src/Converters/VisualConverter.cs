/*
 * Builds a white Border sized from the bound width and height. The corner radius and border
 * thickness come from a MiraiConfig when one is given, and are zero otherwise.
 */
using CalroBex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace TorvoLin.Converters {
    public class VisualConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (values == null) {
                return null;
            }

            // A first value that is not a MiraiConfig becomes null here, which selects the
            // zero-radius branch.
            MiraiConfig mConf = values[0] as MiraiConfig;

            double w;
            // If parsing fails, the width stays 0. The second and third values must not be null,
            // because ToString is called on them.
            double.TryParse(values[1].ToString(), out w);

            double h;
            double.TryParse(values[2].ToString(), out h);

            Border crop = new Border() {
                Background = System.Windows.Media.Brushes.White,
                BorderBrush = System.Windows.Media.Brushes.Transparent,
                Width = w,
                Height = h
            };

            // Multifoto 5.1.4.6 - modifica su SetupFotoLibreria
            if (mConf != null) {
                crop.CornerRadius = new CornerRadius(mConf.Corner);
                // The config's Margin becomes a uniform border thickness, drawn with the
                // transparent brush set above.
                crop.BorderThickness = new Thickness(mConf.Margin);
            } else {
                crop.CornerRadius = new CornerRadius(0);
                crop.BorderThickness = new Thickness(0);
            }
            return crop;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            // One-way only.
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
