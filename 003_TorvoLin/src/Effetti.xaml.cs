/*
 * A window that edits visual effects on the element currently selected in ObjectManager, working
 * through the mainEffect control declared in its XAML. On load it stores the element's rotation,
 * flip, opacity, opacity mask and shadow in two status objects on mainEffect, finds an image path,
 * and, for container content, collects the effects already applied along its nested Borders. On
 * closing, if mainEffect has produced an EffectObj Border chain, that chain is detached,
 * flattened, renamed and wrapped in a new ElementoContainer that replaces the element's content.
 * After that, flip, shadow, mask and opacity are applied again from ActualStatus. Flip runs a 200
 * ms X-scale animation on two elements at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for Effetti.xaml
    /// </summary>
    public partial class Effetti : Window
    {
        /// <summary>
        /// Set in main_Loaded to the element selected when the window opened; the status snapshot
        /// is read from it.
        /// </summary>
        CalroBex.VisualElement.GenericContainer eltemp;
        /// <summary>
        /// Assigned in main_Closing from mainEffect.CornerObj, which main_Loaded takes from the
        /// selected element's bcorner for container content.
        /// </summary>
        public Border Frame { get; set; }

        public Effetti()
        {
            InitializeComponent();
        }

        private void main_Loaded(object sender, RoutedEventArgs e)
        {
            // The snapshot below assumes RenderTransform is a TransformGroup with a
            // RotateTransform at index 0 and a ScaleTransform at index 1; any other layout makes
            // these casts throw InvalidCastException.
            this.eltemp = CalroBex.VisualElement.ObjectManager.SelectedElement;



            //Set status originale
            this.mainEffect.Status = new EffectLibrary.OriginalStatus();
            this.mainEffect.Status.Rotate = ((RotateTransform)((TransformGroup)eltemp.ContentElement.RenderTransform).Children.ElementAt(0)).Angle;
            // FlipXY stores ScaleX and ScaleY as a Point, so an element mirrored horizontally
            // gives (-1, 1).
            this.mainEffect.Status.FlipXY = new Point(((ScaleTransform)((TransformGroup)eltemp.ContentElement.RenderTransform).Children[1]).ScaleX, ((ScaleTransform)((TransformGroup)eltemp.ContentElement.RenderTransform).Children[1]).ScaleY);
            this.mainEffect.Status.OpacityMask = eltemp.OpacityMask;
            this.mainEffect.Status.Opacity = eltemp.Opacity;
            this.mainEffect.Status.Shadow = eltemp.ContentElement.Effect;

            //Set status attuale come da status originale
            this.mainEffect.ActualStatus = new EffectLibrary.OriginalStatus();
            // ActualStatus starts as a field-by-field copy of Status, so Status keeps the values
            // from before editing while ActualStatus receives the edits later applied in
            // main_Closing.
            this.mainEffect.ActualStatus.Rotate = this.mainEffect.Status.Rotate;
            this.mainEffect.ActualStatus.FlipXY = this.mainEffect.Status.FlipXY;
            this.mainEffect.ActualStatus.OpacityMask = this.mainEffect.Status.OpacityMask;
            this.mainEffect.ActualStatus.Shadow = this.mainEffect.Status.Shadow;

            if (CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement is CalroBex.VisualElement.ElementoImage)
            {
                string fn = ((CalroBex.VisualElement.ElementoImage)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement).FileName;
                // A null file name is made empty so the single empty check below also covers it.
                if (fn == null)
                {
                    fn = "";
                }
                if (fn == "")
                {
                    fn = ((CalroBex.VisualElement.ElementoImage)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement).Source.ToString().Replace("file:///", "");
                }

                this.mainEffect.Path = fn;


            }

            if (CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement is CalroBex.VisualElement.ElementoContainer)
            {
                string fn = ((CalroBex.VisualElement.ElementoContainer)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement).FileName;
                if (fn == null)
                {
                    fn = "";
                }

                // Container content is a chain of Borders nested inside each other, with a
                // ContentControl at the innermost level; the loop walks that chain from the
                // outside in.
                this.mainEffect.CornerObj = CalroBex.VisualElement.ObjectManager.SelectedElement.bcorner;
                bool fine = false;
                Border b = (Border)((CalroBex.VisualElement.ElementoContainer)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement).Children[0];
                Dictionary<string,object> ListEff = new Dictionary<string,object>();
                while (!fine)
                {
                    if (b.Effect != null)
                    {
                        // Keys come from ToString, which for effects without an override is the
                        // type name, so of two nested frames carrying the same effect type the
                        // inner one's effect is kept.
                        ListEff[b.Effect.ToString()] = b.Effect;
                    }
                    // The walk stops at the first child that is not a Border, or at a Border with
                    // no child.
                    if (b.Child != null)
                    {
                        if (b.Child is Border)
                        {
                            b = (Border)b.Child;
                        }
                        else
                        {
                            fine = true;
                            // The innermost image source is used as the path only if the container
                            // has no file name.
                            if (fn == "" && (b.Child) is ContentControl)
                            {
                                if(((ContentControl)b.Child).Content is Image)
                                {
                                fn = ((Image)((ContentControl)b.Child).Content).Source.ToString().Replace("file:///", "");
                                }
                            }
                        }
                    }
                    else
                    {
                        fine = true;
                    }

                }
                this.mainEffect.EffettiApplicati = ListEff;

                this.mainEffect.Path = fn;
            }
        }

        public void Flip(UIElement el, UIElement el2)
        {
            // The current horizontal flip is truncated to an int, so ScaleX -1 gives dda -1 and
            // ScaleX 1 gives 1. el shrinks from full width to 0 while el2 grows from 0 to dda,
            // which keeps the existing mirroring on the element that appears.
            int dda = (int)((ScaleTransform)((TransformGroup)el.RenderTransform).Children[1]).ScaleX;
            this.FlipCardElementElimina(el, dda, 0, ScaleTransform.ScaleXProperty);
            this.FlipCardElement(el2, 0, dda, ScaleTransform.ScaleXProperty);
        }

       private void FlipCardElement(UIElement element, int from, int to, DependencyProperty p)
        { 
            {
                // The centre origin makes the scale collapse toward the middle of the element
                // rather than its left edge.
                element.RenderTransformOrigin = new Point(0.5, 0.5);
                ScaleTransform transform = new ScaleTransform();
                transform.ScaleX = 1.0;
                ((TransformGroup)element.RenderTransform).Children[1] = transform;
                DoubleAnimation doubleAnimation = new DoubleAnimation();
                doubleAnimation.From = from;
                doubleAnimation.To = to;
                doubleAnimation.Duration = (Duration)TimeSpan.FromMilliseconds(200.0);
                transform.BeginAnimation(p, doubleAnimation);
            }
        }

        private void FlipCardElementElimina(UIElement element, int from, int to, DependencyProperty p)
        {
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            ScaleTransform transform = new ScaleTransform();
            transform.ScaleX = 1.0;
            ((TransformGroup)element.RenderTransform).Children[1] = transform;
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            // From is read from the transform just created with ScaleX 1.0, so this animation
            // always starts at 1.0.
            doubleAnimation.From = ((ScaleTransform)((TransformGroup)element.RenderTransform).Children[1]).ScaleX;
            doubleAnimation.To = to;
            doubleAnimation.Duration = (Duration)TimeSpan.FromMilliseconds(200.0);
            // Effetti_Completed is attached to the shrinking half of a Flip and runs when that
            // animation ends.
            doubleAnimation.Completed += new EventHandler(this.Effetti_Completed);
            transform.BeginAnimation(p, doubleAnimation);
        }



        private void main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.mainEffect.EffectObj != null)
            {
                Canvas panel = (Canvas)CalroBex.VisualElement.ObjectManager.SelectedElement.Parent;
                ((Border)this.mainEffect.EffectObj.Parent).Child = null;
                this.mainEffect.EffectObj.Name = "EC_" + CalroBex.VisualElement.ObjectManager.SelectedElement.Name;
                string name = ((FrameworkElement)this.mainEffect.EffectObj.Child).Name;

                Border dd = this.mainEffect.EffectObj;
                int count = 0;
                string radice = CalroBex.VisualElement.ObjectManager.SelectedElement.Name;
                // An element without a name gets a root built from a new GUID passed through
                // RemoveSpecialCharacters, so the generated names below are still distinct.
                if (radice == "")
                {
                    radice = "EC_" + CommonData.Utility.RemoveSpecialCharacters(Guid.NewGuid().ToString());
                }
                dd.Background = new SolidColorBrush(Colors.Transparent);
                // Each Border before the ContentControl loses its margin, border thickness and
                // background and is named root plus a running index. For a root "Foto" and the
                // chain EffectObj, B1, B2, ContentControl, the names are Foto0, Foto1 and Foto2,
                // and an Image inside the ContentControl gets Foto3. The name "EC_" set on
                // EffectObj just above is overwritten when EffectObj is itself followed by a
                // Border.
                while (true)
                {
                    if (dd.Child is Border)
                    {
                        dd.Margin = new Thickness(0);
                        dd.BorderThickness = new Thickness(0);
                        dd.Background = new SolidColorBrush(Colors.Transparent);
                        dd.Name = radice + count;
                        count++;
                        dd = (Border)dd.Child;
                    }
                    else
                    {
                        if (dd.Child is ContentControl)
                        {
                            break;
                        }
                    }
                }
                ((ContentControl)dd.Child).Background = new SolidColorBrush(Colors.Transparent);
                ((ContentControl)dd.Child).Margin = new Thickness(0);
                ((ContentControl)dd.Child).BorderThickness = new Thickness(0);
                dd.Name = radice + count;
                count++;
                if (((ContentControl)dd.Child).Content is Image)
                {
                    ((Image)((ContentControl)dd.Child).Content).Name = radice + count;
                }

                CalroBex.VisualElement.ElementoContainer container = null;
                // The new container is built from either an image element or an existing container
                // together with the edited Border chain. ChangeContent then swaps it in as the
                // selected element's content.
                if (CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement is CalroBex.VisualElement.ElementoImage)
                {
                    container = new CalroBex.VisualElement.ElementoContainer((CalroBex.VisualElement.ElementoImage)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement, this.mainEffect.EffectObj);
                }
                if (CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement is CalroBex.VisualElement.ElementoContainer)
                {
                    container = new CalroBex.VisualElement.ElementoContainer((CalroBex.VisualElement.ElementoContainer)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement, this.mainEffect.EffectObj);
                }

                CalroBex.VisualElement.ObjectManager.SelectedElement.ChangeContent(container);

                //Imposto effetti e attributi
                TransformGroup tg = (TransformGroup)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement.RenderTransform;
                ((TransformGroup)CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement.RenderTransform).Children[1] = new ScaleTransform(this.mainEffect.ActualStatus.FlipXY.X, this.mainEffect.ActualStatus.FlipXY.Y);
                CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement.Effect = this.mainEffect.ActualStatus.Shadow;
                // The content's mask is set only when the outer selected element has no
                // OpacityMask of its own.
                if (CalroBex.VisualElement.ObjectManager.SelectedElement.OpacityMask == null)
                {
                    CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement.OpacityMask = this.mainEffect.ActualStatus.OpacityMask;
                }
                CalroBex.VisualElement.ObjectManager.SelectedElement.ContentElement.Opacity = this.mainEffect.ActualStatus.Opacity;
                this.Frame = this.mainEffect.CornerObj;
            }




        }

        private void Effetti_Completed(object sender, EventArgs e)
        {

        }

    }
}
