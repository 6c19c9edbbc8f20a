/*
 * Builds WPF Image elements from photo files and decorates them for layouts. CreateNewImage
 * decodes a whole photo at a reduced width, and CreateImageQuadrata first crops it to a square;
 * both then hand the bitmap to CreateImageInBox, which gives it explicit sizes and rotates it
 * about its centre. ApplicaBorder wraps such an Image in a Border, optionally with a mirrored copy
 * from ApplicaRiflesso. It also turns portrait frames and picks a warp shader from a list. The
 * list position is carried between calls inside the caller's StrSettingElement. The static GetWarp
 * methods return fixed preset warp effects.
 */
using ImageUtility;
using MultiFotoFXLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace MultiFotoFXLibrary.EffettiMF
{
    //EFFETTI E TRASFORMAZIONI SULLE IMMAGINI PER I LAYOUT
    public class ImagesNewBuild
    {
        private MFStaticFunction.StrINIT strINIT;

        public ImagesNewBuild(MFStaticFunction.StrINIT strInit)
        {
            strINIT = strInit;
        }

        /// <summary>
        /// Decodes the photo at item as a square crop at newWFoto pixels wide, then boxes and
        /// rotates it by angle. The file is opened once just to read its pixel dimensions, because
        /// the crop rectangle is computed from them. GetParteCentrale chooses a centred crop
        /// instead of one at the top-left corner.
        /// </summary>
        public Image CreateImageQuadrata(int contatore, string item, double angle, int newWFoto, bool GetParteCentrale)
        {
            BitmapImage bmpI = new BitmapImage(new Uri(item, UriKind.RelativeOrAbsolute));
            var rect = getRettangle(bmpI.PixelWidth, bmpI.PixelHeight, GetParteCentrale);
            BitmapImage bmp = CreateBitmapImage(item, newWFoto, rect);
            return CreateImageInBox(bmp, angle, newWFoto);
        }

        /// <summary>
        /// Same as the four-argument overload with an angle of 0.
        /// </summary>
        public Image CreateNewImage(int contatore, string item, int newWFoto)
        {

            return CreateNewImage(contatore, item, 0, newWFoto);

        }
        /// <summary>
        /// Decodes the whole photo at newWFoto pixels wide and places it in a square box of
        /// newWFoto pixels. The aspect ratio is kept because only the width is set. The result is
        /// rotated by angle.
        /// </summary>
        public Image CreateNewImage(int contatore, string item, double angle, int newWFoto)
        {

            BitmapImage bmp = CreateBitmapImage(item, newWFoto);
            return CreateImageInBox(bmp, angle, newWFoto);
        }
        /// <summary>
        /// Returns the largest square that fits the bitmap, with a side equal to the shorter edge;
        /// equal width and height counts as landscape and gives the same square. Example: 4000x3000
        /// gives side 3000, and centred startX = (4000 - 3000) / 2 = 500, so the rect is (500, 0,
        /// 3000, 3000). A 3000x4000 portrait gives (0, 500, 3000, 3000). Without GetParteCentrale
        /// both start at (0, 0).
        /// </summary>
        private Int32Rect getRettangle(int bmpW, int bmpH, bool GetParteCentrale)
        {
            int startX = 0;
            int startY = 0;
            Int32Rect rect;

            bool BmpIsLandscape = false;
            if (bmpH > bmpW)
                BmpIsLandscape = false;
            else
                BmpIsLandscape = true;

            int minSize = 0;
            if (BmpIsLandscape)
                minSize = bmpH;
            else
                minSize = bmpW;

            if (GetParteCentrale)
            {
                if (BmpIsLandscape)
                    startX = (bmpW - minSize) / 2;
                else
                    startY = (bmpH - minSize) / 2;

                rect = new Int32Rect(startX, startY, minSize, minSize);
            }
            else
                rect = new Int32Rect(startX, startY, minSize, minSize);
            return rect;
        }
        /// <summary>
        /// An all-zero rect has Width 0, which the overload below treats as no crop.
        /// </summary>
        private BitmapImage CreateBitmapImage(string item, int newWFoto)
        {
            return CreateBitmapImage(item, newWFoto, new Int32Rect(0, 0, 0, 0));
        }
        private BitmapImage CreateBitmapImage(string item, int newWFoto, Int32Rect rect)
        {
            //DEFINISCO UNA NUOVA BITMAP MENO PESANTE 
            BitmapImage bmp = new BitmapImage();
            // A BitmapImage only accepts these settings between BeginInit and EndInit, so every
            // setting goes in this block.
            bmp.BeginInit();
            // Decoding straight to this width keeps memory low for large photos. The height
            // follows the aspect ratio because DecodePixelHeight is left unset, and 0 keeps the
            // natural width.
            bmp.DecodePixelWidth = newWFoto;
            // DelayCreation defers decoding until the image is first needed, and
            // IgnoreColorProfile skips any embedded colour profile.
            bmp.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
            bmp.UriSource = new Uri(item, UriKind.RelativeOrAbsolute);
            // Crops only when a real rectangle was passed; a zero width means the whole image is
            // used.
            if (rect.Width > 0)
                bmp.SourceRect = rect;

            bmp.EndInit();
            // Freezing makes the bitmap immutable, so it can be shared and used from threads other
            // than the one that created it.
            bmp.Freeze();
            return bmp;
        }
        /// <summary>
        /// Width and Height come from ImageUtility.ImageGeometry.ScaleSizeF applied to the bitmap's
        /// pixel size with a square BoxPixel by BoxPixel box. This gives callers explicit sizes
        /// rather than ones measured at layout time, and later code derives margins and Border
        /// sizes from them.
        /// </summary>
        private Image CreateImageInBox(BitmapImage bmp, double angle, int BoxPixel)
        {
            System.Drawing.SizeF oldSize = new System.Drawing.Size();
            oldSize.Width = bmp.PixelWidth;
            oldSize.Height = bmp.PixelHeight;
            System.Drawing.SizeF newSize = ImageUtility.ImageGeometry.ScaleSizeF(oldSize, BoxPixel, BoxPixel, true);
            // The rotation is a RenderTransform about the centre, so the picture turns in place
            // without changing the space layout reserves for it.
            return new Image
            {
                Source = bmp,
                //METTO IMAGE WIDTH HEIGHT PER LA MAGGIOR RESA AL CREAZIONE FILE IMMAGINE FINALE
                Width = newSize.Width,
                Height = newSize.Height,

                Stretch = System.Windows.Media.Stretch.Uniform,
                RenderTransformOrigin = new System.Windows.Point(0.5, 0.5),

                RenderTransform = new RotateTransform(angle)

            };
        }
        /// <summary>
        /// Returns a vertical StackPanel holding imgActual with a faded mirror copy just below it.
        /// imgActual becomes a child of the new panel, so it must not already have a parent. Its
        /// Height must be set explicitly, as CreateImageInBox does, because the overlap is derived
        /// from it.
        /// </summary>
        public StackPanel ApplicaRiflesso(Image imgActual)
        {
            // The cast applies before the division, so integer division follows. Example: Height
            // 270 gives (int)-270 / 9 = -30, pulling the reflection 30 pixels up toward the photo.
            int rifMargin = (int)-imgActual.Height / 9;

            var stSrc = new StackPanel() { Children = { imgActual } };


            // A copy is needed because an element can have only one parent and imgActual is
            // already in stSrc. The XAML round trip gives the reflection its own object tree.
            var riflesso = imgActual.XamlClone<Image>(); //il metodo xamlclone dovrebbe duplicare l'oggetto passato senza far riferimento ad esso
            riflesso.Margin = new Thickness(0, rifMargin, 0, 0);
            riflesso.RenderTransformOrigin = new Point(.5, .5);
            ScaleTransform st = new ScaleTransform();
            // A negative ScaleY mirrors the copy vertically about its centre and shrinks it to 80%
            // of its height.
            st.ScaleY = -.8;
            riflesso.RenderTransform = st;

            // The mask runs from transparent at the top to black at the bottom in the copy's own
            // coordinates. The flip then turns it over, so the reflection fades out away from the
            // photo.
            LinearGradientBrush lgb = new LinearGradientBrush();
            lgb.EndPoint = new Point(.5, 1.0);
            lgb.StartPoint = new Point(.5, 0);
            lgb.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
            lgb.GradientStops.Add(new GradientStop(Colors.Black, 1));


            riflesso.OpacityMask = lgb;
            riflesso.Opacity = .9;

            // The white Border sits behind the 90%-opaque reflection, so the fade blends toward
            // white rather than whatever lies behind the panel.
            Border bord = new Border();
            bord.Background = new SolidColorBrush(Colors.White);
            bord.Child = riflesso;

            // Index 1 puts the reflection after the photo, which is below it in this vertically
            // stacked panel.
            stSrc.Children.Insert(1, bord);


            stSrc.HorizontalAlignment = HorizontalAlignment.Center;
            stSrc.VerticalAlignment = VerticalAlignment.Center;

            return stSrc;
        }

        /// <summary>
        /// Builds the same structure for a Grid, with three differences. The gradient stays fully
        /// transparent for its first 30%, and the reflection is 80% opaque. The backing Border is
        /// transparent, so whatever lies behind the panel shows through.
        /// </summary>
        public StackPanel ApplicaRiflesso(Grid gridActual)
        {
            // Here the division comes before the cast: Height 270 gives (int)-(30.0) = -30. The
            // Grid's Height therefore has to be set explicitly.
            int rifMargin = (int)-(gridActual.Height / 9);

            var stSrc = new StackPanel() { Children = { gridActual } };


            var riflesso = gridActual.XamlClone<Grid>(); //il metodo xamlclone dovrebbe duplicare l'oggetto passato senza far riferimento ad esso
            riflesso.Margin = new Thickness(0, rifMargin, 0, 0);
            riflesso.RenderTransformOrigin = new Point(.5, .5);
            ScaleTransform st = new ScaleTransform();
            st.ScaleY = -.8;
            riflesso.RenderTransform = st;

            LinearGradientBrush lgb = new LinearGradientBrush();
            lgb.EndPoint = new Point(.5, 1.0);
            lgb.StartPoint = new Point(.5, 0);
            lgb.GradientStops.Add(new GradientStop(Colors.Transparent, .3));
            lgb.GradientStops.Add(new GradientStop(Colors.Black, 1));


            riflesso.OpacityMask = lgb;
            riflesso.Opacity = .8;

            Border bord = new Border();
            bord.Background = new SolidColorBrush(Colors.Transparent);
            bord.Child = riflesso;

            stSrc.Children.Insert(1, bord);


            stSrc.HorizontalAlignment = HorizontalAlignment.Center;
            stSrc.VerticalAlignment = VerticalAlignment.Center;

            return stSrc;
        }

        /// <summary>
        /// Builds the Border that frames one photo in this order: styling, content, size, an extra
        /// turn for portrait frames, warp effect, then rotation. strSettingElement is passed by ref
        /// because the next warp position is written back into its nested strInfoWarpEffect struct.
        /// With a copy, that advance would be lost and every call would reuse the same warp.
        /// </summary>
        public Border ApplicaBorder(ref MFStaticFunction.StrSettingElement strSettingElement, Image imgActual, double rotazione)
        {
            Border imgBorder = new Border();
            // Styling is applied only when Applica is set; otherwise the Border keeps its
            // defaults.
            if (strSettingElement.strBorderEffectOnPhoto.Applica)
            {
                imgBorder.CornerRadius = new CornerRadius(strSettingElement.strBorderEffectOnPhoto.CornerRadius);
                imgBorder.BorderThickness = new System.Windows.Thickness(strSettingElement.strBorderEffectOnPhoto.Thickness);
                imgBorder.BorderBrush = strSettingElement.strBorderEffectOnPhoto.borderBrush;
                imgBorder.Padding = new Thickness(strSettingElement.strBorderEffectOnPhoto.Padding);
                imgBorder.Background = strSettingElement.strBorderEffectOnPhoto.Background;
            }


            // With ImageIsChild, the Image itself (or its reflection panel) becomes the content.
            // Otherwise only its Source is painted as the Border's Background, replacing any
            // Background set above.
            if (strSettingElement.strBorderEffectOnPhoto.ImageIsChild)
            {
                if (strSettingElement.ApplicaRiflessoIMG)
                    imgBorder.Child = ApplicaRiflesso(imgActual);
                else
                    imgBorder.Child = imgActual;
            }

            else
                imgBorder.Background = new ImageBrush(imgActual.Source);

            imgBorder.Width = imgActual.Width;
            imgBorder.Height = imgActual.Height;

            double BorTemp = 0;
            // A frame narrower than it is tall gets an extra 90 degrees; for example, rotazione 5
            // on a 200x300 frame becomes 95. BorTemp also tells the warp step below whether to
            // remap the warp values.
            if (strSettingElement.StendiLeVerticali)
            {
                if (imgBorder.Width < imgBorder.Height)
                {
                    BorTemp = 90;
                }
            }

            rotazione += BorTemp;


            MFStaticFunction.IsNumberPair(strSettingElement.ContatoreFoto);
            // True when a row holds an even number of photos; only the alternating warp rule reads
            // it.
            bool CambioRigaPari = MFStaticFunction.IsNumberPair(strSettingElement.NumFotoXRiga);
            WarpShaderLibrary.WarpEffect actualwarp1 = null;

            // This step is skipped when no list is set. The list must be non-empty and indexActual
            // must be in range on entry, or the indexing throws.
            if (strSettingElement.strInfoWarpEffect.ListWarpEffect != null)
            {
                var countElement = strSettingElement.strInfoWarpEffect.ListWarpEffect.Count;
                int indexActual = strSettingElement.strInfoWarpEffect.indexActual;
                // tagAlternato uses the warp at the current position and then advances by one,
                // wrapping to 0. At a row change with an even count per row it first steps back
                // one, so consecutive rows start on different warps. Example: with list [A, B] and
                // two per row, row 1 uses A then B and leaves the index at 0; row 2 steps back to
                // 1 and gives B then A.
                if (strSettingElement.strInfoWarpEffect.tagRegolaCambioWarp == MFStaticFunction.TagRegolaCambioWarp.tagAlternato)
                {
                    if (CambioRigaPari && strSettingElement.CambioRiga)
                    {
                        indexActual -= 1;
                        if (indexActual < 0)
                            indexActual = countElement - 1;
                    }

                    actualwarp1 = strSettingElement.strInfoWarpEffect.ListWarpEffect[indexActual];

                    indexActual += 1;
                    if (indexActual >= countElement)
                        indexActual = 0;
                }

                else if (strSettingElement.strInfoWarpEffect.tagRegolaCambioWarp == MFStaticFunction.TagRegolaCambioWarp.tagCambioRiga)
                {
                    // tagCambioRiga advances only when a new row starts, so every photo in a row
                    // shares one warp; after the last entry it wraps to 0.
                    if (strSettingElement.CambioRiga)
                    {
                        indexActual += 1;
                        if (indexActual >= countElement)
                            indexActual = 0;
                    }

                    actualwarp1 = strSettingElement.strInfoWarpEffect.ListWarpEffect[indexActual];
                }
                // Stores the position so the next call continues from it.
                strSettingElement.strInfoWarpEffect.indexActual = indexActual;
            }//end if (strSettingElement.strInfoWarpEffect.ListWarpEffect != null)


            if (actualwarp1 != null)
            {
                // An unturned frame uses the list's own effect instance. A frame turned by 90
                // degrees gets a new remapped copy from RotateWarp, which leaves the list entry
                // unchanged.
                if (BorTemp == 0)

                    imgBorder.Effect = actualwarp1;

                else
                {

                    imgBorder.Effect = RotateWarp(actualwarp1);
                }

            }

            // RenderTransform turns the drawn Border without changing the space layout gives it,
            // so neighbours may overlap it. LayoutTransform is applied before layout, so the
            // Border's slot grows to the rotated bounds.
            if (strSettingElement.strBorderEffectOnPhoto.tagRotateTransform == MFStaticFunction.TagRotateTransform.tagRenderTransform)
            {
                imgBorder.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                imgBorder.RenderTransform = new RotateTransform(rotazione);
            }
            else if (strSettingElement.strBorderEffectOnPhoto.tagRotateTransform == MFStaticFunction.TagRotateTransform.tagLayoutTransform)
            {
                imgBorder.LayoutTransform = new RotateTransform(rotazione);
            }
            return imgBorder;
        }//End Function

        //funzione per modificare sopra sotto sinistra destra del warp effect
        private WarpShaderLibrary.WarpEffect RotateWarp(WarpShaderLibrary.WarpEffect actualWarp)
        {
            // Builds a new effect in which the U and L groups trade values, and so do the D and R
            // groups, each shifted by one index. L1..L4 take U2, U3, U4, U1, and U1..U4 take L2,
            // L3, L4, L1. R1..R4 take D4, D1, D2, D3, and D1..D4 take R4, R1, R2, R3.
            WarpShaderLibrary.WarpEffect warpEffectRotate = new WarpShaderLibrary.WarpEffect();
            warpEffectRotate.L1 = actualWarp.U2;
            warpEffectRotate.L2 = actualWarp.U3;
            warpEffectRotate.L3 = actualWarp.U4;
            warpEffectRotate.L4 = actualWarp.U1;
            warpEffectRotate.R4 = actualWarp.D3;
            warpEffectRotate.R3 = actualWarp.D2;
            warpEffectRotate.R2 = actualWarp.D1;
            warpEffectRotate.R1 = actualWarp.D4;
            warpEffectRotate.U1 = actualWarp.L2;
            warpEffectRotate.U2 = actualWarp.L3;
            warpEffectRotate.U3 = actualWarp.L4;
            warpEffectRotate.U4 = actualWarp.L1;
            warpEffectRotate.D4 = actualWarp.R3;
            warpEffectRotate.D3 = actualWarp.R2;
            warpEffectRotate.D2 = actualWarp.R1;
            warpEffectRotate.D1 = actualWarp.R4;
            return warpEffectRotate;
        }

        /// <summary>
        /// Each GetWarp method returns a new WarpEffect, so every caller gets its own instance. In
        /// this preset and all the ones below, every value lies between 0 and 1.
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpBandiera()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = 0d;//OK
            warpEffectActual.U2 = .2d;//OK
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .2d;//OK
            warpEffectActual.D4 = 1d;//OK
            warpEffectActual.D3 = .8d;//OK
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .8d;//OK
            warpEffectActual.L1 = 0d;
            warpEffectActual.L2 = 0d;
            warpEffectActual.L3 = 0d;
            warpEffectActual.L4 = 0d;
            warpEffectActual.R4 = 1d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;
            warpEffectActual.R1 = 1d;
            return warpEffectActual;
        }

        /// <summary>
        /// Has the same layout as GetWarpBandiera, with .05 and .95 where that one uses .2 and .8.
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpFluttua()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = 0d;//OK
            warpEffectActual.U2 = .05d;//OK
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .05d;//OK
            warpEffectActual.D4 = 1d;//OK
            warpEffectActual.D3 = .95d;//OK
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .95d;//OK
            warpEffectActual.L1 = 0d;
            warpEffectActual.L2 = 0d;
            warpEffectActual.L3 = 0d;
            warpEffectActual.L4 = 0d;
            warpEffectActual.R4 = 1d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;
            warpEffectActual.R1 = 1d;
            return warpEffectActual;
        }

        /// <summary>
        /// In this preset L1..L4 equal U1..U4, and R1..R4 equal D1..D4.
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpCerhio()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = .5d;//OK
            warpEffectActual.U2 = 0d;
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .5d;//OK
            warpEffectActual.D4 = .5d;//OK
            warpEffectActual.D3 = 1d;
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .5d;//OK
            warpEffectActual.L1 = .5d;
            warpEffectActual.L2 = 0d;//OK
            warpEffectActual.L3 = 0d;//OK
            warpEffectActual.L4 = .5d;
            warpEffectActual.R4 = .5d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;//OK
            warpEffectActual.R1 = .5d;
            return warpEffectActual;
        }

        /// <summary>
        /// Differs from GetWarpCerhio only in D1 and D4, which are .9 instead of .5.
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpGocciaSU()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = .5d;
            warpEffectActual.U2 = 0d;//OK
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .5d;
            warpEffectActual.D4 = .9d;//OK
            warpEffectActual.D3 = 1d;
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .9d;//OK
            warpEffectActual.L1 = .5d;
            warpEffectActual.L2 = 0d;//OK
            warpEffectActual.L3 = 0d;//OK
            warpEffectActual.L4 = .5d;
            warpEffectActual.R4 = .5d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;//OK
            warpEffectActual.R1 = .5d;
            return warpEffectActual;
        }
        /// <summary>
        /// Differs from GetWarpCerhio only in U1 and U4, which are .1 instead of .5.
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpGocciaGIU()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = .1d;//OK
            warpEffectActual.U2 = 0d;//OK
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .1d;//OK
            warpEffectActual.D4 = .5d;//OK
            warpEffectActual.D3 = 1d;
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .5d;//OK
            warpEffectActual.L1 = .5d;
            warpEffectActual.L2 = 0d;//OK
            warpEffectActual.L3 = 0d;//OK
            warpEffectActual.L4 = .5d;
            warpEffectActual.R4 = .5d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;//OK
            warpEffectActual.R1 = .5d;
            return warpEffectActual;
        }

        /// <summary>
        /// Differs from GetWarpConvesso only in L1 and L4 (.1 instead of 0) and in R1 and R4 (.9
        /// instead of 1).
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpPenta()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = .1d;//OK
            warpEffectActual.U2 = 0d;//OK
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .1d;//OK
            warpEffectActual.D4 = .9d;//OK
            warpEffectActual.D3 = 1d;
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .9d;//OK
            warpEffectActual.L1 = .1d;
            warpEffectActual.L2 = 0d;//OK
            warpEffectActual.L3 = 0d;//OK
            warpEffectActual.L4 = .1d;
            warpEffectActual.R4 = .9d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;//OK
            warpEffectActual.R1 = .9d;
            return warpEffectActual;
        }

        public static WarpShaderLibrary.WarpEffect GetWarpConvesso()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = .1d;//OK
            warpEffectActual.U2 = 0d;//OK
            warpEffectActual.U3 = 0d;//OK
            warpEffectActual.U4 = .1d;//OK
            warpEffectActual.D4 = .9d;//OK
            warpEffectActual.D3 = 1d;
            warpEffectActual.D2 = 1d;//OK
            warpEffectActual.D1 = .9d;//OK
            warpEffectActual.L1 = 0d;
            warpEffectActual.L2 = 0d;
            warpEffectActual.L3 = 0d;
            warpEffectActual.L4 = 0d;
            warpEffectActual.R4 = 1d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;
            warpEffectActual.R1 = 1d;
            return warpEffectActual;
        }

        /// <summary>
        /// Shares every L and R value with GetWarpConvesso. The two differ only in U2 and U3 (.2
        /// here, 0 there) and in D2 and D3 (.8 here, 1 there).
        /// </summary>
        public static WarpShaderLibrary.WarpEffect GetWarpConcavo()
        {
            WarpShaderLibrary.WarpEffect warpEffectActual = new WarpShaderLibrary.WarpEffect();
            warpEffectActual.U1 = .1d;//OK
            warpEffectActual.U2 = .2d;//OK
            warpEffectActual.U3 = .2d;//OK
            warpEffectActual.U4 = .1d;//OK
            warpEffectActual.D4 = .9d;//OK
            warpEffectActual.D3 = .8d;//OK
            warpEffectActual.D2 = .8d;//OK
            warpEffectActual.D1 = .9d;//OK
            warpEffectActual.L1 = 0d;
            warpEffectActual.L2 = 0d;
            warpEffectActual.L3 = 0d;
            warpEffectActual.L4 = 0d;
            warpEffectActual.R4 = 1d;
            warpEffectActual.R3 = 1d;
            warpEffectActual.R2 = 1d;
            warpEffectActual.R1 = 1d;
            return warpEffectActual;
        }

    }//End ImagesNewBuild
}//End namespace
