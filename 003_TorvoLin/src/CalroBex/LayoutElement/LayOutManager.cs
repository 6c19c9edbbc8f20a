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

        /// <summary>
        /// Builds the recipes SmartLayoutGenerator looks up by "boxes_variant+page code" (e.g. "3_v2P"):
        /// for 1 to 15 photo boxes, variant vN lays the boxes row by row on a grid of N columns over
        /// the green area, the last box of a short row spanning the columns left over. Pages ("P")
        /// use the whole area, covers ("C", "CD") only the front half. Rapporto 0: any page shape.
        /// </summary>
        private void CreateSmartLayout()
        {
            foreach (string code in new[] { "P", "C", "CD" })
            {
                for (int boxes = 1; boxes <= 15; boxes++)
                {
                    for (int cols = 1; cols <= boxes; cols++)
                    {
                        int rows = (boxes + cols - 1) / cols;
                        SmartLayOutList recipe = new SmartLayOutList() { Rapporto = 0 };
                        for (int i = 0; i < boxes; i++)
                        {
                            SmartLayoutElement el = new SmartLayoutElement()
                            {
                                AreaColor = SmartLayoutElement.AreaColors.Green,
                                WorkArea = code == "P" ? SmartLayoutElement.WorkAreas.All : SmartLayoutElement.WorkAreas.Right,
                                Margin = new Thickness(0.2)
                            };
                            el.GridLayout = new SmartGridLayout() { IsEmpty = false, Rows = rows, Cols = cols, IdRows = i / cols, IdCols = i % cols, RowSpan = 1, ColSpan = i == boxes - 1 ? cols - i % cols : 1 };
                            recipe.Add(el);
                        }
                        SmartLayoutList[boxes + "_v" + cols + code] = recipe;
                    }
                }
            }
        }
    }
}
