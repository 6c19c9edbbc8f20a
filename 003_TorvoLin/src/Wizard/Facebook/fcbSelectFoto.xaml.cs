/*
 * Wizard page where the user picks Facebook albums and photos through the embedded fcbControl. On
 * load the control is initialised with the stored Facebook token, its expiration and a local path,
 * and then it loads its data. Moving forward starts the import of the selected photos. The
 * control's completion event then hands the file list to the wizard as this step's result.
 */
using System.Windows;
using System.Windows.Controls;
using FacebookPhotoControl;
using FacebookPhotoControl.Facebook;
using CommonData;
using TorvoLin.ViewModel;

namespace TorvoLin.Wizard.Facebook
{
    /// <summary>
    /// Interaction logic for fcbSelectFoto.xaml
    /// </summary>
    public partial class fcbSelectFoto : UserControl,IWizardControl
    {
        public fcbSelectFoto()
        {
            InitializeComponent();
            winparent = null;
        }

        private FrameworkElement winparent;

        public void EseguiAvanti()
        {
            //imposto valore di default del nome del libro
            if (winparent is wizard)
            {
                // winparent is set only by WinParent, which first runs on load. When the host is
                // the wizard, the page at index 2 is cast to TitoloLibro and its title box gets
                // the first selected album's name; the cast throws if that page is of another
                // type.
                if (fcbControl.FacebookVM.FirstSelectedAlbum != null)
                {
                    ((TitoloLibro)((wizard)WinParent()).Info.WizardPages[2].Controllo).titololibro.Text = fcbControl.FacebookVM.FirstSelectedAlbum.NomeAlbum;
                }
            }
            //start l'impoortazione delle foto
            fcbControl.ImportaFotoSelezionate();
            
        }

        public void EseguiIndietro()
        {
        }

        public void EseguiAnnulla()
        {
        }

        public FrameworkElement WinParent()
        {
            if (winparent == null)
            {
                winparent = (FrameworkElement)this.Parent;
                while (!(winparent is Window) && winparent != null)
                {
                    winparent = (FrameworkElement)winparent.Parent;
                    
                }
            }
            return winparent;
        }

        //inizializzo il control per facebook
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            WinParent();

            fcbControl.Init(TorvoLin.App.MySettings.FacebookToken, TorvoLin.App.MySettings.TokenExpiration, ZentazoPath.FacebookPath);

            fcbControl.LoadData();

        }

        //quando si attiva l'evento signifca che ho completato lo stadio corrente
        private void fcbControl_FacebookControl_Completed(object sender, FacebookPhotoControl.Facebook.FileListEventArgs e)
        {
            wizard.InfoComplete(this, e.FileList);
        }
    }
}
