/*
 * Lets the user edit their own profile in a dialog window bound straight to the shared
 * App.MySettings.utenteManager object. The constructor makes that object the DataContext, and
 * Window_Loaded selects the country entry matching its IDNazione. The confirm handler forces every
 * bound TextBox to write into the manager, then checks six required fields. If they are filled, it
 * copies the selected XML country element into the manager and sends the profile through
 * IxtaVo.Utility.UpdateProfiloUtente, closing with DialogResult true only on a positive outcome.
 * NameValidator is a WPF validation rule that rejects null, empty or blank input.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per profiloutente.xaml
    /// </summary>
    public partial class profiloutente : Window
    {
        public profiloutente()
        {
            InitializeComponent();
            if (App.IsBrivobex)
            {
                logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
            }

            Owner = App.h5Main;
            user.Text = App.MySettings.utenteManager.GetUser();
            // Bindings in the XAML therefore read and write the same settings object that
            // Button_Click later checks and sends.
            DataContext = App.MySettings.utenteManager;
        }

        /// <summary>
        /// Scans the combo items in order, comparing each element's IDNazione attribute as text
        /// with the stored id. For example, with id 3 and items carrying "1" then "3", index
        /// reaches 1 and that entry is selected. With no match the selection is left unchanged.
        /// </summary>
        private void SetComboNazione()
        {
            try
            {
                int idnazine = App.MySettings.utenteManager.IDNazione;
                int index = 0;
                // Each item is expected to be an XmlElement; any other item, or a missing
                // attribute, throws and lands in the catch below.
                foreach (XmlElement val in cbNazione.Items)
                {
                    if (val.Attributes["IDNazione"].Value == idnazine.ToString())
                    {
                        cbNazione.SelectedIndex = index;
                        break;
                    }
                    index++;
                }

            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore in pagamentospedizione: " + ex.StackTrace);

            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            txtavviso.Visibility = Visibility.Hidden;

            // Get all fields (textboxes) from the window
            // For each TextBox, set it content as userdatasource so we can force an update of it

            foreach (FrameworkElement item in loginPanel.Children)
            {
                if (item is TextBox)
                {
                    var tb = item as TextBox;
                    // Turns a null Text into an empty string so the checks below treat null and
                    // empty alike.
                    if (string.IsNullOrEmpty(tb.Text)) tb.Text = string.Empty;

                    BindingExpression fe = tb.GetBindingExpression(TextBox.TextProperty);
                    if (fe != null)
                    {
                        // An empty box writes string.Empty into the bound property directly, then
                        // refreshes the box from it. This guarantees the required-field check sees
                        // an empty value rather than a stale one.
                        if (string.IsNullOrEmpty(tb.Text))
                        {
                            // The binding path is used directly as a property name on the data
                            // item, so only a plain one-level path resolves. For any other path
                            // GetProperty returns null and the ?. skips the write.
                            string propName = fe.ParentBinding?.Path?.Path;
                            fe.DataItem.GetType().GetProperty(propName)?.SetValue(fe.DataItem, string.Empty);
                            fe.UpdateTarget();
                        }
                        else
                        {
                            // Pushes the current text into the bound property immediately instead
                            // of waiting for the binding's own update trigger.
                            fe.UpdateSource();

                        }
                    }
                }
            }

            // All six fields must be non-empty. Otherwise the warning text is shown and nothing is
            // sent.
            if (string.IsNullOrEmpty(App.MySettings.utenteManager.NomeUtente) ||
                string.IsNullOrEmpty(App.MySettings.utenteManager.Cap) ||
                string.IsNullOrEmpty(App.MySettings.utenteManager.Indirizzo) ||
                string.IsNullOrEmpty(App.MySettings.utenteManager.Citta) ||
                string.IsNullOrEmpty(App.MySettings.utenteManager.Civico) ||
                string.IsNullOrEmpty(App.MySettings.utenteManager.Prov))
            {
                txtavviso.Visibility = Visibility.Visible;
                MessageBox.Show("Compila i campi obbligatori", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);

                return;
            }

            try
            {
                XmlElement item = (XmlElement)cbNazione.SelectionBoxItem;
                App.MySettings.utenteManager.Nazione = item.Attributes["Descrizione"].Value;
                // int.Parse throws on a non-numeric attribute; that exception is caught below and
                // shown to the user.
                App.MySettings.utenteManager.IDNazione = int.Parse(item.Attributes["IDNazione"].Value);
                var res = IxtaVo.Utility.UpdateProfiloUtente(App.MySettings.utenteManager.GetIDUtente(),
                                                      new IxtaVo.SolviMex.DatiUtente()
                                                      {
                                                          IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                                                          User = App.MySettings.utenteManager.GetUser(),
                                                          Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                                                          EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                                                          NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                                                      }
                                                      , App.MySettings.utenteManager.GetProfilo());
                // Any positive iEsito counts as success. Otherwise the sEsito text returned by the
                // call is shown and the window stays open.
                if (res.iEsito > 0)
                {
                    MessageBox.Show("Ho modificato il tuo profilo", "Informazioni", MessageBoxButton.OK, MessageBoxImage.Information);

                    DialogResult = true;
                }
                else
                    MessageBox.Show(res.sEsito, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore in profiloutente: " + ex.Message + " " + ex.StackTrace);
                MessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void tbUser_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Window_Loaded(object sender, EventArgs e)
        {
            SetComboNazione();
        }
    }

    /// <summary>
    /// Fails on null, and on any value whose text is empty after trimming. For example, "  " is
    /// rejected while " a " passes.
    /// </summary>
    public class NameValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
                return new ValidationResult(false, "Il campo non può essere vuoto.");

            if (value.ToString().Trim() == "")
                return new ValidationResult(false, "Il campo non può essere vuoto.");

            return ValidationResult.ValidResult;
        }
    }
}
