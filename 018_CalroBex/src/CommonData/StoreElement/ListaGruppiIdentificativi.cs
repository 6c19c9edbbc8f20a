/*
 * Observable list of category groups that answers whether a section is visible and keeps at most
 * one element selected across all groups.
 */
using System.Linq;
using System.Collections.ObjectModel;

namespace CommonData.StoreElement
{
    public class ListaGruppiIdentificativi : ObservableCollection<GruppoCategoria>
    {
        public bool IsVisible(string Sezione)
        {
            // Returns true as soon as one group of the section is visible; a section with no
            // groups gives false.
            foreach (GruppoCategoria gc in this.Where(x => x.Sezione == Sezione).ToList())
            {
                if (gc.IsVisible)
                    return true;
            }
            return false;
        }

        public void SelectElement(GruppoCategoriaElement Element)
        {
            foreach (GruppoCategoria gc in this)
            {
                gc.DeselectAllElement();
            }


            if (Element != null)
                Element.IsSelected = true;
        }

        public GruppoCategoriaElement SelectFirst(string titolo, bool visibile = true)
        {
            // Clears every selection first, so the "Gadget" case and a failed search both leave
            // nothing selected.
            SelectElement(null);


            if (titolo == "Gadget")
            {
                return null;
            }

            // Takes the first group of the section whose IsVisible equals visibile, then that
            // group's first element with the same flag; with visibile false, both must be hidden.
            var gruppoST = this.Where(x => x.Sezione.ToString() == titolo && x.IsVisible == visibile).FirstOrDefault();

            if (gruppoST != null)
            {
                var el = gruppoST.Elements.Where(x => x.IsVisible == visibile).FirstOrDefault();

                if (el != null)
                {
                    el.IsSelected = true;
                    return el;
                }
            }

            return null;
        }
    }
}
