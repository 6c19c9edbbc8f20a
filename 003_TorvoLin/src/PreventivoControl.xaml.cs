/*
 * Implements a WPF panel that asks for a number of copies (and, for physical books, a number of
 * pages), requests a price estimate for the selected product and shows the total. Show fills the
 * fields, stores the product in FormatoSelected and subscribes to
 * PreventivoManager.PreventivoVetrinaEnd. Preventivo_Click validates the input, logs in and calls
 * CalcolaPreventivoVetrina. The manager's end event then reaches PreventivoEnd, which clears the
 * busy indicator on the UI thread. Show must run before a click, because the click reads
 * FormatoSelected and isDoppiaPagina. Close_Click removes the subscription and raises OnClose.
 */
namespace TorvoLin
{
    using CommonData;
    using TorvoLin.Manager;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;
    /// <summary>
    /// Controllo per il calcolo del preventivo di un formato.
    /// </summary>
    public partial class PreventivoControl : UserControl
    {
        /// <summary>
        /// Product being quoted, set by Show; null until Show has run.
        /// </summary>
        private CalroBex.ProductInfo FormatoSelected;
        /// <summary>
        /// True when the page field counts double pages (min/max from NumeroPagine*), false when it
        /// counts single sides (NumeroFacciate*); set by Show only for LibroFisico.
        /// </summary>
        private bool isDoppiaPagina;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreventivoControl"/> class.
        /// </summary>
        public PreventivoControl()
        {
            InitializeComponent();
            // The panel stays hidden until Show makes it visible.
            bordPreventivo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Raised by Close_Click after the end-of-estimate subscription has been removed.
        /// </summary>
        public event EventHandler OnClose;
        /// <summary>
        /// Occurs when [preventivo click].
        /// </summary>
        public event EventHandler<EventArgsCopie> PreventivoClick;

        /// <summary>
        /// Shows the specified formato.
        /// </summary>
        /// <param name="Formato">The formato.</param>
        public void Show(CalroBex.ProductInfo Formato)
        {
            txtastIsDoppiePag.Visibility = Visibility.Hidden;
            txtIsDoppiePag.Visibility = Visibility.Hidden;
            if (Formato.ItemInfo.FormatoType == TipoFormato.Calendario)
            {
                tbtxtCopie.Text = "Numero stampe:";
            }
            else
            {
                tbtxtCopie.Text = "Numero copie:";
            }

            // Agenda prints keep the "copies" wording even when the type is Calendario, because
            // this check runs after the one above.
            if (Formato.Tags.Contains("StampeAgenda"))
            {
                tbtxtCopie.Text = "Numero copie:";
            }

            FormatoSelected = Formato;
            // Removed again in Close_Click; the handler forwards the manager's result to
            // PreventivoEnd.
            PreventivoManager.PreventivoVetrinaEnd += PreventivoManager_PreventivoVetrinaEnd;
            if (Formato.ItemInfo.FormatoType == TipoFormato.LibroFisico)
            {
                tbPagine.Text = Formato.NumeroFacciateOpzionali.ToString();

                // Double pages apply for the "fotografici" or "professionali" categories
                // (case-insensitive) or the prev_doppia_pag tag; the next line lets
                // prev_singola_pag override all of these.
                isDoppiaPagina = FormatoSelected.Tag0.ToLower() == "fotografici" || FormatoSelected.Tag0.ToLower() == "professionali" || FormatoSelected.Tags.Contains("prev_doppia_pag");
                isDoppiaPagina = isDoppiaPagina && !FormatoSelected.Tags.Contains("prev_singola_pag");
                if (isDoppiaPagina)
                {
                    txtastIsDoppiePag.Visibility = Visibility.Visible;
                    txtIsDoppiePag.Visibility = Visibility.Visible;
                    tbPagine.Text = Formato.NumeroPagineOpzionali.ToString();
                }

                // When optional pages equal total pages the count cannot change, so the page input
                // is disabled and hidden.
                if (Formato.NumeroPagineOpzionali == Formato.NumeroPagineTotali)
                {
                    tbPagine.IsEnabled = false;
                    gridPagine.Visibility = Visibility.Hidden;
                }
                else
                {
                    gridPagine.Visibility = Visibility.Visible;
                }
            }
            else
            {
                gridPagine.Visibility = Visibility.Hidden;
            }
            // The copies field starts at the minimum the format allows.
            tbCopie.Text = FormatoSelected.NodoFormato.NMinCopie.ToString();
            lbInfo.Text = "";
            tbPrezzo.Text = "";
            bordPreventivo.Visibility = Visibility.Visible;
        }

        private void PreventivoManager_PreventivoVetrinaEnd(object sender, Manager.EventArgsPreventivo e)
        {
            // A null event or a null Preventivo is reported as -1, which PreventivoEnd shows as an
            // error.
            if (e != null)
            {
                if (e.Preventivo != null)
                {
                    PreventivoEnd(e.Preventivo.PrezzoSiSconto);
                }
                else
                {
                    PreventivoEnd(-1);
                }
            }
            else
            {
                PreventivoEnd(-1);
            }
        }

        private void Preventivo_Click(object sender, RoutedEventArgs e)
        {
            int Copie;
            if (!int.TryParse(tbCopie.Text, out Copie))
            {
                lbInfo.Text = "Numero copie errate"; return;
            }
            // Copy rules run in order: multiple (not checked for agenda prints), step, then
            // minimum. Example: CopieMultiple 10 and 25 copies gives 25 % 10 = 5, so the click
            // stops with a message.
            if (FormatoSelected.ItemInfo.CopieMultiple > 0 && !FormatoSelected.Tags.Contains("StampeAgenda") && Copie % FormatoSelected.ItemInfo.CopieMultiple != 0)
            {
                lbInfo.Text = "Seleziona un numero di copie multiplo di " + FormatoSelected.ItemInfo.CopieMultiple.ToString(); return;
            }
            if (FormatoSelected.ItemInfo.CopieStep > 0 && Copie % FormatoSelected.ItemInfo.CopieStep != 0)
            {
                lbInfo.Text = "Seleziona un numero di copie multiplo di " + FormatoSelected.ItemInfo.CopieStep.ToString(); return;
            }
            if (Copie < FormatoSelected.NodoFormato.NMinCopie)
            {

                lbInfo.Text = "Il numero minimo di copie per questo formato è " + FormatoSelected.NodoFormato.NMinCopie.ToString(); return;
            }

            int Pagine = 0;
            if (FormatoSelected.ItemInfo.FormatoType == TipoFormato.LibroFisico)
            {
                if (!int.TryParse(tbPagine.Text, out Pagine))
                { lbInfo.Text = "Numero pagine errate"; return; }
                // Limits follow the unit chosen in Show: pages in double-page mode, sides
                // otherwise.
                int minPagine = isDoppiaPagina ? FormatoSelected.NumeroPagineOpzionali : FormatoSelected.NumeroFacciateOpzionali;
                int maxPagine = isDoppiaPagina ? FormatoSelected.NumeroPagineTotali : FormatoSelected.NumeroFacciateTotali;
                if (Pagine < minPagine) { lbInfo.Text = "Minimo " + minPagine.ToString() + " Pagine"; return; }
                if (Pagine > maxPagine) { lbInfo.Text = "Massimo " + maxPagine.ToString() + " Pagine"; return; }

                // In single-side mode with these first-page positions, the side count is halved
                // and truncated before it is sent, for example 41 becomes (int)20.5 = 20; a value
                // of 1 stays 1.
                if (!isDoppiaPagina && (FormatoSelected.ItemInfo.PosPrimaPagina == CalroBex.PosPrimaPagina.PaginaSingolaInCopertina || FormatoSelected.ItemInfo.PosPrimaPagina == CalroBex.PosPrimaPagina.CoperturaDoppia))
                {
                    if (Pagine > 1)
                    {
                        Pagine = (int)((Pagine) / 2.0);
                    }
                }
            }

            // For agenda prints the value sent as Pagine is replaced by CopieMultiple, whatever
            // the format type.
            if(FormatoSelected.ItemInfo.CopieMultiple > 0 && FormatoSelected.Tags.Contains("StampeAgenda"))
            {
                Pagine = FormatoSelected.ItemInfo.CopieMultiple;
            }

            tbPrezzo.Text = "";
            // When NeedInsertData is true, login happens on the UI thread through DoLogin and a
            // refused login returns before the busy indicator is set. Otherwise login runs on a
            // worker thread, and a failed login there calls PreventivoEnd with an error so the
            // indicator is cleared.
            if (App.MySettings.utenteManager.NeedInsertData())
            {
                if (!App.h5Main.DoLogin(true)) return;
                Behaviors101.BusyIndicatorBehavior.SetBusyState(gridAttesa, new Behaviors101.InfoProgress(true, false));
                PreventivoManager.CalcolaPreventivoVetrina(FormatoSelected.ItemInfo.IDFormato, Copie, Pagine, "");

            }
            else
            {
                Behaviors101.BusyIndicatorBehavior.SetBusyState(gridAttesa, new Behaviors101.InfoProgress(true, false));
                // Copie and Pagine are captured by the lambda, so the worker uses the values
                // validated above.
                System.Threading.ThreadPool.QueueUserWorkItem((callback) =>
                {
                    threadLbInfo("Accesso in corso. Attendere...");
                    if (ComunicazioniUtility.DoLogin(true, true, false, true))
                    {
                        threadLbInfo("Calcolo del preventivo. Attendere...");
                        PreventivoManager.CalcolaPreventivoVetrina(FormatoSelected.ItemInfo.IDFormato, Copie, Pagine, "");
                    }
                    else
                    {
                        PreventivoEnd(-1);
                    }
                });

            }
        }

        /// <summary>
        /// Queues the label update on the dispatcher, so it can be called from the worker thread as
        /// well as the UI thread.
        /// </summary>
        void threadLbInfo(string txt)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.lbInfo.Text = txt;
            }));
        }

        /// <summary>
        /// A negative amount means failure; zero or more is shown as a currency total using the
        /// current culture.
        /// </summary>
        public void PreventivoEnd(double PreventivoSiSconto)
        {
            // Queued before the action below at the same priority, so the label is cleared first
            // and then replaced by the error text when there is one.
            threadLbInfo("");
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                Behaviors101.BusyIndicatorBehavior.SetBusyState(gridAttesa, new Behaviors101.InfoProgress(false));
                if (PreventivoSiSconto >= 0)
                {
                    this.tbPrezzo.Text = "Totale: " + string.Format("{0:C}", PreventivoSiSconto);
                    this.lbInfo.Text = "";
                }
                else
                {
                    this.tbPrezzo.Text = "";
                    this.lbInfo.Text = "Errore nel calcolo del preventivo";
                }
            }));

        }

        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the close image behaves the same as the close button.
            Close_Click(sender, e);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Unsubscribing before OnClose stops later estimate results from updating a closed
            // panel.
            PreventivoManager.PreventivoVetrinaEnd -= PreventivoManager_PreventivoVetrinaEnd;
            if (OnClose != null) OnClose(this, new EventArgs());
        }


    }
}
