/*
 * Models one printable photo as a WPF Image that is also its own bindable view model: setting
 * FullPath or ShowPath reloads the preview, and most setters raise PropertyChanged for the
 * bindings. The print format (WidthFormato, HeightFormato) and the real pixel size drive the
 * aspect ratios, the normalized crop rectangle RCrop, the rotation Angle and the on-screen frame
 * sizes. LoadImage sends a full-frame RCrop to loadImage and any other crop to loadImageC. Both
 * call ArrangeFoto once past their early returns, and it may reset RCrop when the photo's ratio is
 * off the format's. PhotoPrintDesks is a list type marked for XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// Because the class is itself an Image, the Source, Width, Height and StretchDirection set
    /// below change the displayed control directly.
    /// </summary>
    public class PhotoPrint : System.Windows.Controls.Image, System.ComponentModel.INotifyPropertyChanged
    {
        public PhotoPrint()
        {
            InfoFoto = new CommonData.FotoInfo();

            // copie is still 0 here, so every new instance starts with one copy.
            if (copie == 0)
                Copie = 1;

        }

        public bool TaglioAutomatico { get; set; }

        public bool IsSaved { get; set; }
        #region campi

        Visibility _Waiting = Visibility.Collapsed;

        string _FullPath = "";

        string _ShowPath = "";
        string _Titolo = "";
        string _LibroStampa = "";

        bool _IsMultifoto;
        int _Index;

        bool canDelete;
        double megaPixelPhoto;
        #endregion

        #region Property
        public Visibility Waiting
        {
            get { return _Waiting; }
            set { _Waiting = value; NotifyPropertyChanged("Waiting"); }
        }
        public string FullPath
        {
            get { return _FullPath; }
            set
            {
                // Every assignment triggers LoadImage; if ShowPath is still empty or missing at
                // that moment, the load returns without changing Source.
                _FullPath = value;
                NotifyPropertyChanged("FullPath");
                NotifyPropertyChanged("Nome");
                    LoadImage();

            }
        }

        /// <summary>
        /// Sets the same backing field as FullPath but loads no image. It only refreshes the real
        /// pixel size, read from FullPath for a single image file and from ShowPath for
        /// multi-photos or non-image files.
        /// </summary>
        public string FullPath2
        {
            get { return _FullPath; }
            set
            {
                _FullPath = value;
                System.Windows.Size dims;
                if (TipologiaFile == CommonData.TipoFileFoto.Immagine && (!IsMultifoto))
                    dims = FolderBrowser.ImageHelper.GetDimensions(FullPath);
                else
                    dims = FolderBrowser.ImageHelper.GetDimensions(ShowPath);

                WidthPXReali = dims.Width;
                HeightPXReali = dims.Height;

                NotifyPropertyChanged("PathFile");
                NotifyPropertyChanged("Nome");
            }
        }

        public CalroBex.MiraiConfig MiraiConfig { get; set; }
        public string PathFile
        {
            // Multi-photo items point to the ShowPath file instead of the original.
            get { if (!IsMultifoto) return FullPath; return _ShowPath; }
        }
        public string Titolo
        {
            get { return _Titolo; }
            set { _Titolo = value; NotifyPropertyChanged("Titolo"); }
        }

        public string LibroStampa
        {
            get { return _LibroStampa; }
            set { _LibroStampa = value; NotifyPropertyChanged("LibroStampa"); }
        }

        public bool IsMultifoto
        {
            get { return _IsMultifoto; }
            set { _IsMultifoto = value; NotifyPropertyChanged("IsMultifoto"); }
        }
        public string Nome
        {
            // Only the file name part, e.g. dir/a.jpg gives a.jpg.
            get { return System.IO.Path.GetFileName(FullPath); }
        }

        public string KeyFile { get; set; }
        /// <summary>
        /// Like FullPath, each assignment reloads the preview.
        /// </summary>
        public string ShowPath
        {
            get { return _ShowPath; }
            set
            {
                _ShowPath = value;
                NotifyPropertyChanged("ShowPath");
                LoadImage();
            }
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; NotifyPropertyChanged("Index"); }
        }

        /// <summary>
        /// Centres a crop with the format's aspect ratio on the photo, stores it in RCrop and sets
        /// RapportoFoto to the format ratio. The ratio goes in as width for a landscape photo
        /// without HasTagliaRuota and as height otherwise; the fitted size nsize comes from
        /// ScaleSizeF. Returns true only when the format is square or HasTagliaRuota is set and the
        /// photo is portrait, the case where the crop is anchored at the top.
        /// </summary>
        public bool EliminaBordoBiancoAutomatico(bool ignoracache)
        {
            var ritorno = false;
            System.Drawing.SizeF nsize;
            if (WidthPXReali > HeightPXReali && !HasTagliaRuota)
                nsize = ImageUtility.ImageGeometry.ScaleSizeF(
                 new System.Drawing.SizeF(
                    (float)RapportoFormato, 1),
                 WidthPXReali,
                 HeightPXReali,
                 true);
            else
                nsize = ImageUtility.ImageGeometry.ScaleSizeF(
                 new System.Drawing.SizeF(1,
                    (float)RapportoFormato),
                 WidthPXReali,
                 HeightPXReali,
                 true);


            // Margins are half the unused pixels on each side, then turned into fractions of the
            // size: width 4000 with nsize.Width 3000 gives (4000-3000)/2 = 500, then 500/4000 =
            // 0.125.
            var dif1 = (this.WidthPXReali - nsize.Width) / 2;
            var dif2 = (this.HeightPXReali - nsize.Height) / 2;
            var difx1 = 1d;
            var dify1 = 1d;

            dif1 = dif1 / (double)this.WidthPXReali;
            dif2 = dif2 / (double)this.HeightPXReali;
            // For a portrait photo in this case, the top margin is dropped and the whole height
            // surplus moves to the bottom. Height 4000 with nsize.Height 3000 gives dify1 = 1 -
            // 1000/4000 = 0.75, so the crop covers the top three quarters.
            if (this.RapportoFormato == 1 || HasTagliaRuota)
            {
                if (this.HeightPXReali > this.WidthPXReali)
                {
                    dif2 = 0;
                    dify1 = this.HeightPXReali - nsize.Height;
                    dify1 = 1 - dify1 / this.HeightPXReali;
                    ritorno = true;
                }
            }


            // Width and height are stored as 1 minus the left margin and dify1 minus the top
            // margin, e.g. dif1 0.125 with no vertical margin gives (0.125, 0, 0.875, 1).
            RCrop = new System.Windows.Rect(dif1, dif2, difx1 - dif1, dify1 - dif2);

            RapportoFoto = RapportoFormato;
            FotoStrech = System.Windows.Media.Stretch.UniformToFill;

            // Only in the square or HasTagliaRuota case is the preview reloaded here, bypassing
            // the bitmap cache.
            if ((this.RapportoFormato == 1) || HasTagliaRuota)
                this.loadImageC(ignoracache);

            return ritorno;
        }

        [XmlIgnore]
        public bool CanDelete
        {
            get { return canDelete; }
            set { canDelete = value; NotifyPropertyChanged("CanDelete"); }
        }

        [XmlIgnore]
        public double MegaPixelPhoto
        {
            get
            { return megaPixelPhoto; }
            set { megaPixelPhoto = value; NotifyPropertyChanged("MegaPixelPhoto"); }
        }
        int visWidthOri = 0;
        int visHeigthOri = 0;

        /// <summary>
        /// Fixes the inner frame size used by WidthFormatoFoto and HeightFormatoFoto; leaving a
        /// value at 0 lets setDimensioniOriginali derive it from VisWidth or VisHeigth on the next
        /// read.
        /// </summary>
        public void setVisWH(int w, int h)
        {
            visHeigthOri = h;
            visWidthOri = w;
        }

        int visWidth = 163;
        /// <summary>
        /// Assigning VisWidth also recomputes BordoVintage from the current zoom.
        /// </summary>
        public int VisWidth { get { return visWidth; } set { visWidth = value; setBordoVintage(); NotifyPropertyChanged("VisWidth"); } }
        double zoom = 1;
        /// <summary>
        /// The zoom takes effect only the next time setBordoVintage runs, for example on a VisWidth
        /// assignment.
        /// </summary>
        public double ZoomBordoVintage { get { return zoom; } set { zoom = value; NotifyPropertyChanged("zoom"); } }

        /// <summary>
        /// With zoom 1 the vintage border is 8 units on left, top and right and 28 at the bottom;
        /// with zoom 0.5 it is 4 and 14.
        /// </summary>
        void setBordoVintage()
        {
            if (HasBordoVintage)
                BordoVintage = new Thickness(8 * zoom, 8 * zoom, 8 * zoom, 28 * zoom);
            else
                BordoVintage = new Thickness(0);
        }

        int visHeigth = 203;
        public int VisHeigth { get { return visHeigth; } set { visHeigth = value; NotifyPropertyChanged("VisHeigth"); } }

        public CommonData.FotoInfo InfoFoto { get; set; }

        double _Angle;
        public double Angle { get { return _Angle; } set { _Angle = value; NotifyPropertyChanged("Angle"); } }

        [XmlIgnore]
        public CommonData.TipoFileFoto TipologiaFile
        {
            // Classification relies on CommonData.Utility.IsImage applied to FullPath; anything it
            // rejects counts as Altro.
            get { if (!CommonData.Utility.IsImage(this.FullPath)) return CommonData.TipoFileFoto.Altro; return CommonData.TipoFileFoto.Immagine; }
        }

        Thickness bordoVintage = new Thickness(0, 0, 0, 0);


        public Thickness BordoVintage { get { return bordoVintage; } set { bordoVintage = value; NotifyPropertyChanged("BordoVintage"); } }

        bool hasBordoVintage;
        bool hasTagliaRuota;
        bool hasRuota;

        public bool HasBordoVintage
        {
            get { return hasBordoVintage; }
            set
            {
                hasBordoVintage = value; NotifyPropertyChanged("HasBordoVintage");
            }
        }
        public bool HasTagliaRuota
        {
            get
            { return hasTagliaRuota; }
            set
            {
                hasTagliaRuota = value; NotifyPropertyChanged("HasTagliaRuota");
            }
        }
        public bool HasRuota
        {
            get
            { return hasRuota; }
            set
            {
                hasRuota = value; NotifyPropertyChanged("HasRuota");
                NotifyPropertyChanged("ShowRotazione");
            }
        }

        double widthformato;
        public double WidthFormato { get { return widthformato; } set { widthformato = value; NotifyPropertyChanged("WidthFormato"); } }



        double heightformato;
        /// <summary>
        /// WidthFormato notifies only itself, so bindings on the derived frame sizes and
        /// ShowRotazione refresh when HeightFormato is set.
        /// </summary>
        public double HeightFormato { get { return heightformato; } set { heightformato = value; NotifyPropertyChanged("HeightFormato"); NotifyPropertyChanged("WidthFormatoFoto"); NotifyPropertyChanged("HeightFormatoFoto"); NotifyPropertyChanged("ShowRotazione"); } }

        /// <summary>
        /// Computed on every read: the print format is scaled into the inner frame visWidthOri by
        /// visHeigthOri through ScaleSizeF, and 2 is added. The result is cached in
        /// widthFormatoFoto for WidthFormatoShow, which returns 0 until this getter has produced a
        /// positive value.
        /// </summary>
        double widthFormatoFoto; public double WidthFormatoFoto
        {
            get
            {
                setDimensioniOriginali();

                widthFormatoFoto = ImageUtility.ImageGeometry.ScaleSizeF(
                new System.Drawing.SizeF((float)widthformato, (float)heightformato),
                visWidthOri,
                visHeigthOri,
                true).Width + 2;
                NotifyPropertyChanged("WidthFormatoShow");
                return widthFormatoFoto;
            }
        }
        double heightFormatoFoto; public double HeightFormatoFoto
        {
            get
            {
                setDimensioniOriginali();

                heightFormatoFoto = ImageUtility.ImageGeometry.ScaleSizeF(
                 new System.Drawing.SizeF((float)widthformato, (float)heightformato),
                 visWidthOri,
                 visHeigthOri,
                 true).Height + 2;
                NotifyPropertyChanged("HeightFormatoShow");
                return heightFormatoFoto;

            }
        }
        /// <summary>
        /// Derives the inner frame once. A non-positive visWidthOri becomes VisWidth minus the side
        /// borders and is written back to visWidth without notification; e.g. the default 163 with
        /// a vintage border at zoom 1 gives 163 - 16 = 147, and the height 203 - 36 = 167. Values
        /// set by setVisWH are kept.
        /// </summary>
        private void setDimensioniOriginali()
        {
            if (visWidthOri <= 0)
            {
                setBordoVintage();

                visWidthOri = VisWidth - (int)(HasBordoVintage ? bordoVintage.Left + bordoVintage.Right : 0);
                visWidth = visWidthOri;

            }
            if (visHeigthOri <= 0)
            {
                visHeigthOri = VisHeigth - (int)(HasBordoVintage ? bordoVintage.Top + bordoVintage.Bottom : 0);
                visHeigth = visHeigthOri;

            }
        }
        /// <summary>
        /// Adds the border back to the cached photo width. As a side effect it sets VisWidth to
        /// that sum plus 2, which recomputes the border and raises VisWidth; HeightFormatoShow does
        /// the same with 48 extra for the height.
        /// </summary>
        public double WidthFormatoShow
        {
            get
            {
                if (widthFormatoFoto <= 0)
                    return 0;

                double diff = widthFormatoFoto + bordoVintage.Left + bordoVintage.Right;
                VisWidth = (int)diff + 2;
                return diff;
            }
        }
        public double HeightFormatoShow
        {
            get
            {
                if (heightFormatoFoto <= 0)
                    return 0;
                double diff = heightFormatoFoto + bordoVintage.Top + bordoVintage.Bottom;
                VisHeigth = (int)diff + 48;
                return diff;
            }
        }



        Visibility showRitaglioFoto = Visibility.Collapsed; public Visibility ShowRitaglioFoto { get { return showRitaglioFoto; } set { showRitaglioFoto = value; NotifyPropertyChanged("ShowRitaglioFoto"); } }


        Visibility showActionFoto = Visibility.Collapsed; public Visibility ShowActionFoto { get { return showActionFoto; } set { showActionFoto = value; NotifyPropertyChanged("ShowActionFoto"); } }

        Visibility showRuotaFoto = Visibility.Collapsed; public Visibility ShowRuotaFoto { get { return showRuotaFoto; } set { showRuotaFoto = value; NotifyPropertyChanged("ShowRuotaFoto"); } }

        /// <summary>
        /// Visible when the format is square or either rotation option is set; only a rectangular
        /// format with neither option is hidden.
        /// </summary>
        public Visibility ShowRotazione
        {
            get { if (this.widthformato != this.heightformato && !HasRuota && !HasTagliaRuota) return Visibility.Collapsed; return Visibility.Visible; }
        }

        bool enabledRotazione = true; public bool EnabledRotazione { get { return enabledRotazione; } set { enabledRotazione = value; NotifyPropertyChanged("EnabledRotazione"); } }

        double widthpxreali;
        double heightpxreali;

        public double WidthPXReali { get { return widthpxreali; } set { widthpxreali = value; NotifyPropertyChanged("WidthPXReali"); } }
        public double HeightPXReali { get { return heightpxreali; } set { heightpxreali = value; NotifyPropertyChanged("HeightPXReali"); } }


        int copie;
        /// <summary>
        /// Any value below 1 is stored as 1.
        /// </summary>
        public int Copie { get { return copie; } set { copie = value; if (copie <= 0) copie = 1; NotifyPropertyChanged("Copie"); } }

        /// <summary>
        /// Width over height of the print format, inverted with HasTagliaRuota: 15 by 10 gives 1.5,
        /// or about 0.667 inverted. A zero divisor yields infinity or NaN under double arithmetic.
        /// </summary>
        public double RapportoFormato
        {
            get
            {
                if (HasTagliaRuota)
                    return (HeightFormato / WidthFormato);

                return (WidthFormato / HeightFormato);
            }

        }


        double rapportoFoto;
        [XmlIgnore]
        public bool RuotaTaglia
        {
            get { return ruotaTaglia; }
            set { ruotaTaglia = value; NotifyPropertyChanged("RuotaTaglia"); }
        }
        [XmlIgnore]
        public Visibility CommandAddFoto
        {
            get { return commandaddfoto; }
            set { commandaddfoto = value; NotifyPropertyChanged("CommandAddFoto"); NotifyPropertyChanged("NotCommandAddFoto"); }
        }
        [XmlIgnore]
        public Visibility NotCommandAddFoto
        {
            // Visibility has three values, so this is Visible only when CommandAddFoto is
            // Collapsed.
            get
            {
                if (commandaddfoto != Visibility.Hidden && commandaddfoto != Visibility.Visible)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }
        bool ruotaTaglia;

        Visibility commandaddfoto = Visibility.Collapsed;

        Brush _LibroStampaSelect = Brushes.Transparent;
        [XmlIgnore]
        public Brush LibroStampaSelect { get { return _LibroStampaSelect; } set { _LibroStampaSelect = value; NotifyPropertyChanged("LibroStampaSelect"); } }


        Visibility evidenza = Visibility.Collapsed;
        Visibility warning = Visibility.Collapsed;
        Visibility showProfilo = Visibility.Collapsed;
        double contrasto = 1;

        [XmlIgnore]
        public Visibility Evidenza { get { return evidenza; } set { evidenza = value; NotifyPropertyChanged("Evidenza"); } }
        [XmlIgnore]
        public Visibility Warning { get { return warning; } set { warning = value; NotifyPropertyChanged("Warning"); } }
        [XmlIgnore]
        public Visibility ShowProfilo { get { return showProfilo; } set { showProfilo = value; NotifyPropertyChanged("ShowProfilo"); } }
        [XmlIgnore]
        public double Contrasto { get { return contrasto; } set { contrasto = value; NotifyPropertyChanged("Contrasto"); } }
        Uri sfondopagina;
        [XmlIgnore]
        public Uri SfondoPagina { get { return sfondopagina; } set { sfondopagina = value; NotifyPropertyChanged("SfondoPagina"); } }


        public double RapportoFotoOriginale
        {
            get
            {
                // Real pixel aspect, independent of RCrop: 4000 by 3000 gives about 1.333.
                return this.widthpxreali / this.heightpxreali;
            }
        }
        public double RapportoFoto { get { return rapportoFoto; } set { rapportoFoto = value; NotifyPropertyChanged("RapportoFoto"); } }

        /// <summary>
        /// RCrop holds fractions of the photo in 0..1, where (0,0,1,1) means no crop. Its setter
        /// raises no change notification, so a new value shows only when LoadImage or loadImageC
        /// runs again.
        /// </summary>
        Rect _RCrop = new Rect(0, 0, 1, 1);
        [XmlIgnore]
        public Rect RCrop { get { return _RCrop; } set { _RCrop = value; } }

        /// <summary>
        /// The pixel span is the size times (Width - Left): width 4000 with Left 0.1 and Width 0.9
        /// gives 3600 - 400 = 3200.
        /// </summary>
        public double WidthCropped { get { return widthpxreali * _RCrop.Width - (widthpxreali * _RCrop.Left); } }
        public double HeightCropped { get { return heightpxreali * _RCrop.Height - (heightpxreali * _RCrop.Top ); } }


        string profiloColore = "";
        string profiloColoreR = "";

        public string ProfiloColore
        {
            get { return profiloColore; }
            set
            {
                profiloColore = value;

                // Any profile whose name contains srgb, in any letter case, hides the profile
                // indicator; all others show it.
                if (profiloColore.ToLower().Contains("srgb"))
                    ShowProfilo = Visibility.Collapsed;
                else
                    ShowProfilo = Visibility.Visible;

                NotifyPropertyChanged("ProfiloColore");

            }
        }

        public string ProfiloColoreR
        {
            get { return profiloColore; }
            set
            {
                profiloColoreR = value;
            }
        }

        /// <summary>
        /// Picks the loader from RCrop. Only when both Width - Left and Height - Top equal exactly
        /// 1, as with the default (0,0,1,1), does loadImage run; any other crop goes to loadImageC
        /// with the bitmap cache bypassed.
        /// </summary>
        public void LoadImage()
        {
            if (RCrop.Width - RCrop.Left == 1)
            {
                if (RCrop.Height - RCrop.Top == 1)
                {
                    loadImage();
                    return;
                }
            }
            loadImageC(true);
        }

        /// <summary>
        /// Builds a cropped preview from RCrop, then refreshes the real pixel size, RapportoFoto,
        /// the layout, MegaPixelPhoto and the stretch. It returns without touching Source unless
        /// both paths are non-empty and both files exist.
        /// </summary>
        public void loadImageC(bool ignoracache = false)
        {
            var cache = false;
            if (FullPath == null)
                return;

            if (ShowPath == null)
                return;
            if (FullPath == string.Empty)
                return;
            if (ShowPath == string.Empty)
                return;

            if (!System.IO.File.Exists(FullPath))
                return;
            if (!System.IO.File.Exists(ShowPath))
                return;

            // conzoom records whether the crop moves the origin on some axis; only then is
            // MegaPixelPhoto computed on the cropped area.
            var conzoom = (RCrop.Width != 1 && RCrop.Left != 0) || (RCrop.Height != 1 && RCrop.Top != 0);

            // Source is cleared before loading, so a failure below can leave the control empty.
            this.Source = null;

            var inerrore = false;
            // When the preview file is the original, the embedded thumbnail is cropped instead of
            // decoding the full file; cache then means that thumbnail has been used.
            if (FullPath == ShowPath)
            {
                cache = true;
                try
                {
                System.Windows.Media.Imaging.BitmapFrame bi;
                if (!ignoracache)
                     bi = System.Windows.Media.Imaging.BitmapFrame.Create(
                     new Uri(this.FullPath),
                     BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile,
                     BitmapCacheOption.OnLoad);
            else
                bi = System.Windows.Media.Imaging.BitmapFrame.Create(
                    new Uri(this.FullPath),
                    BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache,
                    BitmapCacheOption.OnLoad);

                    if (bi.Thumbnail != null)
                    {
                        if (bi.Thumbnail.CanFreeze) bi.Thumbnail.Freeze();
                        var rect = new System.Windows.Int32Rect(    (int)(bi.Thumbnail.PixelWidth * RCrop.Left),
                                                                    (int)(bi.Thumbnail.PixelHeight * RCrop.Top),
                                                                    (int)(bi.Thumbnail.PixelWidth * (RCrop.Width - RCrop.Left)),
                                                                    (int)(bi.Thumbnail.PixelHeight * (RCrop.Height - RCrop.Top)));
                        // A thumbnail crop narrower than 120 pixels is rejected, and the
                        // decoded-image path below runs instead.
                        if (rect.Width >= 120)
                        {
                            try
                            {
                                var crop = new CroppedBitmap(bi.Thumbnail, rect);
                                if (crop.CanFreeze) crop.Freeze();
                                this.Source = crop;
                            }
                            catch
                            {
                                // If CroppedBitmap rejects the rectangle, RCrop is reset to the
                                // full frame and the whole thumbnail is shown; inerrore later
                                // makes RapportoFoto the file's real ratio.
                                inerrore = true;
                                RCrop = new System.Windows.Rect(0, 0, 1, 1);
                                this.Source = bi.Thumbnail;
                            }
                        }
                        else
                            cache = false;

                    }
                    else
                        cache = false;
                }
                catch
                {
                    // cache stays true after this message, so the decoded-image path is not tried.
                    MessageBox.Show("La foto " + FullPath + " è corrotta o danneggiata non posso usarla");
                }
                }

                if (!cache)
                {

                    BitmapImage bitmapImage = new BitmapImage();

                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                if (!ignoracache)
                    bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                else
                    bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;

                var diml = FolderBrowser.ImageHelper.GetDimensions(ShowPath);

                    // wp and hp are the crop's pixel size: a 1000 wide file with Left 0.1 and
                    // Width 0.9 gives 1000 - (100 + 100) = 800.
                    var wp = diml.Width - (((diml.Width * RCrop.Left) + (diml.Width * (1 - RCrop.Width))));
                    var hp = diml.Height - (((diml.Height * RCrop.Top) + (diml.Height * (1 - RCrop.Height))));

                    // A crop under 120 pixels wide on the preview file is taken from the original
                    // instead, with its size recomputed from the original's dimensions.
                    if (wp < 120)
                    {
                        bitmapImage.UriSource = new Uri(this.FullPath);

                        diml = FolderBrowser.ImageHelper.GetDimensions(FullPath);

                        wp = diml.Width - (((diml.Width * RCrop.Left) + (diml.Width * (1 - RCrop.Width))));
                        hp = diml.Height - (((diml.Height * RCrop.Top) + (diml.Height * (1 - RCrop.Height))));

                    }
                    else
                    {

                        bitmapImage.UriSource = new Uri(this.ShowPath);

                    }

                    // The decoded preview is limited to 250 pixels wide.
                    bitmapImage.DecodePixelWidth = 250;
                    var bor = new System.Windows.Int32Rect((int)((int)diml.Width * RCrop.Left),
                                                          (int)((int)diml.Height * RCrop.Top),
                                                            (int)wp,
                                                            (int)hp);


                    try
                    {
                        bor = new System.Windows.Int32Rect((int)((int)diml.Width * RCrop.Left),
                                                          (int)((int)diml.Height * RCrop.Top),
                                                            (int)wp,
                                                            (int)hp);

                        // SourceRect has to be set between BeginInit and EndInit; a rejected
                        // rectangle is retried uncropped on a new image, and Freeze follows it.
                        bitmapImage.SourceRect = bor;
                        bitmapImage.EndInit();
                        Source = bitmapImage;
                    }
                    catch (Exception ex)
                    {
                        // The retry decodes at 600 pixels wide instead of 250, and inerrore makes
                        // RapportoFoto the file's own ratio below.
                        inerrore = true;
                        var uriFallback = bitmapImage.UriSource;
                        var optsFallback = bitmapImage.CreateOptions;
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.CreateOptions = optsFallback;
                        bitmapImage.UriSource = uriFallback;
                        bitmapImage.DecodePixelWidth = 600;
                        bitmapImage.EndInit();
                        RCrop = new System.Windows.Rect(0, 0, 1, 1);
                        this.Source = bitmapImage;
                    }
                    finally
                    {
                        if (bitmapImage.CanFreeze) bitmapImage.Freeze();
                    }
                }

            // In this method the real size is read from FullPath, even for multi-photos.
            var dims = FolderBrowser.ImageHelper.GetDimensions(FullPath);

            this.WidthPXReali = dims.Width;
            this.HeightPXReali = dims.Height;
            // After a successful crop, RapportoFoto takes the format ratio; after a fallback it is
            // the uncropped file's ratio, e.g. 4000 by 3000 gives about 1.333.
            if (!inerrore)
                this.RapportoFoto = this.RapportoFormato;
            else
                this.RapportoFoto = dims.Width / (double)dims.Height;

            ArrangeFoto();

            var widthPXReali = WidthPXReali;
            var heightPXReali = HeightPXReali;

            if (conzoom)
            {
                widthPXReali = dims.Width - ((dims.Width * RCrop.Left) + (dims.Width * (1 - RCrop.Width)));
                heightPXReali = dims.Height - ((dims.Height * RCrop.Top) + (dims.Height * (1 - RCrop.Height)));

            }
            // This is a plain pixel count, not divided by a million: 4000 by 3000 gives
            // 12,000,000.
            this.MegaPixelPhoto = widthPXReali * heightPXReali;

            this.StretchDirection = System.Windows.Controls.StretchDirection.Both;
            FotoStrech = Stretch.UniformToFill;

            // Cropped previews fill the frame; HasRuota switches to Uniform so the whole image
            // stays visible.
            if (this.HasRuota)
                FotoStrech = Stretch.Uniform;

            // A pending warning turns into the highlight state with contrast 0.5 once the image
            // has reloaded.
            if (this.Warning == Visibility.Visible)
            {
                this.Evidenza = Visibility.Visible;
                this.Warning = Visibility.Collapsed;
                this.Contrasto = .5;

            }

            TaglioAutomatico = false;
        }



        private void loadImage()
        {
            if (FullPath == null)
                return;

            if (ShowPath == null)
                return;
            if (FullPath == string.Empty)
                return;
            if (ShowPath == string.Empty)
                return;

            if (!System.IO.File.Exists(FullPath))
                return;
            if (!ShowPath.Contains("pack://application") && !System.IO.File.Exists(ShowPath))
                return;
            if (FullPath == ShowPath)
            {
                try
                {
                    var bi = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(this.FullPath),
                        BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile,
                        BitmapCacheOption.OnLoad);
                    if (bi.Thumbnail != null)
                    {
                        bi.Thumbnail.Freeze();
                        this.Source = bi.Thumbnail;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("La foto " + FullPath + " è corrotta o danneggiata non posso usarla");
                }
            }
            else
            {
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();

                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;

                    bitmapImage.UriSource = new Uri(this.ShowPath);
                    bitmapImage.EndInit();
                    this.Source = bitmapImage;

                }
                catch
                {
                    MessageBox.Show("La foto " + FullPath + " è corrotta o danneggiata non posso usarla");
                }

            }


            // Real size comes from the original for a single image file and otherwise from
            // ShowPath, as in FullPath2.
            System.Windows.Size dims;
            if (TipologiaFile == CommonData.TipoFileFoto.Immagine && !IsMultifoto)
                dims = FolderBrowser.ImageHelper.GetDimensions(FullPath);
            else
                dims = FolderBrowser.ImageHelper.GetDimensions(ShowPath);

            this.WidthPXReali = dims.Width;
            this.HeightPXReali = dims.Height;

            this.StretchDirection = System.Windows.Controls.StretchDirection.Both;
            FotoStrech = Stretch.Uniform;

            ArrangeFoto();
        }

        /// <summary>
        /// Ratios within 0.02 count as matching: 1.5 against 1.51 does, 1.5 against 1.333 does not.
        /// </summary>
        public bool IsNotRatio()
        {
            return Math.Abs(this.RapportoFoto - this.RapportoFormato) > .02;
        }
        /// <summary>
        /// Sizes the control from the print format and chooses the rotation. A landscape photo,
        /// more pixels wide than high, takes Width and Height as given with Angle 0. Otherwise the
        /// two are swapped, and Angle is 90 unless the format is square or HasTagliaRuota is set.
        /// In every branch, a photo ratio more than 0.02 off the format replaces RapportoFoto with
        /// the real ratio and resets RCrop.
        /// </summary>
        public void ArrangeFoto()
        {
            // If either format dimension is missing, the real size scaled into 110 by 110 becomes
            // the format, and the method returns with Angle 0.
            if (double.IsNaN(this.WidthFormato) || double.IsNaN(this.HeightFormato))
            {
                var b = ImageUtility.ImageGeometry.ScaleSizeF(
                new System.Drawing.SizeF((float)WidthPXReali, (float)HeightPXReali),
               110,
               110,
               true);

                this.WidthFormato = b.Width;
                this.HeightFormato = b.Height;
                this.Width = WidthFormato;
                this.Height = HeightFormato;

                if (this.RapportoFoto != this.RapportoFormato)
                {
                    if (IsNotRatio())
                    {
                        RapportoFoto = this.WidthPXReali / this.HeightPXReali;
                        RCrop = new Rect(0, 0, 1, 1);
                    }

                }

                this.Angle = 0;
                return;

            }
            if (this.WidthPXReali > this.HeightPXReali)
            {
                this.Width = WidthFormato;
                this.Height = HeightFormato;
                if (this.RapportoFoto != this.RapportoFormato)
                {
                    if (IsNotRatio())
                    {
                        RapportoFoto = this.WidthPXReali / this.HeightPXReali;
                        RCrop = new Rect(0, 0, 1, 1);
                    }
                }
                this.Angle = 0;
                return;
            }
            this.Height = WidthFormato;
            this.Width = HeightFormato;

            if (this.RapportoFoto != this.RapportoFormato)
            {
                if (IsNotRatio())
                {
                    // In the swapped layout the ratio is taken as height over width, matching the
                    // rotated display.
                    RapportoFoto = this.HeightPXReali / this.WidthPXReali;
                    RCrop = new Rect(0, 0, 1, 1);
                }
            }

            if (this.WidthFormato != this.HeightFormato && !HasTagliaRuota)
                this.Angle = 90;
            else
                this.Angle = 0;

        }

        Stretch fotoStrech = Stretch.Uniform;

        public Stretch FotoStrech { get { return fotoStrech; } set { fotoStrech = value; NotifyPropertyChanged("FotoStrech"); } }

        /// <summary>
        /// Raises change events for the inherited Width and Height so bindings re-read them.
        /// </summary>
        public void AggiornaDimensioni()
        {
            NotifyPropertyChanged("Width");
            NotifyPropertyChanged("Height");
        }
        #endregion


        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; with no subscribers it does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    /// <summary>
    /// XmlRoot names the root element PhotoPrintDesks, and XmlInclude lets XmlSerializer accept
    /// H5FileInfo and Brush instances where a base type is declared.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRoot("PhotoPrintDesks")]
    [XmlInclude(typeof(CalroBex.StoreElement.H5FileInfo))]
    [XmlInclude(typeof(Brush))]
    public class PhotoPrintDesks : System.Collections.Generic.List<Manager.objSerializeex>
    {




    }
   
}
