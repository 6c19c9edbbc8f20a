using System;
using CalroBex.LibriElement;
using CommonData;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// Photo book 2369 and calendar 1500 of the shipped price list, made as the book composer makes a new book
    /// (LibroManager.CreateLibro), have no face-off under every name the callers test for it, and 1500 no cover.
    /// </summary>
    public class NoFaceOffTests
    {
        [Fact]
        public void TheShippedBookAndCalendarPassTheCallersNoFaceOffTests()
        {
            ListinoManager listino = SampleDataTests.ListinoServito();
            foreach (int formato in new[] { 2369, 1500 })
            {
                TipoFaceOff faceOff = LibroManager.CreateLibro(listino, formato, false, false, null, null).Property.HasFaceOffPers;
                Assert.Equal(TipoFaceOff.NoPers, faceOff);       // BookComposer.OpenComposer: no face-off page after the cover
                Assert.Equal(TipoFaceOff.No, faceOff);           // BookComposer_Events, CarrelloView
                Assert.Equal(TipoFaceOff.None, faceOff);         // BookComposer.PhotoFillAndContactSheets: pages to add
                Assert.Equal(TipoFaceOff.NonPresente, faceOff);  // H5Main
                Assert.Equal(TipoFaceOff.No_FaceOff, faceOff);   // Books: format change
                Assert.NotEqual(TipoFaceOff.PagineIniziali, faceOff);
            }
            // 1500 has no cover: BookComposer.PhotoFillAndContactSheets (NoCopertina), H5Main (LibroSenzaCopertina), the cart (Unica), reopening (Azzurra).
            CopertinaTypes copertina = LibroManager.CreateLibro(listino, 1500, false, false, null, null).CopertinaType;
            Assert.Equal(CopertinaTypes.NoCopertina, copertina);
            Assert.Equal(CopertinaTypes.LibroSenzaCopertina, copertina);
            Assert.Equal(CopertinaTypes.Unica, copertina);
            Assert.Equal(CopertinaTypes.Azzurra, copertina);
        }
    }
}
