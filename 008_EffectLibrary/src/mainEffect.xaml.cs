/*
 * Drives an effect editor for one picture. On load it sizes a preview and builds a chain of nested
 * transparent borders whose Effect properties are bound to the adjustment, colour and special
 * effect items. It then wires opacity, opacity mask, shadow and flip controls onto the outermost
 * border. The starting look comes from Status, and from EffettiApplicati, whose matching entries
 * are copied into the effects and pre-checked. OK hands the outermost border and corner object out
 * through EffectObj and CornerObj, copies the edited values into ActualStatus and closes the host
 * window; the cancel handlers set EffectObj to null instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.IO;
using System.ComponentModel;
using ShaderEffectLibrary.EffectFiles;
using GarbeRel;
using System.Windows.Shapes;
using System.Windows.Media.Animation;



namespace EffectLibrary
{
    public partial class mainEffect : UserControl
    {
        /// <summary>
        /// Advanced options window currently or last opened; its brd.Tag holds the display name of
        /// the effect it shows, which is how a second click on the same effect is recognised.
        /// </summary>
        optAvanzate opt;
        /// <summary>
        /// Set to the outermost border of the effect chain by OK and to null by the cancel
        /// handlers, so the caller can tell after the window closes whether the edit was accepted.
        /// </summary>
        public Border EffectObj { get; set; }
        public Border CornerObj { get; set; }
        /// <summary>
        /// Width divided by height of the loaded image, used to fit the preview inside a 300 by 200
        /// box.
        /// </summary>
        double ratio;
        private BitmapImage LoadSource(string file)
        {
            return null;
        }
        public mainEffect()
        {
                       
            InitializeComponent();
            DataContext= new ViewModel();
            
                      
            
        }
        /// <summary>
        /// One shared storyboard resource is retargeted to the hovered element by name, so the
        /// sender must have a Name; Begin(this) resolves that name in this control's name scope.
        /// </summary>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Storyboard sb = ((Storyboard)this.FindResource("HoverOn"));
            Storyboard.SetTargetName(sb, ((FrameworkElement)sender).Name);
            sb.Begin(this);
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            Storyboard sb = ((Storyboard)this.FindResource("HoverOff"));
            Storyboard.SetTargetName(sb, ((FrameworkElement)sender).Name);
            sb.Begin(this);
        }

        /// <summary>
        /// Walks up from current until it reaches an element of type T, returning null if the top
        /// is reached or a step fails. A Run is not a Visual, so VisualTreeHelper cannot take its
        /// parent; for a Run the walk instead climbs two logical parents. Any exception is shown
        /// with the MF004 prefix and ends the walk.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T) return (T)current;
                try
                {
                    if (current.GetType() == typeof(Run))
                    {                                                
                        current = LogicalTreeHelper.GetParent(current);
                        current = LogicalTreeHelper.GetParent(current);
                    }
                    else
                    {
                        current = VisualTreeHelper.GetParent(current);
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show("MF004: " + ex.Message);
                    current = null;
                }
            }
            while (current != null);
            return null;
        }
        /// <summary>
        /// The label shows the action the next click performs: "Disattiva" while checked, "Attiva"
        /// while unchecked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if(((CheckBox)sender).IsChecked.Value)
            {
                ((CheckBox)sender).Content = "Disattiva";
            }
            else
            {
                ((CheckBox)sender).Content = "Attiva";
            }   
        }
        /// <summary>
        /// Starting values applied to the effect chain on load and restored by Reset and OK; it
        /// must be set before the control loads, since Loaded reads it without a null check.
        /// </summary>
        public OriginalStatus Status
        {
            set; get;
        }
        /// <summary>
        /// Receives the edited opacity, mask, flip and shadow on OK, and the starting values on
        /// Reset; the caller must supply the instance, since both handlers only write into it.
        /// </summary>
        public OriginalStatus ActualStatus { set; get; }
        /// <summary>
        /// Toggles the advanced options window for the clicked effect; the item comes from the
        /// DataContext of the clicked element's templated parent. If the open window already shows
        /// this effect, it is closed and nothing reopens; if it shows another effect, it is closed
        /// and a new one opens for this one. A window whose Tag matches but is no longer loaded is
        /// simply replaced.
        /// </summary>
        private void avanzate_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var objTemplate = ((FrameworkElement)e.Source).TemplatedParent as FrameworkElement;            
            var t=objTemplate.DataContext as EffectViewItem;
            if(opt!=null)
                if (opt.brd.Tag != null)
                {
                    if (opt.brd.Tag.ToString() == (objTemplate.DataContext as EffectViewItem).DisplayName)
                    {
                        {
                            if (opt.IsLoaded)
                            {
                                opt.ChiudiForm();
                                return;
                            }
                        }
                    }
                    else
                        if (opt.IsLoaded)
                            opt.ChiudiForm();
                }
            opt = new optAvanzate();
            opt.DataContext = DataContext;
            opt.brd.Content= (objTemplate.DataContext as EffectViewItem).Effect;
            // Top is the click's Y inside this control plus the host window's Top, so the options
            // window opens level with the click; Owner and Top are only set when this control sits
            // in a Canvas directly inside a Window.
            double top = Math.Round(e.GetPosition(this).Y);
            if (this.Parent != null)
                if( (this.Parent as Canvas).Parent!=null)
                {
                    opt.Owner = (this.Parent as Canvas).Parent as Window;
                    opt.Top = top + ((this.Parent as Canvas).Parent as Window).Top;
                }                
            opt.brd.Tag = (objTemplate.DataContext as EffectViewItem).DisplayName;
            // Left is taken from the click position relative to the scroll viewer, shifted 160
            // units left.
            opt.Left = e.GetPosition(scroll).X - 160;
            
            opt.Show();
            
        }

        /// <summary>
        /// Returns the clicked item's effect to its default values through IEffectBase.
        /// </summary>
        private void reset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var objTemplate = ((FrameworkElement)e.Source).TemplatedParent as FrameworkElement;
            var t = objTemplate.DataContext as EffectViewItem;
            (t.Effect as IEffectBase).ResetValue();
        }
        public string Path { get; set; }
        /// <summary>
        /// Effects already applied to the picture, keyed by the effect's ToString(); a matching
        /// entry marks the item checked on load and its values are copied into the item's effect.
        /// </summary>
        public Dictionary<string, object> EffettiApplicati { get; set; }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The image source is only replaced when Path is non-empty; the ratio below then comes
            // from whatever source image1 holds.
            if (Path != null&&Path!="")
                image1.Source= LoadSource(Path);
            ratio = image1.Source.Width/image1.Source.Height;

            image1.Stretch = Stretch.Uniform;
            (contImage.Content as Image).Source= LoadSource(Path);
            (contImage.Content as Image).Stretch = Stretch.Fill;
            // Fits the preview in 300 wide by 200 high. For ratio 2, h = 300 / 2 = 150, which
            // fits, giving 300 by 150. For a 4:3 image, h = 225 exceeds 200, so h becomes 200 and
            // w becomes 200 * 1.333 ≈ 266.7.
            double w = 300;
            double h = 300 ;
            
            
            h = w / ratio;
            if (h >200)
            {
                h = 200;
                w = 200 * ratio;
            }

            contImage.Width = w;
            contImage.Height = h;
            bCorner.Width= w;
            bCorner.Height = h;
            cvsFoto.Width = w;
            cvsFoto.Height = h;
            // The frame factory receives the sized corner border and preview before UpdateBorder
            // applies the current CornerObj to them.
            framefactory.Element = bCorner;
            framefactory.ElementShow = contImage;
            framefactory.UpdateBorder(CornerObj);
            if (DataContext != null)
            {
                // Records which of the three groups (adjustments, colour, special) had a
                // previously applied effect, so only those expanders open below.
                bool [] directchecked = new bool[3];
                ViewModel vm = DataContext as ViewModel;
                // Each item gets its own transparent border, because an element carries one
                // Effect. Every new border becomes the child of the previous one, starting under
                // ParentPlaceHolder and ending with ContentPlaceHolder innermost. WPF renders the
                // innermost effect first and each outer one on that result, so special effects
                // apply first, then colour, then adjustments, then ParentPlaceHolder's own shadow.
                Border border = ParentPlaceHolder;
                for (int i = 0; i < vm.Regolazioni.Count; i++)
                {
                    vm.Regolazioni[i].Thumbnail = image1;
                    Border b = new Border();
                    b.Background = new SolidColorBrush(Colors.Transparent);
                    var bind = new Binding
                    {
                        Source = vm.Regolazioni[i],
                        Path = new PropertyPath("DisplayedEffect")
                    };
                    if (EffettiApplicati != null)
                    {
                        if (EffettiApplicati.ContainsKey(vm.Regolazioni[i].Effect.ToString()))
                        {
                            vm.Regolazioni[i].IsChecked = true;
                            (vm.Regolazioni[i].Effect as IEffectBase).UpdateValues(EffettiApplicati[vm.Regolazioni[i].Effect.ToString()] as IEffectBase);
                            directchecked[0] = true;
                        }
                    }
                    b.SetBinding(Border.EffectProperty, bind);
                    border.Child = b;
                    border = b;
                }
                for (int i = 0; i < vm.Cromatici.Count; i++)
                {
                    vm.Cromatici[i].Thumbnail = image1;
                    Border b = new Border();
                    b.Background = new SolidColorBrush(Colors.Transparent);
                    var bind = new Binding
                    {
                        Source = vm.Cromatici[i],
                        Path = new PropertyPath("DisplayedEffect")
                    };
                    if (EffettiApplicati != null)
                    {
                        if (EffettiApplicati.ContainsKey(vm.Cromatici[i].Effect.ToString()))
                        {
                            vm.Cromatici[i].IsChecked = true;
                            (vm.Cromatici[i].Effect as IEffectBase).UpdateValues(EffettiApplicati[vm.Cromatici[i].Effect.ToString()] as IEffectBase);
                            directchecked[1] = true;
                        }
                    }
                    b.SetBinding(Border.EffectProperty, bind);
                    border.Child = b;
                    border = b;
                }
                for (int i = 0; i < vm.Speciali.Count; i++)
                {
                    vm.Speciali[i].Thumbnail = image1;
                    Border b = new Border();
                    b.Background = new SolidColorBrush(Colors.Transparent);
                    var bind = new Binding
                    {
                        Source = vm.Speciali[i],
                        Path = new PropertyPath("DisplayedEffect")
                    };
                    if (EffettiApplicati != null)
                    {
                        if (EffettiApplicati.ContainsKey(vm.Speciali[i].Effect.ToString()))
                        {
                            vm.Speciali[i].IsChecked = true;
                            (vm.Speciali[i].Effect as IEffectBase).UpdateValues(EffettiApplicati[vm.Speciali[i].Effect.ToString()] as IEffectBase);
                            directchecked[2] = true;
                        }
                    }
                    b.SetBinding(Border.EffectProperty, bind);                    
                    border.Child = b;
                    border = b;
                    border.Background = new SolidColorBrush(Colors.Transparent);
                }
                border.Child = ContentPlaceHolder;

                // The binding is two-way, so assigning Opacity just after it pushes Status.Opacity
                // to the slider rather than removing the binding.
                ParentPlaceHolder.SetBinding(OpacityProperty, new Binding { Source = opacitySLD, Path = new PropertyPath("Value"), Mode = BindingMode.TwoWay });
                ParentPlaceHolder.Opacity = Status.Opacity;
                ParentPlaceHolder.OpacityMask = Status.OpacityMask;
                ParentPlaceHolder.Effect = Status.Shadow;
                ParentPlaceHolder.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                // Child 0 is a rotation and child 1 a scale holding the flip factors; FLIPO, Reset
                // and OK all index Children[1], so this order must be kept. With the origin at the
                // centre, a scale of -1 mirrors the picture in place.
                TransformGroup tg = new TransformGroup();
                
                tg.Children.Add(new RotateTransform());
                tg.Children.Add(new ScaleTransform());
                (tg.Children[1] as ScaleTransform).ScaleX=Status.FlipXY.X;
                (tg.Children[1] as ScaleTransform).ScaleY=Status.FlipXY.Y;
                ParentPlaceHolder.RenderTransform = tg;
                
                // Each list is cleared before it is reassigned, so it regenerates its items even
                // when the collection instance is unchanged.
                effetti.ItemsSource = null;
                effetti.ItemsSource = vm.Effects;
                effettir.ItemsSource = null;
                effettir.ItemsSource = vm.Regolazioni;
                effettis.ItemsSource = null;
                effettis.ItemsSource = vm.Speciali;
                effettic.ItemsSource = null; 
                effettic.ItemsSource = vm.Cromatici;
                
                // If no group had an applied effect, the adjustments group is opened by default.
                if(!(directchecked[0]|directchecked[1]|directchecked[2]))
                {
                    directchecked[0] = true;
                 }
                (effettir.Parent as Expander).IsExpanded = directchecked[0];
                (effettic.Parent as Expander).IsExpanded = directchecked[1];
                (effettis.Parent as Expander).IsExpanded = directchecked[2];
                }
            }
        /// <summary>
        /// Discards the edit by leaving EffectObj null, then closes the host window if this control
        /// sits in a Canvas inside a Window.
        /// </summary>
        private void chiudi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            EffectObj = null;
            if (this.Parent != null)
                if ((this.Parent as Canvas).Parent != null)
                {
                    ((this.Parent as Canvas).Parent as Window).Close();
                }
        }

        private void annulla_Click(object sender, RoutedEventArgs e)
        {
            EffectObj = null;
            if (this.Parent != null)
                if ((this.Parent as Canvas).Parent != null)
                {
                    ((this.Parent as Canvas).Parent as Window).Close();
                }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The whole chain, from ParentPlaceHolder down to the content, is handed out with the
            // effects still bound to the items.
            EffectObj = ParentPlaceHolder;
            CornerObj = framefactory.CornerObject;
            ActualStatus.Opacity = ParentPlaceHolder.Opacity;
            ActualStatus.OpacityMask = ParentPlaceHolder.OpacityMask;
            // Reading ScaleX and ScaleY returns the value held by any finished flip animation, so
            // the flip seen on screen is what gets stored.
            ActualStatus.FlipXY = new Point(((ParentPlaceHolder.RenderTransform as TransformGroup).Children[1] as ScaleTransform).ScaleX, ((ParentPlaceHolder.RenderTransform as TransformGroup).Children[1] as ScaleTransform).ScaleY);
            ActualStatus.Shadow = ParentPlaceHolder.Effect;

            // After the values are captured, ParentPlaceHolder's opacity and mask return to Status
            // and a fresh identity transform group replaces the flipped one.
            ParentPlaceHolder.Opacity = Status.Opacity;
            ParentPlaceHolder.OpacityMask = Status.OpacityMask;
            ParentPlaceHolder.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(new RotateTransform());
            tg.Children.Add(new ScaleTransform());
            ParentPlaceHolder.RenderTransform = tg;
            if(this.Parent!=null)
            if((this.Parent as Canvas).Parent!=null)
            {
                ((this.Parent as Canvas).Parent as Window).Close();
            }
        }
        /// <summary>
        /// Returns ActualStatus and the preview to Status, then unchecks every item in the three
        /// lists and clears CornerObj.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            ActualStatus.Opacity = Status.Opacity;
            ActualStatus.OpacityMask = Status.OpacityMask;
            ActualStatus.FlipXY = Status.FlipXY;
            ActualStatus.Shadow = Status.Shadow;
            opacitySLD.Value = Status.Opacity;
            TransformGroup tg=(ParentPlaceHolder.RenderTransform as TransformGroup);
            
            ScaleTransform st =(tg.Children[1] as ScaleTransform);
            // Flip animations hold their end value, which would override the local ScaleX and
            // ScaleY set next, so they are removed first.
            st.BeginAnimation(ScaleTransform.ScaleXProperty, null);
            st.BeginAnimation(ScaleTransform.ScaleYProperty, null);
            (tg.Children[1] as ScaleTransform).ScaleX = Status.FlipXY.X;
            (tg.Children[1] as ScaleTransform).ScaleY = Status.FlipXY.Y;
            
            if (ParentPlaceHolder.Effect != null)
            {
                BSDW.Content = "Applica";
                // The empty binding replaces the two-way binding to the shadow editor, so the
                // following assignment sets the effect directly instead of writing back into the
                // editor.
                ParentPlaceHolder.SetBinding(UIElement.EffectProperty, new Binding());
                ParentPlaceHolder.Effect =  Status.Shadow;
            }
            ParentPlaceHolder.OpacityMask = Status.OpacityMask;
            CornerObj = null;
            for (int i = 0; i < effettir.Items.Count;i++ )
            {
                (effettir.Items[i] as EffectViewItem).IsChecked=false;
            }
            for (int i = 0; i < effettic.Items.Count; i++)
            {
                (effettic.Items[i] as EffectViewItem).IsChecked = false;
            }
            for (int i = 0; i < effettis.Items.Count; i++)
            {
                (effettis.Items[i] as EffectViewItem).IsChecked = false;
            }
        }

        /// <summary>
        /// Clicking an effect's presenter checks its item; unchecking is done elsewhere, for
        /// example by Reset.
        /// </summary>
        private void ContentPresenter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var objTemplate = ((FrameworkElement)e.Source).TemplatedParent as FrameworkElement;
                       
            var t = objTemplate.DataContext as EffectViewItem;
            t.IsChecked = true;

        }

        /// <summary>
        /// Shows or hides the linear gradient editor. When it is shown, the gradient is rebuilt and
        /// the mask is bound two-way to the editor's OpacityGradient, so later edits in the editor
        /// reach the picture. Hiding it leaves the current mask and binding in place.
        /// </summary>
        private void BGLA_Click(object sender, RoutedEventArgs e)
        {
            if (!opacityLGRD.IsVisible)
            {
                opacityLGRD.Visibility = Visibility.Visible;                
                opacityLGRD.UpdateGradient();                                
                ParentPlaceHolder.OpacityMask = opacityLGRD.OpacityGradient;
                ParentPlaceHolder.SetBinding(UIElement.OpacityMaskProperty, new Binding { Source = opacityLGRD, Path = new PropertyPath("OpacityGradient"), Mode = BindingMode.TwoWay });
                
            }
            else
                opacityLGRD.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same as BGLA_Click but with the radial gradient editor and its UpdateGradientRad.
        /// </summary>
        private void BGRA_Click(object sender, RoutedEventArgs e)
        {
            if (!opacityRGRD.IsVisible)
            {
                opacityRGRD.Visibility = Visibility.Visible;                
                opacityRGRD.UpdateGradientRad();                                
                ParentPlaceHolder.OpacityMask = opacityRGRD.OpacityGradient;
                ParentPlaceHolder.SetBinding(UIElement.OpacityMaskProperty, new Binding { Source = opacityRGRD, Path = new PropertyPath("OpacityGradient"), Mode = BindingMode.TwoWay });
            }
            else
                opacityRGRD.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Rebuilds the linear gradient and reattaches the mask to it, without changing the
        /// editor's visibility.
        /// </summary>
        private void BGL_Click(object sender, RoutedEventArgs e)
        {
            opacityLGRD.UpdateGradient();
            ParentPlaceHolder.OpacityMask = opacityLGRD.OpacityGradient;
            ParentPlaceHolder.SetBinding(UIElement.OpacityMaskProperty, new Binding { Source = opacityLGRD, Path = new PropertyPath("OpacityGradient"), Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Rebuilds the radial gradient and reattaches the mask to it, without changing the
        /// editor's visibility.
        /// </summary>
        private void BGR_Click(object sender, RoutedEventArgs e)
        {
            opacityRGRD.UpdateGradientRad();
            ParentPlaceHolder.OpacityMask = opacityRGRD.OpacityGradient;
            ParentPlaceHolder.SetBinding(UIElement.OpacityMaskProperty, new Binding { Source = opacityRGRD, Path = new PropertyPath("OpacityGradient"), Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Showing the shadow editor binds the chain's outer Effect to its Shadow and relabels BSDW
        /// to "Reset"; hiding it keeps the binding and the shadow.
        /// </summary>
        private void BSDWA_Click(object sender, RoutedEventArgs e)
        {
            if (!Shadow.IsVisible)
            {
                Shadow.Visibility = Visibility.Visible;
                ParentPlaceHolder.SetBinding(UIElement.EffectProperty, new Binding { Source = Shadow, Path = new PropertyPath("Shadow"), Mode = BindingMode.TwoWay });
                BSDW.Content = "Reset";
            }
            else
                Shadow.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Toggles the shadow. When one is present, it is unbound and cleared and the button reads
        /// "Applica"; otherwise the editor's current shadow is applied and bound, and the button
        /// reads "Reset".
        /// </summary>
        private void BSDW_Click(object sender, RoutedEventArgs e)
        {
            if (ParentPlaceHolder.Effect != null)
            {
                (sender as Button).Content = "Applica";
                ParentPlaceHolder.SetBinding(UIElement.EffectProperty, new Binding());
                ParentPlaceHolder.Effect = null;
            }
            else
            {
                ParentPlaceHolder.Effect = Shadow.Shadow;
                ParentPlaceHolder.SetBinding(UIElement.EffectProperty, new Binding { Source = Shadow, Path = new PropertyPath("Shadow"), Mode = BindingMode.TwoWay });

                (sender as Button).Content = "Reset";
            }
        }

        /// <summary>
        /// Tag "O" animates ScaleX, any other tag ScaleY, from its current value to its negation
        /// over 200 ms. Because the held end value is what the next read returns, repeated clicks
        /// alternate, for example 1 → -1, then -1 → 1.
        /// </summary>
        private void FLIPO_Click(object sender, RoutedEventArgs e)
        {
            TransformGroup it = ParentPlaceHolder.RenderTransform as TransformGroup;
            ScaleTransform st = it.Children[1] as ScaleTransform;
            double ST_X = (it.Children[1] as ScaleTransform).ScaleX;
            double ST_Y = (it.Children[1] as ScaleTransform).ScaleY;
            if ((sender as Button).Tag.ToString() == "O")
            {
                DoubleAnimation rt = new DoubleAnimation();
                rt.From = ST_X;
                rt.To = -ST_X;
                rt.Duration = TimeSpan.FromMilliseconds(200);


                st.BeginAnimation(ScaleTransform.ScaleXProperty, rt);
            }
            else
            {
                DoubleAnimation rt = new DoubleAnimation();
                rt.From = ST_Y;
                rt.To = -ST_Y;
                rt.Duration = TimeSpan.FromMilliseconds(200);


                st.BeginAnimation(ScaleTransform.ScaleYProperty, rt);
            }

        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {            
        }

        private void gEffetti_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {

        }

        private void gEffetti_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        
       

    }
}
