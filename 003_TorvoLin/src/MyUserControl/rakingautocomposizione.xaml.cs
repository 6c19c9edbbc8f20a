/*
 * Shows three ratings (difficulty, velocity, custom), each as three starsystem controls, with a
 * Visibility property per rating. Each percent dependency property has a change callback. The
 * callback splits the value into thirds: stars before the active third are full, the active star
 * gets a fraction rounded to one decimal, and later stars stay at 0. The three callback pairs
 * match apart from the star controls they write. The callbacks run only when a value changes, so
 * the stars keep their starting Percent until the first change.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for rakingautocomposizione.xaml
    /// </summary>
    public partial class rakingautocomposizione : UserControl
    {
        public rakingautocomposizione()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// Default Visible; no code in this class reads these visibility values.
        /// </summary>
        public static DependencyProperty DifficultyVisibilityProperty = DependencyProperty.Register("DifficultyVisibility", typeof(Visibility), typeof(rakingautocomposizione), new PropertyMetadata(Visibility.Visible));
        public Visibility DifficultyVisibility
        {
            get { return (Visibility)GetValue(DifficultyVisibilityProperty); }
            set { SetValue(DifficultyVisibilityProperty, value); }
        }

        public static DependencyProperty VelocityVisibilityProperty = DependencyProperty.Register("VelocityVisibility", typeof(Visibility), typeof(rakingautocomposizione), new PropertyMetadata(Visibility.Visible));
        public Visibility VelocityVisibility
        {
            get { return (Visibility)GetValue(VelocityVisibilityProperty); }
            set { SetValue(VelocityVisibilityProperty, value); }
        }

        public static DependencyProperty CustomVisibilityProperty= DependencyProperty.Register("CustomVisibility", typeof(Visibility), typeof(rakingautocomposizione), new PropertyMetadata(Visibility.Visible));
        public Visibility CustomVisibility
        {
            get { return (Visibility)GetValue(CustomVisibilityProperty); }
            set { SetValue(CustomVisibilityProperty, value); }
        }

        /// <summary>
        /// The static callback casts the owner and forwards the new double to the instance method.
        /// </summary>
        private static void OnDifficultyPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            rakingautocomposizione myControl = (rakingautocomposizione)d;
            myControl.OnDifficultyPercentChanged((double)e.NewValue);
        }

        /// <summary>
        /// The branch is chosen with the value rounded to two decimals, but the fraction uses the
        /// unrounded value. Example 0.5: v1=1, v2=Round(0.17/0.33,1)=0.5, v3=0. Example 0.9:
        /// v3=Round(0.24/0.33,1)=0.7. Example 0.334 falls in the first branch and gives v1=1.0.
        /// Values of 1 or more fill all three stars. Negative values pass through, for example -0.1
        /// gives v1=-0.3.
        /// </summary>
        private void OnDifficultyPercentChanged(double valore)
        {
            double v1 = 0;
            double v2 = 0;
            double v3 = 0;                        

            if (Math.Round(valore, 2) >= 1)
            {
                v1 = 1;
                v2 = 1;
                v3 = 1;
            }
            else
                if (Math.Round(valore, 2) <= 0.33)
                {
                    v1 = Math.Round(valore / 0.33, 1);                    
                }
                else
                    if (Math.Round(valore, 2) <= 0.66)
                    {
                        v1 = 1;
                        v2 = Math.Round((valore - 0.33) / 0.33, 1);
                    }
                    else
                    {
                        v1 = 1;
                        v2 = 1;
                        v3 = Math.Round((valore - 0.66) / 0.33, 1);
                    }

            // The stars are written only here, so their Percent reflects the last value set.
            sdiff1.Percent = v1;
            sdiff2.Percent = v2;
            sdiff3.Percent = v3;
        }

        public double DifficultyPercent
        {
            get { return (double)GetValue(DifficultyPercentProperty); }
            set { SetValue(DifficultyPercentProperty, value); }
        }
        /// <summary>
        /// Default 0.0 does not trigger the callback; only later changes update the stars.
        /// </summary>
        public static DependencyProperty DifficultyPercentProperty = DependencyProperty.Register("DifficultyPercent", typeof(double), typeof(rakingautocomposizione), new PropertyMetadata(0.0, OnDifficultyPercentChanged));


        private static void OnVelocityPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            rakingautocomposizione myControl = (rakingautocomposizione)d;
            myControl.OnVelocityPercentChanged((double)e.NewValue);
        }

        /// <summary>
        /// Same split as the difficulty rating, written to svel1 to svel3.
        /// </summary>
        private void OnVelocityPercentChanged(double valore)
        {
            double v1 = 0;
            double v2 = 0;
            double v3 = 0;

            if (Math.Round(valore, 2) >= 1)
            {
                v1 = 1;
                v2 = 1;
                v3 = 1;
            }
            else
                if (Math.Round(valore, 2) <= 0.33)
                {
                    v1 = Math.Round(valore / 0.33, 1);
                }
                else
                    if (Math.Round(valore, 2) <= 0.66)
                    {
                        v1 = 1;
                        v2 = Math.Round((valore - 0.33) / 0.33, 1);
                    }
                    else
                    {
                        v1 = 1;
                        v2 = 1;
                        v3 = Math.Round((valore - 0.66) / 0.33, 1);
                    }

            svel1.Percent = v1;
            svel2.Percent = v2;
            svel3.Percent = v3;
        }

        public double VelocityPercent
        {
            get { return (double)GetValue(VelocityPercentProperty); }
            set { SetValue(VelocityPercentProperty, value); }
        }
        public static DependencyProperty VelocityPercentProperty = DependencyProperty.Register("VelocityPercent", typeof(double), typeof(rakingautocomposizione), new PropertyMetadata(0.0, OnVelocityPercentChanged));

        private static void OnCustomPercentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            rakingautocomposizione myControl = (rakingautocomposizione)d;
            myControl.OnCustomPercentChanged((double)e.NewValue);
        }

        /// <summary>
        /// Same split again, written to scus1 to scus3.
        /// </summary>
        private void OnCustomPercentChanged(double valore)
        {
            double v1 = 0;
            double v2 = 0;
            double v3 = 0;

            if (Math.Round(valore, 2) >= 1)
            {
                v1 = 1;
                v2 = 1;
                v3 = 1;
            }
            else
                if (Math.Round(valore, 2) <= 0.33)
                {
                    v1 = Math.Round(valore / 0.33, 1);
                }
                else
                    if (Math.Round(valore, 2) <= 0.66)
                    {
                        v1 = 1;
                        v2 = Math.Round((valore - 0.33) / 0.33, 1);
                    }
                    else
                    {
                        v1 = 1;
                        v2 = 1;
                        v3 = Math.Round((valore - 0.66) / 0.33, 1);
                    }

            scus1.Percent = v1;
            scus2.Percent = v2;
            scus3.Percent = v3;
        }

        public double CustomPercent
        {
            get { return (double)GetValue(CustomPercentProperty); }
            set { SetValue(CustomPercentProperty, value); }
        }
        public static DependencyProperty CustomPercentProperty= DependencyProperty.Register("CustomPercent", typeof(double), typeof(rakingautocomposizione), new PropertyMetadata(0.0, OnCustomPercentChanged));
    }
}
