/*
 * Logs the user in through the user manager in App.MySettings, either silently or with a login
 * dialog, and then refreshes the main window's notifications for the logged-in user. The short
 * overloads all end in the four-argument DoLogin. That method clears notifications, picks a path
 * and returns false only when the silent login gives zero or less or a login dialog is closed
 * without success. The notification refresh runs whenever IDUtenteCheck is positive, whatever the
 * returned value.
 */
using TorvoLin.Threading;

namespace TorvoLin.Manager
{
    public static class ComunicazioniUtility
    {
        public static bool DoLogin()
        {
            // Not silent; the "Accesso in corso" loading window is shown while stored credentials
            // are tried.
            return DoLogin(false, false);
        }
        public static bool DoLoginNoAccessoInCorso()
        {
            // Same as DoLogin() but without the loading window.
            return DoLogin(false, true);
        }
        public static bool DoLogin(bool SoloSilezioso, bool NonMostrareAccessoInCorso, bool segnalaerrore=true)
        {
            // Complete-data verification is always requested from this overload.
            return DoLogin(SoloSilezioso, NonMostrareAccessoInCorso,true, segnalaerrore);
        }
        public static bool DoLogin(bool SoloSilezioso, bool NonMostrareAccessoInCorso, bool VerificaDaticompleti, bool segnalaerrore)
        {
            // Notifications are cleared before any attempt, so they come back only through the
            // refresh at the end.
            App.h5Main.Notifiche.ResetNotifiche();
            bool DerfaultReturn = true;
            if (SoloSilezioso)
            {
                // Silent path: no window is shown, and success means the user manager's DoLogin
                // returned a positive value.
                DerfaultReturn =  App.MySettings.utenteManager.DoLogin(VerificaDaticompleti, segnalaerrore) > 0;
            }
            else
            {
                // When the user manager reports that data must be entered, the dialog is shown at
                // once, owned by the main window.
                if (App.MySettings.utenteManager.NeedInsertData())
                {
                    Login Logingestionale = new Login(VerificaDaticompleti) { Owner = App.h5Main };
                    bool? esito = Logingestionale.ShowDialog();
                    if (!esito.Value)
                    {
                        DerfaultReturn = false;
                    }
                }
                else
                {
                    Loading l = null;
                    if (!NonMostrareAccessoInCorso)
                    {
                        l = new Loading();
                        l.Show("Accesso in corso");
                    }
                    try
                    {
                        // Stored credentials are tried first; a result of zero or less falls back
                        // to the login dialog.
                        if (App.MySettings.utenteManager.DoLogin(false, true) <= 0)
                        {
                            if (l != null)
                            {
                                // The loading window is closed before the dialog opens so it is
                                // not left showing behind it.
                                l.Close();
                            }

                            Login Logingestionale = new Login(VerificaDaticompleti);
                            if (!Logingestionale.ShowDialog().Value)
                            {
                                DerfaultReturn = false;
                            }
                        }
                    }
                    finally
                    {
                        if (!NonMostrareAccessoInCorso)
                        {
                            l.Close();
                        }
                    }
                }
            }
            // Runs after every path, using whatever user identifier the user manager holds at this
            // point.
            if (App.MySettings.utenteManager.IDUtenteCheck > 0)
            {
                App.h5Main.Notifiche.AggiornaNotifiche(
                    IxtaVo.Utility.GetNotificheUtente(App.MySettings.utenteManager.IDUtenteCheck,
                    new IxtaVo.SolviMex.DatiUtente()
                    {
                        IDUtente=App.MySettings.utenteManager.IDUtenteCheck,
                        User= App.MySettings.utenteManager.GetUser(),
                        Password=App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle=App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle=App.MySettings.utenteManager.GetNominativoGoogle()
                    } 
                    )
                    );
            }
            return DerfaultReturn;
        }
    }
}
