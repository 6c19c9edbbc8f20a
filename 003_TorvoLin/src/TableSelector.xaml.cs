/*
 * A hover-to-pick grid for choosing rows by columns of photos per page. Setting Righe or Colonne
 * rebuilds an observable list of square cells bound to lbProvini, and LayoutUpdated retries the
 * build until the list box has a size. Hovering highlights every cell from the top-left corner to
 * the hovered one, resizes xgridds and xgridsn to match and shows the count. A click raises
 * ClickCellTable and freezes the highlight until the control is hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for TableSelector.xaml
    /// </summary>
    public partial class TableSelector : UserControl
    {
        /// <summary>
        /// A click sets this, so later hovers leave the chosen highlight alone; it is cleared only
        /// when the control becomes invisible.
        /// </summary>
        bool lockselect = false;

        /// <summary>
        /// One item per list box cell; every visual setter raises PropertyChanged, so the hover and
        /// reset code can restyle cells in place without rebuilding the list.
        /// </summary>
        public class CellTable : INotifyPropertyChanged
        {
            private Thickness borderThickness = new Thickness(1);
            public Thickness BorderThickness
            {
                get { return borderThickness; }
                set { borderThickness = value; RaisePropertyChangedEvent("BorderThickness"); ; }
            }
            /// <summary>
            /// The background starts at alpha 150, while the hover and visibility resets use alpha
            /// 100 for unselected cells.
            /// </summary>
            private Brush backgroundBrush = new SolidColorBrush(Color.FromArgb(150, 255, 255, 255));
            public Brush BackgroundBrush
            {
                get { return backgroundBrush; }
                set { backgroundBrush = value; RaisePropertyChangedEvent("BackgroundBrush"); ; }
            }
            private Brush borderBrush = new SolidColorBrush(Colors.Black);
            public Brush BorderBrush
            {
                get { return borderBrush; }
                set { borderBrush = value; RaisePropertyChangedEvent("BorderBrush"); ; }
            }
            private double width = 20;
            public double Width
            {
                get { return width; }
                set { width = value; RaisePropertyChangedEvent("Width"); }
            }
            private double height = 20;
            public double Height
            {
                get { return height; }
                set { height = value; RaisePropertyChangedEvent("Height"); }
            }

            /// <summary>
            /// Holds the 1-based position as row, the letter x, then column, such as 2x3; the mouse
            /// handlers split it on 'x' to get the numbers back.
            /// </summary>
            public string Name { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
            private void RaisePropertyChangedEvent(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(
                      this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
        ObservableCollection<CellTable> lsProvini = new ObservableCollection<CellTable>();
        public TableSelector()
        {
            InitializeComponent();
        }

        public static DependencyProperty RigheProperty = DependencyProperty.Register("Righe", typeof(int), typeof(TableSelector), new PropertyMetadata(0, OnRigheChanged));
        public int Righe
        {
            get
            {
                return (int)GetValue(RigheProperty);
            }
            set
            {
                SetValue(RigheProperty, value); 
            }
        }

        private static void OnRigheChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TableSelector diagramControl = (TableSelector)d;
            int child = (int)e.NewValue;
            diagramControl.OnRigheChanged(child);
        }
        private void OnRigheChanged(int Righe)
        {
            calculateTable();
        }

        public static DependencyProperty ColonneProperty = DependencyProperty.Register("Colonne", typeof(int), typeof(TableSelector), new PropertyMetadata(0, OnColonneChanged));
        public int Colonne
        {
            get
            {
                return (int)GetValue(ColonneProperty);
            }
            set
            {
                SetValue(ColonneProperty, value);
            }
        }

        private static void OnColonneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TableSelector diagramControl = (TableSelector)d;
            int child = (int)e.NewValue;
            diagramControl.OnColonneChanged(child);
        }
        private void OnColonneChanged(int Righe)
        {
            calculateTable();
        }
        /// <summary>
        /// Builds one cell per row and column pair in row-major order, named from 1x1 upward, and
        /// binds the list to lbProvini.
        /// </summary>
        private void calculateTable()
        {
            // With either count at 0 the old cells are kept, because this return comes before the
            // list is cleared.
            if (Righe == 0 || Colonne == 0) return;
            lsProvini.Clear();

            // Forces a synchronous layout pass so ActualWidth and ActualHeight below reflect the
            // current size.
            lbProvini.InvalidateArrange();
            lbProvini.UpdateLayout();

            // Before the first layout these are 0; returning with the list already cleared leaves
            // it empty, so UserControl_LayoutUpdated calls back here later.
            if (lbProvini.ActualWidth == 0) return;
            if (lbProvini.ActualHeight == 0) return;

            // This is integer division, and only Righe counts: Righe 4 gives 200 / 4 - 6 = 44, and
            // Righe 30 gives 6 - 6 = 0, which ends the build. Height equals width, so cells are
            // square.
            double w = 200 / Righe - 6;
            double h = w;
            if (w == 0) return;

            for (int r = 0; r < Righe; r++)
            {
                for (int c = 0; c < Colonne; c++)
                {
                    lsProvini.Add(new CellTable { Width = w, Height = h, Name = (r + 1).ToString() + "x" + (c + 1).ToString() });
                }
            }
            lbProvini.ItemsSource = lsProvini;
        }
        private void RectProv_MouseEnter(object sender, MouseEventArgs e)
        {
            // After a click the highlight stays frozen until UserControl_IsVisibleChanged clears
            // lockselect.
            if (lockselect) return;
            // Recovers the hovered cell's 1-based row and column from its name; for example, 2x3
            // gives r 2 and c 3.
            string nm = (((sender as FrameworkElement).DataContext) as CellTable).Name;
            int r = Convert.ToInt32(nm.Split(new char[] { 'x' })[0]);
            int c = Convert.ToInt32(nm.Split(new char[] { 'x' })[1]);

            // Collects the names of every cell in the rectangle from 1x1 to the hovered cell:
            // hovering 2x3 lists six names.
            List<string> lsRiquadri = new List<string>();
            for (int rr = 1; rr <= r; rr++)
            {
                for (int cc = 1; cc <= c; cc++)
                {
                    lsRiquadri.Add(rr.ToString() + "x" + cc.ToString());
                }
            }

            // Cells inside the rectangle get a red 2-pixel border and a white fill; all others
            // return to the unselected look.
            foreach (CellTable cell in lsProvini)
            {
                if (lsRiquadri.Contains(cell.Name))
                {
                    cell.BorderBrush = new SolidColorBrush(Colors.Red);
                    cell.BorderThickness = new Thickness(2);
                    cell.BackgroundBrush = new SolidColorBrush(Colors.White);
                }
                else
                {
                    cell.BorderBrush = new SolidColorBrush(Colors.Black);
                    cell.BorderThickness = new Thickness(1);
                    cell.BackgroundBrush = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
                }
            }

            // Both grids are rebuilt with r rows and c columns of default size, so they mirror the
            // hovered rectangle.
            xgridds.RowDefinitions.Clear();
            xgridds.ColumnDefinitions.Clear();

            xgridsn.RowDefinitions.Clear();
            xgridsn.ColumnDefinitions.Clear();

            for (int rr = 0; rr < r; rr++)
            {
                xgridds.RowDefinitions.Add(new RowDefinition());
                xgridsn.RowDefinitions.Add(new RowDefinition());
            }
            for (int cc = 0; cc < c; cc++)
            {
                xgridds.ColumnDefinitions.Add(new ColumnDefinition());
                xgridsn.ColumnDefinitions.Add(new ColumnDefinition());
            }

            txtTable.Text = (r * c).ToString() + " Foto per pagina";
        }

        private void RectProv_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void RectProv_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // When ClickCellTable has no handler, nothing happens and the selection stays
            // unlocked.
            if (ClickCellTable != null)
            {
                // The lock is set before the event is raised, so hovering again does not change
                // the highlight during or after the handler.
                lockselect = true;
                string nm = (((sender as FrameworkElement).DataContext) as CellTable).Name;
                int r = Convert.ToInt32(nm.Split(new char[] { 'x' })[0]);
                int c = Convert.ToInt32(nm.Split(new char[] { 'x' })[1]);

                ClickCellTable(sender, new CellTableEventArgs(r, c));
            }
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // On each layout pass this retries the build until calculateTable has filled the list.
            if(lsProvini.Count == 0) 
                calculateTable();
        }
        public event RoutedClickEventHandler ClickCellTable;
        public delegate void RoutedClickEventHandler(object sender, CellTableEventArgs e);
        
        public class CellTableEventArgs
        {
            public CellTableEventArgs(int Riga, int Colonna)
            {
                RowIndex = Riga;
                ColIndex = Colonna;
            }
            public int RowIndex { get; set; }
            public int ColIndex { get; set; }
        }

        /// <summary>
        /// This runs on both showing and hiding. Only hiding unlocks the selection, but both reset
        /// every cell's look; the grids and txtTable keep their last values.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == false)
            {
                lockselect = false;
            }
            foreach (CellTable cell in lsProvini)
            {
                cell.BorderBrush = new SolidColorBrush(Colors.Black);
                cell.BorderThickness = new Thickness(1);
                cell.BackgroundBrush = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
            }
        }

        public event RoutedEventHandler CloseTable;
    }
}
