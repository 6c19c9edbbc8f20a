/*
 * Keeps an ordered breadcrumb trail of titled nodes and marks each node's position (first, middle,
 * last) and which one is current. Adding a title first cuts the trail back to remove any node with
 * the same title, compared case-insensitively, so revisiting a title shortens the path. After most
 * changes AggiornaNavigatore recomputes levels and the current flag, then raises
 * NavigatoreAggiornato. AddNodo with aggiorna false instead raises only TitoloNavigatoreAggiornato
 * and leaves levels and flags as they were. The Cancel flag is read by the navigatore control
 * after it raises CheckNavigator.
 */
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;
using TorvoLin.Store2;

namespace TorvoLin.MyUserControl
{
    public class NavigatorViewModel: INotifyPropertyChanged
    {
        #region variabili
        /// <summary>
        /// Holders for the current frame, store objects and page; none of the methods in this class
        /// read or write them.
        /// </summary>
        public Frame CurrentStoreFrame { get; set; }
        public StoreFotolibriDM CurrentStoreFotolibriDM{get;set;}
        public StoreCalendari StoreCalendari { get; set; }
        public MainStore MainStore { get; set; }
        public Page StorePage { get; set; }

        /// <summary>
        /// Checked by navigatore right after it raises CheckNavigator; true stops the trail from
        /// changing. Nothing here resets it.
        /// </summary>
        public bool Cancel { get; set; }     
        #endregion

        #region metodi
        /// <summary>
        /// Example: trail A&gt;B&gt;C, AddNodo("b") removes B and C, then appends "b", giving
        /// A&gt;b. With aggiorna false the new node keeps Livello None and Current false, so
        /// CurrentNodo still returns the old current node, or null if that node was removed.
        /// </summary>
        public void AddNodo(string Titolo,bool aggiorna=true)
        {
            //Prima tolgo elementi dopo il titolo
            RemoveNodo(Titolo, true, false);
               
            NavigatorTree.Add(new NavigatorElement(Titolo));           
            if (aggiorna)
            {
                AggiornaNavigatore();               
            }
            else
                if(TitoloNavigatoreAggiornato!=null)
                    TitoloNavigatoreAggiornato(this,new System.EventArgs());

        }

        /// <summary>
        /// Replaces the whole trail. An empty array leaves it empty, and AggiornaNavigatore then
        /// returns without raising any event.
        /// </summary>
        public void AddPath(string[] Paths)
        {
            this.NavigatorTree.Clear();
            foreach (string t in Paths)
            {
                NavigatorTree.Add(new NavigatorElement(t));
            }
            AggiornaNavigatore();
        }

        /// <summary>
        /// For three nodes the levels become First, Middle, Last, and only the last node is
        /// Current. A single node stays First and is Current. An empty trail returns early and no
        /// event is raised.
        /// </summary>
        public void AggiornaNavigatore(bool scrivilastnodo=false)
        {                     
            if (NavigatorTree.Count==0)
                return;

            NavigatorTree[0].Livello = NavigatorLevel.First;          
            // The loop stops before the last node, so the Current flag set just below is not
            // cleared again.
            for (int i = 0; i < NavigatorTree.Count - 1; i++)
            {
                if(i!=0)
                    NavigatorTree[i].Livello = NavigatorLevel.Middle;
                NavigatorTree[i].Current = false;
            }

            if (NavigatorTree.Count > 1)
                NavigatorTree[NavigatorTree.Count - 1].Livello = NavigatorLevel.Last;

            NavigatorTree[NavigatorTree.Count - 1].Current = true;

            if (NavigatoreAggiornato != null)
                NavigatoreAggiornato(this,new System.EventArgs());
        }
        #endregion

        private System.Collections.ObjectModel.ObservableCollection<MyUserControl.NavigatorElement> navigatortree = new System.Collections.ObjectModel.ObservableCollection<MyUserControl.NavigatorElement>();

