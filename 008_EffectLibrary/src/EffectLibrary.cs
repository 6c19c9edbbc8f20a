/*
 * Declares a handler type for routed changes of a double value.
 */
using System.Windows;

namespace EffectLibrary
{
    public delegate void IValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e);

}
