using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroBex.LibriElement;
using System.Windows.Controls;
namespace TorvoLin.Manager
{
    public class PocketsManager : INotifyPropertyChanged
    {
        ObservableCollection<RenderPocket> pockets = new ObservableCollection<RenderPocket>();
        ObservableCollection<RenderPocket> pocketsass = new ObservableCollection<RenderPocket>();
        public string actualtag = "";

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Imposta l'intera collezione di pockets a quella di un altra collezione
        /// </summary>
        public void SetPockets(ObservableCollection<RenderPocket> Pockets) {
            // Clears and refills the existing collection in place, so bindings to Pockets keep
            // seeing the same instance.
            this.Pockets.Clear();
            foreach(RenderPocket rdp in Pockets)
                this.Pockets.Add(rdp);
        
        }

        /// <summary>
        /// Pockets su dui pramentrare le modifiche
        /// </summary>
        public ObservableCollection<RenderPocket> Pockets
        {
            get { return pockets; }
        }

        /// <summary>
        /// Pockets che sono associabili al libro su cui stamentrare le modifiche
        /// </summary>
        public ObservableCollection<RenderPocket> PocketsAss
        {
            get { return pocketsass; }
        }

        /// <summary>
        /// Carica i Pocket Rendering dall'indice allegato al libro
        /// </summary>
        public void LoadPocketsFromLibro(Libro libro,string dirpocket)
        {
            Pockets.Clear();
            foreach (Pocket pct in libro.LibriPockets)
            {
                RenderPocket rdr = new RenderPocket();
                rdr.Formato = App.Listino.GetRenderProduct(App.Listino.GetNodoByFormato(pct.IdFormato), App.IsBrivobex);
                rdr.Modificabile = pct.Modificabile;
                rdr.CopertinaPers = pct.CopertinaPers;
                rdr.XamlCopertina = pct.XamlCopertina;
                rdr.StepCopie = pct.StepCopie;
                rdr.Copie = pct.Copie;
                rdr.Selezionabile = false;
                // The cover file name is the one-based position, padded to four digits: the first
                // pocket uses 0001.jpg. EliminaPocket renumbers the files to keep this rule.
                rdr.PathImageCopertina = System.IO.Path.Combine(dirpocket, (libro.LibriPockets.IndexOf(pct) + 1).ToString().PadLeft(4, '0') + ".jpg");
                // Applico gli indici
                foreach (string indice in pct.IndiciPageBookMaster)
                    rdr.IndiciPageBookMaster.Add(indice);
                Pockets.Add(rdr);
            }
        }

        /// <summary>
        /// Aggiunge in automatico un pocket associato ad una rendering
        /// </summary>
        /// <param name="item">Item a cui associare il pocket</param>
        public void AddPockets(RenderPocket item)
        {
            // The new pocket copies format, flags and copy counts from the item, but starts with
            // no cover xaml, no cover path and no page indexes.
            RenderPocket rpkt = new RenderPocket();
            rpkt.Formato = item.Formato;
            rpkt.Modificabile = item.Modificabile;
            rpkt.CopertinaPers = item.CopertinaPers;
            rpkt.XamlCopertina = "";
            rpkt.StepCopie = item.StepCopie;
            rpkt.Copie = item.Copie;
            rpkt.Selezionabile = false;

            // PathImageCopertina stays empty, so ImageCopertina returns null until a path is set.
            Pockets.Add(rpkt);

        }

        /// <summary>
        /// Recupera un pocket dalla rendering
        /// </summary>
        public Pocket GetPocket(Libro libro,RenderPocket rdr)
        {
            // Relies on Pockets and libro.LibriPockets having the same order and length; a pocket
            // not in Pockets gives index -1, which throws.
            return libro.LibriPockets[Pockets.IndexOf(rdr)];
        }

        /// <summary>
        /// Carica la lista dei pocket associabili
        /// </summary>
        public void LoadPocketsAssociati(int IdFormato, string Tag, bool Modificabile, bool WithCopertina)
        {
            // Reloading is skipped when the tag has not changed, so a new IdFormato, Modificabile
            // or WithCopertina with the same tag leaves PocketsAss as it was.
            if (actualtag == Tag)
                return;
            else
                actualtag = Tag;
            PocketsAss.Clear();
            // Cerco il rapporto del formatio corrente
            CalroBex.ProductInfo formatoCorrente = App.storeViewModel.GetFormato(IdFormato);
            // Ratio of a two-page spread: one page width doubled over page height. Example: a
            // 20x30 page gives 40/30 = 1.333.
            double rapportoCorrente = formatoCorrente.PaginaWidth * 2 / formatoCorrente.PagineHeight;

            // Filtro i formati in base al rapporto il tag la copertina


            foreach (CalroBex.ProductInfo pi in new ObservableCollection<CalroBex.ProductInfo>((
                                            (from x in App.storeViewModel.AllFormati
                                             where Math.Abs((x.PaginaWidth * 2 / x.PagineHeight) - rapportoCorrente) <= 0.07
                                             && x.NodoFormato.Formato != formatoCorrente.NodoFormato.Formato
                                             select x)
                                            .ToList<CalroBex.ProductInfo>())
                                            .Where(x => x.Tags.Contains(Tag))))
            {
                // Formats whose Tag1 is "copertina_personalizzata" (compared ignoring case) are
                // never offered as pockets.
                if (pi.Tag1.ToLower() != "copertina_personalizzata")
                {
                    RenderPocket rdr = new RenderPocket();
                    rdr.CopertinaPers = WithCopertina;
                    rdr.Modificabile = Modificabile;
                    rdr.Formato = pi;
                    rdr.Copie = 0;
                    // Offered pockets are selectable, so Eliminabile is false for them; pockets
                    // loaded from the book or added are not selectable and so are deletable.
                    rdr.Selezionabile = true;
                    PocketsAss.Add(rdr);
                }
            }

            
        }

