namespace TorteNex
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for H5Menu.xaml
    /// </summary>
    public partial class H5Menu
    {
        /// <summary>
        /// Definisce la definizione per la Dependency Property <see cref="TitleProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(H5Menu), new FrameworkPropertyMetadata("Titolo"));

        /// <summary>
        /// Sender is whatever raised the double click, passed through unchanged.
        /// </summary>
        public delegate void TitleMenuDoubleClickEventHandler(object sender, EventArgs e);


        /// <summary>
        /// Definisce la definizione per la Dependency Property <see cref="ButtonTextProperty"/>.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(string), typeof(H5Menu), new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty ButtonVisibleProperty =
            DependencyProperty.Register("ButtonVisible", typeof(bool), typeof(H5Menu), new PropertyMetadata(false));

        /// <summary>
        /// valore precedente di altezza
        /// </summary>
        private double oldHeight = 0;
        /// <summary>
        /// The title lives inside the ContentTemplate, so it is found after Loaded rather than by
        /// field name.
        /// </summary>
        private H5MTitle menuTitle;

        /// <summary>
        /// Set when AvviaWait runs before the title is found; Loaded starts the wait then.
        /// </summary>
        private bool AvviaWaitOnLoad = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="H5Menu"/> class.
        /// </summary>
        public H5Menu()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(H5Menu_Loaded);
        }

        void H5Menu_Loaded(object sender, RoutedEventArgs e)
        {

            // Finds the first ContentPresenter in the visual tree; the template's DataTemplate
            // resolves the name "HBT" against it.
            ContentPresenter WContentPresenter = FindVisualChild<ContentPresenter>(this);
            DataTemplate mydataTemplate = WContentPresenter.ContentTemplate;
            menuTitle = (H5MTitle)mydataTemplate.FindName("HBT", WContentPresenter);
            if (AvviaWaitOnLoad)
            {
                AvviaWait();
            }
            
        }


        /// <summary>
        /// Evento che viene generato quanto si effettua un doppioclick sul titolo
        /// </summary>
        public event TitleMenuDoubleClickEventHandler TitleMenuDoubleClick;

        /// <summary>
        /// Evano che si verifica quando si effettua il click sul pulsante del titolo.
        /// </summary>
        public event RoutedEventHandler TitleMenuButtonClick;

        /// <summary>
        /// Title Property
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

   
        /// <summary>
        /// Gets or sets the text of the title button.
        /// </summary>
        /// <value>The button text.</value>
        public string ButtonText
        {
            get { return (string)this.GetValue(ButtonTextProperty); }
            set { this.SetValue(ButtonTextProperty, value); }
        }

        public bool ButtonVisible
        {
            get { return (bool)this.GetValue(ButtonVisibleProperty); }
            set { this.SetValue(ButtonVisibleProperty, value); }
        }


        /// <summary>
        /// Posizione dell'oggetto
        /// </summary>
        public Point Position { get; set; }
        /// <summary>
        /// Ottiene o imsposta il valore della posizione dell'oggetto.
        /// </summary>
        public Point MiddelPosition { get; set; }


        /// <summary>
        /// Ottiene il numero di oggeti contenuti nel menu.
        /// </summary>
        public int MenuItemCount
        {
            // Content must be a Panel (a StackPanel in the XAML); assigning any other content
            // makes these members throw.
            get { return ((Panel)Content).Children.Count; }
        }


        /// <summary>
        /// Elimina tutti gli oggetti figli contenuti
        /// </summary>
        public void clearMenuItems()
        {
            ((Panel)Content).Children.Clear();
        }

        /// <summary>
        /// Aggiunge un oggeto del tipo HBMItem
        /// </summary>
        public void addMenuItem()
        {
            ((Panel)Content).Children.Add(new H5MItem());
        }

        /// <summary>
        /// Aggiunge un oggeto del tipo HBMItem
        /// </summary>
        public void addMenuItem(H5MItem HBMItem)
        {
            ((Panel)Content).Children.Add(HBMItem);
        }

        /// <summary>
        /// Restituice l'oggetto nella posizione voluta.
        /// </summary>
        public H5MItem getMenuItem(int ID)
        {
            // Throws when ID is out of range or the child is not an H5MItem.
            return (H5MItem)((Panel)Content).Children[ID];
        }

        public void disattivaTuttiElementi()
        {
            foreach (object voce in ((Panel)Content).Children)
            {
                 ((H5MItem)voce).Disattiva();
            }
        }

        /// <summary>
        /// Elimina l'oggetto nella posizione voluta
        /// </summary>
        public void delMenuItem(int Pos)
        {
            ((Panel)Content).Children.RemoveAt(Pos);
        }

        /// <summary>
        /// Elimina l'oggetto 
        /// </summary>
        public void delMenuItem(H5MItem HBMItem)
        {
            ((Panel)Content).Children.Remove(HBMItem);
        }


        /// <summary>
        /// Like getMenuItem but with no cast, so any child type can be returned.
        /// </summary>
        public UIElement getUIItem(int ID)
        {
            return ((Panel)Content).Children[ID];
        }

        /// <summary>
        /// A call made before Loaded, or one that fails, is deferred to Loaded instead of being
        /// lost.
        /// </summary>
        public void AvviaWait()
        {
                try
                {
                    if (menuTitle == null)
                    {
                        AvviaWaitOnLoad = true;
                    }
                    else
                    {
                        menuTitle.AvviaWait();
                    }
                }
                catch (Exception)
                {
                    AvviaWaitOnLoad = true;
                }
        }

        /// <summary>
        /// Before the title is found only a pending start is cancelled, and no stop request is queued.
        /// </summary>
        public void StopWait()
        {
                try
                {
                    AvviaWaitOnLoad = false;
                    if (menuTitle != null)
                    {
                        menuTitle.StopWait();
                    }
                }
                catch (Exception)
                {
                }
        }

        /// <summary>
        /// Depth-first search; returns the first match at any depth, or null.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
                                    where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Gestione evento per il ridimensionamento del Men, effetto apertura e chiusura menu.
        /// </summary>
        /// <param name="sender">oggetto che inizializza l'evento.</param>
        /// <param name="e">Parametro.</param>
        private void HBarTitle_CollapseChanged(object sender, CommonData.CollapseEventArg e)
        {
            Storyboard mainBoard = new Storyboard();
            DoubleAnimation heightAnimation = new DoubleAnimation();
            heightAnimation.Duration = TimeSpan.FromSeconds(.5);
            // Starts from the rendered height, since Height is NaN unless set explicitly.
            heightAnimation.From = this.ActualHeight;
            heightAnimation.AccelerationRatio = .5;
            if (e.Collapse)
            {
                // Collapsing shrinks to MinHeight and saves the current height; expanding goes
                // back to that saved value, which is 0 until the first collapse.
                heightAnimation.To = this.MinHeight;
                oldHeight = this.ActualHeight;
            }
            else
            {
                heightAnimation.To = oldHeight;
            }
            // Targets this control by its Name ("menu" in XAML), so the storyboard began on this
            // control can resolve it.
            Storyboard.SetTargetName(heightAnimation, this.Name);
            Storyboard.SetTargetProperty(heightAnimation, new PropertyPath("Height"));
            mainBoard.Children.Add(heightAnimation);
            mainBoard.Begin(this);
        }

        /// <summary>
        /// Handles the MouseDown event of the HBarContainer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void menu_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void HBT_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (TitleMenuDoubleClick != null)
            {
                TitleMenuDoubleClick.Invoke(sender, new EventArgs());
            }
            // Marked handled so the double click does not bubble up to parent controls.
            e.Handled = true;

        }

        private void HBT_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (TitleMenuButtonClick != null)
            {
                TitleMenuButtonClick.Invoke(sender, e);
            }
        }

       
    }
}
