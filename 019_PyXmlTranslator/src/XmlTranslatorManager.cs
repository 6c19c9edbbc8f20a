/*
 * Keeps one Prodotto in memory and moves it to and from an XML file with XmlSerializer.
 * ReadProdotto replaces the held product with the file's content, or with a new empty one when
 * there is no file; WriteProdotto saves whatever is held. AddPagina and the getters create an
 * empty product on first use, while AddOggetto uses the field directly, so a product and the
 * target page must already exist. Read and write errors are not thrown; they come back as an "Err"
 * text in the Esito out value.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PyXmlTranslator
{
    public class XmlTranslatorManager
    {
        private Prodotto prodotto;

        public Prodotto ReadProdotto(String FilePath, out String Esito)
        {
            // The field is cleared first, so a failed read returns null with an Err message, and a
            // later GetProdotto call starts a new product.
            prodotto = null;
            // This message survives only on the no-file path; a null path also lands there,
            // because File.Exists returns false for null.
            Esito = "OK Nuovo prodotto";
            // vedo se il file esiste
            if (FilePath != "" && File.Exists(FilePath))
            {
                try
                {
                    // proseguo con la lettura
                    XmlSerializer mySerializer = new XmlSerializer(typeof(Prodotto));
                    // To read the file, create a StreamReader.
                    using (StreamReader myFileStream = new StreamReader(FilePath))
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // DTDs are refused and no resolver is set, so a file containing a DOCTYPE
                        // fails to read and ends in the catch instead of being processed.
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        using (XmlReader reader = XmlReader.Create(myFileStream, settings))
                        {
                            // Call the Deserialize method and cast to the object type.
                            prodotto = ((Prodotto)mySerializer.Deserialize(reader));
                        }
                        myFileStream.Close();
                        myFileStream.Dispose();
                    }
                    Esito = "OK Letto prodotto";
                }
                catch (Exception ex)
                {
                    Esito = "Err " + ex.Message;
                    // Deserialize wraps XML errors in an exception that reports the position, so
                    // the inner message carries the actual cause; only one inner level is added.
                    if (ex.InnerException != null)
                    {
                        Esito += " Inner exception " + ex.InnerException.Message;
                    }
                }
            }
            else
            {
                // A missing file or empty path is not an error: the manager starts a fresh empty
                // product.
                prodotto = new Prodotto();
            }
            return prodotto;
        }

        /// <summary>
        /// Saves the held field as it is, creating or overwriting the file at FilePath through
        /// StreamWriter.
        /// </summary>
        public void WriteProdotto(String FilePath, out String Esito)
        {
            try
            {
                // Set before the work so the success path reports it; the catch overwrites it.
                Esito = "OK prodotto serializzato";
                XmlSerializer mySerializer = new XmlSerializer(typeof(Prodotto));
                // To write the file, create a StreamWriter.
                using (StreamWriter myFileStream = new StreamWriter(FilePath))
                {
                    // Call the Serialize method and cast to the object type.
                    mySerializer.Serialize(myFileStream, prodotto);
                    myFileStream.Close();
                    myFileStream.Dispose();
                }
            }
            catch (Exception ex)
            {
                Esito = "Err " + ex.Message;
                if (ex.InnerException != null)
                {
                    Esito += " Inner exception " + ex.InnerException.Message;
                }
            }

        }

        public void AddPagina(Pagina Pagina)
        {
            // Goes through GetProdotto, so adding a page works even before any read.
            GetProdotto().Pagine.Add(Pagina);
        }

        public void AddOggetto(int PageIndex, Oggetto Oggetto)
        {
            // PageIndex must be from 0 to Pagine.Count - 1 of an existing product, or this throws;
            // for example, after a single AddPagina only index 0 is valid.
            prodotto.Pagine[PageIndex].Oggetti.Add(Oggetto);
        }

        public void ClearProdotto()
        {
            // Replaces the held product, with all its pages, by a new empty one.
            prodotto = new Prodotto();
        }

        public Prodotto GetProdotto()
        {
            // Lazy creation shared by AddPagina and every GetPagina overload.
            if (prodotto == null)
            {
                prodotto = new Prodotto();
            }

            return prodotto;
        }

        public Pagina GetPagina(int PageIndex)
        {
            // An index outside the page list throws ArgumentOutOfRangeException from the list.
            return GetProdotto().Pagine[PageIndex];
        }

        public Oggetto GetPagina(int PageIndex, int OggettoIndex)
        {
            // Returns one element: the Oggetto at OggettoIndex on page PageIndex, both zero-based.
            return GetPagina(PageIndex).Oggetti[OggettoIndex];
        }

        public Oggetto GetPagina(Pagina Pagina, int OggettoIndex)
        {
            // Works on any given Pagina, not only one held by this manager; a null Pagina throws.
            return Pagina.Oggetti[OggettoIndex];
        }
    }
}
