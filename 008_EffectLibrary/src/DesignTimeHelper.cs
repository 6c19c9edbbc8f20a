/*
 * Reports whether code runs inside a visual designer by reading the default of the designer-mode
 * property's metadata.
 */
using System.ComponentModel;
using System.Windows;

namespace EffectLibrary
{
    public static class DesignTimeHelper
    {
        public static bool IsInDesignMode
        {
            get 
            {
                return (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;                
            }
        }
    }
}
