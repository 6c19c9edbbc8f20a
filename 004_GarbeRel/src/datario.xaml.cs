/*
 * Hosts one calendar-grid control inside this UserControl's WrapPanel content and swaps it
 * according to a layout code string. InitDatario clears the panel and adds a horizontal, vertical
 * or general grid control. It copies year, month, theme and notation onto the new control, builds
 * it and forces a layout pass. SetOptionDatario later reconfigures whatever control sits last in
 * the panel through the IDatario interface. Every method here clears the panel before adding, so
 * it holds at most one child, and each operation addresses that child as the last one.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for datario.xaml
    /// </summary>
    public partial class datariocontrol : UserControl
    {
        /// <summary>
        /// The XAML content must be a WrapPanel, since every method casts to it. Any declared
        /// children are replaced with a default ucDatario, so SetOptionDatario has a target even
        /// before InitDatario runs.
        /// </summary>
        public datariocontrol()
        {
            this.InitializeComponent();
			((WrapPanel)this.Content).Children.Clear();
			((WrapPanel)this.Content).Children.Add(new ucDatario());
        }
        public TipoNotazione Notazione { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public Days Mese{ get; set; }

        
        /// <summary>
        /// After this the panel has no child, so InitDatario must run again before SetOptionDatario
        /// can address one.
        /// </summary>
        public void DisposeDatario()
        {
            ((WrapPanel)this.Content).Children.Clear();
        }
        /// <summary>
        /// The control type is chosen from rapporto: "2" and "HVN3" give ucMonthHorizontal, "3" and
        /// "HVN5" give ucMonthVertical, and every other code gives ucDatario with a numeric
        /// RapportoCalendario. Only the ucDatario path receives showanno. All settings are assigned
        /// before CostruisciDatario, so the build sees the requested year, month, theme and
        /// notation.
        /// </summary>
        public void InitDatario(int annostart, int mesestart, int nummesi, int tema, TipoNotazione notazione, string rapporto, bool showanno)
        {
            // Each branch follows the same sequence: clear, add, then cast the last child back to
            // its concrete type to set its properties and build it. InvalidateArrange plus
            // UpdateLayout then make the new grid measure and arrange immediately instead of on
            // the next layout pass.
            if (rapporto == "2")
            {
                ((WrapPanel)this.Content).Children.Clear();
                ((WrapPanel)this.Content).Children.Add(new ucMonthHorizontal());
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AnnoCalendario = annostart;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).MeseCalendario = mesestart;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).TemaCalendario = tema;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).Notazione = notazione;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).CostruisciDatario();
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).InvalidateArrange();
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).UpdateLayout();
            }
            else if (rapporto == "3")
            {
                ((WrapPanel)this.Content).Children.Clear();
                ((WrapPanel)this.Content).Children.Add(new ucMonthVertical());
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AnnoCalendario = annostart;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).MeseCalendario = mesestart;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).TemaCalendario = tema;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).Notazione = notazione;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).CostruisciDatario();
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).InvalidateArrange();
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).UpdateLayout();
            }
            else if (rapporto == "HVN3")
            {
                ((WrapPanel)this.Content).Children.Clear();
                ((WrapPanel)this.Content).Children.Add(new ucMonthHorizontal());
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AnnoCalendario = annostart;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).MeseCalendario = mesestart;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).TemaCalendario = tema;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).Notazione = notazione;
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).CostruisciDatario();
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).InvalidateArrange();
                ((ucMonthHorizontal)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).UpdateLayout();
            }
            else if (rapporto == "HVN5")
            {
                ((WrapPanel)this.Content).Children.Clear();
                ((WrapPanel)this.Content).Children.Add(new ucMonthVertical());
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AnnoCalendario = annostart;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).MeseCalendario = mesestart;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).TemaCalendario = tema;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).Notazione = notazione;
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).CostruisciDatario();
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).InvalidateArrange();
                ((ucMonthVertical)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).UpdateLayout();
            }
            else
            {
                // HVN1, HVN7 and HVN9 are rewritten to the numeric codes 0, 20 and 30 before
                // conversion. For example, "HVN7" skips the four branches above, becomes "20" and
                // reaches RapportoCalendario as 20. Any other string reaches Convert.ToInt32
                // unchanged, so "10" gives 10, a non-numeric code throws FormatException, and null
                // gives 0.
                if (rapporto == "HVN1")
                {
                    rapporto = "0";
                }
                if (rapporto == "HVN7")
                {
                    rapporto = "20";
                }
                if (rapporto == "HVN9")
                {
                    rapporto = "30";
                }
                

                    ((WrapPanel)this.Content).Children.Clear();
                ((WrapPanel)this.Content).Children.Add(new ucDatario());
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AnnoCalendario = annostart;
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).ShowAnnoCalendario = showanno;
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).MeseCalendario = mesestart;
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).TemaCalendario = tema;
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).Notazione = notazione;
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).RapportoCalendario =Convert.ToInt32(rapporto) ;
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).CostruisciDatario();
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).InvalidateArrange();
                ((ucDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).UpdateLayout();
            }
        }
        /// <summary>
        /// Works through IDatario, so it applies to whichever grid type InitDatario left last; a
        /// child that does not implement IDatario makes the cast throw InvalidCastException. Unlike
        /// InitDatario, it sets ShowAnnoCalendario on every grid type. The order is properties
        /// first, then AggiornaDatario, then CostruisciDatario, then the forced arrange and layout.
        /// </summary>
        public void SetOptionDatario(int tema, TipoNotazione notazione, int annostart, int mesestart, bool showanno)
        {
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).TemaCalendario = tema;
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).ShowAnnoCalendario = showanno;
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).Notazione = notazione;
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AnnoCalendario = annostart;
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).MeseCalendario = mesestart;
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).AggiornaDatario();
            ((IDatario)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).CostruisciDatario();
            ((FrameworkElement)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).InvalidateArrange();
            ((FrameworkElement)((WrapPanel)this.Content).Children[((WrapPanel)this.Content).Children.Count - 1]).UpdateLayout();
        }
    }
}
