/*
 * Holds a list of Comune entries that round-trips through an XML file with root ComuniItalia. The
 * path constructor reads a file only if it exists and copies its entries in; a read failure leaves
 * the list empty, and Serialize likewise ignores write failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace TorvoLin {
    [XmlRootAttribute("ComuniItalia")]
    public class ComuniItalia : List<Comune> {
        public ComuniItalia() {
        }
        public ComuniItalia(string FilePath) {
            if (File.Exists(FilePath)) {
                XmlSerializer ser = new XmlSerializer(typeof(ComuniItalia));
                try {
                    using (StreamReader reader = new StreamReader(FilePath)) {
                        ComuniItalia result = (ComuniItalia)ser.Deserialize(reader);
                        reader.Close();
                        reader.Dispose();
                        this.AddRange(result);
                    }
                } catch {
                }
            }
        }
        public void Serialize(string FilePath) {
            try {
                XmlSerializer ser = new XmlSerializer(typeof(ComuniItalia));
                using (StreamWriter stream = new StreamWriter(FilePath)) {
                    ser.Serialize(stream, this);
                    stream.Close();
                    stream.Dispose();
                }
            } catch {
            }
        }
        private ComuniItalia Filtra(string Search) {
            ComuniItalia Result = new ComuniItalia();
            // Case-insensitive substring match on CAP, Localita or Provincia, returned as a new
            // list; an empty search matches every entry.
            Result.AddRange(this.Where(x => x.CAP.ToLower().Contains(Search.ToLower()) || x.Localita.ToLower().Contains(Search.ToLower()) || x.Provincia.ToLower().Contains(Search.ToLower())));
            return Result;
        }
    }
}
