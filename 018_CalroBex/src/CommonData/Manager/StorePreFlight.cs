/*
 * Loads, groups, filters and saves the preflight findings for a book. PreFlightManager converts a
 * list of PreFlightElement to XML and back with XmlSerializer. PreFlightVM.LoadData calls
 * Deserialize to append the read elements to PreFlightElements, then walks them in page order. For
 * each distinct Pagina it creates one PreFlightPage, counts its infos, errors and warnings, links
 * each element to its page, and selects the first page as CurrentPage. PreFlightElementsInfo
 * returns a copy filtered by CurrentElementType and CurrentMessageType, whose setters raise its
 * change notification. SaveData writes the elements back through Serialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Xml.Serialization;
using System.Windows.Input;
using System.IO;

namespace CommonData.Manager
{
    public class PreFlightManager
    {
        /// <summary>
        /// Overwrites FilePath with the elements as an XML list. Page and DesMessaggio are ignored,
        /// and XmlSerializer skips the read-only NumPagina. Because the DesPagina getter falls back
        /// to Pagina, an empty DesPagina is saved as the Pagina text.
        /// </summary>
        public static void Serialize(string FilePath, PreFlightVM preflight)
        {
            XmlSerializer writer = new XmlSerializer(typeof(List<PreFlightElement>));
            using (StreamWriter file = new StreamWriter(FilePath))
            {
                writer.Serialize(file, preflight.PreFlightElements.ToList());
                file.Close();
                file.Dispose();
            }
        }
        /// <summary>
        /// Appends the elements read from FilePath to preflight.PreFlightElements without clearing
        /// it first. They are ordered by IDPagina as strings, so "10" precedes "2". The method
        /// returns false when the file is missing or the collection ends up empty. A file that
        /// fails to deserialize counts as an empty list, so the result then depends on elements
        /// already present.
        /// </summary>
        public static bool Deserialize(string FilePath, PreFlightVM preflight)
        {
            if (!File.Exists(FilePath))
                return false;
            // The cursor is set after the existence check, so a missing file returns without
            // touching the cursor.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            List<PreFlightElement> DatiPreFlight = null;
            XmlSerializer reader = new XmlSerializer(typeof(List<PreFlightElement>));
            try
            {
                using (StreamReader file = new StreamReader(FilePath))
                {
                    DatiPreFlight = (List<PreFlightElement>)reader.Deserialize(file);
                    file.Close();
                    file.Dispose();
                }
            }
            catch
            {
                DatiPreFlight = new List<PreFlightElement>();
            }

            if (DatiPreFlight != null)
                foreach (PreFlightElement pf in DatiPreFlight.OrderBy(x => x.IDPagina))
                {
                    preflight.PreFlightElements.Add(pf);
                }
            return preflight.PreFlightElements.Count>0;
        }

    }
    public class PreFlightVM : INotifyPropertyChanged
    {
        public PreFlightVM() { }

        PreFlightPage _CurrentPage = null;
        public PreFlightPage CurrentPage
        {
            get
            {
                
                return _CurrentPage;
            }
            // The setter reads value.DesPage, so assigning null throws. It copies that text into
            // CurrentDesPage, then raises CurrentPage and PreFlightElementsInfo.
            set
            {
                _CurrentPage = value;
                CurrentDesPage = _CurrentPage.DesPage;
                RaisePropertyChangedEvent("CurrentPage");
                RaisePropertyChangedEvent("PreFlightElementsInfo");
            }
        }

        string despage="";
        /// <summary>
        /// Updated by the CurrentPage setter and raises no change notification of its own.
        /// </summary>
        public string CurrentDesPage
        {
            get
            {
                return despage;
            }
            set
            {
                despage = value;
            }
        }
       
        PreFlightElementType _CurrentElementType = PreFlightElementType.None;
        public PreFlightElementType CurrentElementType
        {
            get
            {
                return _CurrentElementType;
            }
            // Raises only PreFlightElementsInfo; a bound list then reads that property again and
            // gets a newly filtered copy.
            set
            {
                _CurrentElementType = value;
                RaisePropertyChangedEvent("PreFlightElementsInfo");
            }
        }
        PreFlightMessageType _CurrentMessageType = PreFlightMessageType.None;
        public PreFlightMessageType CurrentMessageType
        {
            get
            {
                return _CurrentMessageType;
            }
            // Works like the element-type filter, but for message kinds.
            set
            {
                _CurrentMessageType = value;
                RaisePropertyChangedEvent("PreFlightElementsInfo");
            }
        }



        /// <summary>
        /// Returns false when Deserialize leaves the collection empty. Otherwise it walks every
        /// element in PreFlightElements, including elements from an earlier load, in NumPagina
        /// order. So "Pagina 0002" comes before "Pagina 0010", and names without "pagina" sort by
        /// their own text.
        /// </summary>
        public bool LoadData(string PathFile)
        {
            if (PreFlightManager.Deserialize(PathFile, this))
            {

                foreach (PreFlightElement pf in PreFlightElements.OrderBy(x => x.NumPagina).ToList())
                {
                    // Pages are matched on the raw Pagina text, so all elements of one page share
                    // one PreFlightPage. A new page takes DesPage2 and NumPage from the first
                    // element met for it.
                    PreFlightPage p = _PreFlightElementsPage.Where(x => x.DesPage == pf.Pagina).FirstOrDefault();
                    if (p == null)
                    {
                        p = new PreFlightPage();
                        p.DesPage = pf.Pagina;
                        p.DesPage2 = pf.DesPagina;
                        p.NumPage = pf.IDPagina;
                       _PreFlightElementsPage.Add(p);
                    }
                    // Only Info, Error and Warning are counted, and None is skipped. Incrementing
                    // NumError or NumWarning also raises ShowError or ShowWarning, while NumInfo
                    // raises nothing.
                    switch (pf.MessageType)
                    {
                        case PreFlightMessageType.Info:
                            p.NumInfo++;
                            break;
                        case PreFlightMessageType.Error:
                            p.NumError++;
                            break;
                        case PreFlightMessageType.Warning:
                            p.NumWarning++;
                            break;
                    }

                    // Page is not serialized, so this link is rebuilt on every load.
                    pf.Page = p;
                    // The first page in NumPagina order becomes current, and only when no page is
                    // selected yet.
                    if (CurrentPage == null)
                    {
                        CurrentPage = p;
                    }
                }
                return true;
            }
            return false;
        }
        public void SaveData(string PathFile)
        {
            PreFlightManager.Serialize(PathFile, this);
        }


        ObservableCollection<PreFlightElement> preFlightElements = new ObservableCollection<PreFlightElement>();
        public ObservableCollection<PreFlightElement> PreFlightElements
        {
            get
            {
               
                return preFlightElements;
            }

        }
        /// <summary>
        /// Builds a fresh collection on each read. It starts from all elements, keeps those of
        /// CurrentElementType unless that is None, then those of CurrentMessageType unless that is
        /// None. With Foto and Error it returns only photo errors; with both None it returns a copy
        /// of everything. Changes to the returned collection never reach PreFlightElements.
        /// </summary>
        public ObservableCollection<PreFlightElement> PreFlightElementsInfo
        {
            get
            {
                ObservableCollection<PreFlightElement> Lista = new ObservableCollection<PreFlightElement>(preFlightElements.ToList());

                if (CurrentElementType != PreFlightElementType.None)
                    Lista = new ObservableCollection<PreFlightElement>(Lista.Where(x => x.PreFlightElementType == CurrentElementType).ToList());
                if (CurrentMessageType != PreFlightMessageType.None)
                    Lista = new ObservableCollection<PreFlightElement>(Lista.Where(x => x.MessageType == CurrentMessageType).ToList());
                return Lista;
            }


        }

        /// <summary>
        /// Holds one entry per distinct Pagina and is filled only by LoadData.
        /// </summary>
        ObservableCollection<PreFlightPage> _PreFlightElementsPage=new ObservableCollection<PreFlightPage>();
        public ObservableCollection<PreFlightPage> PreFlightElementsPage
        {
            get
            {
                return _PreFlightElementsPage;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

    /// <summary>
    /// One finding as stored in the XML file: a page name, a page ID and description, a message
    /// code, and the element and message kinds.
    /// </summary>
    public class PreFlightElement 
    {
        public string PathSource { get; set; }
        public string PathShow { get; set; }
        public string Pagina { get; set; }
        string idPagina = "-1";
        /// <summary>
        /// -1 Indica Copertina
        /// </summary>
        public string IDPagina
        {
            get
            {
                return idPagina;
            }
            set
            {
                idPagina = value;
            }
        }
        string desPagina="";
        public string DesPagina
        {
            // An empty description falls back to Pagina and is stored, so later reads keep that
            // text even if Pagina changes.
            get
            {
                if (desPagina == "")
                {
                    desPagina = Pagina;
                }
                return desPagina;
            }
            set
            {
                desPagina = value;
            }
        }
        /// <summary>
        /// Numero di pagina addizionato di zeri per Pagine, Per Copertina non esiste
        /// </summary>
        public string NumPagina
        {
            // A name that does not contain "pagina" in any case is returned unchanged. Otherwise
            // the second space-separated word is padded to four digits, so "Pagina 7" becomes
            // "Pagina 0007". A matching name without a space throws, and a null Pagina throws at
            // ToLower.
            get
            {
                if (!Pagina.ToLower().Contains("pagina"))
                    return Pagina;
                return "Pagina " + Pagina.Split(' ')[1].PadLeft(4, '0');
            }
        }
        public string Messaggio { get; set; }
        /// <summary>
        /// Messaggio holds an index into this array, from 0 to 5.
        /// </summary>
        private string[] messages = new string[]{"Questo oggetto è stato posizionato oltre il margine rosso, sicuramente subirà un taglio in fase di stampa" ,
                                                "Questo oggetto è stato posizionato oltre il margine verde, probabilmente subirà un taglio in fase di stampa",
                                                "Foto di bassa qualità per le dimensioni di stampa",
                                                "Casella di testo inserita senza nessun testo",
                                                "Sono presenti layout senza foto",
                                                "Il profilo colore della foto non è sRGB la stampa potrebbe non avere la resa attesa"
                                                };
        [XmlIgnore]
        public string DesMessaggio
        {
            // Only an empty Messaggio gives empty text. A null one converts to 0 and shows the
            // first message. A non-numeric code throws FormatException, and a number outside 0 to
            // 5 throws IndexOutOfRangeException.
            get
            {
                if (Messaggio == "")
                {
                    return "";
                }
                return messages[Convert.ToInt32(Messaggio)];
            }
        }
        public PreFlightElementType PreFlightElementType { get; set; }
        public PreFlightMessageType MessageType { get; set; }
        [XmlIgnore]
        public PreFlightPage Page { get; set; }
    }
    /// <summary>
    /// The summary of one page for the page list: its names, number, per-kind counts and an image.
    /// ShowError and ShowWarning are derived from the counts, so the count setters raise their
    /// notifications as well.
    /// </summary>
    public class PreFlightPage : INotifyPropertyChanged
    {
        public string DesPage2
        {
            get
            {
                return desPage2;
            }
            set
            {
                desPage2 = value;
                RaisePropertyChangedEvent("DesPage2");
            }
        }
        public string DesPage
        {
            get
            {
                return desPage;
            }
            set
            {
                desPage = value;
                RaisePropertyChangedEvent("DesPage");
            }
        }
        public string NumPage
        {
            get
            {
                return numPage;
            }
            set
            {
                numPage = value;
                RaisePropertyChangedEvent("NumPage");
            }
        }
        public int NumError
        {
            get
            {
                return numError;
            }
            set
            {
                numError = value;
                RaisePropertyChangedEvent("NumError");
                RaisePropertyChangedEvent("ShowError");
            }
        }
        public int NumWarning
        {
            get
            {
                return numWarning;
            }
            set
            {
                numWarning = value;
                RaisePropertyChangedEvent("NumWarning");
                RaisePropertyChangedEvent("ShowWarning");
            }
        }
        /// <summary>
        /// An auto-property that raises no change notification.
        /// </summary>
        public int NumInfo { get; set; }
        public BitmapImage Image { get; set; }
        /// <summary>
        /// Visible when there is at least one error; otherwise Collapsed, so it takes no layout
        /// space.
        /// </summary>
        public Visibility ShowError
        {
            get
            {
                return NumError > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility ShowWarning
        {
            get
            {
                return NumWarning > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        string desPage2="";
        string desPage="";
        string numPage = "";
        int numError = 0;
        int numWarning = 0;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The display text is DesPage2, which LoadData sets from the first element's DesPagina.
        /// </summary>
        public override string ToString()
        {
            return DesPage2;
        }
    }

    /// <summary>
    /// None (0) means no filter in PreFlightElementsInfo.
    /// </summary>
    public enum PreFlightElementType
    {
        None = 0,
        Foto = 1,
        Testo = 2,
        Datario = 3,
        MultiFoto = 4,
        Data = 5
    }

    /// <summary>
    /// None (0) means no filter, and LoadData does not count it.
    /// </summary>
    public enum PreFlightMessageType
    {
        None = 0,
        Warning = 1,
        Error = 2,
        Info = 3
    }
}
