/*
 * Checks the folder history kept by Command (moving back and forward, skipping repeats, the back
 * opacity) and the hint text that FotoModelProperty.NumFotoSelezionabili builds from a selection
 * count.
 */
using CommonData;
using EsploraFoto;
using Xunit;

namespace EsploraFoto.Tests
{
    public class NavigationAndCountTests
    {
        [Fact]
        public void CommandWalksBackAndForthThroughVisitedFolders()
        {
            Command c = new Command();
            c.AddPath("C:\\uno");
            // A repeat of the current folder is not added, so three distinct folders give
            // Paths.Count 3.
            c.AddPath("C:\\uno");
            c.AddPath("C:\\due");
            c.AddPath("C:\\tre");
            Assert.Equal(3, c.Paths.Count);
            Assert.False(c.CanGoNext);

            Assert.Equal("C:\\due", c.GoBack());
            // The folder opened by going back is not recorded again.
            c.AddPath("C:\\due");
            Assert.Equal(3, c.Paths.Count);
            Assert.Equal("C:\\uno", c.GoBack());
            // At the first folder GoBack returns that folder again instead of moving.
            Assert.Equal("C:\\uno", c.GoBack());
            Assert.False(c.CanGoBack);
            // An opacity of 0.3 goes with CanGoBack being false.
            Assert.Equal(0.3, c.OpacityBack);
            Assert.Equal("C:\\due", c.GoNext());
            Assert.True(c.CanGoNext);
        }

        [Fact]
        public void NumFotoSelezionabiliCountsBlocksMinimumAndFixedNumber()
        {
            // A property built with no arguments gives empty text.
            Assert.Equal("", FotoModelProperty.FotoModelPropertyFactory().NumFotoSelezionabili(3));

            FotoModelProperty blocchi = FotoModelProperty.FotoModelPropertyFactory(ImagesType.Jpg, 0, 0, 4, 2, false);
            Assert.Equal("1 Blocco completo;  Seleziona almeno 1 foto", blocchi.NumFotoSelezionabili(5));
            // The 4 and 2 passed in give a count of 8.
            Assert.Equal(8, blocchi.NumFotoCount);
            Assert.Equal("2 Blocchi completi; ", blocchi.NumFotoSelezionabili(6));

            FotoModelProperty minimo = FotoModelProperty.FotoModelPropertyFactory(ImagesType.Jpg, 10, 3, 0, 0, true);
            // A minimum of 3 with 1 chosen: 3 - 1 = 2 still needed.
            Assert.Equal("Seleziona almeno 2", minimo.NumFotoSelezionabili(1));
            // A maximum of 10 with 4 chosen: 10 - 4 = 6 left.
            Assert.Equal("Seleziona max 6 foto", minimo.NumFotoSelezionabili(4));
            // A minimum alone, with no fixed count, still asks for the missing photos.
            Assert.Equal("Seleziona almeno 2", FotoModelProperty.FotoModelPropertyFactory(ImagesType.Jpg, 0, 3, 0, 0, false).NumFotoSelezionabili(1));

            FotoModelProperty fisso = FotoModelProperty.FotoModelPropertyFactory(ImagesType.Jpg, 5, 0, 0, 0, true);
            // A fixed 5 with 2 chosen: 5 - 2 = 3 missing; at exactly 5 the text becomes Numero
            // foto ok.
            Assert.Equal("3 foto necessarie", fisso.NumFotoSelezionabili(2));
            Assert.Equal("Numero foto ok", fisso.NumFotoSelezionabili(5));
        }
    }
}
