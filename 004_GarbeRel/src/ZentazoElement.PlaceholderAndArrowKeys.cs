/*
 * Fits a picture element to a named placeholder on its parent Canvas, builds a reduced preview of
 * its source image, and moves or resizes the current selection from arrow keys. ResetSize settles
 * the real pixel size for the rotation and decides whether a preview is needed; DrawShowImage then
 * writes that preview and sets PathShow. CopyFromSegnaPosto takes a placeholder directly, while
 * Incapsula creates one and the AdattaSegnaPosto and StaccaSegnaPosto methods find one through
 * GetSegnaposto; each sizes the element with ArrangeSize and centers it when it ends up smaller.
 * Sposta and Ridimensiona apply one key step to every element in Manager.SelectedElement, and
 * ShowInfo refreshes the labels, badges and cut warnings on those same elements.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
namespace GarbeRel
{
    public partial class ZentazoElement : UserControl , IComponentConnector  
    {
         
        #region PROPRIETA

        /// <summary>
        /// Restores the stored unrotated size and, for 90 or 270 degree rotation, swaps width and
        /// height. Returns false when the longer side is under 1024 px, and in that case it has
        /// already set PathShow to the source and the show size to the real size. Example: a stored
        /// 3000x2000 rotated 90 becomes 2000x3000 with ratio 0.667, and the method returns true
        /// because 3000 is not under 1024.
        /// </summary>
        public bool ResetSize()
        {
            
            // The current size is copied into the R fields before the swap, so repeated calls
            // always swap from the same unrotated base instead of flipping back and forth.
            if (rotation == Rotation.Rotate90 || rotation == Rotation.Rotate270)
            {
                // A zero RWidthPxReali means no unrotated size has been stored yet, so the current
                // size is taken as unrotated.
                if (RWidthPxReali != 0)
                {
                    WidthPxReali = RWidthPxReali;
                    HeightPxReali = RHeightPxReali ;

                }
                RWidthPxReali = WidthPxReali;
                RHeightPxReali = HeightPxReali;
                WidthPxReali = RHeightPxReali;
                HeightPxReali = RWidthPxReali;
                
                


            }
            else
            {
                // In the unrotated case the stored size is only restored, and the R fields are
                // left as they are.
                if (RWidthPxReali != 0)
                {
                    WidthPxReali = RWidthPxReali;
                    HeightPxReali = RHeightPxReali;
                       
                }

            }

            // This is double division, so a zero height gives infinity or NaN rather than an
            // exception.
            ratio = (double)WidthPxReali / (double)HeightPxReali;
            // The longer side decides. A square image takes the else branch and is judged by its
            // height.
            if (WidthPxReali > HeightPxReali)
            {
                if (WidthPxReali < 1024)
                {
                    PathShow = PathSource;
                    WidthPxSReali = WidthPxReali;
                    HeightPxSReali = HeightPxReali;
                    return false;

                }


            }
            else if (HeightPxReali < 1024)
            {
                PathShow = PathSource;
                WidthPxSReali = WidthPxReali;
                HeightPxSReali = HeightPxReali;
                return false;
            }

            // True tells DrawShowImage that a reduced copy must be built.
            return true;

        }
        /// <summary>
        /// Creates the reduced preview file, with the longer side fixed at 1024 px and the shorter
        /// side set from ratio. For example, 4000x3000 gives 1024x768. Any exception is swallowed.
        /// If that happens the wait cursor is cleared and PathShow falls back to the source when no preview exists.
        /// </summary>
        public void DrawShowImage(bool force)
        {
            try
            {
                // On false, ResetSize has already pointed PathShow at the source, so nothing is
                // generated and the cursor is never changed.
                if (ResetSize() == false) return;
                Mouse .OverrideCursor = Cursors.Wait;
                // PathShow is changed before any file is written. If a later step throws, the
                // catch block falls back to the source only when no file exists at this path.
                PathShow = ElementManager.GetPathShow(PathSource,this.rotation);
                // A square image takes the else branch, which gives 1024x1024.
                if (WidthPxReali > HeightPxReali)
                {
                    WidthPxSReali = 1024;
                    HeightPxSReali = 1024 / ratio;
                }
                else
                {
                    HeightPxSReali = 1024;
                    WidthPxSReali = 1024 * ratio;

                }

                // An existing preview file is reused unless force is set. The non-short-circuit |
                // still evaluates File.Exists, which has no effect on the result.
                if ((!File.Exists(PathShow) | force))
                {


                    // The sizes are truncated to int. For example, 1024 / 1.5 = 682.67 becomes a
                    // bitmap 682 px high.
                    using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap((int)WidthPxSReali, (int)HeightPxSReali))
                    {
                        // If the source file is missing, the blank bitmap is disposed without
                        // being saved, and PathShow keeps the generated path.
                        if (File.Exists(PathSource))
                        {

                            // Image.FromFile keeps the source file open until the image is
                            // disposed at the end of this block.
                            using (System.Drawing.Image im = System.Drawing.Image.FromFile(PathSource))
                            {

                                // The whole source is stretched onto the bitmap at the computed
                                // size. Because the size keeps the ratio, no distortion beyond
                                // rounding occurs.
                                System.Drawing.Graphics.FromImage(bmp).DrawImage(im, 0, 0, bmp.Width, bmp.Height);
                                // The output format follows the source extension, compared in
                                // lower case without the dot: png and tmb save as PNG, tif and
                                // tiff as TIFF, gif as GIF, and anything else as JPEG.
                                if (Path.GetExtension(PathSource).ToLower().Replace(".", "") == "png" || Path.GetExtension(PathSource).ToLower().Replace(".", "") == "tmb")
                                {

                                    bmp.Save(PathShow, System.Drawing.Imaging.ImageFormat.Png);

                                }
                                else if (Path.GetExtension(PathSource).ToLower().Replace(".", "") == "tif" || Path.GetExtension(PathSource).ToLower().Replace(".", "") == "tiff")
                                {
                                    bmp.Save(PathShow, System.Drawing.Imaging.ImageFormat.Tiff);
                                }
                                else if (Path.GetExtension(PathSource).ToLower().Replace(".", "") == "gif")
                                {
                                    bmp.Save(PathShow, System.Drawing.Imaging.ImageFormat.Gif);
                                }
                                else
                                {
                                    bmp.Save(PathShow, System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                            }
                        }
                    }
                }
                // The cursor is reset on this path even when no file was written.
                Mouse.OverrideCursor = null;
            }
            catch (Exception)
            {
                Mouse.OverrideCursor = null;
                if (!File.Exists(PathShow)) PathShow = PathSource;
            }
        }

        #endregion
        /// <summary>
        /// Asks Manager for a new placeholder at the element's current position and content size,
        /// then binds to it with ruota false. The element therefore keeps its angle and ends up
        /// inside a placeholder of its own footprint.
        /// </summary>
        public void Incapsula()
        {
            var uc=Manager.AggiungiSegnaposto(Position,new Size (WidthContent,HeightContent));
            this.CopyFromSegnaPosto(uc, false);

        }  

        /// <summary>
        /// Detaches the element from its placeholder. It takes the placeholder's position and size
        /// under an outer lock, clears the placeholder name, brings the element forward and marks
        /// the source dirty. Nothing changes when no placeholder is found.
        /// </summary>
        public void StaccaSegnaPosto()
        {
            var sp = GetSegnaposto();

            if (sp == null) return;

            this.LockLayout = LockType.Outer ;
            // The photo angle is reset and the preview redrawn only when the angle was nonzero, so
            // an unchanged image is not redrawn.
            if (this.FotoAngolo != 0)
            {
                this.FotoAngolo = 0;
                this.DrawShowImage();
            }
            this.Position = sp.Position;
            this.ArrangeSize(sp.Width, sp.Height);
            this.brdUp.TStcLay.Visibility = System.Windows.Visibility.Collapsed;
            // Empties the name that links this element to sp, which is the name GetSegnaposto
            // searches with.
            this.NomeSegnaposto = "";
            this.Manager.InfoTipoComposizione.BrushSfondo = null;
            this.Manager.ChangeTipoComposizione();
            this.OrdinaAvanti();
            this.DirtySource(true);
            // If ArrangeSize left the content narrower than the placeholder, the element moves
            // right by half the gap. For example, a placeholder 300 wide with content 240 wide
            // gives a shift of +30. The height check below does the same vertically.
            if (sp.Width > this.WidthContent)
                this.Position = new Point(this.Position.X + (sp.Width - this.WidthContent) / 2, this.Position.Y);
            if (sp.Height > this.HeightContent)
                this.Position = new Point(this.Position.X , this.Position.Y + (sp.Height - this.HeightContent) / 2);





        }
        /// <summary>
        /// Fits the element to its placeholder under an outer lock and centers it. It then switches
        /// the composition type to Classica with no background brush. Unlike StaccaSegnaPosto, it
        /// keeps the placeholder name and passes false to DirtySource.
        /// </summary>
        public void AdattaSegnaPostoOuter()
        {
            var sp = GetSegnaposto();

            if (sp == null) return;

            this.LockLayout = LockType.Outer ;
            this.Position = sp.Position;
            this.ArrangeSize(sp.Width, sp.Height);
            if (sp.Width > this.WidthContent)
                this.Position = new Point(this.Position.X + (sp.Width - this.WidthContent) / 2, this.Position.Y);
            if (sp.Height > this.HeightContent)
                this.Position = new Point(this.Position.X, this.Position.Y + (sp.Height - this.HeightContent) / 2);
            this.brdUp.TStcLay.Visibility = System.Windows.Visibility.Collapsed;
            this.Manager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Classica;
            Manager.InfoTipoComposizione.BrushSfondo = null;
            Manager.ChangeTipoComposizione();
            this.DirtySource(false);





        } 
        /// <summary>
        /// Fits the element under an inner lock, centers the content in the placeholder, and then
        /// centers the shown image within the content. XPxShow is half the width difference: a
        /// shown width of 1200 with content 300 gives 600 - 150 = 450.
        /// </summary>
        public void AdattaSegnaPostoInner()
        {
            var sp = GetSegnaposto();

            if (sp == null) return;

            this.LockLayout = LockType.Inner ;
            this.Position = sp.Position;
            this.ArrangeSize(sp.Width, sp.Height);
            if (sp.Width > this.WidthContent)
                this.Position = new Point(this.Position.X + (sp.Width - this.WidthContent) / 2, this.Position.Y);
            if (sp.Height > this.HeightContent)
                this.Position = new Point(this.Position.X, this.Position.Y + (sp.Height - this.HeightContent) / 2);


            this.XPxShow = (this.WidthPxShow / 2) - (this.WidthContent / 2);
            this.YPxShow = (this.HeightPxShow / 2) - (this.HeightContent / 2);
            // The lock button is shown only outside theme composition. When it is inside theme
            // composition, the button keeps its current visibility.
            if (!ElementManager.IsTemaComposition)
            {
                this.brdUp.TStcLay.Visibility = System.Windows.Visibility.Visible;

            }


            this.DirtySource(false);
        }

        /// <summary>
        /// Looks up the placeholder by name through FindName on the parent, and returns null when
        /// there is no parent. A name that is not found gives null, because casting null succeeds.
        /// A parent that is not a Canvas, or a found object of another type, throws
        /// InvalidCastException.
        /// </summary>
        public ZentazoSegnaPosto GetSegnaposto()
        {
            ZentazoSegnaPosto sp = null;
            if (this.Parent != null)
            {
                sp = (ZentazoSegnaPosto)((Canvas)this.Parent).FindName(this._NomeSegnaposto);
            }
            return sp;
        }    
        
        /// <summary>
        /// Returns he's bounds in the same coordinate space as Position, taking grid's transform
        /// into account. It maps the four content corners from grid into he, offsets them by
        /// Position, and takes their bounding box. With an identity transform, Position (10,20) and
        /// content 100x50 give Rect(10,20,100,50).
        /// </summary>
        public System.Windows.Rect LeftTopRightBottom(ZentazoElement he)
        {
            // Layout is forced on grid and on he first, so that TransformToAncestor reads the
            // current arranged transform rather than the one from before the last size or angle
            // change.
            he.grid.InvalidateMeasure();
            he.grid.InvalidateArrange();
            he.grid.UpdateLayout();

            he.InvalidateMeasure();
            he.InvalidateArrange();
            he.UpdateLayout();

            System.Windows.Rect rect = new System.Windows.Rect(he.Position.X, he.Position.Y, he.WidthContent, he.HeightContent);
            try
            {

                // TransformToAncestor requires grid to be a visual descendant of he, and otherwise
                // throws.
                GeneralTransform transform = he.grid.TransformToAncestor(he);
                System.Windows.Point point1 = transform.Transform(new System.Windows.Point(0, 0));
                // The transform is relative to he itself, so Position is added to place each
                // corner in the parent's coordinates.
                point1 = new System.Windows.Point(point1.X + he.Position.X, point1.Y + he.Position.Y);

                System.Windows.Point point2 = transform.Transform(new System.Windows.Point(he.WidthContent, 0));
                point2 = new System.Windows.Point(point2.X + he.Position.X, point2.Y + he.Position.Y);


                System.Windows.Point point3 = transform.Transform(new System.Windows.Point(0, he.HeightContent));
                point3 = new System.Windows.Point(point3.X + he.Position.X, point3.Y + he.Position.Y);


                System.Windows.Point point4 = transform.Transform(new System.Windows.Point(he.WidthContent, he.HeightContent));
                point4 = new System.Windows.Point(point4.X + he.Position.X, point4.Y + he.Position.Y);

                // The rectangle is the bounding box of the four mapped corners. On failure an
                // empty Rect is returned.
                rect = new System.Windows.Rect(point1, point4);
                rect.Union(point2);
                rect.Union(point3);

            }
            catch (Exception)
            {
                rect = new System.Windows.Rect();
            }

            return rect;



        }
 
        /// <summary>
        /// Binds this element to placeholder SP. The element gets an inner lock and a preview, is
        /// sized and centered in SP, and takes the shown-image offset, graphic, mask, effects,
        /// z-order and border from SP. The string parameter Position hides the Position property,
        /// which is why the property is reached as this.Position here.
        /// </summary>
        public void CopyFromSegnaPosto(ZentazoSegnaPosto SP, bool ruota = true, string Position = "")
        {
            this.LockLayout = LockType.Inner ;
             
            this.Modificato(true);
            // A null PathShow is turned into an empty string, so both cases lead to a forced
            // preview build. With force true, an existing preview file is overwritten.
            if (this.PathShow == null)
            {
                PathShow = "";
            }
            if (this.PathShow == "")
            {
                DrawShowImage(true);
            }

            this.ArrangeSize(SP.Width, SP.Height);
            if (SP.Width > this.WidthContent)
                this.Position = new Point(this.Position.X + (SP.Width - this.WidthContent) / 2, this.Position.Y);
            if (SP.Height > this.HeightContent)
                this.Position = new Point(this.Position.X, this.Position.Y + (SP.Height - this.HeightContent) / 2);


            // By default the shown image is centered in the content. An explicit Position string
            // replaces this.
            this.XPxShow = (this.WidthPxShow / 2) - (this.WidthContent / 2);
            this.YPxShow = (this.HeightPxShow / 2) - (this.HeightContent / 2);

            // The Position string is read as "x;y", parsed with the current culture: "120;-40"
            // gives XPxShow 120 and YPxShow -40. A string with no ';' throws
            // IndexOutOfRangeException.
            if (Position != "")
            {
                this.XPxShow =Convert.ToDouble( Position.Split(';')[0]);
                this.YPxShow = Convert.ToDouble(Position.Split(';')[1]);

            }






            // LockLayout was set to Inner at the top, so this branch runs unless a call in between
            // changed it.
            if (this.LockLayout  == LockType.Inner )
            {
                if (this.IsPoket() || ElementManager.IsTemaComposition)
                {
                    this.brdUp.TStcLay.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {

                    this.brdUp.TStcLay.Visibility = System.Windows.Visibility.Visible;
                }
            }
           

            // The element is rotated to SP's angle only when ruota is true. Incapsula passes
            // false.
            if (ruota)
            {
              RuotaElement(SP.Angle,0);
            }
            
            this.NomeSegnaposto = SP.Name;
            // There are three cases. An IdGrafica of -999 with a non-empty Forma copies the shape,
            // graphic and mask fields and deselects the element. A positive graphic or mask id
            // copies only those fields. Otherwise all four are cleared, and CorniceAttiva is
            // switched off if a graphic was set.
            if (SP.IdGrafica == -999 && SP.Forma != "")
            {
                this.EliminaEffetto("", FxTool.DataModel.TagFxFamiglia.Nessuna_Forme);
                this.Forma = SP.Forma;
                this.IdGrafica = SP.IdGrafica ; 
                this.IdMaschera = SP.IdMaschera ;
                this.PathCornice = SP.PathCornice;
                this.PathMaschera = SP.PathMaschera ;
                this.IsSelected = false;
            }
            else if (SP.IdGrafica > 0 || SP.IdMaschera > 0)
            {
                this.EliminaEffetto("", FxTool.DataModel.TagFxFamiglia.Nessuna_Forme);
                this.IdGrafica = SP.IdGrafica ;
                this.IdMaschera = SP.IdMaschera ;
                this.PathCornice = SP.PathCornice;
                this.PathMaschera = SP.PathMaschera;
            }
            else
            {
                if (this.IdGrafica > 0)
                {
                    CorniceAttiva = false;
                }
                this.IdGrafica = 0;
                this.IdMaschera = 0;
                this.PathCornice = "";
                this.PathMaschera  = "";

            }

            // The ids are assigned again after SetDataEffectFromHS, so whenever SP has a graphic
            // or mask, SP's values are the final ones even if the effect call changed them.
            this.SetDataEffectFromHS(SP);


            if (SP.IdGrafica > 0 || SP.IdMaschera > 0)
            {
                this.IdGrafica = SP.IdGrafica;
                this.IdMaschera = SP.IdMaschera;
                this.PathCornice = SP.PathCornice;
                this.PathMaschera = SP.PathMaschera;
                if (SP.IdGrafica > 0)
                {
                    // The frame overlay is made visible only for a positive IdGrafica. A mask
                    // alone does not show it.
                    CorniceUp.Visibility = System.Windows.Visibility.Visible ;
                }

            }
            // The placeholder's outer border is hidden while this element covers it.
            SP.ShowExternalBorder(System.Windows.Visibility.Collapsed);
            this.NomeSegnaposto = SP.Name;
            // When the placeholder's ZIndex property is zero or negative, the element goes 10300
            // above the placeholder's attached Canvas.ZIndex; otherwise it takes SP.ZIndex as is.
            // For example, SP.ZIndex 0 with a Canvas ZIndex of 5 gives 10305.
            if (SP.ZIndex <= 0)
            {
                Canvas.SetZIndex(this, Canvas.GetZIndex(SP) + 10300);
            }
            else
            {
                Canvas.SetZIndex(this, SP.ZIndex);
            }
            // The border is built only when SP names a border colour. Thickness and corner radii
            // are scaled by 9.6 / 2.54 (about 3.78), so a value of 2 becomes about 7.56. The image
            // margin is copied from SP unscaled.
            if (string.IsNullOrEmpty(SP.ColoreBordo) == false)
            {
                Thickness thickness = new Thickness(SP.ThicknessBorder.Left / 2.54 * 9.6, SP.ThicknessBorder.Top / 2.54 * 9.6, SP.ThicknessBorder.Right / 2.54 * 9.6, SP.ThicknessBorder.Bottom / 2.54 * 9.6);
                CornerRadius cornerRadius = new CornerRadius(SP.CornerRadiusBorder.TopLeft / 2.54 * 9.6, SP.CornerRadiusBorder.TopRight / 2.54 * 9.6, SP.CornerRadiusBorder.BottomRight / 2.54 * 9.6, SP.CornerRadiusBorder.BottomLeft / 2.54 * 9.6);
                this.CreaBordo(thickness, cornerRadius, SP.BrushBorder);
                this.GetElementoImage().Margin = SP.MarginBorder;
                CorniceAttiva = true;
            }



            this.DirtySource(false );


            // The swap image is hidden whenever a shape is set, whichever branch set it.
            if (this.Forma != "")
            {
                this.GetImgSwap().Visibility = Visibility.Collapsed;
            }



        }


        /// <summary>
        /// Builds a new element with SP's position, size and angle. It then starts a zero-length
        /// storyboard that animates Angle from 0 to SP.Angle. With the default HoldEnd fill, the
        /// animated value stays in effect after the storyboard completes.
        /// </summary>
        public static ZentazoElement CreaFromSegnaPosto(ZentazoSegnaPosto SP)
        {
            ZentazoElement he = new ZentazoElement();

            he.Position = SP.Position;
            he.WidthContent = SP.Width;
            he.HeightContent = SP.Height;
            he.Angle = SP.Angle;

            Storyboard b = new Storyboard();
            DoubleAnimation d = new DoubleAnimation();
            d.Duration= TimeSpan.FromSeconds(0);
            d.From = 0;
            d.To = he.Angle;
            Storyboard.SetTargetProperty(d, new PropertyPath("Angle"));
            b.Children.Add(d);
            he.BeginStoryboard(b);
            return he;

        }

        /// <summary>
        /// Moves every selected element by value units in the arrow key's direction and
        /// reclassifies each one's cut risk. The early returns check this element's lock and type,
        /// not each item's. Any key other than an arrow returns in the switch without moving
        /// anything.
        /// </summary>
        public void Sposta(Key k, int value = 1)
        {
            double x = 0, y = 0;
            if (this.LockLayout == LockType.Inner ) return;
            if (this.TypeElement == ZentazoElementType.TextPathTitle) return;
            if (k == Key.Up | k == Key.Down | k == Key.Left | k == Key.Right)
            {
                // For arrow keys the key timer is stopped and the grid is turned on. showgriglia
                // records that this element switched the grid on.
                this.timekey.Stop();
                if (!this.Manager.ShowGriglia)
                {
                    this.showgriglia = true;
                    this.Manager.ShowGriglia = true;
                     
                }
            }
            switch (k)
            {
               case Key.Left :
                    x = value * -1;
                    break;
                case  Key.Right :
                    x = value;
                    break;
                case  Key.Up :
                    y = value * -1;
                    break;
                case Key.Down:
                    y = value;
                    break;
                default:
                    return;
            }
            foreach (ZentazoElement item in this.Manager.SelectedElement)
            {
                item.Position = new Point(item.Position.X + x, item.Position.Y + y);
                item.TaglioMargini = TypeTaglio.None ; 
                Point p1 = new Point(item.Position.X , item.Position.Y  );
                // Only the top-left and bottom-right corners are tested. The red area is checked
                // last, so it overrides green: a shape inside green but with its bottom-right
                // corner outside red ends as Sicuro.
                if (Manager.AreaInnerVerde.Contains(p1) == false)
                {
                    item.TaglioMargini = TypeTaglio.Probabile;
                }
                if (Manager.AreaInnerVerde.Contains(new Point (p1.X + item.WidthContent, p1 .Y + item.HeightContent)) == false)
                {
                    item.TaglioMargini = TypeTaglio.Probabile;
                }
            
                if (Manager.AreaInnerRossa.Contains(p1) == false)
                {
                    item.TaglioMargini = TypeTaglio.Sicuro ;
                }
                if (Manager.AreaInnerRossa.Contains(new Point(p1.X + item.WidthContent, p1.Y + item.HeightContent)) == false)
                {
                    item.TaglioMargini = TypeTaglio.Sicuro ;
                }
                // ShowInfo loops over the whole selection itself, so every selected element is
                // refreshed once per item moved.
                this.ShowInfo(true );
            }



            this.Manager.Modified = true;
            // Every move marks the manager modified and sets LastIDFinalize to -100.
            this.Manager.LastIDFinalize = -100;
        }
        /// <summary>
        /// Refreshes the overlays of every selected element: the position and rotation tag, the
        /// size label, the quality badge, the cut warning and the command buttons. visibile is
        /// shared across the loop and is never set back to true. Once one element fails a check,
        /// the labels stay hidden for that element and for every later one.
        /// </summary>
        public void ShowInfo(bool visibile = true)
        {

            foreach (ZentazoElement item in this.Manager.SelectedElement)
            {
                if (!item.IsHitTestVisible ) visibile = false;
                if (item.IsFotoActionSfondo ) visibile = false;
                if (item.IsFotoFaceOff ) visibile = false;
                if (item.Forma !="") visibile = false;
                // The on-screen size is the content size times ZoomFactor. Content 100 wide at
                // zoom 0.5 is 50, which is under 60 and hides the labels.
                if ((double)item.WidthContent * this.Manager.ZoomFactor < 60)
                {
                    visibile = false;
                }

                if ((double)item.HeightContent * this.Manager.ZoomFactor < 60)
                {
                    visibile = false;
                }
                // The command panel is kept inside the parent canvas only for unrotated elements.
                if (item.Angle == 0) 
                {
                    // A double that is not equal to itself is NaN, so a NaN coordinate is reset to
                    // 0.
                    if (item.Position.X != item.Position.X  ) item.Position = new Point(0, item.Position.Y );
                    if (item.Position.Y != item.Position.Y  ) item.Position = new Point(item.Position.X ,0);
                    
                
                    // The margins are divided by the zoom so they scale inversely with it. At zoom
                    // 2, the top margin is 1.5 and the right margin is -11.
                    item.brdUp.STCOMMAND.Margin = new Thickness(0, 3d / this.Manager.ZoomFactor, -22d / this.Manager.ZoomFactor, 0);


                    // Shifts the panel left by how far the element's right edge passes the canvas
                    // width. A right edge at 1050 on a 1000-wide canvas moves it 50 to the left.
                    if (item.Position.X + item.WidthContent + item.brdUp.STCOMMAND.ActualWidth > this.Manager.CVSParent.ActualWidth)
                    {
                        double x1 = item.Position.X + item.WidthContent - (this.Manager.CVSParent.ActualWidth);
                        item.brdUp.STCOMMAND.Margin = new Thickness(-x1, item.brdUp.STCOMMAND.Margin.Top, x1, item.brdUp.STCOMMAND.Margin.Bottom);
                    }
                    // This condition reduces to Position.X + WidthContent < 0, which means the
                    // element lies wholly past the left edge. The right margin is then extended by
                    // that distance.
                    if ((item.Position.X  + item.WidthContent + item.brdUp.STCOMMAND.ActualWidth) < item.brdUp.STCOMMAND.ActualWidth)
                    {
                        double x2 = item.brdUp.STCOMMAND.ActualWidth - (item.Position.X + item.WidthContent);
                        item.brdUp.STCOMMAND.Margin = new Thickness(0, item.brdUp.STCOMMAND.Margin.Top, -x2, item.brdUp.STCOMMAND.Margin.Bottom);
                    }
                    // This condition reduces to Position.Y < 0, and y1 equals -Position.Y, so the
                    // panel is pushed down by exactly the overhang.
                    if ((item.Position.Y + item.brdUp.STCOMMAND.ActualHeight ) < item.brdUp.STCOMMAND.ActualHeight )
                    {
                        double y1 = item.brdUp.STCOMMAND.ActualHeight - (item.Position.Y +  item.brdUp.STCOMMAND.ActualHeight);
                        item.brdUp.STCOMMAND.Margin = new Thickness(item.brdUp.STCOMMAND.Margin.Left, y1, item.brdUp.STCOMMAND.Margin.Right, -y1);
                    }
                    // This pulls the panel up by the amount its bottom passes the canvas height.
                    if (item.Position.Y + item.brdUp.STCOMMAND.ActualHeight > this.Manager.CVSParent.ActualHeight)
                    {
                        double y2 = item.Position.Y + item.brdUp.STCOMMAND.ActualHeight - (this.Manager.CVSParent.ActualHeight);
                        item.brdUp.STCOMMAND.Margin = new Thickness(item.brdUp.STCOMMAND.Margin.Left,- y2, item.brdUp.STCOMMAND.Margin.Right ,  y2);
                    }
                    // For an element at or above the top edge, the buttons panel is pushed down by
                    // |Y| plus the quality badge height divided by the zoom.
                    if (item.Position.Y <= 0)
                    {
                        item.snpulsanti.Margin = new Thickness(0, Math.Abs(item.Position.Y) + item.snpulsanti.brdQuality.ActualHeight / this.Manager.ZoomFactor, 0, 0);
                    }
                
                 

                }
                // The position is converted as px / DPIBase * 2.54 and labelled cm; at a DPIBase
                // of 300, 300 px reads 2.5 cm. The angle comes from this element, not from item,
                // and a negative angle is shown as 360 plus the angle, so -30 reads 330°.
                item.brdUp.TXTXY.Tag = "x: " + Math.Round((item.Position.X / this.DPIBase * 2.54), 1).ToString("N1") + " cm" + "; " + "y: " + Math.Round(item.Position.Y / this.DPIBase * 2.54, 1).ToString("N1") + " cm" + " - Rotazione: " + (this.Angolo < 0 ? (360 + this.Angolo).ToString("N0") : this.Angolo.ToString("N0")) + "°";

                // The size label uses grid.Width and grid.Height with the same conversion. Hit
                // testing is disabled on both labels.
                item.brdUp.TXTXY.IsHitTestVisible = false;
                ((TextBlock)((Border)item.TXTWH.Child).Child).Text = "L: " + Math.Round((double)item.grid.Width / this.DPIBase * 2.54, 1).ToString("N1") + " cm" + "; " + "H: " + Math.Round((double)item.grid.Height / this.DPIBase * 2.54, 1).ToString("N1") + " cm";
                ((Border)item.TXTWH.Child).Child.IsHitTestVisible = false;

                // The quality badge is collapsed here and made visible again further down for
                // hit-testable items. Only Foto and FotoText elements get a quality value.
                item.snpulsanti.brdQuality.Visibility = System.Windows.Visibility.Collapsed;
                if (item.TypeElement == ZentazoElementType.Foto ||  item.TypeElement ==ZentazoElementType.FotoText  )
                {
                    item.snpulsanti.SetQuality(item.VerificaQuality);
                }

                // This check and the one at the end of the loop read this element's PathSource,
                // not item's. The badge is collapsed when the path equals template.jpg in the
                // application folder.
                if (this.snpulsanti.brdQuality.Visibility == System.Windows.Visibility.Visible)
                    this.snpulsanti.brdQuality.Visibility = (this.PathSource == System.IO.Path.Combine(CommonData.ZentazoPath.ApplicationPath, "template.jpg") ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);

                if (visibile == false)
                {
                    item.brdUp.TXTXY.Visibility =
                    item.TXTWH.Visibility = System.Windows.Visibility.Collapsed;

                }
                else
                {
                    item.brdUp.TXTXY.Visibility =
                   item.TXTWH.Visibility = System.Windows.Visibility.Visible;
                }
                // TestTaglioMargini recomputes TaglioMargini before the indicator style is chosen:
                // Probabile uses the ActiveTaglio style and Sicuro uses ActiveTaglioRed.
                TestTaglioMargini(item);
                if (item.TaglioMargini == TypeTaglio.None )
                {
                    item.TTaglio.Visibility = System.Windows.Visibility.Collapsed ;
                }
                else
                {
                    if (item.TaglioMargini == TypeTaglio.Probabile )
                    {
                        item.TTaglio.Style = (Style)this.brdUp.FindResource("ActiveTaglio");
                    }
                    else
                    {
                        item.TTaglio.Style = (Style)this.brdUp.FindResource("ActiveTaglioRed");
                    }
                    item.TTaglio.Visibility = System.Windows.Visibility.Visible;
                }
                // In theme composition, or for face-off photos, the cut and lock indicators are
                // hidden. The reset button is hidden only when there is no graphic and no mask.
                if (ElementManager.IsTemaComposition || item.IsFotoFaceOff )
                {
                    item.TTaglio.Visibility = System.Windows.Visibility.Collapsed;
                    item.brdUp.TStcLay.Visibility = System.Windows.Visibility.Collapsed;
                    if (item.IdGrafica == 0 && item.IdMaschera == 0)
                    {
                        item.brdUp.TFxReset.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                
                // Order matters here: a hit-testable item first shows the badge, and a
                // background-action or face-off item then hides it again.
                if (item.IsHitTestVisible)
                {
                    item.snpulsanti.brdQuality.Visibility = System.Windows.Visibility.Visible;
                }
                if (item.IsFotoActionSfondo || item.IsFotoFaceOff)
                {
                    item.snpulsanti.brdQuality.Visibility = System.Windows.Visibility.Collapsed ;
                }
                // For a face-off element, this element's context menu and its corner and rotation
                // handles are removed, and the item's delete and options buttons are hidden.
                if (this.IsFotoFaceOff )
                {
                    brdUp.ContextMenu = null;


                    this.TTopLeft.Visibility = System.Windows.Visibility.Collapsed ;
                    this.TTopRight.Visibility = System.Windows.Visibility.Collapsed;
                    this.TBottomLeft.Visibility = System.Windows.Visibility.Collapsed;
                    this.TBottomRight.Visibility = System.Windows.Visibility.Collapsed;
                    this.TRotazione.Visibility = System.Windows.Visibility.Collapsed;
                    item.brdUp.TCestino.Visibility = System.Windows.Visibility.Collapsed;
                    item.brdUp.TOpzioni.Visibility = System.Windows.Visibility.Collapsed;

                }
                // In design composition, Foto items hide this element's handles and the item's
                // options button.
                if  (ElementManager.IsDesignComposition && item.TypeElement ==ZentazoElementType.Foto )
                {
                    this.TTopLeft.Visibility = System.Windows.Visibility.Collapsed;
                    this.TTopRight.Visibility = System.Windows.Visibility.Collapsed;
                    this.TBottomLeft.Visibility = System.Windows.Visibility.Collapsed;
                    this.TBottomRight.Visibility = System.Windows.Visibility.Collapsed;
                    this.TRotazione.Visibility = System.Windows.Visibility.Collapsed;
                    item.brdUp.TOpzioni.Visibility = System.Windows.Visibility.Collapsed ;
                }
                if (this.snpulsanti.brdQuality.Visibility == System.Windows.Visibility.Visible)
                    this.snpulsanti.brdQuality.Visibility = (this.PathSource == System.IO.Path.Combine(CommonData.ZentazoPath.ApplicationPath, "template.jpg") ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);


            }





                     





        }

        
        /// <summary>
        /// Grows or shrinks the grid of every selected element while keeping this element's ratio.
        /// Left and Right change the width by value and the height by value / ratio; Up and Down
        /// change the height by value and the width by value * ratio. With ratio 1.5, Right with
        /// value 3 adds 3 to the width and 2 to the height.
        /// </summary>
        public void Ridimensiona(Key k, int value = 1)
        {
            if (this.TypeElement == ZentazoElementType.TextPathTitle) return;
            double dX = 0, dY = 0;
            switch (k)
            {
                case Key.Left:
                    dX = value * -1;
                    dY = dX;
                    // When ratio is 0, the two deltas stay equal and the ratio is not kept.
                    if (this.ratio != 0)
                    {
                        dY = dY / ratio;
                    }
                    
                    break;
                case Key.Right:
                    dX = value;
                    dY = dX;
                    if (this.ratio != 0)
                    {
                        dY = dY / ratio;

                    }
                    break;
                case Key.Up:
                    dY = value * -1;
                    dX = dY ;
                    if (this.ratio != 0)
                    {
                        dX = dX * ratio;
                    }
                    break;
                case Key.Down:
                    dY = value;
                    dX = dY ;
                    if (this.ratio != 0)
                    {
                        dX = dX * ratio;
                    }
                    
                    break;
                default:
                    return;
            }
            foreach (ZentazoElement item in this.Manager.SelectedElement)
            {
                
                // The same deltas are applied to every selected item, whatever its own ratio. A
                // grid with Auto (NaN) size stays NaN after the addition.
                item.grid.Width += dX ;
                item.grid.Height += dY ;

               

            }

            // Marks both the manager and this element modified, and sets LastIDFinalize to -100 in
            // the same way as Sposta.
            this.Manager.AttivaDirty();
            this.Manager.Modified = true;
            this.Modified = true;
            this.Manager.LastIDFinalize = -100;
        }
        /// <summary>
        /// Locking turns hit testing off so the element ignores the mouse, and unlocking turns it
        /// back on. Unlocking therefore also overrides any IsHitTestVisible value set elsewhere.
        /// </summary>
        public bool Bloccato
        {
            get
            {
                return bloccato;
            }
            set
            {
                this.bloccato = value;
                if (bloccato == true)
                {
                    this.IsHitTestVisible = false;
                }
                else
                {
                    this.IsHitTestVisible = true;
                }
            }
        }
        public static Geometry GetRoundRectangle(Rect baseRect, Thickness thickness, CornerRadius cornerRadius)
        {

            // Adjust cornerRadius to more closely match the apparance if the "outline" drawing was 
            // done via StrokeThickness around the path with PenLineJoin.Round
            // instead of inserting arcs of radius cornerRadius[n].
            // Basically we subtract half of the aryThickness from the corner radius or 
            // make it zero if that made it negative (sharp corner).
            if (cornerRadius.TopLeft < double.Epsilon)
                cornerRadius.TopLeft = 0;
            // Radii below double.Epsilon, including negative ones, are treated as sharp corners.
            if (cornerRadius.TopRight < double.Epsilon)
                cornerRadius.TopRight = 0;
            if (cornerRadius.BottomLeft < double.Epsilon)
                cornerRadius.BottomLeft = 0;
            if (cornerRadius.BottomRight < double.Epsilon)
                cornerRadius.BottomRight = 0;
            // Half of each side thickness is taken, and tiny or negative values count as 0.
            double halfLeftThick = thickness.Left * 0.5;
            if (halfLeftThick < double.Epsilon)
                halfLeftThick = 0;
            double halfTopThick = thickness.Top * 0.5;
            if (halfTopThick < double.Epsilon)
                halfTopThick = 0;
            double halfRightThick = thickness.Right * 0.5;
            if (halfRightThick < double.Epsilon)
                halfRightThick = 0;
            double halfBottomThick = thickness.Bottom * 0.5;
            if (halfBottomThick < double.Epsilon)
                halfBottomThick = 0;

            // Each corner ellipse box is the radius less half the adjacent thickness, floored at
            // 0. A radius of 10 with a left thickness of 4 gives a width of 8.
            Rect TopLeftRect = new Rect(baseRect.Location.X, baseRect.Location.Y,
                Math.Max(0, cornerRadius.TopLeft - halfLeftThick),
                Math.Max(0, cornerRadius.TopLeft - halfRightThick));

            // When the radius exceeds half the thickness, the right-side boxes are placed so that
            // their right edge lands exactly on baseRect's right edge.
            Rect TopRightRect = new Rect(baseRect.Location.X + baseRect.Width - cornerRadius.TopRight + halfRightThick, baseRect.Location.Y,
                Math.Max(0, cornerRadius.TopRight - halfRightThick),
                Math.Max(0, cornerRadius.TopRight - halfTopThick) );

            Rect RightBottomRect = new Rect(baseRect.Location.X + baseRect.Width - cornerRadius.BottomRight + halfRightThick, baseRect.Location.Y + baseRect.Height - cornerRadius.BottomRight + halfBottomThick,
                Math.Max(0, cornerRadius.BottomRight - halfRightThick),
                Math.Max(0, cornerRadius.BottomRight - halfBottomThick));

            Rect BottomLeftRect = new Rect(baseRect.Location.X, baseRect.Location.Y + baseRect.Height - cornerRadius.BottomLeft + halfBottomThick,
                Math.Max(0, cornerRadius.BottomLeft - halfLeftThick),
                Math.Max(0, cornerRadius.BottomLeft - halfBottomThick) );

            // When the top corner boxes overlap, the base width is split in proportion to their
            // widths. Widths of 60 and 40 on a base 80 wide become 48 and 32.
            if (TopLeftRect.Right > TopRightRect.Left)
            {
                double leftTopWidth = TopLeftRect.Width / (TopLeftRect.Width + TopRightRect.Width) * baseRect.Width;

                TopLeftRect = new Rect(TopLeftRect.Location.X, TopLeftRect.Location.Y, leftTopWidth, TopLeftRect.Height);
                TopRightRect = new Rect(baseRect.Left + leftTopWidth, TopRightRect.Location.Y, Math.Max(0, baseRect.Width - leftTopWidth), TopRightRect.Height);
            }

            // The right side is treated the same way: overlapping boxes split the base height in
            // proportion to their heights.
            if (TopRightRect.Bottom > RightBottomRect.Top)
            {
                double rightTopHeight = TopRightRect.Height / (TopRightRect.Height + RightBottomRect.Height) * baseRect.Height;

                TopRightRect = new Rect(TopRightRect.Location.X, TopRightRect.Location.Y, TopRightRect.Width, rightTopHeight);
                RightBottomRect = new Rect(RightBottomRect.Location.X, baseRect.Top + rightTopHeight, RightBottomRect.Width, Math.Max(0.0, baseRect.Height - rightTopHeight));
            }

            // The bottom boxes share the base width in proportion to the bottom-left box's share.
            if (RightBottomRect.Left < BottomLeftRect.Right)
            {
                double bottomRightWidth = BottomLeftRect.Width / (BottomLeftRect.Width + RightBottomRect.Width) * baseRect.Width;
                BottomLeftRect = new Rect(BottomLeftRect.Location.X, BottomLeftRect.Location.Y, bottomRightWidth, BottomLeftRect.Height);
                RightBottomRect = new Rect(baseRect.Left + bottomRightWidth, RightBottomRect.Location.Y, Math.Max(0, baseRect.Width - bottomRightWidth), RightBottomRect.Height);
            }

            // The left boxes share the base height in proportion to the top-left box's share.
            if (BottomLeftRect.Top < TopLeftRect.Bottom)
            {
                double bottomLeftHeight = TopLeftRect.Height / (TopLeftRect.Height + BottomLeftRect.Height) * baseRect.Height;
                TopLeftRect = new Rect(TopLeftRect.Location.X, TopLeftRect.Location.Y, TopLeftRect.Width, bottomLeftHeight);
                BottomLeftRect = new Rect(BottomLeftRect.Location.X, baseRect.Top + bottomLeftHeight, BottomLeftRect.Width, Math.Max(0.0, baseRect.Height - bottomLeftHeight));
            }

            // The figure starts at the lower end of the top-left arc and runs clockwise, with arc,
            // line, arc and so on. It is filled and closed, so the last arc joins back to the
            // start, and each arc uses the small-arc option.
            StreamGeometry roundedRect = new StreamGeometry();
            using (StreamGeometryContext ctx = roundedRect.Open())
            {
                ctx.BeginFigure(TopLeftRect.BottomLeft, true, true);
                ctx.ArcTo(TopLeftRect.TopRight, TopLeftRect.Size, 0, false, SweepDirection.Clockwise, true, true);
                ctx.LineTo(TopRightRect.TopLeft, true, true);
                ctx.ArcTo(TopRightRect.BottomRight, TopRightRect.Size, 0, false, SweepDirection.Clockwise, true, true);
                ctx.LineTo(RightBottomRect.TopRight, true, true);
                ctx.ArcTo(RightBottomRect.BottomLeft, RightBottomRect.Size, 0, false, SweepDirection.Clockwise, true, true);
                ctx.LineTo(BottomLeftRect.BottomRight, true, true);
                ctx.ArcTo(BottomLeftRect.TopLeft, BottomLeftRect.Size, 0, false, SweepDirection.Clockwise, true, true);
            }
            return roundedRect;
        }
    }
}
