namespace FileTransfer.FileTransferClient {
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FotoExistsEsito", Namespace="http://schemas.datacontract.org/2004/07/FileService")]
    [System.SerializableAttribute()]
    public class FotoExistsEsito : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int HeigthFotoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsFotoPresentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WidthFotoField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int HeigthFoto {
            get {
                return this.HeigthFotoField;
            }
            set {
                if ((this.HeigthFotoField.Equals(value) != true)) {
                    this.HeigthFotoField = value;
                    this.RaisePropertyChanged("HeigthFoto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsFotoPresent {
            get {
                return this.IsFotoPresentField;
            }
            set {
                if ((this.IsFotoPresentField.Equals(value) != true)) {
                    this.IsFotoPresentField = value;
                    this.RaisePropertyChanged("IsFotoPresent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WidthFoto {
            get {
                return this.WidthFotoField;
            }
            set {
                if ((this.WidthFotoField.Equals(value) != true)) {
                    this.WidthFotoField = value;
                    this.RaisePropertyChanged("WidthFoto");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DownloadFotoInfo", Namespace="http://schemas.datacontract.org/2004/07/FileService")]
    [System.SerializableAttribute()]
    public class DownloadFotoInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EstensioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDFotoField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Estensione {
            get {
                return this.EstensioneField;
            }
            set {
                if ((object.ReferenceEquals(this.EstensioneField, value) != true)) {
                    this.EstensioneField = value;
                    this.RaisePropertyChanged("Estensione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDFoto {
            get {
                return this.IDFotoField;
            }
            set {
                if ((this.IDFotoField.Equals(value) != true)) {
                    this.IDFotoField = value;
                    this.RaisePropertyChanged("IDFoto");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }


    /// <summary>
    /// The request message containing the stream of the uploaded data.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RemoteFileInfo", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RemoteFileInfo {
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public bool Correzione;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string GUID;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int IDFormato;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long Length;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string MD5;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int NumeroPagine;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string Password;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int PixelHeight;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int PixelWidth;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int TipoInvio;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int TipologiaFile;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string User;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
        
        /// <summary>
        /// The request message containing the stream of the uploaded data.
        /// </summary>
        public RemoteFileInfo() {
        }
        /// <summary>
        /// The request message containing the stream of the uploaded data.
        /// </summary>
        public RemoteFileInfo(bool Correzione, string FileName, string GUID, int IDFormato, long Length, string MD5, int NumeroPagine, string Password, int PixelHeight, int PixelWidth, int TipoInvio, int TipologiaFile, string User, System.IO.Stream FileByteStream) {
            this.Correzione = Correzione;
            this.FileName = FileName;
            this.GUID = GUID;
            this.IDFormato = IDFormato;
            this.Length = Length;
            this.MD5 = MD5;
            this.NumeroPagine = NumeroPagine;
            this.Password = Password;
            this.PixelHeight = PixelHeight;
            this.PixelWidth = PixelWidth;
            this.TipoInvio = TipoInvio;
            this.TipologiaFile = TipologiaFile;
            this.User = User;
            this.FileByteStream = FileByteStream;
        }
    }
    
    /// <summary>
    /// The request message containing the stream of the uploaded data.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "RemoteFileInfo_V2", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class RemoteFileInfo_V2 {
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string AccountGoogle;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public bool Correzione;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string GUID;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int IDFormato;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long Length;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string MD5;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string Nominativo;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int NumeroPagine;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string Password;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int PixelHeight;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int PixelWidth;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int TipoInvio;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int TipologiaFile;
        
        [global::System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string User;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
        
        /// <summary>
        /// The request message containing the stream of the uploaded data.
        /// </summary>
        public RemoteFileInfo_V2() {
        }
        /// <summary>
        /// The request message containing the stream of the uploaded data.
        /// </summary>
        public RemoteFileInfo_V2(string AccountGoogle, bool Correzione, string FileName, string GUID, int IDFormato, long Length, string MD5, string Nominativo, int NumeroPagine, string Password, int PixelHeight, int PixelWidth, int TipoInvio, int TipologiaFile, string User, System.IO.Stream FileByteStream) {
            this.AccountGoogle = AccountGoogle;
            this.Correzione = Correzione;
            this.FileName = FileName;
            this.GUID = GUID;
            this.IDFormato = IDFormato;
            this.Length = Length;
            this.MD5 = MD5;
            this.Nominativo = Nominativo;
            this.NumeroPagine = NumeroPagine;
            this.Password = Password;
            this.PixelHeight = PixelHeight;
            this.PixelWidth = PixelWidth;
            this.TipoInvio = TipoInvio;
            this.TipologiaFile = TipologiaFile;
            this.User = User;
            this.FileByteStream = FileByteStream;
        }
    }


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "DownloadRequest", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadRequest {
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string AccountGoogle;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public bool DoZIP;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int IDFile;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string NomeFile;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string Nominativo;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string Password;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public int TipoFileDwnld;
        
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string User;
        
        public DownloadRequest() {
        }
        public DownloadRequest(string AccountGoogle, bool DoZIP, int IDFile, string NomeFile, string Nominativo, string Password, int TipoFileDwnld, string User) {
            this.AccountGoogle = AccountGoogle;
            this.DoZIP = DoZIP;
            this.IDFile = IDFile;
            this.NomeFile = NomeFile;
            this.Nominativo = Nominativo;
            this.Password = Password;
            this.TipoFileDwnld = TipoFileDwnld;
            this.User = User;
        }
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FileTransferServiceClient : System.ServiceModel.ClientBase< IFileTransferService>, IFileTransferService {
        
        public FileTransferServiceClient() {
        }
        
        public FileTransferServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FileTransferServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileTransferServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileTransferServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        FileTransferClient.UploadEsito FileTransferClient.IFileTransferService.UploadFile(FileTransferClient.RemoteFileInfo request) {
            return base.Channel.UploadFile(request);
        }
        
        public int UploadFile(bool Correzione, string FileName, string GUID, int IDFormato, long Length, string MD5, int NumeroPagine, string Password, int PixelHeight, int PixelWidth, int TipoInvio, int TipologiaFile, string User, System.IO.Stream FileByteStream) {
            FileTransferClient.RemoteFileInfo inValue = new FileTransferClient.RemoteFileInfo();
            inValue.Correzione = Correzione;
            inValue.FileName = FileName;
            inValue.GUID = GUID;
            inValue.IDFormato = IDFormato;
            inValue.Length = Length;
            inValue.MD5 = MD5;
            inValue.NumeroPagine = NumeroPagine;
            inValue.Password = Password;
            inValue.PixelHeight = PixelHeight;
            inValue.PixelWidth = PixelWidth;
            inValue.TipoInvio = TipoInvio;
            inValue.TipologiaFile = TipologiaFile;
            inValue.User = User;
            inValue.FileByteStream = FileByteStream;
            return ((FileTransferClient.IFileTransferService)(this)).UploadFile(inValue).IDFoto;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        FileTransferClient.UploadEsito FileTransferClient.IFileTransferService.UploadFile_V2(FileTransferClient.RemoteFileInfo_V2 request) {
            return base.Channel.UploadFile_V2(request);
        }
        
        public int UploadFile_V2(string AccountGoogle, bool Correzione, string FileName, string GUID, int IDFormato, long Length, string MD5, string Nominativo, int NumeroPagine, string Password, int PixelHeight, int PixelWidth, int TipoInvio, int TipologiaFile, string User, System.IO.Stream FileByteStream) {
            FileTransferClient.RemoteFileInfo_V2 inValue = new FileTransferClient.RemoteFileInfo_V2();
            inValue.AccountGoogle = AccountGoogle;
            inValue.Correzione = Correzione;
            inValue.FileName = FileName;
            inValue.GUID = GUID;
            inValue.IDFormato = IDFormato;
            inValue.Length = Length;
            inValue.MD5 = MD5;
            inValue.Nominativo = Nominativo;
            inValue.NumeroPagine = NumeroPagine;
            inValue.Password = Password;
            inValue.PixelHeight = PixelHeight;
            inValue.PixelWidth = PixelWidth;
            inValue.TipoInvio = TipoInvio;
            inValue.TipologiaFile = TipologiaFile;
            inValue.User = User;
            inValue.FileByteStream = FileByteStream;
            return ((FileTransferClient.IFileTransferService)(this)).UploadFile_V2(inValue).IDFoto;
        }
        
        public string Ciao() {
            return base.Channel.Ciao();
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        FileTransferClient.SyncFileInfo FileTransferClient.IFileTransferService.DownloadFile(FileTransferClient.DownloadRequest request) {
            return base.Channel.DownloadFile(request);
        }
        
        public int DownloadFile(string AccountGoogle, bool DoZIP, int IDFile, string NomeFile, string Nominativo, string Password, int TipoFileDwnld, string User, out long Length, out System.IO.Stream FileByteStream) {
            FileTransferClient.DownloadRequest inValue = new FileTransferClient.DownloadRequest();
            inValue.AccountGoogle = AccountGoogle;
            inValue.DoZIP = DoZIP;
            inValue.IDFile = IDFile;
            inValue.NomeFile = NomeFile;
            inValue.Nominativo = Nominativo;
            inValue.Password = Password;
            inValue.TipoFileDwnld = TipoFileDwnld;
            inValue.User = User;
            FileTransferClient.SyncFileInfo retVal = ((FileTransferClient.IFileTransferService)(this)).DownloadFile(inValue);
            Length = retVal.Length;
            FileByteStream = retVal.FileByteStream;
            return retVal.FileType;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        FileTransferClient.SyncFileInfo FileTransferClient.IFileTransferService.DownloadCryptoFile(FileTransferClient.DownloadRequest request) {
            return base.Channel.DownloadCryptoFile(request);
        }
        
        public int DownloadCryptoFile(string AccountGoogle, bool DoZIP, int IDFile, string NomeFile, string Nominativo, string Password, int TipoFileDwnld, string User, out long Length, out System.IO.Stream FileByteStream) {
            FileTransferClient.DownloadRequest inValue = new FileTransferClient.DownloadRequest();
            inValue.AccountGoogle = AccountGoogle;
            inValue.DoZIP = DoZIP;
            inValue.IDFile = IDFile;
            inValue.NomeFile = NomeFile;
            inValue.Nominativo = Nominativo;
            inValue.Password = Password;
            inValue.TipoFileDwnld = TipoFileDwnld;
            inValue.User = User;
            FileTransferClient.SyncFileInfo retVal = ((FileTransferClient.IFileTransferService)(this)).DownloadCryptoFile(inValue);
            Length = retVal.Length;
            FileByteStream = retVal.FileByteStream;
            return retVal.FileType;
        }
        
        public int GetListinoVersion() {
            return base.Channel.GetListinoVersion();
        }
        
        public int GetListinoGraficheVersion() {
            return base.Channel.GetListinoGraficheVersion();
        }
        
        public int GetComuniItaliaVersion() {
            return base.Channel.GetComuniItaliaVersion();
        }
        
        public FotoExistsEsito FileExists(int IDFoto, string User, string PasswordCrypt) {
            return base.Channel.FileExists(IDFoto, User, PasswordCrypt);
        }
        
        public FotoExistsEsito FileExists_V2(int IDFoto, string User, string PasswordCrypt, string AccountGoogle, string Nominativo) {
            return base.Channel.FileExists_V2(IDFoto, User, PasswordCrypt, AccountGoogle, Nominativo);
        }
        
        public FileTransferClient.DownloadFotoInfo[] GetDettOrdineFiles(int IDDettOrdine, string User, string PasswordCrypt) {
            return base.Channel.GetDettOrdineFiles(IDDettOrdine, User, PasswordCrypt);
        }
        
        public FileTransferClient.DownloadFotoInfo[] GetDettOrdineFiles_V2(int IDDettOrdine, string User, string PasswordCrypt, string AccountGoogle, string Nominativo) {
            return base.Channel.GetDettOrdineFiles_V2(IDDettOrdine, User, PasswordCrypt, AccountGoogle, Nominativo);
        }
        
        public void Ping() {
            base.Channel.Ping();
        }
        
        public string Versione() {
            return base.Channel.Versione();
        }
        
        public int CheckFileExist(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidthstring) {
            return base.Channel.CheckFileExist(User, Password, FileName, Dimensione, PixelHeight, PixelWidthstring);
        }
        
        public int CheckFileExistMD5(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidth, string MD5) {
            return base.Channel.CheckFileExistMD5(User, Password, FileName, Dimensione, PixelHeight, PixelWidth, MD5);
        }
        
        public int CheckFileExistMD5_V2(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidth, string MD5, string AccountGoogle, string Nominativo) {
            return base.Channel.CheckFileExistMD5_V2(User, Password, FileName, Dimensione, PixelHeight, PixelWidth, MD5, AccountGoogle, Nominativo);
        }
    }
}
