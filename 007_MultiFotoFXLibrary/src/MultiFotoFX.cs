/*
 * Single entry point for the multi-photo effects. It keeps the StrINIT passed to its constructor,
 * and for every request it builds a new effect object from it and returns that object's
 * EsitoReturn unchanged. Because each call gets a fresh object, no per-instance settings or layout
 * history carry over between calls. This matters for MF3D, which keeps one shared settings object
 * per instance.
 */
using FxTool.DataModel;
using MultiFotoFXLibrary.EffettiMF;
using System.Collections.Generic;
using System.Windows.Controls;

namespace MultiFotoFXLibrary
{
    public class MultiFotoFX
    {      
        /// <summary>
        /// Handed to every effect object built here; CreateCanvas takes its progress bar from it.
        /// </summary>
        private MFStaticFunction.StrINIT strINIT;
        public MultiFotoFX(MFStaticFunction.StrINIT strInit)
        {
            strINIT = strInit;
        }

        #region MFCoverFlow
        /// <summary>
        /// Each wrapper forwards both arguments as given and does no checks of its own.
        /// </summary>
        public EsitoReturn CoverFlow(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFCoverFlow MFCoverFlow = new MFCoverFlow(strINIT);
            return MFCoverFlow.CoverFlow(listaFoto, appMultiFotoDM);
        }
        #endregion MFCoverFlow

        #region MFMuroDiFoto

        public EsitoReturn FotoApp(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFMuroDiFoto MFMuroDiFoto = new MFMuroDiFoto(strINIT);
            return MFMuroDiFoto.FotoApp(listaFoto, appMultiFotoDM);
           
        }
    
        public EsitoReturn FotoBlock(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFMuroDiFoto MFMuroDiFoto = new MFMuroDiFoto(strINIT);
            return MFMuroDiFoto.FotoBlock(listaFoto, appMultiFotoDM);
        }
   
        public EsitoReturn Sparigliate(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFMuroDiFoto MFMuroDiFoto = new MFMuroDiFoto(strINIT);
            return MFMuroDiFoto.Sparigliate(listaFoto, appMultiFotoDM);
        }

        public EsitoReturn Sparse(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFMuroDiFoto MFMuroDiFoto = new MFMuroDiFoto(strINIT);
            return MFMuroDiFoto.Sparse(listaFoto, appMultiFotoDM);
        }

        public EsitoReturn MuroDiFoto(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFMuroDiFoto MFMuroDiFoto = new MFMuroDiFoto(strINIT);
            return MFMuroDiFoto.MuroDiFoto(listaFoto, appMultiFotoDM);
        }
        public EsitoReturn BlackWall(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFMuroDiFoto MFMuroDiFoto = new MFMuroDiFoto(strINIT);
            return MFMuroDiFoto.BlackWall(listaFoto, appMultiFotoDM);
        }


        #endregion MFMuroDiFoto

        #region MFnXnFoto
        public EsitoReturn Foto2x2(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MFnXnFoto mFnXnFoto = new MFnXnFoto(strINIT);
            return mFnXnFoto.Foto2x2(listaFoto, appMultiFotoDM);
        }
        #endregion MFnXnFoto

        #region MF3D

        /// <summary>
        /// MF3D methods return -1 for a null list and -2 for a count outside MinFoto..MaxFoto
        /// before any canvas is built.
        /// </summary>
        public EsitoReturn FotoBandiere(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MF3D mF3D = new MF3D(strINIT);
            return mF3D.FotoBandiere(listaFoto, appMultiFotoDM);
        }
        public EsitoReturn Sfere(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MF3D mF3D = new MF3D(strINIT);
            return mF3D.Sfere(listaFoto, appMultiFotoDM);
        }
        public EsitoReturn Onde(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MF3D mF3D = new MF3D(strINIT);
            return mF3D.Onde(listaFoto, appMultiFotoDM);
        }
        public EsitoReturn Gocce(List<string> listaFoto, AppMultiFotoDM appMultiFotoDM)
        {
            MF3D mF3D = new MF3D(strINIT);
            return mF3D.Gocce(listaFoto, appMultiFotoDM);
        }
        #endregion MF3D

    }
}
