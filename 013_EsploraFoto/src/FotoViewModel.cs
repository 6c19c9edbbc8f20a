/*
 * Holds the list of displayed photos and a separate list of selected photos, both as FotoModel
 * instances, plus static flags that FotoModel reads while loading and selecting. Adding or
 * inserting into Fotos marks the new model as selected when a model in the selected list has the
 * same PathFile string. Selected models are separate objects from the displayed ones and are
 * matched by path only. The count texts NumFoto and NumFotoSelected are notified only by the
 * methods here, not when the exposed collections are changed directly.
 */
namespace EsploraFoto
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.IO;
    using System.Linq;

    public class FotoViewModel : MainViewModel
    {
        private ObservableCollection<FotoModel> fotos = new ObservableCollection<FotoModel>();
        private ObservableCollection<FotoModel> fotoselected = new ObservableCollection<FotoModel>();
        private FotoModel actualFotoSelected;

        public static FotoModelProperty Property { get; set; }

        /// <summary>
        /// Read by FotoModel.PathFile; when off, no image file is opened to read dimensions.
        /// </summary>
        public static bool CalcolaDimensioni { get; set; }

        /// <summary>
        /// When set, FotoModel.IsSelected refuses error models silently instead of showing a
        /// message box.
        /// </summary>
        public static bool NotShowMessaggioErrore { get; set; }

        public Command ComandiNavigatore { get; set; }

        public ObservableCollection<FotoModel> Fotos
        {
            get
            {
                return fotos;
            }
        }

        public ObservableCollection<FotoModel> FotoSelected
        {
            get
            {
                return fotoselected;
            }
        }

        public FotoModel ActualFotoSelected
        {
            get
            {
                return actualFotoSelected;
            }
            set
            {
                actualFotoSelected = value;
                NotifyPropertyChanged("ActualFotoSelected");
            }
        }

        public string NumFotoSelected
        {
            get
            {

                // A count of 0 gives the "none" text and 1 the singular text; larger counts are
                // formatted with N0, so 1200 shows as "1,200" under an English culture.
                if (FotoSelected.Count <= 0)
                {
                    return "Nessuna foto selezionata";
                }
                else if (FotoSelected.Count <= 1)
                {
                    return "1 Foto selezionata";
                }
                else
                {
                    return FotoSelected.Count.ToString("N0") + " Foto selezionate";
                }
            }
        }

        public string NumFoto
        {
            get
            {

                // Same three cases as NumFotoSelected, counted on Fotos.
                if (Fotos.Count <= 0)
                {
                    return "Nessuna foto selezionata";
                }
                else if (Fotos.Count <= 1)
                {
                    return "1 Foto selezionata";
                }
                else
                {
                    return Fotos.Count.ToString("N0") + " Foto selezionate";
                }
            }
        }

        public FotoModel AddFoto(string PathFile)
        {
            // Only a FileInfo is built here; the file does not have to exist.
            FotoModel fm = new FotoModel() { File = new FileInfo(PathFile) };
            Fotos.Add(fm);
            NotifyPropertyChanged("NumFoto");

            // Reading PathFile on both sides loads image dimensions when CalcolaDimensioni is on.
            // The match is an exact, case-sensitive string comparison. Since a new model has
            // IsError false, the setter stores the value.
            fm.IsSelected = fotoselected.Where(x => x.PathFile == fm.PathFile).FirstOrDefault() != null;

            return fm;
        }

        public FotoModel InsertFoto(string PathFile, int index = -1)
        {
            // Without an index, the call replaces an existing entry: the first model whose full
            // path matches ignoring case is removed, and the new one takes its position. For
            // example, with [a, b, c], a path matching b goes back in at 1.
            if (index < 0)
            {
                var X = Fotos.Where(x => x.File.FullName.ToLower() == PathFile.ToLower()).FirstOrDefault();
                if (X != null)
                {
                    index = Fotos.IndexOf(X);
                    Fotos.Remove(X);
                }
            }

            // With no match and no index, nothing is inserted and null is returned.
            if (index < 0)
            {
                return null;
            }

            FotoModel fm = new FotoModel() { File = new FileInfo(PathFile) };
            // With an explicit index nothing is removed, so the same path can appear twice;
            // Collection.Insert throws ArgumentOutOfRangeException for an index above Count.
            Fotos.Insert(index, fm);
            NotifyPropertyChanged("NumFoto");

            fm.IsSelected = fotoselected.Where(x => x.PathFile == fm.PathFile).FirstOrDefault() != null;

            return fm;
        }

        public FotoModel AddFotoSelected(string PathFile)
        {

            // There is no duplicate check, so the same path can be added to the selected list more
            // than once.
            FotoModel fm = new FotoModel() { File = new FileInfo(PathFile) };
            fotoselected.Add(fm);
            NotifyPropertyChanged("NumFotoSelected");
            return fm;
        }

        public FotoModel InsertFotoSelected(string PathFile, int index = -1)
        {
            if (index < 0)
            {

                // Same replace-in-place rule as InsertFoto, applied to the selected list.
                var X = fotoselected.Where(x => x.File.FullName.ToLower() == PathFile.ToLower()).FirstOrDefault();
                if (X != null)
                {
                    index = fotoselected.IndexOf(X);
                    fotoselected.Remove(X);
                }
            }

            if (index < 0)
            {
                return null;
            }

            FotoModel fm = new FotoModel() { File = new FileInfo(PathFile) };
            fotoselected.Insert(index, fm);
            NotifyPropertyChanged("NumFotoSelected");
            return fm;
        }

        public FotoModel RemoveFotoSelected(FotoModel fm)
        {
            // Removal is by reference. The argument is returned, and the count text is notified,
            // whether or not it was in the list.
            fotoselected.Remove(fm);
            NotifyPropertyChanged("NumFotoSelected");
            return fm;
        }
    }
}
