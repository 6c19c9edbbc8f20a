/*
 * Drives a small dialog that asks which book pages to remove and how. The constructor resets
 * pageInfo's Operation and the border's warp effect. Rendering plays the OpenWindow storyboard and
 * picks default options, and the key handler limits the range box to digits, separators and
 * editing keys. OK fills pageInfo from the radio buttons and the text, calls getIntervallo and
 * plays CloseWindow, while Chiudi_Click plays CloseWindow without touching pageInfo, so a caller
 * reading pageInfo afterwards sees Operation None when nothing was confirmed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using TorvoLin.Manager;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per delPageBook.xaml
    /// </summary>
    public partial class delPageBook : Window
    {
        /// <summary>
        /// Mi memorizza i valori immessi dall'utente.
        /// </summary>
        public IPageInfo pageInfo = new IPageInfo();
        
        #region delPageBook
        /// <summary>
        /// Inizializzo la finestra.
        /// </summary>
        public delPageBook()
        {
            InitializeComponent();
            // Starting at None means that leaving through Chiudi_Click, or through a blank-range
            // return in btok_Click, leaves Operation at None for whoever reads pageInfo.
            pageInfo.Operation = OptPage.None;
            // Setto l'effetto a 0.
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).U3 = 0.1;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).U4 = 0.05;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).D1 = 0;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).D2 = 0.2;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R4 = 0;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R2 = 0;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R3 = 0;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R1 = 0;
        }
        #endregion
        #region Effetti finestra principale

        private void window_ContentRendered(object sender, EventArgs e)
        {
            (this.FindResource("OpenWindow") as Storyboard).Begin();
            // Defaults are applied once the window is drawn, the current page and the Cancel
            // operation, so pressing OK without touching anything still gives a complete request.
            this.rbCorrente.IsChecked = true;
            this.rbCancel.IsChecked = true;
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Chiudi_Click and btok_Click only start the CloseWindow storyboard, so the window
            // stays open until a storyboard completion reaches this handler.
            this.Close();
        }

        private void Storyboard_Completed_1(object sender, EventArgs e)
        {
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).U3 = 0;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).U4 = 0;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).D1 = 1;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).D2 = 1;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R4 = 1;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R2 = 1;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R3 = 1;
            (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect).R1 = 1;
        }

        #endregion
        #region btok_Click
        /// <summary>
        /// Raccolgo le informazioni relative all'eliminazione delle pagine del book
        /// e verifico la correttezza prima di passare alla scansione dell'input.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            // Verifico il pulsante selezionato nell'elimina pagine
            if (this.rbCancel.IsChecked == true)
            {
                // Operation is set before the range is checked; an empty range that returns
                // early puts it back to None.
                pageInfo.Operation = OptPage.Cancel;
            }
            else
            {
                pageInfo.Operation = OptPage.Delete;
            }
                

            // If none of the three position buttons is checked, TipoPosizione and Intervallo keep
            // their previous values and getIntervallo still runs.
            if (this.rbCorrente.IsChecked == true)
            {
                pageInfo.TipoPosizione = ETipoPosizione.Corrente;
            }
            else if (this.rbIntervallo.IsChecked == true)
            {
                // Whitespace-only text counts as empty; returning here skips getIntervallo and the
                // close animation, so the dialog stays open for a new entry.
                if (this.textBox1.Text.Trim() == "")
                {
                    MessageBox.Show(this, "Specificare un intervallo valido", "Errore", 
                        MessageBoxButton.OK , MessageBoxImage.Hand);
                    pageInfo.Operation = OptPage.None;
                    return;
                }
                else
                {
                    pageInfo.TipoPosizione = ETipoPosizione.Intervallo;
                    pageInfo.Intervallo = this.textBox1.Text;
                }
            }
            else if (this.rbTutte.IsChecked == true)
            {
                pageInfo.TipoPosizione = ETipoPosizione.Intervallo;
                // The All option becomes the fixed range string "2-500" and then follows the same
                // getIntervallo path as typed input.
                pageInfo.Intervallo = "2-500";
            }
            
            // Verifico la correttezza delle informazioni.
            pageInfo.getIntervallo();
            // Chiudo correttamente la finestra.
            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }
        #endregion
        #region textBox1_KeyDown
        /// <summary>
        /// Gestisco l'inserimento dei dati della TextBox
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            bool ctrlNumber = (e.Key >= Key.D0 && e.Key <= Key.D9);
            bool isNumNumber = (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9);
            // Separators are comma, keypad minus and main-row minus, used to join page numbers
            // into input such as 3-7,9.
            bool isNumPadNumber = (e.Key == Key.OemComma || e.Key == Key.Subtract || e.Key == Key.OemMinus);

            if (isNumPadNumber && this.textBox1.Text.Trim() == "")
            {
                e.Handled = true;
                return;
            }

            if (isNumPadNumber)
            {
                // Text is non-blank here, so Length - 1 is a valid index; only the last character
                // of the whole text is checked, not the caret, so ',' after "3-" is swallowed
                // while '-' after "3" gives "3-".
                if (this.textBox1.Text.Substring(this.textBox1.Text.Length - 1).Contains("-") ||
                    this.textBox1.Text.Substring(this.textBox1.Text.Length - 1).Contains(","))
                {
                    e.Handled = true;
                    return;
                }
            }

            // Any modifier, Shift included, blocks digits and separators, so Shift+1 cannot insert
            // a symbol.
            if ((ctrlNumber | isNumNumber | isNumPadNumber) && Keyboard.Modifiers != ModifierKeys.None)
            {
                e.Handled = true;
                return;
            }

            bool modifiers = ((Keyboard.Modifiers != ModifierKeys.None) &&
                (Keyboard.Modifiers != ModifierKeys.Shift));
            bool isControlKey = (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Insert ||
                    e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up ||
                    e.Key == Key.Tab || e.Key == Key.Next || e.Key == Key.Prior || e.Key == Key.Enter ||
                    e.Key == Key.Return || e.Key == Key.Escape || e.Key == Key.Home || e.Key == Key.End);

            // Handled = true swallows the key: a letter such as A with no modifier matches no
            // class and is dropped, while Ctrl or Alt combinations pass through.
            e.Handled = !(modifiers | isControlKey | ctrlNumber | isNumNumber | isNumPadNumber);
        }
        #endregion

    }
}
