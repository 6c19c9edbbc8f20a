/*
 * Lets a WebBrowser show HTML through the attached Html property: on each change, OnHtmlChanged
 * wraps the new markup in a fixed style block, a UTF-8 meta tag and a body without scroll bars,
 * then navigates the browser to that string. Targets that are not a WebBrowser are ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    public class BrowserBehavior {
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached(
            "Html", typeof(string), typeof(BrowserBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d) {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value) {
            d.SetValue(HtmlProperty, value);
        }

        static void OnHtmlChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e) {
            WebBrowser webBrowser = dependencyObject as WebBrowser;
            // A null value becomes a non-breaking space, so the body always holds some content.
            string firstHtml = "<style type=\"text/css\">*{font-family:Verdana; font-size:16px;} .red-PY { color: red !important; }</style><meta http-equiv=\"Content-Type\" content=\"text/html;charset=UTF-8\" /><body scroll=\"no\">" + (e.NewValue as string ?? "&nbsp;") + "</body>";

            if (webBrowser != null) {
                webBrowser.NavigateToString(firstHtml);
            }

        }
    }
}
