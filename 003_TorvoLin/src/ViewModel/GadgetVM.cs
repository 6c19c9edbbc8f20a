/*
 * Hosts a product-customisation web page in the gadget view's WebBrowser and turns the page's
 * result into a cart order. Init must run first: it stores the main window, silences script error
 * dialogs and installs a ScriptManager as the browser's scripting object, so page script can call
 * Errore or FinePersonalizzazioneCallback. Go remembers the product and navigates to the built
 * link. Both callbacks end in EndGadgetPers, which either reports the error and returns to the
 * store or orders the remembered product and opens the cart.
 */
using CalroBex.StoreElement;
using System;
using System.Windows;
using System.Windows.Controls;
using TorvoLin.Manager;
using CalroBex;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// ComVisible lets the WebBrowser expose this object to page script through ObjectForScripting.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ScriptManager
    {

        GadgetVM gadgVM;
        public ScriptManager(GadgetVM form)
        {
            this.gadgVM = form;
        }

        /// <summary>
        /// Reports a page-side failure with no IDs; esito -1 sends EndGadgetPers down its error
        /// branch.
        /// </summary>
        public void Errore(string messaggio)
        {
            gadgVM.EndGadgetPers(0, 0, -1, messaggio);
        }
        public void FinePersonalizzazioneCallback(int IDCarrello2Dett, int IDFormato, int esito, string messaggio)
        {
            gadgVM.EndGadgetPers(IDCarrello2Dett, IDFormato, esito, messaggio);

        }

    }


    public class GadgetVM
    {
        public H5Main main { get; set; }
        ProductInfo prodAttivo { get; set; }

        public void Init(H5Main main)
        {
            this.main = main;
            HideScriptErrors(main.gadgetView.wb, true);
            main.gadgetView.wb.ObjectForScripting = new ScriptManager(this);
        }

        public void HideScriptErrors(WebBrowser wb, Boolean hide)
        {
            // Reads the WebBrowser's private ActiveX field by reflection; if the field is absent,
            // the call does nothing.
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;
            var objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
            {
                // The retry re-runs the whole method once the control's Loaded event fires.
                wb.Loaded += (o, s) => HideScriptErrors(wb, hide); //In case we are to early
                return;
            }
            // Setting Silent on the underlying browser object suppresses script error dialogs.
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
        }



        public void EndGadgetPers(int IDCarrello2Dett, int IDFormato, int esito, string messaggio)
        {
            if (esito < 0)
            {

                MessageBox.Show("Si è verificato un errore. Contattare l'assistenza clienti indicando questo messaggio: " + messaggio);

                main.ShowStore("Store");
                return;
            }

            // Depends on Go having set prodAttivo before the page calls back.
            var ordNew = OrdineManager.CreaNuovoOrdine(prodAttivo.ItemInfo);
            ordNew.IsFormatoWeb = true;
            ordNew.FormatoWebIDCarrello2Dett = IDCarrello2Dett;
            App.CarrelloVM.AggiungiOrdine(ordNew, true, true);

            main.ShowCarrello();
        }

        public void Go(ProductInfo prod)
        {
            prodAttivo = prod;
            var page = "default.aspx";
            var query = "idf=" + prod.ItemInfo.IDFormato.ToString();
            query = query + "&ver=" + IxtaVo.Properties.Settings.Default.IDVersione;
            query += "&jDEV=SILVER";

            // page is passed by ref, so CreateLink can change it.
            var resVal = TorvoLin.Store2.Services.TServices.CreateLink(true, ref page, query);

            this.main.gadgetView.txtLink.Text = resVal;
            this.main.gadgetView.wb.Visibility = Visibility.Collapsed;
            this.main.gadgetView.wb.Navigate(resVal);

        }
    }
}