        /// <summary>
        /// Elimina un pocket e sposta i pocket successivi di un posto
        ///  su disco e in memoria
        /// </summary>
        public void EliminaPocket(RenderPocket RenderPocket)
        {
            // Rimuovo dall'elenco
            Pockets.Remove(RenderPocket);

            //Elimino il file
            try
            {
                System.IO.File.Delete(RenderPocket.PathImageCopertina);
            }
            catch { }
            // Rinomino i files successivi
            foreach (RenderPocket pocket in Pockets)
            {
                if (string.IsNullOrEmpty(pocket.PathImageCopertina))
                    continue;
                // Target name from the pocket's new one-based position, in the folder its current
                // file is in.
                string dest = System.IO.Path.Combine(new System.IO.FileInfo(pocket.PathImageCopertina).DirectoryName, (Pockets.IndexOf(pocket) + 1).ToString().PadLeft(4, '0') + ".jpg");
                if (dest != pocket.PathImageCopertina)
                {
                    // A file already at the target name is deleted first because MoveTo throws
                    // when the destination exists.
                    if (System.IO.File.Exists(dest))
                    {
                        try
                        {
                            System.IO.File.Delete(dest);
                        }
                        catch { }
                    }
                    // When the cover file is missing the path is left unchanged, so that pocket
                    // keeps its old number.
                    if (System.IO.File.Exists(pocket.PathImageCopertina))
                    {
                        new System.IO.FileInfo(pocket.PathImageCopertina).MoveTo(dest);
                        pocket.PathImageCopertina = dest;
                    }
                }
            }
        }

        /// <summary>
        /// Si passano i dati al Libro 
        /// </summary>
        public void SyncPocketsOrdine(Libro libro)
        {
            // The book's list is rebuilt from scratch, so its order and count always match Pockets
            // after this call.
            libro.LibriPockets.Clear();
            
            foreach (RenderPocket rpc in this.Pockets)
            {
                Pocket pkt = new Pocket();
                // Formato must be set on every pocket, or this line throws.
                pkt.IdFormato = rpc.Formato.ItemInfo.IDFormato;
                pkt.XamlCopertina = rpc.XamlCopertina;
                pkt.Copie = rpc.Copie;
                pkt.Modificabile = rpc.Modificabile;
                pkt.CopertinaPers = rpc.CopertinaPers;
                pkt.StepCopie = rpc.StepCopie;
                foreach (string indice in rpc.IndiciPageBookMaster)
                    pkt.IndiciPageBookMaster.Add(indice);

                libro.LibriPockets.Add(pkt);
            }
        }


        /// <summary>
        /// Copia le impostazioni dei pocket dall'oggeto libro all'oggetto pocketmanager
        /// </summary>
        public ObservableCollection<RenderPocket> SyncPockets(Pockets PocketFrom)
        {
            // A null source is treated as an empty list, so an empty collection is returned
            // instead of throwing.
            if (PocketFrom == null)
                PocketFrom = new Pockets();

            ObservableCollection<RenderPocket> CurrenPockets = new ObservableCollection<RenderPocket>();

            foreach (Pocket pocket in PocketFrom)
            {
                RenderPocket myrpc = new RenderPocket();
                myrpc.Formato = App.Listino.GetRenderProduct(App.Listino.GetNodoByFormato(pocket.IdFormato), App.IsBrivobex);
                myrpc.XamlCopertina = pocket.XamlCopertina;
                myrpc.Copie = pocket.Copie;
                myrpc.Modificabile = pocket.Modificabile;
                myrpc.CopertinaPers = pocket.CopertinaPers;
                myrpc.StepCopie = pocket.StepCopie;
                foreach (string indice in pocket.IndiciPageBookMaster)
                    myrpc.IndiciPageBookMaster.Add(indice);
                CurrenPockets.Add(myrpc);
            }
            return CurrenPockets;

        }

