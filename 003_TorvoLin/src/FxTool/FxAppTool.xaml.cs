/*
 * A WPF control that shows a menu of effect families and, when one is picked, slides in a panel of
 * effect icons bound to an EffettiVM view model that the icons can be dragged from. Menu handlers
 * either change the view model's family or category or raise events so the host opens other tools.
 * OpenFX sets IsFXOpned before starting the open storyboard, and Animation_Completed reads it to
 * collapse the menu bar. CloseTab resets the family and runs the close storyboard, whose
 * completion raises OpenFxClick with "close". Drags carry the chosen AppEffetti in a dictionary
 * that GetDroppedEffect hands back to the view model.
 */
namespace FxTool
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using Fx = DataModel;
    using System.Windows.Media.Animation;
    using DataModel;
    using VM;
    using System.Collections.Generic;

    /// <summary>
    /// Interaction logic for FxAppTool.xaml
    /// </summary>
    public partial class FxAppTool : UserControl
    {
        /// <summary>
        /// Created once in the constructor and used as the DataContext, so the XAML bindings and
        /// every handler here share this one instance.
        /// </summary>
        public EffettiVM effettiVM { get; private set; }

        public event EventHandler<TorvoLin.LaboratorioEffetti.EventArgsMB> MenuBarClick;

        public static Image imgSel;
        /// <summary>
        /// The sender is the string "open" or "close" rather than this control, so subscribers must
        /// read the panel state from the sender.
        /// </summary>
        public event EventHandler<EventArgs> OpenFxClick;
        public event EventHandler openMultiFoto;

        /// <summary>
        /// These events mostly pass this control as sender; IcoDoubleClick, OpenSettingFX and icon
        /// clicks on openMultiFoto pass the clicked AppEffetti instead.
        /// </summary>
        public event EventHandler IcoDoubleClick;
        public event EventHandler OpenSettingFX;
        public event EventHandler openMagicFoto;
        public event EventHandler openMagicTesto;
        public event EventHandler openActionFoto;
        public event EventHandler openStileCopertina;
        public event EventHandler openFotoTesto;

        private bool pnlEffettiOpen = false;
        private bool pnlCorniciOpen = false;
        private bool pnlMultyFotoOpen = false;

        /// <summary>
        /// Both storyboards are looked up once in the constructor and their Completed handlers
        /// attached there, so each Begin call fires the same handler.
        /// </summary>
        private Storyboard OpenAnimation;
        private Storyboard CloseAnimation;

        public FxAppTool()
        {
            this.InitializeComponent();

            // FindResource throws if the key is missing, and if the resource is not a Storyboard
            // the next line fails on null.
            OpenAnimation = this.FindResource("OpenFX") as Storyboard;
            OpenAnimation.Completed += (sender, e) => Animation_Completed(sender, e);

            CloseAnimation = this.FindResource("CloseFX") as Storyboard;
            CloseAnimation.Completed += (sender, e) => CloseAnimation_Completed(sender, e);

            pnlEffettiOpen = false;
            pnlCorniciOpen = false;
            pnlMultyFotoOpen = false;

            // The view model starts on TopTen, so the TopTen label is highlighted to match, the
            // same pairing boFxToptex keeps.
            effettiVM = new EffettiVM(Fx.TagFxCategoria.TopTen);

            tbTopTen.Foreground = new SolidColorBrush(Colors.DarkOrange);

            DataContext = effettiVM;
            LblPreferitiCount.Content = "";

            TXTInfoUP();
        }

        /// <summary>
        /// The host hears about the close only once the close storyboard has finished, not at the
        /// moment of the click.
        /// </summary>
        private void CloseAnimation_Completed(object sender, EventArgs e)
        {
            if (this.OpenFxClick != null)
            {
                this.OpenFxClick("close", new EventArgs());
            }
        }

        /// <summary>
        /// Builds the help text for the info panel, with a blank line between paragraphs.
        /// </summary>
        private void TXTInfoUP()
        {
            string txt = @"Questo 'Laboratorio Effetti' è stato ideato per rendere speciali le tue foto.";

            txt += "\n\nL'utilizzo è semplicissimo.";
            txt += "\n\nCliccando su un tasto 'Effetti' , 'Cornici' o altro, visualizzerai una serie di Icone/Effetti.";
            txt += "\n\nScegli e trascinala su una foto.";
            txt += "\n\nL'effetto è immediato.";
            txt += "\n\nClicca sulla [X] rossa per eliminare l'effetto.";
            
            tbInfoUP.Text = txt;
        }
        
        private void boShowEffetti_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OpenFX(TagFxFamiglia.Effetti);
        }

        /// <summary>
        /// visible drives only the cover button; isgraficadesign shows txtInfo and collapses all
        /// eight family buttons, otherwise they are shown. For example, (Visible, true,
        /// "Copertina") shows the cover button titled "Copertina" with no family buttons.
        /// </summary>
        public void MostraCopertinaDesign(Visibility visible, bool isgraficadesign = false, String title = "Stile Copertina")
        {
            Visibility vis = Visibility.Visible;
            if (isgraficadesign)
            {
                txtInfo.Visibility = Visibility.Visible;
                vis = Visibility.Collapsed;
            }
            else
            {
                txtInfo.Visibility = Visibility.Collapsed;
            }
            txtBCopertina.Text = title;
            bCopertine.Visibility = visible;
            boShowCornici.Visibility = vis;
            boShowMaschere.Visibility = vis;
            boShowMagic.Visibility = vis;
            boShowMultiFoto.Visibility = vis;
            boShowTesto.Visibility = vis;
            boShowFotoTesto.Visibility = vis;
            boShowEffetti.Visibility = vis;
            boShowFiltri.Visibility = vis;
        }

        private void boShowCornici_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OpenFX(TagFxFamiglia.Cornici);
        }

        private void boShowFiltri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OpenFX(TagFxFamiglia.Filtri);
        }

        private void boShowMaschere_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OpenFX(TagFxFamiglia.Maschere);
        }

        /// <summary>
        /// Sender is null here, while an icon click of the MultiFoto family passes its AppEffetti
        /// as sender.
        /// </summary>
        private void boShowMultiFoto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.openMultiFoto != null)
            {
                this.openMultiFoto(null, new EventArgs());
            }
        }

        private void boShowDiTendenza_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OpenFX(TagFxFamiglia.Tendenza);
        }

        private void boPiuUsati_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            effettiVM.SelectedPiuUsati();
        }

        private void imgRitorna_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseTab();
        }

        /// <summary>
        /// Resetting the family to Default means the next OpenFX call with any real family counts
        /// as a change and animates. The menu bar is shown at once, not when the storyboard ends.
        /// </summary>
        public void CloseTab()
        {
            effettiVM.Tag_FxFamiglia = TagFxFamiglia.Default;
            menuBar.Visibility = Visibility.Visible;
            CloseAnimation.Begin();
        }

        /// <summary>
        /// The drag payload that the view model reads is built in Draggable.
        /// </summary>
        public AppEffetti GetDroppedEffect(DragEventArgs e)
        {
            return effettiVM.GetDroppedEffect(e);
        }

        public void SetSelectedEffect(TagFxApp TagFxApplicato,int IDGrafica,int IDMaschera)
        {
            effettiVM.SetSelectedEffect(TagFxApplicato,IDGrafica, IDMaschera);
        }

        /// <summary>
        /// Set only by OpenFX just before the open storyboard starts; Animation_Completed reads it
        /// and clears it.
        /// </summary>
        private bool IsFXOpned = false;
        private void OpenFX(TagFxFamiglia tag)
        {
            // Picking Default or the family already shown does not restart the animation or raise
            // OpenFxClick; it only asks the view model to refresh the icons. For example, a second
            // click on Effetti while Effetti is open only refreshes.
            if (tag == TagFxFamiglia.Default || tag == effettiVM.Tag_FxFamiglia)
            {
                this.effettiVM.ListaIcoFXChanged();
                return;
            }

            IsFXOpned = true;

            // The family is set before the storyboard and before GetQtaActualFamiglieDett is read,
            // so both see the new family.
            effettiVM.Tag_FxFamiglia = tag;
            OpenAnimation.Begin();

            // Listed families get a fixed title; any other falls back to its enum name, so
            // Tendenza shows "Tendenza".
            LblTitoloPannello.Content = tag switch { TagFxFamiglia.Effetti => "Effetti", TagFxFamiglia.Cornici => "Cornici", TagFxFamiglia.Filtri => "Filtri", TagFxFamiglia.Maschere => "Maschere", TagFxFamiglia.DiTendenza => "DiTendenza", var altro => altro.ToString() };

            // Effetti uses the icon template and the TopTen/Viraggi/Speciali strip; other families
            // use the other template and show the detail strip only when GetQtaActualFamiglieDett
            // returns 2 or more, so 0 or 1 collapses it.
            if (effettiVM.Tag_FxFamiglia == TagFxFamiglia.Effetti)
            {
                lbIcoEffetti.ItemTemplate = this.FindResource("TemplateAppEffettiICO") as DataTemplate;
                bordCategorieDett.Visibility = Visibility.Collapsed;
                bordCategorieFx.Visibility = Visibility.Visible;
            }
            else
            {
                lbIcoEffetti.ItemTemplate = this.FindResource("TemplateAppEffetti") as DataTemplate;
                bordCategorieFx.Visibility = Visibility.Collapsed;
                if (effettiVM.GetQtaActualFamiglieDett() < 2)
                {
                    bordCategorieDett.Visibility = Visibility.Collapsed;
                }
                else
                {
                    bordCategorieDett.Visibility = Visibility.Visible;
                }
            }
            // Unlike "close", "open" is raised right away, before the open storyboard finishes.
            if (OpenFxClick != null)
            {
                OpenFxClick("open", new EventArgs());
            }
        }

        /// <summary>
        /// Runs only when the open storyboard completes; clearing the flag afterwards means each
        /// completion needs a fresh OpenFX to collapse the menu bar.
        /// </summary>
        private void Animation_Completed(object sender, EventArgs e)
        {
           
            if (this.IsFXOpned == false)
            {
                this.menuBar.Visibility = Visibility.Visible;
            }
            else
            {
                this.menuBar.Visibility = Visibility.Collapsed;
            }

            IsFXOpned = false;
        }

        /// <summary>
        /// All three lists start a drag of the view model's SelectedEffetto whenever their
        /// selection changes.
        /// </summary>
        private void lbIcoEffetti_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Draggable(sender, effettiVM);
        }
        
        private void lbTop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Draggable(sender, effettiVM);
        }

        private void lbPreferiti_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Draggable(sender, effettiVM);
        }
        
        /// <summary>
        /// The label shows the fixed prefix followed by whatever InPreferiti returns for the
        /// dropped data.
        /// </summary>
        private void boTrascinaPreferiti_Drop(object sender, DragEventArgs e)
        {
            this.LblPreferitiCount.Content = "Hai aggiunto: "+effettiVM.InPreferiti(e);
        }

        private void imgFxRemove_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            effettiVM.RemoveEffect();
        }

        /// <summary>
        /// The settings event fires only when the clicked element is bound to an AppEffetti and
        /// someone has subscribed; that effect is the sender.
        /// </summary>
        private void imgFxSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement el = e.Source as FrameworkElement;
            if (el.DataContext is AppEffetti && this.OpenSettingFX != null)
            {
                this.OpenSettingFX((AppEffetti)el.DataContext, new EventArgs());
            }
        }

        private void boTrascinaPreferiti_DragOver(object sender, DragEventArgs e)
        {
        }

        private void boTrascinaPreferiti_DragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Moves the panel up by its own height; for a 150 pixel panel the top margin goes from 150
        /// to -150 over 400 ms.
        /// </summary>
        private void bInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            double yNegative = -boInfo.ActualHeight;
            AnimateInfo(boInfo, new Thickness(0, yNegative, 0, 0));
        }

        /// <summary>
        /// Returns the top margin to the panel's height, the offset set when the control loads.
        /// </summary>
        private void infoClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            double altezza = boInfo.ActualHeight;
            AnimateInfo(boInfo, new Thickness(0,altezza, 0, 0));

        }

        /// <summary>
        /// ActualHeight is only known after layout, so the starting offset is set on Loaded rather
        /// than in the constructor.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            double altezza = boInfo.ActualHeight;
            boInfo.Margin = new Thickness(0, altezza, 0, 0);
        }


        /// <summary>
        /// Starting from the current margin lets a click during a running slide continue from where
        /// the panel is, and BeginAnimation replaces any margin animation already running.
        /// </summary>
        private void AnimateInfo(Border b,Thickness margin)
        {
            ThicknessAnimation ta = new ThicknessAnimation();

            ta.Duration = new Duration(new TimeSpan(0,0,0,0,400));

            ta.From = b.Margin;

            ta.To = margin;

            b.BeginAnimation(MarginProperty, ta);

        }

        /// <summary>
        /// The MultiFoto and double-click events are raised before the drag because DoDragDrop
        /// blocks until the drag ends; every AppEffetti click ends in a drag.
        /// </summary>
        private void AppEffetti_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement el = e.Source as FrameworkElement;
            if (el.DataContext is AppEffetti)
            {
                AppEffetti fx = (AppEffetti)el.DataContext;
                if (fx.GetTagFamiglia() == TagFxFamiglia.MultiFoto)
                {
                    if (this.openMultiFoto != null)
                    {
                        this.openMultiFoto(fx, new EventArgs());
                    }
                }
                if (e.ClickCount == 2)
                {
                    if (this.IcoDoubleClick != null)
                    {
                        this.IcoDoubleClick(fx, new EventArgs());
                    }
                }
                Draggable(sender, fx);
            }
        }

        /// <summary>
        /// The effect goes in a one-item list under the "py:AppEffetti" key, the shape the drop
        /// side reads back; only Move is offered.
        /// </summary>
        private void Draggable(object sender,AppEffetti effettoDrag)
        {
            DragDropEffects de = DragDropEffects.Move;

            Dictionary<string, List<AppEffetti>> data = new Dictionary<string, List<AppEffetti>>();
            data.Add("py:AppEffetti", new List<AppEffetti>() { effettoDrag});

            DragDrop.DoDragDrop((UIElement)sender, data, de);
        }

        /// <summary>
        /// Drags whatever the view model currently holds as SelectedEffetto.
        /// </summary>
        private void Draggable(object sender, EffettiVM effettiVM)
        {
            Draggable(sender,effettiVM.SelectedEffetto);
        }

        /// <summary>
        /// All three labels get one shared black brush, so after each category handler exactly one
        /// label is orange.
        /// </summary>
        private void resetColorTB_CatFX()
        {
            tbTopTen.Foreground = tbViraggi.Foreground = tbSpeciali.Foreground = new SolidColorBrush(Colors.Black);
        }
        
        /// <summary>
        /// Each category handler resets every label, sets the view model category and then
        /// highlights its own label.
        /// </summary>
        private void boFxToptex_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            resetColorTB_CatFX();
            effettiVM.Tag_FxCategoria = TagFxCategoria.TopTen;
            tbTopTen.Foreground = new SolidColorBrush(Colors.DarkOrange);
        }

        private void boFxViraggi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            resetColorTB_CatFX();
            effettiVM.Tag_FxCategoria = TagFxCategoria.Viraggi;
            tbViraggi.Foreground = new SolidColorBrush(Colors.DarkOrange);
        }

        private void boFxSpeciali_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            resetColorTB_CatFX();
            effettiVM.Tag_FxCategoria = TagFxCategoria.Speciali;
            tbSpeciali.Foreground = new SolidColorBrush(Colors.DarkOrange);
        }

        /// <summary>
        /// The effect comes from the context menu Tag, which Grid_PreviewMouseRightButtonDown_1
        /// sets before opening the menu.
        /// </summary>
        private void RimuoviDaPreferiti_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            AppEffetti ef = (AppEffetti)((ContextMenu)item.Parent).Tag;
            effettiVM.OutPreferiti(ef);
        }
   
        /// <summary>
        /// Only effects already in favorites open the menu; a right-click on any other does nothing
        /// here.
        /// </summary>
        private void Grid_PreviewMouseRightButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            AppEffetti ef = (AppEffetti)grid.Tag;
            if (ef.IsPreferiti)
            {
                grid.ContextMenu.Tag = ef;
                grid.ContextMenu.IsOpen = true;
            }
        }

        private void boShowMagic_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.openMagicFoto != null)
            {
                this.openMagicFoto(this, new EventArgs());
            }
        }

        private void boTestoMagic_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.TestoMagicClik();
        }

        /// <summary>
        /// Public so the host can raise the same event as the button; FotoTestoClik below does the
        /// same for openFotoTesto.
        /// </summary>
        public void TestoMagicClik()
        {
            if (this.openMagicTesto != null)
            {
                this.openMagicTesto(this, new EventArgs());
            }
        }
        public void FotoTestoClik()
        {
            if (this.openFotoTesto != null)
            {
                this.openFotoTesto(this, new EventArgs());
            }
        }



        /// <summary>
        /// The sender's Tag holds the toggle state: "1" shrinks the bar to 22 wide, hides GridFx
        /// and flips the parent 180 degrees; "2" restores 208 wide. The new state is written to
        /// showbar.Tag. Any other Tag changes no layout and still raises MenuBarClick with
        /// Chiusura.
        /// </summary>
        private void chiudibar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TorvoLin.LaboratorioEffetti.MBType mbType = TorvoLin.LaboratorioEffetti.MBType.Chiusura;
            if ((sender as FrameworkElement).Tag.ToString() == "1")
            {
                ((FrameworkElement)(sender as FrameworkElement).Parent).RenderTransform = new RotateTransform(180);
                showbar.Tag = "2";
                menuBar.Width = 22;
                this.GridFx.Visibility = Visibility.Collapsed;
                menuBar.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                menuBar.Margin = new Thickness(0);
                mbType = TorvoLin.LaboratorioEffetti.MBType.Nascondi;
                showbar.ToolTip = "Mostra la barra degli effetti";
                this.chiudibaroff.Visibility = Visibility.Collapsed;
                this.chiudibar.Visibility = Visibility.Collapsed;
            }
            else if ((sender as FrameworkElement).Tag.ToString() == "2")
            {
                ((FrameworkElement)(sender as FrameworkElement).Parent).RenderTransform = null;
                menuBar.Width = 208;
                showbar.ToolTip = "Nascondi la barra degli effetti";
                this.GridFx.Visibility = Visibility.Visible;
                menuBar.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                mbType = TorvoLin.LaboratorioEffetti.MBType.Mostra;
                menuBar.Margin = new Thickness(-8, -1, 0, 0);
                showbar.Tag = "1";
                this.chiudibaroff.Visibility = Visibility.Visible;
                this.chiudibar.Visibility = Visibility.Visible;
            }
            if (this.MenuBarClick != null)
            {
                this.MenuBarClick(this, new TorvoLin.LaboratorioEffetti.EventArgsMB { MBType = mbType });
            }
        }

        /// <summary>
        /// A click with only left Ctrl held on a mask thumbnail shows that mask's IDGrafica in a
        /// message box; other clicks do nothing.
        /// </summary>
        private void _thumbImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                AppMaschereDM am = ((FrameworkElement)sender).DataContext as AppMaschereDM;
                if (am != null)
                {
                    System.Windows.MessageBox.Show(am.GraficawithImage.IDGrafica+"");
                }
            }
        }

        private void boActionFoto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.openActionFoto != null)
            {
                this.openActionFoto(this, new EventArgs());
            }
        }

        private void boFotoTesto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.FotoTestoClik();
        }

        /// <summary>
        /// Raises openStileCopertina with this control as sender; nothing happens if there is no
        /// subscriber.
        /// </summary>
        private void cop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.openStileCopertina != null)
            {
                this.openStileCopertina(this, new EventArgs());
            }
        }




    }
}
