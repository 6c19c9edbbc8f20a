/*
 * Event handlers of the book composer window react to the element manager PManager and its
 * undo/redo manager. They cover border, calendar and crop tools, keyboard shortcuts, element and
 * text selection, effect drops, photo drops and deletes, dragging from the photo strip, and page
 * navigation. Photo changes all pass through AggiornaStatoFoto, which adjusts each photo's usage
 * count in the strip and reports whether a multi-photo was involved. The drop and delete handlers
 * use that result to decide whether to re-run CaricaSmartLayout, which a caricaOn flag keeps from
 * re-entering itself. GoToPage works out a target page index, skipping some page kinds, and hands
 * it to the thumbnail strip. Miniature_SelectedPage is the handler that sets PageIndex from a
 * thumbnail selection. Several handlers share PManager.Modified and LastIDFinalize, which they set
 * to -100 after an edit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using FolderBrowser;
using FxTool;
using FxTool.DataModel;
using GarbeRel;
using MiniatureLibrary;
using TorvoLin.Server;
using CalroBex.LayoutElement;
using CalroBex.LibriElement;
using Path = System.IO.Path;
using TorvoLin.ViewModel;
using TorvoLin.Manager;
using TorteNex;

namespace TorvoLin.Composer
{
    public partial class BookComposer : Window, IDisposable
    {
        #region Act on element

        /// <summary>
        /// Selects the element before opening the border control, so the control acts on it. The
        /// composition is then flagged as modified, and LastIDFinalize is set to -100 as in the
        /// crop and effect-drop handlers.
        /// </summary>
        void PManager_OnPersonalizzaBordoClick(ZentazoElement el, object option)
        {
            el.IsSelected = true;
            wbordercontrol.ShowBorderControl(this, PManager);
            if (PManager != null) 
            {
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }

        /// <summary>
        /// The sender is a boxed bool, not the source object. True shows the crop-mark info border
        /// unless the notice was dismissed under the CBIM001 key in Remembermanager. False hides
        /// it, and Hidden keeps its layout space.
        /// </summary>
        void PManager_OnInfoMarginiActive(object sender, EventArgs e)
        {
            if ((bool) sender)
            {
                if (!Remembermanager.GetRemember(CBIM001.Name).NoAvviso) brdCrociniInfo.Visibility = Visibility.Visible;
            }
            else
            {
                brdCrociniInfo.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The list holds two drag infos: index 0 is the photo leaving and index 1 the photo
        /// arriving. Each Info entry's first item is a string array whose element 0 is the full
        /// path. The steps run in order: lower the leaving photo's usage, drop it from the strip
        /// when unused, add the arriving photo if it is absent, move the selected element's KeyFile
        /// to it, then raise its usage.
        /// </summary>
        void PManager_OnRotateFotoExecute(List<DragInfoEventArgs> e)
        {
            var outgoing = e[0];
            var incoming = e[1];

            // Ho aggiornato lo stato di usato foto a false e faccio un rimuovi/aggiungi
            List<string> ls = new List<string>();
            // The decrement runs first so that the Used value tested below already reflects the
            // removal.
            AggiornaStatoFoto(outgoing, -1);

            // Se elimino la foto e non è piu presente nella top la elimino anche dalla barra delle foto
            ls.Add(((string[])outgoing.Info[0])[0].ToString());

            // The photo is found by full path. A null result means nothing is removed from the
            // strip, and the KeyFile hand-over below is skipped.
            FolderBrowser.PhotoBrowser foto = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == ls[0]).FirstOrDefault();
            if (foto != null)
            {
                if (foto.Used <= 0)
                {
                    ((FotosVM)tabFoto.DataContext).Fotos.Remove(foto);
                }
            }

            // A fresh single-path list, because AddFotoToComposer takes a list of paths.
            ls = new List<string>();
            ls.Add(((string[])incoming.Info[0])[0].ToString());

            // Se non è presente l'aggiungo
            if (((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == ls[0]).FirstOrDefault() == null)
            {
                // The arriving photo takes the leaving photo's category when that photo was found,
                // and an empty category otherwise.
                AddFotoToComposer(ls, true, true, foto != null ? foto.Categoria : "");
            }

            // The strip is queried again after the possible add, so fotoAdd is the entry for the
            // arriving path whether it already existed or was just added.
            FolderBrowser.PhotoBrowser fotoAdd = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == ls[0]).FirstOrDefault();

            if (foto != null)
            {
                // Among the selected elements, the one still carrying the leaving photo's key file
                // is pointed at the arriving photo's key file.
                ZentazoElement h = PManager.SelectedElement.Where(x => x.KeyFile == foto.KeyFile).FirstOrDefault();
                if (h != null)
                {
                    h.KeyFile = fotoAdd.KeyFile;
                }
            }

            // Lo "riuso" per averlo a true
            AggiornaStatoFoto(incoming, 1);
        }

        /// <summary>
        /// Hides the option panel and shows the calendar tool panel, with its combos filled from
        /// the element's datario. When obbligotemagraficadesign is set, a message is shown and the
        /// method returns before the element is even selected.
        /// </summary>
        private void PManager_OnPersonalizzaCalendarioClick(ZentazoElement el, object option)
        {
            if (CalendarioOptionCommand.Visibility == Visibility.Visible)
            {
                CalendarioOptionCommand.Visibility = Visibility.Hidden;
            }

            if (obbligotemagraficadesign)
            {
                MessageBox.Show(this, "Per questo prodotto la funzione è disabilitata", "Info",
                                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            el.IsSelected = true;
            var dt = el.GetDatario();
            // Linear scan for the year item whose text equals the calendar year. On a match, i is
            // that index. With no match, i ends at the last index, so the last year is selected.
            // An empty list leaves -1, meaning no selection.
            int i = -1;
            foreach (var galleryItem in selcomboannoop.Items)
            {
                i++;
                if (((ListBoxItem)(galleryItem)).Content.ToString() == dt.AnnoCalendario.ToString()) break;
            }
            selcomboannoop.SelectedIndex = i;

            AnnoCalendar = dt.AnnoCalendario;

            // MeseCalendario counts from 1 and the combo from 0, so month 3 selects index 2.
            selcombomese.SelectedIndex = dt.MeseCalendario - 1;

            // Theme 7 maps to combo index 6. Every other value is used directly as the index, so
            // theme 3 selects index 3.
            SelTema.SelectedIndex = dt.TemaCalendario == 7 ? 6 : dt.TemaCalendario;

            // The Notazione enum is cast to its underlying integer to serve as the combo index.
            SelNotazione.SelectedIndex = (int)dt.Notazione;

            CalendarioToolCommand.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the day picker with one entry per day of the element's month and year. Each
        /// entry is formatted as weekday name plus two-digit day in the current culture.
        /// DaysInMonth accounts for leap years, so a February in a leap year yields 29 entries.
        /// </summary>
        private void PManager_OnPersonalizzaDayCalendarioClick(ZentazoElement el, object option)
        {
            el.IsSelected = true;
            var dt = el.GetDatario();
            // compilo la combobox dei giorni
            dayselect.Items.Clear();
            for (var i = 1; i <= DateTime.DaysInMonth(dt.AnnoCalendario, dt.MeseCalendario); i++)
            {
                dayselect.Items.Add(
                    new DateTime(dt.AnnoCalendario, dt.MeseCalendario, i).ToString("dddd dd"));
            }
            // The first day is preselected before the panel is shown.
            dayselect.SelectedIndex = 0;
            DayCalendarToolCommand.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A null option crops to the ratio of the element's real pixel width to its height, with
        /// the first CropFoto flag true. Otherwise the option is unboxed as the ratio, with that
        /// flag false. ArrangeRitaglia then lays the element out with the new RectCrop.
        /// </summary>
        private void PManager_OnRitagliaElement(ZentazoElement el, object option)
        {
            if (option == null)
            {
                el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, el.WidthPxReali / el.HeightPxReali,
                                              el.MegaPixelFoto(), true, false, false);
            }
            else
            {
                el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, (double)option, el.MegaPixelFoto(), false, false, false);
            }

            el.ArrangeRitaglia();

            if (PManager != null) 
            {
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }


        /// <summary>
        /// Shortcuts fire only while either Ctrl key is down, read from the global Keyboard state.
        /// Each key is tested in its own if. C copies and V pastes. X cuts only when focus is on a
        /// BRDSelect. Delete resets the current page. Z and Y undo or redo a single step, and only
        /// when the undo manager allows it.
        /// </summary>
        void PManager_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) ||
                Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.C)
                {
                    EseguiCopia();
                }

                if (e.Key == Key.V)
                {
                    EseguiPaste();
                }

                if (e.Key == Key.X && Keyboard.FocusedElement is BRDSelect)
                {
                    PManager.TagliaElementi();
                }

                if (e.Key == Key.Delete)
                {
                    // Resets the page at PageIndex, passing true as the second argument.
                    ResetPagina(Libro.Pagine[PageIndex], true);
                }
                if (e.Key == Key.Z && PManager.UnRedoManager.IsUndoPossible)
                {
                    PManager.UnRedoManager.Undo(1);
                }
                if (e.Key == Key.Y && PManager.UnRedoManager.IsRedoPossible)
                {
                    PManager.UnRedoManager.Redo(1);
                }
            }

        }

        /// <summary>
        /// Only the TextStyle action is handled. Spine text opens the spine composer and title text
        /// opens the title composer, each returning at once. Any other element switches the menu to
        /// the tools tab, and other actions do nothing.
        /// </summary>
        private void PManager_OnActionExecute(ZentazoElement el, IActionExecute ActionExecute)
        {
            if (ActionExecute == IActionExecute.TextStyle)
            {
                if (el.TypeElement == ZentazoElementType.testodorso)
                {
                    ShowDorsoComposer();
                    return;
                }

                if (el.TypeElement == ZentazoElementType.testotitolo)
                {
                    ShowTitleComposer();
                    return;
                }
                menu.SelectedItem = tabStrumenti;
            }
        }

        private void PManager_OnEffectClick()
        {
        }

        /// <summary>
        /// A null el means nothing is selected. The FX tool's selected effect is cleared first and
        /// set again only for a selected element. The whole body sits in a try/catch that traces
        /// the error, so a failure while updating the panels does not escape the handler.
        /// </summary>
        private void PManager_OnSelectedElement(ZentazoElement el, List<string> ListaEffetti)
        {

            FXAPPTool.SetSelectedEffect(TagFxApp.None, 0, 0);

            try
            {
                if (el != null)
                {
                    if (el.IsSelected)
                    {
                        // Scheda Colore
                        if (menu.SelectedItem == tabProf)
                        {
                            // The colour adjustment grid is bound to the element only while the
                            // colour tab is showing.
                            GRegola.DataContext = el.GetRegolazioneColore();
                        }

                        // Nascondo i tab
                        Visibility v = System.Windows.Visibility.Visible;

                        // Marks in the FX tool the effect, graphic and mask that the element
                        // already carries.
                        FXAPPTool.SetSelectedEffect(el.TagFxApplicato, el.IdGrafica, el.IdMaschera);

                        // Photo elements collapse st1 and st2, while every other element type
                        // shows them.
                        if (el.TypeElement == ZentazoElementType.foto)
                        {
                            v = Visibility.Collapsed;
                        }


                        st1.Visibility = v;
                        st2.Visibility = v;

                        // Reset Applicato top effect
                        foreach (var e in ((EffectVM)this.brdEffect.DataContext).EffettiSelezionati)
                        {
                            // Every entry of both effect lists is unchecked, so the lists do not
                            // keep showing a previously selected element's choice. Null entries
                            // are skipped.
                            if (e != null)
                            {
                                e.IsChecked = false;
                            }
                        }

                        foreach (var e in ((EffectVM)this.brdEffect.DataContext).TopEffectSelezionati)
                        {
                            if (e != null)
                            {
                                e.IsChecked = false;
                            }
                        }
                    }

                    else
                    {
                        // On deselection, the colour grid is unbound only if its tab is active.
                        // The effect adjustment, adjustment and original panels are always
                        // collapsed.
                        if (menu.SelectedItem == tabProf)
                        {
                            // Nascondo quadro regola
                            GRegola.DataContext = null;
                        }
                        brdRegolaEffect.Visibility = Visibility.Collapsed;
                        BRegolazioni.Visibility = Visibility.Collapsed;

                        stackOriginal.Visibility = Visibility.Collapsed;
                    }

                    // Text fix-ups on selection: a NaN line spacing is reset to 1, and the stored
                    // font size and centred alignment are re-applied. Either way the line-spacing
                    // spinner shows the element's value.
                    if (el.IsSelected)
                    {
                        // In caso di frase < normale azzero il valore
                        if (double.IsNaN(el.Interlinea))
                        {
                            el.Interlinea = 1;
                            el.SetDimension(ElementManager.StoredFont.Size);
                            el.UpdateText(TextBlock.FontSizeProperty, ElementManager.StoredFont.Size);
                            el.UpdateText(TextBlock.TextAlignmentProperty, TextAlignment.Center);
                            interlinea.Value = el.Interlinea;
                        }
                        else
                        {
                            interlinea.Value = el.Interlinea;
                        }

                        // Reimposto il colore del testo
                        if (el.Tag != null)
                        {
                            // Tag holds a pending foreground Brush, which is applied and then
                            // cleared so it is used once. A Tag of another type throws an
                            // InvalidCastException, which the catch below handles.
                            el.UpdateText(TextBlock.ForegroundProperty, (Brush)el.Tag);
                            el.Tag = null;
                        }


                        // Text consisting of a single space is emptied and centred.
                        if (el.GetTextSelection().Text == " ")
                        {
                            el.GetTextSelection().Text = "";
                            el.UpdateText(TextBlock.TextAlignmentProperty, TextAlignment.Center);
                        }
                    }
                }
                else
                {
                    // Reset Applicato top effect
                    foreach (var e in ((EffectVM)this.brdEffect.DataContext).EffettiSelezionati)
                    {
                        if (e != null)
                        {
                            e.IsChecked = false;
                        }
                    }
                    // With no element, only the normal effect list is unchecked, not the top
                    // effects. The effect adjustment panel is collapsed and the colour grid
                    // unbound.
                    brdRegolaEffect.Visibility = Visibility.Collapsed;
                    GRegola.DataContext = null;
                }

                // Refreshes the effect view model's selected-state notifications when it is
                // present.
                if ((EffectVM)this.brdEffect.DataContext != null)
                {
                    ((EffectVM)this.brdEffect.DataContext).NotificaSelezionati();
                }
                
            }
            catch (Exception ex)
            {
                // The trace message starts with the code 001, followed by the exception.
                Trace.TraceError("001: Errore su PManager_OnSelectedElement");
                Trace.Write(ex);
            }

        }

        #endregion



        /// <summary>
        /// After an effect drop, the original-view stack is shown. The adjustment panel is shown
        /// unless s equals the namespace-qualified type name of InfoTopEffect, which is what
        /// typeof(...).ToString() returns.
        /// </summary>
        void PManager_OnDropEffect(string s)
        {
            stackOriginal.Visibility = Visibility.Visible;
            if (s != typeof(InfoTopEffect).ToString())
            {
                BRegolazioni.Visibility = Visibility.Visible;
            }
            if (PManager != null) 
            {
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }

        /// <summary>
        /// Mirrors the text selection's formatting onto the toolbar. Bold, italic, underline and
        /// each alignment button are updated by UpdateItemCheckedState, followed by font, list type
        /// and size.
        /// </summary>
        void PManager_OnSelectionChanged(TextRange e)
        {
            UpdateItemCheckedState(bbold, TextElement.FontWeightProperty, FontWeights.Bold, e);
            UpdateItemCheckedState(bitalic, TextElement.FontStyleProperty, FontStyles.Italic, e);
            UpdateItemCheckedState(bunderline, Inline.TextDecorationsProperty, TextDecorations.Underline, e);
            UpdateItemCheckedState(bAlignLeft, Block.TextAlignmentProperty, TextAlignment.Left, e);
            UpdateItemCheckedState(bAlignCenter, Block.TextAlignmentProperty, TextAlignment.Center, e);
            UpdateItemCheckedState(bAlignRight, Block.TextAlignmentProperty, TextAlignment.Right, e);
            UpdateItemCheckedState(bAlignJustify, Block.TextAlignmentProperty, TextAlignment.Justify, e);
            UpdateSelectedFont(e);
            UpdateSelectionListType(e);
            UpdateSelectedFontSize(e);
            var caption = e.GetPropertyValue(Block.LineHeightProperty);
        }

        private void UpdateSelectedFontSize(TextRange e)
        {
            // GetPropertyValue returns UnsetValue when the range mixes sizes, which shows as 12.
            // Otherwise the size is scaled by the zoom and rounded: 10.4 at zoom 1.5 gives 15.6,
            // shown as 16.
            var caption = e.GetPropertyValue(TextElement.FontSizeProperty);
            if (caption != DependencyProperty.UnsetValue)
                caption = Convert.ToDouble(caption) * PManager.ZoomFactor ;
            FontSizeCombo.SelectedValue = caption == DependencyProperty.UnsetValue ? 12 : Math.Round(Convert.ToDouble(caption));
        }

        /// <summary>
        /// Mixed font families select the first combo item.
        /// </summary>
        private void UpdateSelectedFont(TextRange e)
        {
            //controlla se i caratteri selezionati hanno la stessa famiglia di caratteri
            var caption = e.GetPropertyValue(TextElement.FontFamilyProperty);
            //se non è cosi imposta uno stato none (vuoto)
            FontCombo.SelectedValue = caption == DependencyProperty.UnsetValue ? FontCombo.Items[0] : (FontFamily)caption;
        }

        /// <summary>
        /// The bullet or number toggle is set only when both ends of the selection lie in list
        /// items of the same List. Disc, Circle, Box and Square count as bullets. Decimal and the
        /// Latin and Roman styles count as numbers. Any other marker leaves both toggles unchecked.
        /// </summary>
        private void UpdateSelectionListType(TextRange e)
        {
            //controlla se è presente un elenco puntato o numerato
            Paragraph startParagraph = e.Start.Paragraph, endParagraph = e.End.Paragraph;

            if (startParagraph != null && endParagraph != null &&
                startParagraph.Parent is ListItem &&
                endParagraph.Parent is ListItem &&
                ((ListItem)startParagraph.Parent).List == ((ListItem)endParagraph.Parent).List
                )
            {
                var markers = ((ListItem)startParagraph.Parent).List.MarkerStyle;
                bBullets.IsChecked = (markers == TextMarkerStyle.Disc || markers == TextMarkerStyle.Circle || markers == TextMarkerStyle.Box || markers == TextMarkerStyle.Square);
                bNumbers.IsChecked = (markers == TextMarkerStyle.Decimal || markers == TextMarkerStyle.LowerLatin || markers == TextMarkerStyle.LowerRoman || markers == TextMarkerStyle.UpperLatin || markers == TextMarkerStyle.UpperRoman);
            }
            else
            {
                bBullets.IsChecked = false;
                bNumbers.IsChecked = false;
            }
        }

        /// <summary>
        /// Unlike UpdateSelectedFont, a mixed selection leaves FontCombo unchanged, and a single
        /// family is set through SelectedItem instead of SelectedValue.
        /// </summary>
        private void UpdateSelectedFontFamily(TextRange e)
        {
            //controlla se i caratteri selezionati hanno la stessa famiglia di caratteri
            var caption = e.GetPropertyValue(TextElement.FontFamilyProperty);
            //se non è cosi imposta uno stato none (vuoto)
            var fontFamily = caption == DependencyProperty.UnsetValue ? null : (FontFamily)caption;

            if (fontFamily != null)
                FontCombo.SelectedItem = fontFamily;
        }

        #region Event UnRedoManager

        /// <summary>
        /// Undo and redo change photo usage through the same counter as direct edits: -1 when an
        /// element is removed, +1 when one is restored.
        /// </summary>
        void UnRedoManager_UnReDoRemove(DragInfoEventArgs e)
        {
            AggiornaStatoFoto(e, -1);
        }

        void UnRedoManager_UnReDoAdd(DragInfoEventArgs e)
        {
            AggiornaStatoFoto(e, +1);
        }
        
        /// <summary>
        /// Keeps the undo and redo menu items enabled exactly when the undo manager allows each
        /// step.
        /// </summary>
        private void PManager_EnableDisableUndoRedoFeature(object sender, EventArgs e)
        {
            m_undo.IsEnabled = this.PManager.UnRedoManager.IsUndoPossible;
            m_redo.IsEnabled = this.PManager.UnRedoManager.IsRedoPossible;
        }
        #endregion

        /// <summary>
        /// Shows the tabs and marks the composition modified even for null input, which then
        /// returns false. For photo drags, each path in Info found in the strip has its usage
        /// changed by add. All photos are then deselected and the view notified, and layouts are
        /// reloaded if their tab is open. Returns true when any matched photo is a multi-photo.
        /// </summary>
        bool AggiornaStatoFoto(DragInfoEventArgs e, int add)
        {
            bool bMultifoto = false;

            showTabs();

            PManager.Modified = true;

            if (e == null) return false; 

            if (e.Tipo == DragInfoType.Foto)
            {
                foreach (var item in e.Info)
                {
                    if (e.Info != null)
                    {
                        FolderBrowser.PhotoBrowser foto = ((FotosVM)this.Fotos.DataContext).Fotos.Where(x => x.FullPath == ((string[])item)[0].ToString()).FirstOrDefault();
                        if (foto != null)
                        {
                            // SetUsed also receives the book's hide-used-photos setting.
                            foto.SetUsed(add,Libro.NascondiFotoUsate);
                            if (!bMultifoto)
                            {
                                if (foto.IsMultiFoto) bMultifoto = true;
                            }
                        }
                    }
                }

                // Clears the selection on every photo, so a later drag from the strip starts with
                // nothing selected.
                foreach (var foto in ((FotosVM)this.Fotos.DataContext).Fotos)
                {
                    foto.Selected = false;
                }
                ((FotosVM) this.Fotos.DataContext).Notifica();

                if (tabLY == menu.SelectedItem)
                {
                    loadLays();
                }
            }

            // For calendars with a caption, the caption view is hidden and shown again only when
            // the page has no items.
            if (Libro.IsCalendario && txtCaption.Text != "")
            {
                viewCaption.Visibility = Visibility.Hidden;
                if (PManager.CountItem() == 0)
                {
                    viewCaption.Visibility = Visibility.Visible;
                }
            }

            if (PManager != null) 
            {
                PManager.Modified = true;
            }

            return bMultifoto;
        }

        private void PManager_OnDeleteElement(DragInfoEventArgs e)
        {
            // The multi-photo flag from the usage update decides below whether the layout is
            // recalculated.
            var bMultifoto = AggiornaStatoFoto(e, -1);
            brdRegolaEffect.Visibility = Visibility.Collapsed;
            stackOriginal.Visibility = Visibility.Collapsed;
            // Only on a book with a locked element (the photo-lock graphics), outside a photo-lock
            // or auto-theme run, does deleting the last photo clear the page's top graphic and
            // hide the cover mask.
            if (Libro.Property.ElementoBloccato != null && !Libro.IsCalendario && Libro.Property.QuadroCopertina == null && Libro.Property.CollageBloccato == null && !IsGadgetComposer && !Libro.IsLibroBloccoto)
            {
                // Both the photo-lock and the auto-theme checkboxes must be unchecked before the
                // last-photo test runs.
                if (!cbFotoInsLock.IsChecked.Value)
                {
                    if (!cbTemiAuto.IsChecked.Value)
                    {
                        if (PManager.CountFoto(false).Count == 0)
                        {
                            Libro.Pagine[PageIndex].IDGraficaBRIVOBEXTop = 0;
                            maskCopertina.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }

            // Re-layout runs only for a drag with at least one entry, and is skipped when a
            // multi-photo was involved.
            if (e.Info.Count > 0 && !bMultifoto)
            {
                CaricaSmartLayout();
            }
        }

        /// <summary>
        /// Raises usage for the dropped photos, then tries a smart layout. When CaricaSmartLayout
        /// returns false, the user is warned, the last added element is removed and
        /// LastZentazoElement is cleared.
        /// </summary>
        private void PManager_OnDropExecute(DragInfoEventArgs e)
        {
            var bMultifoto = AggiornaStatoFoto(e, +1);

            if (e.Info.Count > 0 && !bMultifoto)
            {
                // Se non ci sono template disponibili
                if (!CaricaSmartLayout())
                {
                    MessageBox.Show("Attenzione per questa pagina non puoi aggiungere altre foto");
                    DeleteLastElement();
                    ElementManager.LastZentazoElement = null;
                }
            }
        }

        /// <summary>
        /// caricaOn guards against re-entry: a nested call returns true without doing anything.
        /// Only the NormaleAuto composition type does work, and other types return true. Returns
        /// false only when no layout is loaded or the chosen path does not resolve, and both cases
        /// reset caricaOn first.
        /// </summary>
        bool CaricaSmartLayout()
        {

            if (caricaOn) return true;
            caricaOn = true;

            // utilizzato per i log delle performance
            string log = DateTime.Now.ToLongTimeString() + Environment.NewLine;

            if (PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.NormaleAuto)
            {
                int photoCount =  PManager.CountFoto(true).Count;
                
                // Empty placeholders are counted before layouts are loaded for the current photo
                // count.
                PManager.ContaSegnapostoVuoti();

                loadLays(photoCount);

                log += DateTime.Now.ToLongTimeString() + Environment.NewLine;

                if (lyModel.Layouts.Count == 0) //protection for no lay
                { caricaOn = false; return false; }
                // An empty pathLayotSelected means no layout is pending, so the first loaded
                // layout is used.
                if (pathLayotSelected == "") pathLayotSelected = lyModel.Layouts[0].PathSource;

                LY ly = lyModel.lyManager.GetFromPath(pathLayotSelected);
                // The pending choice is cleared after use, so it applies to this run only.
                pathLayotSelected = "";

                log += DateTime.Now.ToLongTimeString() + Environment.NewLine;

                if (ly != null)
                {
                    // When the store holds web layouts, the first of them is applied instead of
                    // the local layout. The local layout still has to resolve for this branch to
                    // be reached.
                    if (App.storeViewModel.LaysWeb.Count > 0)
                    {
                        ApplicaLayOutWeb(App.storeViewModel.LaysWeb[0]);
                    }
                    else
                    {
                        ApplicaLayout(ly);
                    }
                    log += DateTime.Now.ToLongTimeString() + Environment.NewLine;
                }
                else
                {
                    caricaOn = false;
                    return false;
                }

                log += DateTime.Now.ToLongTimeString() + Environment.NewLine;

                // Design effects are looked up by display name. The three flags are tested
                // independently, so more than one effect can be applied, in this order.
                if (lyModel.BordoEffect)
                {
                    PManager.ApplicaEffettoDesign(((EffectVM)this.brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Bordino bianco").FirstOrDefault());
                }

                if (lyModel.OmbraEffect)
                {
                    PManager.ApplicaEffettoDesign(((EffectVM)this.brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra").FirstOrDefault());
                }

                if (lyModel.BordoOmbraEffect)
                {
                    PManager.ApplicaEffettoDesign(((EffectVM)this.brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());
                }
                
            }

            caricaOn = false;

            return true;

        }

        

        /// <summary>
        /// A double click adds the clicked photo as a photo element at (20, 20) with its key file.
        /// Its usage is then raised by one and the strip notified, and layouts are reloaded if
        /// their tab is open.
        /// </summary>
        private void Fotos_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // The click's original source must itself be a PhotoBrowser; a click on any other
                // visual is ignored.
                if (!(e.OriginalSource is PhotoBrowser)) return;
                ZentazoElement el = PManager.AggiungiElemento(((PhotoBrowser)e.OriginalSource).FullPath, new Point(20, 20), ZentazoElementType.foto, ((PhotoBrowser)e.OriginalSource).KeyFile, true);
                if (el != null)
                {
                    el.KeyFile = ((PhotoBrowser)e.OriginalSource).KeyFile;
                }
                
                    
                ((PhotoBrowser)e.OriginalSource).SetUsed(1, Libro.NascondiFotoUsate);
                ((FotosVM) this.Fotos.DataContext).Notifica();

                if (tabLY == menu.SelectedItem)
                {
                    loadLays();
                }
            }
        }

        /// <summary>
        /// While the left button is held, every selected photo whose file exists goes into a
        /// "fotos" list of four-string arrays, with the path as element 0. Multi-photos carry their
        /// pixel width and height; the rest carry an empty string and the QR text prefixed with
        /// "~pyqrcode:". DoDragDrop does not return until the drag ends.
        /// </summary>
        private void Fotos_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(e.OriginalSource is PhotoBrowser)) return;
            if (((PhotoBrowser)e.OriginalSource) == null) return;
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Dictionary<string, List<string[]>> l = new Dictionary<string, List<string[]>>();
                l.Add("fotos", new List<string[]>());
                foreach (PhotoBrowser item in ((FotosVM)this.Fotos.DataContext).Fotos)
                {
                    if (item.Selected)
                    {
                        if (File.Exists(item.FullPath))
                        {
                            if (item.IsMultiFoto)
                            {
                                l["fotos"].Add(new string[]{item.FullPath, item.FullPath, item.PxWidth.ToString(), item.PxHeight.ToString()});
                            }
                            else
                            {
                                l["fotos"].Add(new string[] {item.FullPath, item.FullPath, "", "~pyqrcode:" + item.TestoQRCode});
                            }
                        }
                    }
                }

                DragDropEffects dd = DragDropEffects.Move;
                if (sender != null)
                {
                    DragDrop.DoDragDrop((DependencyObject)sender, l, dd);
                }
            }
        }

        /// <summary>
        /// ricarica is set when the target page's type differs from the current page's. Any
        /// exception in that comparison is swallowed and leaves ricarica unchanged, and PageIndex
        /// is updated in either case.
        /// </summary>
        private void Miniature_SelectedPage(object sender, RoutedEventMiniaturaArgs e)
        {
            try
            {
                // Devo capire il lento caricamento se cambiare pagina o meno 
                if (Libro.Pagine[e.SelectIndex].Tipo != Libro.Pagine[this.PageIndex].Tipo)
                {
                    ricarica = true;
                }
                else
                {
                    ricarica = false;
                }
            }
            catch (Exception)
            { }
            PageIndex = e.SelectIndex;
        }

        /// <summary>
        /// Avanti moves one page forward, then skips a cover when the cover id is 2117 and skips
        /// FaceOff pages. It falls back to the current page when no page follows. Indietro mirrors
        /// this, testing FaceOff before the cover. TuttoAvanti goes to the last page without
        /// skipping. TuttoDietro starts at 0 and steps past a 2117 cover, a locked page and a
        /// FaceOff page, one step each.
        /// </summary>
        private void GoToPage(PageDirection pgDir)
        {
            int _index =  PageIndex;
            switch (pgDir)
            {
                case PageDirection.Avanti:
                    // On the last page the index stays put. For example, with ten pages, Avanti
                    // from index 9 keeps 9, which triggers the end-of-book preview below.
                    if (_index + 1 < Libro.Pagine.Count)
                        _index++;
                    if (Libro.Pagine[_index] is Copertina && OrdineLibro.IDCopertina == 2117)
                    {
                        if (_index + 1 < Libro.Pagine.Count)
                            _index++;
                        else
                            _index = PageIndex;
                    }

                    // Per le faceOff in stampa singola
                    if (Libro.Pagine[_index] is FaceOff)
                    {
                        if (_index + 1 < Libro.Pagine.Count)
                            _index++;
                        else
                            _index = PageIndex;
                    }
                    break;
                case PageDirection.Indietro:
                    if (_index - 1 >= 0)
                        _index--;

                    // Per le faceOff in stampa singola
                    if (Libro.Pagine[_index] is FaceOff)
                    {
                        if (_index - 1 >= 0)
                            _index--;
                        else
                            _index = PageIndex;
                    }

                    if (Libro.Pagine[_index] is Copertina && OrdineLibro.IDCopertina == 2117)
                    {
                        if (_index - 1 >= 0)
                            _index--;
                        else
                            _index = PageIndex;
                    }
                    break;
                case PageDirection.TuttoAvanti:
                    _index = Libro.Pagine.Count - 1;
                    break;
                case PageDirection.TuttoDietro:
                    _index = 0;
                    if (Libro.Pagine[_index] is Copertina && OrdineLibro.IDCopertina == 2117)
                        _index++;

                    if (PaginaLockata(_index)) _index++;

                    if (Libro.Pagine[_index] is FaceOff)
                        _index++;
                    break;
            }

            // Only a changed index is passed to the thumbnail strip. When the index is unchanged
            // on a forward move, the end-of-book border fades in over 500 ms instead. An unchanged
            // backward move does nothing here.
            if (_index != PageIndex)
            {
                Miniature.SelezionaMiniatura(_index);
            }
            else
            {
                // mostro l'anteprima di fine libro
                if (pgDir == PageDirection.TuttoAvanti || pgDir == PageDirection.Avanti)
                {
                    brdFineLibro.Visibility = Visibility.Visible;
                    var a = new System.Windows.Media.Animation.DoubleAnimation
                    {
                        Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500)),
                        From = 0,
                        To = 1
                    };
                    ((Border)brdFineLibro.Child).BeginAnimation(OpacityProperty, a);
                }
            }

            // The explore tab is reloaded from the page canvas and layouts from their tab, when
            // open. The menu is always switched to the backgrounds tab at the end.
            if (tabExplora.IsSelected)
            {
                ((ExploraVM)this.tabExplora.DataContext).LoadFromCVS((Canvas)brdCanvas.Child);
            }

            if (tabLY == menu.SelectedItem)
            {
                loadLays();
            }

            menu.SelectedItem = tabSfondi;
            
        }

        private void btnA_Click(object sender, RoutedEventArgs e)
        {
            GoToPage(PageDirection.Avanti);
        }

        private void btnTA_Click(object sender, RoutedEventArgs e)
        {
            GoToPage(PageDirection.TuttoAvanti);
        }

        private void btnI_Click(object sender, RoutedEventArgs e)
        {
            GoToPage(PageDirection.Indietro);
        }

        private void btnTI_Click(object sender, RoutedEventArgs e)
        {
            GoToPage(PageDirection.TuttoDietro);
        }
    }
}
