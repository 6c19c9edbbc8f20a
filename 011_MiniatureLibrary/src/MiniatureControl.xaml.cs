/*
 * A WPF user control that shows a list of page thumbnails held by a MiniatureManager, which it
 * creates and sets as its own DataContext. Each public method and handler casts DataContext back
 * to MiniatureManager, so the control's state lives in that manager's Miniature collection. User
 * actions such as add, delete, move, select, edit and auto-compose are turned into bubbling routed
 * events that carry CurrentIndex, the last valid selection. A separate pocket mode marks pages as
 * included or excluded and reports each change through SyncIndiciPocket. Thumbnail width changes
 * are spread over background dispatcher passes, one thumbnail per pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using CursorManager;
using System.Windows.Input;
using System.IO;

namespace MiniatureLibrary
{
	/// <summary>
	/// Interaction logic for MiniatureControl.xaml
	/// </summary>
	public partial class MiniatureControl : UserControl
	{
		#region "Dichiarazioni e Properties"

		//Indice di cambiamento delle dimensioni delle miniature
		int index = 0;

		// parte dedicata alla gestione Tasche
		List<int> IndiciPocket;
		int PocketIndex;
		int minNumPage;

		/// <summary>
		/// Count of pages that can go in the pocket. ArrangePocket adds 1 for each thumbnail and
		/// takes 1 back for cover and FaceOff types, so those types count as zero.
		/// </summary>
		int NumPage;

		public int TipologiaDisegno { get; set; }
		/// <summary>
		/// Forwards to a static member of MiniatureManager, so the value is shared by every
		/// instance of this control.
		/// </summary>
		public ImageBrush FaceOffBackGround
		{
			get { return MiniatureManager.SfondoFaceOff; }
			set { MiniatureManager.SfondoFaceOff = value; }
		}

		public delegate void ChangeSizeDelegate();
		/// <summary>
		/// Resizes one thumbnail per call and then queues itself again at Background priority until
		/// index reaches Count. Input and rendering can run between steps this way. The queued call
		/// runs only after the current one returns, so it sees the incremented index. With 3
		/// thumbnails it runs four times, and the fourth call stops.
		/// </summary>
		public void ChangeSize()
		{
			if (index < ((MiniatureManager)this.DataContext).Miniature.Count)
			{
				((MiniatureManager)this.DataContext).Miniature[index].MaxWidth = MaxSize;
				Anteprime.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ChangeSizeDelegate(ChangeSize));
				index++;
			}
		}

		/// <summary>
		/// Index of the last valid selection, or -1 before anything is selected. Routed events
		/// report this value, and the up/down handlers move it along with the moved page.
		/// </summary>
		int CurrentIndex = -1;
		/// <summary>
		/// The manager is created here and set as DataContext. Every member casts DataContext to
		/// MiniatureManager, so setting a DataContext of another type makes those casts throw.
		/// </summary>
		public MiniatureControl()
		{
			InitializeComponent();
			this.Loaded += new RoutedEventHandler(MiniatureControl_Loaded);
			MiniatureManager m = new MiniatureManager();
			this.DataContext = m;
            ((MiniatureManager)this.DataContext).Caricato += Caricato;
			((MiniatureManager)this.DataContext).ProgressPage += PageProgress;
		}

		void MiniatureControl_Loaded(object sender, RoutedEventArgs e)
		{
			((MiniatureManager)this.DataContext).Caricato += Caricato;
			((MiniatureManager)this.DataContext).ProgressPage += PageProgress;
		}
       
		// ----- parte dedicata alla gestione Tasche ---

		public delegate void SyncIndiciDelegate(object sender, SyncPoketEventArgs e);
		public event SyncIndiciDelegate SyncIndiciPocket;

		public event EventHandler Caricato;

		/// <summary>
		/// Evento lanciato al cambio di pagina durante le transizioni del libro
		/// </summary>
        public event MiniatureManager.ProgressPageDelegate PageProgress;

		//proprietà di dipendenza AbilitaFunction
		public bool AbilitaFunction
		{
			get { return (bool)GetValue(AbilitaFunctionProperty); }
			set { SetValue(AbilitaFunctionProperty, value); }
		}

		//dichiarazione della proprietà di dipendenza
		public static DependencyProperty AbilitaFunctionProperty =
		DependencyProperty.Register(
		"AbilitaFunction",
		typeof(bool),
		typeof(MiniatureControl),
		new PropertyMetadata(false, OnAbilitaFunctionChanged));

		//Callback OnAbilitaFunctionChange dove richiamo il metodo a video
		static void OnAbilitaFunctionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MiniatureControl cnt = (MiniatureControl)d;
			bool vl = (bool)e.NewValue;
			cnt.OnAbilitaFunctionChanged(vl);
		}

		/// <summary>
		/// Hidden keeps the Command element's layout space, while Collapsed would release it.
		/// </summary>
		void OnAbilitaFunctionChanged(bool value)
		{
			if (value)
			{
				Command.Visibility = Visibility.Visible;
			}
			else
			{
				Command.Visibility = Visibility.Hidden;
			}
		}

		public double MaxSize
		{
			get { return (double)GetValue(MaxSizeProperty); }
			set { SetValue(MaxSizeProperty, value); }
		}

		public static DependencyProperty MaxSizeProperty =
			DependencyProperty.Register(
			"MaxSize",
			typeof(double),
			typeof(MiniatureControl),
			new PropertyMetadata(200.0, OnMaxSizeChanged));

		static void OnMaxSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MiniatureControl cnt = (MiniatureControl)d;
			double vl = (double)e.NewValue;
			cnt.OnMaxSizeChanged(vl);
		}

		/// <summary>
		/// Does nothing before a manager is attached. Otherwise it sets the walk back to the first
		/// thumbnail and starts the ChangeSize chain that applies the new MaxSize.
		/// </summary>
		void OnMaxSizeChanged(double value)
		{
			if (DataContext == null)
				return;
			index=0;
			Anteprime.Dispatcher.BeginInvoke(DispatcherPriority.Background,new ChangeSizeDelegate(ChangeSize));
		}

		#endregion
		#region "ROUTED EVENT"

        public delegate void RoutedEventMiniatureHandler(object sender, RoutedEventMiniaturaArgs e);

        public static readonly RoutedEvent ModifiedPageEvent = EventManager.RegisterRoutedEvent(
                    "ModifiedPage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));
        public static readonly RoutedEvent AutoComposePageEvent = EventManager.RegisterRoutedEvent(
                    "AutoComposePage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));
        public static readonly RoutedEvent SelectedPageEvent = EventManager.RegisterRoutedEvent(
                    "SelectedPage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));
        public static readonly RoutedEvent AddPageEvent = EventManager.RegisterRoutedEvent(
                    "AddPage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));
        public static readonly RoutedEvent DeletePageEvent = EventManager.RegisterRoutedEvent(
                    "DeletePage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));
        public static readonly RoutedEvent UpPageEvent = EventManager.RegisterRoutedEvent(
                    "UpPage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));
        public static readonly RoutedEvent DownPageEvent = EventManager.RegisterRoutedEvent(
                    "DownPage", RoutingStrategy.Bubble, typeof(RoutedEventMiniatureHandler), typeof(MiniatureControl));

        public delegate void RoutedDragEventMiniatureHandler(object sender, PageDragEventArgs e);
        public event RoutedDragEventMiniatureHandler DragPage;


        /// <summary>
        /// Evento generato per ogni modifica.
        /// </summary>
        public event RoutedEventMiniatureHandler ModifiedPage
        {
            add { AddHandler(ModifiedPageEvent, value); }
            remove { RemoveHandler(ModifiedPageEvent, value); }
        }

            /// <summary>
            /// Evento generato per ogni richiesta di composizione automatica
            /// </summary>
            public event RoutedEventMiniatureHandler AutoComposePage
        {
            add { AddHandler(AutoComposePageEvent, value); }
            remove { RemoveHandler(AutoComposePageEvent, value); }
        }

        /// <summary>
        /// Evento generato per ogni cambio di selezione
        /// </summary>
        public event RoutedEventMiniatureHandler SelectedPage
        {
            add { AddHandler(SelectedPageEvent, value); }
            remove { RemoveHandler(SelectedPageEvent, value); }
        }

        /// <summary>
        /// Evento generato per ogni aggiunta di una miniatura.
        /// </summary>
        public event RoutedEventMiniatureHandler AddPage
        {
            add { AddHandler(AddPageEvent, value); }
            remove { RemoveHandler(AddPageEvent, value); }
        }

        /// <summary>
        /// Evento generato per ogni cancellazione di una miniatura.
        /// </summary>
        public event RoutedEventMiniatureHandler DeletePage
        {
            add { AddHandler(DeletePageEvent, value); }
            remove { RemoveHandler(DeletePageEvent, value); }
        }

        /// <summary>
        /// Evento generato per ogni spostamento di una miniatura.
        /// </summary>
        public event RoutedEventMiniatureHandler UpPage
        {
            add { AddHandler(UpPageEvent, value); }
            remove { RemoveHandler(UpPageEvent, value); }
        }
        /// <summary>
        /// Evento generato per ogni spostamento di una miniatura.
        /// </summary>
        public event RoutedEventMiniatureHandler DownPage
        {
            add { AddHandler(DownPageEvent, value); }
            remove { RemoveHandler(DownPageEvent, value); }
        }

        /// <summary>
        /// Each routed event raised here carries the current CurrentIndex as SelectIndex and
        /// bubbles from this control up through its ancestors.
        /// </summary>
        private void RaisePageEvent(RoutedEvent e)
        {
            RoutedEventMiniaturaArgs args = new RoutedEventMiniaturaArgs(e);
            args.SelectIndex = CurrentIndex;
            RaiseEvent(args);
        }
        
		#endregion

		public int Count
		{
			get
			{
				return ((MiniatureManager)this.DataContext).Miniature.Count;
			}
		}
		#region "Selezione"
		public int SeletedIndex
		{
			get
			{
				return Anteprime.SelectedIndex;
			}
			set
			{
				Anteprime.SelectedIndex = value;
			}
		}
		#endregion

		#region "Gestione Lista"

        /// <summary>
        /// Clears the existing thumbnails first, so the list then holds only the new empty ones.
        /// </summary>
        public void LoadMiniatureVuote(int numMiniature, FrameworkElement ElementoVuoto, string[] types,Size sz,Size sz2)
        {
            ((MiniatureManager)this.DataContext).Miniature.Clear();
            ((MiniatureManager)this.DataContext).CreaMiniatureVuote(Anteprime,numMiniature, ElementoVuoto, types, sz, VisualizzaIndex,sz2);
        }

        /// <summary>
        /// Thumbnails at even positions get "Fronte" and those at odd positions get "Retro", for
        /// example 0 and 2 are Fronte and 1 is Retro. IndexOf returns the first match, so a
        /// thumbnail held twice would get the label of its first position.
        /// </summary>
        public void SetDescrizioneFronteRetro()
        {
            foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
            {
                m.MeseCalendario = ((MiniatureManager)this.DataContext).Miniature.IndexOf(m) % 2 == 0 ? "Fronte" : "Retro";
                m.Notifica("IndexPageTitolo");
            }
        }

        public void SetDescrizioneInternoEsterno()
        {
            foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
            {
                m.MeseCalendario = ((MiniatureManager)this.DataContext).Miniature.IndexOf(m) % 2 == 0 ? "Interno" : "Esterno";
                m.Notifica("IndexPageTitolo");
            }
        }

		/// <summary>
		/// Sets read-only on every thumbnail and sends change notifications, so bound title and
		/// move controls refresh.
		/// </summary>
		public void SetSoloLettura()
		{
			foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
			{
				m.IsSolaLettura = true;
				m.Notifica("IndexPageTitolo");
                m.Notifica("SpostaPageVisible");
            }
        }
		/// <summary>
		/// Aggiunge una miniatura vuota nell'ultima posizione dela lista miniature 
		/// </summary>
		/// <param name="ElementoVuoto">elemento per "disegnare" miniatura vuota</param>
		/// <param name="sz">Size della miniatura</param>
		/// <param name="tipo">Tipologia di miniatura</param>
		public void AddMiniaturaVuota(FrameworkElement ElementoVuoto, Size sz,Miniatura.ITipoMiniatura tipo)
		{
            ((MiniatureManager)this.DataContext).AddMiniatureVuota(Anteprime, ElementoVuoto, sz, tipo);
			ShowGallery();
		}
		
		/// <summary>
		/// skipID and sololettura are passed on to the manager's loader along with the current
		/// index visibility.
		/// </summary>
		public void LoadFromFile(string path, bool sololettura,string skipID="")
		{
            ((MiniatureManager)this.DataContext).ApriMiniature(Anteprime,path, VisualizzaIndex, skipID, sololettura);
		}

        public void SaveIntoFile(string path)
        {
            ((MiniatureManager)this.DataContext).SaveMiniature(path);
        }


		#endregion

		#region "GestionePocket"
		/// <summary>
		/// Enters pocket mode. Cover and FaceOff pages are collapsed, and every page gets an action
		/// label: " Aggiungi " with the Opacity overlay visible if its index is in indici,
		/// otherwise " Elimina ". Example: 10 thumbnails with one Copertina and two FaceOff give
		/// NumPage 7. Elimina decides whether the pocket buttons are shown.
		/// </summary>
		public void ArrangePocket(int IdPocket, List<int> indici, bool Elimina, int MinNumPage)
		{
			NumPage = 0;
			IndiciPocket = new List<int>();

			foreach (int ind in indici)
			{
				IndiciPocket.Add(ind);
			}

			PocketIndex = IdPocket;

			minNumPage = MinNumPage;
			foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
			{
				if (m.TipoMiniatura == Miniatura.ITipoMiniatura.Copertina ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffFront ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffBack ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffPro ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffGriffe)
				{
					m.Visibile = Visibility.Collapsed;
					NumPage--;
				}
				if (Elimina)
				{
					m.PocketModificabile = Visibility.Visible;
				}
				else
				{
					m.PocketModificabile = Visibility.Collapsed;
				}
				NumPage++;
				m.IsPocket = Visibility.Collapsed;
				m.TestoPocketVisibile = Visibility.Visible;
				// This local shadows the resize field of the same name; it is the page's position
				// used for the lookup in IndiciPocket.
				int index = ((MiniatureManager)this.DataContext).Miniature.IndexOf(m);
				// These exact strings, spaces included, are compared by Includi_Click to decide
				// whether a click adds or removes.
				m.TestoPocket = " Elimina ";
				m.Opacity = Visibility.Collapsed;
				if (IndiciPocket.Contains(index))
				{
					m.TestoPocket = " Aggiungi ";
					m.Opacity = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Leaves pocket mode. Hidden cover and FaceOff pages are shown again, pocket controls are
		/// hidden and the canvas size is set to zero. Here IsPocket is set back to Visible, which
		/// double-click editing requires.
		/// </summary>
		public void ResetPocket()
		{
			foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
			{
				if (m.TipoMiniatura == Miniatura.ITipoMiniatura.Copertina ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffFront ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffBack ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffPro ||
					m.TipoMiniatura == Miniatura.ITipoMiniatura.FaceOffGriffe)
				{
					m.Visibile = Visibility.Visible;
				}
				m.PocketModificabile = Visibility.Collapsed;
				m.IsPocket = Visibility.Visible;
				m.TestoPocketVisibile = Visibility.Collapsed;
				m.Opacity = Visibility.Collapsed;
				m.CanvasSize = new Size(0, 0);

			}
		}


		/// <summary>
		/// setta la size di canvasrettangolo
		/// </summary>
		public void SetCanvasPocket(double w = 0, double h = 0)
		{
			foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
			{
				m.CanvasSize = new Size(w, h);
				if (w * h > 0)
				{
					m.IsPocket = Visibility.Collapsed;
				}
			}
			if (w * h > 0)
			{
				gallery.Visibility = Visibility.Collapsed;
				anteprimetxt.Visibility = Visibility.Collapsed;
			}
			else
			{

				ShowGallery();
				anteprimetxt.Visibility = Visibility.Visible;
			}
		}

		#endregion

		#region "Gestione Miniature"
		/// <summary>
		/// Set della visibilità dell'indice di pagina
		/// </summary>
		public Visibility VisualizzaIndex { get; set; }

		/// <summary>
		/// Metodo che inizializza una labella nell'indice passato
		/// </summary>
		/// <param name="id">indice della labella da inizializzare</param>
		/// <param name="Elemento">FrameworkElmente di riferimento</param>
		/// <param name="Tipo">Tipologia della miniatura</param>
		/// <param name="sz">Size della miniatura</param>
		public void SetMiniatura(int id, FrameworkElement Elemento, Miniatura.ITipoMiniatura Tipo, Size sz, string Mese, ModePage ModeDrawPage, List<FrameworkElement> img = null, Effect eff = null)
		{
			Elemento.Effect = eff;
			if (id < ((MiniatureManager)this.DataContext).Miniature.Count)
			{
				((MiniatureManager)this.DataContext).Miniature[id].TipoMiniatura = Tipo;
				((MiniatureManager)this.DataContext).SetMiniatura(id, Elemento, sz, Mese, ModeDrawPage, img);
			}
			else
			{
				((MiniatureManager)this.DataContext).AddMiniatura(Elemento, Tipo, sz, VisualizzaIndex).MeseCalendario = Mese;
			}
			Elemento.Effect = null;

		}

		/// <summary>
		/// Returns null for an id at or beyond Count; negative ids are not checked here.
		/// </summary>
		public Miniatura GetMiniatura(int id)
		{
			if (id < ((MiniatureManager)this.DataContext).Miniature.Count)
			{
				return ((MiniatureManager)this.DataContext).Miniature[id];
			}
			return null;
		}

		/// <summary>
		/// Removes the page at idOld and inserts it just before the page that was at idNew.
		/// Example: [A,B,C,D] with 0 and 2 gives [B,A,C,D]. Afterwards every page's IndexPage is
		/// set to an empty string.
		/// </summary>
		public void SwapMiniatura(int idOld, int idNew)
		{
			Miniatura a = ((MiniatureManager)this.DataContext).Miniature[idOld];
			Miniatura n = ((MiniatureManager)this.DataContext).Miniature[idNew];
			((MiniatureManager)this.DataContext).Miniature.Remove(a);
			((MiniatureManager)this.DataContext).Miniature.Insert(((MiniatureManager)this.DataContext).Miniature.IndexOf(n), a);
			foreach (Miniatura m in ((MiniatureManager)this.DataContext).Miniature)
			{
				m.IndexPage ="";
			}
		}

		/// <summary>
		/// Aggiunge una miniatura nella posizione "id" 
		/// </summary>
		/// <param name="Elemento">FrameworkElmente</param>
		/// <param name="Tipo">Tipologia della miniatura</param>
		/// <param name="sz">Size della miniatura</param>
		public void InsertMiniatura(int id, FrameworkElement Elemento, Miniatura.ITipoMiniatura Tipo, Size sz)
		{
			((MiniatureManager)this.DataContext).InsertMiniatura(Elemento, Tipo, id,sz);
		}

		/// <summary>
		/// elimina miniatura dalla posizione passata
		/// </summary>
		/// <param name="Index">indice della miniaturadel da eliminare</param>
		public void DeleteMiniatura(int Index)
		{
			if (Index >= ((MiniatureManager)this.DataContext).Miniature.Count)
			{
				return;
			}
			((MiniatureManager)this.DataContext).RemoveMiniatura(Index);
			ShowGallery();
		}

		public void ShowGallery()
		{

			if (((MiniatureManager)this.DataContext).Miniature.Count > 50)
			{
				gallery.Visibility = Visibility.Collapsed;
			}
			else
			{
				gallery.Visibility = Visibility.Visible;
			}
           
            gallery.Visibility = Visibility.Visible;
            
		}

		/// <summary>
		/// Decodes the stored image bytes at 200 pixels wide. OnLoad reads the whole stream during
		/// EndInit, so the MemoryStream can be closed right after. An out-of-range index or missing
		/// bytes returns an empty BitmapImage instead of null.
		/// </summary>
		public BitmapImage MiniaturaImage(int Index)
		{
			BitmapImage bm = new BitmapImage();
			if (Index >= ((MiniatureManager)this.DataContext).Miniature.Count || Index < 0)
			{
				return bm;
			}
			if (((MiniatureManager)this.DataContext).Miniature[Index].ImageByte == null)
			{
				return bm;
			}
			System.IO.MemoryStream ms = new System.IO.MemoryStream(((MiniatureManager)this.DataContext).Miniature[Index].ImageByte);
			bm.BeginInit();
			bm.StreamSource = ms;
			bm.DecodePixelWidth = 200;
			bm.CacheOption = BitmapCacheOption.OnLoad;
			bm.EndInit();
			ms.Close();
			return bm;
		}

		public string MiniaturaTitle(int Index)
		{
			// An out-of-range index returns an empty title.
			if (Index >= ((MiniatureManager)this.DataContext).Miniature.Count || Index < 0)
			{
				return "";
			}
			return ((MiniatureManager)this.DataContext).Miniature[Index].IndexPageTitolo;
		}

		#endregion

		#region "responders eventi miniatura"

		/// <summary>
		/// Only raises AddPage; adding the thumbnail is left to the event's handlers.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (AddPageEvent != null)
				this.RaisePageEvent(AddPageEvent);
		}

		/// <summary>
		/// Clearing the selection raises SelectionChanged with -1, which leaves CurrentIndex
		/// unchanged. The move runs only when CurrentIndex is at least 2 and inside the list, so
		/// positions 0 and 1 never move up here. The two pages are swapped in place, both IndexPage
		/// values are set to empty, and CurrentIndex follows the moved page before UpPage reports
		/// it.
		/// </summary>
		private void up_Click(object sender, RoutedEventArgs e)
		{
			Anteprime.SelectedItems.Clear();
			if (CurrentIndex - 1 <= 0 || CurrentIndex >= ((MiniatureManager)this.DataContext).Miniature.Count)
				return;
			Miniatura m = ((MiniatureManager)this.DataContext).Miniature[CurrentIndex];
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex] = ((MiniatureManager)this.DataContext).Miniature[CurrentIndex - 1];
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex - 1] = m;
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex].IndexPage = "";
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex - 1].IndexPage = "";
			CurrentIndex--;
			if (UpPageEvent != null)
			{
				this.RaisePageEvent(UpPageEvent);
			}
		}

		/// <summary>
		/// Only raises DeletePage; removing the thumbnail is left to handlers, for example through
		/// DeleteMiniatura.
		/// </summary>
		private void del_Click(object sender, RoutedEventArgs e)
		{
			if (DeletePageEvent != null)
				RaisePageEvent(DeletePageEvent);
		}

		public void ClearSelection()
		{
			Anteprime.SelectedItems.Clear();
		}

		/// <summary>
		/// Needs a valid selection that is not the last page. The page swaps with the next one,
		/// both IndexPage values are set to empty, and CurrentIndex moves down with it before
		/// DownPage is raised.
		/// </summary>
		private void down_Click(object sender, RoutedEventArgs e)
		{
			Anteprime.SelectedItems.Clear();
			if (CurrentIndex < 0 || CurrentIndex + 1 >= ((MiniatureManager)this.DataContext).Miniature.Count)
				return;
			Miniatura m = ((MiniatureManager)this.DataContext).Miniature[CurrentIndex];
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex] = ((MiniatureManager)this.DataContext).Miniature[CurrentIndex + 1];
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex + 1] = m;
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex].IndexPage = "";
			((MiniatureManager)this.DataContext).Miniature[CurrentIndex+1].IndexPage = "";
			CurrentIndex++;
			if (DownPageEvent != null)
			{
				this.RaisePageEvent(DownPageEvent);
			}
		}
		#endregion

		/// <summary>
		/// Porta il focus sulla lista delle miniature
		/// </summary>
		public void Focus()
		{
			Anteprime.Focus();
		}

		/// <summary>
		/// A cleared selection (-1) is ignored, so CurrentIndex keeps the last real selection for
		/// later move and delete actions.
		/// </summary>
		private void Anteprime_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (Anteprime.SelectedIndex != -1)
			{
				CurrentIndex = Anteprime.SelectedIndex;
			}
		}

		/// <summary>
		/// The radio button's content is either "max", which gives 200, or a column count n. The
		/// width becomes (ActualWidth - 40n) / n, and never less than 200. Example: ActualWidth
		/// 1000 and n 3 give (1000 - 120) / 3 ≈ 293.3. ActualWidth 600 with n 3 gives 160, which is
		/// raised to 200.
		/// </summary>
		private void RadioButton_Checked(object sender, RoutedEventArgs e)
		{
			if (((RadioButton)sender).Content.ToString().ToLower() == "max")
			{
				MaxSize = 200;
				return;
			}
			double x = Convert.ToDouble(((RadioButton)sender).Content.ToString());
			x = (((double)this.ActualWidth - 40 * (double)x) / (double)x);
			if (x < 200)
				x = 200;
			MaxSize = x;
		}

		/// <summary>
		/// SelectedPage is raised before ModifiedPage, so listeners can pick up the selection
		/// before handling the edit request. Both carry the same index.
		/// </summary>
		private void Modifica_Click(object sender, MouseButtonEventArgs e)
		{
			if (SelectedPageEvent != null)
				RaisePageEvent(SelectedPageEvent);
			if (ModifiedPageEvent != null)
				RaisePageEvent(ModifiedPageEvent);
		}

		/// <summary>
		/// The old index is the current selection. The new index is the position of the thumbnail
		/// bound to the element under the drop. Both are sent through the plain CLR DragPage event,
		/// not a routed one.
		/// </summary>
		private void brd_Drop(object sender, DragEventArgs e)
		{
			int indexOld = CurrentIndex;
			int indexNew = ((MiniatureManager)this.DataContext).Miniature.IndexOf((Miniatura)((FrameworkElement)e.OriginalSource).DataContext);
			if (DragPage != null)
				DragPage(sender, new PageDragEventArgs(e, indexOld, indexNew));
		}

		private void Delete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (DeletePageEvent != null)
				RaisePageEvent(DeletePageEvent);
		}

		/// <summary>
		/// fix memoria
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{

			((MiniatureManager)this.DataContext).DisposeMiniature();
			GC.Collect(10, GCCollectionMode.Forced);
			GC.WaitForPendingFinalizers();
			GC.Collect(10, GCCollectionMode.Forced);
		}
		/// <summary>
		/// No drag starts while an override cursor is set. A drag needs the left button held, no
		/// drag in progress, and a move of more than 2 units on either axis from startPoint. The
		/// drag cursor is built from the second child of the Grid two levels above the Border
		/// sender, so the template must keep that shape. DragDrop.DoDragDrop blocks until the drop
		/// ends, and isDown stays true until the next image mouse button event.
		/// </summary>
		private void MovePage(object sender, MouseEventArgs e)
		{
			if (System.Windows.Input.Mouse.OverrideCursor != null)
				return;
			DragDropEffects e1 = DragDropEffects.Move;

			// determine if the mouse button is down and if we're not already moving an item
			if (e.LeftButton == MouseButtonState.Pressed && !isDown)
			{
				// grab our starting point
				Point checkPoint = Mouse.GetPosition((IInputElement)e.Source);

				// check if the starting point has been moved enough that we should start a drag operation
				if (Math.Abs(this.startPoint.X - (double)checkPoint.X) > 2.0 ||
					Math.Abs((double)this.startPoint.Y - (double)checkPoint.Y) > 2.0)
				{
					this.startPoint = e.GetPosition(this);

					CursorManager.CursorHelper.CreateCursor(
						this,
                        (Image)((Grid)((Border)((Border)sender).Parent).Parent).Children[1]);

					// instantiate our data object
					Dictionary<string, Int32> d = new Dictionary<string, int>();
					d.Add("fotos", 0);
					isDown = true;

					// fire off our drag operation with the move effect
					DragDrop.DoDragDrop((Border)sender, d, e1);
				}
			}

		}

		/// <summary>
		/// Indices outside the list's item range are ignored. A valid index updates both the list
		/// selection and CurrentIndex before SelectedPage is raised.
		/// </summary>
		public void SelezionaMiniatura(int index)
		{
			if (Anteprime.Items.Count > index && index >= 0)
			{
				Anteprime.SelectedIndex = index;
				CurrentIndex = Anteprime.SelectedIndex;
				if (SelectedPageEvent != null)
					RaisePageEvent(SelectedPageEvent);
			}
		}

		/// <summary>
		/// Set when a drag starts and cleared by the image mouse button handlers, so one press
		/// cannot start a second drag.
		/// </summary>
		bool isDown = false;
		Point startPoint;
		private void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.startPoint = e.GetPosition(this);
			if (isDown)
				isDown = false;
		}

		private void img_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.startPoint = e.GetPosition(this);
			isDown = false;
		}

		/// <summary>
		/// Only a double-click counts, and only on a thumbnail whose IsPocket is Visible, so pocket
		/// mode and canvas mode block editing. Marking the event handled stops the list from
		/// processing the click further.
		/// </summary>
		private void brd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				Miniatura m = ((Miniatura)((FrameworkElement)sender).DataContext);
				if (m.IsPocket != Visibility.Visible)
					return;
				SelezionaMiniatura(Anteprime.SelectedIndex);
				if (ModifiedPageEvent != null)
					RaisePageEvent(ModifiedPageEvent);
				e.Handled = true;
			}
		}

		private void Autocom_Click(object sender, MouseButtonEventArgs e)
		{
			if (SelectedPageEvent != null)
				RaisePageEvent(SelectedPageEvent);
			if (AutoComposePageEvent != null)
				RaisePageEvent(AutoComposePageEvent);
		}

		/// <summary>
		/// Metodo di gestione dell'aggiunta o rimozione di pagine dalla tasca
		/// </summary>
		private void Includi_Click(object sender, RoutedEventArgs e)
		{
			// A pocket change is reported as one index added or one index removed, for the pocket
			// recorded by ArrangePocket.
			SyncPoketEventArgs args = new SyncPoketEventArgs(PocketIndex,
				new List<int>(),
				new List<int>()
				);

			Miniatura m = ((Miniatura)((Button)sender).DataContext);
			int index = ((MiniatureManager)this.DataContext).Miniature.IndexOf(m);
			// " Aggiungi " means the page is currently in the pocket list. Clicking removes it and
			// switches the label back to " Elimina ".
			if (((Button)sender).Content.ToString() == " Aggiungi ")
			{
				args.IndexRemoved.Add(index);
				IndiciPocket.Remove(index);
				m.Opacity = Visibility.Collapsed;
				m.TestoPocket = " Elimina ";
			}
			else
			{
				// Adding is refused when the pages left would fall to the minimum or below.
				// Example: NumPage 20, 4 already listed and minNumPage 16 give 20 - 4 = 16, so the
				// add is blocked and no event is raised.
				if (NumPage - IndiciPocket.Count <= minNumPage)
				{
					MessageBox.Show("Il libro che hai scelto deve avere un minimo di " + minNumPage.ToString() + " pagine");
					return;
				}

				args.IndexAdded.Add(index);
				m.Opacity = Visibility.Visible;
				IndiciPocket.Add(index);
				m.TestoPocket = " Aggiungi ";
			}
			if (SyncIndiciPocket != null)
				SyncIndiciPocket(sender, args);
		}

		/// <summary>
		/// Each drag entry flips ODrag between 0 and 0.5, so entering again undoes the previous
		/// change.
		/// </summary>
		private void brd_DragEnter_1(object sender, DragEventArgs e)
		{
			Miniatura m = ((Miniatura)((FrameworkElement)sender).DataContext);
			if (m.ODrag == 0)
				m.ODrag = 0.5;
			else
				m.ODrag = 0;
		}
        
	}
}
