/*
 * Renders a word as a repeating lettering image, sized in centimetres at 300 dpi, and wraps it in
 * a Pattern. CreaPattern checks the input, converts the size to pixels, reshapes the text for the
 * chosen layout and hands it to one of five renderers. Each renderer gets a font through getFont
 * and shrinks it until an "M" fits a 118-pixel cell. It then fills the background and draws
 * characters cell by cell, either straight onto the bitmap or onto a tile that a TextureBrush
 * repeats. getFont also sets the upperCase flag that the drawing calls read, so the font must be
 * fetched before any text is drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO.Compression;
using System.Linq;


namespace PatternGenerator
{
    public class Generator
{
        /// <summary>
        /// Read by every renderer when drawing. Characters are upper-cased unless the last getFont
        /// call chose Allura, which sets this to false.
        /// </summary>
        bool upperCase = true;


        /// <summary>
        /// Embedded font families. Each is loaded from resources on first request and reused by
        /// later calls on the same Generator instance.
        /// </summary>
        FontFamily fontFamilyAudiowide = null;
        FontFamily fontFamilyAutoreOne = null;
        FontFamily fontFamilySpecialElite = null;
        FontFamily fontFamilyRumRaisan = null;
        FontFamily fontFamilyAllura = null;

        /// <summary>
        /// Keeps every private collection alive: a FontFamily taken from one stops working once
        /// the collection is finalized.
        /// </summary>
        static readonly List<PrivateFontCollection> fontCollections = new List<PrivateFontCollection>();

        /// <summary>
        /// Il metodo carica i giusti stream per la scr=itura del font
        /// </summary>
        private static FontFamily LoadFonts(byte[] font, string name)
        {
            PrivateFontCollection pfc = new PrivateFontCollection();

            // AddMemoryFont needs the font bytes in unmanaged memory, so the managed array is
            // first copied into a COM task-memory block of the same length.
            IntPtr mem = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(font.Length);
            System.Runtime.InteropServices.Marshal.Copy(font, 0, mem, font.Length);
            pfc.AddMemoryFont(mem, font.Length);
            fontCollections.Add(pfc);


            // The family is looked up by name inside the private collection, so the name must
            // match the family name stored in the font data.
            return new FontFamily(name, pfc);
        }



        /// <summary>
        /// Il metodo genera un pattern in base alle caratteristiche richieste
        /// </summary>
        public Pattern CreaPattern(PatternTypes PatternType, string TextPattern, float WidthCM, float HeightCM, PatternBrushes Background = PatternBrushes.Bianco, PatternBrushes Foreground = PatternBrushes.Grigio, PatternFont Font = PatternFont.Arial, double Opacity = 1.0)
        {
            // Stato 1 with "OK" marks success. The branches below set Stato to -1 with an Italian
            // message when something fails.
            Pattern p = new Pattern();
            p.Stato = 1;
            p.Desstato = "OK";

            // Centimetres become pixels at 300 dpi: 10 cm gives 10 * 300 / 2.54 = 1181.1, which is
            // truncated to 1181 when passed to the renderers. From here on the parameters hold
            // pixel values.
            WidthCM = (float)((WidthCM * 300f) / 2.54);
            HeightCM = (float)((HeightCM * 300f) / 2.54);

            string strImgpattern = "";


            // The area check fails when the product of the pixel sizes is zero or negative. Both
            // this check and the blank-text check return null.
            if (WidthCM*HeightCM <= 0)
            {
                p.Stato = -1;
                p.Desstato = "Inserire larghezza e altezza in modo corretto";

                return null;
            }
            else if (TextPattern.Trim() == "")
            {
                p.Stato = -1;
                p.Desstato = "Inserire una parola nel campo testo";

                return null;
            }
            else
            {

                switch (PatternType)
                {
                    case PatternTypes.Linea:
                        // A trailing space separates repetitions of the word along a row, so
                        // "SOLE" becomes "SOLE ".
                        TextPattern = TextPattern.Trim() + " ";
                        p.ImageHightResolution = CreaPatternStandard(0, TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;

                    case PatternTypes.Space:
                        strImgpattern = "";
                        // Spaces are removed and one space is put after each character, so "LA
                        // LUNA" becomes "L A L U N A " and the letters sit one cell apart.
                        TextPattern = TextPattern.Replace(" ", "");
                        for (int i = 0; i < TextPattern.Trim().Length; i++)
                        {
                            strImgpattern += TextPattern[i] + " ";
                        }
                        TextPattern = strImgpattern.Trim() + " ";
                        p.ImageHightResolution = CreaPatternStandard(1, TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;

                    case PatternTypes.Onda:

                        // Onda and Rombi share one renderer. Mode 0 repeats the chevron tile as it
                        // is, and mode 1 flips alternate tiles vertically.
                        p.ImageHightResolution = CreaPatternScala(0, TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;
                    case PatternTypes.Rombi:
                        p.ImageHightResolution = CreaPatternScala(1, TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;
                    case PatternTypes.Circle:
                        strImgpattern = "";
                        // Only text shorter than five characters, spaces included, gets a space
                        // after each letter, so a short word takes more positions on the ring.
                        // Longer text is used unchanged.
                        if (TextPattern.Length < 5)
                        {
                            TextPattern = TextPattern.Replace(" ", "");
                            for (int i = 0; i < TextPattern.Trim().Length; i++)
                            {
                                strImgpattern += TextPattern[i] + " ";
                            }
                            TextPattern = strImgpattern.Trim() + " ";
                        }
                        p.ImageHightResolution = CreaPatternCircle(TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;
                    case PatternTypes.Diagonale:
                        // Diagonal layouts drop internal spaces and add one trailing space as the
                        // separator, so "LA LUNA" becomes "LALUNA ".
                        TextPattern = TextPattern.Replace(" ", "") + " ";
                        p.ImageHightResolution = CreaPattern45(0, TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;
                    case PatternTypes.DiagonaleFunny:
                        TextPattern = TextPattern.Replace(" ", "") + " ";
                        p.ImageHightResolution = CreaPatternFunny(0, TextPattern, (int)WidthCM, (int)HeightCM, Background, Foreground, Font, Opacity);
                        break;
                    default:
                        // For an unknown type, ImageHightResolution stays null and the Pattern is
                        // returned with Stato -1 and no NomePattern.
                        p.Stato = -1;
                        p.Desstato = "Scelta pattern non valida";
                        break;

                }

                if (p.Stato >= 0)
                {

                    // The name is the current tick count plus an extension.
                    // Pattern.ByteImageHightResolution reads that extension to choose PNG for a
                    // transparent background and JPEG otherwise.
                    p.NomePattern = DateTime.Now.Ticks.ToString() + (Background == PatternBrushes.Trasparente ? ".png" : ".jpg");
                }

                return p;
            }
        }


        /// <summary>
        /// Returns a system family by name, or an embedded family loaded once per instance. Any
        /// unlisted value falls back to Arial.
        /// </summary>
        private System.Drawing.FontFamily getFont(PatternFont Font)
        {
            // Resetting the flag on every call stops an earlier Allura request from leaving
            // letters in their own case for the next font.
            upperCase = true;
            switch (Font)
            {
                case PatternFont.Arial:
                    return new FontFamily("Arial");
                    
                case PatternFont.Comics:
                    return new FontFamily("Comic Sans MS");
                    
                case PatternFont.AutorOne:
                    // Embedded families are kept in the fields after the first load, so each one's
                    // font data is copied and registered only once per Generator.
                    if (fontFamilyAutoreOne == null)
                        fontFamilyAutoreOne = LoadFonts(Properties.Resources.AutourOne_Regular, "Autour One");

                    return fontFamilyAutoreOne;
                case PatternFont.Calibri:
                    return new FontFamily("Calibri");
                    
                case PatternFont.Courier:
                    return new FontFamily("Courier New");
                    
                case PatternFont.Audiowide:
                    if (fontFamilyAudiowide == null)
                        fontFamilyAudiowide = LoadFonts(Properties.Resources.Audiowide_Regular, "Audiowide");

                    return fontFamilyAudiowide;

                case PatternFont.SpecialElite:
                    if (fontFamilySpecialElite == null)
                        fontFamilySpecialElite = LoadFonts(Properties.Resources.SpecialElite_Regular, "Special Elite");
                    

                    return fontFamilySpecialElite;
                case PatternFont.RumRaisin:
                    if (fontFamilyRumRaisan == null)
                        fontFamilyRumRaisan = LoadFonts(Properties.Resources.RumRaisin_Regular , "Rum Raisin");
                    

                    return fontFamilyRumRaisan;
                case PatternFont.Allura:
                    // Allura is the only font whose letters are drawn in their own case instead of
                    // upper case.
                    upperCase = false;
                    if (fontFamilyAllura == null)
                        fontFamilyAllura = LoadFonts(Properties.Resources.Allura_Regular, "Allura");

                    return fontFamilyAllura;
                    
                default:
                    return new FontFamily("Arial");
                        
            }
        }


        

        /// <summary>
        /// Returns the palette brush, made translucent when Opacity is below 1.0.
        /// </summary>
        private System.Drawing.Brush getBrush(PatternBrushes brush,  double Opacity) {

            System.Drawing.Brush b = getBrush(brush);


            // Below 1.0, a new brush keeps the colour and sets alpha to 255 * Opacity, truncated,
            // so 0.5 gives 127. Values of 1.0 or more keep the opaque brush, and a negative value
            // makes FromArgb throw. The cast holds because every brush from the overload below is
            // a SolidBrush.
            if (Opacity<1.0)
                b = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb((int)(255.0 * Opacity), ((SolidBrush)b).Color));

            return b;
        }
        /// <summary>
        /// Maps each palette entry to a brush. Some entries use shared stock brushes from Brushes,
        /// the others get a new SolidBrush parsed from a hex colour, and any unlisted value gives
        /// white.
        /// </summary>
        private System.Drawing.Brush getBrush(PatternBrushes brush)
        {
            switch (brush)
            {
                case PatternBrushes.Bianco:
                    return System.Drawing.Brushes.White;
                    
                case PatternBrushes.Nero:
                    return System.Drawing.Brushes.Black;
                    
                case PatternBrushes.Rosso:
                    return System.Drawing.Brushes.Red;
                    
                case PatternBrushes.Verde:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#39B54A"));
                    
                case PatternBrushes.Blu:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#2E3192"));
                    
                case PatternBrushes.Giallo:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#FFED00"));
                    
                case PatternBrushes.Arancione:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#F7941D"));
                    
                case PatternBrushes.Rosa:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#FFD1DC"));
                    
                case PatternBrushes.Celeste:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#99CBFF"));
                    
                case PatternBrushes.Lampone:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#E30B5C"));
                    
                case PatternBrushes.Acquamarina:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#7FFFD4"));
                    
                case PatternBrushes.Grigio:
                    return System.Drawing.Brushes.LightGray;
                    
                case PatternBrushes.Oro:
                    return new System.Drawing.SolidBrush((Color)new ColorConverter().ConvertFromString("#FFD700"));
                    
                case PatternBrushes.Trasparente:
                    return System.Drawing.Brushes.Transparent;
                    
                default:
                    return System.Drawing.Brushes.White;
                    
            }
        }

        /// <summary>
        /// Draws the text straight onto the bitmap, one character per 118-pixel cell, on even rows
        /// only, so odd rows keep the background. Each drawn row starts one cell further right than
        /// the one before, which makes the text run as a staircase.
        /// </summary>
        private System.Drawing.Image CreaPatternStandard(int mode,  string txtPattern,  int w,  int h, PatternBrushes back, PatternBrushes fore, PatternFont fontp, double opacity) {
           
            // 118 pixels is about 1 cm at 300 dpi (118 / 300 * 2.54 = 0.999).
            int riquadro = 118;
            int count = 0;

            // font per il testo
            var fontPattern = new System.Drawing.Font(getFont(fontp), 100, FontStyle.Bold);
            var sf = new System.Drawing.StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            using (Bitmap bitmap = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bitmap))
            {

                // The font starts at 100 pt bold and drops by 0.5 pt until the measured box of the
                // wide letter M fits within one cell in both directions.
                System.Drawing.SizeF dimDes = g.MeasureString("M", fontPattern, riquadro, sf);
                while (Math.Max(dimDes.Width, dimDes.Height) > riquadro)
                {
                    fontPattern = new System.Drawing.Font(fontPattern.FontFamily, fontPattern.Size - .5f, FontStyle.Bold);
                    dimDes = g.MeasureString("M", fontPattern, riquadro, sf);
                }
                // disegno il rettangolo di sfondo
                g.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                if (back == PatternBrushes.Trasparente)
                   bitmap.MakeTransparent();
                // off is how many cells the current even row is shifted right. It grows by one
                // after each even row, so rows 0, 2 and 4 start at cells 0, 1 and 2.
                int off = 0;

                // Integer division drops any bottom strip narrower than a cell, and that strip
                // keeps the background colour.
                for (int rig = 0; rig < (h / riquadro); rig++)
                {
                    count = 0;
                    if ((rig % 2) == 0)
                    {
                        if (off > 0)
                        {

                            int ij = 0;
                            string StrOffpattern = "";
                            // StrOffpattern is the text rotated to begin off characters before its
                            // first letter, so the cells left of the shifted word show the
                            // characters that come before it cyclically. With "SOLE " (length 5)
                            // and off 2, offRev is 3 and StrOffpattern is "E SOL". Cells 0 and 1
                            // then get "E" and " ", and the word resumes at cell 2.
                            int offRev = txtPattern.Length - (off % txtPattern.Length);
                            ij = offRev;
                            // When off is a multiple of the length, offRev equals the length and
                            // wraps to 0, which leaves the text unrotated.
                            if (ij == txtPattern.Length)
                                ij = 0;

                            for (int j = 0; j < txtPattern.Length; j++)
                            {
                                StrOffpattern += txtPattern[ij];
                                ij += 1;

                                if (ij >= txtPattern.Length)
                                    ij = 0;

                            }

                            ij = 0;
                            // Once off is larger than the text length, the index wraps and the
                            // left fill keeps cycling. For "SOLE " with off 7, cells 0 to 6 read
                            // "E SOLE " and the word starts again at cell 7.
                            for (int off_done = 0; off_done < off; off_done++)
                            {


                                g.DrawString(upperCase ? StrOffpattern[ij].ToString().ToUpper() : StrOffpattern[ij].ToString(), fontPattern, getBrush(fore, opacity), new System.Drawing.RectangleF(new System.Drawing.Point(off_done * riquadro, rig * riquadro), new System.Drawing.Size(riquadro, riquadro)), sf);
                                ij += 1;

                                if (ij >= StrOffpattern.Length)
                                    ij = 0;

                            }

                        }
                    }


                    // Columns run over the full width but are placed at cell col + off, so a
                    // shifted row reaches off cells past the right edge, where drawing is clipped.
                    for (int col = 0; col < (w / riquadro); col++)
                    {

                        if ((rig % 2) == 0)
                        {
                            // count walks the text cyclically and advances only on even rows. It
                            // restarts at 0 on every row, so each row begins with the first
                            // character.
                            g.DrawString(upperCase ? txtPattern[count].ToString().ToUpper() : txtPattern[count].ToString(), fontPattern, getBrush(fore, opacity), new System.Drawing.RectangleF(new System.Drawing.Point((col + off) * riquadro, rig * riquadro), new System.Drawing.Size(riquadro, riquadro)), sf);
                            count += 1;
                        }

                        if (count > (txtPattern.Length - 1))
                            count = 0;

                    }


                    if ((rig % 2) == 0)
                    {
                        off += 1;
                    }

                }

                // A clone is returned because the using block disposes the bitmap it was drawn on.
                return (Bitmap)bitmap.Clone();
            }

        }

        /// <summary>
        /// Builds a tile of V-shaped rows from the text and repeats it over the bitmap with a
        /// TextureBrush. Mode 0 tiles it unchanged. Mode 1 uses TileFlipY, which mirrors alternate
        /// tiles vertically so each V meets its mirror image.
        /// </summary>
        private System.Drawing.Image CreaPatternScala(int mode, string txtPattern, int w, int h, PatternBrushes back, PatternBrushes fore, PatternFont fontp, double opacity)
        {
            int riquadro = 118;
            // An even length gets a trailing space so there is a single middle character: "CIAO"
            // becomes "CIAO ".
            if (txtPattern.Length % 2 == 0)
                txtPattern += " ";

            // offStrPattern is the 1-based position of the middle character and also the number of
            // tile rows, which is 3 for length 5.
            int offStrPattern = (txtPattern.Length / 2) + 1;

            List<List<string>> strPatternList = new List<List<string>>();
            // Row step keeps only the characters at positions offStrPattern - step and
            // offStrPattern + step, and every other cell is a space. For "CIAO " the rows are "  A
            // ", " I O " and "C    ", where the last cell is the padding space.
            for (int step = 0; step < offStrPattern; step++)
            {
                strPatternList.Add(new List<string>());
                for (int s2 = 0; s2 < txtPattern.Length; s2++)
                    strPatternList[step].Add(" ");

                for (int i = offStrPattern - step; i <= offStrPattern + step; i++)
                {
                    if (i == offStrPattern - step || i == offStrPattern + step)
                        strPatternList[step][i - 1] = txtPattern[i - 1].ToString();
                }
            }

            using (Bitmap bitmap = new Bitmap(w, h))
            {
                using (Graphics gBitmap = Graphics.FromImage(bitmap))
                {


                    // The tile is one cell per character wide and one cell per row high: 590 × 354
                    // pixels for "CIAO ".
                    int dimPatternBase = riquadro * txtPattern.Length;

                    int dimPatternH = riquadro * offStrPattern ;


                    var fontPattern = new System.Drawing.Font(getFont(fontp), 100, FontStyle.Bold);
                    var sf = new System.Drawing.StringFormat
                    {
                        LineAlignment = StringAlignment.Center,
                        Alignment = StringAlignment.Center
                    };

                    System.Drawing.SizeF dimDes = gBitmap.MeasureString("M", fontPattern, riquadro, sf);
                    while (Math.Max(dimDes.Width, dimDes.Height) > riquadro)
                    {
                        fontPattern = new System.Drawing.Font(fontPattern.FontFamily, fontPattern.Size - .5f, FontStyle.Bold);
                        dimDes = gBitmap.MeasureString("M", fontPattern, riquadro, sf);
                    }

                    // disegno il rettangolo di sfondo
                    gBitmap.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                    if (back == PatternBrushes.Trasparente)
                        bitmap.MakeTransparent();
                    

                    using (Bitmap StrPatternHInterno = new Bitmap(dimPatternBase, dimPatternH))
                    {
                        using (Graphics g = Graphics.FromImage(StrPatternHInterno))
                        {


                            // disegno il rettangolo di sfondo
                            g.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                            if (back == PatternBrushes.Trasparente)
                               StrPatternHInterno.MakeTransparent();
                            

                            // Disegno la giusta sequenza nel pattern 
                            for (int strPos = 0; strPos < strPatternList.Count; strPos++)
                            {
                                for (int chrPos = 0; chrPos < strPatternList[strPos].Count; chrPos++)
                                {
                                    // Empty cells are drawn as dots, and so is any space that came
                                    // from the text itself.
                                    g.DrawString((upperCase ? strPatternList[strPos][chrPos].ToUpper() : strPatternList[strPos][chrPos]).Replace(" ", "."), fontPattern, getBrush(fore, opacity), new System.Drawing.RectangleF( new System.Drawing.Point(chrPos * riquadro, strPos * riquadro), new System.Drawing.Size(riquadro, riquadro)), sf);
                                }
                            }

                        }

                        // The brush repeats the tile from the bitmap origin across the whole
                        // image, including partial tiles at the right and bottom edges.
                        var strPatternH = new System.Drawing.TextureBrush(StrPatternHInterno);

                        if (mode == 0)
                            strPatternH.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
                        else if (mode == 1)
                            strPatternH.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipY;


                        gBitmap.FillRectangle(strPatternH, new Rectangle(0, 0, w, h));
                    }


                }

                return (Bitmap)bitmap.Clone();
            }
        }

        /// <summary>
        /// Draws the text once around a ring on a square tile, turning each character to follow the
        /// circle, then tiles that square over the bitmap.
        /// </summary>
        private System.Drawing.Image CreaPatternCircle(string txtPattern, int w, int h, PatternBrushes back, PatternBrushes fore, PatternFont fontp, double opacity)
        {
            var sfCenter = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            using (Bitmap bitmap = new Bitmap(w, h))
            {
                int riquadro = 118;
                // The tile is 8 cells square, 944 × 944 pixels, whatever the text length.
                int dimBitmapBuf = riquadro * 8;
                int dimPatternH = riquadro * 8;
                using (Graphics g = Graphics.FromImage(bitmap))
                {

                    // disegno il rettangolo di sfondo
                    g.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                    if (back == PatternBrushes.Trasparente)
                       bitmap.MakeTransparent();
                    

                    using (Bitmap bitmapBuf = new Bitmap(dimBitmapBuf, dimPatternH))
                    {
                        using (Graphics gBitmapBuf = Graphics.FromImage(bitmapBuf))
                        {
                            // disegno il rettangolo di sfondo
                            gBitmapBuf.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                            if (back == PatternBrushes.Trasparente)
                               bitmapBuf.MakeTransparent();
                            
                            // Calcolo dimensione del cerchio in base all'altezza pattern

                            Point circle_0_0 = new Point(dimBitmapBuf / 2, dimPatternH / 2);

                            // The ring centre is (472, 472) and its base radius is 944 / 4 = 236
                            // pixels.
                            int radio = Math.Min(dimBitmapBuf, dimPatternH) / 4;

                            // font per il testo
                            var fontPattern = new System.Drawing.Font(getFont(fontp), 100, FontStyle.Bold);
                            System.Drawing.SizeF dimDes = g.MeasureString("M", fontPattern, riquadro, sfCenter);

                            while (Math.Max(dimDes.Width, dimDes.Height) > riquadro)
                            {
                                fontPattern = new System.Drawing.Font(fontPattern.FontFamily, fontPattern.Size - .5f, FontStyle.Bold);
                                dimDes = g.MeasureString("M", fontPattern, riquadro, sfCenter);
                            }

                            // Disegno il cerchio
                            for (int i = 0; i < txtPattern.Length; i++)
                            {
                                string char_i = new string(txtPattern[i], 1);
                                SizeF stringSize = g.MeasureString(char_i, fontPattern);

                                // Each character sits one glyph height outside the base radius.
                                float r = radio + (stringSize.Height);
                                // Characters are spread evenly by angle, starting at -90 degrees
                                // and going clockwise; that start is the top because the y axis
                                // points down. With 4 characters they land at the top, right,
                                // bottom and left, and longer text only packs them closer
                                // together.
                                var temp_angle = (((i / (float)txtPattern.Length) - 0.25) * 2 * Math.PI);
                                var Xpos = (int)(circle_0_0.X + Math.Cos(temp_angle) * r);
                                var Ypos = (int)(circle_0_0.Y + Math.Sin(temp_angle) * r);
                                // The origin moves to the character's point and turns by 90
                                // degrees plus its angle, so the rotation is 0 at the top and each
                                // letter's base faces the centre. ResetTransform clears this
                                // before the next character.
                                gBitmapBuf.TranslateTransform(Xpos, Ypos);
                                gBitmapBuf.RotateTransform((float)(90 + ((360.0 * temp_angle) / (2 * Math.PI))));
                                gBitmapBuf.DrawString(upperCase ? char_i.ToUpper() : char_i, fontPattern, getBrush(fore, opacity), 0, 0);
                                gBitmapBuf.ResetTransform();

                            }

                        }

                        // Tile wrapping repeats the 944-pixel square from the bitmap origin over
                        // the whole output.
                        var strPatternH = new System.Drawing.TextureBrush(bitmapBuf);
                        strPatternH.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;

                        g.FillRectangle(strPatternH, new Rectangle(0, 0, w, h));
                    }

                }

                return (Bitmap)bitmap.Clone();
            }
        }

        /// <summary>
        /// Fills a tile with the whole text on every row, alternating between the left and right
        /// halves. The bitmap is then tiled through a brush rotated by -45 degrees, so the rows run
        /// diagonally.
        /// </summary>
        private System.Drawing.Image CreaPattern45(int mode, string txtPattern, int w, int h, PatternBrushes back, PatternBrushes fore, PatternFont fontp, double opacity)
        {
            var sf = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            using (Bitmap bitmap = new Bitmap(w, h))
            {
                int riquadro = 118;
                // In mode 0 the tile is two words wide: for "SOLE " it is 118 * 5 * 2 = 1180
                // pixels.
                int dimBitmapBuf = riquadro * txtPattern.Length;
                if (mode == 0)
                    dimBitmapBuf *= 2;
                
                int dimPatternH = riquadro * txtPattern.Length;
                int righeMAX = txtPattern.Length;

                // An odd row count gets one more row so the halves keep alternating across the
                // tile seam. "SOLE " gives 6 rows and a height of 708 pixels. With 5 rows, the
                // last row and the first row of the next tile would both sit in the left half.
                if (mode == 0)
                    if (righeMAX % 2 == 1)
                {
                    dimPatternH += riquadro;
                    righeMAX += 1;
                }


                using (Graphics g = Graphics.FromImage(bitmap))
                {

                    // disegno il rettangolo di sfondo
                    g.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                    if (back == PatternBrushes.Trasparente)
                       bitmap.MakeTransparent();



                    
                    using (Bitmap bitmapBuf = new Bitmap(dimBitmapBuf, dimPatternH))
                    {
                        using (Graphics gBuf = Graphics.FromImage(bitmapBuf))
                        {

                            // font per il testo
                            var fontPattern = new System.Drawing.Font(getFont(fontp), 100, FontStyle.Bold);
                            System.Drawing.SizeF dimDes = gBuf.MeasureString("M", fontPattern, riquadro, sf);


                            while (Math.Max(dimDes.Width, dimDes.Height) > riquadro)
                            {
                                fontPattern = new System.Drawing.Font(fontPattern.FontFamily, fontPattern.Size - .5f, FontStyle.Bold);
                                dimDes = gBuf.MeasureString("M", fontPattern, riquadro, sf);
                            }

                            // disegno il rettangolo di sfondo
                            gBuf.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                            if (back == PatternBrushes.Trasparente)
                               bitmapBuf.MakeTransparent();



                           
                            
                            int off = 0;
                           
                            // Each row draws the whole text once, starting at cell off.
                            for (int rig = 0; rig < righeMAX; rig++)
                            {
                                for (int col = 0; col < txtPattern.Length; col++)
                                {
                                  
                                    gBuf.DrawString(upperCase ? txtPattern[col].ToString().ToUpper() : txtPattern[col].ToString(), fontPattern, getBrush(fore, opacity), new System.Drawing.RectangleF(new System.Drawing.Point((col + off) * riquadro, rig * riquadro), new System.Drawing.Size(riquadro, riquadro)), sf);

                                    // disegno la seconda matrice di pattern                            

                                    if (mode == 1)
                                    {

                                        if (rig % 2 == 0)
                                            off = 1;
                                        else
                                            off = 0;
                                    }
                                }

                                // After an even row, off becomes the text length, so odd rows land
                                // in the right half. After an odd row it goes back to 0.
                                if (mode == 0)
                                {

                                    if (rig % 2 == 0)
                                        off = txtPattern.Length;
                                    else
                                        off = 0;
                                }

                            }

                        }

                        var strPatternH = new System.Drawing.TextureBrush(bitmapBuf);
                        // The rotation applies to the texture coordinates, so the repeated tiles
                        // tilt while the fill still covers the full output rectangle.
                        strPatternH.RotateTransform(-45);

                       
                        strPatternH.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
                        g.FillRectangle(strPatternH, new Rectangle(0, 0, w, h));
                    }

                }



                return (Bitmap)bitmap.Clone();
            }
        }

        /// <summary>
        /// Uses the same layout as CreaPattern45, except that each row is drawn with the fitted
        /// font scaled by a random factor.
        /// </summary>
        private System.Drawing.Image CreaPatternFunny(int mode, string txtPattern, int w, int h, PatternBrushes back, PatternBrushes fore, PatternFont fontp, double opacity)
        {
            var sf = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            // Scale factors for a row, relative to the fitted font size.
            double[] dimCar = new double[] { 1d, 0.7, 0.5 };
            using (Bitmap bitmap = new Bitmap(w, h))
            {
                int riquadro = 118;
                int dimBitmapBuf = riquadro * txtPattern.Length;
                if (mode == 0)
                    dimBitmapBuf *= 2;

                int dimPatternH = riquadro * txtPattern.Length;
                int righeMAX = txtPattern.Length;

                if (mode == 0)
                    if (righeMAX % 2 == 1)
                    {
                        dimPatternH += riquadro;
                        righeMAX += 1;
                    }


                using (Graphics g = Graphics.FromImage(bitmap))
                {

                    // disegno il rettangolo di sfondo
                    g.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                    if (back == PatternBrushes.Trasparente)
                        bitmap.MakeTransparent();




                    using (Bitmap bitmapBuf = new Bitmap(dimBitmapBuf, dimPatternH))
                    {
                        using (Graphics gBuf = Graphics.FromImage(bitmapBuf))
                        {

                            // font per il testo
                            var fontPattern = new System.Drawing.Font(getFont(fontp), 100, FontStyle.Bold);
                            System.Drawing.SizeF dimDes = gBuf.MeasureString("M", fontPattern, riquadro, sf);


                            while (Math.Max(dimDes.Width, dimDes.Height) > riquadro)
                            {
                                fontPattern = new System.Drawing.Font(fontPattern.FontFamily, fontPattern.Size - .5f, FontStyle.Bold);
                                dimDes = gBuf.MeasureString("M", fontPattern, riquadro, sf);
                            }

                            // disegno il rettangolo di sfondo
                            gBuf.FillRectangle(getBrush(back), new System.Drawing.RectangleF(0, 0, bitmap.Width, bitmap.Height));
                            if (back == PatternBrushes.Trasparente)
                                bitmapBuf.MakeTransparent();




                            int off = 0;
                            Random rnd = new Random();
                            double maggiorazione_old = 0;
                            for (int rig = 0; rig < righeMAX; rig++)
                            {
                                // The fitted font is saved here and restored at the end of the
                                // row, so every row scales the fitted size and the factors never
                                // compound.
                                var fontPatternRow = fontPattern;
                                // A factor is redrawn until it differs from the previous row's, so
                                // adjacent rows never share a size. maggiorazione_old starts at 0,
                                // which matches no factor, so the first row can take any. With a
                                // fitted size of 60 pt and a factor of 0.7, the row is drawn at 42
                                // pt.
                                double maggiorazione = dimCar[rnd.Next(dimCar.Length)];
                                while (maggiorazione_old == maggiorazione)
                                {
                                    maggiorazione = dimCar[rnd.Next(dimCar.Length)];
                                }
                                maggiorazione_old = maggiorazione;
                                fontPattern = new System.Drawing.Font(fontPattern.FontFamily, fontPattern.Size * (float)maggiorazione, FontStyle.Bold);

                                for (int col = 0; col < txtPattern.Length; col++)
                                {

                                    gBuf.DrawString(upperCase ? txtPattern[col].ToString().ToUpper() : txtPattern[col].ToString(), fontPattern, getBrush(fore, opacity), new System.Drawing.RectangleF(new System.Drawing.Point((col + off) * riquadro, rig * riquadro), new System.Drawing.Size(riquadro, riquadro)), sf);

                                    // disegno la seconda matrice di pattern                            

                                    if (mode == 1)
                                    {

                                        if (rig % 2 == 0)
                                            off = 1;
                                        else
                                            off = 0;
                                    }
                                }

                                if (mode == 0)
                                {

                                    if (rig % 2 == 0)
                                        off = txtPattern.Length;
                                    else
                                        off = 0;
                                }


                                fontPattern = fontPatternRow;
                            }

                        }

                        var strPatternH = new System.Drawing.TextureBrush(bitmapBuf);
                        strPatternH.RotateTransform(-45);


                        strPatternH.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
                        g.FillRectangle(strPatternH, new Rectangle(0, 0, w, h));
                    }

                }



                return (Bitmap)bitmap.Clone();
            }
        }


    }
}
