// Stand-in for the product's file service (FileService): the server side of the contract that
// 016_FileTransfer's proxy calls, with the wire names of that proxy (tempuri.org operations and
// message contracts, data contracts in the FileService namespace). Only the operations the
// program calls are served.
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace FileService
{
    [ServiceContract(Name = "IFileTransferService", Namespace = "http://tempuri.org/")]
    public interface IFileTransferService
    {
        [OperationContract]
        void Ping();

        [OperationContract]
        UploadEsito UploadFile_V2(RemoteFileInfo_V2 request);

        [OperationContract]
        int CheckFileExistMD5_V2(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidth, string MD5, string AccountGoogle, string Nominativo);

        [OperationContract]
        FotoExistsEsito FileExists_V2(int IDFoto, string User, string PasswordCrypt, string AccountGoogle, string Nominativo);

        [OperationContract]
        SyncFileInfo DownloadFile(DownloadRequest request);

        [OperationContract]
        DownloadFotoInfo[] GetDettOrdineFiles_V2(int IDDettOrdine, string User, string PasswordCrypt, string AccountGoogle, string Nominativo);

        [OperationContract]
        int GetListinoVersion();

        [OperationContract]
        int GetListinoGraficheVersion();

        [OperationContract]
        int GetComuniItaliaVersion();
    }

    [MessageContract(WrapperName = "RemoteFileInfo_V2", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RemoteFileInfo_V2
    {
        [MessageHeader(Namespace = "http://tempuri.org/")] public string AccountGoogle;
        [MessageHeader(Namespace = "http://tempuri.org/")] public bool Correzione;
        [MessageHeader(Namespace = "http://tempuri.org/")] public string FileName;
        [MessageHeader(Namespace = "http://tempuri.org/")] public string GUID;
        [MessageHeader(Namespace = "http://tempuri.org/")] public int IDFormato;
        [MessageHeader(Namespace = "http://tempuri.org/")] public long Length;
        [MessageHeader(Namespace = "http://tempuri.org/")] public string MD5;
        [MessageHeader(Namespace = "http://tempuri.org/")] public string Nominativo;
        [MessageHeader(Namespace = "http://tempuri.org/")] public int NumeroPagine;
        [MessageHeader(Namespace = "http://tempuri.org/")] public string Password;
        [MessageHeader(Namespace = "http://tempuri.org/")] public int PixelHeight;
        [MessageHeader(Namespace = "http://tempuri.org/")] public int PixelWidth;
        [MessageHeader(Namespace = "http://tempuri.org/")] public int TipoInvio;
        [MessageHeader(Namespace = "http://tempuri.org/")] public int TipologiaFile;
        [MessageHeader(Namespace = "http://tempuri.org/")] public string User;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public Stream FileByteStream;
    }

    [MessageContract(WrapperName = "UploadEsito", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class UploadEsito
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public int IDFoto;
    }

    [MessageContract(WrapperName = "DownloadRequest", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string AccountGoogle;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)] public bool DoZIP;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)] public int IDFile;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)] public string NomeFile;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 4)] public string Nominativo;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 5)] public string Password;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 6)] public int TipoFileDwnld;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 7)] public string User;
    }

    [MessageContract(WrapperName = "SyncFileInfo", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class SyncFileInfo
    {
        [MessageHeader(Namespace = "http://tempuri.org/")] public int FileType;
        [MessageHeader(Namespace = "http://tempuri.org/")] public long Length;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public Stream FileByteStream;
    }

    [DataContract]
    public class FotoExistsEsito
    {
        [DataMember] public int HeigthFoto;
        [DataMember] public bool IsFotoPresent;
        [DataMember] public int WidthFoto;
    }

    [DataContract]
    public class DownloadFotoInfo
    {
        [DataMember] public string Estensione;
        [DataMember] public int IDFoto;
    }
}
