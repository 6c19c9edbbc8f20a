/*
 * Applies a gradient opacity mask to the selected photo elements from a non-modal window owned by
 * the caller. ShowGradient opens at most one such window per owner. It seeds the gradient control
 * with the first selected photo's image and a horizontal gradient. Each brush change is applied as
 * OpacityMask to the photos selected at that moment, and each photo touched is remembered so
 * Annulla can remove their masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per wgradiente.xaml
    /// </summary>
    public partial class wgradiente
    {
        GarbeRel.ElementManager Manager;
        /// <summary>
        /// Holds the elements whose mask this window has set; the Contains check keeps each one
        /// listed once.
        /// </summary>
        List<GarbeRel.ZentazoElement> elementi = new List<GarbeRel.ZentazoElement>();

        public wgradiente()
        {
            InitializeComponent();
            gradientcontrol.OnBrushChanged += gradientcontrol_OnBrushChanged;
        }

        void gradientcontrol_OnBrushChanged(Brush Result)
        {
            // The selection is read again on every change, so photos selected after the window
            // opened also get the new brush.
            foreach (var element in Manager.SelectedElement.Where(x => x.TypeElement == GarbeRel.ZentazoElementType.Foto).ToList())
            {
                if (element != null)
                {
                    element.GetElementoImage().OpacityMask = Result;
                    if (!elementi.Contains(element))
                    {
                        elementi.Add(element);
                    }
                }
            }
        }

        public static void ShowGradient(Window Owner, GarbeRel.ElementManager Manager)
        {
            // If the owner already owns a wgradiente, nothing is opened.
            if (Owner.OwnedWindows.OfType<wgradiente>().Count() > 0)
            {
                return;
            }

            wgradiente w = new wgradiente();
            // Places the window 50 units left of the owner's right edge. For example, an owner
            // 1200 wide and a window 300 wide give Left = 850.
            w.Left = Owner.ActualWidth - (w.Width + 50);
            w.Manager = Manager;
            w.Owner = Owner;
            var Iselementi = Manager.SelectedElement.Where(x => x.TypeElement == GarbeRel.ZentazoElementType.Foto).ToList();

            var selezionato = Iselementi[0];
            
            w.gradientcontrol.PathFoto = selezionato.GetElementoImage().Source;
            ((MyUserControl.GradientViewModel)w.gradientcontrol.DataContext).CurrentGradientType = MyUserControl.GradientType.Horizontal;
            
            w.Show();
        }

        /// <summary>
        /// The masks are already applied as the brush changes, so applying only closes the window.
        /// </summary>
        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            Close();

        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            // Removes the mask from every photo this window has touched, including photos that are
            // no longer selected.
            foreach (var item in elementi)
            {
                item.GetElementoImage().OpacityMask = null;
            }
        }

    }
}
