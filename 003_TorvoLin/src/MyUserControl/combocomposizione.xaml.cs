/*
 * Combo box of composition modes. The constructor binds six CategoryItem entries, one Classica and
 * five Smart, and preselects the first Smart entry. ComboBoxItemTemplateSelector lets the closed
 * box and the drop-down list use different templates. CategoryItem.FullName builds a combined name
 * for each entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for combocomposizione.xaml
    /// </summary>
    public partial class combocomposizione : UserControl
    {



        public combocomposizione()
        {
            InitializeComponent();


            //mapping categorie
            List<CategoryItem> items = new List<CategoryItem>();

            // Pack URI prefix for images compiled into the TorvoLin assembly.
            string path = @"/TorvoLin;component/Images/";

            items.Add(new CategoryItem() { Category = "Classica", Title = "Classica", Info = "Personalizza le pagine in autonomia",Image=path + "livre vierge.png" });
            items.Add(new CategoryItem() { Category = "Smart", Title = "Smart - Semplice", Info = "Trascina una o più foto saranno adattate automaticamente", Image = path + "libropaerto128.png" });
            items.Add(new CategoryItem() { Category = "Smart", Title = "Smart - Ombra", Info = "Alle foto sarà applicato un effetto ombra", Image = path + "picture.png" });
            items.Add(new CategoryItem() { Category = "Smart", Title = "Smart - Bordo", Info = "Alle foto sarà applicato un effetto bordino bianco", Image = path + "bordinobianco.png" });
            items.Add(new CategoryItem() { Category = "Smart", Title = "Smart - Bordo & Ombra", Info = "Alle foto sarà applicato un effetto bordino bianco + ombra", Image = path + "ombra_bordo.png" });
            items.Add(new CategoryItem() { Category = "Smart", Title = "Smart - Opzioni", Info = "Scopri tutte le opzioni della composizione smart", Image = path + "layout.png" });


            cmbComboBox.ItemsSource = items;
            // Index 1 is "Smart - Semplice"; index 0 would select Classica.
            cmbComboBox.SelectedIndex = 1;

        }

        /// <summary>
        /// Passes straight through to the inner combo box; -1 clears the selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return this.cmbComboBox.SelectedIndex; }
            set { this.cmbComboBox.SelectedIndex=value; }
        
        }
    }

    public class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedItemTemplate { get; set; }
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// The presenter that shows the current selection in the closed box has the ComboBox as its
        /// templated parent, while presenters in the drop-down have their ComboBoxItem. That
        /// difference decides which template is returned.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var isSelectedItem = false;
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement != null)
            {
                var templatedParent = frameworkElement.TemplatedParent;
                if (templatedParent != null && templatedParent is ComboBox)
                {
                    isSelectedItem = true;
                }
            }

            return isSelectedItem ? this.SelectedItemTemplate : this.ItemTemplate;
        }
    }


    public  class CategoryItem
    {
        public  String Category { get; set; }
        public String Title { get; set; }

        public String Info { get; set; }
        
        public String Image { get; set; }

        /// <summary>
        /// Classica gives just "Classica". Other categories join Category and Title, e.g. "Smart"
        /// and "Smart - Ombra" give "Smart-Smart - Ombra".
        /// </summary>
        public String FullName
        {
            get {
                if (Category == "Classica")
                    return Category;

                    return Category + "-" + Title;
            }           
        }
    }
}
