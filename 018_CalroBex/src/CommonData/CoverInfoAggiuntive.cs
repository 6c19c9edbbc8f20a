/*
 * Computes where a logo box and an info-text box go on a book cover, from settings stored in a
 * Nodo tree. GetCoverAddendum drives the flow. It finds the format node and lets
 * GetFormatCoverInfo load sizes, edge distances and rotations into static fields. It then
 * optionally swaps width and height for quarter turns and has ResolveBox place each box against
 * the outer and inner cover rectangles and the spine. Values pass between these steps through
 * static fields, so one call must finish before another starts. CheckCoverInfoAddendum runs the
 * same lookups without reading values, and GetCoverFacts and GetposPrimaPagina read other cover
 * and page settings.
 */
using System;
using System.Collections.Generic;
using CalroBex;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CommonData
{
    public static class CoverInfoAggiuntive
    {
        /// <summary>
        /// Holds the name of the matched settings entry after a successful GetFormatCoverInfo, and
        /// is empty otherwise.
        /// </summary>
        private static String sName;                //chiave : "Jumbo-Cassa"
        /// <summary>
        /// Filled from the imgLogoPY node and passed on as the logo DataRect's SynkableImage.
        /// </summary>
        private static String sSynkableImage;		//Logo: F112 <==> Reload oppure ""
        /// <summary>
        /// Layout string for the text box, "nd" when not configured; it travels in the text
        /// DataRect's SynkableImage slot.
        /// </summary>
        private static String sInfoTextLayout;
        /// <summary>
        /// ResolveBox tests for exactly -1 to choose centring; any other value is a distance
        /// subtracted from the reference edge.
        /// </summary>
        private static double dLogoDistRightEdge;   // se valore === -1   ==>   "C_ALLINEAMENTO ORIZZONTALE CENTRALE"
        private static double dLogoDistBottomEdge;	// se valore === -1   ==>   "C_ALLINEAMENTO VERTICALE CENTRALE"
        /// <summary>
        /// Box sizes in the same units as the rectangles given to GetCoverAddendum;
        /// HandleBoxRotation may swap them in place.
        /// </summary>
        private static double dLogoWidth;
        private static double dLogoHeight;

        private static double dInfoTextDistRightEdge;   // se valore === -1   ==>   "C_ALLINEAMENTO ORIZZONTALE CENTRALE"
        private static double dInfoTextDistBottomEdge;	// se valore === -1   ==>   "C_ALLINEAMENTO VERTICALE CENTRALE"
        private static double dInfoTextWidth;
        private static double dInfoTextHeight;

        /// <summary>
        /// Angles in degrees; HandleBoxRotation accepts only 0, 90, 180, 270 and 360.
        /// </summary>
        private static int iLogoRotazione;
        private static int iInfoTextRotazione;
        
        
        /// <summary>
        /// Returns the value of the first node named sNodeName anywhere under nfmt, or "" when none
        /// exists; a match that is not a NodoValueString throws InvalidCastException, which the
        /// callers' try blocks catch.
        /// </summary>
        private static string GetStringNodeByIDF(Nodo nfmt, string sNodeName)
        {
            string sResult = "";

            TreeNode[] nds = nfmt.Nodes.Find(sNodeName, true);
            if (nds.Length > 0)
            {
                sResult = ((NodoValueString)nds[0]).Valore;
            }
            return sResult;
        }

        /// <summary>
        /// In caso di Rotazioni a 90/270 deve scambiare W/H 
        /// (N.B. Con angoli di rotazione diversi in 0,90,180,270 la funzione fallisce restituendo False Mask)
        /// </summary>
        private static bool HandleBoxRotation(double dRotation, ref double dBoxW, ref double dBoxH)
        {
            // Half and full turns keep the footprint, e.g. a 4 × 2 box at 180 stays 4 × 2.
            if (dRotation == 0d || dRotation == 180d || dRotation == 360d)
            {
                return true;
            }

            // Quarter turns swap the sides, so a 4 × 2 box at 90 becomes 2 × 4.
            if (dRotation == 90d || dRotation == 270d)
            {
                double dBoxWtemp = dBoxW;
                dBoxW = dBoxH;
                dBoxH = dBoxWtemp;
                return true;
            }
            // Any other angle, e.g. 45, leaves both sizes unchanged and returns false.
            return false;
        }

        /// <summary>
        /// Loads this format's box settings into the static fields and returns true only when the
        /// whole lookup chain and every required value is found. Every field is reset first, so a
        /// lookup that fails early leaves defaults rather than the previous format's values.
        /// </summary>
        private static bool GetFormatCoverInfo(NodoManager nm, Nodo nfmt)
        {   
            //vedi Decl.
            dInfoTextDistBottomEdge = 0d;
            dInfoTextDistRightEdge = 0d;
            dInfoTextWidth = 0d;
            dInfoTextHeight = 0d;

            dLogoDistBottomEdge = 0d;
            dLogoDistRightEdge = 0d;
            dLogoWidth = 0d;
            dLogoHeight = 0d;


            iInfoTextRotazione = 0;
            iLogoRotazione = 0;

            //vedi decl.
            sName = "";
            sSynkableImage = "";
            sInfoTextLayout = "nd";

            try
            {
                // The format node names which settings entry to use; an empty or missing name
                // means the format has no cover extras.
                string sCoverInfoAggiuntive = GetStringNodeByIDF(nfmt, "CoverInfoAggiuntive");
                if (sCoverInfoAggiuntive == "")
                {
                    return false;
                }
                string sTags = GetStringNodeByIDF(nfmt, "Tags"); // campo non usato
                // The entry is sought under the first TipoGrafia node, then its first
                // CoverInfoAggiuntive node, and the last step searches only direct children.
                TreeNode[] nds = nm.Nodes.Find("TipoGrafia", true);
                if (nds.Length == 0)
                {
                    return false;
                }
                TreeNode[] ndsCAi = ((Nodo)nds[0]).Nodes.Find("CoverInfoAggiuntive", true);
                if (ndsCAi.Length == 0)
                {
                    return false;
                }

                TreeNode[] ndInfo = ((Nodo)ndsCAi[0]).Nodes.Find(sCoverInfoAggiuntive, false);
                if (ndInfo.Length == 0)
                {
                    return false;
                }
                Nodo nd = ((Nodo)ndInfo[0]);

                // Popolo vars                           
                sName = sCoverInfoAggiuntive;
                // These values are required: a missing key gives null from the indexer and reading
                // Valore then throws, which the outer catch turns into false, possibly after some
                // fields were already filled.
                dLogoDistRightEdge = ((NodoValueFloat)nd.Nodes["LogoDistRightEdge"]).Valore;
                dLogoDistBottomEdge = ((NodoValueFloat)nd.Nodes["LogoDistBottomEdge"]).Valore;
                dLogoWidth = ((NodoValueFloat)nd.Nodes["LogoWidth"]).Valore;
                dLogoHeight = ((NodoValueFloat)nd.Nodes["LogoHeight"]).Valore;

                dInfoTextDistRightEdge = ((NodoValueFloat)nd.Nodes["InfoTextDistRightEdge"]).Valore;
                dInfoTextDistBottomEdge = ((NodoValueFloat)nd.Nodes["InfoTextDistBottomEdge"]).Valore;
                dInfoTextWidth = ((NodoValueFloat)nd.Nodes["InfoTextWidth"]).Valore;
                dInfoTextHeight = ((NodoValueFloat)nd.Nodes["InfoTextHeight"]).Valore;

                sSynkableImage = ((NodoValueSinkable)nd.Nodes["imgLogoPY"]).FileName;
                iLogoRotazione= ((NodoValueInt)nd.Nodes["LogoRotazione"]).Valore;

                // InfoTextRotazione and InfoTextLayout are optional: a missing or wrongly typed
                // node falls back to 0 and "nd" instead of failing the load.
                try
                {
                    iInfoTextRotazione = ((NodoValueInt)nd.Nodes["InfoTextRotazione"]).Valore;
                }
                catch
                {
                    iInfoTextRotazione = 0;
                }

                try
                {
                    sInfoTextLayout = ((NodoValueString)nd.Nodes["InfoTextLayout"]).Valore;
                }
                catch
                {
                    sInfoTextLayout = "nd";
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Positions one box. It sets the size from the box values and computes X and Y from the
        /// outer and inner rectangle sizes, the spine and flap widths, and the edge distances,
        /// writing them into rf. Any exception is reported through sResultDetail and a false
        /// result.
        /// </summary>
        private static bool ResolveBox(ref RectangleF rf, double dBoxWidth, double dBoxHeight, double dBoxDistRightEdge, double dBoxDistBottomEdge,
            double dSpineWdth, double dFlapWidth, float outerW, float outerH, float innerW, float innerH, ref string sResultDetail)
        {
            try
            {
                rf.Width = (float)dBoxWidth;               
                rf.Height = (float)dBoxHeight;
                // The inner rectangle is centred in the outer height and the box is measured up
                // from its bottom, e.g. outerH 32, innerH 30, distance 2 and box height 4 give 1 +
                // 30 − 2 − 4 = 25.
                rf.Y = (float)((outerH - innerH) / 2 + innerH - dBoxDistBottomEdge - dBoxHeight);

                // With a spine, X is measured leftward from (outerW − spine) / 2, e.g. outerW 62,
                // spine 2, distance 3 and box width 10 give 30 − 3 − 10 = 17.
                if (dSpineWdth > 0)
                {
                    if (dBoxDistRightEdge == -1)
                    {
                        if (dFlapWidth > 0)
                        {
                            // Centring with flaps uses the midpoint (2 × flap + outerW − spine) /
                            // 4, e.g. flap 8, outerW 62 and spine 2 give 19, so a 10-wide box
                            // starts at 14.
                            rf.X = (float)(((2 * dFlapWidth) + outerW - dSpineWdth) / 4) - (float)(dBoxWidth / 2);
                        }
                        else
                        {
                            // Centring without flaps uses (2 × outerW − innerW − spine) / 4, e.g.
                            // 62, 58 and 2 give 16, so a 10-wide box starts at 11.
                            rf.X = (float)((2 * outerW - innerW - dSpineWdth) / 4) - (float)(dBoxWidth / 2);
                        }
                    }
                    else
                    {
                        rf.X = (float)((outerW - dSpineWdth) / 2 - dBoxDistRightEdge - dBoxWidth);
                    }
                }
                else
                {
                    if (dBoxDistRightEdge == -1)
                    {
                        // No spine and -1 centres on the whole outer width, e.g. (40 − 10) / 2 =
                        // 15.
                        rf.X = (float)((outerW - dBoxWidth) / 2);
                    }
                    else
                    {
                        // Measures from the right side of the inner rectangle centred in the outer
                        // one, e.g. outerW 40, innerW 36, distance 3 and box 10 give 38 − 3 − 10 =
                        // 25.
                        rf.X = (float)(((outerW + innerW) / 2) - dBoxDistRightEdge - dBoxWidth);
                    }
                }
            }
            catch (Exception ex)
            {
                sResultDetail = ex.Message;
                return false;
            }
            return true;
        }

        ///Nuova Gestione Recupero Dati: 
        /// - Aggiunto Check Spine: 
        /// - - iSpineWidth === 0  =>    SENZA DORSO
        /// - - iSpineWidth &lt; 0  =>    GESTIONE ERRORE
        /// - - iSpineWidth &gt; 0  =>    CON DORSO
        /// - In input vengo sottoposti i rettangoli degli elementi da mettere in sicurezza
        ///     che poi andro a gestire in funzione della geometria del libro (iSpineWidth)
        /// 
        public static List<DataRect> GetCoverAddendum(
              NodoManager nm
            , int iIDFormato
            , RectangleF rOuter
            , RectangleF rInner
            , double dSpineWdth
            , double dFlapWidth
            , ref string sResultDetail
            , bool bRotate = false
            )
        {
            ///Ritorno
            List<DataRect> boxes = new List<DataRect>();
            boxes.Clear();
            
            // Each checked failure returns null, not an empty list, with its reason in
            // sResultDetail; success sets "Ok" and returns the two boxes.
            sResultDetail = "nd";

            //Lettura Info Formato
            Nodo nfmt = nm.GetNodoByFormato(iIDFormato);
            // An unknown format id stops here, before the static fields are touched.
            if (nfmt == null)
            {
                sResultDetail = "Nessun nodo presente per il fmt scelto";
                return null;
            }

            //Lettura Info AMASK 
            if (GetFormatCoverInfo(nm, nfmt) == false)
            {
                // Past this check the static fields hold this format's settings, which every later
                // step reads.
                sResultDetail = "Pool di Settaggi non trovato";
                return null;
            }

            //boxes[0] == LOGO
            //boxes[1] == TEXT

            RectangleF[] rfas = new RectangleF[2];


            //Reiniezione W/H Per Rotazioni 0/90/180/270
            if (bRotate )
            {
                // With bRotate false, stored sizes are used as they are even for 90 or 270; the
                // swap edits the static fields, and the next GetFormatCoverInfo reload overwrites
                // it.
                if (!HandleBoxRotation(iLogoRotazione, ref dLogoWidth, ref dLogoHeight))
                {
                    sResultDetail = "Logo: Errore Gestione Rotazione";
                    return null;
                }
            }

            if (ResolveBox(ref rfas[0], dLogoWidth, dLogoHeight, dLogoDistRightEdge, dLogoDistBottomEdge, dSpineWdth, dFlapWidth, rOuter.Width, rOuter.Height, rInner.Width, rInner.Height, ref sResultDetail) == false)
            {
                // The helper's message gets a prefix, e.g. "Logo: " followed by the exception
                // text.
                sResultDetail = "Logo: " + sResultDetail;
                return null;
            }


            // The logo box carries the image file name and the logo rotation.
            boxes.Add(new DataRect( TipoDataRect.Logo, rfas[0], sSynkableImage, iLogoRotazione ));
            
            
            if (bRotate)
            {
                if (!HandleBoxRotation(iInfoTextRotazione, ref dInfoTextWidth, ref dInfoTextHeight))
                {
                    sResultDetail = "Testo: Errore Gestione Rotazione";
                    return null;
                }
            }
            if (ResolveBox(ref rfas[1], dInfoTextWidth, dInfoTextHeight, dInfoTextDistRightEdge, dInfoTextDistBottomEdge, dSpineWdth, dFlapWidth, rOuter.Width, rOuter.Height, rInner.Width, rInner.Height, ref sResultDetail) == false)
            {
                sResultDetail = "Testo: " + sResultDetail;
                return null;
            }
            
            // The text box reuses the SynkableImage slot for the layout string.
            boxes.Add(new DataRect(TipoDataRect.Testo, rfas[1], sInfoTextLayout, iInfoTextRotazione ));
            sResultDetail = "Ok";
            return boxes;
        }

        /// <summary>
        /// Same lookup chain as GetFormatCoverInfo, returning true only if the named settings entry
        /// exists; it reads no values but clears the name, image and layout fields.
        /// </summary>
        public static bool CheckCoverInfoAddendum(NodoManager nm, Nodo nfmt)
        {
            //vedi decl.
            sName = "";
            sSynkableImage = "";
            sInfoTextLayout = "nd";

            try
            {
                // Controllo Che Sia Nodo Da Gestire
                string sCoverInfoAggiuntive = GetStringNodeByIDF(nfmt, "CoverInfoAggiuntive");
                if (sCoverInfoAggiuntive == "")
                {
                    return false;
                }

                string sTags = GetStringNodeByIDF(nfmt, "Tags"); // campo non usato

                // Controllo Esistenza Info Necessarie
                TreeNode[] nds = nm.Nodes.Find("TipoGrafia", true);
                if (nds.Length == 0)
                {
                    return false;
                }

                TreeNode[] ndsCAi = ((Nodo)nds[0]).Nodes.Find("CoverInfoAggiuntive", true);
                if (ndsCAi.Length == 0)
                {
                    return false;
                }
                TreeNode[] ndInfo = ((Nodo)ndsCAi[0]).Nodes.Find(sCoverInfoAggiuntive, false);
                if (ndInfo.Length == 0)
                {
                    return false;
                }                
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies size, resample size, offsets and DPI into a new CoverFacts from the node that
        /// NodoManager.GetCopertina returns. FormatCoverFacts is assigned before anything can fail,
        /// so on false it holds defaults or partly copied values, with the reason in sResultDetail.
        /// </summary>
        public static bool GetCoverFacts(Nodo nf, out CoverFacts FormatCoverFacts, ref string sResultDetail, Nodo Copertina)
        {
            FormatCoverFacts = new CoverFacts();
            
            try
            {
                NodoValueCopertinaInfo nc = null;
                nc = NodoManager.GetCopertina(nf, Copertina);

                if (nc == null)
                {
                    sResultDetail = "Nodo [Copertina] non presente";
                    return false;
                }


                FormatCoverFacts.dCoverClientWidth = nc.CopSupWidth;
                FormatCoverFacts.dCoverClientHeight = nc.CopSupHeight;

                FormatCoverFacts.dCoverResampleWidth = nc.CopSetPageW;
                FormatCoverFacts.dCoverResampleHeight = nc.CopSetPageH;
                FormatCoverFacts.dCoverResampleXoffset = nc.CopX;
                FormatCoverFacts.dCoverResampleYoffest = nc.CopY;

                FormatCoverFacts.iCoverDPI = nc.DPI;
            }
            catch (Exception ex)
            {
                sResultDetail = ex.Message;
                return false;
            }
                        
            sResultDetail = "OK";
            return true;
        }

        /// <summary>        
        /// - PosPrimaPagina è pari (iPosPrimaPagine = 0:  prima pagina della prima segnatura (prima pagina pari)
        /// </summary>
        public static void GetposPrimaPagina(Nodo nf, int iVersioneLibro, int iVersioneClient, ref string sCopertina, ref int iPosPrimaPagine)
        {
            // PosPrimaPagina       
            TreeNode[] tndssProprieta = nf.Nodes.Find("Proprieta", false);
            // No Proprieta child means no cover, "NO", and position 0.
            if (tndssProprieta.Length == 0)
            {
                iPosPrimaPagine = 0;
                sCopertina = "NO";
            }
            else
            {
                // A Proprieta node without a Copertina entry makes this line throw, and the
                // exception propagates to the caller.
                sCopertina = (((NodoValueString)(tndssProprieta[0].Nodes["Copertina"]))).Valore;
                // A position is read only when iVersioneLibro exceeds 4 or iVersioneClient exceeds
                // 41, e.g. book 5 with client 30 qualifies; otherwise iPosPrimaPagine keeps the
                // caller's value.
                if (iVersioneLibro > 4 || iVersioneClient > 41)
                {                    
                    iPosPrimaPagine = 0;
                
                    //Esecuzione del comportamento condfigurato nel vecchio modo
                    TreeNode[] tndssPosPrimaPagina = nf.Nodes.Find("PosPrimaPagina", false);
                    if (tndssPosPrimaPagina.Length != 0 && tndssPosPrimaPagina[0] != null)     // Trova:    PosPrimaPagina
                    {
                        iPosPrimaPagine = ((NodoValueInt)(tndssPosPrimaPagina[0])).Valore;
                    }
                    
                    //Esecuzione del nuovo comportamento
                    TreeNode[] tndssPagina = nf.Nodes.Find("Pagina", false);
                    // Pagina is read after PosPrimaPagina, so when both exist Pagina wins; with
                    // neither, the position stays 0.
                    if (tndssPagina.Length != 0 && tndssPagina[0] != null)      // Trova: <PoolSettaggi> - <Nodi> - <Pagina>
                    {
                        iPosPrimaPagine = ((NodoValueInt)(tndssPagina[0])).Valore;
                    }
                }
            }
        }
    }
}
