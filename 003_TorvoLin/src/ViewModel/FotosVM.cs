/*
 * Backs a photo selection and printing screen. It holds observable collections of browsed photos
 * (Fotos), background photos, photos queued for print (FotoPrint, FotoPrintDesk) and product
 * formats, and exposes bound properties that report changes through PropertyChanged. Print photos
 * are grouped by aspect ratio with a 0.02 tolerance to find the dominant ratio and to detect,
 * highlight, auto-crop or reset white borders. Photos whose colour profile is not sRGB can be
 * flagged or dropped. Several getters have side effects or build a new collection on each read, so
 * how often bindings re-read them matters.
 */
using FolderBrowser;
using GarbeRel;
using CalroBex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// Most setters call Notifica, which forwards to RaisePropertyChangedEvent. The collection
    /// properties rely on ObservableCollection's own change events, so Sort refills Fotos in place
    /// rather than replacing it.
    /// </summary>
    public class FotosVM : INotifyPropertyChanged
    {

        /// <summary>
        /// Sort maps each value to one key. Insert uses IndexPhoto, Date uses DataOrder, Name uses
        /// NamePadding255, and InsBook uses Used.
        /// </summary>
        public enum OrderBy
        {
            InsertAscending,
            DateAscending,
            DateDescending,
            InsertDescending,
            NameAscending,
            InsBookAscending,
            NameDescending,
            InsBookDescending

        }

        PhotoPrint _SelectedPhoto;

        /// <summary>
        /// Returns the most common print aspect ratio, or 0 when FotoPrint is empty. Candidate
        /// ratios are collected first, then each candidate is scored by how many photos lie
        /// strictly within 0.02 of it. Example: ratios 1.50, 1.51 and 0.67 give candidates 1.50 and
        /// 0.67 with counts 2 and 1, so the result is 1.50.
        /// </summary>
        public double GetRapportoFoto()
        {
            if (FotoPrint.Count == 0)
                return 0;
            List<double> RapportoFoto = new List<double>();
            RapportoFoto.Add(FotoPrint[0].RapportoFoto);
            foreach (PhotoPrint op in FotoPrint)
            {
                // A ratio is added when it is more than 0.02 away from any listed candidate, not
                // from all of them. The list can therefore hold candidates close to each other,
                // but scoring still picks only one.
                if (RapportoFoto.Any(x=>Math.Abs(x-op.RapportoFoto)>0.02))
                {
                    RapportoFoto.Add(op.RapportoFoto);
                }
            }

            double ris = 0;
            int maxc = 0;
            foreach (double rapp in RapportoFoto)
            {
                int nn = FotoPrint.Count(x => Math.Abs( x.RapportoFoto- rapp) <0.02);
                // Strict greater-than means that on a tie the earlier candidate, in FotoPrint
                // order, wins.
                if(nn > maxc)
                {
                    ris = rapp;
                    maxc = nn;
                }
            }
            return ris;
        }

        /// <summary>
        /// Same clustering and scoring as GetRapportoFoto, applied to RapportoFotoOriginale instead
        /// of RapportoFoto.
        /// </summary>
        public double GetRapportoOriginaleFoto()
        {
            if (FotoPrint.Count == 0)
                return 0;
            List<double> RapportoFoto = new List<double>();
            RapportoFoto.Add(FotoPrint[0].RapportoFotoOriginale);
            foreach (PhotoPrint op in FotoPrint)
            {
                if (RapportoFoto.Any(x => Math.Abs(x - op.RapportoFotoOriginale) > 0.02))
                {
                    RapportoFoto.Add(op.RapportoFotoOriginale);
                }
            }

            double ris = 0;
            int maxc = 0;
            foreach (double rapp in RapportoFoto)
            {
                int nn = FotoPrint.Count(x => Math.Abs(x.RapportoFotoOriginale - rapp) < 0.02);
                if (nn > maxc)
                {
                    ris = rapp;
                    maxc = nn;
                }
            }
            return ris;
        }

        /// <summary>
        /// Builds a warning for print photos whose ProfiloColoreR, trimmed and lower-cased, lacks
        /// "srgb". It uses one wording for a single selected photo, one for one photo out of many,
        /// and one for several. It returns "" when the list is empty or nothing matches.
        /// </summary>
        public string ContaFotoProfiloNosRGB()
        {
            if (FotoPrint.Count == 0)
                return "";
            // Profiles prefixed with "ignored_" by EliminaProfiloNosRGB are excluded, so flagged
            // photos stop being counted.
            int cont = FotoPrint.Count(x=> !x.ProfiloColoreR.Trim().ToLower().Contains("srgb") && !x.ProfiloColoreR.ToLower().Trim().StartsWith("ignored_"));

            if (cont == 0)
                return "";
            if(FotoPrint.Count == 1 && cont == 1)
                return "Attenzione! la foto che hai selezionato ha un profilo diverso da sRGB";
            if (FotoPrint.Count > 1 && cont == 1)
                return string.Format("Attenzione! Delle {0} foto che hai selezionato 1 che ha un profilo diverso da sRGB", FotoPrint.Count);
            return string.Format("Attenzione! Delle {0} foto che hai selezionato ce ne sono {1} che hanno un profilo diverso da sRGB", FotoPrint.Count, cont);
        }
        /// <summary>
        /// With opt 0, non-sRGB photos are marked by prefixing their profile with "ignored_". With
        /// any other value they are removed from FotoPrint.
        /// </summary>
        public void EliminaProfiloNosRGB( int opt=0)
        {
            if (FotoPrint.Count == 0)
                return;

            // ToList takes a snapshot so the loop can remove items from FotoPrint without
            // enumerating the collection it is changing.
            List<PhotoPrint> l = FotoPrint.Where(x => !x.ProfiloColoreR.Trim().ToLower().Contains("srgb") && !x.ProfiloColoreR.ToLower().Trim().StartsWith("ignored_")).ToList();
            if (l.Count == 0)
                return;

            foreach (PhotoPrint op in l)
            {
                // The prefix makes repeated calls harmless, because prefixed profiles no longer
                // pass the filter above.
                if(opt==0)
                op.ProfiloColoreR = "ignored_" + op.ProfiloColoreR;
                else
               FotoPrint.Remove(op);
            }
        }

        private string titleMinilibro = "Minilibro";
        public string TitleMinilibro
        {
            get {return titleMinilibro;}
            set {titleMinilibro = value;Notifica("TitleMinilibro");}
        }

        private string titleRiepilogo = "Minilibro";
        public string TitleRiepilogo
        {
            get { return titleRiepilogo; }
            set { titleRiepilogo = value; Notifica("TitleRiepilogo"); }
        }
        private string titleMinilibro2 = "Minilibro";
        public string TitleMinilibro2
        {
            get { return titleMinilibro2; }
            set { titleMinilibro2 = value; Notifica("TitleMinilibro2"); }
        }
        /// <summary>
        /// Restores the three titles and nine rows to the same values as their field initializers.
        /// Going through the setters raises text and visibility notifications for every row. The
        /// ":xst" marker in rows 1 and 3 is stored as-is; this class never replaces it.
        /// </summary>
        public void ResetDescrizioniMinilibro()
        {
            TitleMinilibro = "Minilibro";
            TitleRiepilogo = "Minilibro";
            TitleMinilibro2 = "Minilibro";
            Riga1 = " è composto da :xst pagine spillate;";
            Riga2 = "Viene stampata una foto per ciascuna pagina";
            Riga3 = "Seleziona precisamente :xst o multipli di :xst foto per volta";
            Riga4 = "Il Minilibro ha una copertina con grafica non personalizzata ";
            Riga5 = "Le foto sono rilegate rispettando la sequenza di invio";
            Riga6 = "Ogni 6 minilibri ricevi una pratica confezione per archiviarli";
            Riga7 = "";
            Riga8 = "";
            Riga9 = "";
        }

        /// <summary>
        /// Each RigaN setter raises both RigaN and ShowRigaN, because the visibility getter is
        /// derived from the same text.
        /// </summary>
        string riga1 = " è composto da :xst pagine spillate;";
        public string Riga1
        {
            get { return riga1; }
            set { riga1 = value; Notifica("Riga1");Notifica("ShowRiga1"); }
        }
        string riga2 = "Viene stampata una foto per ciascuna pagina";
        public string Riga2
        {
            get { return riga2; }
            set { riga2 = value; Notifica("Riga2");Notifica("ShowRiga2"); }
        }
        string riga3 = "Seleziona precisamente :xst o multipli di :xst foto per volta";
        public string Riga3
        {
            get { return riga3; }
            set { riga3 = value; Notifica("Riga3"); Notifica("ShowRiga3"); }
        }
        string riga4 = "Il Minilibro ha una copertina con grafica non personalizzata ";
        public string Riga4
        {
            get { return riga4; }
            set { riga4 = value; Notifica("Riga4"); Notifica("ShowRiga4"); }
        }
        string riga5 = "Le foto sono rilegate rispettando la sequenza di invio";
        public string Riga5
        {
            get { return riga5; }
            set { riga5 = value; Notifica("Riga5"); Notifica("ShowRiga5"); }
        }
        string riga6 = "Ogni 6 minilibri ricevi una pratica confezione per archiviarli";
        public string Riga6
        {
            get { return riga6; }
            set { riga6 = value; Notifica("Riga6"); Notifica("ShowRiga6"); }
        }
        string riga7 = "";
        public string Riga7
        {
            get { return riga7; }
            set { riga7 = value; Notifica("Riga7"); Notifica("ShowRiga7"); }
        }
        string riga8 = "";
        public string Riga8
        {
            get { return riga8; }
            set { riga8 = value; Notifica("Riga8"); Notifica("ShowRiga8"); }
        }
        string riga9 = "";
        public string Riga9
        {
            get { return riga9; }
            set { riga9 = value; Notifica("Riga9"); Notifica("ShowRiga9"); }
        }
        /// <summary>
        /// A row is collapsed when its text is blank after trimming. Setting a row to null makes
        /// this getter throw on Trim.
        /// </summary>
        public Visibility ShowRiga1
        { get{ return riga1.Trim()==""? Visibility.Collapsed:Visibility.Visible; } }
        public Visibility ShowRiga2
        { get { return riga2.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga3
        { get { return riga3.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga4
        { get { return riga4.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga5
        { get { return riga5.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga6
        { get { return riga6.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga7
        { get { return riga7.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga8
        { get { return riga8.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }
        public Visibility ShowRiga9
        { get { return riga9.Trim() == "" ? Visibility.Collapsed : Visibility.Visible; } }


        /// <summary>
        /// Updated only by Sort, and only when the requested order is one of the handled values.
        /// </summary>
        public OrderBy ActualOrder { get; set; }



        /// <summary>
        /// Sorts Fotos in place. A sorted copy is built, then the same instance is cleared and
        /// refilled so that bound views see the change through collection events. LINQ ordering is
        /// stable, so items with equal keys keep their current relative order.
        /// </summary>
        public void Sort(OrderBy Order)
        {
            ObservableCollection<PhotoBrowser> NewFotos = null;
            switch (Order)
            {
                case OrderBy.DateAscending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderBy(x => x.DataOrder).AsEnumerable());
                    break;
                case OrderBy.DateDescending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderByDescending(x => x.DataOrder).AsEnumerable());
                    break;
                case OrderBy.InsertAscending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderBy(x => x.IndexPhoto).AsEnumerable());
                    break;
                case OrderBy.InsertDescending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderByDescending(x => x.IndexPhoto).AsEnumerable());
                    break;
                case OrderBy.NameAscending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderBy(x => x.NamePadding255).AsEnumerable());
                    break;
                case OrderBy.NameDescending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderByDescending(x => x.NamePadding255).AsEnumerable());
                    break;
                case OrderBy.InsBookAscending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderBy(x => x.Used).AsEnumerable());
                    break;
                case OrderBy.InsBookDescending:
                    NewFotos = new ObservableCollection<PhotoBrowser>(Fotos.OrderByDescending(x => x.Used).AsEnumerable());
                    break;
                default:
                    break;
            }
            // NewFotos stays null only for a value with no case; Fotos and ActualOrder are then
            // left untouched.
            if (NewFotos == null) return;
            ActualOrder = Order;
            // NewFotos is already materialized by the ObservableCollection constructor, so
            // clearing Fotos does not empty the sequence being re-added.
            Fotos.Clear();
            foreach (PhotoBrowser p in NewFotos)
            {
                Fotos.Add(p);
            }
        }

        Visibility _MostraRiepilogo = Visibility.Collapsed;
        ObservableCollection<PhotoBrowser> _Fotos = new ObservableCollection<PhotoBrowser>();
        ObservableCollection<PhotoBrowser> _FotoSfondi = new ObservableCollection<PhotoBrowser>();
        ObservableCollection<PhotoPrint> _FotoPrint = new ObservableCollection<PhotoPrint>();
        ObservableCollection<PhotoPrint> _FotoPrintDesk = new ObservableCollection<PhotoPrint>();
        ObservableCollection<ProductInfo> formatiCollection = new ObservableCollection<ProductInfo>();

        public Visibility MostraRiepilogo
        {
            get { return _MostraRiepilogo; }
            set { _MostraRiepilogo = value; Notifica("MostraRiepilogo"); }
        }
        public ObservableCollection<PhotoBrowser> Fotos
        {
            get { return _Fotos; }
            set { _Fotos = value; }
        }
        /// <summary>
        /// Returns a new collection on each read, holding browsed photos whose profile is
        /// non-empty, not sRGB and not flagged "ignored_". Any exception ends the scan silently, so
        /// the result can be partial.
        /// </summary>
        public ObservableCollection<PhotoBrowser> FotosProfilo
        {
            get
            {
                ObservableCollection<PhotoBrowser> fotosProfilo = new ObservableCollection<PhotoBrowser>();
                try
                {
                    foreach (PhotoBrowser ph in _Fotos)
                    {
                        if (!string.IsNullOrEmpty(ph.ProfiloColore) && !ph.ProfiloColore.Trim().ToLower().Contains("srgb") && !ph.ProfiloColore.ToLower().Trim().StartsWith("ignored_"))
                            fotosProfilo.Add(ph);
                    }
                }
                catch
                {
                }

                return fotosProfilo;
            }
        }
        /// <summary>
        /// Returns a new collection on each read and checks File.Exists per photo, so every read
        /// touches the file system. Multi-photo entries and files missing on disk are excluded.
        /// </summary>
        public ObservableCollection<PhotoBrowser> FotoSingle
        {
            get
            {
                return new ObservableCollection<PhotoBrowser>(_Fotos.Where(x => !x.IsMultiFoto && File.Exists(x.FullPath)  ).AsEnumerable());
            }

        }
        public ObservableCollection<PhotoBrowser> FotoSfondi
        {
            get { return _FotoSfondi; }
        }

        public ObservableCollection<PhotoPrint> FotoPrint
        {
            get { return _FotoPrint; }
        }

        public ObservableCollection<PhotoPrint> FotoPrintDesk
        {
            get { return _FotoPrintDesk; }
        }

        public ObservableCollection<ProductInfo> FormatiCollection
        {
            get { return formatiCollection; }
        }

        /// <summary>
        /// The thumbnail box is 125x158 by default, 163x203 for Grandi and 250x316 for MoltoGrandi;
        /// the vintage-border zoom is 1, 1.5 and 2 respectively. Any vintage border is subtracted
        /// from the box. Example: Grandi with left+right 10.6 and top+bottom 10 gives 163-10 and
        /// 203-10, i.e. 153x193, because the int cast truncates the sum.
        /// </summary>
        public void CambiaVisualizzazione(VisualizzazioneThumb vis, SizeF size)
        {
            int visW = 125, visH = 158;
            if (vis == VisualizzazioneThumb.Grandi)
            { visW = 163; visH = 203; }
            else if (vis == VisualizzazioneThumb.MoltoGrandi)
            { visW = 250; visH = 316; }
            foreach (PhotoPrint op in FotoPrint)
            {
                double wl = !op.HasBordoVintage ? 0 : op.BordoVintage.Left + op.BordoVintage.Right;
                double wh = !op.HasBordoVintage ? 0 : op.BordoVintage.Top + op.BordoVintage.Bottom;

                op.ZoomBordoVintage = 1;
                if (vis == VisualizzazioneThumb.Grandi)
                {
                    op.ZoomBordoVintage = 1.5;
                }
                else if (vis == VisualizzazioneThumb.MoltoGrandi)
                {
                    op.ZoomBordoVintage = 2;
                }
                op.setVisWH(visW - (int)wl, visH - (int)wh);
                op.VisWidth = visW - (int)wl;
                op.VisHeigth = visH - (int)wh;

                // Every print photo receives the same format size, which Evidenzia and the ratio
                // checks compare against.
                op.WidthFormato = size.Width;
                op.HeightFormato = size.Height;
            }
        }

        /// <summary>
        /// Only photos with Used &gt; 0 change: true collapses them and false shows them. Unused
        /// photos are never touched.
        /// </summary>
        public void NascondiFoto(bool valore)
        {
            foreach (PhotoBrowser ph in Fotos)
            {
                if (ph.Used > 0)
                    ph.MostraFoto = valore ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public PhotoPrint SelectedPhoto
        {
            get { return _SelectedPhoto; }
            set { _SelectedPhoto = value; Notifica("SelectedPhoto"); }
        }
        public bool AttivaDeseleziona
        {
            get
            {
                return Fotos.Where(x => x.Selected || x.HelpSelected).Count() > 0;
            }
        }
        public int FotoForHelp
        {
            get
            {
                int tot = 0;
                foreach (PhotoBrowser ph in Fotos)
                    if (ph.HelpSelected)
                        tot++;
                return tot;
            }
        }
        public bool FotoExist
        {
            get
            {
                return FotoPrint.Count > 0;
            }
        }
        /// <summary>
        /// Sums Copie across print photos, so it counts copies, not distinct photos.
        /// </summary>
        public int TotFoto
        {
            get
            {
                int tot = 0;
                foreach (PhotoPrint ph in _FotoPrint)
                    tot += ph.Copie;
                return tot;
            }
        }
        public bool DisableFotoBordoBianco { get; set; }
        public bool IgnoraFotoBordoBianco { get; set; }

        /// <summary>
        /// Besides building the message, this getter sets FotoStrech on every print photo. Photos
        /// that fit the format also have their highlight cleared. "ignora" and "" short-circuit
        /// before any photo is touched. More than half mismatched switches the suggestion to a
        /// format change. Example: 3 of 5 gives 0.6 and "cambio formato", while 2 of 5 gives 0.4
        /// and "ritaglia".
        /// </summary>
        public string FotoBordoBianco
        {
            get
            {
                if (IgnoraFotoBordoBianco) return "ignora";
                if (DisableFotoBordoBianco) return "";
                int tot = 0; string conf = "";
                foreach (PhotoPrint ph in _FotoPrint)
                    if (ph.IsNotRatio())
                    { ph.FotoStrech = Stretch.Uniform; tot++; }
                    else
                    { ph.FotoStrech = Stretch.UniformToFill; ph.Warning = Visibility.Collapsed; ph.Evidenza = Visibility.Collapsed; ph.Contrasto = 1; }
                conf = " (Scelta consigliata ritaglia automatico)";
                // With an empty FotoPrint this double division yields NaN instead of throwing. The
                // Count > 0 check keeps that NaN out of the comparison.
                double vl = tot / (double)_FotoPrint.Count;
                if (_FotoPrint.Count > 0 && vl > 0.5)
                    conf = " (Scelta consigliata cambio formato)";

                // When no photo mismatches, the message switches to reporting how many photos were
                // auto-cropped. With an empty collection the count is 0 and the result is "".
                if (tot == 0)
                {
                    tot = _FotoPrint.Where(x => x.TaglioAutomatico).ToList().Count;
                    vl = tot / (double)_FotoPrint.Count;
                    if (tot == 0)
                        return "";
                    // Resets the toggle label so that the next highlight action starts from the
                    // Evidenzia state.
                    TestoEvidenziaAutomatico = "Evidenzia";
                    if (tot == 1) return "Attenzione ho eliminato i bordi bianchi da una foto";
                    return "Attenzione ho eliminato i bordi bianchi da " + tot.ToString("N0") + " foto [" + vl.ToString("p0") + "] ";
                }
                if (tot == 1) return "Attenzione è presente una foto con bordi bianchi " + conf;
                return "Attenzione ci sono " + tot.ToString("N0") + "[" + vl.ToString("p0") + "] foto con bordi bianchi " + conf;
            }
        }

        private string testoEvidenziaAutomatico = "Evidenzia";
        public string TestoEvidenziaAutomatico
        {
            get { return testoEvidenziaAutomatico; }
            set { testoEvidenziaAutomatico = value; RaisePropertyChangedEvent("TestoEvidenziaAutomatico"); }
        }
        /// <summary>
        /// With true, photos within 0.02 of the format ratio are highlighted at contrast 0.5 and
        /// lose any warning. Other photos only gain a warning and keep their previous highlight.
        /// With false, every photo returns to no warning, no highlight and contrast 1.
        /// </summary>
        public void Evidenzia(bool value)
        {
            foreach (PhotoPrint ph in _FotoPrint)
            {
                if (value)
                {
                    if (Math.Abs(ph.RapportoFoto - ph.RapportoFormato) <= 0.02)
                    {
                        ph.Evidenza = Visibility.Visible;
                        ph.Warning = Visibility.Collapsed;
                        ph.Contrasto = 0.5;
                    }
                    else
                    {
                        ph.Warning = Visibility.Visible;
                    }
                }
                else
                {
                    ph.Warning = Visibility.Collapsed;
                    ph.Evidenza = Visibility.Collapsed;
                    ph.Contrasto = 1;
                }
            }
        }

        /// <summary>
        /// With true, photos not auto-cropped are highlighted at contrast 0.5, and auto-cropped
        /// ones get a warning. The label flips to "Non Evidenziare" only if at least one photo is
        /// auto-cropped. With false, everything is cleared and the label returns to "Evidenzia". An
        /// empty collection leaves the label unchanged.
        /// </summary>
        public void EvidenziaAuto(bool value)
        {
            foreach (PhotoPrint ph in _FotoPrint)
            {
                if (value)
                {
                    if (!ph.TaglioAutomatico)
                    {
                        ph.Evidenza = Visibility.Visible;
                        ph.Warning = Visibility.Collapsed;
                        ph.Contrasto = 0.5;
                    }
                    else
                    {
                        ph.Warning = Visibility.Visible;
                        TestoEvidenziaAutomatico = "Non Evidenziare";
                    }
                }
                else
                {
                    ph.Warning = Visibility.Collapsed;
                    ph.Evidenza = Visibility.Collapsed;
                    ph.Contrasto = 1;
                    TestoEvidenziaAutomatico = "Evidenzia";
                }
            }
        }

        /// <summary>
        /// Auto-crops every print photo whose ratio differs from the format by more than 0.02,
        /// marking each as TaglioAutomatico before calling EliminaBordoBiancoAutomatico. Afterwards
        /// it raises FotoBordoBianco so bindings re-run that getter, then clears all highlights.
        /// </summary>
        public bool RisolviBordiBianchiAuto(bool ignoracache=false)
        {
            bool ret = false;
            foreach (PhotoPrint ph in _FotoPrint)
            {
                if (ph.RapportoFoto != ph.RapportoFormato && !(Math.Abs(ph.RapportoFoto - ph.RapportoFormato) <= 0.02))
                {
                    ph.Evidenza = Visibility.Collapsed;
                    ph.TaglioAutomatico = true;
                    bool esito = ph.EliminaBordoBiancoAutomatico(ignoracache);
                    // Once any photo reports true the result stays true, but every remaining photo
                    // is still processed.
                    if (!ret) ret = esito;
                }
            }
            RaisePropertyChangedEvent("FotoBordoBianco");
            Evidenzia(false);
            return ret;
        }
        /// <summary>
        /// With no argument, only auto-cropped photos are reset, and their image is reloaded only
        /// when IsSaved. With a photo argument, that photo is reset and reloaded unconditionally,
        /// whether or not it was auto-cropped.
        /// </summary>
        public void ResetBordiBianchiAuto(PhotoPrint ph = null)
        {
            if (ph == null)
            {
                foreach (PhotoPrint op in _FotoPrint)
                {
                    if (op.TaglioAutomatico)
                    {
                        // The ratio is recomputed from the real pixel sizes and the crop goes back
                        // to the rectangle at origin with size 1x1. This undoes what auto-cropping
                        // changed.
                        op.RapportoFoto = op.WidthPXReali / op.HeightPXReali;
                        op.Evidenza = Visibility.Visible;
                        op.TaglioAutomatico = false;
                        op.RCrop = new Rect(0, 0, 1, 1);
                        op.StretchDirection = StretchDirection.Both;
                        op.FotoStrech = Stretch.Uniform;
                        if (op.IsSaved)
                            op.LoadImage();
                    }
                }
            }
            else
            {
                ph.RapportoFoto = ph.WidthPXReali / ph.HeightPXReali;
                ph.Evidenza = Visibility.Visible;
                ph.TaglioAutomatico = false;
                ph.RCrop = new Rect(0, 0, 1, 1);
                ph.StretchDirection = StretchDirection.Both;
                ph.FotoStrech = Stretch.Uniform;
                ph.LoadImage();
            }
            RaisePropertyChangedEvent("FotoBordoBianco");
            Evidenzia(false);
        }
        public string NumFotoCorrenti
        {
            get
            {
                if (Fotos.Count == 0) return "Nessuna Foto";
                if (Fotos.Count == 1) return "1 Foto";
                return Fotos.Count.ToString() + " Foto";
            }
        }
        /// <summary>
        /// Counts browsed photos with Used &gt; 0. It returns "" when there are none, so a bound
        /// label can show nothing.
        /// </summary>
        public string NumFotoUsate
        {
            get
            {
                int tot = 0;
                foreach (PhotoBrowser ph in Fotos)
                    if (ph.Used > 0)
                        tot++;
                if (tot == 0) return "";
                if (tot == 1) return "1 Utilizzata";
                return tot.ToString() + " Utilizzate";

            }
        }
        /// <summary>
        /// Order is allowed when the total number of copies reaches the format minimum. When IsBrivobex
        /// is set, one copy is enough. With no format chosen, ordering is never allowed.
        /// </summary>
        public bool Ordinabile
        {
            get
            {
                int tot = 0;
                foreach (PhotoPrint ph in _FotoPrint)
                    tot += ph.Copie;

                // The else binds to the inner if: the IsBrivobex test runs only when a format is
                // chosen.
                if (App.ActiveOrdine.NodoFormato != null)
                    if (App.IsBrivobex)
                        return tot >= 1;
                    else
                        return tot >= App.ActiveOrdine.NodoFormato.NMinCopie;
                return false;
            }
        }
        /// <summary>
        /// Requires at least 13 copies in total whenever a format is chosen, ignoring both
        /// NMinCopie and IsBrivobex. Without a format it returns false.
        /// </summary>
        public bool OrdinabileCalendario
        {
            get
            {
                int tot = 0;
                foreach (PhotoPrint ph in _FotoPrint)
                    tot += ph.Copie;

                if (App.ActiveOrdine.NodoFormato != null)
                    return tot >= 13;
                return false;
            }
        }


        /// <summary>
        /// Raises only the two count labels. They are computed from Fotos, and nothing else in this
        /// class raises them when Fotos changes.
        /// </summary>
        public void Notifica()
        {
            RaisePropertyChangedEvent("NumFotoCorrenti");
            RaisePropertyChangedEvent("NumFotoUsate");
        }
        public void Notifica(string text)
        {
            RaisePropertyChangedEvent(text);
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the null check makes raising a no-op.
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
