/*
 * Shows a page label as a centered TextBlock inside a Border, sized and placed from a page area.
 * Valore reads and writes that text. Lato records which side the area is on. The parameterless
 * constructor creates no TextBlock, so Valore then returns "" and ignores writes.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace CalroBex.VisualElement
{
    public class ElementoPageNumber : Border
    {
        public Boolean Visibile { get; set; }
        public Boolean Roman { get; set; }
        public Int32 Lato { get; set; }
        ContextMenu Menu = new ContextMenu();

        private void creaMenu() {
            Menu.Items.Add(new MenuItem());
            ((MenuItem)Menu.Items[Menu.Items.Count - 1]).Header = "Non visibile";
            Menu.Items.Add(new MenuItem());
            ((MenuItem)Menu.Items[Menu.Items.Count - 1]).Header = "Help";
            Menu.Height = 40;
            Menu.Width = 100;
        }

        public String Valore
        {
            get
            {
                if ((TextBlock)this.Child == null)
                    return "";
                else
                return ((TextBlock)(this.Child)).Text;
            }

            set
            {
                if ((TextBlock)this.Child != null)
                {
                    // When Visibile is false the label is blanked whatever value is given.
                    if (Visibile)
                        ((TextBlock)(this.Child)).Text = value;
                    else ((TextBlock)(this.Child)).Text = ""; 
                }
            }
        }

        public ElementoPageNumber() { }

        public ElementoPageNumber(Rect Area)
        {
            Visibile = true;
            Lato = 1;
            // Lato is 2 for an area starting past x 10, otherwise 1.
            if (Area.X > 10) Lato = 2;
            // A 500×700 area gives a 50×70 box.
            this.Width = Area.Width * 10 / 100;
            this.Height = Area.Height * 10 / 100;
            this.Child = new TextBlock();
            ((TextBlock)(this.Child)).TextAlignment = TextAlignment.Center;
            ((TextBlock)(this.Child)).FontSize = 12;
            ((TextBlock)(this.Child)).FontFamily = new FontFamily("Times New Roman");
            ((TextBlock)(this.Child)).Height = double.NaN;
            ((TextBlock)(this.Child)).VerticalAlignment = VerticalAlignment.Center;
            ((TextBlock)(this.Child)).HorizontalAlignment = HorizontalAlignment.Stretch;
            // For that area the box sits at Left+225 and Top+630, centered horizontally with its
            // bottom edge on the area's bottom.
            Canvas.SetLeft(this, (Area.Left + ((Area.Width / 2) - (this.Width / 2))));
            Canvas.SetTop(this, (Area.Top + (Area.Height - this.Height)));
            // The menu is attached before its items are added; it is the same instance, so the
            // items still show.
            this.ContextMenu = Menu;
            creaMenu();
        }
    }
}
