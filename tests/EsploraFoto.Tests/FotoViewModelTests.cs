/*
 * Exercises FotoViewModel's list of chosen photos and FotoModel's file details on real JPEG files.
 * Each test instance gets its own temp folder, created in the constructor and deleted with all its
 * contents in Dispose. Photo writes blank bitmaps of a given size into that folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using EsploraFoto;
using Xunit;

namespace EsploraFoto.Tests
{
    public class FotoViewModelTests : IDisposable
    {
        /// <summary>
        /// The Guid in the name gives each test instance a folder of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "eftest_" + Guid.NewGuid().ToString("N"));

        public FotoViewModelTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Photo(string name, int width, int height)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                bmp.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        [Fact]
        public void ChosenListReplacesTheSamePathInPlaceAndCounts()
        {
            string a = Photo("a.jpg", 10, 10);
            string b = Photo("b.jpg", 10, 10);
            FotoViewModel vm = new FotoViewModel();
            vm.AddFotoSelected(a);
            vm.AddFotoSelected(b);
            // The counter text follows the list size, with separate wording for 2, 1 and 0 further
            // down.
            Assert.Equal("2 Foto selezionate", vm.NumFotoSelected);

            // The same file written in other case takes the old entry's place.
            FotoModel nuovo = vm.InsertFotoSelected(Path.Combine(dir, "A.JPG"));
            // The count stays 2 and the returned model sits at index 0, where a.jpg was.
            Assert.Equal(2, vm.FotoSelected.Count);
            Assert.Same(nuovo, vm.FotoSelected[0]);

            // A path not in the list adds nothing unless a position is given.
            Assert.Null(vm.InsertFotoSelected(Path.Combine(dir, "altro.jpg")));
            Assert.Equal(2, vm.FotoSelected.Count);
            // With position 1 the new path is inserted there, giving three entries: a, altro, b.
            vm.InsertFotoSelected(Path.Combine(dir, "altro.jpg"), 1);
            Assert.Equal(Path.Combine(dir, "altro.jpg"), vm.FotoSelected[1].PathFile);

            // Index 2 is now b.jpg, pushed down by the insert; removing it and altro leaves a
            // single entry.
            vm.RemoveFotoSelected(vm.FotoSelected[2]);
            vm.RemoveFotoSelected(vm.FotoSelected[1]);
            Assert.Equal("1 Foto selezionata", vm.NumFotoSelected);
            vm.RemoveFotoSelected(vm.FotoSelected[0]);
            Assert.Equal("Nessuna foto selezionata", vm.NumFotoSelected);
        }

        [Fact]
        public void FotoModelReadsSizeOnlyWhenAsked()
        {
            string a = Photo("vacanza.estate.jpg", 64, 48);
            FotoModel fm = new FotoModel() { File = new FileInfo(a) };

            // CalcolaDimensioni is static, so it is shared by every FotoModel; while it is false,
            // Dimension stays 0x0.
            FotoViewModel.CalcolaDimensioni = false;
            Assert.Equal(a, fm.PathFile);
            Assert.Equal("0x0", fm.Dimension);

            FotoViewModel.CalcolaDimensioni = true;
            Assert.Equal(a, fm.PathFile);
            Assert.Equal("64x48", fm.Dimension);
            // Only the last extension is split off: vacanza.estate.jpg gives vacanza.estate and
            // jpg.
            Assert.Equal("vacanza.estate", fm.NomeFile);
            Assert.Equal("jpg", fm.Extension);
            // Set back so that later tests see the shared flag false again.
            FotoViewModel.CalcolaDimensioni = false;
        }
    }
}
