/*
 * Looks up and shows the shipping date for a format. ChekDataSpedizione hides the info border,
 * clears the date, marks gridAttesa busy and starts an asynchronous request. The completion
 * handler then clears the busy state and shows the date only when the result has a positive
 * iIDGruppo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Behaviors101;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per DataMaxSpedizioneControl.xaml
    /// </summary>
    public partial class DataMaxSpedizioneControl : UserControl
    {

        public DataMaxSpedizioneControl()
        {
            InitializeComponent();
        }


        public void ChekDataSpedizione(int IDFormato)
        {
            // Reset first so a date from an earlier call is not shown while this request runs or
            // if it returns nothing.
            brdInfo.Visibility = Visibility.Collapsed;
            DataSpedizione.Text = "";

            BusyIndicatorBehavior.SetBusyState(gridAttesa, new InfoProgress(true, false));

            IxtaVo.Utility.ChekDataSpedizioneAsync(IDFormato, new EventHandler<IxtaVo.SolviMex.GetInfoDataSpedizioneFormatoCompletedEventArgs>(Ws_GetInfoDataSpedizioneFormatoCompleted), "");


        }
        private void Ws_GetInfoDataSpedizioneFormatoCompleted(object sender, IxtaVo.SolviMex.GetInfoDataSpedizioneFormatoCompletedEventArgs e)
        {
            // Cleared before any result check, so the busy indicator stops even for null or
            // failing results.
            BusyIndicatorBehavior.SetBusyState(gridAttesa, new InfoProgress(false));

            try
            {
                if (e.Result != null)
                {
                    if (e.Result != null && e.Result.iIDGruppo > 0)
                    {
                        // Day description, one space, then the date in the current culture's short
                        // date format.
                        DataSpedizione.Text = e.Result.DesGiornoCasa + " " + e.Result.DataFuturaCasa.ToShortDateString();
                        brdInfo.Visibility = Visibility.Visible;
                    }
                }
            }
            catch
            {
                // On any exception while reading the result, fall back to the same cleared state
                // set before the request.
                brdInfo.Visibility = Visibility.Collapsed;
                DataSpedizione.Text = "";
            }

        }
    }
}
