/*
 * Holds an entered promo code together with its description, an outcome text and a three-state
 * applicability flag. Every setter raises PropertyChanged, so bindings follow each change. Setting
 * the code also notifies PromoExist, which is derived from it. Clear goes through the setters, so
 * listeners see every value return to its initial state.
 */
using System.ComponentModel;
namespace TorvoLin.Manager
{
    public class CodicePromoAttivato : INotifyPropertyChanged
    {
        private string codicePromo = "";
        private string descPromo = "";
        private string descEsitoPromo = "";
        private bool? isPromoApplicabile = null;


        public string CodicePromo
        {
            get { return codicePromo; }
            set
            {
                codicePromo = value;
                RaisePropertyChangedEvent("CodicePromo");
                RaisePropertyChangedEvent("PromoExist");
            }
        }
        public string DescPromo
        {
            get { return descPromo; }
            set
            {
                descPromo = value;
                RaisePropertyChangedEvent("DescPromo");
            }
        }
        public string DescEsitoPromo
        {
            get { return descEsitoPromo; }
            set
            {
                descEsitoPromo = value;
                RaisePropertyChangedEvent("DescEsitoPromo");
            }
        }
        /// <summary>
        /// null is the initial and cleared state, and it is kept apart from false. XmlIgnore leaves
        /// it out of saved XML, so it reads null after a load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool? IsPromoApplicabile
        {
            get { return isPromoApplicabile; }
            set
            {
                isPromoApplicabile = value;
                RaisePropertyChangedEvent("IsPromoApplicabile");
            }
        }


        public bool PromoExist
        {
            // Only the empty string counts as no code, so a CodicePromo set to null reads as
            // existing.
            get { return codicePromo != ""; }
        }


        public void Clear()
        {
            CodicePromo = "";
            DescPromo = "";
            DescEsitoPromo = "";
            IsPromoApplicabile = null;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                // this check is to see if there's anyone listening to
                // the event, otherwise it will result in an exception

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
