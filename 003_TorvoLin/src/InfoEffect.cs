/*
 * Pairs a WPF Effect with a display name, and ToString returns that name so list controls can show
 * it.
 */
using System.Windows.Media.Effects;

namespace TorvoLin
{
    public class InfoEffect
    {
        public string DisplayName { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }

        public Effect Effetto { get; set; }
    }
}
