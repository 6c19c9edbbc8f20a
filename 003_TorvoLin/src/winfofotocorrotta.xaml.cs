/*
 * Shows details about a photo with an error: the page thumbnail, the error text and the page
 * description. Buttons let the user open the file, reveal it in Explorer or jump to a page.
 * ShowInfoFoto builds the window, loads the thumbnail and binds two panels to a Size and the
 * window to the photo element. It then blocks in ShowDialog and returns the page index the user
 * picked, or -1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per winfofotoerrore.xaml
    /// </summary>
    public partial class winfofotoerroe : Window
    {
        /// <summary>
        /// Stays -1 unless Vai_Click stores a page index; closing through Applica_Click keeps -1.
        /// </summary>
        int pagego = -1;
        public winfofotoerroe()
        {
            InitializeComponent();
        }

        void Init(string MiniatureFolder, int IDMiniatura, string errore, string despagina)
        {
            // Thumbnails are read from "_min.xps" inside the given folder. Only the first one is
            // shown, and an empty list leaves the image blank.
            List<BitmapImage> list = MiniatureLibrary.MiniatureManager.EstraiMiniature(Path.Combine(MiniatureFolder, "_min.xps"), IDMiniatura);
            if (list.Count > 0) imgPage.Source = list[0];
            txtErrore.Text = errore;
            txtDesPagina.Text = "La foto è in " + despagina;
        }

        public static int ShowInfoFoto(FolderBrowser.PhotoBrowser el, string MiniatureFolder, int IDMiniatura, string errore, string despagina, Size sz)
        {
            winfofotoerroe GF = new winfofotoerroe();
            GF.Init(MiniatureFolder, IDMiniatura, errore, despagina);
            GF.stc1.DataContext = sz;
            GF.stc2.DataContext = sz;
            GF.DataContext = el;
            GF.ShowDialog();
            return GF.pagego;
        }

        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Apri_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(txtNameFile.Text))
            {
                Process.Start(txtNameFile.Text);
            }
            else
                MessageBox.Show("Il file: " + txtNameFile.Text + " è stato spostato e/o rinominato");
        }
        private void Trova_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(txtNameFile.Text))
            {
                // Quoting the path keeps names with spaces as one argument. /select opens the
                // containing folder with the file highlighted.
                string argument = @"/select, """ + txtNameFile.Text + @"""";
                Process.Start("explorer.exe", argument);
            }
            else
                MessageBox.Show("Il file: " + txtNameFile.Text + " è stato spostato e/o rinominato");
        }

        private void Vai_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is expected to be a PageContainer; its Index
            // becomes the value ShowInfoFoto returns.
            pagego = ((FolderBrowser.PageContainer)((FrameworkElement)sender).DataContext).Index;
            Close();
        }
    }
}
