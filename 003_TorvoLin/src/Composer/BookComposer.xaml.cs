/*
 * Manages the composer's lifetime and its page-by-page mode setup. Dispose releases image sources
 * from the photo view model, detaches the canvas and forces collections. A change to the PageIndex
 * dependency property goes through a static callback into the instance OnPageIndexChanged. That
 * method reloads the page and resets tabs, buttons and layouts according to themes, locked pages
 * and locked elements. The init methods and identificaAmbiente set the starting mode by writing
 * the static ElementManager flags and saving the canvas context menu in cmMain, and
 * OnPageIndexChanged reads and restores both later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using TorvoLin.Manager;
using Ionic.Zip;
using CalroBex.LibriElement;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using TorvoLin.ViewModel;
using CalroBex;
using GarbeRel;
using TorteNex;
using System.Printing;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Windows.Input.StylusPlugIns;
using TorvoLin.Composer;
using System.Net.Http;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interazione alla logica per BookComposer.xaml
    /// </summary>
    public partial class BookComposer : IDisposable
    {
        #region Overrides
        /// <summary>
        /// Any exception is traced and swallowed, so Dispose does not throw, but every step after
        /// the failing one is skipped. Unsubscribing from the static PreventivoVetrinaEnd event
        /// comes first, so the static event stops holding a reference to this composer.
        /// </summary>
        public void Dispose()
        {
            try
            {
                PreventivoManager.PreventivoVetrinaEnd -= PreventivoManager_PreventivoVetrinaEnd;

                // Each of the three photo collections is handled the same way: every item's source
                // is frozen and released, then the collection is emptied.
                if (tabFoto != null && tabFoto.DataContext != null)
                {
                    if ((tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).Fotos != null)
                    {
                        foreach (FolderBrowser.PhotoBrowser img in (tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).Fotos)
                        {
                            if (img != null && img.Source != null)
                            {
                                // Freezing and then nulling Source detaches the bitmap from the
                                // image control, so it can be collected once nothing else
                                // references it.
                                img.Source.Freeze();
                                img.Source = null;
                            }
                        }

                        (tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).Fotos.Clear();
                    }

                    if ((tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).FotoSfondi != null)
                    {
                        foreach (FolderBrowser.PhotoBrowser imgSfondi in (tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).FotoSfondi)
                        {
                            // The cast to Image is how these loops reach Source; an item that is
                            // not an Image throws InvalidCastException, which the outer catch
                            // logs.
                            var img = (Image)imgSfondi;
                            img.Source.Freeze();
                            img.Source = null;
                        }

                        (tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).FotoSfondi.Clear();
                    }

                    if ((tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).FotoSingle != null)
                    {
                        foreach (FolderBrowser.PhotoBrowser imgSfondi in (tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).FotoSingle)
                        {
                            var img = (Image)imgSfondi;
                            img.Source.Freeze();
                            img.Source = null;
                        }

                        (tabFoto.DataContext as TorvoLin.ViewModel.FotosVM).FotoSingle.Clear();
                    }
                }

                if (brdCanvas != null)
                {
                    // Detaching the border's child drops the current page's visual tree from the
                    // composer.
                    brdCanvas.Child = null;
                }

                if (Resources != null)
                {
                    Resources.Clear();
                }

                // Forced collections run on both sides of SuppressFinalize, which tells the
                // runtime not to call a finalizer for this instance.
                GC.Collect(10, GCCollectionMode.Forced);
                GC.SuppressFinalize(this);
                GC.Collect(10, GCCollectionMode.Forced);
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                Trace.TraceError("Errore in dispose: " + ex.StackTrace);
            }
        }
        #endregion Overrides

        #region DependencyProperties
        /// <summary>
        /// CLR wrapper over PageIndexProperty. The static OnPageIndexChanged below has the
        /// property-changed callback signature and forwards both old and new values.
        /// </summary>
        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        /// <summary>
        /// Unboxes both values as int. An old value of -1 is treated as "no page shown yet" by the
        /// instance overload.
        /// </summary>
        private static void OnPageIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bk = (BookComposer)d;
            var index = (int)e.NewValue;
            var oldindex = (int)e.OldValue;
            bk.OnPageIndexChanged(index, oldindex);
        }

        /// <summary>
        /// Order matters: flags written early, such as IsDesignComposition, are read by
        /// MostraCopertinaDesign, and IsTemaComposition can be overwritten again by the
        /// QuadroCopertina and ElementoBloccato branches further down, so the last matching branch
        /// wins.
        /// </summary>
        private void OnPageIndexChanged(int index, int oldindex)
        {
            // Clears the last selected element so nothing from the previous page stays active
            // after the switch.
            GarbeRel.ElementManager.LastZentazoElement = null;

            if (imgRitorna.Visibility == Visibility.Visible)
            {
                FXAPPTool.CloseTab();
            }
            // On the first page change, page 0 is loaded explicitly and used as the old index.
            // Example: -1 → 0 calls LoadPage(Pagine[0]) and then TrasformaPaginaCopertina(0, 0).
            if (oldindex == -1)
            {
                oldindex = 0;
                LoadPage(Libro.Pagine[oldindex].XAML, oldindex);
            }
            else if (oldindex >= Libro.Pagine.Count)
                oldindex = index;

            // An old index past the end of Pagine, for example after pages were removed, has
            // already been replaced by the new index. Example: 10 pages, old 12, new 3 gives
            // oldindex 3, so Pagine[oldindex] further down stays in range.
            TrasformaPaginaCopertina(index, oldindex);

            // With a non-empty temagraficadesign, the locked-page list sets both theme and design
            // flags for this page. Without that list, only the design flag is cleared and
            // IsTemaComposition keeps its earlier value.
            if (temagraficadesign != "")
            {
                if (Libro.PagineLockate != null)
                {
                    var istema = PaginaLockata(index);

                    ElementManager.IsTemaComposition = istema;
                    ElementManager.IsDesignComposition = istema;
                }
                else
                {
                    ElementManager.IsDesignComposition = false;
                }

                // The cover design panel appears only on page 0. Its label comes from
                // Pagine[PageIndex], which already holds the new value while the change callback
                // runs.
                if (index == 0)
                {
                    FXAPPTool.MostraCopertinaDesign(Visibility.Visible, ElementManager.IsDesignComposition,
                     Libro.Pagine[PageIndex].Tipo == BaseType.Cover ? "Stile Copertina" : "Stile Pagina");
                }
                else
                {
                    FXAPPTool.MostraCopertinaDesign(Visibility.Collapsed, false, "Stile Copertina");
                }
            }
            else
            {
                FXAPPTool.MostraCopertinaDesign(Visibility.Collapsed, false, "Stile Copertina");
                ElementManager.IsDesignComposition = false;
            }

            AggiornaMaskCopertina(index);

            // When the theme tab is shown, the composition type is forced to Tema and copied,
            // together with the background brush, into the backup InfoTipoComposizioneBK.
            if (tabTema.Visibility == Visibility.Visible)
            {
                PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Tema;
                if (PManager != null && PManager.InfoTipoComposizione != null && PManager.InfoTipoComposizioneBK != null)
                {
                    PManager.InfoTipoComposizioneBK.TipoComposizione = PManager.InfoTipoComposizione.TipoComposizione;
                    PManager.InfoTipoComposizioneBK.BrushSfondo = PManager.InfoTipoComposizione.BrushSfondo;
                }
            }

            // With a quadro cover, both flags become true on cover pages and the inner block is
            // skipped. On other pages both are false, so the canvas menu saved in cmMain and the
            // standard image template are restored and the editing tabs come back.
            if (Libro.Property.QuadroCopertina != null)
            {
                btnPersDorso.Visibility = Visibility.Hidden;

                ElementManager.IsTemaComposition = Libro.Pagine[index].Tipo == BaseType.Cover;
                ElementManager.IsTemaLockato = ElementManager.IsTemaComposition;

                if (!ElementManager.IsTemaLockato)
                {
                    if (ElementManager.IsTemaComposition)
                    {
                        initGraficaLock();
                        tabSfondi.Visibility = Visibility.Hidden;
                        tabClipArt.Visibility = Visibility.Hidden;

                        btnPersCornice.Visibility = Visibility.Visible;
                        btnPersDorso.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        brdCanvas.ContextMenu = cmMain;
                        Fotos.ItemTemplate = (DataTemplate)FindResource("GraficaSelectedImageTemplate");

                        tabSfondi.Visibility = Visibility.Visible;
                        tabClipArt.Visibility = Visibility.Visible;
                        tabClipFrasi.Visibility = Visibility.Visible;
                        tabLY.Visibility = Visibility.Visible;

                        btnPersCornice.Visibility = Visibility.Hidden;
                    }
                }

                // The twelve str controls are enabled exactly when the new page is not a cover.
                // This is recomputed on every page change.
                str0.IsEnabled = str1.IsEnabled = str2.IsEnabled = str3.IsEnabled = !(Libro.Pagine[index].Tipo == BaseType.Cover);
                str4.IsEnabled = str5.IsEnabled = str6.IsEnabled = str7.IsEnabled = !(Libro.Pagine[index].Tipo == BaseType.Cover);
                str8.IsEnabled = str00.IsEnabled = str01.IsEnabled = str02.IsEnabled = !(Libro.Pagine[index].Tipo == BaseType.Cover);
            }

            // With a locked element, OnlyCopertina repeats the cover/non-cover switch above.
            // Otherwise, a Standard composition refreshes layouts for every page that is not a
            // FaceOff.
            if (Libro.Property.ElementoBloccato != null)
            {
                if (Libro.Property.ElementoBloccato.OnlyCopertina)
                {
                    ElementManager.IsTemaComposition = Libro.Pagine[index].Tipo == BaseType.Cover;

                    if (ElementManager.IsTemaComposition)
                    {
                        tabSfondi.Visibility = Visibility.Hidden;
                        tabClipArt.Visibility = Visibility.Hidden;

                        btnPersCornice.Visibility = Visibility.Visible;
                        btnPersDorso.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        brdCanvas.ContextMenu = cmMain;
                        Fotos.ItemTemplate = (DataTemplate)FindResource("GraficaSelectedImageTemplate");

                        tabSfondi.Visibility = Visibility.Visible;
                        tabClipArt.Visibility = Visibility.Visible;
                        tabClipFrasi.Visibility = Visibility.Visible;
                        tabLY.Visibility = Visibility.Visible;

                        btnPersCornice.Visibility = Visibility.Hidden;
                    }

                    str0.IsEnabled = str1.IsEnabled = str2.IsEnabled = str3.IsEnabled = !(Libro.Pagine[index].Tipo == BaseType.Cover);
                    str4.IsEnabled = str5.IsEnabled = str6.IsEnabled = str7.IsEnabled = !(Libro.Pagine[index].Tipo == BaseType.Cover);
                    str8.IsEnabled = str00.IsEnabled = str01.IsEnabled = str02.IsEnabled = !(Libro.Pagine[index].Tipo == BaseType.Cover);
                }
                else
                {
                    if (PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.Standard)
                    {
                        if (!(Libro.Pagine[index] is FaceOff))
                        {
                            // When the page type differs from the previous page's type, cached
                            // layouts and the current image count are cleared, so the next
                            // loadLays starts fresh for the new type.
                            if (Libro.Pagine[index].GetType() != Libro.Pagine[oldindex < 0 ? 0 : oldindex].GetType())
                            {
                                lyModel.Layouts.Clear();
                                lyModel.NumeroImmaginiCorrenti = 0;
                            }
                            // With no placeholders, one-image layouts are loaded, and a page with
                            // no photos gets the first layout applied automatically, with a web
                            // layout preferred. Example: an empty page with three LaysWeb entries
                            // gets LaysWeb[0]. This needs loadLays(1) to leave at least one entry
                            // in Layouts.
                            var seg = PManager.CountSegnaposto();
                            if(seg==0)
                            {
                                loadLays(1);
                                if (PManager.CountFoto(false).Count == 0)
                                {
                                    var ly = lyModel.lyManager.GetFromPath(lyModel.Layouts[0].PathSource);

                                    if (App.storeViewModel.LaysWeb.Count > 0)
                                    {
                                        ApplicaLayOutWeb(App.storeViewModel.LaysWeb[0]);
                                    }
                                    else
                                    {
                                        ApplicaLayout(ly);
                                    }
                                }
                            }
                            else if (brdLays.IsVisible)
                            {
                                // With placeholders, layouts matching their count are reloaded
                                // only while the layout panel is visible.
                                loadLays(seg);
                            }

                            // Called without forcing, so the layout panel is shown only if the LY
                            // tab is already selected.
                            ShowLayout();
                        }
                    }
                    else
                    {
                        // A non-Standard composition shows the spine button. The check below hides
                        // it again unless the page is a Copertina.
                        btnPersDorso.Visibility = Visibility.Visible;
                        btnPersCornice.Visibility = Visibility.Hidden;
                    }
                }
            }

            // Final correction after all branches: the spine button stays visible only on
            // Copertina pages.
            if (btnPersDorso.Visibility == Visibility.Visible && !(Libro.Pagine[index] is CalroBex.LibriElement.Copertina))
                btnPersDorso.Visibility = Visibility.Hidden;

            // A non-empty temabiglietto hides the backgrounds tab whatever the branches above
            // decided.
            if (temabiglietto != "")
                tabSfondi.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// PagineLockate holds page indexes each followed by ";". A leading ";" is added so that
        /// only a whole index matches, not a longer number ending the same way ("1;" in "11;").
        /// A null string means no page is locked.
        /// </summary>
        private bool PaginaLockata(int index)
        {
            // Example: PagineLockate "0;3;" becomes ";0;3;", so index 3 matches ";3;" while index
            // 13 looks for ";13;" and does not match.
            return Libro.PagineLockate != null && (";" + Libro.PagineLockate).Contains(";" + index + ";");
        }

        /// <summary>
        /// This method only shows panels and never hides them. The web wrap panel is chosen over
        /// the local one whenever web layouts exist. Forcing selects the LY tab only while the menu
        /// is visible.
        /// </summary>
        private void ShowLayout(bool forzaTabLY = false)
        {
            if (forzaTabLY && menu.IsVisible)
                menu.SelectedItem = tabLY;
            if (menu.IsVisible && menu.SelectedItem == tabLY)
            {
                brdLays.Visibility = Visibility.Visible;
                if(App.storeViewModel.LaysWeb.Count > 0)
                {
                    lywrapWeb.Visibility = Visibility.Visible;
                }
                else
                lywrap.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The two discrete key frames keep visfrom at 0 ms and switch to visto at 400 ms, so the
        /// change is a delayed step rather than a fade. After it ends, the animation holds visto
        /// over the local Visibility value until it is removed.
        /// </summary>
        private void AnimaInteraction(Border b, Visibility visfrom, Visibility visto)
        {
            var oa = new ObjectAnimationUsingKeyFrames();

            b.Opacity = 1;
            oa.Duration = new TimeSpan(0, 0, 0, 0, 400);
            DiscreteObjectKeyFrame okf1 = new DiscreteObjectKeyFrame(visfrom, new TimeSpan(0, 0, 0, 0, 0));
            oa.KeyFrames.Add(okf1);
            DiscreteObjectKeyFrame okf2 = new DiscreteObjectKeyFrame(visto, new TimeSpan(0, 0, 0, 0, 400));
            oa.KeyFrames.Add(okf2);
            b.BeginAnimation(Border.VisibilityProperty, oa);
        }

        /// <summary>
        /// Stores both mode flags, then switches between the foto-quadro/gadget tab set and the
        /// standard tab set. Assisted composition is turned off in the special modes and on
        /// otherwise.
        /// </summary>
        private void showFotoQyadroTabs(bool fotoquadro, bool composergadget)
        {
            FotoQuadro = fotoquadro;
            IsGadgetComposer = composergadget;

            if (fotoquadro || composergadget)
            {
                // The effects list shares FXAPPTool's EffettiVM instance, so setting the family
                // tag here also changes what FXAPPTool sees.
                lsEffFQ.DataContext = FXAPPTool.DataContext;
                (lsEffFQ.DataContext as FxTool.VM.EffettiVM).Tag_FxFamiglia = FxTool.DataModel.TagFxFamiglia.FotoQuadro;
                tabFotoquadro.Visibility = Visibility.Visible;
                tabGenerale.Visibility = Visibility.Hidden;
                tabClipArt.Visibility = Visibility.Hidden;
                tabLY.Visibility = Visibility.Hidden;
                tabStrumenti.Visibility = Visibility.Hidden;
                tabSfondi.Visibility = Visibility.Hidden;
                FXAPPTool.Visibility = Visibility.Hidden;

                // With a single page, the page arrows are hidden because there is nothing to move
                // to.
                if (Libro.Pagine.Count == 1)
                {
                    pgnext.Visibility = Visibility.Hidden;
                    pgforward.Visibility = Visibility.Hidden;
                }
                else
                {
                    pgnext.Visibility = Visibility.Visible;
                    pgforward.Visibility = Visibility.Visible;
                }

                menu.SelectedItem = tabFotoquadro;
                AttivataComposizioneAssistita = false;

                // Gadget mode hides the frame, size and border choices, renames the header, and
                // brings back the backgrounds tab that the lines above hid.
                if (composergadget)
                {
                    rquadro.Visibility = System.Windows.Visibility.Hidden;
                    rformato.Visibility = System.Windows.Visibility.Hidden;
                    rbordo.Visibility = System.Windows.Visibility.Hidden;

                    tabFotoquadro.Header = "Gadgets";

                    tabSfondi.Visibility = Visibility.Visible;
                }
            }
            else
            {
                pgnext.Visibility = Visibility.Visible;
                pgforward.Visibility = Visibility.Visible;
                tabFotoquadro.Visibility = Visibility.Hidden;
                tabGenerale.Visibility = Visibility.Visible;
                tabClipArt.Visibility = Visibility.Visible;
                tabClipFrasi.Visibility = Visibility.Visible;
                tabLY.Visibility = Visibility.Visible;
                tabStrumenti.Visibility = Visibility.Visible;
                tabSfondi.Visibility = Visibility.Visible;
                FXAPPTool.Visibility = Visibility.Visible;
                menu.SelectedItem = tabGenerale;
                AttivataComposizioneAssistita = true;
            }

            // A non-empty temabiglietto hides the backgrounds tab in every mode, after all the
            // visibility changes above.
            if (temabiglietto != "")
                tabSfondi.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Errors while toggling the two tabs are traced and not rethrown.
        /// </summary>
        private void showTabs(Visibility vis)
        {
            try
            {
                tabLY.Visibility = vis;
                tabStrumenti.Visibility = vis;
            }
            catch (Exception ex)
            {
                Trace.TraceError("003: Errore su showTabs");
                Trace.Write(ex);
            }
        }
       
        /// <summary>
        /// ls holds environment tags. The toggle's container is hidden first and shown again only
        /// for the quadri tags. Editoria is checked independently of the quadri tags, so both
        /// branches can run. Example: {"ScatoleQuadri","NoBordo"} gives a visible toggle, a hidden
        /// border choice and the header "Generale", because NoBordo overrides "Scatola".
        /// </summary>
        private void identificaAmbiente(List<string> ls)
        {
            ((FrameworkElement)toggleSwitch1.Parent).Visibility = Visibility.Hidden;

            if (ls.Contains("Editoria"))
            {
                editoria = true;
                TabSX.SelectedIndex = 1;
                biniziafoto.Visibility = Visibility.Hidden;
                showTabs(Visibility.Hidden);
            }

            if (ls.Contains("teleFotoQuadri") || ls.Contains("ScatoleQuadri"))
            {
                ((FrameworkElement)toggleSwitch1.Parent).Visibility = Visibility.Visible;

                if (ls.Contains("ScatoleQuadri"))
                    tabFotoquadro.Header = "Scatola";

                showFotoQyadroTabs(true, false);

                if (ls.Contains("NoBordo"))
                {
                    rbordo.Visibility = Visibility.Hidden;
                    tabFotoquadro.Header = "Generale";
                }
            }
            else if (ls.Contains("ComposerGadget"))
            {
                // ComposerGadget is considered only when no quadri tag is present.
                showFotoQyadroTabs(false, true);
            }
            else if (!ls.Contains("Editoria"))
            {
                // Standard tabs are shown only when no special tag matched.
                showTabs(Visibility.Visible);
            }
            // Gestione tab Tema Base
            if (tabTema.DataContext == null)
            {
                // The theme tab's DataContext is set only once. Its visibility depends on whether
                // models load for the book's format.
                tabTema.DataContext = App.storeViewModel;
            }

            if (App.storeViewModel.LoadTemaModelli(Libro.Formato))
            {
                tabTema.Visibility = Visibility.Visible;
            }
            else
                {
                    tabTema.Visibility = Visibility.Hidden;
                }          
        }

        /// <summary>
        /// Returns the sub-format whose IDFormato equals the order's IDSubDettordine, falls back to
        /// the first entry, and returns null when the format has no detail or an empty list.
        /// Example: ids [5,7] with 7 gives 7; with 9 or 0 it gives 5.
        /// </summary>
        private CommonData.StoreElement.SubItemsFormato GetSubDettSelected(int idformato)
        {
            var formato = App.storeViewModel.GetFormato(idformato);
            if (formato.ItemDettaglio != null && formato.ItemDettaglio.IDFormati.Count > 0)
            {
                CommonData.StoreElement.SubItemsFormato subformato = null;
                if(OrdineLibro.IDSubDettordine != 0)
                    subformato = formato.ItemDettaglio.IDFormati.Where(x => x.IDFormato == OrdineLibro.IDSubDettordine).FirstOrDefault();
                    
                if(subformato == null)
                    subformato = formato.ItemDettaglio.IDFormati[0];

                return subformato;
            }
            return null;
        }

        /// <summary>
        /// Both flags are reset first, so a null TemaLibro leaves them false. A gadget composer
        /// keeps them false even with a theme while still getting the restricted UI.
        /// </summary>
        private void initLibroTema()
        {
            ElementManager.IsTemaComposition = false;
            ElementManager.IsTemaLockato = false;

            if (TemaLibro == null)
                return;

            if (!IsGadgetComposer)
            {
                ElementManager.IsTemaComposition = true;
                ElementManager.IsTemaLockato = true;
            }

            Fotos.ItemTemplate = (DataTemplate)FindResource("GraficaSelectedImageWithTemaTemplate");
            FXAPPTool.Visibility = Visibility.Hidden;
            idprimadedica = 0;
            OrdineLibro.HasFaceOffPers = false;
            OrdineLibro.IDFaceOffPers = 0;
            tabPDF.Visibility = Visibility.Hidden;
            tabSfondi.Visibility = Visibility.Hidden;
            tabLY.Visibility = Visibility.Hidden;
            str0.IsEnabled = str1.IsEnabled = str2.IsEnabled = str3.IsEnabled = false;
            str4.IsEnabled = str5.IsEnabled = str6.IsEnabled = str7.IsEnabled = false;
            str8.IsEnabled = str00.IsEnabled = str01.IsEnabled = str02.IsEnabled = false;
            if (!IsGadgetComposer)
                rbobj.Visibility = Visibility.Hidden;
            tabClipArt.Visibility = Visibility.Hidden;
            biniziaann.Visibility = Visibility.Hidden;
            biniziapdf.Visibility = Visibility.Hidden;
            txtTitoloTema.Text = "DESIGN" + Environment.NewLine + TemaLibro.Name;
            txtFotoNecessarie.Text = "Numero di foto necessarie: " + TemaLibro.NumFoto;
            txtTitoloTema.Visibility = Visibility.Visible;
            txtFotoNecessarie.Visibility = Visibility.Visible;
            grpObj.Visibility = Visibility.Hidden;

            // The canvas menu is saved only while cmMain is null. After the first call the canvas
            // menu is already null, and saving again would lose the real menu that page changes
            // restore.
            if (cmMain == null)
            {
                cmMain = brdCanvas.ContextMenu;
            }
            brdCanvas.ContextMenu = null;
            m_copy.Visibility = Visibility.Hidden;
            m_cut.Visibility = Visibility.Hidden;
            m_paste.Visibility = Visibility.Hidden;

            // Records the theme name on the book.
            Libro.TemaUsato = TemaLibro.Name;
        }

        /// <summary>
        /// Same reset-then-restrict pattern as initLibroTema, keyed on IsLibroBloccoto. It also
        /// hides the lock-graphics tab and the page add/delete entries together with their
        /// containers, so pages can't be added or removed.
        /// </summary>
        private void initLibroBloccato()
        {
            ElementManager.IsTemaComposition = false;
            ElementManager.IsTemaLockato = false;

            if (!Libro.IsLibroBloccoto)
                return;

            if (!IsGadgetComposer)
            {
                ElementManager.IsTemaComposition = true;
                ElementManager.IsTemaLockato = true;
            }

            Fotos.ItemTemplate = (DataTemplate)FindResource("GraficaSelectedImageWithTemaTemplate");
            FXAPPTool.Visibility = Visibility.Hidden;
            idprimadedica = 0;
            OrdineLibro.HasFaceOffPers = false;
            OrdineLibro.IDFaceOffPers = 0;

            tabClipArt.Visibility = Visibility.Hidden;
            tabAccessori.Visibility = Visibility.Hidden;
            tabCornici.Visibility = Visibility.Hidden;
            tabSfondi.Visibility = Visibility.Hidden;

            tabPDF.Visibility = Visibility.Hidden;
            tabLY.Visibility = Visibility.Hidden;
            tabStrumenti.Visibility = Visibility.Hidden;

            tabGraficheLock.Visibility = Visibility.Hidden;
            gridGraficheLock.Visibility = Visibility.Hidden;

            tabPDF.Visibility = Visibility.Hidden;
            tabSfondi.Visibility = Visibility.Hidden;
            tabLY.Visibility = Visibility.Hidden;

            str0.IsEnabled = str1.IsEnabled = str2.IsEnabled = str3.IsEnabled = false;
            str4.IsEnabled = str5.IsEnabled = str6.IsEnabled = str7.IsEnabled = false;
            str8.IsEnabled = str00.IsEnabled = str01.IsEnabled = str02.IsEnabled = false;


            if (!IsGadgetComposer)
                rbobj.Visibility = Visibility.Hidden;
            tabClipArt.Visibility = Visibility.Hidden;
            biniziaann.Visibility = Visibility.Hidden;
            biniziapdf.Visibility = Visibility.Hidden;

            grpObj.Visibility = Visibility.Hidden;

            // Same rule as in initLibroTema: the saved canvas menu is never overwritten by null.
            if (cmMain == null)
            {
                cmMain = brdCanvas.ContextMenu;
            }
            brdCanvas.ContextMenu = null;
            m_copy.Visibility = Visibility.Hidden;
            m_cut.Visibility = Visibility.Hidden;
            m_paste.Visibility = Visibility.Hidden;
            m_addPfisse.Visibility = Visibility.Hidden;
            m_addP.Visibility = Visibility.Hidden;
            m_delP.Visibility = Visibility.Hidden;

            f_cancP.Visibility = Visibility.Hidden;
            ((FrameworkElement)f_cancP.Parent).Visibility = Visibility.Hidden;
            ((FrameworkElement)m_delP.Parent).Visibility = Visibility.Hidden;
            ((FrameworkElement)m_addP.Parent).Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only tabGraficheLock and IsTemaComposition are reset before the early return, so
        /// IsTemaLockato keeps its previous value when there is no locked element. Otherwise it
        /// takes its value from LockAll.
        /// </summary>
        private void initGraficaLock()
        {
            tabGraficheLock.Visibility = Visibility.Hidden;
            ElementManager.IsTemaComposition = false;

            if (Libro.Property.ElementoBloccato == null)
                return;

            if (!IsGadgetComposer)
                ElementManager.IsTemaComposition = true;

            ElementManager.IsTemaLockato = Libro.Property.ElementoBloccato.LockAll;

            g_wiz.Visibility = Visibility.Hidden;

            LoadGraficheLock(0);

            // NoCarrello hides the order buttons, and NoEffect hides the effects panel and its
            // button.
            if (Libro.Property.ElementoBloccato.NoCarrello)
            {
                this.rgOrdine.Visibility = System.Windows.Visibility.Hidden;
                this.rgOrdinefq.Visibility = System.Windows.Visibility.Hidden;
                this.m_cartp.Visibility = System.Windows.Visibility.Hidden;
            }

            if (Libro.Property.ElementoBloccato.NoEffect)
            {
                FXAPPTool.Visibility = Visibility.Hidden;
                this.btnBarraEffetti.Visibility = System.Windows.Visibility.Hidden;
            }

            Fotos.ItemTemplate = (DataTemplate)FindResource("GraficaSelectedImageWithTemaTemplate");
            idprimadedica = 0;
            OrdineLibro.HasFaceOffPers = false;
            OrdineLibro.IDFaceOffPers = 0;
            tabPDF.Visibility = Visibility.Hidden;
            // Unlike the other two init methods, this one keeps the backgrounds, clip-art and
            // phrases tabs available.
            tabSfondi.Visibility = Visibility.Visible;
            tabLY.Visibility = Visibility.Hidden;
            str0.IsEnabled = str1.IsEnabled = str2.IsEnabled = str3.IsEnabled = false;
            str4.IsEnabled = str5.IsEnabled = str6.IsEnabled = str7.IsEnabled = false;
            str8.IsEnabled = str00.IsEnabled = str01.IsEnabled = str02.IsEnabled = false;
            if (!IsGadgetComposer)
                rbobj.Visibility = Visibility.Hidden;
            tabClipArt.Visibility = Visibility.Visible;
            tabClipFrasi.Visibility = Visibility.Visible;
            biniziaann.Visibility = Visibility.Hidden;
            biniziapdf.Visibility = Visibility.Hidden;

            if (Libro.Property.ElementoBloccato.MaxFoto > 0)
            {
                txtFotoNecessarie.Text = "Numero di foto necessarie: " + Libro.Property.ElementoBloccato.MaxFoto;
            }
            // A MaxFoto of zero or less keeps the previous text but still shows the label. Next,
            // grpObj is hidden on page 0 under OnlyCopertina, or on other pages when neither
            // OnlyCopertina nor AddTextBox is set. Example: OnlyCopertina false, page 2,
            // AddTextBox false hides it.
            txtFotoNecessarie.Visibility = Visibility.Visible;

            // nascondo testo per copertina
            if (Libro.Property.ElementoBloccato.OnlyCopertina && PageIndex == 0)
                grpObj.Visibility = Visibility.Hidden;
            else
                if (!Libro.Property.ElementoBloccato.OnlyCopertina && PageIndex != 0 && !Libro.Property.ElementoBloccato.AddTextBox)
                grpObj.Visibility = Visibility.Hidden;

            // The canvas menu is saved only once, as in the other init methods.
            if (cmMain == null)
            {
                cmMain = brdCanvas.ContextMenu;
            }
            brdCanvas.ContextMenu = null;
            m_copy.Visibility = Visibility.Hidden;
            m_cut.Visibility = Visibility.Hidden;
            m_paste.Visibility = Visibility.Hidden;

            // A non-empty temabiglietto overrides the backgrounds tab shown above.
            if (temabiglietto != "")
                tabSfondi.Visibility = Visibility.Hidden;
        }
        #endregion DependencyProperties
    }
}
