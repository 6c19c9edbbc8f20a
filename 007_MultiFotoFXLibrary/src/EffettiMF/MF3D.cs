/*
 * Configures and launches four warped photo-collage effects. Each public method checks the photo
 * count against the app model's MinFoto and MaxFoto. It then fills a shared settings object with
 * layout flags, offsets, drop-shadow values and a list of warp effects, and returns the result of
 * CreateCanvas.StartCreazioneCanvas. Offsets and shadow sizes go through
 * CreateCanvas.GetConvertValue, so they scale with the per-photo width for the given number of
 * photos. All four methods write into the one settings object the instance holds and set only the
 * fields they need, so a field a method leaves alone keeps its constructor value or whatever an
 * earlier call on the same instance wrote.
 */
using FxTool.DataModel;
using MultiFotoFXLibrary.Function;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MultiFotoFXLibrary.EffettiMF
{
    public class MF3D
    {
        /// <summary>
        /// Settings shared by every effect method of this instance; the constructor creates its
        /// nested offset, border, shadow and warp groups so the methods can assign straight into
        /// their fields.
        /// </summary>
        private MFStaticFunction.StrSettingElement strSettingElement;
        /// <summary>
        /// Canvas builder bound to the same strINIT; it also supplies the scaling used for offsets
        /// and shadow sizes.
        /// </summary>
        private CreateCanvas createCanvas;

        public MF3D(MFStaticFunction.StrINIT strINIT)
        {
            createCanvas = new CreateCanvas(strINIT);
            strSettingElement = new MFStaticFunction.StrSettingElement();
            strSettingElement.strOffSet = new MFStaticFunction.StrOffSet();
            strSettingElement.strBorderEffectOnPhoto = new MFStaticFunction.StrBorderEffectOnPhoto();
            strSettingElement.strOmbraCanvasFinale = new MFStaticFunction.StrOmbraCanvasFinale();
            strSettingElement.strInfoWarpEffect = new MFStaticFunction.StrInfoWarpEffect();
        }




        /// <summary>
        /// Builds the FotoBandiere layout with the single warp from GetWarpBandiera. Portraits are
        /// counted with width and height swapped, and each photo is placed under the one above it
        /// rather than level with the row. No border effect is applied to the photos, and the
        /// finished canvas gets a DimGray shadow.
        /// </summary>
        public EsitoReturn FotoBandiere(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            EsitoReturn esitoRet = new EsitoReturn();
            // The hint is built before validation so both failure codes carry it: with MinFoto 2
            // and MaxFoto 6 it ends "da 2 a 6 foto", with both at 4 it ends "4 foto".
            esitoRet.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + appMultiFotoDM.MinFoto.ToString();
            if (appMultiFotoDM.MinFoto != appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            esitoRet.sEsito = esitoRet.sEsito + " foto";
            // -1 means no list, and -2 means a count outside MinFoto..MaxFoto inclusive. On
            // success this object is dropped and the builder's own result is returned, whose
            // iEsito stays 0 and whose sEsito is not set.
            if (listaFoto == null)
            {
                esitoRet.iEsito = -1;
                return esitoRet;
            }
            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoRet.iEsito = -2;
                return esitoRet;
            }
            // CreateCanvas reads TagfxApp to choose margins, photos per row, footprint shrinking
            // and special offset rules.
            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.StendiLeVerticali = true;
            strSettingElement.TopFotoInLine = false;
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = false;
            // With min and max equal the horizontal gap is fixed rather than random: for 4 photos
            // (2 per row, width 1500) it is floor(1500 / (200 / 10)) = 75, and Random.Next(75, 75)
            // returns 75.
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(10, listaFoto.Count);

            strSettingElement.strBorderEffectOnPhoto.tagRotateTransform = MFStaticFunction.TagRotateTransform.tagLayoutTransform;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;
            strSettingElement.strBorderEffectOnPhoto.Applica = false;
            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(30, listaFoto.Count);
            // Shadow sizes scale the same way; for 4 photos a depth of 10 becomes 75.
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.DimGray;
            // A fresh list on each call, so warps added by an earlier call on this instance are
            // not kept.
            strSettingElement.strInfoWarpEffect.ListWarpEffect = new List<WarpShaderLibrary.WarpEffect>();
            strSettingElement.strInfoWarpEffect.ListWarpEffect.Add(ImagesNewBuild.GetWarpBandiera());
            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);

        }
        /// <summary>
        /// Builds the Sfere layout: square images, photos level within each row, a last row padded
        /// to full length, a fixed horizontal gap and row gap, a border effect on each photo, a
        /// Gray shadow and the warp from GetWarpCerhio.
        /// </summary>
        public EsitoReturn Sfere(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {

            EsitoReturn esitoRet = new EsitoReturn();
            esitoRet.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + appMultiFotoDM.MinFoto.ToString();
            if (appMultiFotoDM.MinFoto != appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            esitoRet.sEsito = esitoRet.sEsito + " foto";
            if (listaFoto == null)
            {
                esitoRet.iEsito = -1;
                return esitoRet;
            }
            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoRet.iEsito = -2;
                return esitoRet;
            }
            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            // FotoBandiere never sets CreaImageQuadrata or CompletaRiga, so on a reused instance
            // it would keep the values written here.
            strSettingElement.CreaImageQuadrata = true;
            strSettingElement.TopFotoInLine = true;
            // At a row change the horizontal offset is dropped, but the vertical one is still
            // added on top of the MinYAccapo..MaxYAccapo row gap.
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = false;
            // CompletaRiga makes StartCreazioneCanvas repeat photos from the start of the list
            // until the last row is full (only for more than 2 photos); the list is trimmed back
            // before it returns.
            strSettingElement.CompletaRiga = true;
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MinYAccapo = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOffSet.MaxYAccapo = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strBorderEffectOnPhoto.Applica = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;
            strSettingElement.strOmbraCanvasFinale.Applica = true;
            // For 4 photos a blur of 20 becomes floor(1500 / 10) = 150.
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.Gray;
            strSettingElement.strInfoWarpEffect.ListWarpEffect = new List<WarpShaderLibrary.WarpEffect>();
            strSettingElement.strInfoWarpEffect.ListWarpEffect.Add(ImagesNewBuild.GetWarpCerhio());
            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);

        }
        /// <summary>
        /// Builds the Onde layout: square images in level rows, a padded last row, no random
        /// offsets at a row change, and the two warps from GetWarpConvesso and GetWarpConcavo with
        /// tagAlternato as the rule for choosing between them.
        /// </summary>
        public EsitoReturn Onde(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {            
            EsitoReturn esitoRet = new EsitoReturn();
            esitoRet.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + appMultiFotoDM.MinFoto.ToString();
            if (appMultiFotoDM.MinFoto != appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            esitoRet.sEsito = esitoRet.sEsito + " foto";
            if (listaFoto == null)
            {
                esitoRet.iEsito = -1;
                return esitoRet;
            }
            if (listaFoto.Count < appMultiFotoDM.MinFoto || listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoRet.iEsito = -2;
                return esitoRet;
            }

            // Onde sets no strOffSet values, so the gaps come from whatever that group already
            // holds in this instance.
            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.CreaImageQuadrata = true;
            strSettingElement.TopFotoInLine = true;
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            // With both offsets dropped at a row change, a new row sits exactly the above photo's
            // height plus the row gap below it.
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;
            strSettingElement.CompletaRiga = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;
            strSettingElement.strInfoWarpEffect.ListWarpEffect = new List<WarpShaderLibrary.WarpEffect>();
            strSettingElement.strInfoWarpEffect.tagRegolaCambioWarp = MFStaticFunction.TagRegolaCambioWarp.tagAlternato;
            strSettingElement.strInfoWarpEffect.ListWarpEffect.Add(ImagesNewBuild.GetWarpConvesso());
            strSettingElement.strInfoWarpEffect.ListWarpEffect.Add(ImagesNewBuild.GetWarpConcavo());
            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(10, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = Colors.Gray;
            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);

            
        }
        /// <summary>
        /// Builds the Gocce layout with negative offsets so photos overlap, using the two warps
        /// from GetWarpGocciaSU and GetWarpGocciaGIU.
        /// </summary>
        public EsitoReturn Gocce(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {          
            EsitoReturn esitoRet = new EsitoReturn();
            esitoRet.sEsito = "Per questo effetto, devi selezionare ";
            if (appMultiFotoDM.MinFoto == appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + appMultiFotoDM.MinFoto.ToString();
            if (appMultiFotoDM.MinFoto != appMultiFotoDM.MaxFoto)
                esitoRet.sEsito = esitoRet.sEsito + "da " + appMultiFotoDM.MinFoto.ToString() + " a " + appMultiFotoDM.MaxFoto.ToString();
            esitoRet.sEsito = esitoRet.sEsito + " foto";
            if (listaFoto == null) {
                esitoRet.iEsito = -1;
                return esitoRet;
            }
            if(listaFoto.Count < appMultiFotoDM.MinFoto ||
                listaFoto.Count > appMultiFotoDM.MaxFoto)
            {
                esitoRet.iEsito = -2;
                return esitoRet;
            }
            strSettingElement.TagfxApp = appMultiFotoDM.tagFxApp;
            strSettingElement.CreaImageQuadrata = true;
            strSettingElement.TopFotoInLine = true;
            strSettingElement.strBorderEffectOnPhoto.ImageIsChild = true;
            strSettingElement.DisabilitaOffsetXSeCambioRiga = true;
            strSettingElement.DisabilitaOffsetYSeCambioRiga = true;
            // Negative values keep their sign through GetConvertValue: for 4 photos -10 becomes
            // -75, so each photo starts 75 before the previous one's right edge.
            strSettingElement.strOffSet.MinX = createCanvas.GetConvertValue(-10, listaFoto.Count);
            strSettingElement.strOffSet.MaxX = createCanvas.GetConvertValue(-10, listaFoto.Count);
            // A negative row gap makes each new row start above the bottom of the first photo of
            // the row above, so the rows overlap vertically.
            strSettingElement.strOffSet.MinYAccapo = createCanvas.GetConvertValue(-30, listaFoto.Count);
            strSettingElement.strOffSet.MaxYAccapo = createCanvas.GetConvertValue(-30, listaFoto.Count);
            // In GetNexPosition this shift replaces the width of the photo above, so each new row
            // begins this far right of that photo's left edge (about 525 for 4 photos).
            strSettingElement.strOffSet.MinXAccapo = createCanvas.GetConvertValue(70, listaFoto.Count);
            strSettingElement.strOffSet.MaxXAccapo = createCanvas.GetConvertValue(70, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Applica = true;
            strSettingElement.strOmbraCanvasFinale.BlurRadius = createCanvas.GetConvertValue(20, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.ShadowDepth = createCanvas.GetConvertValue(5, listaFoto.Count);
            strSettingElement.strOmbraCanvasFinale.Colore = System.Windows.Media.Colors.Gray;
            strSettingElement.strInfoWarpEffect.ListWarpEffect = new List<WarpShaderLibrary.WarpEffect>();
            // tagCambioRiga is the rule for switching between the two warps added next.
            strSettingElement.strInfoWarpEffect.tagRegolaCambioWarp = MFStaticFunction.TagRegolaCambioWarp.tagCambioRiga;
            strSettingElement.strInfoWarpEffect.ListWarpEffect.Add(ImagesNewBuild.GetWarpGocciaSU());
            strSettingElement.strInfoWarpEffect.ListWarpEffect.Add(ImagesNewBuild.GetWarpGocciaGIU());
            return createCanvas.StartCreazioneCanvas(listaFoto, strSettingElement);

        }

    }
}
