/*
 * Drives mouse interaction for one element on a canvas, and exposes accessors that find the
 * element's inner visual parts and format its text, text-path and datario content. A left press
 * stores the event in exMouse, then ClickMouseDown selects or edits, records startPoint and
 * captures the mouse. While captured, MouseMove either shifts every selected element by the
 * pointer delta or, under an inner lock, pans the shown image offset, and it resets startPoint
 * after each event. Releasing the button frees the capture, restores the saved shadow and clears
 * inmove, so the next drag creates new undo entries. The part lookups all start from the Border at
 * grid.Children[0] and walk down a fixed visual shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using CommonData;
using System.Windows.Threading;
using System.IO;
using GarbeRel;
using System.Xml.Linq;

namespace GarbeRel
{
    public partial class ZentazoElement 
    {
        /// <summary>
        /// Without capture this only toggles the swap image's tooltip. With capture it applies the
        /// increment since startPoint, either as a move of all selected elements or as a pan of
        /// XPxShow/YPxShow, and then updates startPoint so the next event applies only its own
        /// increment.
        /// </summary>
        private void ZentazoElement_MouseMove(object sender, MouseEventArgs e)
        {
            if (LockElement) return;
            if (this.TypeElement == ZentazoElementType.TextPathTitle) return;
            e.GetPosition((IInputElement)this.Parent);
            // Holding Ctrl or Shift suppresses both the tooltip handling and the drag.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) return;

            // No capture means no press began on this element. The tooltip opens when the pointer
            // is inside the swap image's rectangle, measured from the sender's top-left corner,
            // and closes when it is outside.
            if (Mouse.Captured != (FrameworkElement)sender)
            {
                Image swap = GetImgSwap();
                if (swap != null && swap.IsVisible && swap.ToolTip is ToolTip)
                {
                    Point mouse = e.GetPosition((FrameworkElement)sender);
                    Rect area = new Rect(0, 0, swap.ActualWidth, swap.ActualHeight);
                    if (area.Contains(mouse))
                    {
                        if (!((ToolTip)swap.ToolTip).IsOpen)
                        {
                            ((ToolTip)swap.ToolTip).IsOpen = true;
                            return;
                        }
                    }
                    else
                    {
                        ((ToolTip)swap.ToolTip).IsOpen = false;
                    }
                }
                return;
            }
            if (this.TypeElement == ZentazoElementType.TextPathDorso || this.TypeElement == ZentazoElementType.TextPathTitle) return;

            // Synchronize refreshes the mouse device state before the position is read for the
            // drag delta.
            e.MouseDevice.Synchronize();
            Point current = e.GetPosition((IInputElement)this.Parent);
            // Any real movement removes the shadow during the drag. The button-up handlers restore
            // it from DropShadowEffect, which ClickOn saved.
            if (current.X != startPoint.X || current.Y != startPoint.Y) this.Effect = null;

            // The quality badge is collapsed first, so only SetQuality on photo types can show it
            // again. It then stays hidden when PathSource is template.jpg in the application
            // folder.
            snpulsanti.brdQuality.Visibility = Visibility.Collapsed;
            if (this.TypeElement == ZentazoElementType.Foto || this.TypeElement == ZentazoElementType.FotoText) snpulsanti.SetQuality(VerificaQuality);
            if (snpulsanti.brdQuality.Visibility == Visibility.Visible)
            {
                snpulsanti.brdQuality.Visibility = PathSource == System.IO.Path.Combine(ZentazoPath.ApplicationPath, "template.jpg") ? Visibility.Collapsed : Visibility.Visible;
            }
            // This check comes after the badge update, so a zero-distance event still refreshes
            // quality but moves nothing.
            if (current.X == startPoint.X && current.Y == startPoint.Y) return;

            SetFristElement();
            if (NomeLink.StartsWith("C.")) return;

            // Free move applies unless the layout is locked Inner. Even under the Inner lock, the
            // element still moves when BoxFotoUnLock is set and it has a segnaposto. Otherwise the
            // else branch pans the image instead.
            if (LockLayout != LockType.Inner || (ElementManager.BoxFotoUnLock && GetSegnaposto() != null))
            {
                // Every selected element gets the same delta, not only this one. Example:
                // startPoint (100,100) and current (110,95) shift each Position by (+10,-5).
                foreach (ZentazoElement el in Manager.SelectedElement)
                {
                    el.TaglioMargini = TypeTaglio.None;
                    // Position reads Canvas.Left/Top, which are NaN when never set, so an unplaced
                    // element is treated as being at the origin.
                    if (double.IsNaN(el.Position.X)) el.Position = new Point(0, 0);
                    Point nuova = new Point(el.Position.X + (current.X - startPoint.X), el.Position.Y + (current.Y - startPoint.Y));
                    // Text is kept inside AreaInner. If it sits above or left of that area, it is
                    // first snapped to the area's top-left corner. The step is then skipped unless
                    // both the new top-left and the new bottom-right (nuova plus the content size)
                    // fall inside.
                    if (el.TypeElement == ZentazoElementType.Text)
                    {
                        if (el.Position.X < Manager.AreaInner.X || el.Position.Y < Manager.AreaInner.Y)
                        {
                            el.Position = new Point(Manager.AreaInner.X, Manager.AreaInner.Y);
                            nuova = new Point(el.Position.X + (current.X - startPoint.X), el.Position.Y + (current.Y - startPoint.Y));
                        }
                        if (!Manager.AreaInner.Contains(nuova)) continue;
                        if (!Manager.AreaInner.Contains(new Point(nuova.X + el.WidthContent, nuova.Y + el.HeightContent))) continue;
                    }
                    // Same value as nuova: the old position plus the pointer delta.
                    el.Position = new Point(el.Position.X + (current.X - startPoint.X), el.Position.Y + (current.Y - startPoint.Y));
                    if (el.NomeLink != "")
                    {
                        // Elements that GetElementiLinked returns for this link name are shifted
                        // by the same delta.
                        foreach (ZentazoElement linked in Manager.GetElementiLinked(el.NomeLink))
                        {
                            linked.Position = new Point(linked.Position.X + (current.X - startPoint.X), linked.Position.Y + (current.Y - startPoint.Y));
                        }
                    }
                    // The segnaposto is kept at exactly the element's position.
                    if (el.GetSegnaposto() != null) el.GetSegnaposto().Position = el.Position;
                }
                // For a real move this shows the info display, sets LastIDFinalize to -100 and
                // flags the manager as modified.
                if (startPoint.ToString() != current.ToString())
                {
                    ShowInfo(true);
                    Manager.LastIDFinalize = -100;
                    Manager.Modified = true;
                    // inmove makes each drag create one Move undo entry per selected element, on
                    // its first real move. The button-up handlers reset the flag.
                    if (!inmove)
                    {
                        foreach (ZentazoElement el in Manager.SelectedElement)
                        {
                            el.CreaUnDo(ActionType.Move);
                        }
                        inmove = true;
                    }
                }
            }
            else
            {
                // Pan mode. XPxShow/YPxShow are clamped to [0, WidthPxShow-WidthContent] and [0,
                // HeightPxShow-HeightContent], and the delta is subtracted. Example: XPxShow 50,
                // WidthPxShow 800, WidthContent 300: deltaX +20 gives 30, and deltaX -500 would
                // give 550, so it is clamped to 500.
                double deltaX = current.X - startPoint.X;
                double deltaY = current.Y - startPoint.Y;
                // When the content is at least as large as the image on an axis, that axis does
                // not pan.
                if (HeightContent >= HeightPxShow) deltaY = 0;
                if (WidthContent >= WidthPxShow) deltaX = 0;

                if (XPxShow - deltaX > WidthPxShow - WidthContent) XPxShow = WidthPxShow - WidthContent;
                else if (XPxShow - deltaX < 0) XPxShow = 0;
                else XPxShow -= deltaX;

                if (YPxShow - deltaY > HeightPxShow - HeightContent) YPxShow = HeightPxShow - HeightContent;
                else if (YPxShow - deltaY < 0) YPxShow = 0;
                else YPxShow -= deltaY;

                // DirtySource runs only when some pan delta survived the checks above.
                if (deltaX != 0 || deltaY != 0) DirtySource(false);
            }
            // Recording the current point makes the next MouseMove measure only its own increment.
            startPoint = e.GetPosition((IInputElement)this.Parent);
        }
        /// <summary>
        /// Public counterpart of ZentazoElement_MouseLeftButtonUp. It passes false to ShowInfo and
        /// does not call Manager.ResetLine.
        /// </summary>
        public void ClickMouseUp()
        {
            brdUp.ReleaseMouseCapture();
            foreach (ZentazoElement el in Manager.SelectedElement)
            {
                // Restores the shadow that MouseMove removed, using the effect ClickOn saved in
                // DropShadowEffect.
                el.Effect = el.DropShadowEffect;
            }
            inmove = false;
            // freezeMouse was set to Manager.deltaAncora on press and goes back to zero on
            // release.
            freezeMouse.X = 0;
            freezeMouse.Y = 0;
            ShowInfo(false);
        }
        private void ZentazoElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdUp.ReleaseMouseCapture();
            foreach (ZentazoElement el in Manager.SelectedElement)
            {
                el.Effect = el.DropShadowEffect;
            }
            inmove = false;
            freezeMouse.X = 0;
            freezeMouse.Y = 0;
            ShowInfo(true);
            Manager.ResetLine();
        }
        /// <summary>
        /// Reads exMouse, so exMouse must hold the current press event first, as
        /// ZentazoElement_MouseLeftButtonDown ensures. A single click toggles selection. A double
        /// click on an element with a text decorator selects it, hides the selector and focuses the
        /// text box.
        /// </summary>
        public void ClickMouseDown(FrameworkElement sender)
        {
            if (LockElement) return;
            freezeMouse.X = Manager.deltaAncora;
            if (exMouse.ClickCount < 2)
            {
                ClickOn();
            }
            else if (this.TextDecoretor != null)
            {
                IsSelected = true;
                ShowSelector(Visibility.Collapsed);
                GetElementoTesto().Focus();
            }
            // startPoint is in the parent's coordinates, the same space MouseMove uses for its
            // deltas.
            startPoint = exMouse.GetPosition((IInputElement)this.Parent);
            Mouse.Capture(sender);
            // Under an inner lock, a press on the swap image starts a drag-and-drop that carries
            // this element under the key "py:SwapFoto". Before that, it tries to set a cursor from
            // the PathShow file and ignores any error in doing so.
            if (lockLayout == LockType.Inner)
            {
                Image swap = GetImgSwap();
                if (swap != null)
                {
                    try
                    {
                        if (File.Exists(PathShow)) CursorManager.CursorHelper.CreateCursor(this, PathShow);
                    }
                    catch
                    {
                    }
                    Point mouse = exMouse.GetPosition(brdUp);
                    // Forces a layout pass when the image has not been measured yet, so the hit
                    // rectangle below is not empty.
                    if (swap.ActualWidth == 0 || swap.ActualWidth == 0)
                    {
                        swap.InvalidateArrange();
                        swap.UpdateLayout();
                    }
                    if (new Rect(0, 0, Math.Max(swap.Width, swap.ActualWidth), Math.Max(swap.Height, swap.ActualHeight)).Contains(mouse))
                    {
                        DragDropEffects effects = DragDropEffects.Move;
                        Dictionary<string, List<object>> data = new Dictionary<string, List<object>>();
                        data.Add("py:SwapFoto", new List<object>() { this });
                        // DragDrop.DoDragDrop is synchronous and returns only when the drop ends.
                        DragDrop.DoDragDrop(brdUp, data, effects);
                    }
                }
            }
        }
        public void InfoOn()
        {
        }
        /// <summary>
        /// With several elements selected and this one among them, the selection is left unchanged,
        /// so pressing on a group member drags the whole group.
        /// </summary>
        public void ClickOn()
        {
            if (Manager.SelectedElement.Count > 1 && Manager.SelectedElement.Contains(this)) return;
            IsSelected = !IsSelected;
            // Keyboard focus goes to the first selected element's brdUp, or to this element when
            // nothing is selected. A null first entry empties the selection list.
            if (Manager.SelectedElement.Count > 0)
            {
                if (Manager.SelectedElement[0] != null)
                {
                    Keyboard.Focus(Manager.SelectedElement[0].brdUp);
                    Manager.SelectedElement[0].brdUp.Background = Brushes.Transparent;
                }
                else
                {
                    Manager.SelectedElement.Clear();
                }
            }
            else
            {
                Keyboard.Focus(brdUp);
            }
            // The current effect is saved here so that the button-up handlers can restore it after
            // a drag clears Effect.
            DropShadowEffect = this.Effect;
        }
        private void ZentazoElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            exMouse = e;
            ClickMouseDown((FrameworkElement)sender);
        }
        public bool IsSelected { get { return (bool)this.GetValue(ZentazoElement.IsSelectedProperty); } set { this.SetValue(IsSelectedProperty, value); } }
        public Thickness BorderThick { get { return (Thickness)this.GetValue(ZentazoElement.BorderThickProperty); } set { this.SetValue(BorderThickProperty, value); } }
        /// <summary>
        /// The getter reads the angle from grid's RotateTransform, not from AngleProperty, which
        /// the setter writes. A RenderTransform of any other type makes the cast throw.
        /// </summary>
        public double Angle { get { return grid.RenderTransform != null ? ((RotateTransform)grid.RenderTransform).Angle : 0; } set { this.SetValue(ZentazoElement.AngleProperty, value); } }
        public bool FotoError { get { return (bool)this.GetValue(ZentazoElement.FotoErrorProperty); } set { this.SetValue(ZentazoElement.FotoErrorProperty, value); } }
        public string PathSource { get { string p = (string)this.GetValue(ZentazoElement.PathSourceProperty); return (string)this.GetValue(ZentazoElement.PathSourceProperty); } set { this.SetValue(ZentazoElement.PathSourceProperty, value); } }
        public string PathShow { get { return (string)this.GetValue(ZentazoElement.PathShowProperty); } set { this.SetValue(ZentazoElement.PathShowProperty, value); } }
        /// <summary>
        /// The getter reads the Canvas attached Left/Top values, which can be NaN. The setter
        /// writes PositionProperty.
        /// </summary>
        public Point Position { get { return new Point(Canvas.GetLeft(this), Canvas.GetTop(this)); } set { this.SetValue(ZentazoElement.PositionProperty, value); } }
        public Size ElementSize { get { return Utility.SizeSafe(grid.Width, grid.Height); } set { this.SetValue(ZentazoElement.ElementSizeProperty, value); } }
        /// <summary>
        /// Converts pixels to millimetres at 96 px per inch and 25.4 mm per inch. Example: X 378 px
        /// gives 378*25.4/96 = 100.01, shown as "100", and the string has the form "100; 50 mm".
        /// </summary>
        public string PositionDes { get { return Math.Round(this.Position.X * 25.4 / 96, 0).ToString("N0") + "; " + Math.Round(this.Position.Y * 25.4 / 96, 0).ToString("N0") + " mm"; } }
        public string DimensioniDes { get { return Math.Round(this.WidthContent * 25.4 / 96, 0).ToString("N0") + "; " + Math.Round(this.HeightContent * 25.4 / 96, 0).ToString("N0") + " mm"; } }
        public string QualityDes { get { return this.VerificaQuality ? "Bassa" : "Alta"; } }
        /// <summary>
        /// Negative angles are mapped into the 0–360 range: -30 is shown as "330°".
        /// </summary>
        public string AngoloDes { get { return (Angolo < 0 ? (360 + Angolo).ToString("N0") : Angolo.ToString("N0")) + "°"; } }
        public ImageSource ShowImage { get { return this.ElementoImage.Source; } }
        public Image GetElementoImage()
        {
            return this.ElementoImage;
        }
        public RichTextBox GetElementoTesto()
        {
            return this.ElementoTesto;
        }
        public ucTextPath GetElementoTextPath()
        {
            return this.TextPathInfo;
        }
        public string GetFilePNG()
        {
            // Returns the source of the first BordoCornice's ImageBrush as a string, or "" when
            // there is no frame or it has no image brush.
            if (this.CorniceUp.Background is ImageBrush) return ((ImageBrush)this.CorniceUp.Background).ImageSource.ToString();

            return "";
        }
        /// <summary>
        /// Returns the first visual-descendant Image whose Tag is "Principale", or null if there is
        /// none.
        /// </summary>
        private Image ElementoImage
        {
            get
            {
                foreach (System.Windows.Controls.Image imm in ((Border)grid.Children[0]).Child.FindVisualChildren<System.Windows.Controls.Image>().ToList())
                {
                    if (imm.Tag.ToString() == "Principale")
                    {
                        return imm;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// The Viewbox found is stored in viewTemplate. When no match is found, the last stored
        /// value, which may be null, is returned.
        /// </summary>
        private Viewbox ViewTemplate
        {
            get
            {
                foreach (System.Windows.Controls.Viewbox imm in ((System.Windows.Controls.Grid)this.Content).FindVisualChildren<Viewbox>().ToList())
                {
                    if (imm.Tag != null && imm.Tag.ToString() == "viewTemplate")
                    {
                        this.viewTemplate = imm;
                        break;
                    }
                }
                return this.viewTemplate;
            }

        }
        /// <summary>
        /// An empty stxt always clears the text. Otherwise the text is cleared only when its
        /// trimmed form equals stxt ignoring case; for example, "  Titolo " is cleared by "titolo".
        /// </summary>
        public void ClearText(string stxt)
        {
            if (this.ElementoTesto == null) return;
            TextRange txt = new TextRange(this.ElementoTesto.Document.ContentStart, this.ElementoTesto.Document.ContentEnd);
            if (stxt == "" || txt.Text.Trim().ToLower() == stxt.ToLower()) txt.Text = "";
        }
        /// <summary>
        /// A XAML save/load round trip returns an independent copy, so changing the result leaves
        /// the text box untouched. With no text box, the result is a new empty FlowDocument.
        /// </summary>
        public System.Windows.Documents.FlowDocument GetText()
        {
            if (this.ElementoTesto == null) return new FlowDocument();

            FlowDocument flow = null;
            using (MemoryStream stream = new MemoryStream())
            {
                XamlWriter.Save(this.ElementoTesto.Document, stream);

                stream.Seek(0, SeekOrigin.Begin);
                flow = (FlowDocument)XamlReader.Load(stream);

                stream.Close();
                stream.Dispose();
            }
            return flow;
        }
        public void SetText(FlowDocument document)
        {
            // Assigns the given document as is, with no copy.
            if (this.ElementoTesto != null) this.ElementoTesto.Document = document;
        }
        /// <summary>
        /// Walks down from the border's child: a Grid steps into its first child, and an Image
        /// jumps to index 1 of its parent Grid. Example: Grid, then Image, then Children[1] as the
        /// RichTextBox. After more than five steps it returns null.
        /// </summary>
        private RichTextBox ElementoTesto
        {
            get
            {
                FrameworkElement elpt = (FrameworkElement)((Border)grid.Children[0]).Child;
                int i = 0;
                while (!(elpt is RichTextBox))
                {
                    i++;
                    if (elpt is Grid) elpt = (FrameworkElement)((Grid)elpt).Children[0];
                    if (elpt is Image) elpt = (FrameworkElement)((Grid)elpt.Parent).Children[1];
                    if (i > 5) return null;
                }
                return (RichTextBox)elpt;
            }
        }
        /// <summary>
        /// Scans indices 0–10 of the border's child, which must be a Grid, for a datariocontrol. It
        /// returns null once the index passes the child count.
        /// </summary>
        private datariocontrol Datario
        {
            get
            {
                FrameworkElement elpt = (FrameworkElement)((Border)grid.Children[0]).Child;

                for (int i = 0; i <= 10; i++)
                {
                    if (i >= ((Grid)elpt).Children.Count)
                    {
                        return null;
                    }

                    if (((Grid)elpt).Children[i] is datariocontrol)
                    {
                        elpt = (FrameworkElement)((Grid)elpt).Children[i];
                        break;
                    }
                }

                return (datariocontrol)elpt;
            }
        }
        /// <summary>
        /// Same index scan as Datario, looking for the ucTextPath.
        /// </summary>
        private ucTextPath TextPathInfo
        {
            get
            {
                FrameworkElement elpt = (FrameworkElement)((Border)grid.Children[0]).Child;

                for (int i = 0; i <= 10; i++)
                {
                    if (i >= ((Grid)elpt).Children.Count)
                    {
                        return null;
                    }

                    if (((Grid)elpt).Children[i] is ucTextPath)
                    {
                        elpt = (FrameworkElement)((Grid)elpt).Children[i];
                        break;
                    }
                }

                return (ucTextPath)elpt;
            }
        }
        /// <summary>
        /// Same index scan, looking for the ucWeekElement.
        /// </summary>
        private ucWeekElement WeekElement
        {
            get
            {
                FrameworkElement elpt = (FrameworkElement)((Border)grid.Children[0]).Child;

                for (int i = 0; i <= 10; i++)
                {
                    if (i >= ((Grid)elpt).Children.Count)
                    {
                        return null;
                    }

                    if (((Grid)elpt).Children[i] is ucWeekElement)
                    {
                        elpt = (FrameworkElement)((Grid)elpt).Children[i];
                        break;
                    }
                }

                return (ucWeekElement)elpt;
            }
        }
        /// <summary>
        /// Same index scan, looking for the ucNote.
        /// </summary>
        private ucNote NoteElement
        {
            get
            {
                FrameworkElement elpt = (FrameworkElement)((Border)grid.Children[0]).Child;

                for (int i = 0; i <= 10; i++)
                {
                    if (i >= ((Grid)elpt).Children.Count)
                    {
                        return null;
                    }

                    if (((Grid)elpt).Children[i] is ucNote)
                    {
                        elpt = (FrameworkElement)((Grid)elpt).Children[i];
                        break;
                    }
                }

                return (ucNote)elpt;
            }
        }
        public Border GetTextDecorator()
        {
            return this.TextDecoretor;
        }
        /// <summary>
        /// Same walk as ElementoTesto, except that an Image jumps to index 2 of its parent Grid and
        /// the walk stops at the first Border.
        /// </summary>
        private Border TextDecoretor
        {
            get
            {
                FrameworkElement elpt = (FrameworkElement)((Border)grid.Children[0]).Child;
                int i = 0;
                while (!(elpt is Border))
                {
                    i++;
                    if (elpt is Grid) elpt = (FrameworkElement)((Grid)elpt).Children[0];
                    if (elpt is Image) elpt = (FrameworkElement)((Grid)elpt.Parent).Children[2];
                    if (i > 5) return null;
                }
                return (Border)elpt;
            }
        }
        /// <summary>
        /// Returns the first BordoCornice among the border content's visual descendants, or null.
        /// </summary>
        private BordoCornice CorniceUp
        {
            get
            {
                List<BordoCornice> lst = ((Border)grid.Children[0]).Child.FindVisualChildren<BordoCornice>().ToList();
                if (lst.Count > 0) return lst[0];
                return null;
            }
        }
        /// <summary>
        /// Maps TemaDatario to a text brush, a border brush and a font, then delegates. Themes not
        /// listed keep black on black in Arial. Fonts are matched by a substring of their name in
        /// Utility.FontEmbedded, so a missing font yields null.
        /// </summary>
        public void InitTextPath(string testo, double bordo, int TemaDatario, int type)
        {

            Brush brd = new SolidColorBrush(Colors.Black);
            Brush txt = new SolidColorBrush(Colors.Black);
            FontFamily font = new FontFamily("Arial");
            InfoTopEffect topeffect = new InfoTopEffect();
            switch (TemaDatario)
            {
                case 0:
                    brd = new SolidColorBrush(Colors.Black);
                    txt = new SolidColorBrush(Colors.Red);
                    break;
                case 8:
                    brd = new SolidColorBrush(Colors.DarkGray);
                    txt = new SolidColorBrush(Colors.Black);
                    break;
                case 1:
                    brd = new SolidColorBrush(Colors.Black);
                    txt = new SolidColorBrush(Colors.Black);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("book")).FirstOrDefault();
                    break;
                case 2:
                    brd = new SolidColorBrush(Colors.DimGray);
                    txt = new SolidColorBrush(Colors.Teal);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("avant")).FirstOrDefault();
                    break;
                case 3:
                    brd = new SolidColorBrush(Colors.SteelBlue);
                    txt = new SolidColorBrush(Colors.Blue);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;
                case 4:
                    this.BorderBrush = new SolidColorBrush(Colors.Brown);
                    txt = new SolidColorBrush(Colors.Brown);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;
                case 5:
                    brd = new SolidColorBrush(Colors.DimGray);
                    txt = new SolidColorBrush(Colors.Transparent);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("swis")).FirstOrDefault();
                    break;
                case 15:
                    brd = new SolidColorBrush(Colors.Red);
                    txt = new SolidColorBrush(Colors.White);
                    break;
                case 6:
                    brd = new SolidColorBrush(Colors.Black);
                    // Theme 6 switches to a white border when type is 1.
                    if (type == 1) brd = new SolidColorBrush(Colors.White);
                    txt = new SolidColorBrush(Colors.Black);
                    break;
                case 7:
                    brd = new SolidColorBrush(Colors.Black);
                    txt = new LinearGradientBrush(Colors.White, Colors.RoyalBlue, 90);
                    font = new FontFamily("Comic Sans MS");
                    break;
            }
            // Forces arrange and layout at once, so the new text path is measured before the
            // caller continues.
            this.InitTextPath(testo, bordo, txt, brd, font, type);
            this.InvalidateArrange();
            this.UpdateLayout();
        }
        public void InitTextPath(string testo, double bordo, Brush background, Brush borderbrush, FontFamily font, int type)
        {
            this.InitTextPath(testo, bordo, background, borderbrush, font, type, AlignmentX.Center);
        }
        /// <summary>
        /// Sets the grid's minimum size to the content size and stores the width/height ratio. The
        /// border thickness is scaled by ZoomFactor when a manager exists.
        /// </summary>
        public void InitTextPath(string testo, double bordo, Brush background, Brush borderbrush, FontFamily font, int type, AlignmentX align)
        {
            if (this.WidthContent >= 0) grid.MinWidth = Utility.DimSafe(WidthContent);
            if (this.HeightContent >= 0) grid.MinHeight = Utility.DimSafe(this.HeightContent);
            ratio = this.WidthContent / this.HeightContent;
            if (this.TextPathInfo != null)
            {
                if (this.Manager != null) bordo = bordo * Manager.ZoomFactor;
                this.TextPathInfo.Type = type;
                // A title gets borderbrush as both its fill and its stroke, and the background
                // brush goes to the element's own Background instead.
                if (this.TypeElement == ZentazoElementType.TextPathTitle)
                {
                    this.TextPathInfo.InitTextPath(testo, bordo, borderbrush, borderbrush, font, align);
                    this.Background = background;
                }
                else
                {
                    this.TextPathInfo.InitTextPath(testo, bordo, background, borderbrush, font, align);
                }
            }
        }
        /// <summary>
        /// Stores the aspect ratio and initialises the datario control, always passing 1 as the
        /// third argument.
        /// </summary>
        public void InitDatario(int anno, int mese, int tema, TipoNotazione notazione, string rapporto, bool showanno)
        {
            ratio = this.WidthContent / this.HeightContent;
            this.Datario.InitDatario(anno, mese, 1, tema, notazione, rapporto, showanno);
        }
        /// <summary>
        /// Does nothing when the control is missing or hidden. Otherwise it refreshes each
        /// ucDatario inside the control's WrapPanel.
        /// </summary>
        public void AggiornaDatario()
        {
            if (this.Datario == null) return;
            if (!this.Datario.IsVisible) return;
            foreach (object imm in ((WrapPanel)Datario.Content).Children)
            {
                if (imm is ucDatario) ((ucDatario)imm).AggiornaDatario();
            }
        }
        /// <summary>
        /// Aligns every selected text element, not only this one. SelectAll comes first so that
        /// UpdateText applies to the whole text.
        /// </summary>
        public void AllineTesto(TextAlignment align)
        {
            for (int i = 0; i < Manager.SelectedElement.Count; i++)
            {
                if (Manager.SelectedElement[i].TypeElement == ZentazoElementType.Text)
                {
                    Manager.SelectedElement[i].ElementoTesto.SelectAll();
                    Manager.SelectedElement[i].UpdateText(Block.TextAlignmentProperty, align);
                }
            }
        }
        /// <summary>
        /// size is taken in zoomed units. StoredFont keeps it as given, while the box receives size
        /// / ZoomFactor; for example, 24 at zoom 2 becomes 12.
        /// </summary>
        public void SetDimension(double size)
        {
            foreach (ZentazoElement el in Manager.SelectedElement)
            {
                if (el.TypeElement == ZentazoElementType.Text)
                {
                    ElementManager.StoredFont.Size = size;
                    el.ElementoTesto.FontSize = size / Manager.ZoomFactor;
                    el.ElementoTesto.SelectAll();
                    el.UpdateText(TextElement.FontSizeProperty, el.ElementoTesto.FontSize);
                }
            }
        }
        /// <summary>
        /// For each selected text element, this shows the TFxReset control, clears the current
        /// effect and then applies a fresh shadow through CreaOmbra.
        /// </summary>
        public void SetOmbraTesto()
        {
            foreach (ZentazoElement el in Manager.SelectedElement)
            {
                if (el.TypeElement == ZentazoElementType.Text)
                {
                    el.brdUp.TFxReset.Visibility = Visibility.Visible;
                    el.Effect = null;

                    el.CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                }
            }
        }
        /// <summary>
        /// Static dependency-property callback that passes the new boolean value to the instance's
        /// OnSelecedChanged.
        /// </summary>
        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ZentazoElement)d).OnSelecedChanged((bool)e.NewValue);
        }
    }
}
