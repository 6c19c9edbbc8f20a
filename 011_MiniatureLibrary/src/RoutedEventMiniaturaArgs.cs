/*
 * Routed event arguments that carry the index of the selected thumbnail alongside the event.
 */
using System.Windows;

namespace MiniatureLibrary
{
    public class RoutedEventMiniaturaArgs:RoutedEventArgs
    {
        public RoutedEventMiniaturaArgs(RoutedEvent e):base(e)
        {
            this.RoutedEvent = e;
        }

        public int SelectIndex { get; set; }
    }
}
