/*
 * Holds the settings types that layout code passes around, plus an even-number test. Enums choose
 * the rotation transform and the warp change rule. The structs group border, shadow, offset,
 * rotation range, startup and warp list settings, most of them nested inside StrSettingElement.
 */
using System.Windows;
using System.Windows.Media;
using WarpShaderLibrary;

namespace MultiFotoFXLibrary.EffettiMF
{
    public class MFStaticFunction
    {
        /// <summary>
        /// Returns true for even numbers, including 0 and negative even ones. The C# remainder
        /// keeps the sign, so -3 % 2 is -1 and gives false.
        /// </summary>
        public static bool IsNumberPair(int num)
        {
            if (num % 2 == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// tagRenderTransform rotates only the drawing, while tagLayoutTransform makes layout
        /// reserve room for the rotated bounds.
        /// </summary>
        public enum TagRotateTransform
        {
            tagRenderTransform,
            tagLayoutTransform
        }
        public struct StrRotazioneBord
        {
            public int MinAngle;
            public int MaxAngle;
        }
        public struct StrOffSet
        { 
            public int MinX;
            public int MaxX;
            public int MinY;
            public int MaxY;
            public int MinYAccapo;
            public int MaxYAccapo;
            public int MinXAccapo;
            public int MaxXAccapo;
        }

        /// <summary>
        /// ApplicaBorder reads indexActual as the list position to use and writes the next position
        /// back. That change persists only because it receives the enclosing StrSettingElement by
        /// ref.
        /// </summary>
        public struct StrInfoWarpEffect
        {
            public int indexActual;
            public System.Collections.Generic.List<WarpEffect> ListWarpEffect;
            public TagRegolaCambioWarp tagRegolaCambioWarp;
        }
        public enum TagRegolaCambioWarp
        {
            tagAlternato,
            tagCambioRiga,
        }

        public struct StrINIT
        {
            public System.Windows.Controls.ProgressBar progressBar;
            public string PathMF;
        }

        public struct StrOmbraCanvasFinale
        {
            public bool Applica;
            public int BlurRadius;
            public int ShadowDepth;
            public System.Windows.Media.Color Colore;
        }
        
        /// <summary>
        /// Applica gates only the border styling. ApplicaBorder reads ImageIsChild and
        /// tagRotateTransform whether or not Applica is set.
        /// </summary>
        public struct StrBorderEffectOnPhoto
        {
            public bool Applica;
            public bool ImageIsChild; //tagFalse = canvas;
            public int CornerRadius;
            public int Thickness;
            public double Padding;
            public System.Windows.Media.Brush borderBrush;
            public System.Windows.Media.Brush Background;
            public TagRotateTransform tagRotateTransform;
        }



        /// <summary>
        /// As a struct it is copied on assignment, so code that must keep changes such as the warp
        /// position passes it by ref.
        /// </summary>
        public struct StrSettingElement
        {
            public FxTool.DataModel.TagFxApp TagfxApp;
            public bool CambioRiga;
            public int ContatoreFoto;
            public int ContatoreRighe;
            public int NumFotoXRiga;
            public bool CompletaRiga;
            public StrOmbraCanvasFinale strOmbraCanvasFinale;
            public System.Windows.Media.Brush BackgroundCanvasFinale;
            public StrBorderEffectOnPhoto strBorderEffectOnPhoto;
            public StrRotazioneBord strRotazioneBord;
            public bool StendiLeVerticali;
            public bool ApplicaRiflessoIMG;
            public bool TopFotoInLine; //è attivo per i layout che stanno attaccati tipo polaroid
            public StrOffSet strOffSet;
            public bool DisabilitaOffsetXSeCambioRiga;
            public bool DisabilitaOffsetYSeCambioRiga;
            public bool CreaImageQuadrata;
            public StrInfoWarpEffect strInfoWarpEffect;

        }//END STRUCT DECLARTION BO

    }
}
