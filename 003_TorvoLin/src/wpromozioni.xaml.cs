/*
 * Collects either a promo code or a serial plus code, activates it through the user manager and
 * acts on the result. The text boxes feed ViewModelPromozioni.ValuePromozione through
 * txtSeriale_TextChanged and Window_Loaded. AttivaPromoCoupon sends that value with the user's
 * credentials. On result 300 it stores the value as the single activated promo in App.MySettings.
 * Otherwise it shows the returned message and, for a positive format id, offers to compose the
 * product or open the cart. RegexValidationRule checks bound text by pattern and length.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Globalization;
using TorvoLin.Manager;
using CalroBex;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per wpromozioni.xaml
    /// </summary>
    public partial class wpromozioni
    {
        /// <summary>
        /// Only an origin of 0 turns on the cart and composition prompts when the product is
        /// already in the cart; any other value shows just an information message.
        /// </summary>
        int Provenienza = 0;
        /// <summary>
        /// Holds a preset code that Window_Loaded copies into txtPromo.
        /// </summary>
        string CodicePrmo = "";
        public wpromozioni()
        {
            InitializeComponent();
        }

        public static void Apri(Window padre, int prov, string CodicePromo = "")
        {
            wpromozioni w = new wpromozioni() { Owner = padre, DataContext = new ViewModelPromozioni(),  Provenienza = prov, CodicePrmo= CodicePromo };
            w.ShowDialog();
        }

        /// <summary>
        /// This overload leaves Provenienza at 0 and sets no preset code.
        /// </summary>
        public static void Apri(Window padre)
        {
            wpromozioni w = new wpromozioni() { Owner = padre, DataContext = new ViewModelPromozioni()};
            w.ShowDialog();
        }

        /// <summary>
        /// The field is static, so the format id from the last non-300 activation outlives the
        /// window instance.
        /// </summary>
        public static int IDFormato
        {
            get;
            set;
        }

        /// <summary>
        /// Checks length first, then characters, and reports only the first error before focusing
        /// the box. With MaxLength 4, the text "AB-1" passes the length check but fails the
        /// pattern. With MaxLength 0, empty text still fails because the pattern needs at least one
        /// character.
        /// </summary>
        private bool VerificaTextBox(TextBox t)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[0-9a-zA-Z ]+$");
            string Error = "";
            if (t.Text.Length < t.MaxLength)
                Error = "Il Valore da inserire deve essere di " + t.MaxLength.ToString() + " caratteri";
            if (Error == "" && (!regex.IsMatch(t.Text)))
            {
                Error = "Il Valore inserito presenta caratteri non validi";
            }

            if (Error != "")
            {
                MessageBox.Show(Error);
                t.Focus();
                return false;
            }
            return true;
        }

        private void Attiva_Click(object sender, RoutedEventArgs e)
        {
            AttivaPromoCoupon();
        }

        private void AttivaPromoCoupon()
        {
            // The password and Google email are passed as the user manager's Crypt getters return
            // them.
            CommonData.DatiUtente d = new CommonData.DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
            };
            // The value is split at position 10: the first 10 characters form one argument and the
            // remainder the other. For example, a 14-character value gives 10 and 4.
            var Esito = App.MySettings.utenteManager.AttiVaPromozione(d, ((ViewModelPromozioni)this.DataContext).ValuePromozione.Substring(0, 10), ((ViewModelPromozioni)this.DataContext).ValuePromozione.Substring(10));
            // Only result code 300 records the promo locally; every other code shows DEsitoPromo
            // to the user.
            if (Esito.CodeEsitoPromo == 300)
            {
                if (App.MySettings.CodicePromoAttivato==null)
                {
                    // For the first promo, the code is stored in upper case and IsPromoApplicabile
                    // is left null.
                    App.MySettings.CodicePromoAttivato = new TorvoLin.Manager.CodicePromoAttivato() { CodicePromo = ((ViewModelPromozioni)this.DataContext).ValuePromozione.ToUpper(), DescPromo= Esito.DescrPromo, IsPromoApplicabile=null };
                }
                else
                {
                    // Both sides are upper-cased, so re-entering the same code in different case
                    // only refreshes the description. A different stored code blocks the new one:
                    // the window warns and closes without overwriting anything.
                    if (!string.IsNullOrEmpty(App.MySettings.CodicePromoAttivato.CodicePromo) && App.MySettings.CodicePromoAttivato.CodicePromo.ToUpper() != ((ViewModelPromozioni)this.DataContext).ValuePromozione.ToUpper())
                    {
                        MessageBox.Show("Hai già un codice promo nel carrello per inserirne un altro elimina quello precedentemente inserito", "Attenzione",MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Close();
                        return;
                    }
                    App.MySettings.CodicePromoAttivato.CodicePromo = ((ViewModelPromozioni)this.DataContext).ValuePromozione.ToUpper();
                    App.MySettings.CodicePromoAttivato.DescPromo = Esito.DescrPromo;
                }
                
            }
            else
			{
                MessageBox.Show(Esito.DEsitoPromo,"Informazione", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // IDFormato is stored even when it is 0 or negative; only a positive value leads
                // to the product lookup.
                IDFormato = Esito.IDFormato;
                if (IDFormato > 0)
                {
                    ProductInfo i = H5Main.GetInfo(IDFormato);
                    if (i != null)
                    {
                        // The cart is reloaded before its orders are searched, so the check uses
                        // current cart contents.
                        App.CarrelloVM.LoadCarrello(true);
                        // If no order has this format, the user is offered a new order opened for
                        // composition.
                        if (App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.NodoFormato.Formato == IDFormato).FirstOrDefault() == null)
                        {
                            if (MessageBox.Show(i.ItemInfo.Titolo.ToUpper() + "." + Environment.NewLine + " Premi [SI] per passare alla composizione del tuo prodotto", "Info", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                            {
                                ((H5Main)Owner).ModificaLibro(((H5Main)Owner).CreaOrdine(IDFormato), "", false, -1);
                            }
                        }
                        else
                        {
                            // If the format is already in the cart and the origin is 0, the cart
                            // is offered first, then composition if the user declines.
                            if(Provenienza ==0)
							{
                                if (MessageBox.Show(i.ItemInfo.Titolo.ToUpper() + "." + Environment.NewLine + "Il prodotto è presente nel carrello premi [SI] per andare adesso al carrello", "Info", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                {
                                    App.h5Main.ShowCarrello();
                                }
                                else
                                    if (MessageBox.Show("Vuoi passare alla composizione del tuo prodotto", "Info", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                                    {
                                        ((H5Main)Owner).ModificaLibro(((H5Main)Owner).CreaOrdine(IDFormato), "", false, -1);
                                    }
                            }else
								MessageBox.Show(i.ItemInfo.Titolo.ToUpper() + "." + Environment.NewLine + "Ora puoi ordinare il tuo prodotto", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
            // Every path ends with the window closed, including the early return above, which
            // closes first.
            Close();
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Rebuilds ValuePromozione on every text change. Serial plus code is used only when
        /// together they are exactly 14 characters and rbSC is checked; otherwise txtPromo's text
        /// is used. For example, 10+4 characters with rbSC give the 14-character value, while 10+3
        /// fall back to the promo box. Clearing a box also clears its validation error.
        /// </summary>
        private void txtSeriale_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text == "")
            {
                Validation.ClearInvalid(((TextBox)sender).GetBindingExpression(TextBox.TextProperty));
            }
            ((ViewModelPromozioni)this.DataContext).ValuePromozione = (this.txtSeriale.Text + this.txtCodice.Text).Length == 14 && rbSC.IsChecked.Value ? this.txtSeriale.Text + this.txtCodice.Text : this.txtPromo.Text;
        }

        private void SpostaWindow(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void TxtSC_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            rbSC.IsChecked = true;
        }

        private void TxtSS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            rbSS.IsChecked = true;
        }

        private void RbSS_Checked(object sender, RoutedEventArgs e)
        {
            // The handler does nothing until the window has loaded. After that, the selected
            // option is drawn at full opacity and the other at half.
            if (!this.IsLoaded)
                return;
            txtSC.Opacity = rbSC.IsChecked.Value ? 1 : .5;
            txtSS.Opacity = rbSS.IsChecked.Value ? 1 : .5;
        }

        /// <summary>
        /// The promo box is emptied whenever its enabled state flips, so it never keeps a code from
        /// before.
        /// </summary>
        private void TxtPromo_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((TextBox)sender).Clear();
        }

        /// <summary>
        /// The preset code is pushed straight into the view model, and its validation error is
        /// cleared, so it can be activated without retyping. A preset made only of spaces is shown
        /// in the box but not pushed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtPromo.Text = this.CodicePrmo;
            if (!string.IsNullOrEmpty(txtPromo.Text.Trim()))
            {
                Validation.ClearInvalid(this.txtPromo.GetBindingExpression(TextBox.TextProperty));
                ((ViewModelPromozioni)this.DataContext).ValuePromozione = this.txtPromo.Text;
            }
        }
    }

    /// <summary>
    /// Setting Pattern compiles a case-insensitive regex, so Pattern must be set before Validate
    /// runs.
    /// </summary>
    public class RegexValidationRule : ValidationRule
    {
        private int _maxlength;
        public int MaxLength
        {
            get { return _maxlength; }
            set { _maxlength = value; }
        }
        private string _pattern;
        private System.Text.RegularExpressions.Regex _regex;
        public string Pattern
        {
            get { return _pattern; }
            set
            {
                _pattern = value;
                _regex = new System.Text.RegularExpressions.Regex(_pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
        }
        public override ValidationResult Validate(object value, CultureInfo ultureInfo)
        {
            // A null value or a failed match gives the character error before any length check.
            if (value == null || !_regex.Match(value.ToString()).Success)
            {
                return new ValidationResult(false, "I caratteri inseriti non sono validi");
            }

            // Only non-empty text shorter than MaxLength fails here. For example, with MaxLength
            // 10, "ABC" fails, while empty text passes if the pattern accepts it.
            if (value.ToString() != "" && value.ToString().Length < this.MaxLength)
            {
                return new ValidationResult(false, "Il codice inserito deve essere di " + MaxLength.ToString() + " cifre");
            }
            return new ValidationResult(true, null);
        }
    }

    public class ViewModelPromozioni : INotifyPropertyChanged
    {
        private string _ValueSeriale;
        private string _ValueAttivazione;
        private string _ValueCodice;
        /// <summary>
        /// Starts as an empty string so IsValuePromozione can read Length before any input.
        /// </summary>
        private string _ValuePromozione = "";

        public string ValueSeriale
        {
            get { return this._ValueSeriale; }
            set { this._ValueSeriale = value; OnPropertyChanged("ValueSeriale"); }
        }

        public string ValueAttivazione
        {
            get { return this._ValueAttivazione; }
            set { this._ValueAttivazione = value; OnPropertyChanged("ValueAttivazione"); }
        }

        
        public string ValueCodice
        {
            get { return this._ValueCodice; }
            set { this._ValueCodice = value; OnPropertyChanged("ValueCodice"); }
        }

        public string ValuePromozione
        {
            get { return _ValuePromozione; }
            // IsValuePromozione is derived from this value, so bindings are told it changed too.
            set { _ValuePromozione = value; OnPropertyChanged("ValuePromozione"); OnPropertyChanged("IsValuePromozione"); }
        }

		public bool IsValuePromozione
        {
            get
            {
                // Evaluates as (length 14 and equal to serial + attivazione) or equal to
                // ValueCodice, so a ValueCodice match needs no particular length. Null parts
                // concatenate as empty strings.
                return (ValuePromozione.Length == 14 && ((ValuePromozione == (ValueSeriale + ValueAttivazione)))||( ValuePromozione== ValueCodice));
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate if a subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region ChangeStatoAttiva
        /// <summary>
        /// The setters of ValueSeriale, ValueAttivazione and ValueCodice do not raise
        /// IsValuePromozione; callers invoke this method to have bindings re-read it.
        /// </summary>
        public void ChangeStatoAttiva()
        {
            OnPropertyChanged("IsValuePromozione");
        }


        #endregion

    }
}
