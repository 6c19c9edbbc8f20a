/*
 * Holds the catalogue of multi-photo effects, each described by a data-model object with its tag,
 * allowed photo count, title, icon and preview image. The catalogue is built once per instance in
 * the constructor; passing false leaves out six of the twelve effects. GetListaTop filters the
 * built list down to the effects flagged as top. The collection is observable, so bound views see
 * items as they are added.
 */
using FxTool.DataModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace FxTool.VM
{
    public class MultiFotoVM : INotifyPropertyChanged
    {
        /// <summary>
        /// WPF pack-style relative paths into the TorvoLin assembly's resources; file names are
        /// appended by plain string concatenation.
        /// </summary>
        private static string pathIcoMultiFoto = "/TorvoLin;component/icoMultiFoto/";
        private static string pathAnteprimaMultiFoto = "/TorvoLin;component/PngFX/MultiFoto/";
        /// <summary>
        /// Null until PopolaListaMultiFoto runs, which the constructors always call, so it is
        /// non-null after construction.
        /// </summary>
        private ObservableCollection<AppEffetti> listaMultiFotoDM;

        public ObservableCollection<AppEffetti> ListaMultiFotoDM
        {
            get { return listaMultiFotoDM; }
        }

        /// <summary>
        /// The parameterless constructor builds the full catalogue.
        /// </summary>
        public MultiFotoVM() : this(true)
        {
        }

        public MultiFotoVM(bool all)
        {
            // Must be null before population, because PopolaListaMultiFoto does nothing once the
            // list exists.
            listaMultiFotoDM = null;
            PopolaListaMultiFoto(all);
        }

        /// <summary>
        /// Returns the IsTop effects in list order, not sorted by PrioritaTop. With the full list
        /// that is Cover Flow, Sparigliate and Muro di foto; with all false only Cover Flow
        /// remains. Returns null only if the list was never built.
        /// </summary>
        public List<AppEffetti> GetListaTop()
        {
            if (listaMultiFotoDM == null)
                return null;
            return listaMultiFotoDM.Where(x => x.IsTop).ToList();
        }

        private void PopolaListaMultiFoto()
        {
            PopolaListaMultiFoto(true);
        }

        /// <summary>
        /// Adds the effects in a fixed order. Each object is fully configured before it is added or
        /// skipped, and every effect is added only when all is true or it has no all check. When
        /// all is false, Foto Block, Sparigliate, Sparse, Muro di foto, Black Wall and Sfere are
        /// left out.
        /// </summary>
        private void PopolaListaMultiFoto(bool all)
        {
            if (listaMultiFotoDM != null)
                return;

            listaMultiFotoDM = new ObservableCollection<AppEffetti>();
            AppMultiFotoDM currMultiFoto;

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.CoverFlow;
            // MinFoto and MaxFoto bound how many photos the effect accepts, here 3 to 11.
            currMultiFoto.MinFoto = 3;
            currMultiFoto.MaxFoto = 11;
            currMultiFoto.PathIco = pathIcoMultiFoto + "coverflow.png";
            currMultiFoto.Titolo = "Cover Flow";
            currMultiFoto.IsTop = true;
            // PrioritaTop is set only on the three top effects; the others keep the data model's
            // default.
            currMultiFoto.PrioritaTop = 8;
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "coverflow.jpg";
            listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.FotoApp;
            currMultiFoto.MinFoto = 3;
            currMultiFoto.MaxFoto = 25;
            currMultiFoto.PathIco = pathIcoMultiFoto + "FotoApp.png";
            currMultiFoto.Titolo = "Foto App";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "FotoApp.jpg";
            listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.FotoBlock;
            currMultiFoto.MinFoto = 3;
            currMultiFoto.MaxFoto = 25;
            currMultiFoto.PathIco = pathIcoMultiFoto + "FotoBlock.png";
            currMultiFoto.Titolo = "Foto Block";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "FotoBlock.jpg";
            if (all)
                listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.Sparigliate;
            currMultiFoto.MinFoto = 6;
            currMultiFoto.MaxFoto = 25;
            currMultiFoto.PathIco = pathIcoMultiFoto + "sparigliate.png";
            currMultiFoto.Titolo = "Sparigliate";
            currMultiFoto.IsTop = true;
            currMultiFoto.PrioritaTop = 7;
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "sparigliate.jpg";
            if (all)
                listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.IconePaesaggi;
            currMultiFoto.MinFoto = 20;
            currMultiFoto.MaxFoto = 150;
            currMultiFoto.PathIco = pathIcoMultiFoto + "sparse.png";
            currMultiFoto.Titolo = "Sparse";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "sparse.jpg";
            if (all)
                listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.IconeMaxiFoto;
            currMultiFoto.MinFoto = 9;
            currMultiFoto.MaxFoto = 100;
            currMultiFoto.PathIco = pathIcoMultiFoto + "murodifoto.png";
            currMultiFoto.Titolo = "Muro di foto";
            currMultiFoto.IsTop = true;
            currMultiFoto.PrioritaTop = 9;
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "murodifoto.jpg";
            if (all)
                listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.Foto2x2;
            currMultiFoto.MinFoto = 4;
            // Equal bounds: this effect takes exactly four photos.
            currMultiFoto.MaxFoto = 4;
            currMultiFoto.PathIco = pathIcoMultiFoto + "foto2x2.png";
            currMultiFoto.Titolo = "Foto 2x2";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "foto2x2.jpg";
            listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.FotoBandiere;
            currMultiFoto.MinFoto = 4;
            currMultiFoto.MaxFoto = 4;
            currMultiFoto.PathIco = pathIcoMultiFoto + "fotobandiere.png";
            currMultiFoto.Titolo = "Bandiere";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "fotobandiere.jpg";
            listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.bWall;
            currMultiFoto.MinFoto = 4;
            currMultiFoto.MaxFoto = 49;
            currMultiFoto.PathIco = pathIcoMultiFoto + "blackwall.png";
            currMultiFoto.Titolo = "Black Wall";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "blackwall.jpg";
            if (all)
                listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.Sfere;
            currMultiFoto.MinFoto = 4;
            currMultiFoto.MaxFoto = 36;
            currMultiFoto.PathIco = pathIcoMultiFoto + "sfere.png";
            currMultiFoto.Titolo = "Sfere";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "sfere.jpg";
            if (all)
                listaMultiFotoDM.Add(currMultiFoto);


            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.Onde;
            currMultiFoto.MinFoto = 2;
            currMultiFoto.MaxFoto = 36;
            currMultiFoto.PathIco = pathIcoMultiFoto + "onde.png";
            currMultiFoto.Titolo = "Onde";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "onde.jpg";
            listaMultiFotoDM.Add(currMultiFoto);

            currMultiFoto = new AppMultiFotoDM();
            currMultiFoto.tagFxApp = TagFxApp.Gocce;
            currMultiFoto.MinFoto = 5;
            currMultiFoto.MaxFoto = 7;
            currMultiFoto.PathIco = pathIcoMultiFoto + "gocce.png";
            currMultiFoto.Titolo = "Gocce";
            currMultiFoto.PathAnteprima = pathAnteprimaMultiFoto + "gocce.jpg";
            listaMultiFotoDM.Add(currMultiFoto);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
