using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using CommonData;

namespace TorvoLin.Composer
{
    public partial class BookComposer
    {
        /// <summary>
        /// Border of the framed photo; the integer values are the Tags of the border buttons.
        /// </summary>
        public enum TipoBordoFotoQuadro
        {
            None = 0,
            White = 1,
            Black = 2
        }

        /// <summary>
        /// Next step of the page-by-page rendering, queued on the dispatcher.
        /// </summary>
        public delegate void NextPageDelegate();

        /// <summary>
        /// Date-strip themes, in the order of the SelTema/TemaCalendario choices.
        /// </summary>
        public enum TipoTemaDatario
        {
            StandardBlackRed = 0,
            Stampatello = 1,
            Cartina = 2,
            PCRoom = 3,
            CirillicoBook = 4,
            CirillicoAvant = 5,
            CirillicoBenguia = 6,
            GothamRoundedMedium = 7,
            SwissLoghiCalendar = 8
        }
    }

    /// <summary>
    /// State of one automatic layout run: the graphic applied, where its photos come from, the
    /// pages still to compose and the dispatcher operations queued for them.
    /// </summary>
    public class AutocomposizioneInfo
    {
        public AutocomposizioneInfo()
        {
            MainDispatcherOperation = new List<DispatcherOperation>();
            PageAutocomposizione = new List<int>();
            DragPathFoto = "";
        }

        public Task<int> MainTask { get; set; }
        public bool AddFoto { get; set; }
        public string DragPathFoto { get; set; }
        public bool LoadFotoInSegnaposto { get; set; }
        public GraficaWithImage CurrentGraficaWithImage { get; set; }
        public List<DispatcherOperation> MainDispatcherOperation { get; set; }
        public List<int> PageAutocomposizione { get; set; }
    }
}
