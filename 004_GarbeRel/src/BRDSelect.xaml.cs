/*
 * A WPF user control that wraps a ZentazoElement with a selection frame, a context menu, small
 * toolbar buttons and keyboard handling, and forwards each command to methods on that element. The
 * constructor hides most optional commands and shows a few based on the element and on the static
 * ElementManager composition flags. cntMenu_Opened and UserControl_IsVisibleChanged recompute
 * which items are visible every time, so the menu follows the element's current state. Text typed
 * into the path and size boxes is only kept in fields until the matching Apply button reads it.
 * The font size combo stays disabled until AggiornaComandiTesto is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Input;
using FxTool;
using System.Windows.Controls.Primitives;
using FxTool.DataModel;

namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for BRDSelect.xaml
    /// </summary>
    public partial class BRDSelect : UserControl
    {
        /// <summary>
        /// Element passed to the constructor; every handler below acts on it, and only the
        /// constructor assigns it.
        /// </summary>
        private ZentazoElement he;

        /// <summary>
        /// Last text typed into the path box, held until Apply_Click copies it to he.PathSource; it
        /// starts empty, so Apply without typing writes an empty string.
        /// </summary>
        private string valoresost = "";

        /// <summary>
        /// Height and width text typed by the user, read by ApplyDim_Click; an empty value there
        /// means keep the element's current size.
        /// </summary>
        private string hman = "";
        private string wman = "";

        /// <summary>
        /// Starts with the optional commands hidden and shows each one only when the element
        /// qualifies.
        /// </summary>
        public BRDSelect(ZentazoElement he)
        {
            InitializeComponent();

            // These items start collapsed, and nothing else in this class makes sostituiscipath,
            // pathsource, provino, fotoangolonull, resetthumb, bloccathumb, half or the two T
            // toolbar items visible again.
            sostituiscipath.Visibility = Visibility.Collapsed;
            pathsource.Visibility = Visibility.Collapsed;
            provino.Visibility = Visibility.Collapsed;
            fotoangolonull.Visibility = Visibility.Collapsed;
            resetthumb.Visibility = Visibility.Collapsed;
            bloccathumb.Visibility = Visibility.Collapsed;
            half.Visibility = Visibility.Collapsed;
            TFxReset.Visibility = Visibility.Collapsed;
            TSbloccaD.Visibility = Visibility.Collapsed;
            TStcLayd.Visibility = Visibility.Collapsed;
            CambiaTM.Visibility = Visibility.Collapsed;
            qrcode.Visibility = Visibility.Collapsed;

            // Only elements whose KeyFile begins with "TM~" get the CambiaTM command; the null
            // check keeps StartsWith from being called on null.
            if (!string.IsNullOrEmpty(he.KeyFile) && he.KeyFile.StartsWith("TM~"))
            {
                CambiaTM.Visibility = Visibility.Visible;
            }

            if (!string.IsNullOrEmpty(he.TestoQRCode))
            {
                qrcode.Visibility = Visibility.Visible;
            }

            //I piů comuni
            FontSizeCombo.ItemsSource = new  List<double> {   7,  8,  9,  10,  11,  12,  13,  14,  15,  16,  17,  18,  19,
   20,  21,  22,  23,  24,  25,  26,  27,  28,  36,  48,  72,  86,  96,  128,  144,  160   };

            // Disabled here and only enabled by AggiornaComandiTesto, so a size cannot be picked
            // before the text commands are sized for the zoom.
            FontSizeCombo.IsEnabled = false;

            this.he = he;

            // Theme and design compositions lose the editing commands. cntMenu_Opened repeats
            // these rules because its own steps can make some of the items visible again.
            if (ElementManager.IsTemaComposition || ElementManager.IsDesignComposition)
            {
                modItem.Visibility = Visibility.Collapsed;
                effItem.Visibility = Visibility.Collapsed;
                brdItem.Visibility = Visibility.Collapsed;
                adatta.Visibility = Visibility.Collapsed;
                milays.Visibility = Visibility.Collapsed;
                PersonalizzaCalendario.Visibility = Visibility.Collapsed;
                PersonalizzaDayCalendario.Visibility = Visibility.Collapsed;
                dimfoto.Visibility = Visibility.Collapsed;

                if (ElementManager.IsDesignComposition)
                {
                    TFxReset.Visibility = Visibility.Collapsed;
                }

                TStcLay.Visibility = Visibility.Collapsed;
                (((Grid)((Border)((Border)Content).Child).Child)).Children[5].Visibility = Visibility.Collapsed;
                (((Grid)((Border)((Border)Content).Child).Child)).Children[6].Visibility = Visibility.Collapsed;
                (((Grid)((Border)((Border)Content).Child).Child)).Children[7].Visibility = Visibility.Collapsed;
                (((Grid)((Border)((Border)Content).Child).Child)).Children[8].Visibility = Visibility.Collapsed;

            }

            mIncapusula.Visibility = Visibility.Collapsed;

            // The mIncapusula command is only offered for Foto elements with no layout lock;
            // cntMenu_Opened drops the Foto condition.
            if (he.LockLayout == LockType.None && he.TypeElement == ZentazoElementType.Foto)
            {
                mIncapusula.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Scales the text command controls inversely to the zoom so they keep a constant size on
        /// screen; at zoom 2, bl, bc and br become 12 by 12 and the combo 18 wide. It also enables
        /// the font size combo.
        /// </summary>
        public void AggiornaComandiTesto(double zoom)
        {

            bl.Width = 24 / zoom;
            bl.Height = bl.Width;

            bc.Width = bl.Width;
            br.Width = bl.Width;

            bc.Height = bl.Width;
            br.Height = bl.Width;

            FontSizeCombo.Width = 36 / zoom;

            FontSizeCombo.IsEnabled = true;
        }

        /// <summary>
        /// Forwards to brdUp.Child, so content set here is hosted inside the selection border.
        /// </summary>
        public UIElement Child
        {
            get { return brdUp.Child; }
            set { brdUp.Child = value; }
        }


        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // The last shadow argument is chosen from EffettoAttivo: false gives Active.Normal,
            // anything else gives Active.Preview. Sfocato_Click chooses the same way.
            he.CreaOmbra(8, Colors.DimGray, 3, he.EffettoAttivo == false ? Active.Normal : Active.Preview, true);
        }

        private void R90_Click(object sender, RoutedEventArgs e)
        {
            // The rotation angle comes from the menu item's Tag; a Tag of "90" gives 90.
            // Double.Parse throws on a missing or non-numeric Tag and uses the current culture.
            Double rotazione = Double.Parse(((MenuItem)sender).Tag.ToString());

            he.EseguiRotazione(rotazione);
        }

        private void Elimina_Click(object sender, RoutedEventArgs e)
        {
            he.EliminaElement();
        }

        private void avanti_Click(object sender, RoutedEventArgs e)
        {
            // Setting IsSelected to false and back to true leaves the element selected after
            // reordering, with the property passing through both values. The three handlers below
            // do the same.
            he.OrdinaAvanti();
            he.IsSelected = false;
            he.IsSelected = true;
        }
        private void dietro_Click(object sender, RoutedEventArgs e)
        {
            he.OrdinaIndietro();
            he.IsSelected = false;
            he.IsSelected = true;
        }

        private void avantit_Click(object sender, RoutedEventArgs e)
        {
            he.OrdinaAvantiTutto();
            he.IsSelected = false;
            he.IsSelected = true;
        }

        private void dietrot_Click(object sender, RoutedEventArgs e)
        {
            he.OrdinaIndietroTutto();
            he.IsSelected = false;
            he.IsSelected = true;
        }

        private void Border_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete or Cancel removes the element; the key still goes through the move and resize
            // checks below.
            if (Key.Delete == e.Key || Key.Cancel == e.Key)
            {
                he.EliminaElement();
            }

            // Ctrl with C, V, X, Z, Y or Delete is passed to the element's own KeyDown handler.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.C || e.Key == Key.V || e.Key == Key.X || e.Key == Key.Z || e.Key == Key.Y || e.Key == Key.Delete)
                {
                    he.KeyDown(sender, e);
                    e.Handled = true;
                }
            }

            // With no Ctrl or Shift held, the key is passed to Sposta with its default step.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                he.Sposta(e.Key);
            }

            // Ctrl+Shift resizes and Ctrl alone moves, both with a step of 10; Shift alone resizes
            // with the default step.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    he.Ridimensiona(e.Key, 10);
                }
                else
                {
                    he.Sposta(e.Key, 10);
                }
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                he.Ridimensiona(e.Key);
            }

            // Always marked handled, so no key pressed while this control has focus reaches its
            // ancestors.
            e.Handled = true;
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release ends the move and hides the info display, whether or not a move was
            // under way.
            he.EndMove();
            he.ShowInfo(false);
        }

        private void TCestino_Click(object sender, MouseButtonEventArgs e)
        {
            he.EliminaElement();
        }

        private void TOption_Click(object sender, MouseButtonEventArgs e)
        {
            // Opens the control's own ContextMenu from the toolbar button.
            ContextMenu.IsOpen = true;
        }

        private void Sfocato_Click(object sender, RoutedEventArgs e)
        {
            he.CreaSfocatura(5, he.EffettoAttivo == false ? Active.Normal : Active.Preview, true);
        }

        private void Copia_Click(object sender, RoutedEventArgs e)
        {
            he.Copia();
        }

        private void Taglia_Click(object sender, RoutedEventArgs e)
        {
            he.Taglia();
        }

        private void brdUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click acts; single clicks are ignored here.
            if (e.ClickCount == 2)
            {
                if (he.TypeElement == ZentazoElementType.Text || he.TypeElement == ZentazoElementType.FotoText)
                {
                    he.ShowSelector(Visibility.Collapsed);
                    he.ExecuteAction(IActionExecute.TextDoubleClick);

                    // When NomeLink starts with "C." the text is cleared with a fixed prompt
                    // string.
                    if (he.NomeLink.StartsWith("C."))
                    {
                        he.ClearText("fai doppio click ed inserisci un commento");
                    };
                }

                if (he.TypeElement == ZentazoElementType.TextPathDorso || he.TypeElement == ZentazoElementType.TextPathTitle)
                {
                    he.ExecuteAction(IActionExecute.TextDoubleClick);
                }
            }
        }

        private void adatta_Click(object sender, RoutedEventArgs e)
        {
            // The fit mode comes from the sender's Tag as a string and is handed to Adatta
            // unchanged.
            he.Adatta(((FrameworkElement)sender).Tag.ToString());
            he.Modificato(true);
        }

        private void riflesso_Click(object sender, RoutedEventArgs e)
        {
            // Flips Riflesso between true and false, then marks the element modified.
            he.Riflesso = he.Riflesso == true ? false : true;
            he.Modificato(true);
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            // Writes only when the value differs, so the ValueChanged fired when slider_Loaded
            // copies he.Trasparenza into the slider does not write it back.
            if (he.Trasparenza != e.NewValue) he.Trasparenza = e.NewValue;
        }

        private void slider_Loaded(object sender, RoutedEventArgs e)
        {
            ((Slider)sender).Value = he.Trasparenza;
        }

        /// <summary>
        /// Rebuilds item visibility each time the menu opens, from the element's current state.
        /// </summary>
        private void cntMenu_Opened(object sender, RoutedEventArgs e)
        {
            // A locked element closes the menu at once, but the visibility updates below still
            // run.
            if (he.LockElement)
            {
                cntMenu.IsOpen = false;
            }

            reset.Visibility = Visibility.Collapsed;
            resetBordo.Visibility = Visibility.Collapsed;
            Incolla.IsEnabled = he.CanPaste();
            mIncapusula.Visibility = Visibility.Collapsed;

            if (he.LockLayout == LockType.None)
            {
                mIncapusula.Visibility = Visibility.Visible;
            }

            // Reset is offered when any effect, frame, reflection image, graphic, mask or frame
            // path is set; UserControl_IsVisibleChanged uses the same test for TFxReset.
            if (he.Effect != null || (he.EffettoApplicato != "" && he.EffettoApplicato != null) || he.CorniceAttiva || he.GetImgRiflesso().Source != null || he.IdGrafica != 0 || he.PathMaschera != "" || he.IdMaschera != 0 || he.PathCornice != "")
            {
                reset.Visibility = Visibility.Visible;
            }

            if (he.CorniceAttiva)
            {
                resetBordo.Visibility = Visibility.Visible;
            }

            // Clip art hides the info item, and nothing in this class shows it again.
            if (he.IdClipArt != 0)
            {
                info.Visibility = System.Windows.Visibility.Collapsed;
            }

            milays.Visibility = System.Windows.Visibility.Visible;

            // The header depends on the lock type: Inner and Outer each get their own label, and
            // mylays_Click switches between them. Any other lock type hides the item.
            if (he.LockLayout == LockType.Inner)
            {
                milays.Header = "Adatta al layout";
            }
            else if (he.LockLayout == LockType.Outer)
            {
                milays.Header = "Fissa nel Layout";
            }
            else
            {
                milays.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (he.IsPoket())
            {
                modItem.Visibility = System.Windows.Visibility.Collapsed;
                ruotaItem.Visibility = System.Windows.Visibility.Collapsed;
                adatta.Visibility = System.Windows.Visibility.Collapsed;
                milays.Visibility = System.Windows.Visibility.Collapsed;
            }

            PersonalizzaCalendario.Visibility = System.Windows.Visibility.Collapsed;
            PersonalizzaDayCalendario.Visibility = System.Windows.Visibility.Collapsed;
            if (he.TypeElement == ZentazoElementType.Datario)
            {
                PersonalizzaCalendario.Visibility = System.Windows.Visibility.Visible;
            }



            // Fit, crop and flip are for Foto elements only.
            if (he.TypeElement == ZentazoElementType.Foto)
            {
                adatta.Visibility = System.Windows.Visibility.Visible;
                Ritaglia.Visibility = System.Windows.Visibility.Visible;
                flip.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                flip.Visibility = System.Windows.Visibility.Collapsed;
                adatta.Visibility = System.Windows.Visibility.Collapsed;
                Ritaglia.Visibility = System.Windows.Visibility.Collapsed;
                resetthumb.Visibility = System.Windows.Visibility.Collapsed;
            }

            // TextPathDorso elements cannot be copied, cut or pasted; once hidden, nothing in this
            // class shows these items again.
            if (he.TypeElement == ZentazoElementType.TextPathDorso)
            {
                Copia.Visibility = System.Windows.Visibility.Collapsed;
                Taglia.Visibility = System.Windows.Visibility.Collapsed;
                Incolla.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (he.IdClipArt > 0)
            {
                effItem.Visibility = System.Windows.Visibility.Collapsed;
                Ritaglia.Visibility = System.Windows.Visibility.Collapsed;
                brdItem.Visibility = System.Windows.Visibility.Collapsed;
                adatta.Visibility = System.Windows.Visibility.Collapsed;
                milays.Visibility = System.Windows.Visibility.Collapsed;
                PersonalizzaCalendario.Visibility = System.Windows.Visibility.Collapsed;
                dimfoto.Visibility = System.Windows.Visibility.Collapsed;
                TFxReset.Visibility = System.Windows.Visibility.Collapsed;
                TStcLay.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Unlike the constructor, this compares with "" directly, so a null TestoQRCode shows
            // the item here.
            if (he.TestoQRCode != "")
            {
                qrcode.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                qrcode.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Applied last, so it overrides items made visible above, such as adatta for Foto
            // elements, and also hides both reset items.
            if (ElementManager.IsTemaComposition || ElementManager.IsDesignComposition)
            {
                modItem.Visibility = Visibility.Collapsed;
                effItem.Visibility = Visibility.Collapsed;
                brdItem.Visibility = Visibility.Collapsed;
                adatta.Visibility = Visibility.Collapsed;
                milays.Visibility = Visibility.Collapsed;
                PersonalizzaCalendario.Visibility = Visibility.Collapsed;
                dimfoto.Visibility = Visibility.Collapsed;

                if (ElementManager.IsDesignComposition)
                {
                    TFxReset.Visibility = Visibility.Collapsed;
                }

                TStcLay.Visibility = Visibility.Collapsed;

                reset.Visibility = Visibility.Collapsed;
                resetBordo.Visibility = Visibility.Collapsed;
            }
        }

        private void mibsr_Click(object sender, RoutedEventArgs e)
        {
            // Shown as a modal dialog; its result is ignored.
            RegolaBordo r = new RegolaBordo();
            r.ShowDialog();
        }

        private void Incolla_Click(object sender, RoutedEventArgs e)
        {
            he.Incolla();
        }

        private void reset_Click(object sender, RoutedEventArgs e)
        {
            // Removes effects with an empty name and the TUTTO family, the same call
            // TFxReset_Click makes.
            he.EliminaEffetto("", TagFxFamiglia.TUTTO);
        }


        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Adds a uniform white border with square corners, using a fixed thickness in WPF
            // units.
            he.CreaBordo(new Thickness(11.338582677165354453885847865654), new CornerRadius(0), new SolidColorBrush(Colors.White));
        }

        private void mylays_Click(object sender, RoutedEventArgs e)
        {
            // Switches the lock between Inner and Outer; with any other lock type only ShowInfo
            // runs.
            if (he.LockLayout == LockType.Inner)
            {
                he.AdattaSegnaPostoOuter();
            }
            else if (he.LockLayout == LockType.Outer)
            {
                he.AdattaSegnaPostoInner();
            }

            he.ShowInfo();
        }

        private void Effect_Click(object sender, RoutedEventArgs e)
        {
            // The menu header, lowercased, picks the action: exact matches for the custom and flip
            // items return at once; the rest build a shader effect.
            if (((MenuItem)sender).Header.ToString().ToLower() == "personalizzato")
            {
                he.PersonalizzaBordo();
                return;
            }

            if (((MenuItem)sender).Header.ToString().ToLower() == "flipx")
            {
                he.FlipImage(0);
                return;
            }

            if (((MenuItem)sender).Header.ToString().ToLower() == "flipy")
            {
                he.FlipImage(1);
                return;
            }

            if (((MenuItem)sender).Header.ToString().ToLower() == "flipxy")
            {
                he.FlipImage(2);
                return;
            }

            Effect ef = null;

            // These checks use Contains and do not return, so when a header matches more than one,
            // the last match wins; when none match, ef stays null.
            if (((MenuItem)sender).Header.ToString().ToLower().Contains("bianco/nero"))
            {
                ef = new ShaderEffectLibrary.Monocromatico();
            }

            if (((MenuItem)sender).Header.ToString().ToLower().Contains("seppia"))
            {
                ef = new ShaderEffectLibrary.SepiaEffect() { DarkColor = Color.FromArgb(0, 73, 33, 1), LightColor = Color.FromArgb(255, 251, 213, 181), DesaturationFactor = 0.5, Toned = 1 };
            }

            if (((MenuItem)sender).Header.ToString().ToLower().Contains("invecchiato"))
            {
                ef = new ShaderEffectLibrary.PellicolaVecchia();
            }

            // The header text names the effect, and the advanced options are hidden.
            InfoTopEffect itop = new InfoTopEffect(((MenuItem)sender).Header.ToString()) { Effect = ef, VisibleAdvanced = Visibility.Collapsed, };

            he.ApplicaManagerEffetto(itop);

        }

        private void EffectColore_Click(object sender, RoutedEventArgs e)
        {
            // The header is already lowercased, so each check needs an exact match; "elimina"
            // makes the brush transparent, and any other header leaves AlphaBrush unchanged.
            string co = ((MenuItem)sender).Header.ToString().ToLower();

            if (co.ToLower() == "bianco")
            {
                he.AlphaBrush = Colors.White;
            }

            if (co.ToLower() == "grigio")
            {
                he.AlphaBrush = Colors.Gray;
            }

            if (co.ToLower() == "azzurro")
            {
                he.AlphaBrush = Colors.Azure;
            }

            if (co.ToLower() == "blu")
            {
                he.AlphaBrush = Colors.Blue;
            }

            if (co.ToLower() == "verde")
            {
                he.AlphaBrush = Colors.Green;
            }

            if (co.ToLower() == "rosso")
            {
                he.AlphaBrush = Colors.Red;
            }

            if (co.ToLower() == "arancio")
            {
                he.AlphaBrush = Colors.Orange;
            }

            if (co.ToLower() == "giallo")
            {
                he.AlphaBrush = Colors.Yellow;
            }

            if (co.ToLower() == "rosa")
            {
                he.AlphaBrush = Colors.Pink;
            }

            if (co.ToLower() == "nero")
            {
                he.AlphaBrush = Colors.Black;
            }

            if (co.ToLower() == "elimina")
            {
                he.AlphaBrush = Colors.Transparent;
            }
        }

        /// <summary>
        /// Turns off the frame only; other effects stay.
        /// </summary>
        private void resetb_Click(object sender, RoutedEventArgs e)
        {
            he.CorniceAttiva = false;
        }

        private void TFxReset_Click(object sender, MouseButtonEventArgs e)
        {
            // Does nothing while the button is hidden, so hidden toolbar items cannot trigger a
            // reset.
            if (TFxReset.IsVisible == false)
            {
                return;
            }

            // After removing all effects, the parent's measure and arrange are invalidated and
            // layout is updated at once. The parent must be a FrameworkElement or the cast throws.
            he.EliminaEffetto("", TagFxFamiglia.TUTTO);

            ((FrameworkElement)Parent).InvalidateMeasure();
            ((FrameworkElement)Parent).InvalidateArrange();
            ((FrameworkElement)Parent).UpdateLayout();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The sender's Tag is an index into TextAlignment's values, which Enum.GetValues
            // returns in value order; a Tag of "2" gives Center, since Left, Right, Center and
            // Justify are 0 to 3.
            he.AllineTesto((TextAlignment)(Enum.GetValues(typeof(TextAlignment)).GetValue(Convert.ToInt32((((FrameworkElement)sender).Tag)))));
        }

        private void fontsize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored until the element is loaded; the added item is a double from the list set in
            // the constructor.
            if (he.IsLoaded)
            {
                he.SetDimension((double)e.AddedItems[0]);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Does nothing until the element is loaded.
            if (he.IsLoaded == false)
            {
                return;
            }
            he.SetOmbraTesto();
        }

        private void Ritaglia_Click(object sender, RoutedEventArgs e)
        {
            he.EffettuaRitaglio();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes the swap image's tooltip when the mouse leaves, but only if that image
            // exists, is visible and has a ToolTip object rather than plain content.
            Image i = he.GetImgSwap();
            if (i != null && i.IsVisible && i.ToolTip is ToolTip) ((ToolTip)i.ToolTip).IsOpen = false;
        }

        private void TStcLay_Click(object sender, MouseButtonEventArgs e)
        {
            if (TStcLay.IsVisible == false)
            {
                return;
            }

            he.StaccaSegnaPosto();
            TStcLay.Visibility = Visibility.Collapsed;
        }

        private void PersonalizzaCalendario_Click(object sender, RoutedEventArgs e)
        {
            he.PersonalizzaCalendario();
        }

        private void PersonalizzaDayCalendario_Click(object sender, RoutedEventArgs e)
        {
            he.PersonalizzaDayCalendario();
        }

        private void PathSouce_Click(object sender, RoutedEventArgs e)
        {
            // Copies the source path to the clipboard and also shows it in a message box.
            Clipboard.SetText(he.PathSource);

            MessageBox.Show(he.PathSource);

        }

        private void FotoAngolo_Click(object sender, RoutedEventArgs e)
        {
            // Resets FotoAngolo to 0, redraws the image and marks the element modified, in that
            // order.
            he.FotoAngolo = 0;
            he.DrawShowImage();
            he.Modificato(true);

        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            valoresost = ((TextBox)sender).Text;
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Applies the stored text as the new source path, redraws, calls ImpostaSource, then
            // marks the element modified.
            he.PathSource = valoresost;
            he.Modified = true;

            he.DrawShowImage();
            he.ImpostaSource();

            he.Modificato(true);

        }

        private void ResetThumb_Click(object sender, RoutedEventArgs e)
        {
            he.DrawShowImage();
            he.Modificato(true);
        }

        private void ResetProvino_Click(object sender, RoutedEventArgs e)
        {
            he.ResetProvino();
        }

        private void TextBoxH_TextChanged(object sender, TextChangedEventArgs e)
        {
            hman = ((TextBox)sender).Text;

        }

        private void TextBoxW_TextChanged(object sender, TextChangedEventArgs e)
        {
            wman = ((TextBox)sender).Text;

        }

        /// <summary>
        /// Reads the size in centimetres; WPF units are 1/96 inch and an inch is 2.54 cm, so an
        /// empty field falls back to the current size, e.g. HeightContent 192 becomes "5.08".
        /// </summary>
        private void ApplyDim_Click(object sender, RoutedEventArgs e)
        {
            string wval = wman;
            string hval = hman;

            if (wval == "")
            {
                wval = (he.WidthContent * 2.54 / 96).ToString();
            }

            if (hval == "")
            {
                hval = (he.HeightContent * 2.54 / 96).ToString();
            }

            double w = 0;
            double h = 0;

            // A field that fails to parse stays 0, so the product check below rejects bad input as
            // well as zero, with either field alone enough.
            double.TryParse(wval, out w);
            double.TryParse(hval, out h);

            if (h * w == 0)
            {
                MessageBox.Show("I valori immessi non sono corretti");
                return;
            }

            // Converts back to WPF units: 10 cm wide with the fallback 5.08 cm high gives about
            // 377.95 by 192.
            he.ResizeAll(Convert.ToDouble(wval) * 96 / 2.54, Convert.ToDouble(hval) * 96 / 2.54);
            he.Modificato(true);

            // Clearing the TextBoxes beside the button raises their TextChanged handlers, which
            // also reset wman and hman to empty.
            if (((FrameworkElement)sender).Parent is StackPanel)
            {
                foreach (object g in ((StackPanel)((FrameworkElement)sender).Parent).Children)
                {
                    if (g is TextBox)
                    {
                        ((TextBox)g).Clear();
                    }
                }
            }
        }

        private void Info_Click(object sender, RoutedEventArgs e)
        {
            he.ShowInfoFoto();
        }


        /// <summary>
        /// Copia and Incolla with true copy and paste the effect only, apart from the plain Copia
        /// and Incolla handlers.
        /// </summary>
        private void CopiaEffect_Click(object sender, RoutedEventArgs e)
        {
            he.Copia(true);
        }

        private void IncollaEffect_Click(object sender, RoutedEventArgs e)
        {
            he.Incolla(true);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visibility can change before he is set by the constructor, so a null element is
            // skipped.
            if (he == null)
            {
                return;
            }

            TFxReset.Visibility = Visibility.Collapsed;

            // Shows TFxReset when anything resettable is applied; design compositions always hide
            // it.
            if (he.Effect != null || !String.IsNullOrEmpty(he.EffettoApplicato) || he.CorniceAttiva || he.GetImgRiflesso().Source != null || he.IdGrafica != 0 || he.PathMaschera != "" || he.IdMaschera != 0 || he.PathCornice != "")
            {
                TFxReset.Visibility = Visibility.Visible;
            }

            if (ElementManager.IsDesignComposition)
            {
                TFxReset.Visibility = Visibility.Collapsed;
            }
        }

        private void BloccaThumb_Click(object sender, RoutedEventArgs e)
        {
            if (he == null)
            {
                return;
            }

            // A header containing "sblocca" unlocks; any other header locks.
            if (((MenuItem)sender).Header.ToString().ToLower().Contains("sblocca"))
            {
                he.Bloccato = false;

                return;
            }

            he.Bloccato = true;
        }

        private void CambiaTestoMagico_Click(object sender, RoutedEventArgs e)
        {
            he.CambiaTestoMagico();
        }

        private void InvertiClick(object sender, RoutedEventArgs e)
        {
            // Clears AlphaBrush and the element's Effect, then toggles the negative shader on the
            // inner image.
            he.AlphaBrush = Colors.Transparent;
            he.Effect = null;

            Effect ef = null;

            ef = he.GetElementoImage().Effect;

            // An existing negative is removed, and any other existing effect is replaced by a new
            // negative.
            if (ef != null)
            {
                if (ef is ShaderEffectLibrary.Negativo)
                {
                    ef = null;
                }
                else
                {
                    ef = new ShaderEffectLibrary.Negativo();
                }
            }
            else
            {
                ef = new ShaderEffectLibrary.Negativo();
            }

            he.GetElementoImage().Effect = ef;

            // Text elements get the same effect on their text, so it stays in step with the image.
            if (he.TypeElement == ZentazoElementType.Text)
            {
                he.GetElementoTesto().Effect = ef;
            }

        }

        private void staccalaysdebug_Click(object sender, RoutedEventArgs e)
        {
            he.StaccaSegnaPosto();

        }

        private void sbloccadebug_Click(object sender, RoutedEventArgs e)
        {
            // Turns off the static theme composition and theme lock flags; the next time the menu
            // opens, cntMenu_Opened no longer applies the theme restrictions.
            ElementManager.IsTemaComposition = false;
            ElementManager.IsTemaLockato = false;
        }

        private void CreaForma_Click(object sender, RoutedEventArgs e)
        {
            // Sets Forma to the fixed value "A".
            he.Forma = "A";
        }

        private void QRCode_Click(object sender, RoutedEventArgs e)
        {
            he.CambiaQRCode();
        }

        private void CreaBox_Click(object sender, RoutedEventArgs e)
        {
            // Calls Incapsula on the element; the menu item is only visible when the element has
            // no layout lock.
            he.Incapsula();
        }
    }
}
