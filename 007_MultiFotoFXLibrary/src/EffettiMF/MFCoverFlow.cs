/*
 * Builds a cover-flow layout from a list of photo paths. After checking the count against MinFoto
 * and MaxFoto, CoverFlow asks ImagesNewBuild for one Image per path and overlaps them in a single
 * Grid, with left margins from NewPointCoverflow. Every image after the first gets one of two
 * WarpEffect settings. The margin side and the warp both come from the same IsNumberPair test on
 * the image's 1-based position. Each placed image is recorded as an InfoElement, and that growing
 * list drives the next position and the final sizes. The grid goes through ApplicaRiflesso, and
 * the StackPanel it returns is placed in a Canvas on the EsitoReturn.
 */
using FxTool.DataModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using WarpShaderLibrary;

namespace MultiFotoFXLibrary.EffettiMF
{
    public class MFCoverFlow
    {
        /// <summary>
        /// Created once per instance from the StrINIT given to the constructor and reused by every
        /// CoverFlow call, both to build each image and to turn the finished grid into a
        /// StackPanel.
        /// </summary>
        private ImagesNewBuild imageNewBuild;

        public MFCoverFlow(MFStaticFunction.StrINIT strInit)
        {
            imageNewBuild = new ImagesNewBuild(strInit);
        }

        /// <summary>
        /// The returned sEsito always holds the required-count message; iEsito becomes -1 for a
        /// null list and -2 for a count outside MinFoto..MaxFoto, and only a call that passes both
        /// checks gets MyCanvas.
        /// </summary>
        public EsitoReturn CoverFlow(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            // Never changed, so every image is created and recorded with rotation 0.
            int iRotation = 0;
            Point posizioneImmagine;
            InfoElement currentInfoElement;
            List<InfoElement> listInfoElement = new List<InfoElement>();

            Canvas mCanvas = new Canvas();
            mCanvas.Width = 0;
            mCanvas.Height = 0;

            Grid griglia = new Grid();

            EsitoReturn esitoReturn = new EsitoReturn();
            // Built before the checks, so the message is returned on success as well; e.g. MinFoto
            // 3 and MaxFoto 7 give "Per questo effetto, devi selezionare da 3 a 7 foto", and
            // MinFoto equal to MaxFoto at 5 gives "... selezionare 5 foto".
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

            /* *******************************************************************
             * Inizio applicazione dell'effetto coverflow.
             * ******************************************************************/
            posizioneImmagine = new Point(0, 0);
            // Each image gets a z-index one lower than the previous one, so where images overlap,
            // the first one draws on top and later ones sit behind.
            int z_index = 1000;
            // Integer division spreads 3000 over the photos, e.g. 4 photos give 750 and 7 give
            // 428. The list must not be empty here, because a zero count throws
            // DivideByZeroException.
            int dimMaxFoto = (3000 / listaFoto.Count);

            double maxHCanvas = 0;
            double maxYCanvas = 0;
            int i = 0;
            foreach (String immagine in listaFoto)
            {
                ++i;
                Image myImage = imageNewBuild.CreateNewImage(i, immagine, iRotation, dimMaxFoto);

                Panel.SetZIndex(myImage, z_index);
                z_index--;

                // The first image, placed while the list is still empty, keeps no effect.
                if (listInfoElement.Count > 0)
                {
                    // Count + 1 is the 1-based position of the image being placed, and
                    // NewPointCoverflow runs the same test, so the warp choice and the offset side
                    // always agree.
                    if (MFStaticFunction.IsNumberPair(listInfoElement.Count + 1))
                    {
                        myImage.Effect = GetWarpEffectRight();
                    }
                    else
                    {
                        myImage.Effect = GetWarpEffectLeft();
                    }

                    // Freezing makes the WarpEffect read-only; each getter builds a fresh
                    // instance, so no two images share one.
                    if (myImage.Effect.CanFreeze)
                    {
                        myImage.Effect.Freeze();
                    }
                }

                // Called before the current image is added, so the list holds only the earlier
                // images.
                posizioneImmagine = NewPointCoverflow(listInfoElement);

                // Only the left margin moves an image. All images share the Grid's single cell,
                // and bottom alignment lines up images of different heights on one baseline.
                myImage.Margin = new Thickness(posizioneImmagine.X, 0, 0, 0);
                myImage.VerticalAlignment = VerticalAlignment.Bottom;
                griglia.Children.Add(myImage);


                //Inserisco le informazioni in questa struttura
                currentInfoElement = new InfoElement();
                currentInfoElement.type = myImage.GetType();
                currentInfoElement.rotazione = iRotation;
                currentInfoElement.posizione = posizioneImmagine;
                // Width and Height come from CreateNewImage and are truncated to int. The canvas
                // sizing and the following positions use these stored values.
                currentInfoElement.wFoto = (int)myImage.Width;
                currentInfoElement.hFoto = (int)myImage.Height;
                listInfoElement.Add(currentInfoElement);

                // Keeps the rightmost edge reached. Since Y is always 0, the next check simply
                // keeps the tallest image height.
                if (currentInfoElement.posizione.X + currentInfoElement.wFoto > maxHCanvas)
                {
                    maxHCanvas = currentInfoElement.posizione.X + currentInfoElement.wFoto;
                }

                if (currentInfoElement.posizione.Y + currentInfoElement.hFoto > maxYCanvas)
                {
                    maxYCanvas = currentInfoElement.posizione.Y + currentInfoElement.hFoto;
                }

            }

            griglia.Width = maxHCanvas;
            griglia.Height = maxYCanvas;

            StackPanel myStack = imageNewBuild.ApplicaRiflesso(griglia);

            mCanvas.Children.Add(myStack);
            // The canvas adds 20 to the width and reserves twice the grid height plus 10, which is
            // the room it leaves for the StackPanel built from the grid.
            mCanvas.Width = maxHCanvas + 20;
            mCanvas.Height = maxYCanvas * 2 + 10;

            esitoReturn.MyCanvas = mCanvas;
            return (esitoReturn);
        }

