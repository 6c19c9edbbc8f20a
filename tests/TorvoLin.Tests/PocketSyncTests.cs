/*
 * Checks that PocketsManager copies the pockets edited in the composer back out, keeping each
 * pocket's copies and copy step. SyncPocketsOrdine fills a book's LibriPockets from the manager's
 * own Pockets list, and SyncPockets turns a RenderPocket collection into a Pockets list. Every
 * pocket comes from one helper, with a fixed cover and marked editable, so only the format, copies
 * and step differ.
 */
using System.Collections.ObjectModel;
using CalroBex;
using CalroBex.LibriElement;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>The pockets edited in the composer go back to the book (BookComposer) or to the order's graphics info (LoCreiamoNoiComposer).</summary>
    public class PocketSyncTests
    {
        /// <summary>
        /// Puts the format id on a new ProductInfo's ItemInfo. Copies and step get different values
        /// in each pocket, so a mix-up between the two fields fails the checks.
        /// </summary>
        private static RenderPocket Pocket(int idFormato, int copie, int stepCopie)
        {
            ProductInfo formato = new ProductInfo();
            formato.ItemInfo.IDFormato = idFormato;
            return new RenderPocket { Formato = formato, XamlCopertina = "<Canvas />", Copie = copie, StepCopie = stepCopie, Modificabile = true };
        }

        [Fact]
        public void SyncingPocketsBackToTheBookKeepsTheirCopiesAndCopyStep()
        {
            PocketsManager manager = new PocketsManager();
            manager.Pockets.Add(Pocket(101, 10, 5));
            manager.Pockets.Add(Pocket(102, 3, 1));
            Libro libro = new Libro();

            manager.SyncPocketsOrdine(libro);

            Assert.Equal(2, libro.LibriPockets.Count);
            // The order follows the manager's list: 101 first, then 102.
            Assert.Equal(101, libro.LibriPockets[0].IdFormato);
            Assert.Equal(10, libro.LibriPockets[0].Copie);
            Assert.Equal(5, libro.LibriPockets[0].StepCopie);
            Assert.Equal(3, libro.LibriPockets[1].Copie);
            Assert.Equal(1, libro.LibriPockets[1].StepCopie);
        }

        [Fact]
        public void PocketsSavedIntoTheOrderKeepTheirCopyStep()
        {
            PocketsManager manager = new PocketsManager();

            // A one-item collection gives a one-item result, checked by Assert.Single before
            // indexing.
            Pockets salvati = manager.SyncPockets(new ObservableCollection<RenderPocket> { Pocket(101, 10, 5) });

            Assert.Single(salvati);
            Assert.Equal(10, salvati[0].Copie);
            Assert.Equal(5, salvati[0].StepCopie);
        }
    }
}
