using System;
using System.Windows;
using Microsoft.Windows.Controls.Ribbon;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Gruppo di pulsanti
    /// </summary>
    public partial class groupbutton : UserControl, IRibbonControl
    {
        /// <summary>
        /// Proprietà del controllo
        /// </summary>
        public static DependencyProperty TitleProperty =
      DependencyProperty.Register("Title", typeof(string), typeof(groupbutton),
      new PropertyMetadata(String.Empty));

        /// <summary>
        /// Titolo del pulsante
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Ottieni il figlio del controllo
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public UIElement GetChild(int pos)
        {
            // A StackPanel content gives indexed children; any other content is returned whole and
            // pos is ignored.
            if (Content is StackPanel)
                return ((StackPanel)Content).Children[pos];
            else
                return (UIElement)Content;
        }

        /// <summary>
        /// Inizializzazione
        /// </summary>
        public groupbutton()
        {
            InitializeComponent();
        }
    }
}
