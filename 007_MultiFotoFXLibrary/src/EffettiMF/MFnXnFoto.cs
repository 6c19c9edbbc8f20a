/*
 * Lays out the photos through the same settings-and-CreateCanvas route as the other effects:
 * Foto2x2 checks the count against MinFoto and MaxFoto, fills the strSettingElement field and
 * passes it with the list to StartCreazioneCanvas. The constructor builds the settings once.
 * Foto2x2 is their only writer and writes the same values for a given photo count on every call.
 * Options it never assigns, such as CompletaRiga, StendiLeVerticali, CreaImageQuadrata and the
 * rotation angles, keep their initial values.
 */
using FxTool.DataModel;
using MultiFotoFXLibrary.Function;
using System.Collections.Generic;
using System.Windows.Media;

namespace MultiFotoFXLibrary.EffettiMF
{
    public class MFnXnFoto
    {
        private MFStaticFunction.StrSettingElement strSettingElement;
        private CreateCanvas createCanvas;

        public MFnXnFoto(MFStaticFunction.StrINIT strInit)
        {
            createCanvas = new CreateCanvas(strInit);
            strSettingElement = new MFStaticFunction.StrSettingElement();
            strSettingElement.strOffSet = new MFStaticFunction.StrOffSet();
            strSettingElement.strBorderEffectOnPhoto = new MFStaticFunction.StrBorderEffectOnPhoto();
            strSettingElement.strOmbraCanvasFinale = new MFStaticFunction.StrOmbraCanvasFinale();
            strSettingElement.strInfoWarpEffect = new MFStaticFunction.StrInfoWarpEffect();
        }

        /// <summary>
        /// Sets iEsito to -1 for a null list and -2 for a count outside MinFoto..MaxFoto, with the
        /// required-count message in sEsito either way.
        /// </summary>
        public EsitoReturn Foto2x2(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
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
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;

            // Every offset bound is negative and each Min equals its Max, so the shifts are fixed
            // amounts. The new-row bounds use base 30 against base 20 within a row.
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(20, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(20, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MinY = createCanvas.GetConvertValue(20, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MaxY = createCanvas.GetConvertValue(20, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MinYAccapo = createCanvas.GetConvertValue(30, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MaxYAccapo = createCanvas.GetConvertValue(30, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MinXAccapo = createCanvas.GetConvertValue(30, listaFoto.Count) * -1;
            strSettingElement.strOffSet.MaxXAccapo = createCanvas.GetConvertValue(30, listaFoto.Count) * -1;

            strSettingElement.strBorderEffectOnPhoto.Applica = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;
            strSettingElement.strBorderEffectOnPhoto.CornerRadius = 0;
            // A converted thin silver border with square corners and white padding of base 3
            // around each photo.
            strSettingElement.strBorderEffectOnPhoto.Thickness = createCanvas.GetConvertValue(1, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.borderBrush = System.Windows.Media.Brushes.Silver;
            strSettingElement.strBorderEffectOnPhoto.Padding = createCanvas.GetConvertValue(3, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.Background = System.Windows.Media.Brushes.White;

            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(30, listaFoto.Count);
            // Shadow depth is 0 while the blur radius is converted from base 30.
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = 0;
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.DimGray;

            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);
        }
    }
}
