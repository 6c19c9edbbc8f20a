/*
 * Groups the layouts of a theme. Each layout has an icon, a layout file and a box count. A theme
 * model holds a graphic, its type and a list of layouts that starts empty.
 */
using System;
using System.Collections.Generic;
using CommonData;

namespace CalroBex
{
    public class TemaLayout
    {
        public TemaLayout()
        {

        }

        

        public FileDownloadInfo IcoTema { get; set; }

        public FileDownloadInfo LayoutTema { get; set; }

        public int NumBox { get; set; }

    }

    public class TemaInfoModelli
    {
        public TemaInfoModelli()
        {
            Layouts = new List<TemaLayout>();
        }

        public List<TemaLayout> Layouts { get; set; }

        public int IDGrafica { get; set; }

        public GraficaWithImage Grafica { get; set; }

        public ModelliType Type { get; set; }
    }
}
