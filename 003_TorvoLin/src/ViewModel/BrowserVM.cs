/*
 * Hosts a WPF WebBrowser whose page script reports back to this view model. Init stores the main
 * window, silences script error dialogs and registers a ScriptMng as the page's scripting object.
 * Navigate then hides the browser and loads a link built by TServices.CreateLink. The page later
 * calls Errore or ConfermaDatiUtentiCallBack, and both end in EndNavigate. Init has to run before
 * Navigate or EndNavigate, since both read main.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using TorvoLin.Store2.Services;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// ComVisible so that, as the ObjectForScripting, its public methods can be called from page
    /// script through window.external.
    /// </summary>
    [ComVisible(true)]
    public class ScriptMng
    {
        private BrowserVM browserVM;
        public ScriptMng(BrowserVM form)
        {
            browserVM = form;
        }
        /// <summary>
        /// Reports a script failure; -1 always takes the error branch of EndNavigate.
        /// </summary>
        public void Errore()
        {
            browserVM.EndNavigate(-1);
        }

        public void ConfermaDatiUtentiCallBack(int stato)
        {
            browserVM.EndNavigate(stato);
        }
    }

    public class BrowserVM
    {
        public H5Main main
        {
            get;
            set;
        }

        public void Init(H5Main main)
        {
            this.main = main;
            HideScriptErrors(main.browserView.wb, true);
            main.browserView.wb.ObjectForScripting = new ScriptMng(this);
        }

        /// <summary>
        /// Reaches the browser's COM object through a private WPF field and sets its Silent
        /// property late-bound. If the field is absent nothing happens; if the COM object does not
        /// exist yet, the call is retried once the control raises Loaded.
        /// </summary>
        public void HideScriptErrors(WebBrowser wb, bool hide)
        {
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;

            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
            {
                wb.Loaded += (o, s) => HideScriptErrors(wb, hide);
                return;
            }

            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
        }

        FrameworkElement ElementShow;
        /// <summary>
        /// Only 1 counts as success: it hides the panels and shows the stored element, or does
        /// nothing if none was stored. Any other value, including -1 from Errore, shows a message
        /// and returns to the store.
        /// </summary>
        public void EndNavigate(int stato)
        {
            if (stato == 1)
            {
                if (ElementShow != null)
                {
                    main.HidePannelli(Visibility.Hidden, Visibility.Hidden);
                    ElementShow.Visibility = Visibility.Visible;
                }
            }
            else
            {
                MessageBox.Show("Si è verificato un errore nell'esecuzione dello script ");
                main.ShowStore("Store");
            }
        }

        public void Navigate(FrameworkElement ElementShow,string linkWeb="default.aspx",bool withlogin=true)
        {
            this.ElementShow = ElementShow;

            string qry = "&ver=" + IxtaVo.Properties.Settings.Default.IDVersione.ToString();
            qry += "&jDEV=SILVER";

            string link = TServices.CreateLink(withlogin, ref linkWeb, qry);

            main.browserView.wb.Visibility = Visibility.Collapsed;
            main.browserView.wb.Navigate(link);
        }
    }

}
