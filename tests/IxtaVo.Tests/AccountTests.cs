/*
 * Calls the account operations through the client against the server started by the shared
 * collection fixture, checking the returned profile and service version, the answer to a wrong
 * password, and a profile update. The server's state carries over between these tests, so each one
 * reads the profile it needs after changing it.
 */
using IxtaVo.SolviMex;
using Xunit;

namespace IxtaVo.Tests
{
    /// <summary>
    /// Tests in the "Jalretix" collection share one fixture, so the server is started once for all
    /// of them.
    /// </summary>
    [Collection("Jalretix")]
    public class AccountTests
    {
        private readonly JalretixFixture server;

        public AccountTests(JalretixFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void Authenticate_ReturnsTheProfileAndTheServiceVersion()
        {
            string errore, versione;
            AuthInfo ai = Utility.Authenticate("mario.rossi@example.com", Utenti.Mario().Password, out errore, out versione, "", "");

            Assert.Equal("", errore);
            Assert.Equal(92, ai.IDUtente);
            Assert.Equal(92, ai.iIDUtenteCheck);
            Assert.Equal("Milano", ai.Citta);
            // The service version is returned through the out parameter and is also kept in
            // CommonData.Utility.WCFVersion.
            Assert.Equal(server.Store.Versione, versione);
            Assert.Equal(server.Store.Versione, CommonData.Utility.WCFVersion);
        }

        [Fact]
        public void Authenticate_WrongPassword_IsRefused()
        {
            string errore, versione;
            AuthInfo ai = Utility.Authenticate("mario.rossi@example.com", "sbagliata", out errore, out versione, "", "");

            // A wrong password is not an error: the error text stays empty and both ids come back
            // as 0.
            Assert.Equal("", errore);
            Assert.Equal(0, ai.IDUtente);
            Assert.Equal(0, ai.iIDUtenteCheck);
        }

        [Fact]
        public void UpdateProfiloUtente_WithIncompleteProfileId_TakesTheCheckIdAndIsKept()
        {
            string errore, versione;
            AuthInfo profilo = Utility.Authenticate("anna.bianchi@example.com", Utenti.Anna().Password, out errore, out versione, "", "");
            profilo.Indirizzo = "Via Garibaldi";
            profilo.Civico = "5";
            profilo.Cap = "40121";
            profilo.Citta = "Bologna";
            profilo.Prov = "BO";
            // The negative id marks a profile still to complete, and the object is checked after
            // the call to see what was written back into it.
            DatiUtente dati = new DatiUtente { IDUtente = -50, User = "anna.bianchi@example.com", Password = Utenti.Anna().Password };

            // -50 (profile to complete) takes the id from iIDUtenteCheck, for the call and for datiUtente.
            EsitoInfo esito = Utility.UpdateProfiloUtente(-50, dati, profilo);

            Assert.Equal(1, esito.iEsito);
            // 93 is Anna's id in the server's data, so the call wrote it back into dati.
            Assert.Equal(93, dati.IDUtente);
            // Authenticating again shows that the update was stored, not just echoed.
            AuthInfo dopo = Utility.Authenticate("anna.bianchi@example.com", Utenti.Anna().Password, out errore, out versione, "", "");
            Assert.Equal("Bologna", dopo.Citta);
            Assert.Equal("Via Garibaldi", dopo.Indirizzo);
        }
    }
}
