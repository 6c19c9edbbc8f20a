/*
 * Runs a WPF dialog that collects the payment method, shipping method, an alternative shipping
 * address, an optional pickup point and invoice data, and writes them into
 * App.MySettings.DatiPagamento, the same object it uses as DataContext. The constructor and
 * window_Loaded reset the pickup fields and restore earlier choices from App.LastPreventivo, and
 * window_ContentRendered then selects the nation. Radio-button and checkbox handlers keep
 * incompatible choices apart, such as rbContrassegno with rbPosta or with a pickup point. Two
 * overlay panels write their pick back through TagRicercaComune and SelezionaPudo: one filters
 * App.ComunidItalia and one lists points returned by Utility.GetListaPudo. btOk_Click runs its
 * checks in a fixed order, stops at the first failure with a message in lbErrore, and sets
 * DialogResult true only when every check passes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using IxtaVo;
using SolviMex = IxtaVo.SolviMex;
using System.Text.RegularExpressions;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for PagamentoSpedizione.xaml
    /// </summary>
    public partial class PagamentoSpedizione : Window
    {
        /// <summary>
        /// Counts failed pattern, association and checksum checks in ControllaCF and
        /// ControllaPartitaIva. Once it reaches 2, btOk_Click shows cbIgnoraErrore. Length errors
        /// return without incrementing it.
        /// </summary>
        private int ignoraErrore;
        /// <summary>
        /// While true, CbNazione_SelectionChanged updates the nation but leaves city, CAP and
        /// province untouched. It starts true so that selections made while the window is built do
        /// not wipe saved address data. window_ContentRendered lowers it, and SetComboNazione and
        /// cbIndirAltern_Unchecked raise it around their own programmatic selection.
        /// </summary>
        private bool NoChangeSelectedIndexNazione = true;

        /// <summary>
        /// Target of the locality search panel: null means the shipping address fields and any
        /// other value means the invoice fields. CercaComune and CercaPudo set it and
        /// ScriviComuneSpedizione reads it.
        /// </summary>
        private object TagRicercaComune;

        /// <summary>
        /// Same as passing false, so rbBanco, rbCorriere and rbContrassegno stay enabled.
        /// </summary>
        public PagamentoSpedizione() : this(false)
        {

        }
        /// <summary>
        /// When LoCreamoNoi is true, rbBanco, rbCorriere and rbContrassegno are disabled. Every
        /// construction also clears PudoID, IDCourier and BRTPudo in the shared DatiPagamento, so a
        /// pickup point chosen in an earlier dialog does not carry over.
        /// </summary>
        public PagamentoSpedizione(bool LoCreamoNoi)
        {
            InitializeComponent();
            //Set valore di default altrimenti se non leggo i vecchi xml va in errore
            App.MySettings.DatiPagamento.PudoID = "";
            App.MySettings.DatiPagamento.IDCourier = "0";
            App.MySettings.DatiPagamento.BRTPudo = null;
            //Init prepagato se vuoto
            if (App.MySettings.DatiPagamento.ValorePrepagato == null)
            {
                // Creates a zeroed prepaid record so that window_Loaded and CbPrepagato_Checked
                // can set ValorePrepagato.UsaPrepagato without a null test.
                App.MySettings.DatiPagamento.ValorePrepagato = new Manager.Prepagato() { QuotaPrepagato = 0, TotalePrepagato = 0, UsaPrepagatoOK = false };
            }

            // The handlers below write straight to App.MySettings.DatiPagamento, the object used
            // here as DataContext. btAnnulla_Click only sets DialogResult, so nothing in this
            // class rolls those writes back on cancel.
            DataContext = App.MySettings.DatiPagamento;



            // An alternative shipping address is offered only when App.IsBrivobex is false. Otherwise
            // the whole address block is hidden.
            App.MySettings.DatiPagamento.HasIndirizzoAlternativo = !App.IsBrivobex;
            if (!App.MySettings.DatiPagamento.HasIndirizzoAlternativo)
            {
                brdIndirizzo.Visibility = Visibility.Collapsed;
            }
            if (App.IsBrivobex)
            {
                logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
            }
            // gridFattura and rbBanco start collapsed whatever the argument, and nothing in this
            // class makes them visible again.
            gridFattura.Visibility = Visibility.Collapsed;
            rbBanco.Visibility = Visibility.Collapsed;

            rbBanco.IsEnabled = !LoCreamoNoi;
            rbCorriere.IsEnabled = !LoCreamoNoi;
            rbContrassegno.IsEnabled = !LoCreamoNoi;
            // Makes the main window the owner, so the dialog stays above it.
            this.Owner = App.h5Main;
            // Each new dialog starts with no counted failures, so cbIgnoraErrore needs two fresh
            // failures before it appears.
            ignoraErrore = 0;

            // DisablePudo only changes the visibility of rbPudoSI; its IsChecked state is not
            // touched here.
            if(App.MySettings.DatiPagamento.DisablePudo)
            {
                rbPudoSI.Visibility = Visibility.Collapsed;
            }
            else
            {
                rbPudoSI.Visibility = Visibility.Visible;
            }
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // Prepaid use is switched off on every load, both in ValorePrepagato and in the
            // "1"/"0" string flag on DatiPagamento. In this class, only CbPrepagato_Checked turns
            // it on again.
            if (App.MySettings.DatiPagamento != null && App.MySettings.DatiPagamento.ValorePrepagato != null)
            {
                App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagato = false;
                App.MySettings.DatiPagamento.UsaPrepagato = App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagato ? "1" : "0";

            }

            if (!App.MySettings.DatiPagamento.RichiediFattura)
            {
                gridFattura.Visibility = Visibility.Collapsed;
            }

            // A previous quote with IDSpedizione above 0 restores its shipping type and payment
            // code. Each payment button is checked by comparing that code with the strings
            // btOk_Click writes back, so "PAYPAL" checks rbPayPal, and an unknown code leaves all
            // of them unchecked.
            if (App.LastPreventivo != null && App.LastPreventivo.IDSpedizione > 0)
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = App.LastPreventivo.IDSpedizione;
                App.MySettings.DatiPagamento.TipoPagamento = App.LastPreventivo.IDPagamento;
                rbCC.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "CC");
                rbContrassegno.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "CONTR");
                rbPrepagata.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "PREPAG");
                rbPayPal.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "PAYPAL");
                rbAmzPay.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "AMZPAY");
                rbBollettino.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "BOLL");
                rbBonifico.IsChecked = (App.MySettings.DatiPagamento.TipoPagamento == "BONIF");

                // IDTipoSpedizione 0 maps to rbBanco and 2 to rbCorriere, the same values
                // btOk_Click assigns. rbInPost also needs IDCourier "5" and takes its label from
                // DescrizioneInPost.
                rbBanco.IsChecked = (App.MySettings.DatiPagamento.IDTipoSpedizione == 0);
                rbCorriere.IsChecked = (App.MySettings.DatiPagamento.IDTipoSpedizione == 2);
                rbInPost.Content = App.MySettings.DatiPagamento.DescrizioneInPost;
                rbInPost.IsChecked = (App.MySettings.DatiPagamento.IDTipoSpedizione == 2 && App.MySettings.DatiPagamento.IDCourier == "5");


            }
        }

        private void btAnnulla_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Checks a tax code and returns "" on success or the error text otherwise. The value is
        /// upper-cased first, and any 11-character value goes to ControllaPartitaIva with the
        /// association test off. A value of another length fails the 16-character rule unless it
        /// starts with 8 or 9; in that case it fails the pattern test instead, or passes when
        /// ignoraControlli is set.
        /// </summary>
        private string ControllaCF(string cf, bool ignoraControlli)
        {
            // Empty input counts as valid. btOk_Click only calls this with a non-empty trimmed
            // code.
            if (cf == "") return "";
            cf = cf.ToUpper();

            if (cf.Length == 11 && !"89".Contains(cf[0]))
            {
                return ControllaPartitaIva(cf, false, ignoraControlli);
            }
            if (cf.Length != 16 && !"89".Contains(cf[0]))
            {
                return "Attenzione! hai inserito un codice fiscale errato. La lunghezza del codice fiscale deve essere di 16 caratteri";
            }
            if (cf.Length == 11 && "89".Contains(cf[0]))
            {
                return ControllaPartitaIva(cf, false, ignoraControlli);
            }
            if (ignoraControlli) return "";


            // Expects sixteen characters: six letters, two digits, a letter, two digits, a letter,
            // three digits and a final letter. The input is already upper case at this point.
            Regex regex = new Regex(@"^[a-zA-Z]{6}[\d]{2}[a-zA-Z][\d]{2}[a-zA-Z][\d]{3}[a-zA-Z]$");
            if (!regex.IsMatch(cf))
            {
                ignoraErrore++;
                return "Attenzione! Hai inserito un codice fiscale errato.";

            }


            // For the check letter, each character is found in tavola and mapped through dispariP.
            // Its position in dispariV is added for indexes 1, 3 … 13, and its position in parVal
            // for indexes 0, 2 … 14. The sum modulo 26 must equal the last letter's distance from
            // 'A'; for example, a sum of 53 gives 1, which requires 'B'.
            const string tavola = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            const string dispariP = "ABCDEFGHIJABCDEFGHIJKLMNOPQRSTUVWXYZ";
            const string dispariV = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            const string parVal = "BAKPLCQDREVOSFTGUHMINJWZYX";

            int dispSomma = 0;
            for (int i = 1; i <= 13; i += 2)
            {
                dispSomma += dispariV.IndexOf(dispariP[tavola.IndexOf(cf[i])]);
            }
            for (int i = 0; i <= 14; i += 2)
            {
                dispSomma += parVal.IndexOf(dispariP[tavola.IndexOf(cf[i])]);
            }

            // ConvertToUtf32 only yields code points here, so the right side is cf[15] minus 'A':
            // 0 for 'A' up to 25 for 'Z'.
            if (dispSomma % 26 != Char.ConvertToUtf32(cf, 15) - Char.ConvertToUtf32("A", 0))
            {
                ignoraErrore++;
                return "Attenzione! Hai inserito un codice fiscale errato. Il codice di controllo non corrisponde.";
            }
            return "";
        }

        /// <summary>
        /// Checks a VAT number and returns "" on success or an error text. The 11-character length
        /// is enforced even when ignoraControlli is set. With AbilitaControlloAssociazione, a
        /// number starting with 8 or 9 that differs from the tax code field is moved into
        /// tbCodiceFiscale and tbPartitaIVA is cleared. A non-empty message is then returned, so
        /// btOk_Click stops and the user confirms again with the fields swapped.
        /// </summary>
        private string ControllaPartitaIva(string pi, bool AbilitaControlloAssociazione = true, bool ignoraControlli = false)
        {
            if (pi == "") return "";
            Regex regex = new Regex(@"^[\d]{11}$");
            if (pi.Length != 11)
            {
                return "Attenzione! Hai inserito una partita IVA errata. La partita IVA deve deve essere di 11 caratteri.";
            }
            if (ignoraControlli) return "";
            if (AbilitaControlloAssociazione && "89".Contains(pi[0]))
            {
                // Compares and rewrites the text boxes directly rather than the pi argument, so
                // this branch changes the form itself.
                if (tbCodiceFiscale.Text != tbPartitaIVA.Text)
                {
                    ignoraErrore++;
                    MessageBox.Show("Attenzione! Hai inserito una partita IVA errata.\nLa partita IVA che hai immesso sembrerebbe essere il codice fiscale di un ente , un'associazione e/o un' azienda.\nCopierò il valore nel campo codice fiscale.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    tbCodiceFiscale.Text = tbPartitaIVA.Text;
                    tbPartitaIVA.Text = "";
                    return "Partita IVA copiata nel campo codice fiscale premi ok per proseguire.";
                }
            }
            if (!regex.IsMatch(pi))
            {
                ignoraErrore++;
                return "Attenzione! Hai inserito una partita IVA errata. La partita IVA deve contenere solo numeri.";

            }


            // Builds a Luhn-style sum over the first ten digits. Even indexes add their digit; odd
            // indexes add twice the digit, minus 9 when the result exceeds 9. For example, 7 at
            // index 1 adds 14 − 9 = 5.
            int iPariSomma = 0;

            for (int i = 0; i <= 9; i += 2)
            {
                iPariSomma = iPariSomma + Char.ConvertToUtf32(pi, i) - Char.ConvertToUtf32("0", 0);
            }

            for (int i = 1; i <= 9; i += 2)
            {
                int tempValue = 2 * (Char.ConvertToUtf32(pi, i) - Char.ConvertToUtf32("0", 0));
                if (tempValue > 9)
                {
                    tempValue = tempValue - 9;
                }
                iPariSomma += tempValue;
            }
            // The eleventh digit must equal (10 − sum % 10) % 10. A sum of 43 requires 7, and a
            // sum of 40 requires 0 because the outer modulo turns 10 into 0.
            if ((10 - iPariSomma % 10) % 10 != Char.ConvertToUtf32(pi, 10) - Char.ConvertToUtf32("0", 0))
            {
                ignoraErrore++;
                return "Attenzione! Hai inserito una partita IVA errata. Il codice di controllo non corrisponde.";

            }
            return "";


        }

        /// <summary>
        /// Validates the form and stores it. Checks run in a fixed order, and the first failure
        /// writes lbErrore, sometimes moving focus or opening a panel, then returns without setting
        /// DialogResult, so the dialog stays open. The alternative address is checked only when
        /// HasIndirizzoAlternativo is set and invoice data only when btRichiediFattura is checked;
        /// after that, payment and shipping types are mapped to their codes.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {

            if (App.MySettings.DatiPagamento.HasIndirizzoAlternativo)
            {
                // Null or blank CAP, city and province become "". The locality lookup further down
                // calls ToLower on them and GetCerca calls Replace, and both would throw on null.
                if (string.IsNullOrWhiteSpace(App.MySettings.DatiPagamento.CapSpedizione))
                    App.MySettings.DatiPagamento.CapSpedizione = "";
                if (string.IsNullOrWhiteSpace(App.MySettings.DatiPagamento.CittaSpedizione))
                    App.MySettings.DatiPagamento.CittaSpedizione = "";
                if (string.IsNullOrWhiteSpace(App.MySettings.DatiPagamento.ProvinciaSpedizione))
                    App.MySettings.DatiPagamento.ProvinciaSpedizione = "";
                if (string.IsNullOrWhiteSpace(tbNomeAlt.Text))
                {
                    lbErrore.Text = "Inserire il Nome e Cognome o ragione sociale per la spedizione";
                    tbNomeAlt.Focus();
                    return;
                }
                // Length limits come from each TextBox.MaxLength. WPF enforces MaxLength only on
                // typed input, so these checks catch text placed in the box from code.
                if(tbNomeAlt.Text.Length > tbNomeAlt.MaxLength)
                {
                    lbErrore.Text = string.Format("Il Nome e Cognome o ragione sociale non può essere più di {0} caratteri", tbNomeAlt.MaxLength);
                    tbNomeAlt.Focus();
                    return;
                }
                // Repeats the rule that RbContrassegno_Checked enforces by moving to rbPudoNO:
                // rbContrassegno and a pickup point cannot be combined.
                if (rbContrassegno.IsChecked.Value)
                {
                    if (rbPudoSI.IsChecked.Value)
                    {
                        lbErrore.Text = "Per le spedizioni presso punto di ritiro non è ammesso il contrassegno";
                        tbNomeAlt.Focus();
                        return;
                    }
                }

                
                // A chosen pickup point, whose ID SelezionaPudo puts in pudoid, replaces the
                // street and city as requirements. For nations other than 0 and 17 it also
                // replaces CAP and province.
                if (string.IsNullOrWhiteSpace(tbIndirizzoAlt.Text) && string.IsNullOrWhiteSpace(pudoid.Text))
                {
                    lbErrore.Text = "Inserire l'indirizzo di spedizione";
                    tbIndirizzoAlt.Focus();
                    return;
                }
                if(tbIndirizzoAlt.Text.Length > tbIndirizzoAlt.MaxLength)
                {
                    lbErrore.Text = "L'indirizzo non può essere più di " + tbIndirizzoAlt.MaxLength + " caratteri";
                    tbIndirizzoAlt.Focus();
                    return;
                }

                if (tbPresso.Text.Length > tbPresso.MaxLength)
                {
                    lbErrore.Text = "Il c/o  non può essere più di " + tbPresso.MaxLength + " caratteri";
                    tbPresso.Focus();
                    return;
                }

                // SelectionBoxItem is an XmlElement only when a nation row is shown in the combo
                // box; anything else stops here.
                if (!(cbNazione.SelectionBoxItem is XmlElement))
                {
                    lbErrore.Text = "Selezionare la nazione di spedizione";
                    cbNazione.Focus();
                    return;
                }

                var XInd = (XmlElement)cbNazione.SelectionBoxItem;
                App.MySettings.DatiPagamento.NazioneSpedizione = XInd.Attributes["Descrizione"].Value;
                // Int32.Parse needs a numeric IDNazione attribute on every row; a non-numeric one
                // throws here.
                App.MySettings.DatiPagamento.IDNazione = Int32.Parse(XInd.Attributes["IDNazione"].Value);
                // An IDNazione of 0 is stored as 17, which is why the tests below treat 0 and 17
                // alike. Only those two IDs go through the ComunidItalia lookup; every other ID
                // needs CAP and province typed in.
                if (App.MySettings.DatiPagamento.IDNazione == 0) App.MySettings.DatiPagamento.IDNazione = 17;
                if (string.IsNullOrWhiteSpace(tbCittaAlt.Text) && string.IsNullOrWhiteSpace(pudoid.Text))
                {
                    lbErrore.Text = "Inserire la località di spedizione";
                    tbCittaAlt.Focus();
                    return;
                }
                if (App.MySettings.DatiPagamento.IDNazione != 0 && App.MySettings.DatiPagamento.IDNazione != 17 && string.IsNullOrWhiteSpace(tbCAPAlt.Text) && string.IsNullOrWhiteSpace(pudoid.Text))
                {
                    lbErrore.Text = "Inserire il CAP di spedizione";
                    tbCAPAlt.Focus();
                    return;
                }
                if (App.MySettings.DatiPagamento.IDNazione != 0 && App.MySettings.DatiPagamento.IDNazione != 17 && string.IsNullOrWhiteSpace(tbProvAlt.Text) && string.IsNullOrWhiteSpace(pudoid.Text))
                {
                    lbErrore.Text = "Inserire la provincia di spedizione";
                    tbProvAlt.Focus();
                    return;
                }

                // For nations other than 0 and 17, a checked rbBonifico or rbContrassegno is
                // replaced by rbCC and hidden. This is the same rule CbNazione_SelectionChanged
                // applies when the nation changes.
                if (App.MySettings.DatiPagamento.IDNazione != 0 && App.MySettings.DatiPagamento.IDNazione != 17)
                {
                    if (rbBonifico.IsChecked.Value)
                    {
                        rbCC.IsChecked = true;
                        rbBonifico.Visibility = Visibility.Collapsed;
                    }
                    else if (rbContrassegno.IsChecked.Value)
                    {
                        rbCC.IsChecked = true;
                        rbContrassegno.Visibility = Visibility.Collapsed;
                    }
                }

                if (App.MySettings.DatiPagamento.IDNazione == 0 || App.MySettings.DatiPagamento.IDNazione == 17)
                {
                    if (tbProvAlt.Text.Length > tbProvAlt.MaxLength)
                    {
                        lbErrore.Text = "La provincia di spedizione può essere massimo di " + tbProvAlt.MaxLength + " caratteri";
                        tbProvAlt.Focus();
                        return;
                    }
                }
                if (App.MySettings.DatiPagamento.IDNazione == 0 || App.MySettings.DatiPagamento.IDNazione == 17)
                {
                    if (string.IsNullOrWhiteSpace(pudoid.Text))
                    {
                        //controllo se la citta esiste su db Comuni ITALIA
                        var cerca = GetCerca(App.MySettings.DatiPagamento.CittaSpedizione);
                        // Without a pickup point, the CAP, the normalized city and the province
                        // must match one ComunidItalia row, compared case-insensitively; for
                        // example, "Sant'Angelo" is looked up as "Sant Angelo". The normalized
                        // name is written back only on a match. Otherwise the search panel opens
                        // on the shipping fields via CercaComune(null).
                        var r = App.ComunidItalia.Where(x => x.CAP.ToLower() == App.MySettings.DatiPagamento.CapSpedizione.ToLower() && x.Localita.ToLower() == cerca.ToLower() && x.Provincia.ToLower() == App.MySettings.DatiPagamento.ProvinciaSpedizione.ToLower()).ToList();
                        if (r.Count <= 0)
                        {
                            lbErrore.Text = "Località '" + tbCittaAlt.Text + "' non trovata";
                            MessageBox.Show("Località '" + tbCittaAlt.Text + "' non trovata", "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                            CercaComune(null);
                            tbCittaAlt.Focus();
                            return;
                        }
                        else
                        {
                            App.MySettings.DatiPagamento.CittaSpedizione = cerca;
                        }
                    }
                }

            }

            // Invoice fields are copied from the text boxes before any invoice check, so they
            // reach DatiPagamento even when validation then fails. RagioneSociale and
            // IndirizzoFattura are also copied into utenteManager.
            App.MySettings.DatiPagamento.RichiediFattura = btRichiediFattura.IsChecked.Value;
            App.MySettings.DatiPagamento.PartitaIVA = tbPartitaIVA.Text;
            App.MySettings.DatiPagamento.CodiceFiscale = tbCodiceFiscale.Text;
            App.MySettings.DatiPagamento.RagioneSociale = tbRagione.Text;
            App.MySettings.DatiPagamento.IndirizzoFattura = tbIndirizzoFatt.Text;
            App.MySettings.DatiPagamento.CittaFattura = tbCittaFatt.Text;
            App.MySettings.DatiPagamento.CivicoFattura = tbCivicoFatt.Text;
            App.MySettings.DatiPagamento.CapFattura = tbCAPFatt.Text;
            App.MySettings.DatiPagamento.ProvinciaFattura = tbProvFatt.Text;

            App.MySettings.utenteManager.RagioneSociale = tbRagione.Text;
            App.MySettings.utenteManager.IndirizzoFattura = tbIndirizzoFatt.Text;
            App.MySettings.DatiPagamento.emailPEC = tbpecFe.Text;
            App.MySettings.DatiPagamento.CodiceUnivocoFE = tbCodiceUnivoFe.Text;
            App.MySettings.DatiPagamento.IsPA = cbPA.IsChecked.Value;
            if (App.MySettings.DatiPagamento.RichiediFattura)
            {
                //Se fattura nazionale e PUA va in errore perche non ha i dati.
                //CAP,prov,citta
                //controllo se checkati i dati rimangono stringhe vuote.

                if (string.IsNullOrWhiteSpace(App.MySettings.DatiPagamento.CapFattura))
                    App.MySettings.DatiPagamento.CapFattura = "";
                if (string.IsNullOrWhiteSpace(App.MySettings.DatiPagamento.CittaFattura))
                    App.MySettings.DatiPagamento.CittaFattura = "";
                if (string.IsNullOrWhiteSpace(App.MySettings.DatiPagamento.ProvinciaFattura))
                    App.MySettings.DatiPagamento.ProvinciaFattura = "";

                // controllo fattura elettronica PA / azienda

                //reset dei campi per fattura elettronica :
                if (rbFeCu.IsChecked.Value)
                {
                    // With rbFeCu chosen, a filled code wins and the PEC box is cleared. With
                    // rbFePec chosen, a filled PEC wins and the code is cleared. If the preferred
                    // field is empty, the other one is left as it is.
                    if (tbCodiceUnivoFe.Text != "")
                    {
                        tbpecFe.Clear();
                    }
                }
                else
                {
                    if (rbFePec.IsChecked.Value)
                    {
                        if (tbpecFe.Text != "")
                        {
                            tbCodiceUnivoFe.Clear();
                        }
                    }
                }
                //fine controllo fattura elettronica PA / azienda

                if (tbCodiceFiscale.Text.Trim() == "" && tbPartitaIVA.Text.Trim() == "")
                {
                    lbErrore.Text = "Inserire partita iva o codice fiscale";
                    return;
                }
                // ControlloRisultato stays "" when the tax code is blank, so the first error test
                // passes and the VAT check decides. If the VAT number is blank instead, the tax
                // code result is tested twice.
                string ControlloRisultato = "";

                if (tbCodiceFiscale.Text.Trim() != "")
                {

                    ControlloRisultato = ControllaCF(tbCodiceFiscale.Text.Trim(), cbIgnoraErrore.IsChecked.Value);
                }
                if (ControlloRisultato != "")
                {
                    lbErrore.Text = ControlloRisultato;
                    // cbIgnoraErrore appears only after ignoraErrore has counted two failures.
                    // Once it is checked, both checks skip their pattern and checksum tests on the
                    // next OK.
                    if (ignoraErrore >= 2) cbIgnoraErrore.Visibility = Visibility.Visible;
                    return;
                }
                if (tbPartitaIVA.Text.Trim() != "")
                {

                    ControlloRisultato = ControllaPartitaIva(tbPartitaIVA.Text.Trim(), true, cbIgnoraErrore.IsChecked.Value);
                }
                if (ControlloRisultato != "")
                {
                    lbErrore.Text = ControlloRisultato;
                    if (ignoraErrore >= 2) cbIgnoraErrore.Visibility = Visibility.Visible;
                    return;
                }
                // At least one e-invoice channel is required. A PEC in a disabled box, as after
                // cbPA_Checked, does not count, so with cbPA checked a code must be given.
                if ((tbCodiceUnivoFe.Text == "" && tbpecFe.Text == "") || (tbCodiceUnivoFe.Text == "" && !tbpecFe.IsEnabled))
                {
                    if (cbPA.IsChecked.Value)
                        lbErrore.Text = "Inserire Codice univoco pubblica ammnistrazione 6 cifre";
                    else
                        lbErrore.Text = "Inserire Codice univoco azienda o indirizzo mail pec per fattura elettronica";
                    tbCodiceUnivoFe.Focus();
                    return;
                }
                // When both are filled, the code is kept and the PEC address is dropped.
                if (tbCodiceUnivoFe.Text != "" && tbpecFe.Text != "")
                {
                    // cancello mail per fattura e tengo codice univoco.
                    tbpecFe.Clear();
                }
                if (tbCodiceUnivoFe.Text == "" && tbpecFe.Text != "")
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(tbpecFe.Text, "\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        lbErrore.Text = "Inserire una mail valida ";
                        tbpecFe.Focus();
                        return;
                    }
                }
                // The required code length follows cbPA: six alphanumerics when it is checked,
                // seven otherwise. This matches the MaxLength set by cbPA_Checked and
                // cbPA_Unchecked.
                if (tbCodiceUnivoFe.Text != "")
                {
                    if (cbPA.IsChecked.Value)
                    {
                        if (!System.Text.RegularExpressions.Regex.IsMatch(tbCodiceUnivoFe.Text, @"^[a-zA-Z0-9]{6}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            lbErrore.Text = "Inserire una codice univoco di 6 cifre valido ";
                            tbCodiceUnivoFe.Focus();
                            return;
                        }
                    }
                    else
                    {
                        if (!System.Text.RegularExpressions.Regex.IsMatch(tbCodiceUnivoFe.Text, @"^[a-zA-Z0-9]{7}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            lbErrore.Text = "Inserire una codice univoco di 7 cifre valido ";
                            tbCodiceUnivoFe.Focus();
                            return;
                        }
                    }
                }
                // A PEC address that Utility.IsEmailNonCertificata flags is refused.
                if (tbpecFe.Text != "")
                {
                    if (Utility.IsEmailNonCertificata(tbpecFe.Text))
                    {
                        lbErrore.Text = "La mail inserita non è una mail certificata";
                        tbpecFe.Focus();
                        return;
                    }
                }

                if (string.IsNullOrWhiteSpace(tbRagione.Text))
                {
                    lbErrore.Text = "Inserire ragione sociale per la fatturazione";
                    tbRagione.Focus();
                    return;
                }
                if(tbRagione.Text.Length > tbRagione.MaxLength)
                {
                    lbErrore.Text = "La ragione sociale di fatturazione non può essere più di " + tbRagione.MaxLength + " caratteri";
                    tbRagione.Focus();
                    return;
                }

                // The invoice address gets the same ComunidItalia match as the shipping address,
                // but with no pickup-point exemption. On a miss, the search panel opens with a
                // non-null tag, so the chosen row is written into the invoice fields.
                var cercafatt = GetCerca(App.MySettings.DatiPagamento.CittaFattura);
                var r = App.ComunidItalia.Where(x => x.CAP.ToLower() == App.MySettings.DatiPagamento.CapFattura.ToLower() && x.Localita.ToLower() == cercafatt.ToLower() && x.Provincia.ToLower() == App.MySettings.DatiPagamento.ProvinciaFattura.ToLower()).ToList();
                if (r.Count <= 0)
                {
                    lbErrore.Text = "Località '" + tbCittaFatt.Text + "' non trovata";
                    MessageBox.Show("Località '" + tbCittaFatt.Text + "' non trovata", "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                    CercaComune(1);
                    tbCittaFatt.Focus();
                    return;
                }
                else
                {
                    App.MySettings.DatiPagamento.CittaFattura = cercafatt;
                }
                if (string.IsNullOrWhiteSpace(tbIndirizzoFatt.Text))
                {
                    lbErrore.Text = "Inserire l'indirizzo di fatturazione";
                    tbIndirizzoFatt.Focus();
                    return;
                }
                if(tbIndirizzoFatt.Text.Length > tbIndirizzoFatt.MaxLength)
                {
                    lbErrore.Text = "L'indirizzo di fatturazione non può essere più di " + tbIndirizzoFatt.MaxLength + " caratteri";
                    tbIndirizzoFatt.Focus();
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbCivicoFatt.Text))
                {
                    lbErrore.Text = "Inserire il civico di fatturazione";
                    tbCivicoFatt.Focus();
                    return;
                }
                if(tbCivicoFatt.Text.Length > tbCivicoFatt.MaxLength)
                {
                    lbErrore.Text = "Il civico di fatturazione non può essere più di " + tbCivicoFatt.MaxLength + " caratteri";
                    tbCivicoFatt.Focus();
                    return;
                }
                if (tbCAPFatt.Text.Length > tbCAPFatt.MaxLength)
                {
                    lbErrore.Text = "Il CAP di fatturazione non può essere più di " + tbCAPFatt.MaxLength + " caratteri";
                    tbCAPFatt.Focus();
                    return;
                }
                if (tbProvFatt.Text.Length > tbProvFatt.MaxLength)
                {
                    lbErrore.Text = "La provincia di fatturazione non può essere più di " + tbProvFatt.MaxLength + " caratteri";
                    tbProvFatt.Focus();
                    return;
                }
                if (tbCittaFatt.Text.Length > tbCittaFatt.MaxLength)
                {
                    lbErrore.Text = "La città di fatturazione non può essere più di " + tbCittaFatt.MaxLength + " caratteri";
                    tbCittaFatt.Focus();
                    return;
                }

                // Stores the tax code and VAT number once every invoice check has passed.
                App.MySettings.DatiPagamento.CodiceFiscale = tbCodiceFiscale.Text;
                App.MySettings.DatiPagamento.PartitaIVA = tbPartitaIVA.Text;
            }
            // Without an invoice request, both identifiers are blanked, overriding the copies made
            // above.
            if (!App.MySettings.DatiPagamento.RichiediFattura)
            {
                App.MySettings.DatiPagamento.PartitaIVA = "";
                App.MySettings.DatiPagamento.CodiceFiscale = "";
            }
            // Only the first checked button counts, in this order. The codes are the same strings
            // window_Loaded compares against.
            if (rbCC.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "CC";
            }
            else if (rbContrassegno.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "CONTR";
            }
            else if (rbPrepagata.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "PREPAG";
            }
            else if (rbPayPal.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "PAYPAL";
            }
            else if (rbAmzPay.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "AMZPAY";
            }
            else if (rbBollettino.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "BOLL";
            }
            else if (rbBonifico.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.TipoPagamento = "BONIF";
            }
            else
            {
                lbErrore.Text = "Selezionare un tipo di pagamento";
                return;
            }

            // This guard repeats RbContrassegno_Checked and RbPosta_Checked, which already move
            // the shipping from rbPosta to rbCorriere.
            if (rbContrassegno.IsChecked.Value)
            {
                if (rbPosta.IsChecked.Value)
                {
                    lbErrore.Text = "Contrassegno non compatibile con spedizione posta. Selezionare un tipo di spedizione e/o un tipo di pagamento differenti";
                    return;
                }
            }

            // When rbPosta, rbCorriere and rbBanco are all disabled, the type is forced to 1
            // whatever is checked. rbCorriere and rbInPost both give 2, so the two are told apart
            // only through IDCourier, which SelezionaPudo sets.
            if (!rbPosta.IsEnabled && !rbCorriere.IsEnabled && !rbBanco.IsEnabled)
            {
                //spedizioine gratuita
                App.MySettings.DatiPagamento.IDTipoSpedizione = 1;
            }
            else if (rbPosta.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = 1;
            }
            else if (rbCorriere.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = 2;
            }
            else if (rbInPost.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = 2;
            }

            else if (rbBanco.IsChecked.Value)
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = 0;
            }
            else
            {
                lbErrore.Text = "Selezionare un tipo di spedizione";
                return;
            }

            DialogResult = true;
        }



        /// <summary>
        /// Prefills the invoice fields from utenteManager. City, street, number, province and CAP
        /// fall back to the general values when the invoice-specific one is empty; for example,
        /// Citta is used when CittaFattura is blank. VAT, tax code, codice univoco and PEC
        /// overwrite the boxes only when the stored value is non-empty. Setting cbPA can also raise
        /// cbPA_Checked or cbPA_Unchecked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.PartitaIVA))
                tbPartitaIVA.Text = App.MySettings.utenteManager.PartitaIVA;
            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.CodiceFiscale))
                tbCodiceFiscale.Text = App.MySettings.utenteManager.CodiceFiscale;
            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.CodiceUnivocoFE))
                tbCodiceUnivoFe.Text = App.MySettings.utenteManager.CodiceUnivocoFE;
            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.Emailpec))
                tbpecFe.Text = App.MySettings.utenteManager.Emailpec;
            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.RagioneSociale))
            {
                tbRagione.Text = App.MySettings.utenteManager.RagioneSociale;
            }
            else
            {
                tbRagione.Text = App.MySettings.utenteManager.NomeUtente;
            }
            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.CittaFattura))
                tbCittaFatt.Text = App.MySettings.utenteManager.CittaFattura;
            else tbCittaFatt.Text = App.MySettings.utenteManager.Citta;

            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.IndirizzoFattura))
                tbIndirizzoFatt.Text = App.MySettings.utenteManager.IndirizzoFattura;
            else tbIndirizzoFatt.Text = App.MySettings.utenteManager.Indirizzo;

            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.CivicoFattura))
                tbCivicoFatt.Text = App.MySettings.utenteManager.CivicoFattura;
            else tbCivicoFatt.Text = App.MySettings.utenteManager.Civico;

            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.ProvFattura))
                tbProvFatt.Text = App.MySettings.utenteManager.ProvFattura;
            else tbProvFatt.Text = App.MySettings.utenteManager.Prov;

            if (!string.IsNullOrEmpty(App.MySettings.utenteManager.CapFattura))
                tbCAPFatt.Text = App.MySettings.utenteManager.CapFattura;
            else tbCAPFatt.Text = App.MySettings.utenteManager.Cap;

            cbPA.IsChecked = App.MySettings.utenteManager.IsPA;
            if (cbPA.IsChecked == false) txtDesFattElett.Text = "Dati Fattura elettronica:" + Environment.NewLine + "INSERIRE SOLO EMAIL CERTIFICATA - In mancanza di questa, inserire 0000000 (7 volte zero) nel campo CodiceUnivocoFE";
            else txtDesFattElett.Text = "Dati Fattura elettronica: ";


        }

        /// <summary>
        /// The nation is selected only after the first render. Lowering
        /// NoChangeSelectedIndexNazione afterwards lets later user changes clear the address
        /// fields.
        /// </summary>
        private void window_ContentRendered(object sender, EventArgs e)
        {
            SetComboNazione();
            NoChangeSelectedIndexNazione = false;
        }


        /// <summary>
        /// Seleziona nazione sportata dal preventivo o nel caso la spedizione alternativa non sia valida dalla nazione nell'indirizzo fatturazione.
        /// </summary>
        private void SetComboNazione()
        {
            try
            {
                //Assegnazione Nazione di Default.
                int IdNazioneSelezionata = 0;
                // The shipping nation is used only when the alternative address block exists;
                // otherwise the user's own nation is used.
                if (App.MySettings.DatiPagamento.HasIndirizzoAlternativo)
                {
                    IdNazioneSelezionata = App.MySettings.DatiPagamento.IDNazione;
                }
                else
                {
                    IdNazioneSelezionata = App.MySettings.utenteManager.IDNazione;
                }
                //fine Assegnazione Nazione di Default.




                //Seleziona Nazione da combobox in Dialog.
                int IndiceComboNazione = 0;
                // Items are compared by the IDNazione attribute as text, so 17 matches "17" but
                // not "017". With no match, the current selection is left as it is.
                foreach (XmlElement XInd in cbNazione.Items)
                {
                    if (XInd.Attributes["IDNazione"].Value == IdNazioneSelezionata.ToString())
                    {
                        NoChangeSelectedIndexNazione = true;
                        cbNazione.SelectedIndex = IndiceComboNazione;
                        NoChangeSelectedIndexNazione = false;
                        break;
                    }
                    IndiceComboNazione++;
                }



                // Reads the nation back from what the combo box now shows, so DatiPagamento
                // matches the display even when no item matched above. Any exception here, such as
                // when no row is shown, is only traced.
                var XInd1 = (XmlElement)cbNazione.SelectionBoxItem;
                App.MySettings.DatiPagamento.NazioneSpedizione = XInd1.Attributes["Descrizione"].Value;
                App.MySettings.DatiPagamento.IDNazione = Int32.Parse(XInd1.Attributes["IDNazione"].Value);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore in pagamentospedizione: " + ex.StackTrace);
            }
        }



        /// <summary>
        /// Does the same selection as SetComboNazione, but always from utenteManager.IDNazione and
        /// without a try/catch, so an empty combo box or a missing attribute throws. Calls made
        /// before the window has loaded are skipped.
        /// </summary>
        private void cbIndirAltern_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded) return;
            //Seleziona Nazione da indirizzo spedizione . Se non esiste o cb indirizzo alternativo non è checkato.
            int IdNazioneSelezionata = App.MySettings.utenteManager.IDNazione;

            //Seleziona Nazione da combobox in Dialog.
            int IndiceComboNazione = 0;
            foreach (XmlElement XInd in cbNazione.Items)
            {
                if (XInd.Attributes["IDNazione"].Value == IdNazioneSelezionata.ToString())
                {
                    NoChangeSelectedIndexNazione = true;
                    cbNazione.SelectedIndex = IndiceComboNazione;
                    NoChangeSelectedIndexNazione = false;
                    break;
                }
                IndiceComboNazione++;
            }



            var XInd1 = (XmlElement)cbNazione.SelectionBoxItem;
            App.MySettings.DatiPagamento.NazioneSpedizione = XInd1.Attributes["Descrizione"].Value;
            App.MySettings.DatiPagamento.IDNazione = Int32.Parse(XInd1.Attributes["IDNazione"].Value);
        }

        /// <summary>
        /// Lets the user move the borderless area of the window by dragging with the left button.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// With cbPA checked, only the codice univoco may be used: PEC is disabled, rbFeCu is
        /// chosen and the code is limited to 6 characters, matching the 6-character rule in
        /// btOk_Click.
        /// </summary>
        private void cbPA_Checked(object sender, RoutedEventArgs e)
        {
            rbFePec.IsEnabled = false;
            txtDesFattElett.Text = "Dati Fattura elettronica: ";
            rbFeCu.IsChecked = true;
            tbCodiceUnivoFe.MaxLength = 6;
        }

        /// <summary>
        /// Re-enables PEC and allows 7 characters; rbFeCu stays selected until the user changes it.
        /// </summary>
        private void cbPA_Unchecked(object sender, RoutedEventArgs e)
        {
            txtDesFattElett.Text = "Dati Fattura elettronica:" + Environment.NewLine + "INSERIRE SOLO EMAIL CERTIFICATA - In mancanza di questa, inserire 0000000 (7 volte zero) nel campo CodiceUnivocoFE";
            rbFePec.IsEnabled = true;
            tbCodiceUnivoFe.MaxLength = 7;
        }

        /// <summary>
        /// txtPresso works as placeholder text over tbPresso. It is hidden once the box holds
        /// non-blank text and on focus, and shown again on losing focus only if the box is blank.
        /// </summary>
        private void TbPresso_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tbPresso.Text.Trim() != "")
            {
                txtPresso.Visibility = Visibility.Collapsed;
            }
        }

        private void TxtPresso_GotFocus(object sender, RoutedEventArgs e)
        {
            txtPresso.Visibility = Visibility.Collapsed;
        }

        private void TxtPresso_LostFocus(object sender, RoutedEventArgs e)
        {
            if (tbPresso.Text.Trim() != "")
            {
                txtPresso.Visibility = Visibility.Collapsed;

            }
            else
            {
                txtPresso.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Filters ComunidItalia by the normalized text against both CAP and locality,
        /// case-insensitively, from 3 characters on; shorter text empties the list. For example,
        /// "201" lists every row whose CAP contains 201.
        /// </summary>
        private void TbRicercaComune_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tbRicercaComune.Text != "" && tbRicercaComune.Text.Length >= 3)
            {
                var cerca = GetCerca(tbRicercaComune.Text);

                lbComuniSpediz.ItemsSource = App.ComunidItalia.Where(x => (x.CAP.ToLower().Contains(cerca.ToLower()) || (x.Localita.ToLower().Contains(cerca.ToLower())))).ToList();
            }
            else
            {
                lbComuniSpediz.ItemsSource = null;
            }
        }
        /// <summary>
        /// Normalizes a locality for comparison: apostrophes become spaces, runs of spaces shrink
        /// to one and the ends are trimmed, so " L'Aquila " becomes "L Aquila". The input must not
        /// be null.
        /// </summary>
        private string GetCerca(string cerca)
        {
            cerca = cerca.Replace("'", " ").Replace("  ", " ");
            // One Replace of two spaces can leave pairs behind (four spaces become two), so the
            // loop repeats until none remain.
            while (cerca.IndexOf("  ") >= 0)
            {
                cerca = cerca.Replace("  ", " ");
            }
            cerca = cerca.Trim();
            return cerca;
        }

        /// <summary>
        /// The clicked element's Tag picks the target: no Tag searches for the shipping city, and
        /// any Tag searches for the invoice city.
        /// </summary>
        private void Trova_Click(object sender, RoutedEventArgs e)
        {
            var el = (FrameworkElement)sender;
            CercaComune(el.Tag);
        }

        /// <summary>
        /// Opens the locality panel seeded with the city from the chosen address. Setting
        /// tbRicercaComune.Text raises TbRicercaComune_TextChanged, which fills the list. With
        /// fewer than 3 characters the panel stays closed and a message asks for more; lbErrore is
        /// cleared either way.
        /// </summary>
        private void CercaComune(object Tag)
        {
            lbErrore.Text = "";
            TagRicercaComune = Tag;
            tbRicercaComune.Text = TagRicercaComune == null ? tbCittaAlt.Text : tbCittaFatt.Text;
            if (tbRicercaComune.Text != "" && tbRicercaComune.Text.Length >= 3)
            {
                brdCercaComune.Visibility = Visibility.Visible;
                tbRicercaComune.Focus();
                tbRicercaComune.CaretIndex = tbRicercaComune.Text.Length;
                tbRicercaComune.ScrollToEnd();
            }
            else
                MessageBox.Show("Prima di cercare una località inserisci almeno tre lettere della localita o del cap");
        }


        /// <summary>
        /// Follows the same steps as CercaComune, including the shared TagRicercaComune and the
        /// locality panel.
        /// </summary>
        private void CercaPudo(object Tag)
        {
            lbErrore.Text = "";
            TagRicercaComune = Tag;
            tbRicercaComune.Text = TagRicercaComune == null ? tbCittaAlt.Text : tbCittaFatt.Text;
            if (tbRicercaComune.Text != "" && tbRicercaComune.Text.Length >= 3)
            {
                brdCercaComune.Visibility = Visibility.Visible;
                tbRicercaComune.Focus();
                tbRicercaComune.CaretIndex = tbRicercaComune.Text.Length;
                tbRicercaComune.ScrollToEnd();
            }
            else
                MessageBox.Show("Prima di cercare una località inserisci almeno tre lettere della localita o del cap");
        }

        private void LbComuniSpediz_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// A double click picks the Comune bound to the clicked element. Clicks whose source has
        /// any other DataContext are ignored.
        /// </summary>
        private void LbComuniSpediz_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.Source == null) return;
            if (e.ClickCount == 2)
            {
                Comune cm;
                if ((cm = ((FrameworkElement)e.Source).DataContext as Comune) != null)
                {
                    ScriviComuneSpedizione(cm);
                }
            }
        }

        /// <summary>
        /// Closing either panel also sets the pickup choice back to rbPudoNO. rbInPost falls back
        /// to rbCorriere, because rbInPost_checked always pairs it with rbPudoSI.
        /// </summary>
        private void Chiudi_COMUNE_CLICK(object sender, RoutedEventArgs e)
        {
            brdCercaComune.Visibility = Visibility.Collapsed;
            brdCercaPudo.Visibility = Visibility.Collapsed;

            rbPudoSI.IsChecked = false;
            rbPudoNO.IsChecked = true;

            if (rbInPost.IsChecked.Value)
            {
                rbCorriere.IsChecked = true;
            }
        }

        /// <summary>
        /// With nothing selected, the first row is taken. If the list is empty no row can be
        /// selected, cm is null and ScriviComuneSpedizione shows its warning.
        /// </summary>
        private void Seleziona_COMUNE_CLICK(object sender, RoutedEventArgs e)
        {
            if (lbComuniSpediz.SelectedItem == null)
            {
                lbComuniSpediz.SelectedIndex = 0;
            }
            var cm = (Comune)lbComuniSpediz.SelectedItem;
            ScriviComuneSpedizione(cm);

        }

        /// <summary>
        /// Writes locality, CAP and province of the chosen row to the shipping fields
        /// (TagRicercaComune null) or to the invoice fields, then closes the panel. The lookup in
        /// btOk_Click then finds that same row.
        /// </summary>
        private void ScriviComuneSpedizione(Comune cm)
        {
            if (cm == null)
            {
                MessageBox.Show("La località " + tbRicercaComune.Text + " non è in archivio controlla se hai scritto in modo corretto", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (TagRicercaComune == null)
            {
                App.MySettings.DatiPagamento.CittaSpedizione = cm.Localita;
                App.MySettings.DatiPagamento.CapSpedizione = cm.CAP;
                App.MySettings.DatiPagamento.ProvinciaSpedizione = cm.Provincia;
            }
            else
            {
                App.MySettings.DatiPagamento.CittaFattura = cm.Localita;
                App.MySettings.DatiPagamento.CapFattura = cm.CAP;
                App.MySettings.DatiPagamento.ProvinciaFattura = cm.Provincia;
            }
            brdCercaComune.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Reacts to changes in the nation combo box. For IDs 0 and 17, the CAP box is read-only,
        /// btrova is shown, and rbBonifico and rbContrassegno are allowed. For other IDs those two
        /// options are hidden, and a checked one is replaced by rbCC.
        /// </summary>
        private void CbNazione_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deselection-only events carry no added item and are ignored.
            if (e.AddedItems.Count <= 0) return;
            XmlElement xInd;
            if ((xInd = e.AddedItems[0] as XmlElement) != null)
            {

                App.MySettings.DatiPagamento.NazioneSpedizione = xInd.Attributes["Descrizione"].Value;
                App.MySettings.DatiPagamento.IDNazione = Int32.Parse(xInd.Attributes["IDNazione"].Value);
                if (App.MySettings.DatiPagamento.IDNazione == 0 || App.MySettings.DatiPagamento.IDNazione == 17)
                    tbCAPAlt.IsReadOnly = true;
                else
                    tbCAPAlt.IsReadOnly = false;

                if (App.MySettings.DatiPagamento.IDNazione == 0 || App.MySettings.DatiPagamento.IDNazione == 17)
                {
                    btrova.Visibility = Visibility.Visible;
                    rbBonifico.Visibility = Visibility.Visible;
                    rbContrassegno.Visibility = Visibility.Visible;
                }
                else
                {
                    btrova.Visibility = Visibility.Collapsed;
                    rbBonifico.Visibility = Visibility.Collapsed;
                    rbContrassegno.Visibility = Visibility.Collapsed;
                }
                if (rbBonifico.Visibility == Visibility.Collapsed)
                {
                    if (rbBonifico.IsChecked.Value)
                    {
                        rbCC.IsChecked = true;
                    }
                }
                if (rbContrassegno.Visibility == Visibility.Collapsed)
                {
                    if (rbContrassegno.IsChecked.Value)
                    {
                        rbCC.IsChecked = true;
                    }
                }
                // Only a user change clears city and CAP. Province becomes "" and read-only for 0
                // and 17, or "EE" and editable otherwise.
                if (!NoChangeSelectedIndexNazione)
                {
                    App.MySettings.DatiPagamento.CittaSpedizione = "";
                    App.MySettings.DatiPagamento.CapSpedizione = "";
                    if (App.MySettings.DatiPagamento.IDNazione == 0 || App.MySettings.DatiPagamento.IDNazione == 17)
                    {
                        App.MySettings.DatiPagamento.ProvinciaSpedizione = "";
                        tbProvAlt.IsReadOnly = true;
                    }
                    else
                    {
                        App.MySettings.DatiPagamento.ProvinciaSpedizione = "EE";
                        tbProvAlt.IsReadOnly = false;
                    }


                }
            }
        }

        /// <summary>
        /// Enter in a city box opens the locality search. The shipping box, which has no Tag, does
        /// so only while btrova is visible, that is for nations 0 and 17; a box with a Tag always
        /// does.
        /// </summary>
        private void TbCittaAlt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if ((((FrameworkElement)sender).Tag == null ? btrova.IsVisible : true)) CercaComune(((FrameworkElement)sender).Tag);
            }
        }

        /// <summary>
        /// Enter inside the search panel picks the Comune behind the element that received the key.
        /// </summary>
        private void Border_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (e.OriginalSource == null) return;
                Comune cm;
                if ((cm = ((FrameworkElement)e.OriginalSource).DataContext as Comune) != null)
                {
                    ScriviComuneSpedizione(cm);
                }
            }
        }

        /// <summary>
        /// City and CAP are both required before searching; the street is optional.
        /// </summary>
        private void Trova_Pudo_CLICK(object sender, RoutedEventArgs e)
        {
            if (tbRicercaComunePudo.Text.Trim() == "")
            {
                MessageBox.Show("Inserisci la città per la ricerca");
                tbRicercaComunePudo.Focus();
                return;
            }
            if (tbRicercaCAPPudo.Text.Trim() == "")
            {
                MessageBox.Show("Inserisci il CAP per la ricerca");
                tbRicercaCAPPudo.Focus();
                return;
            }

            LoadPudo();
        }

        /// <summary>
        /// Shows brdWait, clears the list and queues the request at Background priority, so the
        /// overlay can render before Utility.GetListaPudo runs. The queued work still runs on the
        /// UI thread. A non-empty _pudoid skips the request and only hides the overlay again.
        /// </summary>
        private void LoadPudo(string _pudoid = "")
        {

            brdWait.Visibility = Visibility.Visible;
            lbPudoSpediz.Items.Clear();
            brdCercaPudo.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                SolviMex.PudoResponse r = null;
                if (_pudoid == "")
                {
                    int iOffset = 0;
                    // lbPudoSpediz.Tag supplies the offset argument: rbInPost_checked sets 5 and
                    // rbCorrieri_checked sets 0. A missing or non-numeric Tag gives 0.
                    if (lbPudoSpediz.Tag != null)
                    {
                        Int32.TryParse(lbPudoSpediz.Tag.ToString(), out iOffset);
                    }
                    int max;
                    // The country is always "IT". Blank or non-numeric tbmaxPudo and tbmaxKM each
                    // fall back to 10.
                    r = Utility.GetListaPudo(tbRicercaCAPPudo.Text, tbRicercaComunePudo.Text, tbRicercaIndirizzoPudo.Text, iOffset, "IT",
                                            Int32.TryParse(tbmaxPudo.Text, out max) ? max : 10,
                                            Int32.TryParse(tbmaxKM.Text, out max) ? max : 10);
                }

                // Only a response with codeField 200 fills the list; anything else leaves it empty
                // with no message.
                if (r != null && r.codeField == 200)
                {
                    int conteggio = 0;
                    foreach (SolviMex.PUSPudoPoint pudo in r.pudoField)
                    {
                        lbPudoSpediz.Items.Add(pudo);
                        conteggio++;
                    }

                }
                brdWait.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// The focus test limits attivapudo to a user click on rbPudoSI. Programmatic checks, as in
        /// rbInPost_checked, call attivapudo themselves.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                if (rbPudoSI.IsFocused)
                {
                    attivapudo();
                }
                if (sender == rbPudoNO)
                    resetPudo();
            }
        }

        /// <summary>
        /// Clears the pickup selection in the form and in DatiPagamento. Checking rbPudoNO can
        /// raise RadioButton_Checked, which calls this method once more; that second pass ends
        /// because rbPudoNO is already checked and raises no further event.
        /// </summary>
        private void resetPudo()
        {
            rbPudoSI.Content = "Consegna presso un punto di ritiro";
            pudoid.Text = "";
            App.MySettings.DatiPagamento.PudoID = "";
            App.MySettings.DatiPagamento.IDCourier = "0";
            rbPudoNO.IsChecked = true;
        }

        /// <summary>
        /// If CheckPudoService returns 0, the search is blocked and the choice goes back to
        /// rbPudoNO. Otherwise the search fields are prefilled from the shipping address and the
        /// first request starts at once.
        /// </summary>
        private void attivapudo()
        {
            if (BRTPudoSelect.BRTPudoManager.CheckPudoService() == 0)
            {
                MessageBox.Show("Servizio spedizione a punto di ritiro attualmente non disponibile", "Avviso", MessageBoxButton.OK, MessageBoxImage.Information);
                rbPudoNO.Focus();
                rbPudoNO.IsChecked = true;
                return;
            }

            tbRicercaComunePudo.Text = tbCittaAlt.Text;
            tbRicercaIndirizzoPudo.Text = tbIndirizzoAlt.Text;
            tbRicercaCAPPudo.Text = tbCAPAlt.Text;

            brdCercaPudo.Visibility = Visibility.Visible;


            LoadPudo();
        }

        /// <summary>
        /// A double click on a pickup row selects it; single clicks only move the list selection.
        /// </summary>
        private void PudoSelectClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var data = ((FrameworkElement)sender).DataContext;
                SelezionaPudo((SolviMex.PUSPudoPoint)data);
            }
        }

        /// <summary>
        /// Stores the pickup point: its ID goes in pudoid, which lets btOk_Click skip the street,
        /// city, CAP and province checks. The whole object goes in BRTPudo, and its courier ID goes
        /// as text in IDCourier, which rbInPost_checked and rbCorrieri_checked read.
        /// </summary>
        private void SelezionaPudo(SolviMex.PUSPudoPoint pudo)
        {
            rbPudoSI.Content = "Consegna presso punto di ritiro";
            pudoid.Text = pudo.pudoIdField;

            App.MySettings.DatiPagamento.BRTPudo = pudo;
            App.MySettings.DatiPagamento.IDCourier = pudo.idCourierField.ToString();
            pudoname.Text = pudo.pointNameField;
            pudoadress.Text = pudo.streetField + "," + pudo.streetNumberField + Environment.NewLine + pudo.townField;
            brdCercaPudo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clicking the pickup ID reopens the search from the current shipping fields, without the
        /// service check done in attivapudo.
        /// </summary>
        private void Pudoid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            tbRicercaComunePudo.Text = tbCittaAlt.Text;
            tbRicercaIndirizzoPudo.Text = tbIndirizzoAlt.Text;
            tbRicercaCAPPudo.Text = tbCAPAlt.Text;
            brdCercaPudo.Visibility = Visibility.Visible;
            LoadPudo();
        }

        /// <summary>
        /// Enter moves focus in a loop: street, city, CAP, then back to street.
        /// </summary>
        private void TbRicercaIndirizzoPudo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (sender == tbRicercaIndirizzoPudo)
                    tbRicercaComunePudo.Focus();
                if (sender == tbRicercaComunePudo)
                    tbRicercaCAPPudo.Focus();
                if (sender == tbRicercaCAPPudo)
                    tbRicercaIndirizzoPudo.Focus();

            }
        }

        /// <summary>
        /// With no row selected, the button does nothing.
        /// </summary>
        private void Seleziona_PUDO_CLICK(object sender, RoutedEventArgs e)
        {
            if (lbPudoSpediz.SelectedItem != null)
            {
                SelezionaPudo((SolviMex.PUSPudoPoint)lbPudoSpediz.SelectedItem);
            }
        }

        private void LbPudoSpediz_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var pudo = lbPudoSpediz.SelectedItem;
        }

        /// <summary>
        /// rbPosta excludes rbContrassegno and pickup points. If rbContrassegno is checked,
        /// shipping moves to rbCorriere and the pickup state is left alone. Otherwise any pickup
        /// choice is dropped through rbPudoNO, with a warning if one was active.
        /// </summary>
        private void RbPosta_Checked(object sender, RoutedEventArgs e)
        {
            if (rbContrassegno.IsChecked.Value)
            {
                MessageBox.Show("L'opzione contrassegno non è valida in caso di spedizione Posta," + Environment.NewLine + "la spedizione sarà automaticamente assegnata al corriere", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                rbCorriere.IsChecked = true;
                return;
            }

            if (rbPudoSI.IsChecked.Value)
            {
                MessageBox.Show("L'opzione Posta non prevede l'utilizzo del punto di ritiro," + Environment.NewLine + "inserisci un indirizzo di spedizione valido", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            rbPudoNO.IsChecked = true;
        }

        /// <summary>
        /// rbContrassegno moves shipping from rbPosta to rbCorriere and always drops the pickup
        /// choice, matching the checks in btOk_Click.
        /// </summary>
        private void RbContrassegno_Checked(object sender, RoutedEventArgs e)
        {

            if (rbPosta.IsChecked.Value)
            {
                MessageBox.Show("L'opzione contrassegno non è valida in caso di spedizione Posta," + Environment.NewLine + "la spedizione sarà automaticamente assegnata al corriere", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                rbCorriere.IsChecked = true;
            }
            rbPudoNO.IsChecked = true;
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void TbCittaAlt_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        /// <summary>
        /// Reads IsChecked, so the same method handles both states. Prepaid use hides and unchecks
        /// rbContrassegno. The flag is written to DatiPagamento, its "1"/"0" copy and
        /// App.LastPreventivo, which must be non-null with a ValorePrepagato here.
        /// </summary>
        private void CbPrepagato_Checked(object sender, RoutedEventArgs e)
        {
            if (cbPrepagato.IsChecked.Value)
            {
                rbContrassegno.IsChecked = false;
                rbContrassegno.Visibility = Visibility.Collapsed;
                App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagato = true;
                App.LastPreventivo.ValorePrepagato.UsaPrepagato = true;
                App.MySettings.DatiPagamento.UsaPrepagato = App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagato ? "1" : "0";
            }
            else
            {
                rbContrassegno.Visibility = Visibility.Visible;
                App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagato = false;
                App.LastPreventivo.ValorePrepagato.UsaPrepagato = false;
                App.MySettings.DatiPagamento.UsaPrepagato = App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagato ? "1" : "0";
            }
        }

        /// <summary>
        /// Acts only when rbInPost has focus. The courier ID "5", which window_Loaded ties to
        /// rbInPost, decides whether an existing pickup point is kept: one from another courier is
        /// cleared, lbPudoSpediz.Tag becomes 5 and the pickup search opens. Unchecking rbInPost
        /// drops rbPudoSI.
        /// </summary>
        private void rbInPost_checked(object sender, RoutedEventArgs e)
        {
            if (rbInPost.IsFocused)
            {
                if (rbInPost.IsChecked.Value && !rbPudoSI.IsChecked.Value)
                {
                    if (App.MySettings.DatiPagamento.IDCourier != "5")
                    {
                        resetPudo();
                    }
                    lbPudoSpediz.Tag = 5;
                    rbPudoSI.IsChecked = true;
                    attivapudo();
                }
                else if (!rbInPost.IsChecked.Value)
                {
                    rbPudoSI.IsChecked = false;
                }
                else
                {
                    if (App.MySettings.DatiPagamento.IDCourier != "5")
                    {

                        resetPudo();
                        lbPudoSpediz.Tag = 5;
                        rbPudoSI.IsChecked = true;
                        attivapudo();
                    }

                }
            }
        }

        /// <summary>
        /// Resets the search offset Tag to 0 on every call. A user switch to rbCorriere also clears
        /// a pickup point whose courier ID is "10". The null test covers calls made before
        /// lbPudoSpediz is set.
        /// </summary>
        private void rbCorrieri_checked(object sender, RoutedEventArgs e)
        {
            if (lbPudoSpediz != null) lbPudoSpediz.Tag = 0;
            if (rbCorriere.IsFocused)
            {
                if (App.MySettings.DatiPagamento.IDCourier == "10")
                {
                    resetPudo();
                }

            }
        }

        /// <summary>
        /// Choosing rbBanco always clears any pickup point.
        /// </summary>
        private void rbBanco_checked(object sender, RoutedEventArgs e)
        {
            resetPudo();
        }
    }
}
