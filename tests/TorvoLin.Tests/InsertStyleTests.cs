/*
 * Checks that setting the text type on an insert applies the selected style's entries: the insert
 * takes that entry's format, font id and maximum length, and its name is cut to fit.
 */
using System.Collections.Generic;
using TorvoLin.ViewModel;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>Choosing the text type applies the selected style's "format|font|max length" entries to the insert.</summary>
    public class InsertStyleTests
    {
        [Fact]
        public void AStyleThatHidesTheCurrentFormatGivesTheFontAndLengthOfTheFormatItMovesTo()
        {
            var inserto = new InsertoObject();
            inserto.Prezzi = new Dictionary<string, double> { { "7x17", 10 }, { "9x9", 12 }, { "4x20", 14 } };
            inserto.Nome1 = "Alessandro";
            // There are three entries separated by ';'. The 7x17 entry has -1 where the other two
            // have a font id.
            inserto.SelectedStileInserto = new StileInserto { Iniziali = "7x17|-1|15;9x9|5|3;4x20|0|10" };

            inserto.TipoTesto = 1;

            Assert.Equal("9x9", inserto.Formato);
            Assert.Equal(5, inserto.FontID);
            Assert.Equal(3, inserto.MaxLength);
            // The ten-letter name is cut to the 3-character maximum of the 9x9 entry, so
            // "Alessandro" becomes "Ale".
            Assert.Equal("Ale", inserto.Nome1);
        }
    }
}
