/*
 * Settings record for a cover, saved to and loaded from an XML file with XmlSerializer. Every
 * field is a public string or int property, so XmlSerializer round-trips all of them. The
 * properties ending in Cliente are separate values stored beside their counterparts. The setters
 * do not raise PropertyChanged; it fires only when NotifyPropertyChanged is called.
 */
using System;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;


namespace CommonData
{
    public class CopertinaProPersonalizzata : INotifyPropertyChanged
    {
        public int IDFormato { get; set; }
        public string Formato { get; set; }
        public string Nome1 { get; set; }
        public string Nome2 { get; set; }
        public string MaterialeCopertina { get; set; }
        public string MaterialeDorso { get; set; }
        public string MarcaMaterialeCopertina { get; set; }
        public string MarcaMaterialeDorso { get; set; }
        public string ColoreCopertinaFronte { get; set; }
        public string ColoreCopertinaRetro { get; set; }
        public string ColoreDorsoInserto { get; set; }
        public string TipoInserto { get; set; }
        public string Stile { get; set; }
        public string ColoreStile { get; set; }
        public string TipoScritta { get; set; }
        public string ScriptFormato { get; set; }
        public string TipoCopertina { get; set; }
        public string ColoreRicamo { get; set; }
        public string Riga1 { get; set; }
        public string Riga2 { get; set; }
        public string Riga3 { get; set; }
        public string Data { get; set; }
                
        public string MaterialeCopertinaCliente { get; set; }
        public string MaterialeDorsoCliente { get; set; }
        public string ColoreCopertinaFronteCliente { get; set; }
        public string ColoreCopertinaRetroCliente { get; set; }
        public string ColoreDorsoInsertoCliente { get; set; }
        public string ColoreRicamoCliente { get; set; }

        public string ColoreFont { get; set; }
        public string Font { get; set; }
        public string ClipArt { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name and does nothing when no handler is
        /// attached; it is virtual so subclasses can hook every notification.
        /// </summary>
        public virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Overwrites the file at FilePath with the whole object as XML. Errors from opening or
        /// writing the file reach the caller, unlike DeSerialize.
        /// </summary>
        public void Serialize(String FilePath)
        {
            XmlSerializer xmls = new XmlSerializer(typeof(CopertinaProPersonalizzata));

            using (StreamWriter wr = new StreamWriter(FilePath))
            {
                xmls.Serialize(wr, this);
                wr.Close();
                wr.Dispose();
            } 
        }

        /// <summary>
        /// Any failure, such as a missing file, malformed XML or a different root element, is
        /// swallowed and yields a new instance with every string null and IDFormato 0, so callers
        /// cannot tell a failed load from a blank record.
        /// </summary>
        public static CopertinaProPersonalizzata DeSerialize(String FilePath)
        {
            CopertinaProPersonalizzata sc = null;

            XmlSerializer xmls = new XmlSerializer(typeof(CopertinaProPersonalizzata));
            try
            {
                using (StreamReader wr = new StreamReader(FilePath))
                {
                    sc = (CopertinaProPersonalizzata)xmls.Deserialize(wr);
                    
                    wr.Close();
                    wr.Dispose();
                }
            }
            catch
            {
                sc = new CopertinaProPersonalizzata();
            }
            return sc;
        }
    }
}
