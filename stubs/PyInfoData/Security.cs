// Stand-in for PyInfoData.Security, part of an assembly of the product whose source is not in the
// tree. PasswordEncrypt is a stand-in key: the program's own save files round-trip with it, files
// written with the real key do not open. The image protection decodes nothing: DecryptImage and
// CryptImage hand their content back unchanged.
using System.Collections.Generic;
using System.IO;

namespace PyInfoData
{
    public static class Security
    {
        /// <summary>Eight ASCII characters, used by the callers as DES key and IV.</summary>
        public static string PasswordEncrypt { get; } = "StandIn8";

        /// <summary>IDs of the graphics marked as protected.</summary>
        public static List<int> GraficheEncrypt { get; } = new List<int>();

        /// <summary>
        /// Returns a new stream, at position 0, with the rest of the input's content; the caller may
        /// close the input afterwards.
        /// </summary>
        public static Stream DecryptImage(Stream input)
        {
            MemoryStream output = new MemoryStream();
            input.CopyTo(output);
            output.Position = 0;
            return output;
        }

        /// <summary>Returns the bytes as they are.</summary>
        public static byte[] CryptImage(byte[] data)
        {
            return data;
        }
    }
}
