/*
 * Runs a dialog that collects a page range for a PDF, shown with a title and page count the caller
 * sets through TitoloPdf and PaginePdf. The constructor resets pageInfo's Operation, the border's
 * warp effect and both range options. Rendering plays OpenWindow and selects the All option, and
 * the key handler limits the range box to digits, separators and editing keys. OK fills pageInfo's
 * position and range string, calls getIntervallo and plays CloseWindow; the window itself closes
 * only in the storyboard completion handler.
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
    /// Logica di interazione per infopagepdf.xaml
    /// </summary>
    public partial class infopagepdf : Window
    {
      
        /// <summary>
        /// Write-only: the title is shown in label2 and is not kept anywhere the dialog can read
        /// back.
        /// </summary>
        public string TitoloPdf
        {
            set
            {
               
                this.label2.Content = value;
            }
        }

        #region InformazioniFoglio

        

        private Int32 pg;
        /// <summary>
        /// Ricavore il numero delle pagine del foglio.
        /// </summary>
        public int PaginePdf
        {
            get { return this.pg; }
            set
            {
                // The count is both shown in label22 and kept in pg, which btok_Click uses to
                // build the All range.
                this.label22.Content = value.ToString();
                this.pg = value;
            }
        }
        #endregion
        /// <summary>
        /// Mi memorizza i valori immessi dall'utente.
        /// </summary>
        public IPageInfo pageInfo = new IPageInfo();

        #region infopagepdf
        /// <summary>
        /// Inizializzo la finestra.
        /// </summary>
        public infopagepdf()
        {
            InitializeComponent();
            // No code in this class assigns Operation after this line, so it is still None when
            // btok_Click calls getIntervallo.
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
            // Both options start unchecked; window_ContentRendered selects rbTutte once the window
            // is drawn.
            this.rbTutte.IsChecked = false;
            this.rbIntervallo.IsChecked = false;
        }
        #endregion
        #region Effetti finestra principale

        private void window_ContentRendered(object sender, EventArgs e)
        {
            (this.FindResource("OpenWindow") as Storyboard).Begin();
            rbTutte.IsChecked = true;
            rbIntervallo.IsChecked = false;

        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Chiudi_Click and btok_Click only start CloseWindow, so closing waits for a
            // storyboard completion to reach this handler.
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
        /// Raccolgo le informazioni relative all'inserimento delle nuove pagine all'interno del pdf
        /// e verifico la correttezza prima di passare alla scansione dell'input.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            // Verifico il tipo di posizione dell'intervallo
            if (this.rbIntervallo.IsChecked == true)
            {
                // Whitespace-only text counts as empty; pageInfo is left untouched and the return
                // skips getIntervallo and the close animation, keeping the dialog open.
                if (this.textBox1.Text.Trim() == "")
                {
                    MessageBox.Show(this, "Specificare un intervallo valido", "Errore", 
                        MessageBoxButton.OK , MessageBoxImage.Hand);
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
                // All becomes a range from page 1 to pg, e.g. PaginePdf = 12 gives "1-12", so
                // PaginePdf must be set before OK for the range to match the document.
                pageInfo.Intervallo = "1-" + this.pg.ToString() ;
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

            // A separator cannot start the text: pressing '-' into an empty or blank box is
            // swallowed.
            if (isNumPadNumber && this.textBox1.Text.Trim() == "")
            {
                e.Handled = true;
                return;
            }

            if (isNumPadNumber)
            {
                // Text is non-blank here, so Length - 1 is a valid index; only the last character
                // of the whole text is checked, not the caret, so '-' after "3," is swallowed.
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

            // Shift alone is not counted as a modifier here, so Shift with a letter is still
            // rejected, while Ctrl or Alt combinations are let through.
            bool modifiers = ((Keyboard.Modifiers != ModifierKeys.None) &&
                (Keyboard.Modifiers != ModifierKeys.Shift));
            bool isControlKey = (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Insert ||
                    e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up ||
                    e.Key == Key.Tab || e.Key == Key.Next || e.Key == Key.Prior || e.Key == Key.Enter ||
                    e.Key == Key.Return || e.Key == Key.Escape || e.Key == Key.Home || e.Key == Key.End);

            // Handled = true swallows the key: anything outside the allowed classes, such as a
            // plain letter, is dropped.
            e.Handled = !(modifiers | isControlKey | ctrlNumber | isNumNumber | isNumPadNumber);
        }
        #endregion


        


    }
}
