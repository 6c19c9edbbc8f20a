/*
 * Holds the state behind a photo composer view and tells bound controls when it changes. Page
 * counts, photo counts, modes and the screen id each raise PropertyChanged when set.
 * AggiornaControlliAutoComposizione works out a colour, a set of visibilities, a hint text and the
 * missing-photo count by comparing the selected count with the minimum and maximum. It runs when
 * either bound is set, but the NumFotoSelect setter does not call it, so after changing the
 * selection it must be called directly. Two converters turn an option value or a screen id into a
 * Visibility by matching it against the binding's parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;
using GarbeRel;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Carries the chosen composition type, option and background with a routed event; the
    /// constructor stores the event so the args are ready to raise.
    /// </summary>
    public class RoutedEventSelectedTipoComposizioneEventArgs : RoutedEventArgs
    {
        public RoutedEventSelectedTipoComposizioneEventArgs(RoutedEvent e)
            : base()
        {
            base.RoutedEvent = e;
        }

        public Brush SmartComposerBackground { get; set; }
        public TipiComposizione TipoComposizione { get; set; }
        public SmartComposerOptions SmartComposerOption { get; set; }
    }
    /// <summary>
    /// Carries the click operation with a routed event; the event is stored at construction in the
    /// same way.
    /// </summary>
    public class RoutedEventClickEventArgs : RoutedEventArgs
    {
        public ClickOperations ClickOperation { get; set; }
        public RoutedEventClickEventArgs(RoutedEvent e)
            : base()
        {
            base.RoutedEvent = e;
        }
    }

    /// <summary>
    /// Each notifying setter raises its own name, and the setters for page counts also raise the
    /// name of the derived text.
    /// </summary>
    public class ComposerViewModel : INotifyPropertyChanged
    {

        public Brush SmartComposerBackground { get; set; }

        #region OpzioniComposer
        public enum OpzioniComposer
        {
            None,
            EraseAll
        }
        OpzioniComposer opzioneComposer = OpzioniComposer.None;
        public OpzioniComposer OpzioneComposer
        {
            get { return opzioneComposer; }
            set
            {
                opzioneComposer = value;
                NotifyPropertyChanged("OpzioneComposer");
            }
        }
        #endregion OpzioniComposer
        #region SpecialModes
        /// <summary>
        /// Tipo di predisposizioni particolari ad esempio una sola foto su tutte le pagine
        /// </summary>
        public enum SpecialModes
        {
            None,
            OnePhotoOnAllPage,
            OnePhotoInnerPage
        }
        SpecialModes specialMode = SpecialModes.None;
        public SpecialModes SpecialMode
        {
            get { return specialMode; }
            set
            {
                specialMode = value;
                NotifyPropertyChanged("SpecialMode");
            }
        }
        #endregion SpecialModes
        private int idschermata = 0;
        public int IDSchermata
        {
            get { return idschermata; }
            set
            {
                idschermata = value;
                NotifyPropertyChanged("IDSchermata");
            }
        }
        private TipiComposizione tipoComposizione = TipiComposizione.None;
        public TipiComposizione TipoComposizione
        {
            get { return tipoComposizione; }
            set
            {
                tipoComposizione = value;
                NotifyPropertyChanged("TipoComposizione");
            }
        }
        private SmartComposerOptions smartComposerOption = SmartComposerOptions.None;
        public SmartComposerOptions SmartComposerOption
        {
            get { return smartComposerOption; }
            set
            {
                smartComposerOption = value;
                NotifyPropertyChanged("SmartComposerOption");
            }
        }
        private int numPage;
        public string NumPageTot
        {
            // With numCop 1 and numPage 20 this gives "Copertina + 20 pagine"; with numCop 0 it
            // gives "20 pagine".
            get { return (numCop > 0 ? "Copertina + " : "") + numPage + " pagine"; }
        }
        private double pageRatio=1;
        public double PageRatio
        {
            get { return pageRatio; }
            set
            {
                pageRatio =  value;
                NotifyPropertyChanged("PageRatio");
            }
        }
        public int NumPage
        {
            get { return numPage; }
            set
            {
                numPage = value;
                NotifyPropertyChanged("NumPage");
                // NumPageTot has no setter, so without this raise its bound text would stay stale
                // after a page change.
                NotifyPropertyChanged("NumPageTot");
            }
        }
        private int numCop;
        public int NumCop
        {
            get { return numCop; }
            set 
            { 
                numCop = value;
                NotifyPropertyChanged("NumCop");
                // Raised for the same reason as in NumPage, because the cover prefix depends on
                // numCop.
                NotifyPropertyChanged("NumPageTot");
            }
        }

        private int numFotoSelect = 0;
        /// <summary>
        /// numero di foto attualmente selezionate
        /// </summary>
        public int NumFotoSelect
        {
            get { return numFotoSelect; }
            set
            {
                numFotoSelect = value; 
                NotifyPropertyChanged("NumFotoSelect");
            }
        }
        private int fotoMancanti = 0;
        /// <summary>
        /// numero di foto che mancano alla composizione
        /// </summary>
        public int FotoMancanti
        {
            get { return fotoMancanti; }
            // Only written by AggiornaControlliAutoComposizione, which clamps it at zero.
            private set
            {
                fotoMancanti = value;
                NotifyPropertyChanged("FotoMancanti");
            }
        }

        private int numFotoMin;
        /// <summary>
        /// imposta il numero minimo di foto
        /// </summary>
        public int NumFotoMin
        {
            get { return numFotoMin; }
            set 
            {
                numFotoMin = value;
                NotifyPropertyChanged("NumFotoMin");
                // The status is worked out again after each new bound, so a later bound change
                // overrides earlier results.
                AggiornaControlliAutoComposizione();
            }
        }
        private int numFotoMax;
        /// <summary>
        /// imposta il numero massimo di foto
        /// </summary>
        public int NumFotoMax
        {
            get { return numFotoMax; }
            set
            {
                numFotoMax = value;
                NotifyPropertyChanged("NumFotoMax");
                AggiornaControlliAutoComposizione();
            }
        }

        /// <summary>
        /// Later branches read the chosen brush as the state. With min 10 and max 20, a selection
        /// of 5 gives Red, 25 gives Orange and 15 gives Green.
        /// </summary>
        public void AggiornaControlliAutoComposizione()
        {
            // With max 0 and a selection of at least min, neither the Orange nor the Green test
            // passes, so the result is Black with no hint text. With min 3, max 0 and a selection
            // of 5, the result is Black.
            if (numFotoSelect < numFotoMin)
                BrushFotoSelezionate = Brushes.Red;
            else if (numFotoSelect > numFotoMax && numFotoMax > 0)
                BrushFotoSelezionate = Brushes.Orange;
            else if (numFotoSelect <= numFotoMax && numFotoSelect >= numFotoMin)
                BrushFotoSelezionate = Brushes.Green;
            else
                BrushFotoSelezionate = Brushes.Black;

            // The add-photo control is shown only when too few photos are selected.
            if (BrushFotoSelezionate == Brushes.Red)
                AddFoto = System.Windows.Visibility.Visible;
            else
                AddFoto = System.Windows.Visibility.Collapsed;

            // The create control starts collapsed and is shown again only in the Green and Orange
            // branches, so Red and Black states offer no create action.
            VistaCrea = Visibility.Collapsed;

            if (BrushFotoSelezionate == Brushes.Black)
            {
                VistaOK = System.Windows.Visibility.Collapsed;
                VistaWarning = System.Windows.Visibility.Collapsed;
                TestoAutoComp = "";

            }
            else if (BrushFotoSelezionate == Brushes.Green)
            {
                VistaOK = System.Windows.Visibility.Visible;
                VistaWarning = System.Windows.Visibility.Collapsed;
                TestoAutoComp = "Fai click su crea per iniziare l'autocomposizione ";
                VistaCrea = System.Windows.Visibility.Visible;

            }
            else if (BrushFotoSelezionate == Brushes.Orange)
            {
                VistaOK = System.Windows.Visibility.Collapsed;
                VistaWarning = System.Windows.Visibility.Visible;
                TestoAutoComp = "Hai selezionato più foto del necessario, alcune saranno ignorate fai click su crea per iniziare ";
                VistaCrea = System.Windows.Visibility.Visible;

            }
            else if (BrushFotoSelezionate == Brushes.Red)
            {
                VistaOK = System.Windows.Visibility.Collapsed;
                VistaWarning = System.Windows.Visibility.Visible;
                TestoAutoComp = "Hai selezionato un numero insufficiente di foto ";
            }

            // The difference is clamped at zero. With min 10 and a selection of 4 this gives 6;
            // with a selection of 12 it gives 0.
            if (NumFotoMin - NumFotoSelect <= 0)
                FotoMancanti = 0;
            else
                FotoMancanti = NumFotoMin -NumFotoSelect;

            // Reads the field just written through FotoMancanti, so the missing-count view follows
            // the clamped value.
            VistaMancanti = (fotoMancanti > 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // The status properties below have plain private setters that raise nothing, so all of
            // their notifications are sent here. Without them, bindings would keep the old values.
            NotifyPropertyChanged("TestoAutoComp");

            NotifyPropertyChanged("BrushFotoSelezionate");
            NotifyPropertyChanged("AddFoto");
            NotifyPropertyChanged("VistaOK");
            NotifyPropertyChanged("VistaWarning");
            NotifyPropertyChanged("VistaCrea");
            NotifyPropertyChanged("FotoMancanti");
            NotifyPropertyChanged("VistaMancanti");
        }
        public List<CalroBex.TemaInfoModelli> TemaSelezionatoAll { get; set; }
        /// <summary>
        /// Written only by AggiornaControlliAutoComposizione. Before its first run these properties
        /// keep their defaults: a null brush and text, and Visible, which is the zero value of
        /// Visibility.
        /// </summary>
        public Brush BrushFotoSelezionate { get; private set; }
        public Visibility AddFoto { get; private set; }
        public Visibility VistaOK { get; private set; }
        public Visibility VistaCrea { get; private set; }
        public Visibility VistaWarning { get; private set; }
        public string TestoAutoComp { get; private set; }
        public Visibility VistaMancanti { get; private set; }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event with the given property name; when no handler is attached nothing
        /// happens.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(strInfo));

        }
    }
    /// <summary>
    /// Shows an element only when the bound option matches the converter parameter text, compared
    /// after lowering its case. Value OmbraConBordo with parameter "OmbraConBordo" gives Visible;
    /// with "ombra" it gives Hidden.
    /// </summary>
    public class SmartComposerOptionVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing value or parameter hides the element. Hidden keeps its layout space,
            // unlike Collapsed.
            if (value == null)
                return Visibility.Hidden;

            if (parameter == null)
                return Visibility.Hidden;

            // Each case compares the parameter against the lowercase name of that option only, so
            // exactly one parameter text matches each value.
            switch ((SmartComposerOptions)value)
            {
                case SmartComposerOptions.Ombra:
                    return parameter.ToString().ToLower() == "ombra" ? Visibility.Visible : Visibility.Hidden;
                case SmartComposerOptions.Bordo:
                    return parameter.ToString().ToLower() == "bordo" ? Visibility.Visible : Visibility.Hidden;
                case SmartComposerOptions.OmbraConBordo:
                    return parameter.ToString().ToLower() == "ombraconbordo" ? Visibility.Visible : Visibility.Hidden;
                case SmartComposerOptions.None:
                    return parameter.ToString().ToLower() == "none" ? Visibility.Visible : Visibility.Hidden;
                default:
                    return Visibility.Hidden;
            }

        }

        /// <summary>
        /// Only one-way bindings are supported; a write-back binding would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");

        }
    }
   
    public class SchermataVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast to int, so it is meant to be bound to an integer such as
            // IDSchermata. With value 2 and parameter "2" the element is Visible; ids outside 0 to
            // 3 are always Hidden.
            switch ((int)value)
            {
                case 0: return parameter.ToString().ToLower() == "0" ? Visibility.Visible : Visibility.Hidden;
                case 1: return parameter.ToString().ToLower() == "1" ? Visibility.Visible : Visibility.Hidden;
                case 2: return parameter.ToString().ToLower() == "2" ? Visibility.Visible : Visibility.Hidden;
                case 3: return parameter.ToString().ToLower() == "3" ? Visibility.Visible : Visibility.Hidden;
                default:
                    return Visibility.Hidden;
            }

        }

        /// <summary>
        /// One-way only, as in the option converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");

        }
    }
}
