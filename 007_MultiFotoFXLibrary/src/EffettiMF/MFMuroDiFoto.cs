/*
 * Holds six photo-wall layouts that differ only in their settings. Each public method checks the
 * photo count against MinFoto and MaxFoto, writes layout, offset, border and shadow options into
 * the strSettingElement field, and returns the EsitoReturn from CreateCanvas.StartCreazioneCanvas.
 * Most sizes pass through GetConvertValue together with the photo count, so they depend on how
 * many photos are laid out. The settings object is built once in the constructor, is shared by all
 * methods and is never reset. Any option a method leaves unassigned therefore keeps the value from
 * the previous call on the same instance, so the order of calls affects the result.
 */
using FxTool.DataModel;
using MultiFotoFXLibrary;
using MultiFotoFXLibrary.Function;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace MultiFotoFXLibrary.EffettiMF
{
    public class MFMuroDiFoto
    {
        /// <summary>
        /// Shared by every effect method. The constructor creates the offset, border, canvas-shadow
        /// and warp groups, and every value written by one call stays for the next.
        /// </summary>
        private MFStaticFunction.StrSettingElement strSettingElement;
        /// <summary>
        /// A single CreateCanvas per instance does both the count-based conversion of sizes and the
        /// final build.
        /// </summary>
        private CreateCanvas createCanvas;

        public MFMuroDiFoto(MFStaticFunction.StrINIT strInit)
        {
            createCanvas = new CreateCanvas(strInit);
            strSettingElement = new MFStaticFunction.StrSettingElement();
            strSettingElement.strOffSet = new MFStaticFunction.StrOffSet();
            strSettingElement.strBorderEffectOnPhoto = new MFStaticFunction.StrBorderEffectOnPhoto();
            strSettingElement.strOmbraCanvasFinale = new MFStaticFunction.StrOmbraCanvasFinale();
            strSettingElement.strInfoWarpEffect = new MFStaticFunction.StrInfoWarpEffect();
        }

        /// <summary>
        /// Square images in top-aligned rows, with Min equal to Max for the X gap and the
        /// row-change gap, rounded gray borders, and blur, depth and colour for the final canvas's
        /// shadow. MinY, MaxY, the Accapo X bounds, the rotation angles, StendiLeVerticali,
        /// Padding, Background, BackgroundCanvasFinale and the rotate tag keep whatever earlier
        /// calls left.
        /// </summary>
        public EsitoReturn FotoApp(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            /* *******************************************************************
            * Apply Muro Effect
            * ******************************************************************/
            EsitoReturn esitoReturn = new EsitoReturn();
            // Filled before validation, so the required-count message is returned even when the
            // effect is built.
            esitoReturn.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
            {
                esitoReturn.sEsito += appMultiFotoDM.MinFoto.ToString();
            }
            else
            {
                esitoReturn.sEsito += "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            }
            esitoReturn.sEsito += " foto";

            if (listaFoto == null)
            {
                esitoReturn.iEsito = -1;
                return (esitoReturn);
            }

            // One code, -2, covers counts below and above the range; an empty list passes this
            // check when MinFoto is 0.
            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoReturn.iEsito = -2;
                return (esitoReturn);
            }

            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.TopFotoInLine = true;
            strSettingElement.CompletaRiga = true;
            strSettingElement.CreaImageQuadrata = true;

            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;
            // Min and Max get the same converted value, so the X gap and the extra space on a new
            // row are fixed amounts rather than ranges.
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strOffSet.MinYAccapo = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strOffSet.MaxYAccapo = createCanvas.GetConvertValue(20, listaFoto.Count);

            strSettingElement.strBorderEffectOnPhoto.Applica = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = false;
            strSettingElement.strBorderEffectOnPhoto.CornerRadius = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.Thickness = createCanvas.GetConvertValue(1, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.borderBrush = Brushes.Gray;


            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(15, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.DimGray;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }

        /// <summary>
        /// Rows not aligned at the top, the same converted spacing of base 10 on X, on Y and on a
        /// new row, lightly rounded gray borders, and the canvas shadow. It turns on
        /// StendiLeVerticali and the layout-transform tag, which stay set for later calls.
        /// CreaImageQuadrata is not assigned, so after FotoApp or BlackWall on this instance it is
        /// still true.
        /// </summary>
        public EsitoReturn FotoBlock(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            /* *******************************************************************
            * Apply Muro Effect
            * ******************************************************************/
            EsitoReturn esitoReturn = new EsitoReturn();
            esitoReturn.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
            {
                esitoReturn.sEsito += appMultiFotoDM.MinFoto.ToString();
            }
            else
            {
                esitoReturn.sEsito += "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            }
            esitoReturn.sEsito += " foto";

            if (listaFoto == null)
            {
                esitoReturn.iEsito = -1;
                return (esitoReturn);
            }

            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoReturn.iEsito = -2;
                return (esitoReturn);
            }

            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.TopFotoInLine = false;
            strSettingElement.CompletaRiga = true;
            strSettingElement.StendiLeVerticali = true;
            // tagLayoutTransform here against tagRenderTransform in Sparigliate; for methods that
            // never assign the tag, whichever of these ran last stays in effect.
            strSettingElement.strBorderEffectOnPhoto.tagRotateTransform = MFStaticFunction.TagRotateTransform.tagLayoutTransform;

            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MinY = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxY = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MinYAccapo = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxYAccapo = createCanvas.GetConvertValue(10, listaFoto.Count);

            strSettingElement.strBorderEffectOnPhoto.Applica = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = false;
            strSettingElement.strBorderEffectOnPhoto.CornerRadius = createCanvas.GetConvertValue(5, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.Thickness = createCanvas.GetConvertValue(1, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.borderBrush = Brushes.Gray;

            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(15, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.DimGray;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }

        /// <summary>
        /// Rotated photos with rotation angles between 10 and 20, and negative X and Y offset
        /// ranges. The new-row offsets are zero, there is no border frame, and a smaller canvas
        /// shadow than FotoApp's is used.
        /// </summary>
        public EsitoReturn Sparigliate(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            /* *******************************************************************
            * Apply Muro Effect
            * ******************************************************************/
            EsitoReturn esitoReturn = new EsitoReturn();
            esitoReturn.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
            {
                esitoReturn.sEsito += appMultiFotoDM.MinFoto.ToString();
            }
            else
            {
                esitoReturn.sEsito += "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            }
            esitoReturn.sEsito += " foto";

            if (listaFoto == null)
            {
                esitoReturn.iEsito = -1;
                return (esitoReturn);
            }

            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoReturn.iEsito = -2;
                return (esitoReturn);
            }

            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.TopFotoInLine = true;
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;
            strSettingElement.CompletaRiga = true;

            // The angle bounds are raw values and do not go through GetConvertValue.
            strSettingElement.strRotazioneBord.MinAngle = 10;
            strSettingElement.strRotazioneBord.MaxAngle = 20;
            // Base 15 goes to Min and base 10 to Max before negation, so Min is the more negative
            // bound whenever GetConvertValue keeps the order of its inputs; e.g. if they converted
            // to 15 and 10, the range would be -15 to -10.
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(15, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(10, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MinY = createCanvas.GetConvertValue(15, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MaxY = createCanvas.GetConvertValue(10, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MinYAccapo = 0;
            strSettingElement.strOffSet.MaxYAccapo = 0;
            strSettingElement.strOffSet.MinXAccapo = 0;
            strSettingElement.strOffSet.MaxXAccapo = 0;

            // With Applica false only ImageIsChild changes here; CornerRadius, Thickness, Padding
            // and the brushes keep earlier values.
            strSettingElement.strBorderEffectOnPhoto.Applica = false;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;

            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(5, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.DimGray;

            strSettingElement.strBorderEffectOnPhoto.tagRotateTransform = MFStaticFunction.TagRotateTransform.tagRenderTransform;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }

        /// <summary>
        /// Wider offset ranges (X base 10 to 40, Y base 5 to 20), rotation angles of 10 to 30, and
        /// negative shifts on a new row. There is no border frame and no canvas shadow.
        /// </summary>
        public EsitoReturn Sparse(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            /* *******************************************************************
            * Apply Muro Effect
            * ******************************************************************/
            EsitoReturn esitoReturn = new EsitoReturn();
            esitoReturn.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
            {
                esitoReturn.sEsito += appMultiFotoDM.MinFoto.ToString();
            }
            else
            {
                esitoReturn.sEsito += "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            }
            esitoReturn.sEsito += " foto";

            if (listaFoto == null)
            {
                esitoReturn.iEsito = -1;
                return (esitoReturn);
            }

            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoReturn.iEsito = -2;
                return (esitoReturn);
            }

            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.TopFotoInLine = false;
            // Only the X flag is assigned here. DisabilitaOffsetYSeCambioRiga is never set to
            // false by any method, so it is true once FotoApp, FotoBlock, Sparigliate or BlackWall
            // has run on this instance.
            strSettingElement.DisabilitaOffsetXSeCambioRiga = false;
            strSettingElement.CompletaRiga = true;

            strSettingElement.strRotazioneBord.MinAngle = 10;
            strSettingElement.strRotazioneBord.MaxAngle = 30;
            
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(40, listaFoto.Count);
            strSettingElement.strOffSet.MinY = createCanvas.GetConvertValue(5, listaFoto.Count);
            strSettingElement.strOffSet.MaxY = createCanvas.GetConvertValue(20, listaFoto.Count);
            // These new-row bounds are raw numbers, not passed through GetConvertValue, so unlike
            // the X and Y ranges above they don't change with the photo count.
            strSettingElement.strOffSet.MinYAccapo = -40;
            strSettingElement.strOffSet.MaxYAccapo = -20;
            strSettingElement.strOffSet.MinXAccapo = -60;
            strSettingElement.strOffSet.MaxXAccapo = -40;

            strSettingElement.strBorderEffectOnPhoto.Applica = false;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;

            strSettingElement.strOmbraCanvasFinale.Applica = false;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }

        /// <summary>
        /// A plain wall with every offset zeroed, no border or shadow, a transparent final
        /// background and StendiLeVerticali on. DisabilitaOffsetYSeCambioRiga, CreaImageQuadrata
        /// and the rotation angles are left as earlier calls set them.
        /// </summary>
        public EsitoReturn MuroDiFoto(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            /* *******************************************************************
            * Apply Muro Effect
            * ******************************************************************/
            EsitoReturn esitoReturn = new EsitoReturn();
            esitoReturn.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
            {
                esitoReturn.sEsito += appMultiFotoDM.MinFoto.ToString();
            }
            else
            {
                esitoReturn.sEsito += "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            }
            esitoReturn.sEsito += " foto";

            if (listaFoto == null)
            {
                esitoReturn.iEsito = -1;
                return (esitoReturn);
            }

            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoReturn.iEsito = -2;
                return (esitoReturn);
            }

            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.StendiLeVerticali = true;

            // BackgroundCanvasFinale is assigned only here and in BlackWall, so FotoApp,
            // FotoBlock, Sparigliate and Sparse pass on whichever of these two brushes was set
            // last.
            strSettingElement.BackgroundCanvasFinale = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            strSettingElement.TopFotoInLine = false;
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.CompletaRiga = true;

            strSettingElement.strOffSet.MinX = 0;
            strSettingElement.strOffSet.MaxX = 0;
            strSettingElement.strOffSet.MinY = 0;
            strSettingElement.strOffSet.MaxY = 0;
            strSettingElement.strOffSet.MinYAccapo = 0;
            strSettingElement.strOffSet.MaxYAccapo = 0;
            strSettingElement.strOffSet.MinXAccapo = 0;
            strSettingElement.strOffSet.MaxXAccapo = 0;


            // The border values are written even though Applica is false, replacing what earlier
            // methods left, so later methods that turn the border on without setting every value
            // start from these.
            strSettingElement.strBorderEffectOnPhoto.Applica = false;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = false;
            strSettingElement.strBorderEffectOnPhoto.CornerRadius = 0;
            strSettingElement.strBorderEffectOnPhoto.Thickness = 0;
            strSettingElement.strBorderEffectOnPhoto.borderBrush = Brushes.Black;
            strSettingElement.strBorderEffectOnPhoto.Padding = 0;
            strSettingElement.strBorderEffectOnPhoto.Background = Brushes.White;
            strSettingElement.strBorderEffectOnPhoto.tagRotateTransform = MFStaticFunction.TagRotateTransform.tagLayoutTransform;


            strSettingElement.strOmbraCanvasFinale.Applica = false;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }

        /// <summary>
        /// Square images inside black frames on a black final canvas, in top-aligned rows, with no
        /// shadow. It sets no offsets, rotation angles, StendiLeVerticali or rotate tag, so those
        /// come from whichever method ran before it, or from the initial values on a fresh
        /// instance.
        /// </summary>
        public EsitoReturn BlackWall(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            /* *******************************************************************
            * Apply Muro Effect
            * ******************************************************************/
            EsitoReturn esitoReturn = new EsitoReturn();
            esitoReturn.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
            {
                esitoReturn.sEsito += appMultiFotoDM.MinFoto.ToString();
            }
            else
            {
                esitoReturn.sEsito += "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            }
            esitoReturn.sEsito += " foto";

            if (listaFoto == null)
            {
                esitoReturn.iEsito = -1;
                return (esitoReturn);
            }

            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoReturn.iEsito = -2;
                return (esitoReturn);
            }

            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;

            strSettingElement.CreaImageQuadrata = true;

            strSettingElement.TopFotoInLine = true;
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;
            strSettingElement.CompletaRiga = true;


            strSettingElement.strBorderEffectOnPhoto.Applica = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;
            strSettingElement.strBorderEffectOnPhoto.CornerRadius = 0;
            strSettingElement.strBorderEffectOnPhoto.Thickness = 0;
            strSettingElement.strBorderEffectOnPhoto.borderBrush = Brushes.Black;
            // Padding is the only size here converted with the photo count; CornerRadius and
            // Thickness are 0.
            strSettingElement.strBorderEffectOnPhoto.Padding = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.Background = Brushes.Black;

            strSettingElement.BackgroundCanvasFinale = new SolidColorBrush(System.Windows.Media.Colors.Black);
            strSettingElement.strOmbraCanvasFinale.Applica = false;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }
    }
}
