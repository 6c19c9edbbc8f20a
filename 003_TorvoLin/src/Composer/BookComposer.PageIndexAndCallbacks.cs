/*
 * Extends the book composer window with its page-index dependency property, shared order state,
 * and handlers for background-apply progress and the FaceOff wizard. The predicates match layouts,
 * graphics and effects against the current or first page for list searches. Confirming the wizard
 * reloads the page, marks it modified and rebuilds its thumbnail; both wizard outcomes clear fcc
 * and refresh accessory data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using Ionic.Zip;
using CommonData;
using GarbeRel;
using FolderBrowser;
using ImageUtility;
using TorvoLin;
using TorvoLin.Manager;
using MiniatureLibrary;
using static MiniatureLibrary.Miniatura;
using CalroBex;
using CalroBex.LibriElement;
using TorvoLin.ViewModel;
using TorvoLin.MyUserControl;
using ShaderEffectLibrary;

namespace TorvoLin.Composer
{
    public partial class BookComposer : Window
    {
        /// <summary>
        /// Defaults to -1, and every change is routed through OnPageIndexChanged.
        /// </summary>
        public static DependencyProperty PageIndexProperty = DependencyProperty.Register(
            "PageIndex", typeof(Int32), typeof(BookComposer), new PropertyMetadata(-1, new PropertyChangedCallback(OnPageIndexChanged)));

        static CalroBex.StoreElement.Ordine OrdineLibro = null;
        public static bool FileMancanti = false;

        private void AggiornaProgressoApplicaSfondo()
        {
            this.brdApplicasfondo.Visibility = Visibility.Visible;
            ((Border) this.brdApplicasfondo.Child).Opacity = 1.0;
            // Progress is the share of pages processed so far: idAggPage 5 of 20 pages gives 0.25.
            // With no pages, the double division yields NaN or infinity rather than throwing.
            this.progress.PercentValue = idAggPage / (double) this.Libro.Pagine.Count;
            this.txtpbApp.Text = (this.progress.PercentValue / 100.0).ToString("P0");
        }

        private bool IsLayoutPaginaCorrente(TorvoLin.ViewModel.LayOutElement x)
        {
            // Compares by layout path, so PageIndex must point at an existing page.
            return x.PathSource == this.Libro.Pagine[this.PageIndex].Layout;
        }

        private bool IsGraficaBRIVOBEXTopPrimaPagina(CommonData.GraficaWithImage x)
        {
            return x.IDGrafica == this.Libro.Pagine[0].IDGraficaBRIVOBEXTop;
        }

        private bool IsGraficaBRIVOBEXTopCopertina(CommonData.GraficaWithImage x)
        {
            return x.IDGrafica == this.Libro.Pagine[0].IDGraficaBRIVOBEXTop;
        }

        private bool IsGrafica13749(CommonData.GraficaWithImage x)
        {
            return x.IDGrafica == 13749;
        }

        private bool IsEffettoOmbraBordino(GarbeRel.InfoTopEffect x)
        {
            return x.DisplayName == "Ombra + bordino";
        }

        private void WizardFaceOff_Conferma(object o, EventArgs i)
        {
            this.LoadPage(this.Libro.Pagine[this.PageIndex].XAML, this.PageIndex);
            ((FaceOff) this.Libro.Pagine[this.PageIndex]).PageStato = IStatoPage.Modificata;
            List<FrameworkElement> ARemove = new List<FrameworkElement>();
            Canvas extractCV = (Canvas) this.brdCanvas.Child;
            // Measuring and arranging at the border size lays out the canvas before it is rendered
            // into a thumbnail.
            extractCV.Measure(Utility.SizeSafe(this.brdCanvas.Width, this.brdCanvas.Height));
            extractCV.Arrange(new Rect(0.0, 0.0, this.brdCanvas.Width, this.brdCanvas.Height));
            // Print-only elements are collapsed for the snapshot and shown again afterwards, with
            // the same ARemove list passed to both calls.
            this.PManager.ShowCanvasStampa(extractCV, Visibility.Collapsed, ref ARemove);
            // Excludes the crop-mark host, the cover mask when it is visible, and both uncertainty
            // rectangles. Applies a monochrome effect for black-and-white books.
            this.Miniature.SetMiniatura(this.PageIndex, extractCV, ITipoMiniatura.FaceOff, Utility.SizeSafe(this.brdCanvas.Width, this.brdCanvas.Height), "FaceOff Pro", ModePage.Normal, new List<FrameworkElement>() { (FrameworkElement) this.brdCrocini.Parent, this.maskCopertina.IsVisible ? this.maskCopertina : null, this.rsctIncertezza, this.rsctIncertezzap }, this.Libro.Property.IsBlackWhite ? new Monocromatico() : null);
            this.PManager.ShowCanvasStampa(extractCV, Visibility.Visible, ref ARemove);
            this.AggiornaDatiAccessori();
            this.fcc = null;
        }

        private void WizardFaceOff_Annulla(object o, EventArgs i)
        {
            this.fcc = null;
            this.AggiornaDatiAccessori();
        }
    }
}
