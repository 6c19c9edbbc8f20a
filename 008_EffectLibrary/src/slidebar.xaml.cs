/*
 * Combines an inner Slider (slide) with a text readout (txtX), step buttons and mouse-wheel
 * stepping. The readout shows Value either as a number with Round decimals or as a percentage of
 * Maximum. Changes flow both ways. Moving the inner slider sets Value and raises ValueChanged
 * again. Setting Value after the control loads pushes the number into the slider. The buttons and
 * the wheel only change the inner slider, so their steps follow the same path as a drag.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EffectLibrary
{
    public partial class slideBar
    {
        /// <summary>
        /// Only Value has a change callback. For the other properties the inner Slider only follows
        /// the CLR setters, plus Minimum and Maximum copied on load.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value",
                typeof(double), typeof(slideBar),
                new PropertyMetadata(0.0, OnValueChanged));

        /// <summary>
        /// For example, with Round set to 2, a value of 3.14159 shows as "3.14". With the
        /// percentage flag on, a value of 30 and a Maximum of 200 shows as "15%". Because the math
        /// uses doubles, a Maximum of 0 gives a non-numeric result instead of an exception.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            slideBar bar = (slideBar)d;
            double value = (double)e.NewValue;
            if (!bar.IsPercentuale)
            {
                bar.txtX.Text = value.ToString("N" + bar.Round.ToString());
            }
            else
            {
                bar.txtX.Text = Math.Round(100 * value / bar.Maximum).ToString("N0") + "%";
            }
            // Before the control loads, the inner slider is left alone; slidebar_Loaded copies the
            // value in later.
            if (bar.IsLoaded)
            {
                bar.slide.Value = value;
            }
        }

        /// <summary>
        /// No metadata is given, so this defaults to false and the readout starts in number mode.
        /// </summary>
        public static readonly DependencyProperty IsPecentualeProperty =
                DependencyProperty.Register("IsPecentuale",
                typeof(Boolean), typeof(slideBar));

        /// <summary>
        /// Defaults to 0, which gives an "N0" readout with no decimals.
        /// </summary>
        public static readonly DependencyProperty RoundProperty =
                DependencyProperty.Register("Round",
                typeof(int), typeof(slideBar));

        public static readonly DependencyProperty MinValueProperty =
                DependencyProperty.Register("MinValue",
                typeof(double), typeof(slideBar));

        public static readonly DependencyProperty MaxValueProperty =
                DependencyProperty.Register("Maximum",
                typeof(double), typeof(slideBar));

        public static readonly DependencyProperty SmallChangeProperty =
                DependencyProperty.Register("SmallChange",
                typeof(double), typeof(slideBar));

        public static readonly DependencyProperty LargeChangeProperty =
                DependencyProperty.Register("LargeChange",
                typeof(double), typeof(slideBar));

        public slideBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These setters use slide, which InitializeComponent creates, so they work as soon as the
        /// control is constructed.
        /// </summary>
        public double SmallChange
        {
            get
            {
                return (double)GetValue(SmallChangeProperty);
            }
            set
            {
                SetValue(SmallChangeProperty, value);
                this.slide.SmallChange = value;
            }
        }

        public double LargeChange
        {
            get
            {
                return (double)GetValue(LargeChangeProperty);
            }
            set
            {
                SetValue(LargeChangeProperty, value);
                slide.LargeChange = value;
            }
        }

        public double Maximum
        {
            get
            {
                return (double)GetValue(MaxValueProperty);
            }
            set
            {
                SetValue(MaxValueProperty, value);
                slide.Maximum = value;

            }
        }

        public double Minimum
        {
            get
            {
                return (double)GetValue(MinValueProperty);
            }
            set
            {
                SetValue(MinValueProperty, value);
                slide.Minimum = value;

            }
        }

        public int Round
        {
            get
            {
                return (int)GetValue(RoundProperty);
            }
            set
            {
                SetValue(RoundProperty, value);
            }
        }

        public bool IsPercentuale
        {
            get
            {
                return (bool)GetValue(IsPecentualeProperty);
            }
            set
            {
                SetValue(IsPecentualeProperty, value);
            }
        }

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                // The readout is formatted here as well as in the callback, which covers setting
                // the same value again, when the callback does not run.
                SetValue(ValueProperty, value);
                if (!IsPercentuale)
                {
                    txtX.Text = value.ToString("N" + Round.ToString());
                }
                else
                {
                    this.txtX.Text = Math.Round(100 * value / Maximum).ToString("N0") + "%";
                }
            }
        }
        /// <summary>
        /// The inner slider keeps its value between its Minimum and Maximum, so a step past either
        /// end stops at the limit. The change then reaches Value through slide_ValueChanged.
        /// </summary>
        private void SX_Click(object sender, RoutedEventArgs e)
        {
            slide.Value -= slide.SmallChange;
        }

        private void DX_Click(object sender, RoutedEventArgs e)
        {
            slide.Value += slide.SmallChange;
        }

        /// <summary>
        /// The sender passed on is the inner slider, not this control.
        /// </summary>
        public event IValueChanged ValueChanged;

        private void slide_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Setting Value causes the callback to write the same number back into the slider.
            // Because the value is unchanged, the slider raises no further event and no loop
            // forms.
            this.Value = e.NewValue;

            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }

        }

        private void slidebar_Loaded(object sender, RoutedEventArgs e)
        {
            // Minimum and Maximum are copied before Value so the value is not clamped by the
            // slider's previous range.
            slide.Minimum = this.Minimum;
            slide.Maximum = this.Maximum;
            slide.Value = this.Value;
            // Reads back the value as the slider may have clamped it, so Value and the readout
            // match the slider.
            this.Value = slide.Value;
        }

        private void txtX_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each wheel event moves exactly one SmallChange, however large the delta. A zero
            // delta moves nothing but is still marked handled.
            if (e.Delta < 0)
            {
                slide.Value -= slide.SmallChange;
            }
            else if (e.Delta > 0)
            {
                slide.Value += slide.SmallChange;
            }
            e.Handled = true;
        }
    }
}
