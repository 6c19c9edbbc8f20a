/*
 * Shows the Instagram OAuth sign-in page in an embedded browser and captures the authorization
 * code from the redirect. The constructor builds the sign-in URL, and loading the window navigates
 * to it. Each completed navigation is checked for the localhost redirect, and once a code is found
 * it is stored in Code and the dialog closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using InstaSharp.Endpoints;
using InstaSharp;

namespace Facebook.Samples.AuthenticationTool
{
    public partial class InstagramLoginDialog : Window
    {
        private readonly Uri _navigateUrl;

        public string Code
        {
            get;
            set;
        }

        public InstagramLoginDialog(string appId)
        {
            // The redirect URI and the basic-only scope are built into the URL; the redirect
            // matches the one in the manager's config, against which the code is later exchanged.
            _navigateUrl = new Uri(InstaSharp.Auth.AuthLink("https://api.instagram.com/oauth", appId, "http://localhost", new List<InstaSharp.Auth.Scope>()
            {
                InstaSharp.Auth.Scope.basic
            }));
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // navigate to the authentication url
            webBrowser.Navigate(_navigateUrl.AbsoluteUri);

        }

        private void webBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            // did we get redirected to the callback url?
            //This may be overkill ... but looking for it anyhow
            if (e.Uri.Host.Contains("localhost"))
            {
                // A query of "?code=abc" splits into "?code" and "abc", so the second piece
                // becomes Code.
                string[] spliturl = e.Uri.Query.Split(new char[] { '=' });
                if (spliturl.Length > 1)
                {
                    Code = spliturl[1];
                    // Setting DialogResult closes the modal window and makes ShowDialog return
                    // true to the caller.
                    DialogResult = true;
                }
            }
        }
    }
}
