/*
 * WPF one-way value converters turn bound values into a brush, a font family, a Visibility or a
 * bool, and an extension method walks up the logical tree to an ancestor of a given type. Every
 * ConvertBack throws. Most converters cast the bound value to Ordine and decide from its format
 * type, its graphics info and its "Tags" node. CanShowAccessoriConverter also reads the shared
 * App.Listino and App.storeViewModel state for the item's IDFormato.
 */
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using Newtonsoft.Json;
using CalroBex;
using CalroBex.StoreElement;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CommonData;
using CommonData.NodoElements;
using Brushes = System.Windows.Media.Brushes;

namespace TorvoLin.Converters
{
    public static class WPF_Extensions
    {

        /// <summary>
        /// Starts at the child's logical parent, not the child, and climbs until an element's type
        /// is T or derives from T. It returns null when the child is null or no ancestor matches,
        /// so callers must cast and check. IsSubclassOf does not match interfaces, so an ancestor
        /// that only implements an interface T is passed over.
        /// </summary>
        public static Object RetrieveLogicalParentOfType<T>(this UIElement ChildElement)
        {
            DependencyObject Parent = null;
            if (ChildElement != null)
            {
                //take the logical tree parent
                Parent = LogicalTreeHelper.GetParent(ChildElement);
                //check if the parent matches the type we're looking for
            while (Parent != null && (Parent.GetType() != typeof(T) && !Parent.GetType().IsSubclassOf(typeof(T)))  )
                {
                    //proceed with next level
                    Parent = LogicalTreeHelper.GetParent(Parent);
                }
            }
            return Parent;
        }


    }
    public class BrushFromStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null value gives a red brush, the same fallback as a badly sized string.
            if (value == null) return new SolidColorBrush(Colors.Red);
            // A non-string value throws InvalidCastException here.
            string colorvalue = (string) value;
            // Every '#' is removed, wherever it is. Example: "#336699" becomes "336699", and
            // length 6 gets "FF" in front to make "FF336699", a fully opaque colour.
            colorvalue = colorvalue.Replace("#", "");
            if (colorvalue.Length == 6)
            {
                colorvalue = "FF" + colorvalue;
            }
            // Lengths other than 6 or 8 after the prefix step, such as "#abc", give red.
            if (colorvalue.Length != 8) return new SolidColorBrush(Colors.Red);
            byte[] values = new byte[4];
            // The pairs are read in ARGB order, so "80FF0000" gives alpha 0x80 and pure red. A
            // non-hex pair makes byte.Parse throw, and Binding.DoNothing then leaves the target's
            // current value as it is instead of setting red.
            try
            {
                values = new[]
                             {
                                 byte.Parse(colorvalue.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                                 byte.Parse(colorvalue.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                                 byte.Parse(colorvalue.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                                 byte.Parse(colorvalue.Substring(6, 2), System.Globalization.NumberStyles.HexNumber)
                             };
            }
            catch
            {
                return Binding.DoNothing;
            }
            return new SolidColorBrush(Color.FromArgb(values[0], values[1], values[2], values[3]));
      
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }

    public class FontGriffeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null value gives Verdana without building the list.
            if (value == null) return new System.Windows.Media.FontFamily("Verdana");
            // The list is rebuilt on every call. Index 0 is Verdana, 1 is Times New Roman, and
            // after them come the families of the typefaces in the application's resources folder,
            // in enumeration order, with families already in the list skipped.
            var fonts = new ObservableCollection<System.Windows.Media.FontFamily>();
            fonts.Add(new System.Windows.Media.FontFamily("Verdana"));
            fonts.Add(new System.Windows.Media.FontFamily("Times New Roman"));
            foreach (var typeface in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), @"./resources/"))
            {
                if (!fonts.Contains(typeface.FontFamily))
                    fonts.Add(typeface.FontFamily);

            }
              
            // The bound value must be a boxed int used as an index. A value past the end of the
            // list throws ArgumentOutOfRangeException.
            return fonts[(int)value];
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
    public class IsLibroVisibilityConverter : IValueConverter
    {

        /// <summary>
        /// In both modes the result is Visible only when the format is Rivista and VisibileInLista
        /// is true. With the parameter "Anteprima", an item that has InfoGeneraliGraphics is also
        /// hidden. A null value returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            string sType = "";
            if (parameter != null)
            {
                sType = parameter.ToString();
            }
            Ordine item = (Ordine) value;
            if (sType == "Anteprima")
            {
                if (!item.VisibileInLista && item.Info.FormatoType == TipoFormato.Rivista)
                {
                    return Visibility.Collapsed;
                }
                if (item.InfoGeneraliGraphics != null)
                {
                    return Visibility.Collapsed;
                }
                return item.Info.FormatoType == TipoFormato.Rivista ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                if (!item.VisibileInLista && item.Info.FormatoType == TipoFormato.Rivista)
                {
                    return Visibility.Collapsed;
                }
                return item.Info.FormatoType == TipoFormato.Rivista ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }

    public class IsNotFotoConverter : IValueConverter
    {

        /// <summary>
        /// Returns a bool, not a Visibility, and the order of the checks decides the result. A
        /// composer item or a "FotoTessera" tag gives true even when graphics info is present.
        /// Next, graphics info gives false. Otherwise a Foto format or a non-empty CopieCombo gives
        /// false and anything else gives true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;

            Ordine item = (Ordine)value;
            Nodo TagsNode = item.GetNodoformato().Nodes.FindChildByName(@"Tags");
                    
            bool istessera = false;
            if (TagsNode != null)
            {
                // Only a string-valued Tags node is searched, by substring. For example
                // "Stampa,FotoTessera" matches.
                if (TagsNode is NodoValueString)
                {
                    istessera = ((NodoValueString)TagsNode).Valore.Contains("FotoTessera");
                }
               
            }

            if (item.Info.IsFotoquadroComposer)
            {
                return true;
            }

            if (istessera)
            {
                return true;
            }

            if (item.InfoGeneraliGraphics != null)
            {
                return false;
            }

            return (item.Info.FormatoType == TipoFormato.Foto || !string.IsNullOrEmpty(item.Info.CopieCombo))
                ? false
                : true;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }

  

    public class CanShowAccessoriConverter : IValueConverter
    {

        /// <summary>
        /// Both lookups by IDFormato run first, and a null result just skips the checks that depend
        /// on it. A null value gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;
            Ordine item = (Ordine) value;

            var n = App.Listino.GetNodoByFormato(item.Info.IDFormato);
            
            var product  = App.storeViewModel.GetFormato(item.Info.IDFormato);


            // The cover checks apply only to items with graphics info. Any one of the three named
            // child nodes, or a valige count above zero, shows the accessories.
            if (item.InfoGeneraliGraphics  != null)
            {
                if (n != null)
                {
                    var nodes = n.Nodes;
                    if (nodes.FindChildByName(@"VarieCopertine") != null || nodes.FindChildByName(@"VarieCopertineNew") != null ||  nodes.FindChildByName(@"VarieCopertineFoil") != null)
                        return Visibility.Visible;
                }
                

                if (product != null && CopertineVM.GetValigeCount(product.NodoFormato) > 0)
                {
                    return Visibility.Visible;
                }
            }
            
            // For the remaining items, their own cover variants, a frame or a cover picture on the
            // product also make the result Visible.
            if (item.HasVarieCopertine)
            {
                return Visibility.Visible;
            }


            if (product != null)
            {
                if (product.Property.HasCornice || product.Property.QuadroCopertina != null)
                {
                    return Visibility.Visible;
                }
            }
             
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
