/*
 * Builds a live preview of an agenda page inside a wizard and, on confirmation, raises a bubbling
 * routed event that carries the chosen settings. ShowWizard must run first: it stores the photo
 * list and wizard type, clears the preview and fills the year combo. Each change to the graphic,
 * year, theme, notation or week then calls CreaAgenda. CreaAgenda rebuilds the whole canvas
 * through a lazily created ElementManager: the first photo in a placeholder, then an optional
 * stretched background, the agenda block and an optional note block. Only the opacity slider
 * changes the existing background without a rebuild.
 */
using GarbeRel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using TorvoLin.Manager;
using System.IO;
using System.Windows.Media;
using CommonData;
using ImageUtility;
using FolderBrowser;
using TorvoLin.ViewModel;
using ShaderEffectLibrary;
using TorvoLin.GraficheElement;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per ucWizardAgenda.xaml
    /// </summary>
    public partial class ucWizardAgenda : UserControl
    {
        /// <summary>
        /// Carries the wizard's final choices to whoever handles CreateAgenda: the selected graphic
        /// array, the theme index as text, the year, the notation index, the note size index and
        /// the background opacity.
        /// </summary>
        public class RoutedEventWizardAgendaArgs : RoutedEventArgs
        {
            public RoutedEventWizardAgendaArgs(RoutedEvent e) { this.RoutedEvent = e; }

            public object[] Grafica { get; set; }
            public string Tema { get; set; }
            public Int32 Anno { get; set; }
            public Int32 Motivo { get; set; }
            public Int32 dimMotivo { get; set; }
            public double Opacity { get; set; }

        }

        public delegate void RoutedEventWizardAgendaHandler(object sender, RoutedEventWizardAgendaArgs e);

        /// <summary>
        /// Registered with Bubble routing, so a parent element can handle CreateAgenda for this
        /// control.
        /// </summary>
        public static readonly RoutedEvent CreateAgendaEvent = EventManager.RegisterRoutedEvent("CreateAgenda", RoutingStrategy.Bubble, typeof(RoutedEventWizardAgendaHandler), typeof(ucWizardAgenda));
        public event RoutedEventWizardAgendaHandler CreateAgenda
        {
            add { this.AddHandler(CreateAgendaEvent, value); }
            remove { this.RemoveHandler(CreateAgendaEvent, value); }
        }

        /// <summary>
        /// Replaced with an instance bound to CreateAgendaEvent each time the create button is
        /// clicked.
        /// </summary>
        RoutedEventWizardAgendaArgs eventArg = new RoutedEventWizardAgendaArgs(null);
        /// <summary>
        /// Holds three slots when a graphic is selected: the graphic ID as text, the thumbnail file
        /// path and an ImageBrush made from that file; ShowWizard resets it to null, which leaves
        /// the preview without a background.
        /// </summary>
        object[] gfCalendar;

        ObservableCollection<PhotoBrowser> foto;
        /// <summary>
        /// Week number passed to the agenda element; it starts at 1 and each Button_Click adds one.
        /// </summary>
        int week = 1;

        int typeWizard;
        GraficaSfondo grSfondo;
        int IdType;

        const double SpagioBorders = 13.330708661417322;
        const double SpazioNota = 6.692913385826771;

        public ucWizardAgenda()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting a category node loads that category's images into the shared graphics model;
        /// other node types are ignored.
        /// </summary>
        private void treevGrafiche_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null) return;
            if(e.NewValue is GraficheCategory)
                App.graficheModel.SetDataImage(((GraficheCategory)e.NewValue).CategoryPath);

        }

        /// <summary>
        /// Builds gfCalendar from the picked graphic and rebuilds the preview so the new background
        /// appears at once.
        /// </summary>
        private void LBgraficheC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;

            if (e.AddedItems[0] is GraficaWithImage)
            {
                gfCalendar = new object[3];
                gfCalendar[0] = ((GraficaWithImage)e.AddedItems[0]).IDGrafica.ToString();
                gfCalendar[1] = System.IO.Path.Combine(FileTypeInfo.GetDirectory(((GraficaWithImage)e.AddedItems[0]).GraficaInfo.TipoFile, TipoFileDownload.Thumb), ((GraficaWithImage)e.AddedItems[0]).GraficaInfo.NomeFile);
                gfCalendar[2] = new ImageBrush(ImageManipulation.ImageFromString(gfCalendar[1].ToString())) { Stretch = Stretch.Fill };
                CreaAgenda();
            }
        }


        /// <summary>
        /// Copies the current control values into fresh event arguments and raises CreateAgenda;
        /// the preview itself is not passed on.
        /// </summary>
        private void btnCreaCalendario_Click(object sender, RoutedEventArgs e)
        {
            if (CreateAgendaEvent != null)
            {
                eventArg = new RoutedEventWizardAgendaArgs(CreateAgendaEvent);

                eventArg.Grafica = gfCalendar;
                eventArg.Anno = AnnoAgenda;
                eventArg.Tema = SelTema.SelectedIndex.ToString();
                eventArg.Motivo = SelNotazione.SelectedIndex;
                eventArg.dimMotivo = SelDimNote.SelectedIndex;
                eventArg.Opacity = slSfondo.Value;

                
                this.RaiseEvent(eventArg);
            }
        }

        private void btnAnnCalendario_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void AggiornaSimulaPageCalendar()
        {
        }

        /// <summary>
        /// Must be called before CreaAgenda, which reads the foto list and typeWizard stored here.
        /// </summary>
        public void ShowWizard(ObservableCollection<PhotoBrowser> foto,int typeWizard)
        {
            this.typeWizard = typeWizard;

            this.foto = foto;

            ((GraficheCategory)treevGraficheC.Items[0]).IsSelected = true;

            gfCalendar = null;

            ((Canvas)brdCanvas.Child).Children.Clear();

            selcomboannoop.Items.Clear();

            // Offers three years around the current date: in months 1 to 6 the previous, current
            // and next year, otherwise the current year and the two after it.
            if (DateTime.Now.Month <= 6)
            {
                selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year - 1 });
                selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });

            }
            else
            {
                selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 2 });

            }

            // Index 1 preselects the current year in the first half of the year and the next year
            // in the second half.
            selcomboannoop.SelectedIndex = 1;

        }

        /// <summary>
        /// Rebuilds the preview from scratch in a fixed order: clear the canvas, set the working
        /// area, reset the layout, add the photo and its placeholder, then the background, agenda
        /// and note, and finally clear the selection.
        /// </summary>
        public void CreaAgenda()
        {

            // PManager is null until the control is loaded, and AnnoAgenda stays 0 until a year
            // has been selected, so both cases skip the rebuild.
            if (this.IsLoaded == false) return;

            if (AnnoAgenda == 0) return;

            Mouse.OverrideCursor = Cursors.Wait;

            SyncManager MyThread = new SyncManager();
            
            Canvas cvs;
            cvs = PManager.CVSParent;

            ((Canvas)brdCanvas.Child).Children.Clear();

            // Insets the working area 5 units on each side; with a 410x310 border it becomes a
            // 400x300 rectangle at (5,5), the basis for all positions below.
            PManager.AreaInnerVerde = new Rect(5, 5, brdCanvas.ActualWidth - 10, brdCanvas.ActualHeight - 10);

            ZentazoElement StartHImage;
            StartHImage = null;

            PManager.ResetLayOut();
            
            // Only the first photo is used; it gets a 1-unit white border effect and a dim gray
            // drop shadow.
            if (foto.Count > 0)
            {
                StartHImage = PManager.AggiungiElemento(foto[0].ShowPath, new Point(0, 0), ZentazoElementType.Image, foto[0].KeyFile);

                GarbeRel.InfoTopEffect p = new GarbeRel.InfoTopEffect();
                p.Effect = null;
                p.DisplayName = "bordinopersonalizzato";
                p.BrushBorder = new SolidColorBrush(Colors.White);
                p.ThicknessBorder = new Thickness(1);
                StartHImage.ApplicaEffetto(p);

                StartHImage.Effect = new System.Windows.Media.Effects.DropShadowEffect() { Color = Colors.DimGray };
            }

            // For type 1 the placeholder fills the upper right quarter minus margins: with a
            // 400x300 area it sits at (218.33, 18.33) and measures about 173.34 by 123.34. Other
            // types get a third-size box at the top right edge, about 106.67 by 73.34 at (285,
            // 18.33).
            if (typeWizard == 1)
            {
                PManager.AggiungiSegnaposto(new Point(PManager.AreaInnerVerde.X + (PManager.AreaInnerVerde.Width / 2) + (SpagioBorders), PManager.AreaInnerVerde.Top + (SpagioBorders)), Utility.SizeSafe((PManager.AreaInnerVerde.Width / 2) - (SpagioBorders * 2), ((PManager.AreaInnerVerde.Height / 2) - (SpagioBorders * 2))));
            }
            else
            {
                PManager.AggiungiSegnaposto(new Point(PManager.AreaInnerVerde.X + (PManager.AreaInnerVerde.Width) - ((PManager.AreaInnerVerde.Width / 3) - (SpagioBorders * 2)) - (SpagioBorders), PManager.AreaInnerVerde.Top + (SpagioBorders)), Utility.SizeSafe((PManager.AreaInnerVerde.Width / 3) - (SpagioBorders * 2), ((PManager.AreaInnerVerde.Height / 3) - (SpagioBorders * 2))));
            }

            PManager.LoadImgToSegnaposto(false);

            // After the photo is loaded into the placeholder, its swap image is hidden.
            if (StartHImage != null)
                StartHImage.GetImgSwap().Visibility = Visibility.Collapsed;


            if (gfCalendar != null)
            {
                // The list handler always stores an ImageBrush, which builds the background from
                // the ID and path; any other brush is used directly.
                if (gfCalendar[2] is ImageBrush)
                {
                    grSfondo = new GraficaSfondo(gfCalendar[0].ToString(), gfCalendar[1].ToString());
                    grSfondo.Layout = GraficheLayout.Stretch;
                    grSfondo.Width = Utility.DimSafe(this.brdCanvas.ActualWidth);
                    grSfondo.Height = Utility.DimSafe(this.brdCanvas.ActualHeight);
                    grSfondo.Reflection = false;
                }
                else
                {
                    grSfondo = new GraficaSfondo((Brush)gfCalendar[2]);
                    grSfondo.Layout = GraficheLayout.Stretch;
                    grSfondo.Width = Utility.DimSafe(this.brdCanvas.ActualWidth);
                    grSfondo.Height = Utility.DimSafe(this.brdCanvas.ActualHeight);
                    grSfondo.Reflection = false;
                }


                if (grSfondo != null)
                {
                    grSfondo.Opacity = this.slSfondo.Value;
                    // A very low Z index keeps the background beneath every other element on the
                    // canvas.
                    Panel.SetZIndex(grSfondo, -1073741824);
                    cvs.Children.Add(grSfondo);
                }
            }

            AddAgenda(AnnoAgenda, week);

            // Notation index 2 means no note block, matching SelTema_SelectionChanged disabling
            // the note size combo for that index.
            if (SelNotazione.SelectedIndex != 2)
                AddNota(SelNotazione.SelectedIndex);

            PManager.AnnullaSelezione();

            if (typeWizard == 2)
                cvs.Effect = new Monocromatico();

            Mouse.OverrideCursor = null;



        }

        /// <summary>
        /// Adds the agenda element from a semicolon-separated descriptor of year, week, theme
        /// index, the text notazione, 5 and True, then sizes it to the left half of the working
        /// area: 200 by 300 at (5,5) for a 400x300 area.
        /// </summary>
        public void AddAgenda(Int32 Year, Int32 Week)
        {
            ZentazoElement HCAL;
            HCAL = PManager.AggiungiElemento((Year.ToString() + ";" + Week.ToString() + ";" + SelTema.SelectedIndex.ToString() + ";notazione;" + 5 + ";True"), new Point(0d, 0d), ZentazoElementType.Agenda);

            HCAL.WidthContent = PManager.AreaInnerVerde.Width / 2;
            HCAL.HeightContent = PManager.AreaInnerVerde.Height;
            HCAL.Position = new Point(PManager.AreaInnerVerde.X, PManager.AreaInnerVerde.Y);
            HCAL.InvalidateArrange();
            HCAL.UpdateLayout();

        }

        /// <summary>
        /// Adds the note element whose descriptor starts with the notation index and the font size,
        /// then places it in the right half, offset by SpazioNota.
        /// </summary>
        public void AddNota(int IdType)
        {
            double FONTSIZE = 13.385826771653543;

            // Size index 0 halves the base font size to about 6.69, index 2 doubles it to about
            // 26.77, and any other index keeps about 13.39.
            if (SelDimNote.SelectedIndex == 0) FONTSIZE = FONTSIZE * 0.5;
            if (SelDimNote.SelectedIndex == 2) FONTSIZE = FONTSIZE * 2;

            ZentazoElement htTesto;
            htTesto = PManager.AggiungiElemento(IdType + ";" + FONTSIZE + ";" + SelTema.SelectedIndex + ";nota;" + 5 + ";True", new Point(0d, 0d), ZentazoElementType.NOT);

            // Type 1 puts the note in the lower right quarter: for a 400x300 area about 193.31 by
            // 150 at (211.69, 155).
            if (typeWizard == 1)
            {
                htTesto.WidthContent = (PManager.AreaInnerVerde.Width / 2) - SpazioNota;
                htTesto.HeightContent = (PManager.AreaInnerVerde.Height / 2);
                htTesto.Position = new Point(PManager.AreaInnerVerde.X + (PManager.AreaInnerVerde.Width / 2) + SpazioNota, PManager.AreaInnerVerde.Y + (PManager.AreaInnerVerde.Height / 2));
            }

            // Type 2 starts higher and is taller, 200 high at Y = 105 for the same area.
            if (typeWizard == 2)
            {
                htTesto.WidthContent = (PManager.AreaInnerVerde.Width / 2) - SpazioNota;
                htTesto.HeightContent = (PManager.AreaInnerVerde.Height / 1.5);
                htTesto.Position = new Point(PManager.AreaInnerVerde.X + (PManager.AreaInnerVerde.Width / 2) + SpazioNota, PManager.AreaInnerVerde.Y + (PManager.AreaInnerVerde.Height / 3));
            }

            htTesto.InvalidateArrange();
            htTesto.UpdateLayout();

        }

        GarbeRel.ElementManager pManager;
        /// <summary>
        /// Created on first access once the control is loaded and bound to the border's child
        /// canvas; before loading it returns null.
        /// </summary>
        GarbeRel.ElementManager PManager
        {
            get
            {
                if (pManager == null && this.IsLoaded)
                {
                    pManager = new GarbeRel.ElementManager(TipiComposizione.Libero) { CVSParent = (Canvas)brdCanvas.Child };
                }


                return pManager;
            }
            set
            {
                pManager = value;
            }
        }

        int AnnoAgenda;


        /// <summary>
        /// Parses the chosen year from the item content and rebuilds the preview.
        /// </summary>
        private void selcomboanno_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;

            if (e.AddedItems.Count == 0) return;

            AnnoAgenda = Convert.ToInt32(((ComboBoxItem)e.AddedItems[0]).Content.ToString());

            CreaAgenda();
        }

        private void SelTema_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;

            if (e.AddedItems.Count == 0) return;

            // This handler may serve more than one combo; only when the sender is the notation
            // combo does it toggle the note size combo.
            if (sender == SelNotazione) SelDimNote.IsEnabled = (SelNotazione.SelectedIndex != 2);

            CreaAgenda();
        }

        /// <summary>
        /// Advances the agenda by one week and rebuilds.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            week++;

            CreaAgenda();
        }

        private void slSfondo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.IsLoaded == false) return;

            // Changes only the existing background's opacity; if no graphic has been chosen there
            // is nothing to update.
            if (grSfondo != null)
                grSfondo.Opacity = this.slSfondo.Value;
        }

    }

}
