/*
 * Reads the TorvoLin assembly's compiled resources and loads each entry under
 * resources/fontcopertine/ as a font through a temporary file. It records each file's first family
 * name and asserts that every family the embroidered cover list names is among them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Resources;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>The cover composers enumerate ./resources/FontCopertine/ of the program's resources.</summary>
    public class CoverFontsTests
    {
        [Fact]
        public void TheCoverFontFolderHoldsEveryFamilyTheEmbroideredCoverListNames()
        {
            var famiglie = new List<string>();
            // One temporary file is overwritten for each font and deleted in the finally block,
            // even when loading throws.
            string temp = Path.GetTempFileName();
            try
            {
                using (Stream risorse = Assembly.Load("TorvoLin").GetManifestResourceStream("TorvoLin.g.resources"))
                using (var reader = new ResourceReader(risorse))
                {
                    foreach (DictionaryEntry voce in reader)
                    {
                        // The comparison is case-sensitive, so the prefix is written in lowercase
                        // to match the keys as stored.
                        if (!((string)voce.Key).StartsWith("resources/fontcopertine/"))
                            continue;
                        // The file is closed before AddFontFile reads it, so the whole font is on
                        // disk.
                        using (var file = File.Create(temp))
                            ((Stream)voce.Value).CopyTo(file);
                        using (var collezione = new PrivateFontCollection())
                        {
                            collezione.AddFontFile(temp);
                            // Only the first family of each file is recorded.
                            famiglie.Add(collezione.Families[0].Name);
                        }
                    }
                }
            }
            finally
            {
                File.Delete(temp);
            }

            // CopertineRP_ViewModel's list; KuenstlerScript TwoBold is its default, which the composer's confirm reads.
            foreach (string nome in new[] { "KuenstlerScript TwoBold", "Folio", "OPTIFrench", "OPTISicilia", "CrestwoodW01-Regular", "Monogram kk sc", "Amazone", "Times New Roman" })
                Assert.Contains(nome, famiglie);
        }
    }
}
