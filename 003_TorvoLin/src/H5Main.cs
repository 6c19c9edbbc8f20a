/*
 * Creates a hidden insert order for a book and links it to that book through OrdineInserto. The
 * product is the first format whose Tag0 matches the tag. Photo, map and PDF lists are copied into
 * the new order's folder from App.ActiveOrdine. An empty book is then built, with a thumbnail
 * archive, a saved book XML and cover preview images, and the insert is handed to ModificaLibro
 * with VisibileInLista set to false so it does not appear among the saved books. The progress bar
 * pbcmbForm is given a range, and the method leaves its value at 0.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using CommonData;
using TorvoLin.ViewModel;
using Ionic.Zip;
using Ionic.Zlib;
using static MiniatureLibrary.Miniatura;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;

namespace TorvoLin
{
    public partial class H5Main
    {
        private void AggiungiInserto(Ordine ordine, string tag0= "MagazineGold")
        {
            // The flag is cleared before any check, so it stays false even when the method returns
            // early.
            App.h5Main.GoToCarello = false;
            Mouse.OverrideCursor = Cursors.Wait;
            if (App.GetFormato(ordine) == null)
            {
                MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                return;
            }
            // The first matching product is used; if none matches, no insert is created.
            var ordInsertPI = App.storeViewModel.AllFormati.Where(x => x.Tag0 == tag0).FirstOrDefault();
            if (ordInsertPI == null)
            {
                MessageBox.Show("Prodotto magazine non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                return;
            }
            var ordInsert = Manager.OrdineManager.CreaNuovoOrdine(ordInsertPI.ItemInfo);
            var nodoFormato = App.Listino.GetNodoByFormato(ordInsertPI.ItemInfo.IDFormato);
            ordInsert.NodoFormato = nodoFormato;
            ordInsert.Hidden = true;
            ordine.OrdineInserto = ordInsert;
            // CARICO LE FOTO DA ORDINE IN USO
            FotosVM fotos = new FotosVM();
            // The photo data comes from App.ActiveOrdine's folder, not from the ordine argument.
            // CopyTo overwrites existing targets and throws if a source file is missing.
            Manager.FotosManager.DeserializeFoto(Path.Combine(App.ActiveOrdine.DirectoryBase, "listaFoto.xml"), fotos, null, false, true);
            Manager.FotosManager.SerializeFoto(Path.Combine(ordInsert.DirectoryBase, "listaFoto.xml"), fotos, null);
            var fioFotoMaps = new FileInfo(Path.Combine(App.ActiveOrdine.DirectoryBase, "FotoMaps.xml"));
            fioFotoMaps.CopyTo(Path.Combine(ordInsert.DirectoryBase, "FotoMaps.xml"), true);
            var fioPdf = new FileInfo(Path.Combine(App.ActiveOrdine.DirectoryBase, "listaPDF.xml"));
            fioPdf.CopyTo(Path.Combine(ordInsert.DirectoryBase, "listaPDF.xml"), true);
            var libro = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, ordInsert.IDFormato, App.IsBrivobex, false, null, ordInsert.OvveridePages);
            int paginaAvanti = 0;
            // Covered books get a clone of page 0 at the front so the cover is thumbnailed like a
            // page. paginaAvanti moves the face-off page to just after that clone.
            if (libro.CopertinaType != CopertinaTypes.LibroSenzaCopertina)
            {
                var cp1 = CloneManager.XamlClone<PageBase>(libro.Pagine[0]);
                libro.Pagine.Insert(0, cp1);
                paginaAvanti++;
            }
            if (libro.Property.HasFaceOffPers != TipoFaceOff.NonPresente)
            {
                var faceOffP = new FaceOff();
                faceOffP.Modello = libro.Pagine[0].Modello.Clone();
                libro.Pagine.Insert(paginaAvanti, faceOffP);
            }
            pbcmbForm.Value = 0;
            pbcmbForm.Minimum = 0;
            pbcmbForm.Maximum = libro.Pagine.Count;
            string xaml = "";
            Canvas emptyCanvas = new Canvas { Background = new SolidColorBrush(Colors.Transparent) };
            xaml = XamlWriter.Save(emptyCanvas);

            string dirEsploraMiniatureAperto = Path.Combine(ordInsert.DirectoryBase, "Miniature");
            if (!Directory.Exists(dirEsploraMiniatureAperto))
            {
                Directory.CreateDirectory(dirEsploraMiniatureAperto);
            }
            SizeF preview = new SizeF(200, 200);
            // There is one thumbnail for each inserted page. Example: 20 total pages plus a cover
            // and a face-off gives 22 entries, numbered 0 to 21.
            int ppp = libro.pagineTotali;
            if (libro.CopertinaType != CopertinaTypes.LibroSenzaCopertina) ppp++;
            if (libro.Property.HasFaceOffPers != TipoFaceOff.NonPresente) ppp++;
            using (ZipFile zip = new ZipFile())
            {
                for (int page = 0; page < ppp; page++)
                {
                    // Centimetres become pixels at 96 DPI (96 / 2.54 ≈ 37.8 px per cm), so a 21 cm
                    // page is about 793.7 px wide.
                    var sizeOfPage = CommonData.Utility.SizeSafe(libro.Pagine[page].Modello.SuperficieCM.Width * 96 / 2.54, libro.Pagine[page].Modello.SuperficieCM.Height * 96 / 2.54);

                    // The thumbnail type follows the page divider: Normale gives SmallRight,
                    // TagliaPagine gives SmallMd, and any other divider keeps Normale.
                    var tipoMin = ITipoMiniatura.Normale;
                    if (ordInsert.Info.DivisorePagine == IDivisorePagine.Normale)
                        tipoMin = ITipoMiniatura.SmallRight;
                    if (ordInsert.Info.DivisorePagine == IDivisorePagine.TagliaPagine)
                        tipoMin = ITipoMiniatura.SmallMd;

                    // Every page gets the XAML of an empty transparent canvas and is marked as not
                    // filled in.
                    libro.Pagine[page].XAML = xaml;
                    libro.Pagine[page].Width = sizeOfPage.Width;
                    libro.Pagine[page].Height = sizeOfPage.Height;
                    libro.Pagine[page].PageStato = IStatoPage.NonCompilata;
                    // Each entry is named by its page index, and a name that already exists is
                    // skipped. The most recently added entry then gets maximum compression and the
                    // thumbnail type as its comment.
                    if (zip.Entries.Where(x => x.FileName == page.ToString()).FirstOrDefault() == null)
                    {
                        zip.AddEntry(page.ToString(), App.h5Main.disegnaMiniatura(sizeOfPage));
                        zip.Entries.ToList()[zip.Entries.Count - 1].CompressionLevel = CompressionLevel.BestCompression;
                        zip.Entries.ToList()[zip.Entries.Count - 1].Comment = tipoMin.ToString();
                    }

                }
                zip.Save(Path.Combine(dirEsploraMiniatureAperto, "_min.xps"));
            }
            // After thumbnailing, the temporary clone at index 0 is replaced by libro.Copertina,
            // which takes the clone's XAML, size and state.
            if (libro.CopertinaType != CopertinaTypes.LibroSenzaCopertina)
            {
                libro.Copertina.XAML = libro.Pagine[0].XAML;
                libro.Copertina.Width = libro.Pagine[0].Width;
                libro.Copertina.Height = libro.Pagine[0].Height;
                libro.Copertina.PageStato = libro.Pagine[0].PageStato;
                libro.Pagine.RemoveAt(0);
                libro.Pagine.Insert(0, libro.Copertina);
            }
            CalroBex.LibriElement.LibroManager.SaveXML(ordInsert.FileLibro.FileName, libro);
            var cnv = new Canvas();
            var brd1 = new Border() { Background = new SolidColorBrush(Colors.White), BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(2) };
            brd1.Width = preview.Width / 2;
            brd1.Height = preview.Height;
            brd1.InvalidateArrange();
            brd1.UpdateLayout();
            var brd2 = new Border() { Background = new SolidColorBrush(Colors.White), BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(0, 2, 2, 2) };
            brd2.Width = preview.Width / 2;
            brd2.Height = preview.Height;
            brd2.SetValue(Canvas.LeftProperty, brd2.Width);
            brd2.InvalidateArrange();
            brd2.UpdateLayout();
            // The cover image is rendered before the borders are added to the canvas. COPA.jpg and
            // COPP.jpg are rendered afterwards, each with two bordered white halves of 100 × 200
            // px, the second placed at left 100.
            RenteTor.DrawManager.CanvasToImageFile(ordInsert.PathImmagineCopertina, cnv, CommonData.Utility.SizeSafe(preview.Width, preview.Height), CommonData.Utility.SizeSafe(preview.Width, preview.Height), 0, RenteTor.DrawManager.PageArea.CopertinaIntera, 96, 0, false, false);
            cnv.Children.Add(brd1);
            cnv.Children.Add(brd2);
            RenteTor.DrawManager.CanvasToImageFile(Path.Combine(dirEsploraMiniatureAperto, "COPA.jpg"), cnv, CommonData.Utility.SizeSafe(preview.Width, preview.Height), CommonData.Utility.SizeSafe(preview.Width, preview.Height), 0, RenteTor.DrawManager.PageArea.CopertinaRetro, 96, 0, false, false);
            RenteTor.DrawManager.CanvasToImageFile(Path.Combine(dirEsploraMiniatureAperto, "COPP.jpg"), cnv, CommonData.Utility.SizeSafe(preview.Width, preview.Height), CommonData.Utility.SizeSafe(preview.Width, preview.Height), 0, RenteTor.DrawManager.PageArea.CopertinaFront, 96, 0, false, false);
            ordInsert.Modificato = true;
            // The page counts and cover status are read from the finished book before the insert
            // is passed to ModificaLibro.
            ordInsert.NumeroPagineLibro = libro.PagineCompilate;
            ordInsert.NumeroPagineCompilate = libro.NumeroPagineCompilate();
            ordInsert.IsCopertinaCompilata = libro.IsCopertinaCompilata;
            ordInsert.CopertinaPresenteCompilata = libro.CopertinaPresenteCompilata();
            ordInsert.PathMiniaturaCopertina = ordInsert.PathImmagineCopertina;
            ordInsert.Modificato = true;
            // TOLGO DAI LIBRI SALVATI IL LIBRO
            ordInsert.VisibileInLista = false;
            App.h5Main.ModificaLibro(ordInsert, "", false);
            Mouse.OverrideCursor = null;
            // The saved books are shown only when this window is hidden and the cover thumbnail
            // file exists.
            if (!IsVisible)
                if (File.Exists(ordInsert.PathMiniaturaCopertina))
                    App.h5Main.ShowLibriSalvati(false, false, false);
        }
    }
}
