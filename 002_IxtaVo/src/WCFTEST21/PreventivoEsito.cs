namespace IxtaVo.WCFTEST21 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PreventivoEsito", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class PreventivoEsito : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CodiceEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CreditoPrepagatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DataScadenzaPrepagatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescEsitoPromoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EsitoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormatiPreventivoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDTipoSpeseSpedizioneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ImportoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PrezzoNoScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PrezzoSiScontoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SpeseSpedizField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double TotRimborsoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double TotScontoField;
        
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
        public int CodiceEsitoPromo {
            get {
                return this.CodiceEsitoPromoField;
            }
            set {
                if ((this.CodiceEsitoPromoField.Equals(value) != true)) {
                    this.CodiceEsitoPromoField = value;
                    this.RaisePropertyChanged("CodiceEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CreditoPrepagato {
            get {
                return this.CreditoPrepagatoField;
            }
            set {
                if ((this.CreditoPrepagatoField.Equals(value) != true)) {
                    this.CreditoPrepagatoField = value;
                    this.RaisePropertyChanged("CreditoPrepagato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DataScadenzaPrepagato {
            get {
                return this.DataScadenzaPrepagatoField;
            }
            set {
                if ((this.DataScadenzaPrepagatoField.Equals(value) != true)) {
                    this.DataScadenzaPrepagatoField = value;
                    this.RaisePropertyChanged("DataScadenzaPrepagato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescEsitoPromo {
            get {
                return this.DescEsitoPromoField;
            }
            set {
                if ((object.ReferenceEquals(this.DescEsitoPromoField, value) != true)) {
                    this.DescEsitoPromoField = value;
                    this.RaisePropertyChanged("DescEsitoPromo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Esito {
            get {
                return this.EsitoField;
            }
            set {
                if ((object.ReferenceEquals(this.EsitoField, value) != true)) {
                    this.EsitoField = value;
                    this.RaisePropertyChanged("Esito");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FormatiPreventivo {
            get {
                return this.FormatiPreventivoField;
            }
            set {
                if ((object.ReferenceEquals(this.FormatiPreventivoField, value) != true)) {
                    this.FormatiPreventivoField = value;
                    this.RaisePropertyChanged("FormatiPreventivo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDTipoSpeseSpedizione {
            get {
                return this.IDTipoSpeseSpedizioneField;
            }
            set {
                if ((this.IDTipoSpeseSpedizioneField.Equals(value) != true)) {
                    this.IDTipoSpeseSpedizioneField = value;
                    this.RaisePropertyChanged("IDTipoSpeseSpedizione");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Importo {
            get {
                return this.ImportoField;
            }
            set {
                if ((this.ImportoField.Equals(value) != true)) {
                    this.ImportoField = value;
                    this.RaisePropertyChanged("Importo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PrezzoNoSconto {
            get {
                return this.PrezzoNoScontoField;
            }
            set {
                if ((this.PrezzoNoScontoField.Equals(value) != true)) {
                    this.PrezzoNoScontoField = value;
                    this.RaisePropertyChanged("PrezzoNoSconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PrezzoSiSconto {
            get {
                return this.PrezzoSiScontoField;
            }
            set {
                if ((this.PrezzoSiScontoField.Equals(value) != true)) {
                    this.PrezzoSiScontoField = value;
                    this.RaisePropertyChanged("PrezzoSiSconto");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SpeseSpediz {
            get {
                return this.SpeseSpedizField;
            }
            set {
                if ((this.SpeseSpedizField.Equals(value) != true)) {
                    this.SpeseSpedizField = value;
                    this.RaisePropertyChanged("SpeseSpediz");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotRimborso {
            get {
                return this.TotRimborsoField;
            }
            set {
                if ((this.TotRimborsoField.Equals(value) != true)) {
                    this.TotRimborsoField = value;
                    this.RaisePropertyChanged("TotRimborso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotSconto {
            get {
                return this.TotScontoField;
            }
            set {
                if ((this.TotScontoField.Equals(value) != true)) {
                    this.TotScontoField = value;
                    this.RaisePropertyChanged("TotSconto");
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
}
