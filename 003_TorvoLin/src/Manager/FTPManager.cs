/*
 * Uploads photo files over FTP after getting connection details from a remote service. Connect
 * must run first: it decrypts the connection string and the two save paths into static fields and
 * creates the shared FTP client that every upload uses. Each upload asks the service whether the
 * photo is already recorded and transfers it only if not. It then registers the new file to get
 * its id, and when endofsend is set it tells the service the send is closed. Every service call
 * sends the same user credentials read from App.MySettings.
 */
using CommonData;
using System;
using System.Windows;
using System.IO;

namespace TorvoLin.Manager
{
    public static class FTPManager
    {
        /// <summary>
        /// Connection parts set by Connect; the first three are passed to the FTP client.
        /// </summary>
        private static string[] Paramconnect = new string[3];
        private static string PathSave_Folder = "";
        private static string PathSave_Root = "";
        private static FTPClient ftpClient = null;
        /// <summary>
        /// Copies the current user's credentials into the service's own DatiUtente type and asks
        /// for connection data. The same pattern wraps every service call below.
        /// </summary>
        private static IxtaVo.SolviMex.EsitoConnectFTP RequestFTPConnect()
        {
            DatiUtente datiUtente = new DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle(),
            };
            IxtaVo.SolviMex.EsitoConnectFTP val = IxtaVo.Utility.RequestFTP(new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = datiUtente.IDUtente,
                User = datiUtente.User,
                Password = datiUtente.Password,
                EmailGoogle = datiUtente.EmailGoogle,
                NominativoGoogle = datiUtente.NominativoGoogle,
            });
            return val;
        }

        /// <summary>
        /// A non-negative iEsito means success. The decrypted connection string is split on
        /// underscores and needs at least three parts, otherwise indexing throws. On failure, the
        /// service's message is shown and the static fields are left as they were.
        /// </summary>
        public static bool Connect()
        {
            IxtaVo.SolviMex.EsitoConnectFTP esito = RequestFTPConnect();
            if (esito.iEsito >= 0)
            {
                string paramconnect = CryptManager.Decrypt(esito.Paramconnect, "<decryption-key>");
                PathSave_Folder = CryptManager.Decrypt(esito.PathSave_Folder, "<decryption-key>");
                PathSave_Root = CryptManager.Decrypt(esito.PathSave_Root, "<decryption-key>");

                Paramconnect = paramconnect.Split('_');
                ftpClient = new FTPClient(Paramconnect[0], Paramconnect[1], Paramconnect[2]);
                return true;
            }
            MessageBox.Show(esito.DescEsito);
            return false;
        }

        /// <summary>
        /// Tells the service that the send of datiPhoto is finished; callers here do not check the
        /// integer result.
        /// </summary>
        private static int ChiudiInvioFileFTP(IxtaVo.SolviMex.SendIDPhoto datiPhoto)
        {
            DatiUtente datiUtente = new DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle(),
                
            };

            int val = IxtaVo.Utility.ChiudiInvioFileFTP(new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = datiUtente.IDUtente,
                User = datiUtente.User,
                Password = datiUtente.Password,
                EmailGoogle = datiUtente.EmailGoogle,
                NominativoGoogle = datiUtente.NominativoGoogle
            }, datiPhoto);
            return val;
        }

        /// <summary>
        /// Registers an uploaded file. A negative iEsito is a failure described by DescEsito;
        /// otherwise iIDFoto holds the photo id.
        /// </summary>
        private static IxtaVo.SolviMex.EsitoSendIDPhoto GetIDPhoto(IxtaVo.SolviMex.SendIDPhoto datiPhoto)
        {
            DatiUtente datiUtente = new DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle(),

            };

            var val = IxtaVo.Utility.GetIDPhotoPy(new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = datiUtente.IDUtente,
                User = datiUtente.User,
                Password = datiUtente.Password,
                EmailGoogle = datiUtente.EmailGoogle,
                NominativoGoogle = datiUtente.NominativoGoogle
            }, datiPhoto);
            return val;
        }


        /// <summary>
        /// Zero means the photo is not recorded yet; the stream overload treats any other value as
        /// the existing photo's id.
        /// </summary>
        private static int FotoExistDB(IxtaVo.SolviMex.SendIDPhoto datiPhoto)
        {
            DatiUtente datiUtente = new DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle(),

            };
            var val = IxtaVo.Utility.FotoExistDB(new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = datiUtente.IDUtente,
                User = datiUtente.User,
                Password = datiUtente.Password,
                EmailGoogle = datiUtente.EmailGoogle,
                NominativoGoogle = datiUtente.NominativoGoogle
            }, datiPhoto);
            return val;
        }

        /// <summary>
        /// Single-file upload that never closes the send.
        /// </summary>
        public static void UploadFile(string filetoupload, ref int filetransfer)
        {
            UploadFile(filetoupload, false, ref filetransfer);
        }

        /// <summary>
        /// Opens the file only to read its length, and sends fixed pixel sizes of 3888 by 2592 with
        /// Correzione set. The length is cast to int, so it must fit in an int. An already recorded
        /// photo skips the upload. A failed transfer returns silently without closing the send,
        /// while a registration failure shows the message and closes the send.
        /// </summary>
        public static void UploadFile(string filetoupload, bool endofsend, ref int filetransfer)
        {
            long len = 0;
            FileStream fs =  new FileStream(filetoupload, FileMode.Open, FileAccess.Read);
            len = fs.Length;
            fs.Close();

            IxtaVo.SolviMex.SendIDPhoto photo = new IxtaVo.SolviMex.SendIDPhoto()
            {
                Correzione = true,
                Dimensione = (int)len,
                NomeFile = Path.GetFileName(filetoupload),
                PixelHeight = 2592,
                PixelWidth = 3888,
                TipoInvio = 0,
            };
            if (FotoExistDB(photo) == 0)
            {
                
                if (ftpClient.UploadFile(PathSave_Folder + "/" + Path.GetFileName(filetoupload), filetoupload, ref filetransfer, out len))
                {
                    photo.PathSave_Folder = PathSave_Folder;
                    photo.PathSave_Root = PathSave_Root;
                    var esito = GetIDPhoto(photo);

                    if (esito.iEsito < 0)
                    {
                        MessageBox.Show(esito.DescEsito);

                        ChiudiInvioFileFTP(photo);
                        return;
                    }

                    // On success, the new photo id is shown to the user.
                    MessageBox.Show(esito.iIDFoto.ToString());
                }
                else
                {
                    return;
                }
            }
            // Reached after a successful upload or when the photo was already recorded.
            if (endofsend)
                ChiudiInvioFileFTP(photo);
        }

        /// <summary>
        /// Uploads from a stream and returns the photo id. The result is positive for an existing
        /// or newly registered photo, 0 when registration fails (the send is then closed whatever
        /// endofsend says) and -1 when the FTP transfer fails. With ignoraidfoto, the existence
        /// check is skipped and the stream is always uploaded. fileTransfered is passed through to
        /// the client and also counts skipped files.
        /// </summary>
        public static int UploadFile(string filetoupload, bool endofsend, System.IO.Stream sm, System.Windows.Size sizeUpload, bool correzione, int tipoInvio, EventHandler<SendDataEventArgs> SendData, ref int fileTransfered, bool ignoraidfoto)
        {

            long len = sm.Length;
            

            IxtaVo.SolviMex.SendIDPhoto photo = new IxtaVo.SolviMex.SendIDPhoto()
            {
                Correzione = correzione,
                Dimensione = (int)len,
                NomeFile = Path.GetFileName(filetoupload),
                PixelHeight = (int)sizeUpload.Height,
                PixelWidth = (int)sizeUpload.Width,
                TipoInvio = tipoInvio,
            };
            int idfoto = 0;
            if (!ignoraidfoto)
            {
                idfoto = FotoExistDB(photo);
            }
            if (idfoto == 0)
            {
                
                // The SendData handler is added for this upload only and removed when it ends, so
                // later uploads report through their own handler alone.
                ftpClient.OnSendData += SendData;
                if (ftpClient.UploadFile(PathSave_Folder + "/" + Path.GetFileName(filetoupload), sm, ref fileTransfered, out len))
                {
                    ftpClient.OnSendData -= SendData;
                    photo.PathSave_Folder = PathSave_Folder;
                    photo.PathSave_Root = PathSave_Root;
                    var esito = GetIDPhoto(photo);

                    if (esito.iEsito < 0)
                    {
                        MessageBox.Show(esito.DescEsito);

                        ChiudiInvioFileFTP(photo);
                        return 0;
                    }

                    idfoto = esito.iIDFoto;
                }
                else
                {
                    ftpClient.OnSendData -= SendData;
                    return -1;
                }

            }
            else
            {
                // For an already recorded photo, the stream is closed here and the transfer
                // counter advances by one. SendData is called with a null sender and the whole
                // length as sent, so progress still reaches its total.
                sm.Close();
                sm.Dispose();
                fileTransfered += 1;
                if (SendData != null)
                    SendData(null, new SendDataEventArgs() { DimensioneFileInviata = (int)len, DimensioneFileTotale = (int)len });
            }
            // The paths are set again because an already recorded photo never passed through the
            // upload branch that sets them.
            if (endofsend)
            {
                photo.PathSave_Folder = PathSave_Folder;
                photo.PathSave_Root = PathSave_Root;
                ChiudiInvioFileFTP(photo);
            }
            return idfoto;
        }





    }
}
