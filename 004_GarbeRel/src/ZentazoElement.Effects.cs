/*
 * Builds decorations around a photo or text element and attaches effects to it. SetNomeFile and
 * the "fotoinfo" and "polaplus" presets in ApplicaEffetto draw a frame and a shadow with CreaBordo
 * and CreaOmbra. They then add new text elements through Manager.AggiungiElemento and tie them to
 * this element by one shared id: this element gets "M." plus the id, and its captions get "C."
 * plus the same id. Every element GetElementiLinked returns is then rotated about this element's
 * center. ApplicaManagerEffetto fans an effect out to the current selection, and ApplicaEffetto
 * gates on PuoiApplicareEffetto and, for frames, on BordoApplicabile. The last three methods
 * create, preset or clear a RegolazioneColore shader on the image's parent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Globalization;
using System.Windows.Threading;
using System.IO;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml.Linq;
using FolderBrowser;
using FxTool;
using CommonData;
using ExifManager;
using ShaderEffectLibrary;

namespace GarbeRel
{
    /// <summary>
    /// Logica di interazione per ZentazoElement.xaml
    /// </summary>
    public partial class ZentazoElement : UserControl
    {

        /// <summary>
        /// Adds a caption holding the source file's name and links it to this element. Type 1 draws
        /// a semi-transparent dark band along the bottom and puts white text inside it. Type 2
        /// draws an even white frame. Type 0 leaves the frame as it is. For types 0 and 2 the
        /// caption goes just below the element and its text is centered. In every case the current
        /// Effect is cleared and replaced by the standard shadow.
        /// </summary>
        public void SetNomeFile(int type)
        {
            // Besides skipping elements with no file, this keeps new FileInfo further down from
            // receiving an empty path, which would throw.
            if (this.PathSource == "")
                return;
            this.ResetLinked();
            this.Effect = null;
            if (type == 1)
            {
                CreaBordo(new Thickness(0, 0, 0, 56.69291338582677), new CornerRadius(0), new SolidColorBrush(Color.FromArgb(150, 0, 0, 0)));
            }
            if (type == 2)
            {
                CreaBordo(new Thickness(11.338582677165354), new CornerRadius(0), new SolidColorBrush(Colors.White));
            }
            CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
            // The "N" format gives 32 hex digits with no dashes, so each call pairs this element
            // and its caption under an id of its own.
            string linkname = "LK" + Guid.NewGuid().ToString("N");
            // The caption is created at this element's position and only moved afterwards, so the
            // X offsets below are relative to this element's left edge.
            var testo = Manager.AggiungiElemento("", this.Position, ZentazoElementType.TextInfo, "");
            testo.grid.MinHeight = Utility.DimSafe(30.236220472440944);
            testo.HeightContent = Utility.DimSafe(testo.grid.MinHeight);
            // Font size 10 is divided by the zoom factor: at ZoomFactor 2 the caption gets size 5.
            testo.ElementoTesto.FontSize = 10/this.Manager.ZoomFactor;
            if (type == 0 || type == 2)
            {
                // The caption sits below the element. Its left edge moves in by the inner frame's
                // left thickness, and its top is this element's bottom plus a 7.56 gap. Example:
                // Position.Y 100 and HeightContent 200 give a caption top of 307.56.
                testo.Position = new Point(testo.Position.X+CorniceUp.getInnerFirst().BorderThickness.Left, Position.Y + (this.HeightContent + 7.559055118110237));
            }
            if (type == 1)
            {
                // For type 1 the caption's bottom edge lines up with this element's bottom, inside
                // the dark band. Example: Y 100, height 200 and caption height 30.24 give a
                // caption top of 269.76.
                testo.Position = new Point(testo.Position.X+CorniceUp.getInnerFirst().BorderThickness.Left, Position.Y + (this.HeightContent - testo.HeightContent));
            }
            // The caption spans only the area inside the side borders. Example: width 300 with two
            // 11.34 borders gives 277.32.
            testo.WidthContent = this.WidthContent - (CorniceUp.getInnerFirst().BorderThickness.Left  + CorniceUp.getInnerFirst().BorderThickness.Right);
            testo.ElementoTesto.BorderThickness = new Thickness(0);
            testo.ElementoTesto.FontFamily = new System.Windows.Media.FontFamily("Comic Sans MS");
            // Only the file name with its extension is shown, not the directory.
            testo.ElementoTesto.AppendText(new FileInfo(this.PathSource).Name);
            if (type == 1)
            {
                testo.ElementoTesto.Foreground = new SolidColorBrush(Colors.White);
            }
            testo.TextDecoretor.Visibility = System.Windows.Visibility.Hidden;
            if (type == 0 || type == 2)
            {
                // Centering is best effort, and any exception is swallowed so the caption keeps
                // its default alignment. The range runs from the caret to the next context
                // position, or to the previous one when that is empty. Alignment is applied to
                // that range so the block at the caret is centered.
                try
                {
                    if (testo.ElementoTesto.Selection.IsEmpty && testo.ElementoTesto.Selection.Start.Paragraph != null)
                    {
                        TextPointer pointer = testo.ElementoTesto.CaretPosition;
                        TextRange next = new TextRange(pointer, pointer.GetNextContextPosition(LogicalDirection.Forward));
                        if (next.IsEmpty)
                        {
                            next = new TextRange(pointer, pointer.GetNextContextPosition(LogicalDirection.Backward));
                        }
                        next.ApplyPropertyValue(Block.TextAlignmentProperty, TextAlignment.Center);
                    }
                }
                catch { }
            }
            // "C." marks the caption and "M." the main element. The shared id after the dot is
            // what links them.
            testo.NomeLink = "C." + linkname;
            this.NomeLink = "M" + "." + linkname;
            // The caption goes on the same z layer as the element it describes.
            Panel.SetZIndex(testo, Panel.GetZIndex(this));
            if (this.NomeLink != "" && this.NomeLink.StartsWith("M" + "."))
            {
                var links = this.Manager.GetElementiLinked(this.NomeLink);
                foreach (ZentazoElement ll in links)
                {
                    ll.Angle = this.Angle;
                    ll.grid.RenderTransformOrigin = new Point(0, 0);
                    // The rotation center is written in the linked element's own coordinates: this
                    // element's half size minus the offset between the two positions. The caption
                    // therefore turns about the same point as this element. Example: this at
                    // (100,100), size 200×100, caption at (110,307) gives a center of (90,-157).
                    ll.grid.RenderTransform = new RotateTransform(this.Angle, this.WidthContent/2 - (ll.Position.X - this.Position.X), this.HeightContent/2 - (ll.Position.Y - this.Position.Y));
                }
            }
            this.Manager.Modified = true;
            // Modified and LastIDFinalize = -100 are set together, as on the other effect paths
            // here.
            this.Manager.LastIDFinalize = -100;
        }

        /// <summary>
        /// Gets the element ready for output at 300 DPI. It scales the inner frame thickness, and
        /// any drop shadow's depth and blur, by 300/DPIBase. It sizes the frame to the element,
        /// turns the background white, hides the image and forces a layout pass. The scaling works
        /// on the current values, so each call scales them again. Example: with DPIBase 150 a 10
        /// thickness becomes 20.
        /// </summary>
        public void RendiFotoBianca()
        {
            int DpiPrint = 300;
            Thickness old = CorniceUp.getInnerFirst().BorderThickness;
            CorniceUp.getInnerFirst().BorderThickness = new Thickness((old.Left*DpiPrint) / DPIBase, (old.Top * DpiPrint) / DPIBase, (old.Right * DpiPrint) / DPIBase, (old.Bottom * DpiPrint) / DPIBase);
            
            CorniceUp.Width = Utility.DimSafe(this.Width);
            CorniceUp.Height = Utility.DimSafe(this.Height);
            // Only a DropShadowEffect is scaled. Any other Effect is left as it is.
            if (this.Effect is DropShadowEffect)
            {
                ((DropShadowEffect)this.Effect).ShadowDepth = ((DropShadowEffect)this.Effect).ShadowDepth * DpiPrint / DPIBase;
                ((DropShadowEffect)this.Effect).BlurRadius = ((DropShadowEffect)this.Effect).BlurRadius * DpiPrint / DPIBase;
            }
            this.Background = new SolidColorBrush(Colors.White);
            ElementoImage.Visibility = System.Windows.Visibility.Hidden;

            // Measure and Arrange need a concrete size. With Auto (NaN) width or height the frame
            // is left to the normal layout pass.
            if (!Double.IsNaN(this.Width) && !Double.IsNaN(this.Height))
            {
                CorniceUp.Measure(Utility.SizeSafe(this.Width, this.Height));
                CorniceUp.Arrange(new Rect(Utility.SizeSafe(this.Width, this.Height)));
            }
        }

        /// <summary>
        /// When anything is selected the effect goes to every selected element, and to this one
        /// only if it is among them. Only an empty selection applies it to this element alone. The
        /// bool results of ApplicaEffetto are ignored here.
        /// </summary>
        public void ApplicaManagerEffetto(EffectViewItem eff)
        {
            if (this.Manager.SelectedElement.Count > 0)
            {
                foreach (ZentazoElement e in this.Manager.SelectedElement)
                {
                    e.ApplicaEffetto(eff);
                }
            }
            else
            {
                ApplicaEffetto(eff);
            }
        }

        /// <summary>
        /// Applies a preset or shader effect and returns whether it was applied. It returns false
        /// when PuoiApplicareEffetto refuses the effect or BordoApplicabile rejects a frame.
        /// EffettoApplicato and the modified flags are set before the frame check, so they stay set
        /// on that false path. Presets without a shader return early. Otherwise the shader is
        /// cloned onto the image, or onto its parent for color adjustment.
        /// </summary>
        public bool ApplicaEffetto(EffectViewItem eff)
        {
            if (!PuoiApplicareEffetto(eff))
            {
                return false;
            }

            this.EffettoApplicato = eff.DisplayName;
            this.Manager.LastIDFinalize = -100;
            this.Manager.Modified = true;
            this.Modified = true;
            // Cropping is handed to EffettuaRitaglio and returns before the reset control is shown
            // or any frame is drawn.
            if ((eff is InfoTopEffect))
            {
                if (eff.DisplayName.ToLower() == "ritaglia")
                {
                    this.EffettuaRitaglio();
                    return true;
                }
            }
            
            if (this.brdUp != null)
            {
                this.brdUp.TFxReset.Visibility = System.Windows.Visibility.Visible;
            }
            if (eff is InfoTopEffect)
            {
                // An InfoTopEffect with no shader is a named preset, matched on the lowercased
                // DisplayName. The shadow names form one if/else chain and the frame names
                // another. Pola, fotoinfo, polaplus, "ombra + bordino" and riflesso are
                // independent ifs.
                if (eff.Effect == null)
                {

                    if (eff.DisplayName.ToLower() == "ombra")
                    {
                        this.Effect = null;
                        CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                    }
                    else if (eff.DisplayName.ToLower() == "ombraweb")
                    {
                        this.Effect = null;
                        CreaOmbra(8, Colors.DimGray, 10, Active.On, true);
                    }
                    else if (eff.DisplayName.ToLower() == "ombrasoftware")
                    {
                        this.Effect = null;
                        // Blur and radius are scaled by the zoom factor, and the blur never goes
                        // below 8. Example: Blur 3 at zoom 2 gives max(8,6) = 8, and Radius 4
                        // gives 8.
                        CreaOmbra(Math.Max(8, ((InfoTopEffect)eff).Blur * this.Manager.ZoomFactor), ((InfoTopEffect)eff).Colore, ((InfoTopEffect)eff).Radius * this.Manager.ZoomFactor, ((InfoTopEffect)eff).Opacity, Active.On, true);
                    }
                    // "bordino grigio" is tested by equality first. The Contains checks that
                    // follow go from the most specific name to the bare "bordino", which would
                    // match all of them and so must stay last.
                    if (eff.DisplayName.ToLower() == "bordino grigio")
                    {
                        if (this.BordoApplicabile(this))
                        {
                            CreaBordo(new Thickness(5.669291338582677), new CornerRadius(0), new SolidColorBrush(Colors.Gray));
                        }
                        else
                        {
                            return false;
                        }
                    }
                        
                    else if (eff.DisplayName.ToLower().Contains("bordinopersonalizzato"))
                    {
                        if (this.BordoApplicabile(this))
                        {
                            PersonalizzaBordo(((InfoTopEffect)eff).ThicknessBorder, ((InfoTopEffect)eff).BrushBorder);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (eff.DisplayName.ToLower().Contains("bordinobiancoplus"))
                    {
                        if (this.BordoApplicabile(this))
                        {
                            PersonalizzaBordo(new Thickness(1.5), new SolidColorBrush(Colors.White));
                            CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (eff.DisplayName.ToLower().Contains("bordinostudio"))
                    {
                        if (this.BordoApplicabile(this))
                        {
                            // The thickness is Radius × 2.54 / (DPIBase / 10). Example: Radius 10
                            // with DPIBase 254 gives 10 × 2.54 / 25.4 = 1.
                            PersonalizzaBordo(new Thickness(((InfoTopEffect)eff).Radius * 2.54 / (DPIBase / 10)), new SolidColorBrush(((InfoTopEffect)eff).Colore));
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (eff.DisplayName.ToLower().Contains("bordino"))
                    {
                        if (this.BordoApplicabile(this))
                        {
                            PersonalizzaBordo(new Thickness(3), new SolidColorBrush(((InfoTopEffect)eff).Colore));
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // Polaroid look: a white frame that is 11.34 on three sides and 56.69 at the
                    // bottom, plus the standard shadow.
                    if (eff.DisplayName.ToLower() == "pola" || eff.DisplayName.ToLower() == "polaroid")
                    {
                        this.Effect = null;
                        CreaBordo(new Thickness(11.338582677165354, 11.338582677165354, 11.338582677165354, 56.69291338582677), new CornerRadius(0), new SolidColorBrush(Colors.White));
                        CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                    }
                    // Photo info: a semi-transparent dark band 94.49 high along the bottom,
                    // holding two linked texts. The upper one is a gray date line and the lower
                    // one a white placeholder comment. ResetLinked is called first, and a fresh id
                    // links the new texts.
                    if (eff.DisplayName.ToLower() == "fotoinfo")
                    {
                        this.ResetLinked();
                        this.Effect = null;
                        CreaBordo(new Thickness(0, 0, 0, 94.48818897637796), new CornerRadius(0), new SolidColorBrush(Color.FromArgb(150, 0, 0, 0)));
                        CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                        string linkname = "LK" + Guid.NewGuid().ToString("N");
                        ExifTagCollection tags = null;
                        string Date = "";
                        // Without a source file the date stays empty and no fallback is tried.
                        if (this.PathSource != "")
                        {
                            try
                            {
                                tags = new ExifTagCollection(this.PathSource);
                                if (tags != null && tags.Count() > 0)
                                {
                                    // The value stored under key 306 is split on ':' and ' ', so
                                    // text shaped like "yyyy:MM:dd HH:mm:ss" yields six parts.
                                    // Missing or unparsable parts stay 0.
                                    ExifTag ETag = tags[306];
                                    if (ETag != null)
                                    {
                                        Date = ETag.Value.ToString();
                                        string[] dt = Date.Split(':', ' ');
                                        int year = 0;
                                        if (dt.Length > 0)
                                        {
                                            int.TryParse(dt[0], out year);
                                        }
                                        int month = 0;
                                        if (dt.Length > 1)
                                        {
                                            int.TryParse(dt[1], out month);
                                        }
                                        int day = 0;
                                        if (dt.Length > 2)
                                        {
                                            int.TryParse(dt[2], out day);
                                        }
                                        int hour = 0;
                                        if (dt.Length > 3)
                                        {
                                            int.TryParse(dt[3], out hour);
                                        }
                                        int minute = 0;
                                        if (dt.Length > 4)
                                        {
                                            int.TryParse(dt[4], out minute);
                                        }
                                        int sec = 0;
                                        if (dt.Length > 5)
                                        {
                                            int.TryParse(dt[5], out sec);
                                        }
                                        // A DateTime is built only when year, month and day are
                                        // positive. Otherwise Date keeps the raw tag text. An
                                        // impossible combination such as month 13 makes the
                                        // constructor throw, and Date is cleared.
                                        if (year > 0 && month > 0 && day > 0)
                                        {
                                            try
                                            {
                                                DateTime dataexif = new DateTime(year, month, day, hour, minute, sec);
                                                Date = dataexif.ToShortDateString();
                                            }
                                            catch
                                            {
                                                Date = "";
                                            }
                                        }

                                    }
                                }
                            }
                            catch { Date = ""; }
                            // Any failure reading the tags, or an empty result, falls back to the
                            // file's creation time. Both paths format the date with the current
                            // culture's short date pattern.
                            if (Date == "" && this.PathSource != "")
                            {
                                var fileInfo = new System.IO.FileInfo(this.PathSource);
                                DateTime temp = fileInfo.CreationTime;
                                Date = temp.ToShortDateString();
                            }
                        }
                        var testo = Manager.AggiungiElemento("", this.Position, ZentazoElementType.Text, "");
                        testo.grid.MinHeight = Utility.DimSafe(37.79527559055118);
                        testo.HeightContent = Utility.DimSafe(testo.grid.MinHeight);
                        testo.ElementoTesto.FontSize = testo.ElementoTesto.FontSize * this.Manager.ZoomFactor;
                        // The date line starts at the top of the bottom band: this element's
                        // height minus the bottom frame thickness. Example: height 300 and bottom
                        // 94.49 put it 205.51 below this element's top.
                        testo.Position = new Point(testo.Position.X + CorniceUp.getInnerFirst().BorderThickness.Left, testo.Position.Y + (this.HeightContent - CorniceUp.getInnerFirst().BorderThickness.Bottom));
                        testo.WidthContent = this.WidthContent - (CorniceUp.getInnerFirst().BorderThickness.Left  + CorniceUp.getInnerFirst().BorderThickness.Right);
                        testo.ElementoTesto.BorderThickness = new Thickness(0);
                        testo.ElementoTesto.FontFamily = new System.Windows.Media.FontFamily("Comic Sans MS");
                        testo.ElementoTesto.AppendText(Date);
                        testo.ElementoTesto.Foreground = new SolidColorBrush(Colors.Gray);
                        testo.TextDecoretor.Visibility = System.Windows.Visibility.Hidden;
                        var commento = Manager.AggiungiElemento("", this.Position, ZentazoElementType.Text, "");
                        commento.grid.MinHeight = Utility.DimSafe(56.69291338582677);
                        commento.HeightContent = commento.grid.MinHeight;
                        // The comment box sits directly under the date line and has the same
                        // width.
                        commento.Position = new Point(testo.Position.X, testo.Position.Y  + testo.HeightContent);
                        commento.WidthContent = testo.WidthContent;
                        commento.ElementoTesto.BorderThickness = new Thickness(0);
                        commento.ElementoTesto.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        commento.ElementoTesto.FontFamily = new System.Windows.Media.FontFamily("Comic Sans MS");
                        commento.ElementoTesto.Foreground = new SolidColorBrush(Colors.White);
                        commento.ElementoTesto.AppendText("Fai doppio click ed inserisci un commento");
                        commento.TextDecoretor.Visibility = System.Windows.Visibility.Hidden;
                        commento.ElementoTesto.FontSize = commento.ElementoTesto.FontSize * this.Manager.ZoomFactor;
                        // Both texts share the "C." id, so the rotation loop below turns both of
                        // them with this element.
                        testo.NomeLink = "C" + "." + linkname;
                        commento.NomeLink = "C" + "." + linkname;
                        this.NomeLink = "M" + "." + linkname;
                        if (this.NomeLink != "" && this.NomeLink.StartsWith("M" + "."))
                        {
                            var links = this.Manager.GetElementiLinked(this.NomeLink);
                            foreach (ZentazoElement ll in links)
                            {
                                ll.Angle = this.Angle;
                                ll.grid.RenderTransformOrigin = new Point(0, 0);
                                ll.grid.RenderTransform = new RotateTransform(this.Angle, this.WidthContent / 2 - (ll.Position.X - this.Position.X), this.HeightContent / 2 - (ll.Position.Y - this.Position.Y));
                            }
                        }
                        // The two texts take this element's z index so they are drawn on its
                        // layer.
                        Panel.SetZIndex(testo, Panel.GetZIndex(this));
                        Panel.SetZIndex(commento, Panel.GetZIndex(this));
                    }
                    // Same steps as "fotoinfo", but the frame is white on all four sides with a
                    // 94.49 bottom. The comment text color is left at its default.
                    if (eff.DisplayName.ToLower() == "polaplus")
                    {
                        this.ResetLinked();
                        this.Effect = null;
                        CreaBordo(new Thickness(11.338582677165354, 11.338582677165354, 11.338582677165354, 94.48818897637796), new CornerRadius(0), new SolidColorBrush(Colors.White));
                        CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                        string linkname = "LK" + Guid.NewGuid().ToString("N");
                        ExifTagCollection tags = null;
                        string Date = "";
                        if (this.PathSource != "")
                        {
                            try
                            {
                                tags = new ExifTagCollection(this.PathSource);
                                if (tags != null && tags.Count() > 0)
                                {
                                    ExifTag ETag = tags[306];
                                    if (ETag != null)
                                    {
                                        Date = ETag.Value.ToString();
                                        string[] dt = Date.Split(':', ' ');
                                        int year = 0;
                                        if (dt.Length > 0)
                                        {
                                            int.TryParse(dt[0], out year);
                                        }
                                        int month = 0;
                                        if (dt.Length > 1)
                                        {
                                            int.TryParse(dt[1], out month);
                                        }
                                        int day = 0;
                                        if (dt.Length > 2)
                                        {
                                            int.TryParse(dt[2], out day);
                                        }
                                        int hour = 0;
                                        if (dt.Length > 3)
                                        {
                                            int.TryParse(dt[3], out hour);
                                        }
                                        int minute = 0;
                                        if (dt.Length > 4)
                                        {
                                            int.TryParse(dt[4], out minute);
                                        }
                                        int sec = 0;
                                        if (dt.Length > 5)
                                        {
                                            int.TryParse(dt[5], out sec);
                                        }
                                        if (year > 0 && month > 0 && day > 0)
                                        {
                                            try
                                            {
                                                DateTime dataexif = new DateTime(year, month, day, hour, minute, sec);
                                                Date = dataexif.ToShortDateString();
                                            }
                                            catch
                                            {
                                                Date = "";
                                            }
                                        }

                                    }
                                }
                            }
                            catch { Date = ""; }
                            if (Date == "" && this.PathSource != "")
                            {
                                var fileInfo = new System.IO.FileInfo(this.PathSource);
                                DateTime temp = fileInfo.CreationTime;
                                Date = temp.ToShortDateString();
                            }
                        }
                        var testo = Manager.AggiungiElemento("", this.Position, ZentazoElementType.Text, "");

                        testo.grid.MinHeight = Utility.DimSafe(37.79527559055118);
                        testo.HeightContent = Utility.DimSafe(testo.grid.MinHeight);
                        // The date line sits at the top of the thick bottom border. With the white
                        // frame, its X is moved in by the 11.34 left border.
                        testo.Position = new Point(testo.Position.X + CorniceUp.getInnerFirst().BorderThickness.Left, testo.Position.Y + (this.HeightContent - CorniceUp.getInnerFirst().BorderThickness.Bottom));
                        testo.WidthContent = this.WidthContent - (CorniceUp.getInnerFirst().BorderThickness.Left  + CorniceUp.getInnerFirst().BorderThickness.Right);
                        testo.ElementoTesto.BorderThickness = new Thickness(0);
                        testo.ElementoTesto.FontFamily = new System.Windows.Media.FontFamily("Comic Sans MS");
                        testo.ElementoTesto.FontSize = testo.ElementoTesto.FontSize * this.Manager.ZoomFactor;
                        testo.ElementoTesto.AppendText(Date);
                        testo.ElementoTesto.Foreground = new SolidColorBrush(Colors.Gray);
                        testo.TextDecoretor.Visibility = System.Windows.Visibility.Hidden;
                        var commento = Manager.AggiungiElemento("", this.Position, ZentazoElementType.Text, "");
                        commento.grid.MinHeight = Utility.DimSafe(56.69291338582677);
                        commento.HeightContent = Utility.DimSafe(commento.grid.MinHeight);
                        commento.Position = new Point(testo.Position.X, testo.Position.Y + testo.HeightContent);
                        commento.WidthContent = testo.WidthContent;
                        commento.ElementoTesto.FontSize = commento.ElementoTesto.FontSize * this.Manager.ZoomFactor;
                        commento.ElementoTesto.BorderThickness = new Thickness(0);
                        commento.ElementoTesto.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        commento.ElementoTesto.FontFamily = new System.Windows.Media.FontFamily("Comic Sans MS");
                        commento.ElementoTesto.AppendText("Fai doppio click ed inserisci un commento");
                        commento.TextDecoretor.Visibility = System.Windows.Visibility.Hidden;
                        testo.NomeLink = "C" + "." + linkname;
                        commento.NomeLink = "C" + "." + linkname;
                        this.NomeLink = "M" + "." + linkname;
                        if (this.NomeLink != "" && this.NomeLink.StartsWith("M" + "."))
                        {
                            var links = this.Manager.GetElementiLinked(this.NomeLink);
                            foreach (ZentazoElement ll in links)
                            {
                                ll.Angle = this.Angle;
                                ll.grid.RenderTransformOrigin = new Point(0, 0);
                                ll.grid.RenderTransform = new RotateTransform(this.Angle, this.WidthContent / 2 - (ll.Position.X - this.Position.X), this.HeightContent / 2 - (ll.Position.Y - this.Position.Y));
                            }
                        }
                        Panel.SetZIndex(testo, Panel.GetZIndex(this));
                        Panel.SetZIndex(commento, Panel.GetZIndex(this));
                    }
                    // The standard shadow plus an even 11.34 white frame.
                    if (eff.DisplayName.ToLower() == "ombra + bordino")
                    {
                        this.Effect = null;
                        CreaOmbra(8, Colors.DimGray, 3, Active.On, true);
                        CreaBordo(new Thickness(11.338582677165354), new CornerRadius(0), new SolidColorBrush(Colors.White));
                    }
                    // The reflection is applied with the frame turned off.
                    if (eff.DisplayName.ToLower() == "riflesso")
                    {
                        this.CorniceAttiva = false;
                        this.applicariflesso(true);
                    }
                    // Every shader-less preset ends here with true. A name that matches none of
                    // them has still set EffettoApplicato, the modified flags and the reset
                    // control.
                    return true;
                }
                else
                {
                    // This preset has a shader. The white frame is added here, and execution
                    // continues below to apply the shader.
                    if (eff.DisplayName.ToLower() == "bianco/nero+bordo")
                    {
                        CreaBordo(new Thickness(11.338582677165354), new CornerRadius(0), new SolidColorBrush(Colors.White));
                    }
                }
            }
            // The element's first grid child is expected to be a Border wrapping a Grid, and the
            // casts throw otherwise. In multi-effect mode that Grid is detached before being
            // nested in a new Grid. The Child = null comes first because a WPF element can have
            // only one logical parent.
            Grid grdEffetto = (Grid)((Border)this.grid.Children[0]).Child;
            if (this.Manager.MultiEffetto)
            {
                ((Border)this.grid.Children[0]).Child = null;
                ((Border)this.grid.Children[0]).Child = new Grid();
                ((Grid)((Border)this.grid.Children[0]).Child).Children.Add(grdEffetto);
            }
            // Text elements get a white background before any shader is attached.
            if (this.TypeElement == ZentazoElementType.Text || this.TypeElement == ZentazoElementType.FotoText)
            {
                this.ElementoTesto.Background = new SolidColorBrush(Colors.White);
            }
            /** SE REGOLAZIONE COLORE APPLICO L'EFFETTO ALL'ELEMENTO PADRE **/
            if (eff.Effect != null)
            {
                // If the display name was empty, the shader's ToString() is used as the
                // applied-effect name.
                if (this.EffettoApplicato == "")
                {
                    this.EffettoApplicato = eff.Effect.ToString();
                }
                // Color adjustment goes on the image's parent, the same slot GetRegolazioneColore
                // reads and resets. The image's own Effect stays free for another shader.
                if (this.EffettoApplicato.ToLower() == "regolazionecolore")
                {
                    ((FrameworkElement)ElementoImage.Parent).Effect = eff.Effect.Clone();
                }
                else
                {
                    // The shader is cloned so the preset's instance is not shared between
                    // elements. The text and date elements then receive this same cloned instance.
                    ElementoImage.Effect = eff.Effect.Clone();
                    if (this.ElementoTesto != null)
                    {
                        this.ElementoTesto.Effect = this.ElementoImage.Effect;
                    }
                    if (this.Datario != null)
                    {
                        this.Datario.Effect = this.ElementoImage.Effect;
                    }
                }
            }
            this.Manager.LastIDFinalize = -100;
            this.Manager.Modified = true;
            return true;
        }

        /// <summary>
        /// Decides whether an effect may be applied. It refuses a null effect, a missing Manager
        /// and caption elements (NomeLink starting with "C"). NomeLink must not be null here. As a
        /// side effect it records the display name in EffettoApplicato.
        /// </summary>
        public bool PuoiApplicareEffetto(EffectViewItem eff)
        {
            if (eff == null)
            {
                return false;
            }
            if (this.Manager == null)
            {
                return false;
            }
            if (this.NomeLink.StartsWith("C"))
            {
                return false;
            }
            this.EffettoApplicato = eff.DisplayName;
            string nome = this.EffettoApplicato.ToLower();
            // The bare Contains("bordino") already covers the longer frame names. Every name in
            // this list draws a frame or crops.
            bool richiedeBordo = nome == "ritaglia"
                || nome == "bordino grigio"
                || nome.Contains("bordinopersonalizzato")
                || nome.Contains("bordinobiancoplus")
                || nome.Contains("bordino")
                || nome == "pola" || nome == "polaroid" || nome == "polaplus" || nome == "fotoinfo"
                || nome == "ombra + bordino"
                || nome == "bianco/nero+bordo";
            // Frame and crop effects are refused on clip art (IdClipArt > 0), and the user is told
            // so with a message box.
            if (richiedeBordo && this.IdClipArt > 0)
            {
                MessageBox.Show("Effetto non applicabile su clip art");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tells whether a frame may be added without crossing the safe areas. Classic compositions
        /// and layouts that are unlocked or locked Outer always allow it. Otherwise it fails only
        /// when a corner lies outside AreaInnerRossa ("Sicuro"). Corners outside only
        /// AreaInnerVerde give "Probabile", which still returns true.
        /// </summary>
        bool BordoApplicabile(ZentazoElement item)
        {
            if (this.Manager.InfoTipoComposizione.TipoComposizione == TipiComposizione.Classica)
            {
                return true;
            }
            if (this.LockLayout == LockType.None)
            {
                return true;
            }
            if (this.LockLayout == LockType.Outer)
            {
                return true;
            }
            TypeTaglio tmpTaglio = TypeTaglio.None;
            // Layout is forced on the grid and the element so that TransformToAncestor reflects
            // the current size and rotation.
            item.grid.InvalidateMeasure();
            item.grid.InvalidateArrange();
            item.grid.UpdateLayout();
            item.InvalidateMeasure();
            item.InvalidateArrange();
            item.UpdateLayout();
            // Each corner of the grid is mapped into the element's coordinates, rotation included,
            // then shifted by Position onto the page. Example: Position (50,50) with an unrotated
            // corner at (0,0) tests the point (50,50).
            Point TopLeft = item.grid.TransformToAncestor(item).Transform(new Point(0, 0));
            TopLeft = new Point(item.Position.X + TopLeft.X, item.Position.Y + TopLeft.Y);
            Point TopRight = item.grid.TransformToAncestor(item).Transform(new Point((double)item.WidthContent, 0));
            TopRight = new Point(item.Position.X + TopRight.X, item.Position.Y + TopRight.Y);
            Point BottomLeft = item.grid.TransformToAncestor(item).Transform(new Point(0, (double)item.HeightContent));
            BottomLeft = new Point(item.Position.X + BottomLeft.X, item.Position.Y + BottomLeft.Y);
            Point BottomRight = item.grid.TransformToAncestor(item).Transform(new Point((double)item.WidthContent, (double)item.HeightContent));
            BottomRight = new Point(item.Position.X + BottomRight.X, item.Position.Y + BottomRight.Y);
            // TaglioMargini is reset here. The computed cut level only lives in tmpTaglio and is
            // not stored back.
            item.TaglioMargini = TypeTaglio.None;
            if (!this.Manager.AreaInnerVerde.Contains(TopLeft))
            {
                tmpTaglio = TypeTaglio.Probabile;
            }
            if (!this.Manager.AreaInnerVerde.Contains(TopRight))
            {
                tmpTaglio = TypeTaglio.Probabile;
            }
            if (!this.Manager.AreaInnerVerde.Contains(BottomLeft))
            {
                tmpTaglio = TypeTaglio.Probabile;
            }
            if (!this.Manager.AreaInnerVerde.Contains(BottomRight))
            {
                tmpTaglio = TypeTaglio.Probabile;
            }
            // The red checks come after the green ones, so one corner outside the red area
            // overrides any "Probabile" result.
            if (!this.Manager.AreaInnerRossa.Contains(TopLeft))
            {
                tmpTaglio = TypeTaglio.Sicuro;
            }
            if (!this.Manager.AreaInnerRossa.Contains(TopRight))
            {
                tmpTaglio = TypeTaglio.Sicuro;
            }
            if (!this.Manager.AreaInnerRossa.Contains(BottomLeft))
            {
                tmpTaglio = TypeTaglio.Sicuro;
            }
            if (!this.Manager.AreaInnerRossa.Contains(BottomRight))
            {
                tmpTaglio = TypeTaglio.Sicuro;
            }
            return (tmpTaglio != TypeTaglio.Sicuro);
        }

        /// <summary>
        /// Returns the color adjustment shader for photos, creating it on the image's parent with
        /// brightness 0, contrast 1, temperature 0 and saturation 1 if none is set. The live
        /// instance is returned, so changes to it show at once. Non-photos and files whose
        /// extension contains "png" or "gif" get null. PathSource must not be empty, or FileInfo
        /// throws.
        /// </summary>
        public Effect GetRegolazioneColore()
        {
            if (TypeElement != ZentazoElementType.Foto)
            {
                return null;
            }
            FileInfo fi = new FileInfo(this.PathSource);
            if (fi.Extension.ToLower().Contains("png") || fi.Extension.ToLower().Contains("gif"))
            {
                return null;
            }

            if (((FrameworkElement)ElementoImage.Parent).Effect == null)
            {
                ((FrameworkElement)ElementoImage.Parent).Effect = new RegolazioneColore()
                {
                    Brightness = 0,
                    Contrast = 1,
                    Temperature = 0,
                    Saturation = 1
                };
            }
            return ((FrameworkElement)ElementoImage.Parent).Effect;
        }

        /// <summary>
        /// Replaces any color adjustment on the image's parent with contrast 1.2 and the other
        /// values as above. Unlike GetRegolazioneColore it does not check the element type or the
        /// file extension.
        /// </summary>
        public Effect AutoRegolazioneColore()
        {
            ((FrameworkElement)ElementoImage.Parent).Effect = new RegolazioneColore()
            {
                Brightness = 0,
                Contrast = 1.2,
                Temperature = 0,
                Saturation = 1
            };
            return ((FrameworkElement)ElementoImage.Parent).Effect;
        }

        /// <summary>
        /// Clearing the parent's effect means the next GetRegolazioneColore call recreates the
        /// default shader.
        /// </summary>
        public void ResetRegolazioneColore()
        {
            ((FrameworkElement)ElementoImage.Parent).Effect = null;
        }
    }
}
