/*
 * Runs the BRTPudoManager client calls against a PudoServer that each test starts on its own and
 * stops afterwards, then checks the codes, messages, point lists and log text that come back.
 * xUnit builds a new instance of the class for every test, so the constructor and Dispose bracket
 * each test with a fresh server. Most tests check the normal path through address, coordinate and
 * id searches. Two tests check the error paths: an empty result, and a server that is stopped part
 * way through the test. The last two tests check how opening hours and distances are turned into
 * display text.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading;
using BRTPudoSelect;
using BRTPudoServer;
using Xunit;

namespace BRTPudoSelect.Tests
{
    /// <summary>
    /// Each test starts the PUDO stand-in at the address App.config gives the client
    /// (appSettings BRTPudoBaseUrl) and stops it afterwards.
    /// </summary>
    public class BRTPudoManagerTests : IDisposable
    {
        private readonly PudoServer server;

        public BRTPudoManagerTests()
        {
            // Only the port is taken from the configured URL, so the server listens exactly where
            // the client sends its requests.
            server = new PudoServer(new Uri(ConfigurationManager.AppSettings["BRTPudoBaseUrl"]).Port);
            server.Start();
        }

        public void Dispose() { server.Stop(); }

        [Fact]
        public void CheckPudoServiceSeesAWorkingService()
        {
            // A result of 1 means the service answered. The stopped-server test below expects 0
            // from the same call.
            Assert.Equal(1, BRTPudoManager.CheckPudoService());
        }

        [Fact]
        public void AddressSearchGivesNearestPointsWithinKilometres()
        {
            // After town and postcode, the two numbers are a distance in kilometres and the
            // maximum number of points to return.
            var res = BRTPudoManager.GetPudosByAdress("trieste", "34131", 10, 10);

            Assert.Equal(200, res.Code);
            Assert.Equal("Success", res.Status);
            // Results come nearest first: IT34102 is listed before IT34101, and the next assertion
            // checks that its distance is no greater.
            Assert.Equal(new[] { "IT34102", "IT34101" }, res.Pudo.Select(p => p.PudoId));
            Assert.True(res.Pudo[0].DistanceFromPoint <= res.Pudo[1].DistanceFromPoint);
            // A successful search leaves the message log empty; the failure tests expect text in
            // it.
            Assert.Equal("", BRTPudoManager.GetLastMessageLog());
        }

        [Fact]
        public void AddressSearchSendsDistanceInMetresAndTheMaximumCount()
        {
            // San Nicola la Strada is about 2.4 km from Caserta's centre: outside 1 km, inside 10 km.
            var oneKm = BRTPudoManager.GetPudosByAdress("CASERTA", "81100", "IT", 1, 10);
            // This overload adds a street. With 10 km instead of 1 km, the point IT81003 in San
            // Nicola comes into range, so the list grows from 2 to 3 points.
            var tenKm = BRTPudoManager.GetPudosByAdress("CASERTA", "81100", "IT", "VIA ROMA 1", 10, 10);
            // The same 10 km search with a maximum count of 2 cuts the three points down to two.
            var two = BRTPudoManager.GetPudosByAdress("CASERTA", "81100", "IT", "VIA ROMA 1", "IT", 10, 2, "", "");

            Assert.Equal(2, oneKm.Pudo.Count);
            Assert.Contains(tenKm.Pudo, p => p.PudoId == "IT81003");
            Assert.Equal(3, tenKm.Pudo.Count);
            Assert.Equal(2, two.Pudo.Count);
        }

        [Fact]
        public void GeolocationSearchFindsPointsAroundTheCoordinates()
        {
            var res = BRTPudoManager.GetPudosByGeolocation("45.4765", "9.1875", 5, 5);

            Assert.Equal(200, res.Code);
            var point = Assert.Single(res.Pudo);
            Assert.Equal("IT20101", point.PudoId);
            Assert.Equal("MILANO", point.Town);
        }

        [Fact]
        public void PudoIdSearchGivesThatPointsDetails()
        {
            // The id is sent in lower case and still finds IT81001.
            var res = BRTPudoManager.GetPudosByPudoID("it81001");

            Assert.Equal(200, res.Code);
            var point = Assert.Single(res.Pudo);
            Assert.Equal("TABACCHERIA CENTRALE", point.PointName);
            Assert.Equal("VIA ROMA", point.Street);
            // The 11 entries are separate morning and afternoon slots, not days. The hours test
            // below folds them into 6 days.
            Assert.Equal(11, point.Hours.Count);
        }

        [Fact]
        public void EmptyListGivesCodeMinus400()
        {
            var res = BRTPudoManager.GetPudosByAdress("AOSTA", "11100", 10, 10);

            // An empty search gives code -400 and the message shown, with an empty list rather
            // than null. A failed connection gives null instead (see the next test).
            Assert.Equal(-400, res.Code);
            Assert.Equal("La richiesta non ha prodotto risultati", res.Message);
            Assert.Empty(res.Pudo);
            Assert.NotEqual("", BRTPudoManager.GetLastMessageLog());
        }

        [Fact]
        public void ServerThatIsNotThereGivesCodeMinus200()
        {
            // Stopping the server inside the test makes the connection fail, so the client takes
            // its error path.
            server.Stop();

            var res = BRTPudoManager.GetPudosByPudoID("IT81001");

            Assert.Equal(-200, res.Code);
            Assert.Equal("Errore nella ricerca del Pudo", res.Message);
            Assert.Null(res.Pudo);
            Assert.NotEqual("", BRTPudoManager.GetLastMessageLog());
            // With the server gone, the health check reports 0 instead of 1.
            Assert.Equal(0, BRTPudoManager.CheckPudoService());
        }

        [Fact]
        public void HoursAreMergedIntoOneItalianLinePerDay()
        {
            var point = BRTPudoManager.GetPudosByPudoID("IT81001").Pudo[0];

            var days = point.HoursDistinct;

            // HoursDistinct merges the 11 slots into one entry per day, Monday to Saturday.
            // Saturday has only its morning slot, which is why its text ends with the two-space
            // separator and nothing after it.
            Assert.Equal(6, days.Count);
            Assert.Equal("Lunedì: 08:30-12:30  15:30-19:30", days[0].DesOpenTime());
            Assert.Equal("Sabato: 08:30-12:30  ", days[5].DesOpenTime());
            Assert.Equal("MATTINA", point.Hours[0].DayTime);
            Assert.Equal("Lunedì mattina aperto dalle 08:30 alle 12:30", point.Hours[0].ToString());
            Assert.Equal("POMERIGGIO", point.Hours[1].DayTime);
        }

        [Fact]
        public void DistanceIsShownInKilometresAboveOneKm()
        {
            var old = Thread.CurrentThread.CurrentCulture;
            // The culture is fixed so the decimal point and the thousands separator are
            // predictable. The finally block puts back the thread's previous culture, so later
            // tests on the same thread are not affected.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // 2345 m becomes "2.3 Km", with one decimal. Exactly 1000 m stays in metres as
                // "1,000 m", so only distances above 1000 m switch to kilometres. Distanza gives
                // the same text as Distance().
                Assert.Equal("2.3 Km", new PUSPudoPoint { DistanceFromPoint = 2345 }.Distance());
                Assert.Equal("1,000 m", new PUSPudoPoint { DistanceFromPoint = 1000 }.Distance());
                Assert.Equal("850 m", new PUSPudoPoint { DistanceFromPoint = 850 }.Distanza);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }
    }
}
