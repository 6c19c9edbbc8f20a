/*
 * Turns a tree node into the icon shown beside it through a WPF binding. Convert reads the node's
 * Tipo, maps it to a pack URI of an .ico resource in the EsploraFoto assembly and returns a
 * BitmapImage built from that URI. A null node gets the same icon as a plain folder. The
 * conversion runs one way only.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;

namespace EsploraFoto
{
    [ValueConversion(typeof(string), typeof(Boolean))]

    public class HeaderToImageConverter : IValueConverter 
    {
        /// <summary>
        /// Shared instance that callers can reference instead of creating their own. The converter
        /// has no fields, so each call depends only on its arguments.
        /// </summary>
        public static HeaderToImageConverter Instance =new HeaderToImageConverter();
       public object Convert(object value,Type targetType,object parameter,System.Globalization.CultureInfo culture)
       {
           // Starts at the plain-folder icon, so a null value, which skips the switch, still
           // yields an image.
           string path="pack://application:,,,/EsploraFoto;component/Images/dmdskres_372.ico";

           if (value!=null)
           {
               // The cast assumes the bound item is a DirectoryInfoTree, and any other non-null
               // value throws InvalidCastException here. Each of the thirteen enum members has its
               // own case; for example, Tipo = Disco gives imageres_36.ico.
               switch (((DirectoryInfoTree)value).Tipo)
               {
                   case DirectoryInfoTreeTypes.Computer:
                       path = "pack://application:,,,/EsploraFoto;component/Images/mycomputer.ico";
                       break;
                   case DirectoryInfoTreeTypes.Images:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_1003.ico";
                       break;
                   case DirectoryInfoTreeTypes.Desktop:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_110.ico";
                       break;
                   case DirectoryInfoTreeTypes.CDRom:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_30.ico";
                       break;
                   case DirectoryInfoTreeTypes.DiscoEsterno:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_35.ico";
                       break;
                   case DirectoryInfoTreeTypes.Documenti:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_1002.ico";
                       break;
                   case DirectoryInfoTreeTypes.Raccolta:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_1023.ico";
                       break;
                   case DirectoryInfoTreeTypes.OneDrive:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_1040.ico";
                       break;
                   case DirectoryInfoTreeTypes.UserFolder:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_123.ico";
                       break;
                   case DirectoryInfoTreeTypes.Folder:
                       path = "pack://application:,,,/EsploraFoto;component/Images/dmdskres_372.ico";
                       break;
                   case DirectoryInfoTreeTypes.Disco:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_36.ico";
                       break;
                   case DirectoryInfoTreeTypes.Musica:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_1004.ico";
                       break;
                   case DirectoryInfoTreeTypes.Video:
                       path = "pack://application:,,,/EsploraFoto;component/Images/imageres_23.ico";
                       break;
                   // Reached only when an integer is cast to the enum and matches no named member.
                   // It reuses the folder icon.
                   default:
                       path = "pack://application:,,,/EsploraFoto;component/Images/dmdskres_372.ico";
                       break;
               }
               
           }
           
           // Builds a new BitmapImage on every call with no caching, so each bound node gets its
           // own image object.
           return new BitmapImage(new Uri(path));
       }
       public object ConvertBack(object value,Type targetType,object parameter,System.Globalization.CultureInfo culture)
       {
           // Icons cannot be mapped back to nodes, so a binding using this converter must be
           // one-way. A two-way binding would reach this exception.
           throw new NotSupportedException("Cannot convert back");
       }
    }
}
