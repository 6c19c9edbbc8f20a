/*
 * WPF map-marker control that turns mouse input into two public events and shows its selection
 * state as a border. A double-click raises SelezionPudoDoubleClick and a left-button release
 * raises SelezionPudoClick, each passing the original sender with empty EventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for pygmapmarker.xaml
    /// </summary>
    public partial class pygmapmarker : UserControl
    {
        public pygmapmarker()
        {
            // Builds the XAML-defined elements, including brdSel, which the Selected setter
            // changes.
            InitializeComponent();
        }

        #region Events

        #region Selezione Pudo

        // Dichiara l'evento.
        public event EventHandler SelezionPudoDoubleClick;
        public event EventHandler SelezionPudoClick;

        #endregion

        #endregion

        #region Eventi

        private void pymarker_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no subscriber the event is null, so the check skips raising it.
            if (SelezionPudoDoubleClick != null)
            {
                SelezionPudoDoubleClick(sender, new EventArgs());
            }
        }

        #endregion

        #region Proprietà

        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                // True draws a 2-unit border, false hides it; the border is reapplied on every
                // set, even when the value hasn't changed.
                if (selected)
                {
                    brdSel.BorderThickness = new Thickness(2);
                }
                else
                {
                    brdSel.BorderThickness = new Thickness(0);
                }
            }
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelezionPudoClick != null)
            {
                SelezionPudoClick(sender, new EventArgs());
            }
        }

        #endregion
    }
}
