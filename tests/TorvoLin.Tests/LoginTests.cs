using System;
using System.Collections.Generic;
using System.Linq;
using IxtaVo.SolviMex;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// Sign-in and notifications: UtenteManager.DoLogin against the order service (the stand-in), and the notices
    /// ComunicazioniUtility asks for with the signed-in user's data. ComunicazioniUtility itself (App.MySettings, the Login
    /// window) and NotificheViewModel.AggiornaNotifiche (App's dispatcher) are WPF only.
    /// </summary>
    [Collection("Jalretix")]
    public class LoginTests : IDisposable
    {
        private readonly CartellaDati dati = new CartellaDati();

        public void Dispose()
        {
            dati.Dispose();
        }

        [Fact]
        public void SigningInKeepsTheProfileAndTheEncryptedPasswordForTheSilentSignIn()
        {
            UtenteManager utente = new UtenteManager();

            Assert.Equal(92, utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", ""));

            Assert.Equal(92, utente.GetIDUtente());
            Assert.Equal(92, utente.IDUtenteCheck);
            Assert.Equal("mario.rossi@example.com", utente.GetUser());
            Assert.Equal("S9U8oCBuI8z4XTgHsqcS1w==", utente.GetPasswordCrypt());
            Assert.Equal("pw-mario", utente.GetPassword());
            Assert.Equal("Mario Rossi", utente.NomeUtente);
            Assert.Equal("Milano", utente.Citta);
            Assert.Equal("20121", utente.Cap);
            Assert.Equal(17, utente.IDNazione);
            Assert.False(utente.NeedInsertData());
            // The silent sign-in of the start and of the order steps uses what was kept.
            Assert.Equal(92, utente.DoLogin(false, false));
        }

        [Fact]
        public void AWrongPasswordSignsNobodyInAndNothingStoredAsksForTheData()
        {
            UtenteManager utente = new UtenteManager();

            Assert.Equal(0, utente.DoLogin("mario.rossi@example.com", "sbagliata", false, false, "", ""));
            Assert.Equal(0, utente.IDUtenteCheck);
            Assert.True(utente.NeedInsertData());
            // Without stored credentials the silent sign-in does not call the service.
            Assert.Equal(0, utente.DoLogin(false, false));
        }

        [Fact]
        public void AnIncompleteProfileIsMinus50WhenTheOrderNeedsItElseTheUsersId()
        {
            UtenteManager perOrdine = new UtenteManager();
            UtenteManager semplice = new UtenteManager();

            Assert.Equal(-50, perOrdine.DoLogin("anna.bianchi@example.com", "pw-anna", true, false, "", ""));
            Assert.Equal(93, semplice.DoLogin("anna.bianchi@example.com", "pw-anna", false, false, "", ""));

            Assert.Equal(93, perOrdine.IDUtenteCheck);
            Assert.Equal(93, perOrdine.GetIDUtente());
            Assert.Equal("anna.bianchi@example.com", perOrdine.GetUser());
            Assert.Equal("uUUtH9AO5/E=", perOrdine.GetPasswordCrypt());
            // The e-mail kept for a profile to complete makes the silent sign-in go by e-mail (H_AuthenticateGoogle):
            // the order step then still asks for the profile.
            Assert.Equal("anna.bianchi@example.com", semplice.GetEmailGoogle());
            Assert.Equal(-50, semplice.DoLogin(true, false));
        }

        [Fact]
        public void AnAccountNotYetActiveIsMinus10OnceThenTheUsersId()
        {
            UtenteManager.NonChiedereAttivazione = false;
            UtenteManager utente = new UtenteManager();

            Assert.Equal(-10, utente.DoLogin("luca.verdi@example.com", "pw-luca", false, false, "", ""));
            // The activation request is asked once; later sign-ins go on with the account's id.
            Assert.Equal(94, utente.DoLogin("luca.verdi@example.com", "pw-luca", false, false, "", ""));
        }

        [Fact]
        public void AProfileUpdateKeepsWhatTheProfileDoesNotCarry()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            utente.Presso = "Studio Rossi";

            // As the profile window saves it.
            EsitoInfo esito = IxtaVo.Utility.UpdateProfiloUtente(utente.GetIDUtente(), new IxtaVo.SolviMex.DatiUtente
            {
                IDUtente = utente.GetIDUtente(),
                User = utente.GetUser(),
                Password = utente.GetPasswordCrypt(),
                EmailGoogle = utente.GetEmailGoogleCrypt(),
                NominativoGoogle = utente.GetNominativoGoogle()
            }, utente.GetProfilo());
            UtenteManager dopo = new UtenteManager();
            dopo.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");

            Assert.True(esito.iEsito > 0);
            Assert.Equal("Studio Rossi", dopo.Presso);
            Assert.Equal("mario.rossi@example.com", dopo.Email);
            Assert.Equal("Milano", dopo.Citta);
        }

        [Fact]
        public void TheSignedInUserGetsTheirNotices()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");

            // The request ComunicazioniUtility.DoLogin makes after a sign-in.
            List<Notifica> notifiche = IxtaVo.Utility.GetNotificheUtente(utente.IDUtenteCheck, new IxtaVo.SolviMex.DatiUtente
            {
                IDUtente = utente.IDUtenteCheck,
                User = utente.GetUser(),
                Password = utente.GetPasswordCrypt(),
                EmailGoogle = utente.GetEmailGoogleCrypt(),
                NominativoGoogle = utente.GetNominativoGoogle()
            });

            Assert.Equal(new[] { "Spedizione gratuita sopra 79 euro", "Il tuo fotolibro è pronto per la stampa" }, notifiche.Select(n => n.Descrizione));
        }
    }

    /// <summary>Sign-in while the order service goes away: its own stand-in, started and stopped here.</summary>
    [Collection("NoServer")]
    public class LoginWithoutServiceTests : IDisposable
    {
        private readonly CartellaDati dati = new CartellaDati();

        public void Dispose()
        {
            dati.Dispose();
        }

        [Fact]
        public void ASilentSignInWithTheServiceUnreachableKeepsTheSignedInUser()
        {
            UtenteManager utente = new UtenteManager();
            using (new JalretixFixture())
                Assert.Equal(92, utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", ""));

            Assert.Equal(92, utente.DoLogin(false, false));
            Assert.Equal(0, new UtenteManager().DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", ""));
        }
    }
}
