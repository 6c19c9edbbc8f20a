using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using QRCoder;

namespace TorvoLin.Composer
{
    /// <summary>
    /// QR code panel of the book composer: encodes the typed text with QRCoder, saves it as PNG
    /// and raises QRCodeGeneration with sender object[] { this, image path, text }.
    /// </summary>
    public class QRCodeComposer : UserControl
    {
        public event EventHandler QRCodeGeneration;

        private readonly TextBox txtTesto = new TextBox() { AcceptsReturn = true, MinHeight = 40 };
        private string fullPath;

        public QRCodeComposer()
        {
            Visibility = Visibility.Collapsed;
            Button genera = new Button() { Content = "Genera" };
            genera.Click += (s, e) => Genera();
            Button annulla = new Button() { Content = "Annulla" };
            annulla.Click += (s, e) => Visibility = Visibility.Collapsed;
            StackPanel sp = new StackPanel();
            sp.Children.Add(txtTesto);
            sp.Children.Add(genera);
            sp.Children.Add(annulla);
            Content = sp;
        }

        /// <summary>New QR code.</summary>
        public void InitQRCodeComposer()
        {
            InitQRCodeComposer("", null);
        }

        /// <summary>Edits an existing QR code: its text and the image file it rewrites.</summary>
        public void InitQRCodeComposer(string testo, string fullpath)
        {
            txtTesto.Text = testo ?? "";
            fullPath = fullpath;
            Visibility = Visibility.Visible;
        }

        private void Genera()
        {
            if (string.IsNullOrWhiteSpace(txtTesto.Text))
                return;
            string path = fullPath;
            if (string.IsNullOrEmpty(path))
            {
                string dir = Path.Combine(Path.GetTempPath(), "QRCode");
                Directory.CreateDirectory(dir);
                path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            }
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(txtTesto.Text, QRCodeGenerator.ECCLevel.Q))
            {
                File.WriteAllBytes(path, new PngByteQRCode(data).GetGraphic(20));
            }
            Visibility = Visibility.Collapsed;
            QRCodeGeneration?.Invoke(new object[] { this, path, txtTesto.Text }, EventArgs.Empty);
        }
    }
}
