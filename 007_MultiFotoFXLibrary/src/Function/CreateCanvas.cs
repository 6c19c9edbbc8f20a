/*
 * Lays out a list of photos on a WPF Canvas in rows and returns it in an EsitoReturn.
 * StartCreazioneCanvas works out photos per row and a per-photo width from the count. For each
 * photo it builds the image through ImagesNewBuild, wraps it in a rotated border, asks
 * GetNexPosition where it goes, and records its position, rotation and footprint in
 * listInfoElement. GetNexPosition places a photo after the previous one in the row, or, at a row
 * change, below the first photo of the row above. GetConvertValue lets callers scale offsets to
 * the same per-photo width before the build starts.
 */
using FxTool.DataModel;
using MultiFotoFXLibrary.EffettiMF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace MultiFotoFXLibrary.Function
{
    public class CreateCanvas
    {
        /// <summary>
        /// One entry per placed photo, in placement order and created once per instance; the row
        /// logic reaches the photo directly above by counting NumFotoXRiga entries back.
        /// </summary>
        private List<InfoElement> listInfoElement;
        private ImagesNewBuild imageNewBuild;
        /// <summary>
        /// Default settings until StartCreazioneCanvas replaces them; GetQtaFotoPerRiga reads
        /// TagfxApp from here, so scaling done before a build uses this default.
        /// </summary>
        private MFStaticFunction.StrSettingElement strSettingElement;
        /// <summary>
        /// Touched only through the application dispatcher at Background priority.
        /// </summary>
        private ProgressBar progressBar;
        private EsitoReturn esitoRet;

        public CreateCanvas(MFStaticFunction.StrINIT strINIT)
        {
            progressBar = strINIT.progressBar;
            listInfoElement = new List<InfoElement>();
            imageNewBuild = new ImagesNewBuild(strINIT);
            strSettingElement = new MFStaticFunction.StrSettingElement();
        }

        /// <summary>
        /// Scales a value given against a 200-unit photo width to the real width for this count, as
        /// floor(width / (200 / actualVal)). For 4 photos the width is 1500, so 10 becomes 75 and
        /// 20 becomes 150. A value of 0 returns 0 directly.
        /// </summary>
        public Int32 GetConvertValue(Int32 actualVal, Int32 QtaFotoTot)
        {
            if (actualVal == 0)
                return 0;
            Int32 intDimensioneW = GetDimensioniWFoto(QtaFotoTot);
            Double val = (Double)200 / actualVal;
            return (Int32)Math.Floor(intDimensioneW / val);
        }

        /// <summary>
        /// Splits a total width of 3000 evenly across a row: 2 per row gives 1500 and 3 gives 1000.
        /// </summary>
        private Int32 GetDimensioniWFoto(Int32 QtaFotoTot)
        {
            Int32 intNumFotoXRiga = GetQtaFotoPerRiga(QtaFotoTot);
            return (Int32)Math.Floor(3000 / (Double)intNumFotoXRiga);
        }

       
        /// <summary>
        /// A null or empty list returns iEsito -1 with a message; otherwise the result carries the
        /// built canvas with iEsito left at 0. The caller's list is extended for padding and
        /// trimmed back before return. ContatoreFoto and ContatoreRighe continue from the values in
        /// strElement.
        /// </summary>
        public EsitoReturn StartCreazioneCanvas(List<string> listaFoto, 
            MFStaticFunction.StrSettingElement strElement)
        {
            esitoRet = new EsitoReturn();
            if (listaFoto == null || listaFoto.Count == 0)
            {
                esitoRet.iEsito = -1;
                esitoRet.sEsito = "devi selezionare almeno una foto";
                return esitoRet;
            }
            strSettingElement = strElement;
            strSettingElement.NumFotoXRiga = GetQtaFotoPerRiga(listaFoto.Count);
            Int32 intDimensioneW = GetDimensioniWFoto(listaFoto.Count);
            Int32 intZeroPosition;
            // Margin at the top-left, also added on the right and bottom: a third of the photo
            // width (1500 gives 500), or a twentieth for tagUbriacheFoto (1500 gives 75).
            if (strSettingElement.TagfxApp == TagFxApp.tagUbriacheFoto)
                intZeroPosition = intDimensioneW / 20;
            else
                intZeroPosition = intDimensioneW / 3;
            Random rdActual = new Random();
            Canvas myCanvas = new Canvas();
            myCanvas.Width = 0;
            myCanvas.Height = 0;
            if (strSettingElement.BackgroundCanvasFinale == null)
                strSettingElement.BackgroundCanvasFinale = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            myCanvas.Background = strSettingElement.BackgroundCanvasFinale;
            Double AngoloRotazioneActual = 0;
            InfoElement inPreviusActual;
            System.Windows.Point punto;
            Int32 contatoreFotoinRigaActual = 0;
            strSettingElement.CambioRiga = false; ;
            Int32 segnoRotazione = 1;
            Double MaxW = 0;
            Double MaxH = 0;
            Int32 reminder = 0;
            // Pads the last row with photos from the start of the list: 10 photos give 4 per row,
            // 10 % 4 = 2, so the first 2 are appended to make 12. reminder is kept so they can be
            // removed at the end.
            if (strSettingElement.CompletaRiga && listaFoto.Count > 2)
            {
                Int32 resto16_6_27 = listaFoto.Count % strSettingElement.NumFotoXRiga;
                if (resto16_6_27 > 0)
                {
                    reminder = strSettingElement.NumFotoXRiga - resto16_6_27;
                    for (int j = 0; j < reminder; j++)
                    {
                        listaFoto.Add(listaFoto[j]);
                    }
                }
            }
            #region progressBar
            // The maximum counts the padded list plus one, and each photo adds one step.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
            {
                progressBar.Value = 0;
                progressBar.Minimum = 0;
                progressBar.Maximum = listaFoto.Count + 1;
            }));
            #endregion
            foreach (String sAssPath in listaFoto)
            {

                // Counter passed to the image builder; it is not reset here, so numbering
                // continues from the value in the passed settings.
                strSettingElement.ContatoreFoto++;
                #region progressBar


                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
                {
                    progressBar.Value++;
                }));
                #endregion
                Image imgActual = null;
                if (strSettingElement.CreaImageQuadrata)
                    imgActual = imageNewBuild.CreateImageQuadrata(strSettingElement.ContatoreFoto,
                                        sAssPath, 0, intDimensioneW, true);
                else
                    imgActual = imageNewBuild.CreateNewImage(strSettingElement.ContatoreFoto, sAssPath, intDimensioneW);
                // A row is full after NumFotoXRiga photos. The change is flagged for
                // GetNexPosition, and rotation starts from the first photo of the previous row,
                // the one directly above.
                if (contatoreFotoinRigaActual >= strSettingElement.NumFotoXRiga)
                {
                    contatoreFotoinRigaActual = 0;
                    strSettingElement.CambioRiga = true;
                    strSettingElement.ContatoreRighe++;
                    AngoloRotazioneActual = listInfoElement[listInfoElement.Count - strSettingElement.NumFotoXRiga].rotazione;
                }
                // Rotation alternates direction: a positive previous angle gives a negative new
                // one, and zero or negative gives a positive one. The value is drawn from MinAngle
                // up to but not including MaxAngle and then given that sign.
                if (AngoloRotazioneActual > 0)
                    segnoRotazione = -1;
                else
                    segnoRotazione = 1;
                AngoloRotazioneActual = segnoRotazione * rdActual.Next(strSettingElement.strRotazioneBord.MinAngle, strSettingElement.strRotazioneBord.MaxAngle);

                // Settings are passed by ref, so ApplicaBorder can change them for the photos that
                // follow.
                Border borderActual = imageNewBuild.ApplicaBorder(ref strSettingElement, imgActual, AngoloRotazioneActual);
                if (borderActual.Effect != null)
                    if (borderActual.Effect.CanFreeze)
                        borderActual.Effect.Freeze();

                // GetNexPosition returns (0,0) only for the first photo, because later points are
                // clamped to Y of at least 10; that first photo goes at the margin.
                punto = GetNexPosition();
                if(punto.X==0 && punto.Y == 0)
                    punto = new System.Windows.Point(
                        intZeroPosition,
                        intZeroPosition);
                punto = new System.Windows.Point(punto.X, punto.Y);

                Canvas.SetLeft(borderActual, punto.X);
                Canvas.SetTop(borderActual, punto.Y);
                myCanvas.Children.Add(borderActual);
                #region Info Dell ultimo elemento creato
                // The recorded footprint drives both the following positions and the final canvas
                // size.
                inPreviusActual = new InfoElement();
                inPreviusActual.type = borderActual.GetType();
                inPreviusActual.rotazione = AngoloRotazioneActual;
                inPreviusActual.posizione = punto;
                inPreviusActual = RegolaInfoElement(inPreviusActual, imgActual);
                listInfoElement.Add(inPreviusActual);
                #endregion
                // Tracks the furthest right and bottom edges reached by any footprint.
                if (inPreviusActual.posizione.X + inPreviusActual.wFoto > MaxW)
                    MaxW = inPreviusActual.posizione.X + inPreviusActual.wFoto;
                if (inPreviusActual.posizione.Y + inPreviusActual.hFoto > MaxH)
                    MaxH = inPreviusActual.posizione.Y + inPreviusActual.hFoto;
                // The row-change flag applies to one photo only.
                strSettingElement.CambioRiga = false;
                contatoreFotoinRigaActual++;
            }
            // The canvas covers every footprint plus the same margin on the far sides.
            myCanvas.Width = MaxW + intZeroPosition;
            myCanvas.Height = MaxH + intZeroPosition;
            if (strSettingElement.strOmbraCanvasFinale.Applica)
                myCanvas.Effect = new DropShadowEffect()
                {
                    BlurRadius = strSettingElement.strOmbraCanvasFinale.BlurRadius,
                    ShadowDepth = strSettingElement.strOmbraCanvasFinale.ShadowDepth,
                    Color = strSettingElement.strOmbraCanvasFinale.Colore
                };
            // Removes the padding copies from the end, restoring the caller's list to its original
            // count.
            if(reminder>0)
            {
                Int32 ind = listaFoto.Count - 1;
                for (int k = 0; k < reminder; k++)
                {
                    listaFoto.RemoveAt(ind);
                    ind--;
                }
            }
            // Stored as XAML through the MyCanvas setter.
            esitoRet.MyCanvas = myCanvas;
            return esitoRet;
        }
     
        /// <summary>
        /// Computes the space a photo takes in the layout. With StendiLeVerticali, a portrait image
        /// counts with width and height swapped. A reflection sets the height to 2h - h/4 (400
        /// gives 700). If a warp list exists, tagWarpTre shrinks both sides by a quarter,
        /// tagWarpDue the height by a fifth, and tagWarpQuattro the width by a quarter and the
        /// height by a seventh. These later rules start from the unswapped image size and override
        /// earlier ones.
        /// </summary>
        private InfoElement RegolaInfoElement(InfoElement infoElement, Image imgActual)
        {

            Boolean bEffettoVerticale = false;
            if (strSettingElement.StendiLeVerticali)
            {
                if (imgActual.Width < imgActual.Height)
                {
                    bEffettoVerticale = true;
                }
            }
                
            if (bEffettoVerticale)
            {
                infoElement.wFoto = (Int32)imgActual.Height;
                infoElement.hFoto = (Int32)imgActual.Width;

            }
            else
            {
                infoElement.wFoto = (Int32)imgActual.Width;
                infoElement.hFoto = (Int32)imgActual.Height;
            }
            if (strSettingElement.ApplicaRiflessoIMG)
                infoElement.hFoto = ((Int32)imgActual.Height * 2) - ((Int32)imgActual.Height / 4);
            if (strSettingElement.strInfoWarpEffect.ListWarpEffect != null)
            {
                if (strSettingElement.TagfxApp == TagFxApp.tagWarpTre)
                {
                    infoElement.wFoto = (Int32)imgActual.Width - ((Int32)imgActual.Width / 4);
                    infoElement.hFoto = (Int32)imgActual.Height - ((Int32)imgActual.Height / 4);
                }
                else if (strSettingElement.TagfxApp == TagFxApp.tagWarpDue)
                    infoElement.hFoto = (Int32)imgActual.Height - ((Int32)imgActual.Height / 5);
                else if (strSettingElement.TagfxApp == TagFxApp.tagWarpQuattro)
                {
                    infoElement.wFoto = (Int32)imgActual.Width - ((Int32)imgActual.Width / 4);
                    infoElement.hFoto = (Int32)imgActual.Height - ((Int32)imgActual.Height / 7);
                }
            }
            return infoElement;
        }

      
        /// <summary>
        /// Picks the top-left of the next border from earlier footprints and random offsets in the
        /// settings. Each Random.Next draw runs from min up to but not including max, giving
        /// exactly min when the two are equal.
        /// </summary>
        private System.Windows.Point GetNexPosition()
        {
            if (listInfoElement.Count == 0)
                return new System.Windows.Point(0, 0);
            Random rdActual = new Random();
            Int32 intPosX = rdActual.Next(strSettingElement.strOffSet.MinX, strSettingElement.strOffSet.MaxX);
            Int32 intPosY = rdActual.Next(strSettingElement.strOffSet.MinY, strSettingElement.strOffSet.MaxY);
            Int32 intPosY_ACCAPO = rdActual.Next(
                strSettingElement.strOffSet.MinYAccapo,
                strSettingElement.strOffSet.MaxYAccapo);
            Int32 intPosX_ACCAPO = rdActual.Next(
                strSettingElement.strOffSet.MinXAccapo,
                strSettingElement.strOffSet.MaxXAccapo);

            // For tagWarpQuattro, rows for which IsNumberPair reports true take the row-start
            // shift to the left instead of the right.
            if (strSettingElement.ContatoreRighe > 0)
            {
                Boolean rigaPari = MFStaticFunction.IsNumberPair(strSettingElement.ContatoreRighe);
                if (strSettingElement.TagfxApp == TagFxApp.tagWarpQuattro && rigaPari)
                    intPosX_ACCAPO = intPosX_ACCAPO * -1;
            }

            InfoElement inPreviusActual;
            // At a row change the base is the first photo of the row above. Y moves below it by
            // its height plus the row gap, and the row-start shift stands in for its width, so X
            // becomes its X plus that shift.
            if (strSettingElement.CambioRiga)
            {
                inPreviusActual = listInfoElement[listInfoElement.Count - strSettingElement.NumFotoXRiga];
                inPreviusActual.posizione.Y = inPreviusActual.posizione.Y + inPreviusActual.hFoto + intPosY_ACCAPO;
                inPreviusActual.wFoto = intPosX_ACCAPO;
            }
            else
            {
                inPreviusActual = listInfoElement[listInfoElement.Count - 1];
                int intwFoto = inPreviusActual.wFoto;
                double posXPrev = inPreviusActual.posizione.X;
                // With TopFotoInLine off and at least one full row placed, Y comes from the bottom
                // of the photo directly above, while X still follows the previous photo.
                if (!strSettingElement.TopFotoInLine && listInfoElement.Count >= strSettingElement.NumFotoXRiga)
                {
                    inPreviusActual = listInfoElement[listInfoElement.Count - strSettingElement.NumFotoXRiga];
                    inPreviusActual.posizione.Y = inPreviusActual.posizione.Y + inPreviusActual.hFoto;
                    inPreviusActual.wFoto = intwFoto;
                    inPreviusActual.posizione.X = posXPrev;
                }
            }
            System.Windows.Point puntoRet = new System.Windows.Point();
            puntoRet.X = inPreviusActual.posizione.X + inPreviusActual.wFoto;
            puntoRet.Y = inPreviusActual.posizione.Y;

            // Settings can switch off the random X or Y offset for the first photo of a row.
            Boolean abilitaOffsetX = true;
            Boolean abilitaOffsetY = true;
            if (strSettingElement.CambioRiga)
            {
                if (strSettingElement.DisabilitaOffsetXSeCambioRiga)
                    abilitaOffsetX = false;
                if (strSettingElement.DisabilitaOffsetYSeCambioRiga)
                    abilitaOffsetY = false;
            }
            if (abilitaOffsetX)
                puntoRet.X = puntoRet.X + intPosX;
            if (abilitaOffsetY)
                puntoRet.Y = puntoRet.Y + intPosY;

            // Keeps every photo at least 10 units from the top and left edges.
            if (puntoRet.X < 10)
                puntoRet.X = 10;
            if (puntoRet.Y < 10)
                puntoRet.Y = 10;
            // For tagStormPhoto within a row, after a portrait footprint, the random X offset is
            // subtracted again and a fifth of that footprint's width is added instead.
            if (strSettingElement.TagfxApp == TagFxApp.tagStormPhoto
                && inPreviusActual.wFoto < inPreviusActual.hFoto && !strSettingElement.CambioRiga)
            {
                puntoRet.X = puntoRet.X + inPreviusActual.wFoto / 5 - intPosX;
            }
            return puntoRet;
        }

        /// <summary>
        /// Returns the number of photos per row. For tagWarpUno it is ceil(sqrt(n*4/3)) with
        /// integer division inside, so 12 gives 4. Otherwise the row count r rises from 1 and stops
        /// at the first r with r &gt;= n/r - 1 (integer division), capped at 1000 passes; the
        /// result is ceil(n/r). So 4 gives 2, 9 gives 3 and 10 gives 4.
        /// </summary>
        private Int32 GetQtaFotoPerRiga(Int32 QtaFotoSelez)
        {
            Int32 intNumFotoXRiga = 0;
            if (strSettingElement.TagfxApp == TagFxApp.tagWarpUno)
                intNumFotoXRiga = (Int32)Math.Ceiling(Math.Sqrt(QtaFotoSelez * 4 / 3));
            else
            {
                Int32 contatoreRigaActual = 0;
                Double RigheCalc = 1;
                Int32 interval = 1;
                while (contatoreRigaActual < RigheCalc)
                {
                    contatoreRigaActual++;
                    RigheCalc = (QtaFotoSelez / (contatoreRigaActual)) - 1;
                    interval++;
                    if (interval>1000)
                    {
                        break;
                    }
                }
                intNumFotoXRiga = (Int32)Math.Ceiling(QtaFotoSelez / (Double)contatoreRigaActual);
            }
            return intNumFotoXRiga;
        }
    }
}
