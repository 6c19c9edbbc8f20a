/*
 * Checks how the client fails when no endpoint answers: the factory throws when called without a
 * name, returns null with error text for a named endpoint, and the helper calls return their
 * failure values. The "NoServer" collection has no fixture, so the server of the "Jalretix"
 * collection is not running.
 */
using System;
using System.ServiceModel;
using IxtaVo.SolviMex;
using Xunit;

namespace IxtaVo.Tests
{
    /// <summary>No stand-in runs for these: no endpoint of App.config answers.</summary>
    [Collection("NoServer")]
    public class NoEndpointTests
    {
        public NoEndpointTests()
        {
            // Called as the Jalretix fixture also does before any client is created.
            MonoPresentationCore.Ensure();
        }

        [Fact]
        public void Factory_WhenNoEndpointAnswers_FailsWithTheConnectionError()
        {
            string errore;

            // Without an endpoint name the connection error escapes as a CommunicationException,
            // and no service version is recorded.
            Assert.ThrowsAny<CommunicationException>(() => WcfJalretixFactory.GetWcfJalretixService(true, out errore));
            Assert.Equal("", CommonData.Utility.WCFVersion);
        }

        [Fact]
        public void Factory_NamedEndpointThatDoesNotAnswer_ReturnsNullWithTheError()
        {
            string errore;

            // With a named endpoint the same failure is caught: null client, non-empty error.
            WcfJalretixClient client = WcfJalretixFactory.GetWcfJalretixService(true, out errore, JalretixFixture.DeadEndpoint);

            Assert.Null(client);
            Assert.NotEqual("", errore);
        }

        [Fact]
        public void Authenticate_WhenNoEndpointAnswers_ReturnsAnEmptyProfileAndAnError()
        {
            string errore, versione;

            // Authenticate catches the failure: empty profile, error text, and "accesso negato" in
            // place of the version.
            AuthInfo ai = Utility.Authenticate("mario.rossi@example.com", Utenti.Mario().Password, out errore, out versione, "", "");

            Assert.Equal(0, ai.IDUtente);
            Assert.NotEqual("", errore);
            Assert.Equal("accesso negato", versione);
        }

        [Fact]
        public void ClientCalls_WhenNoEndpointAnswers_ReturnTheirFailureValues()
        {
            // Each helper has its own failure value: null lists, and a promotion result with
            // IDFormato -1 and a description.
            Assert.Null(Utility.GetNotificheUtente(92, Utenti.Mario()));
            Assert.Null(Utility.GetTessiles(3001));
            EsitoPromozione promo = Utility.AttivaPromozione(92, "PRM0000001", "K7Q2", Utenti.Mario());
            Assert.Equal(-1, promo.IDFormato);
            Assert.False(string.IsNullOrEmpty(promo.DescEsitoPromo));
        }
    }
}
