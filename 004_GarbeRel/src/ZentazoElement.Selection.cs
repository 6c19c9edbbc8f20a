/*
 * Handles how a canvas element in a WPF editor looks and behaves while selected, and how its text
 * is formatted. Two selection handlers do the main work. They show or hide the selection frame
 * brdUp, the side button panel snpulsanti and the corner and rotation thumbs. They size these
 * thumbs from Manager.ZoomFactor and keep Manager.SelectedElement in step. Angle and position
 * callbacks move and rotate the grid and side panel, and pass rotation on to elements whose
 * NomeLink starts with "M.". The public text methods apply formatting to the rich text box
 * selection and copy font values to and from ElementManager.StoredFont.
 */
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace GarbeRel
{
    public partial class ZentazoElement : UserControl, System.Windows.Markup.IComponentConnector
    {
        #region Variabili

        Grid grid { get; set; }
        /// <summary>
        /// Selection frame that holds the trash, options and cut thumbs; both selection handlers
        /// create it on first call, so later code can read it without a null check.
        /// </summary>
        BRDSelect brdUp { get; set; }
        /// <summary>
        /// Side button panel that lives on Manager.CVSParent rather than inside the element: it is
        /// added there on selection, placed at Position, rotated with Angle and removed again on
        /// deselection.
        /// </summary>
        PulsantieraSinistra snpulsanti { get; set; }

        #endregion Variabili

        #region Proprietà

        /// <summary>
        /// Casts the first child of grid, so that child must stay a Border; an empty grid or
        /// another first child makes this getter throw.
        /// </summary>
        Border brdBordo { get { return (Border)grid.Children[0]; } }
        Viewbox TXTWH { get; set; }

        Effect DropShadowEffect { get; set; }
        double Angolo { get; set; }

        Thumb TRotazione { get; set; }
        /// <summary>
        /// These three thumbs are read through brdUp, so they exist only once brdUp has been
        /// created.
        /// </summary>
        Thumb TCestino { get { return brdUp.TCestino; } }
        Thumb TOpzioni { get { return brdUp.TOpzioni; } }
        Thumb TTaglio { get { return brdUp.TTaglio; } }
        Thumb TBottomLeft { get; set; }
        Thumb TBottomRight { get; set; }
        Thumb TTopLeft { get; set; }
        Thumb TTopRight { get; set; }
        ElementManager Manager { get; set; }
        #endregion Proprietà

        #region Per Selezioni Multiple

        /// <summary>
        /// Selection handler for multiple selection; only SelectedNew is read. When true it builds
        /// the frame, thumbs and side panel and adds the element to Manager.SelectedElement. When
        /// false it only removes the element and collapses the selector. Unlike the one-argument
        /// handler it sets no context menu, runs no fade animation and does not call
        /// Manager.ElementSelected.
        /// </summary>
        private void OnSelecedChanged(bool SelectedNew, bool SelectedOld)
        {
            //////// controlli preliminari. Esce dalla funzione se è necessario dopo aver effettuato le modifiche necessarie
            if (brdUp == null) { brdUp = new BRDSelect(this); }
            // Locked elements return before any change, so they never enter or leave
            // Manager.SelectedElement through this method.
            if (LockElement) { return; }
            // Turning null into an empty string lets the StartsWith checks below run without their
            // own null checks.
            if (NomeLink == null) { NomeLink = ""; }
            ZentazoSegnaPosto Segnaposto = GetSegnaposto();

            if (SelectedNew)
            {
                if (Segnaposto != null)
                {
                    // The layout lock button is shown only for Inner locks, and only when the
                    // element is neither a pocket nor part of a theme composition.
                    if (LockLayout == LockType.Inner)
                    {
                        if (IsPoket() || ElementManager.IsTemaComposition)
                            brdUp.TStcLay.Visibility = Visibility.Collapsed;
                        else
                            brdUp.TStcLay.Visibility = Visibility.Visible;

                    }
                    Segnaposto.ShowExternalBorder(Visibility.Visible);
                }
                // Names starting with "C" skip the whole setup branch, so such elements get no
                // thumbs, no focus handling and no entry in SelectedElement here.
                if (NomeLink.StartsWith("C")) { }
                else
                {
                    if (TypeElement == ZentazoElementType.FotoText || TypeElement == ZentazoElementType.Text)
                    {
                        // Alpha 200 of 255 gives a partly see-through white backdrop behind text
                        // while it is selected; deselection sets it back to Transparent.
                        grid.Background = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255));
                        brdUp.cmdTesto.Visibility = Visibility.Collapsed;
                        if (!Bloccato)
                            TextDecoretor.Visibility = Visibility.Visible;
                    }
                    else
                        brdUp.cmdTesto.Visibility = Visibility.Collapsed;
                    // Every margin below divides by ZoomFactor, so a zero zoom skips the whole
                    // layout step instead of producing infinite margins.
                    if (Manager.ZoomFactor != 0)
                    {
                        // && binds tighter than ||, so this reads IsLoaded || (not TextPathDorso
                        // and not TextPathTitle): the two text-path types are laid out only after
                        // they are loaded.
                        if (this.IsLoaded || TypeElement != ZentazoElementType.TextPathDorso && TypeElement != ZentazoElementType.TextPathTitle)
                        {
                            try
                            {
                                DimensionaThumbs(true);
                                // The label margins grow with zoom, while the thumb offsets below
                                // shrink with it; at ZoomFactor 2 this margin is left 8, top 4.
                                brdUp.TXTXY.Margin = new Thickness(4 * Manager.ZoomFactor, 2 * Manager.ZoomFactor, 0, 0);
                                if (TXTWH != null)
                                {
                                    TXTWH.Margin = new Thickness(0, 0, 2 * Manager.ZoomFactor, 4 * Manager.ZoomFactor);
                                    // Places the rotation thumb above the frame, at its own height
                                    // plus 16/zoom; with height 20 and zoom 2 the top margin is
                                    // -(20 + 8) = -28.
                                    TRotazione.Margin = new Thickness(0, -(TRotazione.Height + (16 / Manager.ZoomFactor)), 0, 0);
                                    ((StackPanel)TCestino.Parent).Margin = new Thickness(0, 0, -(22 / Manager.ZoomFactor), 0);
                                    ((StackPanel)((Grid)snpulsanti.Content).Children[0]).Margin = new Thickness(-24 / Manager.ZoomFactor, 128 / Manager.ZoomFactor, 0, 0);
                                    ((Viewbox)((Grid)snpulsanti.Content).Children[1]).Margin = new Thickness(4 / Manager.ZoomFactor, -19 / Manager.ZoomFactor, 0, 0);
                                    // Add throws if snpulsanti already has a parent, and so does
                                    // the cast above if snpulsanti is null; the catch then ends
                                    // the block, skipping the corner margins, ShowResetEffect and
                                    // ShowThumbs.
                                    Manager.CVSParent.Children.Add(snpulsanti);
                                    Canvas.SetLeft(snpulsanti, Position.X);
                                    Canvas.SetTop(snpulsanti, Position.Y);
                                    // Gives the side panel the element's own z-index so they sit
                                    // in the same stacking layer.
                                    Panel.SetZIndex(snpulsanti, Panel.GetZIndex(this));
                                    // Each corner thumb is pushed out by its full size and pulled
                                    // back 2/zoom so it overlaps the frame edge; width 10 at zoom
                                    // 2 gives a left margin of -10 + 1 = -9.
                                    TTopLeft.Margin = new Thickness(-TTopLeft.Width + 2 / Manager.ZoomFactor, -TTopLeft.Height + 2 / Manager.ZoomFactor, 0, 0);
                                    TTopRight.Margin = new Thickness(0, -TTopRight.Height + 2 / Manager.ZoomFactor, -TTopRight.Width + 2 / Manager.ZoomFactor, 0);
                                    TBottomLeft.Margin = new Thickness(-TBottomLeft.Width + 2 / Manager.ZoomFactor, 0, 0, -TBottomLeft.Height + 2 / Manager.ZoomFactor);
                                    TBottomRight.Margin = new Thickness(0, 0, -TBottomRight.Width + 2 / Manager.ZoomFactor, -TBottomRight.Height + 2 / Manager.ZoomFactor);
                                    ShowResetEffect();
                                    ShowThumbs(Visibility.Visible);
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    // With no Ctrl or Shift held and MultiSelector off, this is a single
                    // selection: AnnullaSelezione clears the others before focus moves to the
                    // frame.
                    if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift) && !ElementManager.MultiSelector)
                    {
                        Manager.AnnullaSelezione();
                        Keyboard.Focus(brdUp);
                        var v = Keyboard.FocusedElement;
                    }
                    else if (Manager.SelectedElement.Count > 0)
                    {
                        // A modifier is held and other elements are already selected, so this
                        // element's thumbs switch to the Deactive styles; the one-argument handler
                        // puts the Active styles back on deselection.
                        TCestino.Style = (Style)brdUp.FindResource("DeactiveCestino");
                        TRotazione.Style = (Style)brdUp.FindResource("DeactiveRound");
                        TTopLeft.Style = (Style)brdUp.FindResource("DeactiveCorner");
                        TTopRight.Style = (Style)brdUp.FindResource("DeactiveCorner");
                        TBottomLeft.Style = (Style)brdUp.FindResource("DeactiveCorner");
                        TBottomRight.Style = (Style)brdUp.FindResource("DeactiveCorner");
                    }
                    else
                    {
                        // A modifier is held but nothing is selected yet, so the first element of
                        // a group takes focus without clearing anything.
                        Keyboard.Focus(brdUp);
                    }
                    if (this.IsLoaded || TypeElement != ZentazoElementType.TextPathDorso && TypeElement != ZentazoElementType.TextPathTitle)
                    {
                        // The Contains check stops the same element being listed twice when
                        // selection is raised again.
                        if (!Manager.SelectedElement.Contains(this))
                        {
                            Manager.SelectedElement.Add(this);
                        }
                    }
                    ShowSelector(Visibility.Visible);
                }
            }
            else
            {
                // This path does not take snpulsanti off the canvas, reset thumb styles or hide
                // the placeholder's outer border; ShowSelector only collapses the frame and panel.
                if (Manager.SelectedElement.Contains(this))
                {
                    Manager.SelectedElement.Remove(this);
                }
                ShowSelector(Visibility.Collapsed);
            }

        }

        #endregion Per Selezioni Multiple

        #region Deselezione e Segnalazione dell'elemento

        /// <summary>
        /// Main selection handler. It builds a fade for brdUp: 0 to 1 when selecting, 1 to 0 when
        /// deselecting. It installs the shape context menu when Forma is set, sets up or tears down
        /// thumbs and the side panel, keeps Manager.SelectedElement in step and reports every
        /// change to Manager.ElementSelected.
        /// </summary>
        private void OnSelecedChanged(bool Selected)
        {
            //////// controlli preliminari. Esce dalla funzione se è necessario dopo aver effettuato le modifiche necessarie
            if (brdUp == null) { brdUp = new BRDSelect(this); }
            // As in the other handler, a locked element returns before touching the menu, list or
            // animation.
            if (LockElement) { return; }

            // These locals shadow the control's Opacity property; they only feed the
            // DoubleAnimation that runs on brdUp at the end.
            double Opacity = 0;
            double OpacityHide = 1;
            if (NomeLink == null) { NomeLink = ""; }
            ZentazoSegnaPosto Segnaposto = GetSegnaposto();
            // Turns off hit testing on the text box so clicks land on the frame;
            // ShowSelector(Collapsed) turns it back on.
            if (ElementoTesto != null)
            {
                if (!Bloccato)
                    ElementoTesto.IsHitTestVisible = false;
            }
            // This null is overwritten below when Forma is not empty, because the shape menu is
            // assigned after it.
            if (IsFotoFaceOff) { brdUp.ContextMenu = null; }
            if (Forma != "")
            {
                // The shape menu is built once and kept in cm. Handlers are wired by index, so the
                // item order matters: index 2 is the Separator and gets no handler.
                if (cm == null)
                {
                    cm = new ContextMenu();
                    cm.Items.Add(new MenuItem() { Header = "Elimina" });
                    cm.Items.Add(new MenuItem() { Header = "Ritaglia" });
                    cm.Items.Add(new Separator());
                    cm.Items.Add(new MenuItem() { Header = "Ruota 90" });
                    cm.Items.Add(new MenuItem() { Header = "Ruota 180" });
                    cm.Items.Add(new MenuItem() { Header = "Ruota 270" });
                    cm.Items.Add(new MenuItem() { Header = "Ruota 360" });
                    ((MenuItem)cm.Items[0]).Click += Forma_Elimina_Click;
                    ((MenuItem)cm.Items[1]).Click += Forma_Ritaglia_Click;
                    ((MenuItem)cm.Items[3]).Click += Forma_Ruota_90_Click;
                    ((MenuItem)cm.Items[4]).Click += Forma_Ruota_180_Click;
                    ((MenuItem)cm.Items[5]).Click += Forma_Ruota_270_Click;
                    ((MenuItem)cm.Items[6]).Click += Forma_Ruota_360_Click;
                }
                // Assigned on every call, selected or not, so a shape element always carries this
                // menu on its frame.
                brdUp.ContextMenu = cm;
            }
            if (!Selected)
            {
                Opacity = 1; OpacityHide = 0;
                brdUp.cmdTesto.Visibility = Visibility.Collapsed;
                if (TypeElement == ZentazoElementType.FotoText || TypeElement == ZentazoElementType.Text)
                {
                    grid.Background = new SolidColorBrush(Colors.Transparent);
                    // When TestoAssente returns false the text decorator is hidden; when it
                    // returns true the decorator stays visible unless Bloccato.
                    if (!TestoAssente())
                    {
                        TextDecoretor.Visibility = Visibility.Collapsed;
                    }
                    else if (!Bloccato) { TextDecoretor.Visibility = Visibility.Visible; }
                }
                if (NomeLink.StartsWith("C")) { }
                else
                {
                    // Tear-down for the frame: hide the thumbs and info, shrink the thumbs, then
                    // take snpulsanti off the canvas so that the next selection's Add finds it
                    // without a parent.
                    ShowThumbs(Visibility.Collapsed);
                    ShowInfo(false);
                    DimensionaThumbs(false);
                    if (snpulsanti != null)
                    {
                        Manager.CVSParent.Children.Remove(snpulsanti);
                        // Puts back the Active styles that group selection replaced with the
                        // Deactive ones.
                        TRotazione.Style = (Style)brdUp.FindResource("ActiveRound");
                        TTopLeft.Style = (Style)brdUp.FindResource("ActiveCorner");
                        TTopRight.Style = (Style)brdUp.FindResource("ActiveCorner");
                        TBottomLeft.Style = (Style)brdUp.FindResource("ActiveCorner");
                        TBottomRight.Style = (Style)brdUp.FindResource("ActiveCorner");
                        TCestino.Style = (Style)brdUp.FindResource("ActiveCestino");
                    }
                    if (Manager.SelectedElement.Contains(this)) { Manager.SelectedElement.Remove(this); }
                }
                if (Segnaposto != null)
                {
                    Segnaposto.ShowExternalBorder(Visibility.Collapsed);
                }
            }
            else
            {
                // Goes through the Text elements on the parent canvas and shows the selector of
                // any whose text box has focus, even while this element is the one being selected.
                foreach (Control item in Manager.CVSParent.Children.OfType<ZentazoElement>().Where(p => p.TypeElement == ZentazoElementType.Text))
                {
                    if (((ZentazoElement)item).GetElementoTesto().IsFocused)
                    {
                        (item as ZentazoElement).ShowSelector(Visibility.Visible);
                    }
                }
                if (Segnaposto != null)
                {
                    if (LockLayout == LockType.Inner)
                    {
                        // Same rule as the multiple-selection handler, with shape elements also
                        // hiding the lock button; shapes also leave the placeholder's outer border
                        // off.
                        if (IsPoket() || ElementManager.IsTemaComposition || Forma != "")
                            brdUp.TStcLay.Visibility = Visibility.Collapsed;
                        else
                            brdUp.TStcLay.Visibility = Visibility.Visible;
                    }
                    if (Forma == "")
                        Segnaposto.ShowExternalBorder(Visibility.Visible);
                }
                if (NomeLink.StartsWith("C")) { }
                else
                {
                    if (TypeElement == ZentazoElementType.FotoText || TypeElement == ZentazoElementType.Text)
                    {
                        grid.Background = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255));
                        brdUp.cmdTesto.Visibility = Visibility.Collapsed;
                        if (!Bloccato)
                            TextDecoretor.Visibility = Visibility.Visible;
                    }
                    else
                        brdUp.cmdTesto.Visibility = Visibility.Collapsed;
                    // Same layout steps as in the multiple-selection handler, guarded by the same
                    // zero-zoom and text-path checks.
                    if (Manager.ZoomFactor != 0)
                    {
                        if (this.IsLoaded || TypeElement != ZentazoElementType.TextPathDorso && TypeElement != ZentazoElementType.TextPathTitle)
                        {
                            try
                            {
                                DimensionaThumbs(true);
                                brdUp.TXTXY.Margin = new Thickness(4 * Manager.ZoomFactor, 2 * Manager.ZoomFactor, 0, 0);
                                if (TXTWH != null)
                                {
                                    TXTWH.Margin = new Thickness(0, 0, 2 * Manager.ZoomFactor, 4 * Manager.ZoomFactor);
                                    TRotazione.Margin = new Thickness(0, -(TRotazione.Height + (16 / Manager.ZoomFactor)), 0, 0);
                                    ((StackPanel)TCestino.Parent).Margin = new Thickness(0, 0, Manager.ZoomFactor > 1 ? -(22 / Manager.ZoomFactor) : -(22 * Manager.ZoomFactor), 0);
                                    ((StackPanel)((Grid)snpulsanti.Content).Children[0]).Margin = new Thickness(-24 / Manager.ZoomFactor, 128 / Manager.ZoomFactor, 0, 0);
                                    ((Viewbox)((Grid)snpulsanti.Content).Children[1]).Margin = new Thickness(4 / Manager.ZoomFactor, -19 / Manager.ZoomFactor, 0, 0);
                                    Manager.CVSParent.Children.Add(snpulsanti);
                                    Canvas.SetLeft(snpulsanti, Position.X);
                                    Canvas.SetTop(snpulsanti, Position.Y);
                                    Panel.SetZIndex(snpulsanti, Panel.GetZIndex(this));
                                    TTopLeft.Margin = new Thickness(-TTopLeft.Width + 2 / Manager.ZoomFactor, -TTopLeft.Height + 2 / Manager.ZoomFactor, 0, 0);
                                    TTopRight.Margin = new Thickness(0, -TTopRight.Height + 2 / Manager.ZoomFactor, -TTopRight.Width + 2 / Manager.ZoomFactor, 0);
                                    TBottomLeft.Margin = new Thickness(-TBottomLeft.Width + 2 / Manager.ZoomFactor, 0, 0, -TBottomLeft.Height + 2 / Manager.ZoomFactor);
                                    TBottomRight.Margin = new Thickness(0, 0, -TBottomRight.Width + 2 / Manager.ZoomFactor, -TBottomRight.Height + 2 / Manager.ZoomFactor);
                                    ShowResetEffect();
                                    // Shape elements stay selected but show no corner or rotation
                                    // thumbs.
                                    if (Forma == "")
                                        ShowThumbs(Visibility.Visible);
                                    else
                                        ShowThumbs(Visibility.Collapsed);
                                }
                            }
                            catch { }
                        }
                    }
                    // Same single-selection versus group rule as in the multiple-selection
                    // handler.
                    if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift) && !ElementManager.MultiSelector)
                    {
                        Manager.AnnullaSelezione();
                        Keyboard.Focus(brdUp);
                        var v = Keyboard.FocusedElement;
                    }
                    else if (Manager.SelectedElement.Count > 0)
                    {
                        TCestino.Style = (Style)brdUp.FindResource("DeactiveCestino");
                        TRotazione.Style = (Style)brdUp.FindResource("DeactiveRound");
                        TTopLeft.Style = (Style)brdUp.FindResource("DeactiveCorner");
                        TTopRight.Style = (Style)brdUp.FindResource("DeactiveCorner");
                        TBottomLeft.Style = (Style)brdUp.FindResource("DeactiveCorner");
                        TBottomRight.Style = (Style)brdUp.FindResource("DeactiveCorner");
                    }
                    else
                    {

                        Keyboard.Focus(brdUp);
                    }
                    // There is no IsLoaded or text-path check here, unlike the other handler, so
                    // any selected element that does not start with "C" joins the list.
                    if (!Manager.SelectedElement.Contains(this))
                    {
                        Manager.SelectedElement.Add(this);
                    }
                }
            }
            // This checks "C." while the branches above check only "C", so a name like "Cx" skips
            // the setup yet still reaches the notification and fade here.
            if (!NomeLink.StartsWith("C."))
            {
                // Runs for both selection and deselection, passing the element and the names from
                // GetEffettiName.
                Manager.ElementSelected(this, GetEffettiName());
                Storyboard sb = new System.Windows.Media.Animation.Storyboard();
                DoubleAnimation da = new System.Windows.Media.Animation.DoubleAnimation();
                // A 0.15 s fade; AccelerationRatio 0.5 makes the first half of that time speed up.
                da.Duration = TimeSpan.FromSeconds(.15);
                da.From = Opacity;
                da.AccelerationRatio = .5;
                da.To = OpacityHide;
                Storyboard.SetTargetProperty(da, new PropertyPath("Opacity"));
                sb.Children.Add(da);
                // The storyboard has no explicit target, so it animates brdUp's own Opacity. With
                // the default HoldEnd fill, the deselect fade leaves brdUp at opacity 0 even
                // though its Visibility is set to Visible next.
                brdUp.BeginStoryboard(sb);
                brdUp.Visibility = Visibility.Visible;
                if (snpulsanti != null)
                {
                    snpulsanti.Visibility = Visibility.Visible;
                }
            }

            ////////////////////// nasconde il bordo del testo se il link è multiplo 
            if (NomeLink != "" && NomeLink.StartsWith("M."))
            {
                // For names starting with "M.", each linked element's text box loses its border,
                // and keyboard focus is cleared if that box has it.
                foreach (ZentazoElement item in Manager.GetElementiLinked(NomeLink))
                {
                    if (item.ElementoTesto != null)
                    {
                        item.ElementoTesto.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        item.ElementoTesto.BorderThickness = new Thickness(0);
                        if (item.ElementoTesto.IsFocused)
                            Keyboard.ClearFocus();
                    }


                }
            }
        }
        #endregion Deselezione e Segnalazione dell'elemento
        /// ////////////////////////////////////////////////////////////////////////////////////////////
        ///GESTIONE DEL CONTEXT MENU RELATIVO ALLA FORMA
        ///
        /// //////////////////////////////////////////////////////////////////////////////////////////
        private void Forma_Ritaglia_Click(object sender, RoutedEventArgs e)
        {
            EffettuaRitaglio();
        }

        /// <summary>
        /// Each rotation item passes a fixed angle to RuotaElement; the 360 item passes 360 as it
        /// is.
        /// </summary>
        private void Forma_Ruota_90_Click(object sender, RoutedEventArgs e)
        {
            RuotaElement(90);
        }

        private void Forma_Ruota_180_Click(object sender, RoutedEventArgs e)
        {
            RuotaElement(180);
        }

        private void Forma_Ruota_270_Click(object sender, RoutedEventArgs e)
        {
            RuotaElement(270);
        }

        private void Forma_Ruota_360_Click(object sender, RoutedEventArgs e)
        {
            RuotaElement(360);
        }

        private void Forma_Elimina_Click(object sender, RoutedEventArgs e)
        {
            EliminaElement();
        }
        /// <summary>
        /// Static callback for the angle property: it casts the sender to this control and unboxes
        /// the new value as a double before passing it to the instance method.
        /// </summary>
        private static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ZentazoElement els = (ZentazoElement)d;
            double val = (double)e.NewValue;
            els.OnAngleChanged(val);
        }
        private void OnAngleChanged(double Angle)
        {
            // A fresh RotateTransform is built on each change. The grid turns about its
            // RenderTransformOrigin, while snpulsanti turns about the grid's centre in its own
            // coordinates, since it sits at the same canvas position.
            grid.RenderTransform = new RotateTransform();
            ((RotateTransform)grid.RenderTransform).Angle = Angle;
            if (snpulsanti != null)
            {
                snpulsanti.RenderTransform = new RotateTransform(Angle, grid.Width / 2, grid.Height / 2);
            }
            if (NomeLink != "" && NomeLink.StartsWith("M."))
            {
                // Each element linked by "M." takes the same angle, with its origin reset to
                // (0,0). Its pivot is this element's centre in the linked element's local
                // coordinates: WidthContent 200, this at X 100 and the linked one at X 150 gives
                // pivot X 100 - 50 = 50. The grid transform is written after item.Angle, so it is
                // the last one set here.
                foreach (ZentazoElement item in Manager.GetElementiLinked(NomeLink))
                {
                    item.Angle = Angle;
                    item.grid.RenderTransformOrigin = new Point(0, 0);
                    item.grid.RenderTransform = new RotateTransform(Angle, (WidthContent / 2) - (item.Position.X - Position.X), (HeightContent / 2) - (item.Position.Y - Position.Y));
                }
            }

        }
        /// <summary>
        /// Static callback for the position property; it unboxes the new Point and passes it to the
        /// instance method.
        /// </summary>
        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ZentazoElement els = (ZentazoElement)d;
            Point val = (Point)e.NewValue;
            els.OnPositionChanged(val);
        }
        /// <summary>
        /// Moves the element with the Canvas attached properties. Unless the name starts with "C.",
        /// snpulsanti follows to the same point and its rotation is rebuilt from the current Angle
        /// so it stays lined up with the grid.
        /// </summary>
        private void OnPositionChanged(Point Position)
        {
            Canvas.SetLeft(this, Position.X);
            Canvas.SetTop(this, Position.Y);
            if (!NomeLink.StartsWith("C."))
            {
                if (snpulsanti != null)
                {
                    Canvas.SetLeft(snpulsanti, Position.X);
                    Canvas.SetTop(snpulsanti, Position.Y);
                    snpulsanti.RenderTransform = new RotateTransform(Angle, grid.Width / 2, grid.Height / 2);
                }
            }
        }

        #region MetodiPubblici
        public void ExecuteAction(IActionExecute ActionExecute)
        {
            // Passes this element to the manager together with the action, so the manager decides
            // how to run it.
            Manager.ExecuteAction(this, ActionExecute);
        }
        public void EffectClick()
        {
            Manager.EffectClick();
        }

        public void SetInterlinea()
        {
        }

        /// <summary>
        /// Inserice o cambia la proprietà di un testo selezionato
        /// </summary>
        /// <param name="SetProperty">Proprietà</param>
        /// <param name="value">Valore</param>
        public void UpdateText(DependencyProperty SetProperty, object value)
        {
            // Does nothing until the control is loaded.
            if (!IsLoaded)
                return;
            try
            {
                // With no text box GetTextSelection returns null, so ApplyPropertyValue throws;
                // the catch then ends the method without updating StoredFont or setting Modified.
                TextRange Measure = GetTextSelection();
                // After the selection is formatted, the matching StoredFont field is updated. Size
                // is stored multiplied by ZoomFactor and UpdateTextFromStoredFont divides it back:
                // 12 at zoom 2 is stored as 24 and applied again as 12 at zoom 2, or as 24 at zoom
                // 1.
                Measure.ApplyPropertyValue(SetProperty, value);
                // e viene aggiornata le proprietà del font globali
                if (SetProperty == TextElement.FontSizeProperty)
                    ElementManager.StoredFont.Size = (double)value * Manager.ZoomFactor;
                else if (SetProperty == TextElement.FontWeightProperty)
                    ElementManager.StoredFont.Bold = (FontWeight)value == FontWeights.Bold;
                else if (SetProperty == TextElement.FontStyleProperty)
                    ElementManager.StoredFont.Italic = (FontStyle)value == FontStyles.Italic;
                else if (SetProperty == Inline.TextDecorationsProperty)
                    ElementManager.StoredFont.Underline = (TextDecorationCollection)value == TextDecorations.Underline;
                else if (SetProperty == TextElement.FontFamilyProperty)
                    ElementManager.StoredFont.FontFamily = (FontFamily)value;
                // Marks the document as modified and sets LastIDFinalize to -100;
                // UpdateTextFromStoredFont writes the same pair.
                Manager.Modified = true;
                Manager.LastIDFinalize = -100;
            }
            catch
            {
            }
        }

        public void UpdateTextFromStoredFont()
        {
            try
            {
                TextRange Measure = GetTextSelection();
                // The reverse of UpdateText: the stored size is divided by the current zoom, and a
                // false Underline passes null, which removes decorations from the range.
                Measure.ApplyPropertyValue(TextElement.FontSizeProperty, ElementManager.StoredFont.Size / Manager.ZoomFactor);
                Measure.ApplyPropertyValue(TextElement.FontWeightProperty, ElementManager.StoredFont.Bold ? FontWeights.Bold : FontWeights.Normal);
                Measure.ApplyPropertyValue(TextElement.FontStyleProperty, ElementManager.StoredFont.Italic ? FontStyles.Italic : FontStyles.Normal);
                Measure.ApplyPropertyValue(Inline.TextDecorationsProperty, ElementManager.StoredFont.Underline ? TextDecorations.Underline : null);
                Measure.ApplyPropertyValue(TextElement.FontFamilyProperty, ElementManager.StoredFont.FontFamily);
                Manager.Modified = true;
                Manager.LastIDFinalize = -100;
            }
            catch (Exception) { }
        }

        public void InitText(DependencyProperty SetProperty, object value)
        {
            try
            {
                if (ElementoTesto != null)
                {
                    // Sets the font size and family on the whole box first, using Arial when no
                    // StoredFont exists, and then applies the given property to the current
                    // selection range only.
                    ElementoTesto.FontSize = ElementManager.TextInfo.Dimensione;
                    ElementoTesto.FontFamily = ElementManager.StoredFont != null ? ElementManager.StoredFont.FontFamily : new FontFamily("Arial");
                    TextRange Measure = GetTextSelection();
                    Measure.ApplyPropertyValue(SetProperty, value);
                }
            }
            catch { }
        }

        public void UpdateBack(Brush value)
        {
            if (null != ElementoTesto)
                ElementoTesto.Background = value;
        }

        public void UpdateBullets(TextMarkerStyle style)
        {
            if (ElementoTesto == null)
                return;

            // ToggleBullets acts on the text box's current selection, turning its paragraphs into
            // list items or back.
            EditingCommands.ToggleBullets.Execute(null, ElementoTesto);

            // After toggling bullets, apply the marker style to the list.
            Paragraph topListItem = ElementoTesto.Selection.Start.Paragraph;
            Paragraph bottomListItem = ElementoTesto.Selection.End.Paragraph;
            // The marker style is set only when the start and end paragraphs sit in list items of
            // the same List; a selection across two lists, or partly outside a list, keeps the
            // default markers.
            if (topListItem != null && bottomListItem != null &&
                topListItem.Parent is ListItem && bottomListItem.Parent is ListItem &&
                ((ListItem)topListItem.Parent).List == ((ListItem)bottomListItem.Parent).List)
            {
                ((ListItem)topListItem.Parent).List.MarkerStyle = style;
            }
        }

        public TextRange GetTextSelection()
        {
            if (ElementoTesto == null)
                return null;
            // With an empty selection, builds a range from the caret to the next context position
            // forward, or backward if that is empty, so formatting reaches the content next to the
            // caret. When the caret has no paragraph, the empty Selection itself is returned.
            if (ElementoTesto.Selection.IsEmpty && ElementoTesto.Selection.Start.Paragraph != null)
            {
                TextPointer Start = ElementoTesto.CaretPosition;
                TextRange range = new TextRange(Start, Start.GetNextContextPosition(LogicalDirection.Forward));
                if (range.IsEmpty)
                    range = new TextRange(Start, Start.GetNextContextPosition(LogicalDirection.Backward));
                return range;
            }
            else
                return ElementoTesto.Selection;
        }

        /// <summary>
        /// Effettua il ridimensiomanento della griglia che contiene i dati al momento dell'attivazioni o del resize
        /// </summary>
        public void setDimDatario()
        {
            // Reads both sizes before the grid is resized and writes them back after, so
            // WidthContent and HeightContent end with the values they had on entry.
            double w, h;
            w = WidthContent;
            h = HeightContent;

            // The grid's minimum size is one tenth of the content, passed through DimSafe; content
            // 300 wide gives 30 before DimSafe.
            if (this.WidthContent >= 0)
                grid.MinWidth = CommonData.Utility.DimSafe(WidthContent / 10);
            if (this.HeightContent >= 0)
                grid.MinHeight = CommonData.Utility.DimSafe(HeightContent / 10);
            // NaN is Auto in WPF, so the grid sizes itself to its content within the minimums
            // above.
            grid.Width = double.NaN;
            grid.Height = double.NaN;
            WidthContent = w;
            HeightContent = h;
            // ratio is width over height; a zero HeightContent gives Infinity, or NaN when the
            // width is also zero.
            ratio = WidthContent / HeightContent;
            if (Datario == null)
                return;
            // Forces Datario to arrange again at once instead of waiting for the next layout pass.
            Datario.InvalidateArrange();
            Datario.UpdateLayout();
        }
        public void ShowSelector(Visibility visible)
        {
            brdUp.Visibility = visible;
            snpulsanti.Visibility = visible;
            if (TextDecoretor != null)
            {
                TextDecoretor.Visibility = visible;
                // Bloccato overrides the requested visibility and keeps the decorator hidden.
                if (Bloccato)
                    TextDecoretor.Visibility = Visibility.Collapsed;
            }
            if (visible == Visibility.Collapsed)
            {
                // Hiding the selector hands control back to the text box: hit testing is restored
                // unless Bloccato, the box takes the content size, the selection collapses to its
                // start and the box gets focus.
                if (ElementoTesto != null)
                {
                    if (!Bloccato)
                        ElementoTesto.IsHitTestVisible = true;
                    ElementoTesto.Width = CommonData.Utility.DimSafe(WidthContent);
                    ElementoTesto.Height = CommonData.Utility.DimSafe(HeightContent);

                    ElementoTesto.Selection.Select(ElementoTesto.Selection.Start, ElementoTesto.Selection.Start);
                    ElementoTesto.Focus();
                }
                if (Datario != null)
                    setDimDatario();
            }
            else
            {
                if (TextDecoretor != null)
                {
                    // The decorator was just set to the requested visibility, so it stays visible
                    // only when TestoAssente is true and Bloccato did not hide it; in every other
                    // case it collapses.
                    if (TestoAssente() && TextDecoretor.Visibility == Visibility.Visible)
                    {
                        if (!Bloccato)
                            TextDecoretor.Visibility = visible;
                    }
                    else
                    {
                        TextDecoretor.Visibility = Visibility.Collapsed;
                    }
                }
                // While the selector shows, keyboard input goes to the frame and not to the text
                // box.
                Keyboard.Focus(brdUp);
            }

        }
        public void HideSelector()
        {
            // Unlike ShowSelector, this also clears IsSelected and turns off hit testing on the
            // whole element; nothing in ShowSelector turns it back on.
            IsSelected = false;
            this.IsHitTestVisible = false;
            brdUp.Visibility = Visibility.Collapsed;
            snpulsanti.Visibility = Visibility.Collapsed;
            if (TextDecoretor != null)
            {
                TextDecoretor.Visibility = Visibility.Collapsed;
            }
            // ElementoTesto is checked for null here, as in ShowSelector.
            if (ElementoTesto != null)
            {
                // The text box takes the content size, as in ShowSelector, but its selection and
                // focus are left as they are.
                ElementoTesto.Width = CommonData.Utility.DimSafe(WidthContent);
                ElementoTesto.Height = CommonData.Utility.DimSafe(HeightContent);
            }
            this.Background = Brushes.Transparent;
        }

        #endregion


    }
}
