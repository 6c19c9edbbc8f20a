/*
 * Positions, resizes, fits, clones and tears down a ZentazoElement on its canvas, and builds its
 * mirrored reflection image. Layout works through WidthContent, HeightContent and Canvas
 * coordinates: Adatta picks a target area by tag, uses GetCorniceEsterna to allow for the current
 * rotation, sizes through ElementManager.Proporziona and then centers with Allinea. Copy, cut,
 * resize-all and the info, magic-text and QR actions hand their work to the shared ElementManager
 * in Manager, which SetManager sets only once. InitElement must run before the child-lookup
 * helpers, because it assigns grid and builds the selection overlay brdUp, whose thumbs and mouse
 * events drive interaction; BeginFinalize, EndFinalize and Dispose release that state again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.IO;
using ShaderEffectLibrary;
using System.Windows.Threading;
using CommonData;

namespace GarbeRel
{
    public partial class ZentazoElement : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Plain flag over _Riflesso; applicariflesso sets it to the requested value before
        /// building or clearing the reflection, so it records the last request even if the
        /// reflection image itself changes later.
        /// </summary>
        public bool Riflesso
        {
            get { return _Riflesso; }
            set { _Riflesso = value; }
        }

        /// <summary>
        /// Moves the element inside rectParent by setting Canvas.Left and Canvas.Top from
        /// WidthContent and HeightContent; an enum value not matched by a case leaves that axis
        /// untouched.
        /// </summary>
        public void Allinea(ZentazoElementHAlign halign, ZentazoElementVAlign valign, System.Windows.Rect rectParent)
        {
            switch (halign)
            {
                case ZentazoElementHAlign.Centro:
                    // Centering example: rectParent X=0, Width=800 and WidthContent=200 give 0 +
                    // 400 - 100 = 300.
                    Canvas.SetLeft(this, rectParent.X + (rectParent.Width / 2) - (WidthContent / 2) );
                    break;

                case ZentazoElementHAlign.Sinistra:
                    Canvas.SetLeft(this, rectParent.X);
                    break;
                case ZentazoElementHAlign.Destra:
                    // Right alignment puts the right edge of the content on the right edge of the
                    // rectangle, so an element wider than the rectangle gets a left edge before
                    // rectParent.X.
                    Canvas.SetLeft(this, rectParent.X + (rectParent.Width - WidthContent));
                    break;
            }
            switch (valign)
            {
                case ZentazoElementVAlign.Centro:
                    Canvas.SetTop(this, rectParent.Y + (rectParent.Height/2) - (HeightContent/2) );
                    break;
                case ZentazoElementVAlign.Alto:
                    Canvas.SetTop(this, rectParent.Y);
                    break;
                case ZentazoElementVAlign.Basso:
                    Canvas.SetTop(this, rectParent.Y + (rectParent.Height - HeightContent));
                    break;
            }
        }

        /// <summary>
        /// Copies this element's layout, crop, mask, frame, shape, text and border state onto el,
        /// then, if el has a placeholder name, refits el to that placeholder. The Effect objects
        /// and OpacityMask are assigned by reference, so both elements point at the same instances
        /// afterwards.
        /// </summary>
        public void ClonaElemento(ZentazoElement el)
        {
            el.Position = new Point(this.Position.X, this.Position.Y);
            el.OpacityMask = this.OpacityMask;
            el.GetElementoImage().Effect = this.GetElementoImage().Effect;
            el.TagFxApplicato = this.TagFxApplicato;
            el.PathCornice = this.PathCornice;
            el.PathMaschera = this.PathMaschera;
            el.Forma = this.Forma;
            el.Angle = this.Angle;
            el.WidthContent = this.WidthContent;
            el.HeightContent = this.HeightContent;
            // The lowercase lockLayout field is copied directly rather than through the LockLayout
            // property that applicariflesso reads.
            el.lockLayout = this.lockLayout;
            el.XPxShow = this.XPxShow;
            el.YPxShow = this.YPxShow;
            el.WidthPxReali = this.WidthPxReali;
            el.HeightPxReali = this.HeightPxReali;
            el.WidthPxShow = this.WidthPxShow;
            el.HeightPxShow = this.HeightPxShow;
            el.WidthPxSReali = this.WidthPxSReali;
            el.HeightPxSReali = this.HeightPxSReali;
            el.NomeSegnaposto = this.NomeSegnaposto;
            el.RectCrop = this.RectCrop;
            el.IdClipArt = this.IdClipArt;
            el.SetText(this.GetText());
            el.CopiaBordo(this);
            // Effetti aggiuntivi
            (el.GetElementoImage().Parent as FrameworkElement).Effect = (this.GetElementoImage().Parent as FrameworkElement).Effect;
            // Only elements tied to a placeholder are refitted; with an empty name el keeps the
            // copied position and size unchanged.
            if (!String.IsNullOrEmpty(el.NomeSegnaposto))
            {
                ZentazoSegnaPosto ss = el.GetSegnaposto();
                // Clearing PathShow before DrawShowImage(true) makes the shown image be rebuilt
                // for the clone instead of reusing this element's path.
                el.PathShow = "";
                el.DrawShowImage(true);
                el.ArrangeSize(ss.Width, ss.Height);
                // When the placeholder is larger than the fitted content, the content is shifted
                // by half the difference: placeholder width 300 and WidthContent 200 move X right
                // by 50, centering it horizontally.
                if (ss.Width > el.WidthContent)
                {
                    el.Position = new Point(el.Position.X + ((ss.Width - el.WidthContent) / 2), el.Position.Y);
                }
                if (ss.Height > el.HeightContent)
                {
                    el.Position = new Point(el.Position.X, el.Position.Y + ((ss.Height - el.HeightContent) / 2));
                }
                // Centers the visible crop window inside the shown image: WidthPxShow 500 and
                // WidthContent 200 give XPxShow = 250 - 100 = 150.
                el.XPxShow = (el.WidthPxShow / 2) - (el.WidthContent / 2);
                el.YPxShow = (el.HeightPxShow / 2) - (el.HeightContent / 2);
                el.DirtySource(false);
            }
        }
        /// <summary>
        /// SetFristElement runs before the manager copies, so the manager's copy of the selection
        /// starts from this element; first is passed through unchanged.
        /// </summary>
        public void Copia(bool first = false)
        {
            SetFristElement();
            Manager.CopiaElementi(first);
        }
        /// <summary>
        /// Rotates every element in the current selection, including this one only if it is
        /// selected, by the same angle through each element's RuotaElement.
        /// </summary>
        public void EseguiRotazione(double angolo)
        {
            foreach (ZentazoElement el in GetAllSelectedElement())
            {
                el.RuotaElement(angolo);

            }
        }


        /// <summary>
        /// Returns the pixel rectangle of the image that is in use, and through p the slack between
        /// the shown image size and the content box. The default is the whole content box at origin
        /// 0,0; it is replaced by the BitmapImage SourceRect when a source path is set and the
        /// source is a BitmapImage, so other source types always get the default.
        /// </summary>
        public System.Windows.Int32Rect GetRect(out System.Windows.Point p)
        {

            // Example: WidthPxShow 600 with WidthContent 400 and HeightPxShow 300 with
            // HeightContent 300 give p = (200, 0), the room left for panning the crop.
            p = new System.Windows.Point(this.WidthPxShow - this.WidthContent, this.HeightPxShow - this.HeightContent);
            System.Windows.Int32Rect r = new System.Windows.Int32Rect(0, 0, (int)this.WidthContent, (int)this.HeightContent);
            if (PathSource != "" && this.ElementoImage.Source is System.Windows.Media.Imaging.BitmapImage)
            {
                r = ((System.Windows.Media.Imaging.BitmapImage)this.ElementoImage.Source).SourceRect;
            }
            return r;
        }
        /// <summary>
        /// Walks the Grid inside the Border that is the first child of grid and returns the first
        /// Image whose Tag text is "imgReflection", or null when none has that tag. Unlike
        /// GetImgSwap the result is not cached, so each call searches again.
        /// </summary>
        public  System.Windows.Controls.Image GetImgRiflesso()
        {
            System.Windows.Controls.Image img = null;
            // This cast chain assumes the fixed template layout set up before InitElement: grid's
            // first child is a Border whose Child is a Grid.
            Grid g = (Grid)((System.Windows.Controls.Border)this.grid.Children[0]).Child;
            for (int i = 0; i < g.Children.Count; i++)
            {
                if (g.Children[i].GetType() == typeof(System.Windows.Controls.Image))
                {
                    if (((FrameworkElement)g.Children[i]).Tag != null)
                    {
                        string tipo = ((FrameworkElement)g.Children[i]).Tag.ToString();
                        if (((FrameworkElement)g.Children[i]).Tag.ToString() == "imgReflection")
                        {
                            img = (System.Windows.Controls.Image)g.Children[i];
                            break;
                        }
                    }
                }
            }
            return img;
        }
        /// <summary>
        /// Same search as GetImgRiflesso for the "imgSwap" tag, but the hit is stored in imgswap,
        /// so only the first call searches and later calls return the stored image.
        /// </summary>
        public System.Windows.Controls.Image GetImgSwap()
        {
            if (imgswap == null)
            {
                Grid g = (Grid)((System.Windows.Controls.Border)this.grid.Children[0]).Child;
                for (int i = 0; i < g.Children.Count; i++)
                {
                    if (g.Children[i].GetType() == typeof(System.Windows.Controls.Image))
                    {
                        if (((FrameworkElement)g.Children[i]).Tag != null)
                        {
                            string tipo = ((FrameworkElement)g.Children[i]).Tag.ToString();
                            if (((FrameworkElement)g.Children[i]).Tag.ToString() == "imgSwap")
                            {
                                imgswap = (System.Windows.Controls.Image)g.Children[i];
                                break;
                            }
                        }
                    }
                }
                // Runs only on the first lookup: when the element has a shape set, the swap image
                // is collapsed; a shape assigned after the first call does not collapse it here.
                if (Forma != "" && imgswap != null) {
                    imgswap.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            return imgswap;
        }
        /// <summary>
        /// Turns the reflection image on or off. For true it mirrors the current
        /// ElementoImage.Source into the reflection Image with a flip, fade and effect; for false
        /// it only clears the reflection source and leaves its transform and mask in place.
        /// </summary>
        private void applicariflesso(bool value)
        {
            System.Windows.Controls.Image img = GetImgRiflesso();
            Riflesso = value;
            if (value == true)
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // DelayCreation and IgnoreColorProfile are set between BeginInit and EndInit,
                // where BitmapImage accepts its init-time options.
                b.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.DelayCreation | System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreColorProfile;
                b.CacheOption = BitmapCacheOption.None;
                b.DecodePixelWidth = (int)CommonData.Utility.DimSafe(this.grid.Width);
                // The shown image path is preferred only for an Inner-locked layout whose file
                // exists; otherwise the UriSource stays null and the original source path is used
                // next.
                if (this.LockLayout == LockType.Inner && PathShow != "" && File.Exists(PathShow))
                {
                    b.UriSource = new System.Uri(PathShow, System.UriKind.RelativeOrAbsolute);
                }
                if (b.UriSource == null)
                {
                    b.UriSource = new System.Uri(PathSource, System.UriKind.RelativeOrAbsolute);
                }               

                if (!ritaglioEseguito(b) && this.LockLayout == LockType.Inner)
                {                    
                    // Scales the crop window from shown pixels to real source pixels: XPxShow 50
                    // with WidthPxSReali 2000 and WidthPxShow 500 gives x = 50 * 4 = 200, and
                    // WidthContent 200 gives a width of 800.
                    b.SourceRect = new System.Windows.Int32Rect(
                        (int)(XPxShow * (WidthPxSReali / WidthPxShow)),
                        (int)(YPxShow * (HeightPxSReali / HeightPxShow)),
                        (int)(WidthContent * (WidthPxSReali / WidthPxShow)),
                        (int)(HeightContent * (HeightPxSReali / HeightPxShow)));
                }
                b.EndInit();
                // Freeze is only attempted when CanFreeze is true, because Freeze throws on an
                // object that cannot be frozen.
                if (b.CanFreeze)
                {
                    b.Freeze();
                }
                img.Source = ElementoImage.Source;
                img.Tag = "imgReflection";
                // Origin 0.99 of the height places the flip axis just above the bottom edge, and
                // the scale of -0.75 mirrors the picture downward at three quarters of its height
                // so it hangs below the original.
                img.RenderTransformOrigin = new Point(0.0, 0.99);
                img.RenderTransform = new ScaleTransform(1, -.75);
                // Vertical opacity mask from transparent at 0.2 to white at 1; because the mask is
                // flipped together with the image, the transparent part lands farthest from the
                // original and the reflection fades out downward.
                LinearGradientBrush lineargradientbrush = new LinearGradientBrush();
                lineargradientbrush.GradientStops = new GradientStopCollection();
                lineargradientbrush.StartPoint = new Point(0.5, 0.0);
                lineargradientbrush.EndPoint = new Point(0.5, 1.0);
                lineargradientbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 0.2));
                lineargradientbrush.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.White, 1));
               
                img.OpacityMask = lineargradientbrush;
                img.Opacity = 0.7;
                
                img.Effect = new Pioggia();
                img.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                img.Source = null;
            }
        }
        /// <summary>
        /// Marks the whole managed document as changed or unchanged; the flag lives on the shared
        /// Manager, not on the element.
        /// </summary>
        public void Modificato(bool value) {
            Manager.Modified = value;
        }
        /// <summary>
        /// Returns the size of the axis-aligned box around a Dim rectangle rotated by drot degrees,
        /// as W|cos|+H|sin| by W|sin|+H|cos|. Example: 100 x 50 at 90 degrees gives 50 x 100, and
        /// at 45 degrees about 106.07 x 106.07. The values pass through float before
        /// Utility.SizeSafe, so some double precision is lost.
        /// </summary>
        public Size GetCorniceEsterna(System.Windows.Size Dim, double drot)
        {
            double pirad = (drot * Math.PI) / 180;
            double a = Math.Abs( Math.Cos(pirad));
            double c = Math.Abs( Math.Sin(pirad));
            return Utility.SizeSafe((float)(Dim.Width * a + Dim.Height * c), (float)(Dim.Width * c + Dim.Height * a));
            }

        /// <summary>
        /// Fits the element to an area picked by tag and centers it on the parent canvas: "green"
        /// is the inner green area, "red" the inner red area, "half" half the canvas width, and any
        /// other tag the whole canvas. The target is sized through ElementManager.Proporziona, with
        /// proportion kept for "red" and for the default, and scaled by a factor derived from the
        /// rotated bounding box.
        /// </summary>
        public void Adatta(string tag)
        {
            // Folds negative angles into range: -400 becomes -40 and then 320, and -720 becomes
            // -360 and then 0. Angles of 360 or more are left as they are.
            while (Angolo < -360)
            {
                Angolo = 360 + Angolo;
            }
            if (Angolo < 0)
            {
                Angolo = 360 + Angolo;
            }

            IsSelected = false;
            // Deselection and detaching from the placeholder come first, so the resize below is
            // not bound to the old placeholder box.
            this.StaccaSegnaPosto();
            double w = Manager.CVSParent.ActualWidth;
            double h = Manager.CVSParent.ActualHeight;
            bool proporzionale = true;
            this.TaglioMargini = TypeTaglio.Sicuro;
            if (tag == "green")
            {
                // The green area is shrunk by two zoom units and the red one grown by four, so the
                // two tags give slightly different fits even when both areas have the same size.
                w = Manager.AreaInnerVerde.Width - (2 * Manager.ZoomFactor);
                h = Manager.AreaInnerVerde.Height - (2 * Manager.ZoomFactor);
                this.TaglioMargini = TypeTaglio.None;
                proporzionale = false;
            }
            if (tag == "red")
            {
                w = Manager.AreaInnerRossa.Width + 4 * Manager.ZoomFactor;
                h = Manager.AreaInnerRossa.Height + 4 * Manager.ZoomFactor;
                proporzionale = true;
                this.TaglioMargini = TypeTaglio.Probabile;
            }

            if (tag == "half")
            {
                w = Manager.CVSParent.ActualWidth / 2;
                h = Manager.CVSParent.ActualHeight;
                proporzionale = false;
                this.TaglioMargini = TypeTaglio.None;
            }
            System.Windows.Size CorniceEsterna = GetCorniceEsterna(Utility.SizeSafe(WidthContent, HeightContent), Angolo);
            // Ratio of the content to its rotated bounding box. Example: 200 x 100 at 90 degrees
            // has a 100 x 200 box, giving ratios 2 and 0.5; "green" keeps the larger (2) and "red"
            // switches to the smaller (0.5). At 0 degrees both ratios are 1.
            double rapporto1 = Math.Max(WidthContent / CorniceEsterna.Width, HeightContent / CorniceEsterna.Height);

            // For the default and "half" tags the target area itself is widened to its own rotated
            // bounding box and no extra scaling is applied.
            if (tag != "green" && tag != "red")
            {
                System.Windows.Size CorniceEsternaNew = GetCorniceEsterna(Utility.SizeSafe(w, h), Angolo);

                rapporto1 = 1;

                w = CorniceEsternaNew.Width;
                h = CorniceEsternaNew.Height;
            }

            if (tag == "red")
            {
                rapporto1 = Math.Min(WidthContent / CorniceEsterna.Width, HeightContent / CorniceEsterna.Height);
            }

            System.Windows.Size sz = ElementManager.Proporziona(Utility.SizeSafe(WidthContent, HeightContent), w, h, proporzionale);
            this.WidthContent = sz.Width * rapporto1;
            this.HeightContent = sz.Height * rapporto1;
            // Centering always uses the whole parent canvas, even for the "green", "red" and
            // "half" tags whose size came from a smaller area.
            Allinea(ZentazoElementHAlign.Centro, ZentazoElementVAlign.Centro, new System.Windows.Rect(0, 0, this.Manager.CVSParent.ActualWidth, this.Manager.CVSParent.ActualHeight));

            // TaglioMargini holds the chosen mode only while the new size is applied above and is
            // reset to None here.
            TaglioMargini = TypeTaglio.None;
            this.DirtySource(false);
            SetFristElement();
        }
    
        /// <summary>
        /// Finds the inner rectangle whose rotated bounding box matches CorniceEsterna, keeping the
        /// aspect ratio of DimImmagineOriginale. Multiples of 90 degrees return the box directly,
        /// swapped for 90 and 270. Other angles are reduced into the first quadrant and solved from
        /// W = w cos + h sin and H = w sin + h cos, then corrected to the original ratio and
        /// rescaled so the rotated width equals the box width.
        /// </summary>
        public System.Windows.Size GetImageDimFromRotate(System.Windows.Size CorniceEsterna,System.Windows.Size DimImmagineOriginale, double Rotazione)
        {
            System.Windows.Size output = new System.Windows.Size();
            System.Windows.Size DimCorniceInterna = new System.Windows.Size();
                if (Rotazione == 0 || Rotazione == 180 || Rotazione == 360)
                {
                    DimCorniceInterna.Width = CommonData.Utility.DimSafe(CorniceEsterna.Width);
                    DimCorniceInterna.Height = CommonData.Utility.DimSafe(CorniceEsterna.Height);                 
                    return DimCorniceInterna;
                }
                else if (Rotazione == 90 || Rotazione == 270)
                {
                    DimCorniceInterna.Width = CommonData.Utility.DimSafe(CorniceEsterna.Height);
                    DimCorniceInterna.Height = CommonData.Utility.DimSafe(CorniceEsterna.Width);
                    return DimCorniceInterna;
                }
                
                // Moves the angle into the range above 0 and up to 90 by subtracting whole quarter
                // turns, since the box equations repeat every 90 degrees with width and height
                // swapped.
                if (Rotazione > 90 && Rotazione <= 180)
                {
                    Rotazione -= 90;
                }
                else if (Rotazione > 180 && Rotazione <= 270)
                {
                    Rotazione -= 180;
                }
                else if (Rotazione > 270 && Rotazione <= 360)
                {
                    Rotazione -= 270;
                }
                // At exactly 45 degrees cos squared minus sin squared is zero, which would make
                // the width formula below divide by zero; 47 keeps that denominator away from
                // zero.
                if (Rotazione == 45)
                {
                    Rotazione = 47;
                }

                double radiants = 180;                    
                    double pirad = (double)(Rotazione * Math.PI) / radiants;
                    double width = CorniceEsterna.Width;
                    double height = CorniceEsterna.Height;
                    // angleSin holds the cosine and angleCos the sine; the formulas below use them
                    // with those values.
                    double angleSin = Math.Cos(pirad);
                    double angleCos = Math.Sin(pirad);
                    // Solving the box equations for the inner width. Example: a 100 x 100 box at
                    // 30 degrees (cos 0.866, sin 0.5) gives w = (50 - 86.6) / (0.25 - 0.75) =
                    // 73.2, and either height formula then also gives 73.2 before DimSafe is
                    // applied.
                    output.Width = (float)CommonData.Utility.DimSafe((height * angleCos - width * angleSin) / (angleCos * angleCos - angleSin * angleSin));
                    // Picks which of the two box equations is solved for the height, once the
                    // width is known.
                    if ((int)angleSin * 100 == 0)
                    {
                        output.Height = (float)CommonData.Utility.DimSafe((width - output.Width * angleSin) / angleCos);
                    }
                    else
                    {
                        output.Height = (float)CommonData.Utility.DimSafe((height - output.Width * angleCos) / angleSin);
                    }

                    // largore records that width and height were swapped when the result was
                    // matched to the original image ratio, so the check below projects with sine
                    // and cosine exchanged.
                    bool largore = false;
                    if (output.Height > output.Width)
                    {
                        // The orientation of the original image decides which side is recomputed
                        // from the other, so a portrait original stays portrait in the result.
                        float rapportooriginale = (float)DimImmagineOriginale.Height / (float)DimImmagineOriginale.Width;
                        if (DimImmagineOriginale.Height > DimImmagineOriginale.Width)
                        {
                            output.Height = output.Width * rapportooriginale;
                            DimCorniceInterna.Width = CommonData.Utility.DimSafe(Math.Abs(output.Width));
                            DimCorniceInterna.Height = CommonData.Utility.DimSafe(Math.Abs(output.Height));
                        }
                        else
                        {
                            output.Width = CommonData.Utility.DimSafe(output.Height * rapportooriginale);
                            DimCorniceInterna.Width = CommonData.Utility.DimSafe(Math.Abs(output.Height));
                            DimCorniceInterna.Height = CommonData.Utility.DimSafe(Math.Abs(output.Width));
                            largore = true;
                        }
                    }
                    else
                    {
                        float rapportooriginale = (float)CommonData.Utility.DimSafe(DimImmagineOriginale.Height / (float)DimImmagineOriginale.Width);
                        if (DimImmagineOriginale.Height > DimImmagineOriginale.Width)
                        {
                            output.Width = CommonData.Utility.DimSafe(output.Height * rapportooriginale);
                            DimCorniceInterna.Width = CommonData.Utility.DimSafe(Math.Abs(output.Height));
                            DimCorniceInterna.Height = CommonData.Utility.DimSafe(Math.Abs(output.Width));
                            largore = true;
                        }
                        else
                        {
                            output.Height = CommonData.Utility.DimSafe(output.Width * rapportooriginale);
                            DimCorniceInterna.Width = CommonData.Utility.DimSafe(Math.Abs(output.Width));
                            DimCorniceInterna.Height = CommonData.Utility.DimSafe(Math.Abs(output.Height));
                        }
                    }
                    // valoreb is the rotated width of the result, rounded to an integer; when it
                    // differs from the box width both sides are scaled by the same factor, for
                    // example box width 100 and valoreb 104 give a factor of about 0.96.
                    int valoreb;
                    if (!largore)
                    {
                        valoreb =Convert.ToInt32( Math.Round(DimCorniceInterna.Width * angleSin + DimCorniceInterna.Height * angleCos));
                    }
                    else
                    {
                        valoreb = Convert.ToInt32(Math.Round(DimCorniceInterna.Width * angleCos + DimCorniceInterna.Height * angleSin));
                    }
                    if (valoreb != CorniceEsterna.Width)
                    {
                        float fratio = (float)CorniceEsterna.Width / valoreb;
                        DimCorniceInterna.Width *= fratio;
                        DimCorniceInterna.Height *= fratio;
                    }                  
            return DimCorniceInterna;
        }

        /// <summary>
        /// Asks the manager to show information for this element; the manager decides how that is
        /// presented.
        /// </summary>
        public void ShowInfoFoto()
        {
            Manager.InvokeInfoZentazoElement(this);
        }
        /// <summary>
        /// Hands this element to the manager's magic-text change handler.
        /// </summary>
        public void CambiaTestoMagico()
        {
            Manager.InvokeCambiaTestoMagico(this);
        }
      

        /// <summary>
        /// Hands this element to the manager's QR-code change handler.
        /// </summary>
        public void CambiaQRCode()
        {
            Manager.InvokeCambiaQRCode(this);
        }     
       
        /// <summary>
        /// Applies the same requested size to every selected photo element, skipping null entries;
        /// text and date elements in the selection are not resized here.
        /// </summary>
        public void ResizeAll(double w, double h)
        {
            foreach (ZentazoElement ee in Manager.SelectedElement)
            {
                if (ee != null)
                {
                    if (ee.TypeElement == ZentazoElementType.Foto)
                    {
                        ee.Resize(w, h);
                    }
                }
            }
        }

        /// <summary>
        /// Resizes photo, text and date elements, treating NaN as "not given" for either side.
        /// Photos either stretch freely or keep their proportion, then rebuild their source through
        /// DirtySource; text and date elements take the given sides directly. ShowInfo(true) runs
        /// for every element type.
        /// </summary>
        public void Resize(double w, double h)
        {

            if (this.TypeElement == ZentazoElementType.Foto)
            {
                // Free stretching happens when ratio locking is off globally, or when unlocked
                // photo boxes are allowed and this element sits in a placeholder; the Stretch.Fill
                // setting lets the picture distort to the new box.
                if (ElementManager.NoRatio || (ElementManager.BoxFotoUnLock && GetSegnaposto() != null))
                {
                    ElementoImage.Stretch = System.Windows.Media.Stretch.Fill;
                    
                    if (!double.IsNaN(w))
                    {
                        this.WidthContent = w;
                    }
                    if (!double.IsNaN(h))
                    {
                        this.HeightContent = h;
                    }
                }
                else
                {                   
                    // A missing side is derived from ratio: ratio 1.5 with w NaN and h 200 gives w
                    // = 300. If both sides are NaN, both stay NaN when passed on.
                    if (double.IsNaN(w))
                    {
                        w = h * ratio;
                    }
                    if (double.IsNaN(h))
                    {
                        h = w / ratio;
                    }
                    System.Windows.Size sz = ElementManager.Proporziona(Utility.SizeSafe(WidthContent, HeightContent), w, h);
                    this.WidthContent = sz.Width;
                    this.HeightContent = sz.Height;                    
                }
                
                this.DirtySource(false);
            }
            // NaN keeps the current size for that side, so Resize(NaN, 40) changes only the height
            // of a text element.
            if (this.TypeElement == ZentazoElementType.Text || this.TypeElement == ZentazoElementType.Datario)
            {
                if (double.IsNaN(w))
                {
                    w = WidthContent;                   
                }
                if (double.IsNaN(h))
                {
                    h = HeightContent;                 
                }
                WidthContent = w;
                HeightContent = h;
            }
            ShowInfo(true);
        }

        /// <summary>
        /// Marks this element as the first element and asks the manager to cut the selection, in
        /// the same order as Copia.
        /// </summary>
        public void Taglia()
        {
            SetFristElement();
            Manager.TagliaElementi();
        }


        /// <summary>
        /// Only the first manager is kept; later calls with another manager are ignored, so an
        /// element cannot be moved to a second manager through this method.
        /// </summary>
        public void SetManager(ElementManager Manager)
        {
            if(this.Manager == null){
                this.Manager = Manager;
            }
        }

        /// <summary>
        /// Overload that finalizes with salvalocale set to true.
        /// </summary>
        public void EndFinalize(){
            EndFinalize(true);
        }
     
        public void EndFinalize(bool  salvalocale)
        {
            if (this != null)
            {
                this.Cursor = null;
            }
            // Only an ImageBrush opacity mask is removed; masks of other brush types stay on the
            // image.
            if (ElementoImage != null && ElementoImage.OpacityMask is System.Windows.Media.ImageBrush)
            {
                ElementoImage.OpacityMask = null;
            }
            if (Datario != null)
            {
                Datario.OpacityMask = null;
            }
            if (CorniceUp != null)
            {
                CorniceUp.Background = null;
            }

            if (ElementoImage != null)
            {
                ElementoImage.Source = null;
            }
          
            if (!PathMaschera.Contains("pack://"))
            {
                PathMaschera = "";
            }
            PathCornice = "";
            Forma = "";

            Image imgr = GetImgRiflesso();
            if (imgr != null)
            {
                imgr.Source = null;
            }
            Image imgs = GetImgSwap();
            if (imgs != null)
            {
                // A tooltip still shown on the visible swap image is closed, so it does not stay
                // open after the element is finalized.
                if (imgs.IsVisible && imgs.ToolTip is System.Windows.Controls.ToolTip)
                {
                    (imgs.ToolTip as System.Windows.Controls.ToolTip).IsOpen = false;
                }
            }
            // RefreshTypeElement runs after the paths and shape are cleared, so the type is worked
            // out from the emptied state.
            RefreshTypeElement();
            if (this != null)
            {
                // NaN width and height return the control to automatic sizing.
                this.Height = Double.NaN;
                this.Width = Double.NaN;
            }
            if (this.TypeElement != ZentazoElementType.Datario)
            {
                GC.Collect(10, GCCollectionMode.Forced);
            }
            if (imgr != null)
            {
                GC.SuppressFinalize(imgr);
            } 
            // WeekElement is only touched for that element type, which is checked after
            // RefreshTypeElement has run.
            if (this.TypeElement == ZentazoElementType.WeekElement)
            {
                this.WeekElement.Resources.Clear();
            }
            GC.SuppressFinalize(this);
            // Collect, wait for finalizers, then collect again, so that objects freed by
            // finalizers that just ran are reclaimed in the second pass.
            GC.Collect(10, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(10, GCCollectionMode.Forced);
        }
        
        /// <summary>
        /// Tears the element down further than EndFinalize: it also clears the ImageBrush source of
        /// the frame and its effect, clears the mask path unconditionally, clears the swap image
        /// source, removes the element's effect and empties grid.
        /// </summary>
        public void Dispose() {
            if (this != null)
            {
                this.Cursor = null;
            }
            if (ElementoImage != null)
            {
                // Here any opacity mask is removed, whatever its brush type.
                ElementoImage.OpacityMask = null;
            }
            if (Datario != null)
            {
                 Datario.OpacityMask = null;
            }
            if (CorniceUp != null)
            {
                if (CorniceUp.Background is System.Windows.Media.ImageBrush) {
                    ((System.Windows.Media.ImageBrush)CorniceUp.Background).ImageSource = null;
                }
                CorniceUp.Background = null;
                CorniceUp.Effect = null;
            }

            // The image source is cleared between forced collections; the final wait and second
            // collection pick up objects released by finalizers.
            if (ElementoImage != null)
            {
                GC.Collect(10, GCCollectionMode.Forced);
                if (ElementoImage.Source != null)
                {
                    GC.SuppressFinalize(ElementoImage.Source);
                }
                ElementoImage.Source = null;
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
            }
           
            PathMaschera = "";
            PathCornice = "";
            Forma = "";
          
            // The reflection and swap lookups must happen before grid.Children.Clear below, since
            // both walk into grid's first child.
            Image imgr = GetImgRiflesso();
            if (imgr != null)
            {
                imgr.Source = null;
            }
            Image imgs = GetImgSwap();
            if (imgs != null)
            {
                imgs.Source = null;
            }

            if (this != null)
            {
                this.Height = Double.NaN;
                this.Width = Double.NaN;
            }
       
            this.Effect = null;   
            // After this the element has no visual children, so it has to be built again before it
            // can be shown.
            this.grid.Children.Clear();
            GC.Collect(10, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(10, GCCollectionMode.Forced);
        }

        /// <summary>
        /// Adds the fonts used in the rich text of ElementoTesto to ListaFont through
        /// ExtractHelper; elements without text leave the list unchanged.
        /// </summary>
        public void EstraiFont(ref List<System.Windows.Media.FontFamily> ListaFont)
        {
            if (ElementoTesto != null)
            {
                ExtractHelper.ExtractAllFonts(ElementoTesto, ref ListaFont);
            }
        }


        /// <summary>
        /// Deselects the element and removes the brdUp selection overlay from grid, leaving the
        /// overlay object and its handlers in place.
        /// </summary>
        public void BeginFinalize()
        {
            this.IsSelected = false;
            grid.Children.Remove(brdUp);
        }
        /// <summary>
        /// Builds the interactive layer: finds grid, adds a new brdUp selection overlay with
        /// opacity 0, binds the side button bar's opacity to it, loads the source and wires mouse,
        /// thumb and text events. It must run before GetImgRiflesso, GetImgSwap or Allinea-based
        /// fitting, which rely on grid and its children.
        /// </summary>
        public void InitElement(bool onCreate = true)
        {
            grid = (Grid)((Grid)this.Content).Children[0];           
            brdUp = new BRDSelect(this);
            grid.Children.Add(brdUp);
            brdUp.Opacity = 0;
            snpulsanti = new PulsantieraSinistra(this);
            // The button bar's Opacity follows brdUp's Opacity through this binding, so showing or
            // hiding the selection overlay shows or hides the buttons too.
            Binding b = new Binding("Opacity");
            b.Source = brdUp;
            BindingOperations.SetBinding(snpulsanti, System.Windows.Controls.Button.OpacityProperty, b);
            // ImpostaSource runs after brdUp exists and before the swap image is looked up;
            // onCreate is passed through unchanged.
            ImpostaSource(onCreate);           
            brdUp.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ZentazoElement_MouseLeftButtonDown);
            if (TypeElement == ZentazoElementType.Foto)
            {
                Image imgs = this.GetImgSwap();
                if (imgs != null) {
                    // Removing the handler before adding it keeps a single subscription even if
                    // InitElement runs more than once on the same swap image.
                    imgs.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(imgswap_PreviewMouseLeftButtonDown);
                    imgs.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(imgswap_PreviewMouseLeftButtonDown);
                }
            }

            brdUp.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(ZentazoElement_MouseLeftButtonUp);
            brdUp.MouseMove += new System.Windows.Input.MouseEventHandler(ZentazoElement_MouseMove);
            brdUp.MouseWheel += new MouseWheelEventHandler(brdUp_MouseWheel);
            brdUp.MouseEnter += new System.Windows.Input.MouseEventHandler(brdUp_MouseEnter);
         
            // The size label and the thumbs are found by Tag inside the Grid held by the Border
            // that is brdUp's Child, so these tags must exist in the BRDSelect template.
            TXTWH = ((Viewbox)ElementoByTag("TXTWH", (Grid)((Border)this.brdUp.Child).Child));
            TRotazione = ((System.Windows.Controls.Primitives.Thumb)ElementoByTag("TRotazione", (Grid)((Border)this.brdUp.Child).Child));
            TBottomLeft = ((System.Windows.Controls.Primitives.Thumb)ElementoByTag("TBottomLeft", (Grid)((Border)this.brdUp.Child).Child));
            TBottomRight = ((System.Windows.Controls.Primitives.Thumb)ElementoByTag("TBottomRight", (Grid)((Border)this.brdUp.Child).Child));
            TTopLeft = ((System.Windows.Controls.Primitives.Thumb)ElementoByTag("TTopLeft", (Grid)((Border)this.brdUp.Child).Child));
            TTopRight = ((System.Windows.Controls.Primitives.Thumb)ElementoByTag("TTopRight", (Grid)((Border)this.brdUp.Child).Child));

           TRotazione.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(TRotazione_DragStarted);
            TRotazione.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(TRotazione_DragDelta);
            TRotazione.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(TRotazione_DragCompleted);


            // The four corner thumbs share the same drag start and drag end handlers but each has
            // its own DragDelta, since each corner moves a different pair of edges.
            TBottomLeft.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(T_DragStarted);
            TBottomRight.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(T_DragStarted);
            TTopLeft.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(T_DragStarted);
            TTopRight.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(T_DragStarted);

            TBottomLeft.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(TBottomLeft_DragDelta);
            TBottomLeft.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(T_DragCompleted);
            TBottomRight.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(TBottomRight_DragDelta);
            TBottomRight.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(T_DragCompleted);
            TTopLeft.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(T_DragCompleted);
            TTopLeft.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(TTopLeft_DragDelta);
            TTopRight.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(T_DragCompleted);
            TTopRight.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(TTopRight_DragDelta);
            // Key and selection handlers are attached only when the element has a text box.
            if (ElementoTesto != null)
            {
                ElementoTesto.KeyDown += new KeyEventHandler(ElementoTesto_KeyDown);
                ElementoTesto.SelectionChanged += new System.Windows.RoutedEventHandler(ElementoTesto_SelectionChanged);
            }        
        }
        private void imgswap_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void brdUp_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point p = e.GetPosition(this.Parent as System.Windows.FrameworkElement);
        }
     
        /// <summary>
        /// Returns false when no manager has been set yet; otherwise the manager's Pocket flag.
        /// </summary>
        public bool IsPoket()
        {
            if (Manager == null)
            {
                return false;
            }
            return Manager.Pocket;
        }
      /// <summary>
      /// converte BitmapBitmap in bitmapsource e libera le risorse;
      /// </summary>
        private BitmapSource loadBitmap(IntPtr ip)
        {
            // Int32Rect.Empty takes the whole bitmap and IntPtr.Zero passes no palette.
            // DeleteObject sits in finally so the HBITMAP handle is deleted even when the
            // conversion throws, in which case the exception still propagates and nothing is
            // returned.
            BitmapSource bs = null;
            try
            {
                bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(ip);
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
            }
            return bs;
        }
    }
}
