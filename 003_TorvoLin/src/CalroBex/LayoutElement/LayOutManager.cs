using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalroBex.LayoutElement
{
    public partial class LayOutManager : List<LY>
    {
        private bool isDataLoaded = false;
        private List<string> lsLyElimina = new List<string>();

        private Dictionary<string, SmartLayOutList> SmartLayoutList = new Dictionary<string, SmartLayOutList>();


        public LayOutManager()
        {
            // Codes of retired layouts to exclude; keep them as four-digit strings, since a code
            // without its leading zeros would not be the same string.
            lsLyElimina.Add("0228");
            lsLyElimina.Add("0007");
            lsLyElimina.Add("0216");
            lsLyElimina.Add("0104");            
            lsLyElimina.Add("0273");            
            lsLyElimina.Add("0319");
            lsLyElimina.Add("0073");
            lsLyElimina.Add("0011");
            lsLyElimina.Add("0227");
            lsLyElimina.Add("0322");
            lsLyElimina.Add("0323");
            lsLyElimina.Add("0434");
            lsLyElimina.Add("0444");
            lsLyElimina.Add("0089");
            lsLyElimina.Add("0090");
            lsLyElimina.Add("0430");
            lsLyElimina.Add("0447");
            lsLyElimina.Add("0110");
            lsLyElimina.Add("0437");
            lsLyElimina.Add("0230");
            lsLyElimina.Add("0019");
            lsLyElimina.Add("0399");
            lsLyElimina.Add("0189");
            lsLyElimina.Add("0021");
            lsLyElimina.Add("0022");
            lsLyElimina.Add("0193");
            lsLyElimina.Add("0196");
            lsLyElimina.Add("0199");
            // Must run after the codes are added, so the smart groups are built with the full
            // exclusion list in place.
            this.CreateSmartLayout();
        }
        
    }
}
