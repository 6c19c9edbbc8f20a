/*
 * A user control for the pack wizard, acting on the Formati list of App.ActualPackInfo. StatoColor
 * marks a format's state, and Brushes.Red means it still needs work. The cart command sends every
 * non-red format that has an order to the cart, clears the pack and shows the cart. The pack
 * command and the per-item button open a format's order through ModificaLibro, creating the order
 * if needed. They then warn and zero its copies when a Fotoquadro/Donna order is not complete, and
 * refresh the pack's completeness bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for packwizard.xaml
    /// </summary>
    public partial class packwizard : UserControl
    {
        public packwizard()
        {
            InitializeComponent();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void CartCommandExecuted(Object sender, RoutedEventArgs e)
        {
            // StatoColor is compared by reference against the shared Brushes.Red instance, so only
            // that exact brush counts as red.
            foreach (CalroBex.PackFormatiInfo p in App.ActualPackInfo.Formati)
            {
                if (p.StatoColor != Brushes.Red && p.Ordine != null)
                {
                    App.h5Main.AddAlCarrello(p.Ordine, true);
                }
            }

            // The pack is cleared before the cart is shown, leaving no pack in progress.
            App.ActualPackInfo = null;
            App.h5Main.ShowCarrello();
        }

        private void PackCommandExecuted(Object sender, RoutedEventArgs e)
        {
            CalroBex.PackFormatiInfo ris = null;

            // Picks the first red format and stops there, creating its order on demand through
            // CreaOrdine.
            foreach (CalroBex.PackFormatiInfo p in App.ActualPackInfo.Formati)
            {
                if (p.StatoColor == Brushes.Red)
                {
                    if(p.Ordine == null)
                    {
                        p.Ordine = App.h5Main.CreaOrdine(p.IDFormato);
                    }

                    ris = p;
                    break;
                }
            }

            // ModificaLibro runs before the completeness check, so the check reads the order as it
            // is after that call returns.
            if (ris != null && ris.Ordine != null)
                App.h5Main.ModificaLibro(ris.Ordine, "", false, -1);

            // This check runs only when a Red product with an order was found.
            if(ris != null && ris.Ordine != null && ris.Ordine.Hidden && ris.Ordine.FormatoType == CommonData.TipoFormato.Fotoquadro && ris.Ordine.TypeComposer == CommonData.TipoComposer.Donna && !ris.Ordine.IsLibroCompleto)
            {
                if(ris.Ordine.Info.IsComposerGadget || ris.Ordine.Info.IsFotoquadroComposer)
                {
                    MessageBox.Show("La tua composizione risulta incompleta.\nPer ordinare questo prodotto è necessario completare tutti gli elementi che lo compongono.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                } else
                {
                    MessageBox.Show("Il tuo libro presenta delle pagine bianche. ", "Pagine bianche", MessageBoxButton.OK);
                }

                // An incomplete composition gets zero copies after the user is warned.
                ris.ActualCopie = 0;
            }

            // Raising these two change notifications lets bindings refresh after orders or copies
            // changed.
            App.ActualPackInfo.Notifica("IsCompleto");
            App.ActualPackInfo.Notifica("OpacityIsCompleto");
        }

        private void AnnullaCommandExecuted(Object sender, RoutedEventArgs e)
        {
            // CheckPackInCorso may clear App.ActualPackInfo, and the control hides itself only
            // when it did.
            App.h5Main.CheckPackInCorso();

            if (App.ActualPackInfo == null)
            {
                this.Visibility = Visibility.Hidden;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only acts when the button's DataContext is a PackFormatiInfo. A non-red item is also
            // opened if it already has an order, and this completeness check does not require
            // Ordine.Hidden.
            if (((FrameworkElement)sender).DataContext is CalroBex.PackFormatiInfo)
            {
                CalroBex.PackFormatiInfo item = (CalroBex.PackFormatiInfo)((FrameworkElement)sender).DataContext;

                if(item.StatoColor == Brushes.Red)
                {
                    if(item.Ordine == null)
                        item.Ordine = App.h5Main.CreaOrdine(item.IDFormato);
                }

                if (item != null && item.Ordine != null)
                    App.h5Main.ModificaLibro(item.Ordine, "", false, -1);

                if (item.Ordine != null && item.Ordine.FormatoType == CommonData.TipoFormato.Fotoquadro && item.Ordine.TypeComposer == CommonData.TipoComposer.Donna && !item.Ordine.IsLibroCompleto)
                {
                    if (item.Ordine.Info.IsComposerGadget || item.Ordine.Info.IsFotoquadroComposer)
                    {
                        MessageBox.Show("La tua composizione risulta incompleta.\nPer ordinare questo prodotto è necessario completare tutti gli elementi che lo compongono.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show("Il tuo libro presenta delle pagine bianche. ", "Pagine bianche", MessageBoxButton.OK);
                    }

                    item.ActualCopie = 0;
                }

                App.ActualPackInfo.Notifica("IsCompleto");
                App.ActualPackInfo.Notifica("OpacityIsCompleto");
            }            

        }
    }
}
