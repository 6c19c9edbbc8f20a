/*
 * User control that wraps a ProgressBar (pb) and a percentage TextBlock (txt), driven from code,
 * by steps, or by a one-second timer. Updates go through Dispatcher.Invoke with delegates bound to
 * each element's SetValue. The timer's thread-pool callbacks are marshalled back with BeginInvoke
 * before stepping. The Value setter only moves forward, except that 0 is always accepted, and that
 * is how the step and timer paths wrap around once Maximum is passed. Padre optionally names
 * another element whose visibility Visualizza sets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TorvoLin
{
    public partial class pyProgressBar : UserControl
    {
        /// <summary>
        /// Matches DependencyObject.SetValue(DependencyProperty, object), so each element's
        /// SetValue can be bound once and then called through the dispatcher.
        /// </summary>
        private delegate void UpdateDelegate(System.Windows.DependencyProperty dp, object value);

        private FrameworkElement parent;
        private UpdateDelegate updatePbDelegate;
        private UpdateDelegate updateTxtDelegate;
        private UpdateDelegate updateParentDelegate;

        public pyProgressBar()
        {
            InitializeComponent();
            // Bound after InitializeComponent, because pb and txt exist only from then on.
            updatePbDelegate = new UpdateDelegate(pb.SetValue);
            updateTxtDelegate = new UpdateDelegate(txt.SetValue);
            time.Elapsed+=new System.Timers.ElapsedEventHandler(time_Elapsed);
        }

        public FrameworkElement Padre {
            get { return this.parent; }
            set { 
                parent = value;
                // Padre must be set to a non-null element, since the delegate is bound to its
                // SetValue here. Until it is set, Visualizza does nothing.
                updateParentDelegate = new UpdateDelegate(parent.SetValue);
            }
        }

        private bool showStringPercent = true;
        public bool ShowStringPercent
        {
            get { return showStringPercent; }
            set
            {
                showStringPercent = value;
                // Setting false hides the text, but setting true again does not make it visible.
                if (showStringPercent == false) txt.Visibility = Visibility.Hidden;
            }
        }

        public void Visualizza(Visibility vis)
        {
            if (Padre == null) return;
            // Invoke blocks the caller until the dispatcher, at Background priority, has applied
            // the visibility.
            this.Dispatcher.Invoke(
                updateParentDelegate,
                DispatcherPriority.Background,
                new object[] { UserControl.VisibilityProperty, vis});

        }

        public double Minimum
        {
            get { return this.pb.Minimum; }
            set { this.pb.Minimum = value; }
        }

        public double Maximum
        {
            get { return this.pb.Maximum; }
            set { this.pb.Maximum = value; }
        }

        public double Value
        {
            get { return this.pb.Value; }
            set
            {
                try
                {
                    // Lower values are ignored, so progress never goes back except by resetting to
                    // 0. With pb at 30, setting 20 leaves 30, while setting 0 resets the bar.
                    if (value > pb.Value || value == 0)
                    {
                        pb.Value = value;
                    }
                    lock (txt)
                    {
                        // The text is the ratio of the value to Maximum in "p0" format, so 30 of
                        // 60 shows as 50 percent. The ratio ignores Minimum.
                        this.Dispatcher.Invoke(
                            updateTxtDelegate,
                            DispatcherPriority.Background,
                            new object[] { TextBlock.TextProperty, (pb.Value / this.Maximum).ToString("p0") });
                    }
                    lock (pb)
                    {
                        this.Dispatcher.Invoke(
                            updatePbDelegate,
                            DispatcherPriority.Background,
                            new object[] { ProgressBar.ValueProperty, pb.Value});
                    }
                }
                catch (Exception e)
                {
                    // Errors from the update are shown in a message box rather than passed to the
                    // caller.
                    MessageBox.Show(e.Message);
                }
            }
        }

        public void PerformStep()
        {
            PerformStep(1);
        }

        public void PerformStep(double value)
        {
            try
            {
                double vl = Value;
                vl += value;
                // Going past Maximum wraps to 0. With Maximum 60 and Value 60, one more step gives
                // 61, so the bar restarts at 0, which keeps a timed bar cycling.
                if (vl > this.Maximum)
                {//in caso di progressbar per tempo fa il giro
                    vl = 0;
                }
                Value = vl;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public void PerformValue(double value)
        {
            try
            {
                double vl = value;
                // A value above Maximum is clamped to Maximum. Resetting to 0 first ensures the
                // clamped value passes the forward-only check in Value.
                if (vl > this.Maximum)
                {//in caso di progressbar per tempo fa il giro
                    Value = 0;
                    vl = this.Maximum;
                }
                Value = vl;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Elapsed fires every 1000 ms on a thread-pool thread, not on the UI thread.
        /// </summary>
        System.Timers.Timer time = new System.Timers.Timer(1000);
        public void PerformStepTime(int second)
        {
            // Each tick adds 1, so with Maximum in seconds one full pass takes that many seconds.
            // The bar then wraps to 0 and keeps going until PerformEnd.
            Maximum = second;
            Minimum = 0;
            Value = 0;
            time.Start();
        }

        public void PerformStepTime()
        {
            PerformStepTime(60);
        }

        public void PerformEnd()
        {
            this.time.Stop();
            double vl = Value;
            double remaining = Maximum - vl;
            // Fills the rest one unit at a time, so each intermediate value goes through Value.
            // From 42 of 60, this takes 18 steps.
            for (int i = 0; i < remaining; i++)
            {
                vl += 1;
                Value = vl;
            }
        }

        private void time_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // BeginInvoke returns at once, so the timer thread does not wait for the UI to step.
            this.Dispatcher.BeginInvoke(new Action(()=> {
                this.PerformStep();
            }));
        }

    }
}
