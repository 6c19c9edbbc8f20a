namespace IxtaVo.wcfcloud71tls12 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="YPromozioni2", Namespace="http://schemas.datacontract.org/2004/07/WcfJalretix")]
    [System.SerializableAttribute()]
    public class YPromozioni2 : IxtaVo.wcfcloud71tls12.YPromozioni {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CategoriaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DesTipoClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescWebField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDPartnerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NomePartnerField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Categoria {
            get {
                return this.CategoriaField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoriaField, value) != true)) {
                    this.CategoriaField = value;
                    this.RaisePropertyChanged("Categoria");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DesTipoClient {
            get {
                return this.DesTipoClientField;
            }
            set {
                if ((object.ReferenceEquals(this.DesTipoClientField, value) != true)) {
                    this.DesTipoClientField = value;
                    this.RaisePropertyChanged("DesTipoClient");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescWeb {
            get {
                return this.DescWebField;
            }
            set {
                if ((object.ReferenceEquals(this.DescWebField, value) != true)) {
                    this.DescWebField = value;
                    this.RaisePropertyChanged("DescWeb");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IDPartner {
            get {
                return this.IDPartnerField;
            }
            set {
                if ((this.IDPartnerField.Equals(value) != true)) {
                    this.IDPartnerField = value;
                    this.RaisePropertyChanged("IDPartner");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NomePartner {
            get {
                return this.NomePartnerField;
            }
            set {
                if ((object.ReferenceEquals(this.NomePartnerField, value) != true)) {
                    this.NomePartnerField = value;
                    this.RaisePropertyChanged("NomePartner");
                }
            }
        }
    }
}