        /// <summary>
        /// Reverse of the overload above: builds the book's Pockets from render pockets; a null
        /// source gives an empty Pockets.
        /// </summary>
        public Pockets SyncPockets(ObservableCollection<RenderPocket> PocketFrom)
        {
            if (PocketFrom == null)
                PocketFrom = new ObservableCollection<RenderPocket>();

            Pockets libroPocket = new Pockets();

            foreach (RenderPocket pocket in PocketFrom)
            {
                Pocket myrpc = new Pocket();
                // Like SyncPocketsOrdine, the cover path is not carried over to the book's Pocket.
                myrpc.IdFormato = pocket.Formato.ItemInfo.IDFormato;
                myrpc.XamlCopertina = pocket.XamlCopertina;
                myrpc.Copie = pocket.Copie;
                myrpc.Modificabile = pocket.Modificabile;
                myrpc.CopertinaPers = pocket.CopertinaPers;
                myrpc.StepCopie = pocket.StepCopie;
                foreach (string indice in pocket.IndiciPageBookMaster)
                    myrpc.IndiciPageBookMaster.Add(indice);
                libroPocket.Add(myrpc);
            }
            return libroPocket;

        }
    }

    /// <summary>
    /// Pocket che viene gestito dal PocketManager e renderizzato nella lista
    /// </summary>
    public class RenderPocket : INotifyPropertyChanged
    {
        int copie;
        CalroBex.ProductInfo formato;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Indici per il Pocket master
        /// </summary>
        public List<string> IndiciPageBookMaster
        {
            get { return indiciPageBookMaster; }
        }
        List<string> indiciPageBookMaster = new List<string>();
        /// <summary>
        /// xaml della copertina
        /// </summary>
        public string XamlCopertina { get; set; }
        /// <summary>
        /// Numero di copie terminate se negativo il pocket è in numero illimitato
        /// </summary>
        public int Copie
        {
            get { return copie; }
            set
            {
                copie = value;
                NotifyPropertyChanged("Copie");
            }
        }

        /// <summary>
        /// Carried to and from the book's Pocket by the sync methods.
        /// </summary>
        public int StepCopie
        {
            get;
            set;
        }

        /// <summary>
        /// Percorso dell'immagine della copertina
        /// </summary>
        public string PathImageCopertina
        {
            get { return imageCopertina; }
            set
            {
                imageCopertina = value;
                // Raises ImageCopertina, not PathImageCopertina, so bound images reload when the
                // path changes.
                NotifyPropertyChanged("ImageCopertina");
            }
        }
        string imageCopertina = "";

        /// <summary>
        /// Immagine del formato
        /// </summary>
        public CalroBex.ProductInfo Formato
        {
            get { return formato; }
            set
            {
                // Titolo depends on Formato, so its change is raised here too.
                formato = value;
                NotifyPropertyChanged("Formato");
                NotifyPropertyChanged("SolaLettura");
                NotifyPropertyChanged("Eliminabile");
                NotifyPropertyChanged("Titolo");
                NotifyPropertyChanged("CopertinaPers");
                NotifyPropertyChanged("Modificabile");
            }
        }

        /// <summary>
        /// Titolo del Fromato
        /// </summary>
        public string Titolo
        {
            get
            {
                if (Formato == null)
                    return "";
                else
                    return Formato.ItemInfo.Titolo.Replace("PocketBook","Pocket");
            }
        }

        /// <summary>
        /// Immagine della Copertina
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Windows.Media.Imaging.BitmapImage ImageCopertina
        {
            get
            {
                // Returns null for an empty path or a missing file, so a binding shows no image
                // and nothing throws.
                if (imageCopertina == "")
                    return null;
                else if (!System.IO.File.Exists(imageCopertina))
                    return null;
                else
                {
                    System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
                    img.BeginInit();
                    img.UriSource = new Uri(imageCopertina);
                    // IgnoreImageCache makes the file be read again after renumbering reuses a
                    // name; OnLoad reads it fully at EndInit, so the file is not kept locked and
                    // can later be moved or deleted.
                    img.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreImageCache;
                    img.CacheOption =  System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    img.EndInit();
                    return img;
                }
            }
        }

        /// <summary>
        /// L'utente può fornire la copertina personalizzata
        /// </summary>
        public bool CopertinaPers
        {
            get;
            set;
        }

        /// <summary>
        /// Il Pocket è modificabile dall'utente
        /// </summary>
        public bool Modificabile
        {
            get;
            set;
        }

        /// <summary>
        /// Se è modificabile il pocket nn può essere selezioanto dall'utente
        /// per nessun motivo
        /// </summary>
        public bool Selezionabile
        {
            get;
            set;
        }

        /// <summary>
        /// Il pocket è eliminabile
        /// </summary>
        public bool Eliminabile
        {
            // Only pockets that cannot be selected can be deleted.
            get { return !Selezionabile; }
        }


    }
}
