using System;
using System.IO;
using System.Linq;
using CommonData;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The list of Italian towns as ComuniItaliaManager.CaricaComuni reads it: new ComuniItalia(ZentazoPath.ComuniItaliaPath).
    /// (CaricaComuni itself and the update check store into App and show a MessageBox: WPF only.)
    /// </summary>
    public class TownsTests : IDisposable
    {
        private readonly CartellaDati dati = new CartellaDati();

        public TownsTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ZentazoPath.ComuniItaliaPath));
        }

        public void Dispose()
        {
            dati.Dispose();
        }

        [Fact]
        public void TheDownloadedTownsFileLoads()
        {
            // The downloaded file: the version the update check reads is an attribute of the root.
            File.WriteAllText(ZentazoPath.ComuniItaliaPath, @"<?xml version=""1.0"" encoding=""utf-8""?>
<ComuniItalia version=""3"">
  <Comune><CAP>20121</CAP><Localita>Milano</Localita><Provincia>MI</Provincia><Tipo>C</Tipo></Comune>
  <Comune><CAP>40121</CAP><Localita>Bologna</Localita><Provincia>BO</Provincia><Tipo>C</Tipo></Comune>
</ComuniItalia>");

            ComuniItalia comuni = new ComuniItalia(ZentazoPath.ComuniItaliaPath);

            Assert.Equal(new[] { "Milano", "Bologna" }, comuni.Select(c => c.Localita));
            Comune bologna = comuni[1];
            Assert.Equal("40121", bologna.CAP);
            Assert.Equal("BO", bologna.Provincia);
            Assert.Equal("C", bologna.Tipo);
        }

        [Fact]
        public void AMissingOrUnreadableTownsFileGivesAnEmptyList()
        {
            Assert.Empty(new ComuniItalia(ZentazoPath.ComuniItaliaPath));

            File.WriteAllText(ZentazoPath.ComuniItaliaPath, "<ComuniItalia><Comune><CAP>20121</CAP>");
            Assert.Empty(new ComuniItalia(ZentazoPath.ComuniItaliaPath));
        }
    }
}
