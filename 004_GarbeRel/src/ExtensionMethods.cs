/*
 * Adds two extension methods for WPF objects. Refresh runs an empty delegate synchronously at
 * Render priority, so pending work at that priority or higher is handled first. FindVisualChildren
 * forwards to a shared utility.
 */
using System;
using System.Windows;

namespace GarbeRel
{
    public static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate() { };

        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
        }

        /// <summary>
        /// Every visual descendant of type T (CommonData.Utility.FindVisualChildren as an extension).
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            return CommonData.Utility.FindVisualChildren<T>(depObj);
        }
    }
}