        /// <summary>
        /// Takes the first node whose title matches case-insensitively; if none matches, nothing
        /// changes and no refresh happens. Nodes are popped from the end until the match is last.
        /// Example: A&gt;B&gt;C with RemoveNodo("B", false) gives A&gt;B; with all true it gives A.
        /// </summary>
        public void RemoveNodo(string Titolo,bool all=true,bool aggiorna=true)
        {
            NavigatorElement el = navigatortree.Where(x => x.Titolo.ToLower() == Titolo.ToLower()).FirstOrDefault();                            

            if (el == null)
                return;
            while (navigatortree[navigatortree.Count - 1] != el)
            {
                navigatortree.Remove(navigatortree[navigatortree.Count - 1]);
            }
                 
            if (all)
                navigatortree.Remove(el);            

            if(aggiorna)
                AggiornaNavigatore();
        }

        /// <summary>
        /// Expects at least one node, because the index Count-1 is read directly. If this empties
        /// the trail, AggiornaNavigatore returns without an event.
        /// </summary>
        public void RemoveLastNodo()
        {
            navigatortree.Remove(navigatortree[navigatortree.Count-1]);
            AggiornaNavigatore();
        }

        /// <summary>
        /// Null when no node is flagged, for example on an empty trail.
        /// </summary>
        public NavigatorElement CurrentNodo
        {
            get
            {
                return navigatortree.Where(x => x.Current == true).FirstOrDefault(); 
            }
        }
        #region proprietà

        /// <summary>
        /// Returns the backing collection itself, so bindings see each Add, Remove and Clear made
        /// by the methods above.
        /// </summary>
        public ObservableCollection<NavigatorElement> NavigatorTree
        {
            get
            {
                return navigatortree;
            }
        }


        #endregion

        #region eventi

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void NotifyPropertyChanged(string strInfo)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
        }

        #endregion

        #region raise eventi 
        /// <summary>
        /// NavigatoreAggiornato follows a full recompute; TitoloNavigatoreAggiornato follows
        /// AddNodo called with aggiorna false.
        /// </summary>
        public event System.EventHandler NavigatoreAggiornato;
        public event System.EventHandler TitoloNavigatoreAggiornato;
        #endregion
    }

    /// <summary>
    /// One trail entry. The title is fixed by the constructor through a private setter. Livello and
    /// Current are assigned by the view model, and each setter raises PropertyChanged.
    /// </summary>
    public class NavigatorElement : INotifyPropertyChanged
    {
        #region mebri
        private string titolo = "";
        private NavigatorLevel livello = NavigatorLevel.None;
        private System.Windows.FontWeight fontWeight = System.Windows.FontWeights.Bold;
        /// <summary>
        /// Writing this public field directly skips the Current change notification.
        /// </summary>
        public bool current;
        #endregion

        #region proprietà
        public string Titolo
        {
            get { return titolo; }
            private set { titolo = value; NotifyPropertyChanged("Titolo"); }
        }
        /// <summary>
        /// False until the view model assigns a level, since new elements start at None.
        /// </summary>
        public bool IsNext
        {
            get
            {
                return (Livello != NavigatorLevel.None);
            }
        }

        public bool Current
        {
            get
            {
                return current;
            }

            set
            {
                current = value;
                NotifyPropertyChanged("Current");
            }
        }

        public System.Windows.FontWeight FontWeight
        {
            get
            {
                return fontWeight;
            }

            set
            {
                fontWeight = value;
                NotifyPropertyChanged("FontWeight");
            }
        }

        public NavigatorLevel Livello
        {
            get { return livello; }
            set { livello = value; NotifyPropertyChanged("Livello"); }
        }

        #endregion

        #region costruttori
        public NavigatorElement(string Titolo)
        {           
            this.Titolo = Titolo;            
        }
        #endregion

        #region eventi
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
        }
        #endregion
    }
            
}