        /// <summary>
        /// Returns (0,0) for the first image. Otherwise it takes the image one place back when only
        /// one exists, or two places back. It then moves half that image's width right or left, as
        /// IsNumberPair decides for the new position, and Y stays 0. For the fourth image, Count is
        /// 3 and element 1 is used; at X 200 with width 400 the result is 400 or 0.
        /// </summary>
        private Point NewPointCoverflow(List<InfoElement> listInfoElement)
        {
            if (listInfoElement.Count == 0)
            {
                return new Point(0, 0);
            }

            int goTo = 1;
            if (listInfoElement.Count > 1)
            {
                goTo = 2;
            }

            InfoElement posPrevious = listInfoElement[listInfoElement.Count - goTo];
            bool isNumberPair = MFStaticFunction.IsNumberPair(listInfoElement.Count + 1);

            double xPosition = 0;
            double yPosition = 0;

            if (isNumberPair)
            {
                xPosition = posPrevious.posizione.X + (posPrevious.wFoto / 2d);
            }
            else
            {
                xPosition = posPrevious.posizione.X - (posPrevious.wFoto / 2d);
            }

            return new Point(xPosition, yPosition);
        }


        /// <summary>
        /// Returns a new, unfrozen WarpEffect. Its U values run from 0.15 down to 0.0, the reverse
        /// of GetWarpEffectLeft, and its R and L values also differ from that method's.
        /// </summary>
        private WarpEffect GetWarpEffectRight()
        {
            WarpEffect warpEffect = new WarpEffect();
            warpEffect.D1 = 1.0;
            warpEffect.D2 = 1.0;
            warpEffect.D3 = 1.0;
            warpEffect.D4 = 1.0;
            warpEffect.U1 = 0.15;
            warpEffect.U2 = 0.1;
            warpEffect.U3 = 0.05;
            warpEffect.U4 = 0.0;
            warpEffect.R1 = 1.0;
            warpEffect.R2 = 1.0;
            warpEffect.R3 = 1.0;
            warpEffect.R4 = 1.0;
            warpEffect.L1 = 0.3;
            warpEffect.L2 = 0.3;
            warpEffect.L3 = 0.3;
            warpEffect.L4 = 0.3;

            return warpEffect;
        }

        /// <summary>
        /// The counterpart used when IsNumberPair is false for the image's position. It is a new
        /// instance per call, frozen afterwards by CoverFlow.
        /// </summary>
        private WarpEffect GetWarpEffectLeft()
        {
            WarpEffect warpEffect = new WarpEffect();
            warpEffect.D1 = 1.0;
            warpEffect.D2 = 1.0;
            warpEffect.D3 = 1.0;
            warpEffect.D4 = 1.0;
            warpEffect.U1 = 0.0;
            warpEffect.U2 = 0.05;
            warpEffect.U3 = 0.1;
            warpEffect.U4 = 0.15;
            warpEffect.R1 = 0.7;
            warpEffect.R2 = 0.7;
            warpEffect.R3 = 0.7;
            warpEffect.R4 = 0.7;
            warpEffect.L1 = 0.0;
            warpEffect.L2 = 0.0;
            warpEffect.L3 = 0.0;
            warpEffect.L4 = 0.0;

            return warpEffect;
        }
    }
}
