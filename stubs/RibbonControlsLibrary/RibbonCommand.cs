// Stand-in for Microsoft.Windows.Controls.Ribbon.RibbonCommand of the absent RibbonControlsLibrary
// assembly: a command carrying the ribbon labels and tooltips; executing it raises Executed.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Windows.Controls.Ribbon
{
    public class RibbonCommand : ICommand
    {
        public string LabelTitle { get; set; }
        public string LabelDescription { get; set; }
        public string ToolTipTitle { get; set; }
        public string ToolTipDescription { get; set; }
        public ImageSource SmallImageSource { get; set; }
        public ImageSource LargeImageSource { get; set; }

        public event RoutedEventHandler Executed;

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if (Executed != null)
                Executed(this, new RoutedEventArgs());
        }
    }
}
