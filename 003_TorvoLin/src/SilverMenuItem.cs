/*
 * Plain settable record of a menu entry's Name, Enabled, Visible and SvuotaCarrello values.
 */
using System.Xml.Serialization;

namespace TorvoLin
{
    public class SilverMenuItem
    {
        public string Name { get; set; }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        public bool SvuotaCarrello { get; set; }
    }
}
