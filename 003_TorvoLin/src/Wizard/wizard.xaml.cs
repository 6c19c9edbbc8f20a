/*
 * Runs a multi-page wizard window over an InfoWizard, whose WizardPages list holds each page's
 * control and optional step status. Loading sets the title and shows the first page, and rendering
 * plays the opening animation. Avanti and Indietro call the current page's matching hook, then
 * move through the pages. Pages reach the window through the static SetTasti and InfoComplete,
 * which find it via the page's WinParent. InfoComplete records the page's result, and once every
 * tracked step is done it closes a Facebook wizard; unloading clears all step status.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TorvoLin.Manager;


namespace TorvoLin.Wizard
{
    /// <summary>
    /// Interaction logic for wizard.xaml
    /// </summary>
    public partial class wizard : Window
    {
        /// <summary>
        /// Exposed through DialogResult; it stays OK unless Annulla sets it to No.
        /// </summary>
        private MessageBoxResult Result = MessageBoxResult.OK;
        private int currentIndex = 0;
        public InfoWizard Info;

        public MessageBoxResult DialogResult
        {
            set
            {
                this.Result = value;
            }
            get
            {
                return this.Result;
            }
        }

        public wizard(TorvoLin.Manager.InfoWizard Info)
        {
            InitializeComponent();
            this.Info = Info;
            infoBorder.Opacity = 0;
        }


        /// <summary>
        /// Does nothing when the page is not hosted in a wizard window, for example before it is
        /// attached to one.
        /// </summary>
        public static void SetTasti(IWizardControl control, bool avanti, bool indietro,bool annulla)
        {
            if (control.WinParent() is wizard)
                ((wizard)control.WinParent()).statoTasti(avanti, indietro,annulla);
        }
        //metodo di supporto per abilitare o disabilitare i pulsanti
        public void statoTasti(bool avanti, bool indietro,bool annulla)
        {
            btannulla.IsEnabled = annulla;
            btAvanti.IsEnabled = avanti;
            btindietro.IsEnabled = indietro;
        }

        //metodo di supporto per completare lo stadio nelle window con piu controlli wizard
        private void setStatusStep(FrameworkElement control, object o, bool stato)
        {
            // Pages are matched by reference to their control. A page with no StepInfo gets
            // nothing recorded, and only the first match is updated.
            foreach (IWizard w in Info.WizardPages)
            {
                if (w.Controllo == control)
                {
                    if (w.StepInfo == null)
                        break;
                    w.StepInfo.InfoStep = o;
                    w.StepInfo.Stato = stato;
                    break;
                }
            }
        }

        private bool WizardCompleted()
        {
            // Pages without StepInfo are skipped, so a list with no tracked steps counts as
            // complete.
            foreach (IWizard w in Info.WizardPages)
            {
                if(w.StepInfo!=null)
                if (w.StepInfo.Stato == false)
                {
                    return false;
                }
            }
            return true;
        }

        //metodo principale per controllare che siano stati completati tutti gli stadi
        private void InfoComplete(FrameworkElement control, object o)
        {


            // Only a Facebook wizard records step results; for other keys, the completion check
            // below still runs.
            switch (Info.Key)
            {
                case IKeyWizard.Facebook:

                    setStatusStep(control, o,true);

                    break;
                default:
                    break;
            }

            // When all steps are done, a Facebook wizard closes at once, without the closing
            // animation. Avanti is then enabled, which turns back on the Fine button that is
            // disabled on the last page.
            if (WizardCompleted())
            {
                switch (Info.Key)
                {
                    case IKeyWizard.Facebook:

                        Close();

                        break;
                    default:
                        break;
                }
                btAvanti.IsEnabled = true;
            }
        }

        public static void InfoComplete(IWizardControl control, object o)
        {
            if (control.WinParent() is wizard)
                ((wizard)control.WinParent()).InfoComplete((FrameworkElement)control, o);
        }


        //apro la finestra con l'animazione associata
        private void window_ContentRendered(object sender, EventArgs e)
        {
            Storyboard sb = (Storyboard)this.FindResource("OpenWindow");
            sb.Begin();
            // Only Annulla starts enabled; the first page enables Avanti through SetTasti when it
            // is ready.
            statoTasti(false, false, true);
        }


        //metodo di supporto per calcolare l'indice dove il controllo da caricare si trova
        private void goToPage(int direction)
        {
            // A direction of 1 moves forward and any other value moves back. At either end the
            // index stays the same and the buttons are left untouched.
            if (direction == 1)
            {
                if (currentIndex + 1 > Info.WizardPages.Count - 1)
                    return;
                currentIndex++;
            }
            else
            {
                if (currentIndex - 1 < 0)
                    return;
                currentIndex--;
            }


            // With four pages, going forward from index 2 reaches 3, the last page, so the button
            // reads Fine and stays disabled until a step completion enables it. Annulla is enabled
            // only on the first page.
            if (currentIndex == Info.WizardPages.Count - 1)
            {
                btAvanti.Content = "Fine";
                btAvanti.IsEnabled = false;
            }
            else
            {
                btAvanti.Content = "Avanti";
            }
            btannulla.IsEnabled = (currentIndex == 0);

            if (grContent.Child != Info.WizardPages[currentIndex].Controllo)
            {
                grContent.Child = Info.WizardPages[currentIndex].Controllo;
            }
        }

        //imposto il titolo e carico il primo controllo
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = Info.Titolo;
            grContent.Child = Info.WizardPages[currentIndex].Controllo;
        }

        //petodo per tornare indietro nel wizard
        private void indietro_Click(object sender, RoutedEventArgs e)
        {
            ((IWizardControl)grContent.Child).EseguiIndietro();
            goToPage(0);
        }

        //petodo per andare avanti nel wizard
        private void avanti_Click(object sender, RoutedEventArgs e)
        {

            ((IWizardControl)grContent.Child).EseguiAvanti();


            // The current page's EseguiAvanti has already run, so on the last page its work starts
            // before the closing storyboard plays; the window closes only when
            // Storyboard_Completed runs.
            if (btAvanti.Content.ToString() == "Fine")
            {
                Storyboard sb = (Storyboard)this.FindResource("CloseWindow");
                sb.Begin();
                return;
            }
            goToPage(1);

        }

        //metodo per chiudere la finestra dopo l'animazione
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            Close();
        }

        //metodo per cancellare il wizard
        private void annulla_Click(object sender, RoutedEventArgs e)
        {
            ((IWizardControl)grContent.Child).EseguiAnnulla();
            // The page's cancel hook runs first, then the result is marked No before the same
            // closing animation starts.
            Result = MessageBoxResult.No;
            Storyboard sb = (Storyboard)this.FindResource("CloseWindow");
            sb.Begin();
        }


        //consente lo spostamento del wizard
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void win_Unloaded(object sender, RoutedEventArgs e)
        {
            // Resetting every tracked step lets the same InfoWizard start again with all steps
            // incomplete.
            foreach (IWizard w in Info.WizardPages)
            {
                if (w.StepInfo != null)
                {
                    w.StepInfo.InfoStep = null;
                    w.StepInfo.Stato = false;
                }
            }
        }
    }
}
