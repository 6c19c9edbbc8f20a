/*
 * Settings record with text lines, styling strings and a price, stored as XML through
 * XmlSerializer. Its setters do not raise PropertyChanged, which fires only through
 * NotifyPropertyChanged. Serialize overwrites the target file and lets errors reach the caller,
 * while DeSerialize turns any failure into a blank instance.
 */
using System.ComponentModel;
using System.Windows.Markup;
using System.Xml.Serialization;
using System;
using System.IO;

namespace CommonData
{
    public class ScatolaDesignPro : INotifyPropertyChanged
    {
        public int IDFormato { get; set; }
        public string Formato { get; set; }
        public string Nome1 { get; set; }
        public string Nome2 { get; set; }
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
        public string ColoreRicamoCliente { get; set; }
        public string ColoreFont { get; set; }
        public string Font { get; set; }
        public string ClipArt { get; set; }
        /// <summary>
        /// Prezzo is a double, so sums of prices may carry binary rounding.
        /// </summary>
        public double Prezzo { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// XmlSerializer writes the public read-write properties, so a property added without a
        /// public setter is left out of the file.
        /// </summary>
        public void Serialize(String FilePath)
        {
            XmlSerializer xmls = new XmlSerializer(typeof(ScatolaDesignPro));

            using (StreamWriter wr = new StreamWriter(FilePath))
            {
                xmls.Serialize(wr, this);
                wr.Close();
                wr.Dispose();
            }
        }

        /// <summary>
        /// A missing or malformed file yields a new ScatolaDesignPro with every string null and
        /// Prezzo 0, so callers cannot tell a failed load from an empty record.
        /// </summary>
        public static ScatolaDesignPro DeSerialize(String FilePath)
        {
            ScatolaDesignPro sc = null;
            
            XmlSerializer xmls = new XmlSerializer(typeof(ScatolaDesignPro));
            try
            {
                using (StreamReader wr = new StreamReader(FilePath))
                {
                    sc = (ScatolaDesignPro)xmls.Deserialize(wr);                    
                    wr.Close();
                    wr.Dispose();
                }
            }
            catch
            {
                sc = new ScatolaDesignPro();
            }               
            return sc;
        }
    }
}
