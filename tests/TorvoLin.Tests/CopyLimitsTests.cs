using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroBex;
using CalroBex.StoreElement;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The copy limits of the shipped price list (NumMin/NumMax, read as NMinCopie/NMaxCopie), which the cart checks before an
    /// order goes (CarrelloViewModel.CheckCarrelloIniziali: WPF only, its view model holds the main window).
    /// </summary>
    public class CopyLimitsTests
    {
        private static IEnumerable<NodoValueFormatoInfo> Formati(TreeNodeCollection nodi)
        {
            return nodi.Cast<TreeNode>().SelectMany(n => (n is NodoValueFormatoInfo f ? new[] { f } : new NodoValueFormatoInfo[0]).Concat(Formati(n.Nodes)));
        }

        [Fact]
        public void EveryShippedFormatTakesTheCopiesANewOrderStartsWith()
        {
            ListinoManager listino = SampleDataTests.ListinoServito();

            List<NodoValueFormatoInfo> formati = Formati(listino.Nodes).ToList();
            Assert.Equal(5, formati.Count);
            foreach (NodoValueFormatoInfo formato in formati)
            {
                // H5Main.CreaOrdine: one copy, or the format's minimum when above 1; the cart refuses fewer or more than the limits.
                Ordine ordine = new Ordine { NodoFormato = formato };
                if (formato.NMinCopie > 1)
                    ordine.NumeroCopie = formato.NMinCopie;
                Assert.InRange(ordine.NumeroCopie, formato.NMinCopie, formato.NMaxCopie);
            }
        }
    }
}
