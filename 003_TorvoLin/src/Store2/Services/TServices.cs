/*
 * Builds links to the shop's redirect page and opens them in a browser. The target path is
 * normalised to start with "~/", encrypted with CryptManager under the class key and sent as the
 * redir parameter. Extra query text and the encrypted user credentials can follow it. When the
 * stored credentials are empty, a login is forced through App.h5Main before the link is built. The
 * class also reads key=value lines from a local settings file and, through reflection, sets the
 * Silent flag of a WPF WebBrowser.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.IO;
using CommonData;
using System.Diagnostics;
using CalroBex;
using System.Runtime.Serialization.Json;
using System.Windows.Threading;
using TorvoLin.Manager;


namespace TorvoLin.Store2.Services
{
    public class TServices
    {
        /// <summary>
        /// Shared by every Encrypt call in this class, both for the redirect path and for the user
        /// name.
        /// </summary>
        private static string key = "YOUR_CRYPT_KEY";

        /// <summary>
        /// Returns the login part of the query. The user name is encrypted here, while the password
        /// is used as utenteManager already returns it. After DoLogin the two values are read once
        /// more and used as they are.
        /// </summary>
        private static string GetLoginParamWEB()
        {
            string Usr = App.MySettings.utenteManager.GetUser();
            string Pwd = App.MySettings.utenteManager.GetPasswordCrypt();
            if (string.IsNullOrEmpty(Usr) || string.IsNullOrEmpty(Pwd))
            {
                //forzo l'apertura del login
                App.h5Main.DoLogin();
                Usr = App.MySettings.utenteManager.GetUser();
                Pwd = App.MySettings.utenteManager.GetPasswordCrypt();
            }
            string Usrenc = TorvoLin.Manager.CryptManager.Encrypt(Usr, key);
            // Example: for a non-BRIVOBEX user this yields "usr=<escaped>&pwd=<escaped>&iTipUt=0"; the
            // flag is "1" only when App.IsBrivobex is true.
            return "usr=" + Uri.EscapeDataString(Usrenc) + "&pwd=" + Uri.EscapeDataString(Pwd) + "&iTipUt=" + (App.IsBrivobex ? "1" : "0");
        }


        /// <summary>
        /// Example: altriParametri "lang=it" becomes "&amp;lang=it", giving "redir=&lt;escaped
        /// cipher&gt;&amp;lang=it". Text that already starts with "&amp;" is appended unchanged,
        /// and null or empty text adds nothing.
        /// </summary>
        private static string GetParamLinkWEB(string urlWeb, string altriParametri)
        {
            string urlcrypt = TorvoLin.Manager.CryptManager.Encrypt(urlWeb, key);
            string result = "redir=" + Uri.EscapeDataString(urlcrypt);
            if (!string.IsNullOrEmpty(altriParametri))
            {
                if (altriParametri.Substring(0, 1) != "&")
                    altriParametri = altriParametri.Insert(0, "&");

                result += altriParametri;
            }
            return result;
        }



        public static void OpenBrowser(bool WithlogIn, string linkWeb)
        {
            // Shorthand for a link with no extra query text.
            OpenBrowser(WithlogIn, linkWeb, "");
        }

        public static void OpenBrowser(bool WithlogIn, string linkWeb, string altriParametri)
        {
            // linkWeb goes by ref, so only this method's parameter receives the normalised path;
            // the caller's own string is not changed.
            string url = CreateLink(WithlogIn, ref linkWeb, altriParametri);

            try
            {
                // Any exception from starting the URL is only shown in a message box, and the
                // method returns normally.
                System.Diagnostics.Process.Start(url);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return;
        }

        /// <summary>
        /// Example: "shop/page" becomes "~shop/page" and then "~/shop/page", while "/shop" only
        /// gains the "~". The normalised path is written back through ref.
        /// </summary>
        public static string CreateLink(bool WithlogIn, ref string linkWeb, string altriParametri)
        {
            string url;
            url = "https://www.shop.example/RedirPage.aspx";
            try
            {
                //metto tutto in con i caratteri giusti
                if (linkWeb.Substring(0, 1) != "~")
                    linkWeb = linkWeb.Insert(0, "~");

                if (linkWeb.Substring(1, 1) != "/")
                    linkWeb = linkWeb.Insert(1, "/");
                string parse = "?" + GetParamLinkWEB(linkWeb, altriParametri);
                if (WithlogIn)
                    parse += "&" + GetLoginParamWEB();

                url += parse;
            }
            catch
            {
                // Any exception above lands here. That includes an empty linkWeb failing Substring
                // and any error from encryption or the login step. The fallback is a plain link
                // with every "~" removed, no encryption and no login data.
                url = "https://www.shop.example" + linkWeb.Replace("~", "");
            }
            return url;
        }


        /// <summary>
        /// Reads the file again on every call. A line counts only if splitting on '=' gives exactly
        /// two parts, the first line for a key wins, and only the value is trimmed. Example: "Lang=
        /// it" gives "it" for "Lang", while "a=b=c" is skipped. A missing file or key returns
        /// defaultvalue.
        /// </summary>
        private static string GetSetting(string setting, string defaultvalue = "")
        {
            if (File.Exists(System.IO.Path.Combine(ZentazoPath.ZentazoFolderBase, "setting.silver")))
            {
                string[] Content = File.ReadAllLines(System.IO.Path.Combine(ZentazoPath.ZentazoFolderBase, "setting.silver"));


                Dictionary<string, string> SettingValue = new Dictionary<string, string>();
                foreach (string KeyValue in Content)
                {
                    var cont = KeyValue.Split('=');
                    if (cont.Length == 2 && !SettingValue.ContainsKey(cont[0]))
                        SettingValue.Add(cont[0], cont[1]);
                }
                if (SettingValue.ContainsKey(setting))
                    return SettingValue[setting].Trim();
            }
            return defaultvalue;
        }

        public static void SuppressScriptErrors(WebBrowser wb, bool Show)
        {
            // Reaches the private COM browser field of the WPF WebBrowser. If the field isn't
            // found or holds null, the method returns and nothing changes.
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;

            var objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null) return;

            // Show is written directly as the ActiveX Silent property, so passing true turns off
            // script error dialogs.
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Show }
            );
        }


    }
}
