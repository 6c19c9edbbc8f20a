/*
 * Edits a border's thickness (Spessore), margin (Margine) and color (Colore), all held in one
 * shared BorderProperty instance. After each change, ApplyProperty hands that same instance to
 * BorderPropertyChanged listeners. Per-side sliders and text boxes (sx, dx, su, so) build each
 * Thickness as left=sx, top=su, right=dx, bottom=so. An "all" slider and text box pair sets every
 * side at once. Sliders and text boxes are linked through their Tag, which names the partner
 * element; SetValueFromTag copies a value across, and GetValueFromText clamps text to 0..100.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TorvoLin.MyUserControl
{
    public partial class ucBorderControl : UserControl
    {
        public delegate void BorderPropertyChangedDelegate(Object sender, BorderProperty property);
        public event BorderPropertyChangedDelegate BorderPropertyChanged;
        /// <summary>
        /// The one mutable state of the control, with defaults of 3 for every side, black, and a
        /// margin of 0. Every handler overwrites its members in place, and listeners receive this
        /// object itself rather than a snapshot.
        /// </summary>
        BorderProperty currentProperty = new BorderProperty()
        {
            Spessore = new Thickness(3),
            Colore = Colors.Black,
            Margine = new Thickness(0)
        };

        #region Constructor
        public ucBorderControl()
        {
            InitializeComponent();
            brcColor.SelectedColor = currentProperty.Colore;

            // The "all" text box and slider are seeded only when all four sides are equal, which
            // the defaults of 3 and 0 satisfy. Setting the text here does not run
            // txtAll_TextChanged's logic, because its IsLoaded guard is still false inside the
            // constructor.
            if (currentProperty.Spessore.Left == currentProperty.Spessore.Right)
            {
                if (currentProperty.Spessore.Left == currentProperty.Spessore.Top)
                {
                    if (currentProperty.Spessore.Left == currentProperty.Spessore.Bottom)
                    {
                        txtAll.Text = currentProperty.Spessore.Left.ToString("N0");
                        brdslall.Value = currentProperty.Spessore.Left;
                    }
                }
            }

            if (currentProperty.Margine.Left == currentProperty.Margine.Right)
            {
                if (currentProperty.Margine.Left == currentProperty.Margine.Top)
                {
                    if (currentProperty.Margine.Left == currentProperty.Margine.Bottom)
                    {
                        txtmslall.Text = currentProperty.Margine.Left.ToString("N0");
                        brdmslall.Value = currentProperty.Margine.Left;
                    }
                }
            }


            // Listeners attached after construction get nothing from this call; they receive
            // values at the next change or from an explicit ApplyProperty.
            ApplyProperty();
        }
        #endregion

        /// <summary>
        /// Public, so a host can push the current values right after subscribing. It does nothing
        /// when nobody listens.
        /// </summary>
        public void ApplyProperty()
        {
            if (BorderPropertyChanged != null)
            {
                BorderPropertyChanged(this, currentProperty);
            }
        }

        #region Eventi UI

        private void ucColorControl_SelectedColorChanged(object sender, System.Windows.Media.Color colore)
        {
            currentProperty.Colore = colore;
            ApplyProperty();
        }

        private void brdsldx_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only a user-focused slider counts. Sliders moved from code, for example by
            // SetSpessore, are unfocused, so they return here instead of rebuilding the thickness
            // halfway through an update.
            if (!(sender as Slider).IsFocused)
                return;

            // Slider values are truncated to whole numbers, for example 2.7 becomes 2.
            double dx = (int)brdsldx.Value;
            double sx = (int)brdslsx.Value;
            double su = (int)brdslsu.Value;
            double so = (int)brdslso.Value;

            // Thickness takes left, top, right, bottom, so sx, su, dx, so map to those sides in
            // that order.
            currentProperty.Spessore = new Thickness(sx, su, dx, so);
            ApplyProperty();
        }

        private void brdmsldx_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!(sender as Slider).IsFocused)
                return;

            double dx = (int)brdmsldx.Value;
            double sx = (int)brdmslsx.Value;
            double su = (int)brdmslsu.Value;
            double so = (int)brdmslso.Value;

            currentProperty.Margine = new Thickness(sx, su, dx, so);
            ApplyProperty();
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Collapse and expand must stay paired, so the control's height returns to its
            // starting value after each cycle.
            this.Height -= 95;
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            this.Height += 95;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            double dx = (int)brdsldx.Value;
            double sx = (int)brdslsx.Value;
            double su = (int)brdslsu.Value;
            double so = (int)brdslso.Value;

            double singleVal = 0;
            // Only the focused text box is read. Text that fails to parse gives 0, because
            // TryParse sets its out value to 0. The value passes through the slider, so any range
            // the slider enforces applies before it is read back truncated; for example "7.9"
            // becomes 7.
            if (txtSx.IsFocused)
            {
                Double.TryParse(txtSx.Text, out singleVal);
                brdslsx.Value = singleVal;
                sx = (int)brdslsx.Value;
            }

            if (txtDx.IsFocused)
            {
                Double.TryParse(txtDx.Text, out singleVal);
                brdsldx.Value = singleVal;
                dx = (int)brdsldx.Value;
            }

            if (txtSu.IsFocused)
            {
                Double.TryParse(txtSu.Text, out singleVal);
                brdslsu.Value = singleVal;
                su = (int)brdslsu.Value;
            }

            if (txtSo.IsFocused)
            {
                Double.TryParse(txtSo.Text, out singleVal);
                brdslso.Value = singleVal;
                so = (int)brdslso.Value;
            }

            currentProperty.Spessore = new Thickness(sx, su, dx, so);
            ApplyProperty();
        }

        /// <summary>
        /// Margin counterpart of TextBox_KeyDown. It uses the same focus rule, the same routing
        /// through each slider and the same side order.
        /// </summary>
        private void ApplytxtMargin(object sender, KeyEventArgs e)
        {
            double dx = (int)brdmsldx.Value;
            double sx = (int)brdmslsx.Value;
            double su = (int)brdmslsu.Value;
            double so = (int)brdmslso.Value;

            double singleVal = 0;
            if (txtmslsx.IsFocused)
            {
                Double.TryParse(txtmslsx.Text, out singleVal);
                brdmslsx.Value = singleVal;
                sx = (int)brdmslsx.Value;
            }

            if (txtmsldx.IsFocused)
            {
                Double.TryParse(txtmsldx.Text, out singleVal);
                brdmsldx.Value = singleVal;
                dx = (int)brdmsldx.Value;
            }

            if (txtmslsu.IsFocused)
            {
                Double.TryParse(txtmslsu.Text, out singleVal);
                brdmslsu.Value = singleVal;
                su = (int)brdmslsu.Value;
            }

            if (txtmslso.IsFocused)
            {
                Double.TryParse(txtmslso.Text, out singleVal);
                brdmslso.Value = singleVal;
                so = (int)brdmslso.Value;
            }

            currentProperty.Margine = new Thickness(sx, su, dx, so);
            ApplyProperty();
        }

        /// <summary>
        /// For a typed value such as "5", SetValueFromTag sets the tagged slider to 5. If that
        /// slider is brdslall, SetSpessore("5") fills all four boxes and sliders. SetSpessore("")
        /// then reads them back and applies a thickness of 5 on each side.
        /// </summary>
        private void txtAll_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsLoaded)
                return;

            GetValueFromText(sender);
            SetValueFromTag(sender);
            SetSpessore("");
        }

        private void txtmslall_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsLoaded)
                return;

            GetValueFromText(sender);
            SetValueFromTag(sender);
            SetMargine("");
        }
        #endregion

        #region SliderValueChanged
        /// <summary>
        /// Returns true only after load and only when the user is working the slider. In that case
        /// the slider's truncated value has already been copied into its tagged text box.
        /// </summary>
        private bool setSlider(object sender)
        {
            if (!this.IsLoaded)
                return false;

            if (!(sender as Slider).IsFocused)
                return false;

            SetValueFromTag(sender);
            return true;
        }
        private void brdslall_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (setSlider(sender))
            {
                // Setting txtAll's text from the slider re-enters txtAll_TextChanged. There
                // SetValueFromTag does nothing because the text box is unfocused, so this call is
                // what applies the final four-side value.
                SetSpessore("");
            }
        }

        /// <summary>
        /// Has two modes. An empty string reads the four text boxes, each clamped to 0..100, and
        /// applies them. Any other string is written into all four boxes, and all four sliders are
        /// set to its clamped value without notifying listeners. For example "150" shows 150 in the
        /// boxes and sets the sliders to 100.
        /// </summary>
        private void SetSpessore(String defvalue = "")
        {
            if (defvalue == "")
            {
                double dx = GetValueFromText(txtDx);
                double sx = GetValueFromText(txtSx);
                double su = GetValueFromText(txtSu);
                double so = GetValueFromText(txtSo);

                currentProperty.Spessore = new Thickness(sx, su, dx, so);
                ApplyProperty();
            }
            else
            {
                txtDx.Text = txtSx.Text = txtSu.Text = txtSo.Text = defvalue;
                brdsldx.Value = brdslsx.Value = brdslsu.Value = brdslso.Value = GetValueFromText(txtSx);
            }
        }

        private void SetMargine(String defvalue = "")
        {
            if (defvalue == "")
            {
                double dx = GetValueFromText(txtmsldx);
                double sx = GetValueFromText(txtmslsx);
                double su = GetValueFromText(txtmslsu);
                double so = GetValueFromText(txtmslso);

                currentProperty.Margine = new Thickness(sx, su, dx, so);
                ApplyProperty();
            }
            else
            {
                txtmsldx.Text = txtmslsx.Text = txtmslsu.Text = txtmslso.Text = defvalue;
                brdmsldx.Value = brdmslsx.Value = brdmslsu.Value = brdmslso.Value = GetValueFromText(txtmsldx);
            }
        }

        /// <summary>
        /// Acts only for a focused sender, and its Tag must name an element that FindName can
        /// resolve. A slider's Tag is expected to name a TextBox, which receives the slider's
        /// truncated value. A text box's Tag is expected to name a Slider, which receives the
        /// text's clamped value. Targets brdslall, brdmslall, txtAll or txtmslall also spread the
        /// value to all four sides.
        /// </summary>
        private bool SetValueFromTag(object sender)
        {
            if ((sender as FrameworkElement).IsFocused)
            {
                var tagObj = this.FindName((sender as FrameworkElement).Tag.ToString());
                if ((tagObj) is TextBox)
                {
                    (tagObj as TextBox).Text = ((int)(sender as Slider).Value).ToString();
                    if ((tagObj as TextBox) == txtAll)
                    {
                        SetSpessore((tagObj as TextBox).Text);
                    }

                    if ((tagObj as TextBox) == txtmslall)
                    {
                        SetMargine((tagObj as TextBox).Text);
                    }
                }

                if ((tagObj) is Slider)
                {
                    (tagObj as Slider).Value = GetValueFromText(sender);

                    if ((tagObj as Slider) == brdslall)
                    {
                        SetSpessore(((int)(tagObj as Slider).Value).ToString());
                    }

                    if ((tagObj as Slider) == brdmslall)
                    {
                        SetMargine(((int)(tagObj as Slider).Value).ToString());
                    }

                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The sender must be a TextBox. Parsing uses the current culture, and the result is
        /// clamped, so "-4" gives 0, "250" gives 100 and "abc" gives 0.
        /// </summary>
        private static double GetValueFromText(object sender)
        {
            double singleVal = 0;
            Double.TryParse((sender as TextBox).Text, out singleVal);

            if (singleVal < 0)
                singleVal = 0;
            if (singleVal > 100)
                singleVal = 100;

            return singleVal;
        }

        private void brdmslall_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (setSlider(sender))
            {
                SetMargine("");
            }
        }

        #endregion

        

    }

    /// <summary>
    /// Holder for the values sent to BorderPropertyChanged: border thickness, margin as a
    /// Thickness, and the border color.
    /// </summary>
    public class BorderProperty
    {

        public Thickness Spessore { get; set; }
        public Thickness Margine { get; set; }
        public System.Windows.Media.Color Colore { get; set; }

    }


}
