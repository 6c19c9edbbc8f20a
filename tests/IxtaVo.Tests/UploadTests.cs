/*
 * Walks through the upload handshake in the order the server expects: grant the connection, see
 * that the photo is unknown, register it to get an id, find it by that id, then close the send.
 * FotoExistDB gives 0 before registration and the new id after it.
 */
using IxtaVo.SolviMex;
using Xunit;

namespace IxtaVo.Tests
{
    [Collection("Jalretix")]
    public class UploadTests
    {
        [Fact]
        public void UploadHandshake_GrantsRegistersFindsAndClosesThePhoto()
        {
            DatiUtente utente = Utenti.Mario();
            SendIDPhoto foto = new SendIDPhoto { NomeFile = "mare_2026_001.jpg", Dimensione = 123456, PixelWidth = 3888, PixelHeight = 2592, Correzione = true, TipoInvio = 0 };

            EsitoConnectFTP connessione = Utility.RequestFTP(utente);
            Assert.Equal(1, connessione.iEsito);
            Assert.False(string.IsNullOrEmpty(connessione.Paramconnect));

            Assert.Equal(0, Utility.FotoExistDB(utente, foto));
            EsitoSendIDPhoto registrata = Utility.GetIDPhotoPy(utente, foto);
            Assert.Equal(1, registrata.iEsito);
            Assert.Equal(registrata.iIDFoto, Utility.FotoExistDB(utente, foto));
            Assert.True(Utility.ChiudiInvioFileFTP(utente, foto) >= 1);
        }
    }
}
