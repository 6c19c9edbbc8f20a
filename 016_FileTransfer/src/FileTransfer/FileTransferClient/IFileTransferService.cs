namespace FileTransfer.FileTransferClient {
    using System;
    
    
    /// <summary>
    /// The configuration name (the endpoints' contract attribute in app.config) is the contract's
    /// assembly-qualified type name: Mono resolves that string as a type, and its fallback search
    /// of every loaded assembly fails once a WPF assembly is loaded.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FileTransfer.FileTransferClient.IFileTransferService, FileTransfer")]
    public interface IFileTransferService {
        
        // CODEGEN: Generating message contract since the wrapper name (RemoteFileInfo) of message RemoteFileInfo does not match the default value (UploadFile)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/UploadFile", ReplyAction="http://tempuri.org/IFileTransferService/UploadFileResponse")]
        FileTransferClient.UploadEsito UploadFile(FileTransferClient.RemoteFileInfo request);
        
        // CODEGEN: Generating message contract since the wrapper name (RemoteFileInfo_V2) of message RemoteFileInfo_V2 does not match the default value (UploadFile_V2)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/UploadFile_V2", ReplyAction="http://tempuri.org/IFileTransferService/UploadFile_V2Response")]
        FileTransferClient.UploadEsito UploadFile_V2(FileTransferClient.RemoteFileInfo_V2 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/Ciao", ReplyAction="http://tempuri.org/IFileTransferService/CiaoResponse")]
        string Ciao();
        
        // CODEGEN: Generating message contract since the wrapper name (DownloadRequest) of message DownloadRequest does not match the default value (DownloadFile)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/DownloadFile", ReplyAction="http://tempuri.org/IFileTransferService/DownloadFileResponse")]
        FileTransferClient.SyncFileInfo DownloadFile(FileTransferClient.DownloadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/DownloadCryptoFile", ReplyAction="http://tempuri.org/IFileTransferService/DownloadCryptoFileResponse")]
        FileTransferClient.SyncFileInfo DownloadCryptoFile(FileTransferClient.DownloadRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/GetListinoVersion", ReplyAction="http://tempuri.org/IFileTransferService/GetListinoVersionResponse")]
        int GetListinoVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/GetListinoGraficheVersion", ReplyAction="http://tempuri.org/IFileTransferService/GetListinoGraficheVersionResponse")]
        int GetListinoGraficheVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/GetComuniItaliaVersion", ReplyAction="http://tempuri.org/IFileTransferService/GetComuniItaliaVersionResponse")]
        int GetComuniItaliaVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/FileExists", ReplyAction="http://tempuri.org/IFileTransferService/FileExistsResponse")]
        FotoExistsEsito FileExists(int IDFoto, string User, string PasswordCrypt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/FileExists_V2", ReplyAction="http://tempuri.org/IFileTransferService/FileExists_V2Response")]
        FotoExistsEsito FileExists_V2(int IDFoto, string User, string PasswordCrypt, string AccountGoogle, string Nominativo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/GetDettOrdineFiles", ReplyAction="http://tempuri.org/IFileTransferService/GetDettOrdineFilesResponse")]
        FileTransferClient.DownloadFotoInfo[] GetDettOrdineFiles(int IDDettOrdine, string User, string PasswordCrypt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/GetDettOrdineFiles_V2", ReplyAction="http://tempuri.org/IFileTransferService/GetDettOrdineFiles_V2Response")]
        FileTransferClient.DownloadFotoInfo[] GetDettOrdineFiles_V2(int IDDettOrdine, string User, string PasswordCrypt, string AccountGoogle, string Nominativo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/Ping", ReplyAction="http://tempuri.org/IFileTransferService/PingResponse")]
        void Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/Versione", ReplyAction="http://tempuri.org/IFileTransferService/VersioneResponse")]
        string Versione();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/CheckFileExist", ReplyAction="http://tempuri.org/IFileTransferService/CheckFileExistResponse")]
        int CheckFileExist(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidthstring);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/CheckFileExistMD5", ReplyAction="http://tempuri.org/IFileTransferService/CheckFileExistMD5Response")]
        int CheckFileExistMD5(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidth, string MD5);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/CheckFileExistMD5_V2", ReplyAction="http://tempuri.org/IFileTransferService/CheckFileExistMD5_V2Response")]
        int CheckFileExistMD5_V2(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidth, string MD5, string AccountGoogle, string Nominativo);
    }
    
    /// <summary>
    /// The answer to an upload: the server ID of the stored photo or font.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadEsito", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadEsito {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int IDFoto;
        
        public UploadEsito() {
        }
        
        public UploadEsito(int IDFoto) {
            this.IDFoto = IDFoto;
        }
    }
    
    /// <summary>
    /// The answer to a download: the file type and length in the headers, the file itself as the
    /// streamed body.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SyncFileInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SyncFileInfo {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int FileType;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long Length;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
        
        public SyncFileInfo() {
        }
        
        public SyncFileInfo(int FileType, long Length, System.IO.Stream FileByteStream) {
            this.FileType = FileType;
            this.Length = Length;
            this.FileByteStream = FileByteStream;
        }
    }
}
