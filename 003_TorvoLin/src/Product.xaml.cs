/*
 * User control that shows the sequence passed to its constructor in listView1, and reads the
 * CatDataTemplate resource from the application when created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per Product.xaml
    /// </summary>
    public partial class Product : UserControl
    {

     
          /// <summary>
          /// Cast with "as", so the field is null if the resource is not a DataTemplate.
          /// </summary>
          DataTemplate CatDataTemplate = ((App)Application.Current).Resources["CatDataTemplate"] as DataTemplate;

        public Product(IEnumerable source)
        {
            InitializeComponent();           
            listView1.ItemsSource = source;
        }

        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

    }
}
