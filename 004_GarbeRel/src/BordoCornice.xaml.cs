using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarbeRel
{
	/// <summary>
	/// Logica di interazione per BordoCornice.xaml
	/// </summary>
    public partial class BordoCornice : System.Windows.Controls.UserControl
    {
        #region Tipologia di bordo Cornice
        // Tipo bordo Cornice 
        // - Semplice (solo 1 bordo)
        // - Doppio (possibilità di associare un ulteriore bordo dentro a quello'esterno)
        public enum ITipoBordo
        {
            Semplice, Doppio
        }

        // Istanza della tipologia di bordo scelto per la cornice
        private ITipoBordo tipologiaBordo;  // standard deve essere = semplice
        /// <summary>
        /// The field starts at Semplice because that is the first enum value. Until the setter
        /// runs, the Borders keep the thickness set in the XAML.
        /// </summary>
        public ITipoBordo TipologiaBordo
        {
            set
            {
                this.tipologiaBordo = value;
                // Only the outermost and the innermost Border get a thickness here; the middle
                // Border keeps the thickness it already has. Any value outside the two enum
                // members changes nothing.
                switch (this.tipologiaBordo)
                {
                    case ITipoBordo.Semplice:
                        getFirst().BorderThickness = new
                            System.Windows.Thickness(0d);
                        getInnerSecond().BorderThickness = new Thickness(0d);
                        break;
                    case ITipoBordo.Doppio:
                        getFirst().BorderThickness = new
                            System.Windows.Thickness(1d);
                        getInnerSecond().BorderThickness = new Thickness(1d);                        
                        break;

                }
            }
            get
            {
                return this.tipologiaBordo;
            }
        }

        #endregion Tipologia di bordo Cornice

        #region Gestore Border Cornice

        /// <summary>
        /// Restituisce il Border più esterno
        /// </summary>
        /// <returns>Restituisce il Border più esterno</returns>
        public System.Windows.Controls.Border getFirst()
        {
            // Throws InvalidCastException if the content is not a Border.
            return (System.Windows.Controls.Border)this.Content;
        }

        /// <summary>
        /// Restituisce il Border più esterno all'interno
        /// </summary>
        /// <returns>Restituisce il Border più esterno all'interno</returns>
        public System.Windows.Controls.Border getInnerFirst()
        {
            return (System.Windows.Controls.Border)((System.Windows.Controls.Border)
                this.Content).Child;
        }

        /// <summary>
        /// Restituisce il Border più interno
        /// </summary>
        /// <returns>Restituisce il Border più interno</returns>
        public System.Windows.Controls.Border getInnerSecond()
        {
            // Assumes the content is three nested Borders: the outer Border, its child Border, and
            // that child's child Border. If any level is not a Border, the cast throws
            // InvalidCastException; an empty Child gives null.
            return (System.Windows.Controls.Border)((System.Windows.Controls.Border)
                ((System.Windows.Controls.Border)this.Content).Child).Child;
        }


        #endregion

        public BordoCornice()
        {
            InitializeComponent();
            // NaN means Auto size. Together with Stretch, the frame fills the space the parent
            // gives it.
            this.Width = double.NaN;
            this.Height = double.NaN;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }

       
        
    }
}
