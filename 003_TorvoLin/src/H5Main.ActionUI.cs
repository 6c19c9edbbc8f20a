/*
 * Adds an order to the cart, but some orders are first checked or sent to another screen. A PDF
 * order may go through a modal preflight dialog loaded from PreFlight.pyxml in its folder, and
 * cancelling that dialog stops the add. Multi-material formats open the sequencer and
 * goldboxdesign formats open box selection, so those orders are not added here. Any other order
 * goes to App.CarrelloVM, and a source order left by the cart view can raise its copy count.
 */
using System.IO;
using System.Windows.Input;
using CommonData;
using TorvoLin.Manager;
using CalroBex.StoreElement;

namespace TorvoLin
{
    public partial class H5Main
    {
        public bool AddAlCarrello(Ordine ord, bool single)
        {
            // The preflight is skipped if it is already open or if PreFlight.pyxml fails to load,
            // and in both cases the add goes on.
            if (ord.FormatoType == TipoFormato.Pdf)
            {
                App.ActiveOrdine = ord;
                if (!App.PreflightIsOpen)
                {
                    var preFlight = new CommonData.Manager.PreFlightVM();
                    if (preFlight.LoadData(Path.Combine(ord.DirectoryBase, "PreFlight.pyxml")))
                    {
                        // The main window is locked only while the dialog is open. PreflightIsOpen
                        // is reset after the dialog closes, whether the user confirmed or
                        // cancelled.
                        App.h5Main.LockMain(null, true);
                        var preFlightView = new PreFlightView(preFlight, false);
                        bool confermato = preFlightView.ShowDialog().Value;
                        App.h5Main.LockMain(null, false);
                        App.PreflightIsOpen = false;
                        if (!confermato) return false;
                    }
                }
            }

            // The format is read from the order being added.
            var formato = App.GetFormato(ord);
            // Both spellings of the tag are accepted. Returning false means nothing has been added
            // yet, because the sequencer takes over the order.
            if (formato != null && (formato.Tags.Contains("Multimateria") || formato.Tags.Contains("MultiMateria")))
            {
                App.ActiveOrdine = ord;
                sequenziatore.InitSequenziatore(App.ActiveOrdine);
                ShowSequenziatoreMM();
                return false;
            }

            // ToLower makes the match case-insensitive, so "GoldBoxDesign" also goes to box
            // selection.
            if (ord.NodoFormato.FamigliaFormato.ToLower() == "goldboxdesign")
            {
                App.ActiveOrdine = ord;
                App.ActiveOrdine.AddScatolaCarello = true;
                App.h5Main.ShowSceltaScatole(ord.NodoFormato, ProvenienzaOrdine.Carrello);
                return false;
            }

            bool aggiunto = App.CarrelloVM.AggiungiOrdine(ord, single, true);
            var ordOrigine = CarrelloView.CarrelloView.OrderSourceFromCarrello;
            if (ordOrigine != null)
            {
                // The copy count is raised only after AggiungiOrdine has run. Example: the source
                // is a PDF with 5 copies and the new non-photographic order has 2, so it becomes
                // 5; with 7 copies it stays at 7.
                if (ordOrigine.FormatoType == TipoFormato.Pdf && ord.GetNodoformato().Fotografico == 0 && ord.NumeroCopie < ordOrigine.NumeroCopie)
                    ord.NumeroCopie = ordOrigine.NumeroCopie;
                // The source is cleared so that it affects only this one add.
                CarrelloView.CarrelloView.OrderSourceFromCarrello = null;
            }
            // The cursor override is cleared only on this path; the early returns above leave it
            // unchanged.
            Mouse.OverrideCursor = null;
            return aggiunto;
        }
    }
}
