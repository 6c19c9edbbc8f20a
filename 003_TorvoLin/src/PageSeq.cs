/*
 * Backs a page-sequencing view in which every page of a book is shown as a tile with an optional
 * material chosen from a list. LoadPage receives the book and one image per page, skips Copertina
 * and FaceOff pages, and fills two parallel lists of SeqPage. BookPage items keep a reference to
 * their page, so choosing a material writes it back to the book; BookBoxes items hold no page and
 * are sorted by a computed sequence. The counts, percentages and material summary are computed
 * from the book's pages each time they are read and are refreshed through NotificaTotali. Each
 * SeqPage builds its own material choices from the store's multi-material formats for the book's
 * format.
 */
using CalroBex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using CalroBex.LibriElement;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin
{
    public class SeqPageVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until LoadPage runs; until then the count properties return 0 and MaterialiUsati
        /// returns an empty string.
        /// </summary>
        Libro lbr;

        ObservableCollection<SeqPage> _BookPage = new ObservableCollection<SeqPage>();
        public SeqPageVM()
        {

        }


        /// <summary>
        /// Counts pages that have a positive MMOrder, leaving out Copertina and FaceOff pages.
        /// </summary>
        public int PagineSequenziate
        {
            get
            {
                if (lbr == null) return 0;
                return lbr.Pagine.Where(x => x.MMOrder > 0 && !(x is Copertina) && !(x is FaceOff)).ToList().Count;

            }
        }

        /// <summary>
        /// The numerator leaves out cover and face-off pages, while PagineTotali only leaves out
        /// Segnaposto and Lock types; for example, 12 pages with a material out of 48 gives 0.25.
        /// </summary>
        public double PagineConMaterialeP
        {
            get
            {
                if (PagineTotali == 0) return 0;
                if (PagineConMateriale == 0) return 0;
                return (double)(PagineConMateriale / (double)PagineTotali);
            }
        }

        public double PagineSequenziateP
        {
            get
            {
                if (PagineTotali == 0) return 0;
                if (PagineSequenziate == 0) return 0;
                return (PagineSequenziate / (double)PagineTotali);
            }
        }


        /// <summary>
        /// Builds a summary such as "3 name(6%); " for each material in use: with 3 pages and 50 in
        /// total the share is 3/50 = 0.06, formatted with no decimals for the current culture.
        /// </summary>
        public string MaterialiUsati
        {
            get
            {
                string materiali = "";
                Dictionary<string, int> dizmat = new Dictionary<string, int>();

                if (lbr == null) return "";
                // Descriptions are looked up in the first tile's Materiali, and every tile is
                // built from the same book format, so an empty BookPage leaves nothing to look
                // them up in.
                if (BookPage.Count == 0) return "";
                foreach(PageBase pg in lbr.Pagine.Where(x => x.MMOrder > 0 && x.Materiale>0).ToList())
                {
                    MatPage materiale = BookPage[0].Materiali.Where(x => x.IDFormato == pg.Materiale).FirstOrDefault();
                    // A page whose material is not among the format's choices is left out of the
                    // summary.
                    if(materiale!=null)
                    {
                        if (!dizmat.ContainsKey(materiale.Desbreve)) dizmat.Add(materiale.Desbreve, 0);
                        dizmat[materiale.Desbreve] += 1;
                    }
                }

                foreach(string k in dizmat.Keys)
                {
                    materiali = materiali + dizmat[k].ToString()+" "+k+"(" + (dizmat[k] / (double)PagineTotali).ToString("p0")+"); ";
                }
                return materiali;

            }
        }


        public int PagineTotali
        {
            get
            {
                if (lbr == null) return 0;
                return lbr.Pagine.Where(x => x.Tipo != BaseType.Segnaposto && x.Tipo != BaseType.Lock).ToList().Count;
                

            }
        }

        public int PagineConMateriale
        {
            get
            {
                if (lbr == null) return 0;
                return lbr.Pagine.Where(x => x.Materiale > 0 && !(x is Copertina) && !(x is FaceOff)).ToList().Count;

            }
        }




        /// <summary>
        /// lspagine is indexed in step with lbr.Pagine, so the index of each image must match its
        /// page, and the list may not be longer than the book's pages.
        /// </summary>
        public void LoadPage(Libro lbr, List<BitmapImage> lspagine)
        {
            this.lbr = lbr;
            for (int i = 0; i < lspagine.Count; i++)
            {
                if(!(lbr.Pagine[i] is Copertina ) && !(lbr.Pagine[i] is FaceOff))
                {
                   
                    // Opacity drops to 0 only when the page's material matches a store format
                    // flagged as an empty page; no match keeps it at 1.
                    bool isVoba = true;
                    ProductInfo pi = App.storeViewModel.FormatiMateria.Where(x => x.ItemInfo.IDFormato == lbr.Pagine[i].Materiale).FirstOrDefault();
                    if (pi != null)
                    {
                        if (pi.IsPaginaMMVuota) isVoba = false;
                    }


                    // This tile keeps Pagina, so a SelectedMateriale change on it updates the
                    // book's page.
                    BookPage.Add(new SeqPage(lbr.Formato, lbr.Pagine[i].Materiale) 
                    {
                        Pagina = lbr.Pagine[i], 
                        Image = lspagine[i], 
                        ImageOpacity = isVoba ? 1 : 0, 
                        IndexPagina=i+1,
                        MMOrder=lbr.Pagine[i].MMOrder,
                        

                    });

                    // The box copy has no Pagina, so material changes made on it never reach the
                    // book.
                    _BookBoxes.Add(new SeqPage(lbr.Formato, lbr.Pagine[i].Materiale) 
                    {
                        Pagina = null, 
                        Image = lspagine[i], 
                        ImageOpacity = isVoba ? 1 : 0, 
                        IndexPagina = i+1, 
                        MMOrder = lbr.Pagine[i].MMOrder 
                    });
                }
            }

            // Example: boxes with MMOrder 0, 2, 0, 0 start with liste = [2]; the first box gets 1,
            // the third skips 2 and gets 3, the fourth gets 4, so the sorted order is 1, 2, 3, 4.
            // progressivo only grows, so two unordered boxes never get the same number.
            int progressivo = 0;

            List<int> liste = _BookBoxes.Where(x => x.MMOrder > 0).Select(x => x.MMOrder).ToList();

            foreach(SeqPage sp in _BookBoxes)
            {
                if (sp.MMOrder == 0)
                {
                    // liste holds every stored order, so an unordered box never takes a number
                    // already stored on another box.
                    progressivo++;
                    while (liste.Contains(progressivo)) progressivo++; 
                    sp.Sequenza = progressivo;
                }
                else
                {
                    sp.Sequenza = sp.MMOrder;
                    liste.Add(sp.MMOrder);
                }
            }


            // The field is replaced rather than reordered in place, and a change notification is
            // raised for BookBoxes so a view already bound picks up the new one.
            _BookBoxes = new ObservableCollection<SeqPage>(_BookBoxes.OrderBy(x => x.Sequenza));
            Notifica("BookBoxes");
            


            NotificaTotali();


        }

        /// <summary>
        /// All six computed properties have no backing field, so a view only re-reads them when
        /// this runs; call it after changing any page's MMOrder or Materiale.
        /// </summary>
        public void NotificaTotali()
        {
            Notifica("PagineTotali");
            Notifica("PagineSequenziate");
            Notifica("PagineConMateriale");
            Notifica("PagineSequenziateP");
            Notifica("PagineConMaterialeP");
            Notifica("MaterialiUsati");
        }


        public ObservableCollection<SeqPage> BookPage
        {
            get { return _BookPage; }
        }

        ObservableCollection<SeqPage> _BookBoxes = new ObservableCollection<SeqPage>();
        public ObservableCollection<SeqPage> BookBoxes
        {
            get { return _BookBoxes; }
        }

        /// <summary>
        /// A PercentualeAmmessa of 0 places no limit on the material; otherwise the value is
        /// treated as a fraction of BookBoxes.Count.
        /// </summary>
        public bool IsMateriaSelezionabile(MatPage materiale)
        {
           
            if (materiale.PercentualeAmmessa == 0) return true;
            
            // Counts every page of the book using this material, including cover and face-off
            // pages.
            int pagcount = lbr.Pagine.Where(x => x.Materiale == materiale.IDFormato).Count();
            
            // Math.Round on a decimal rounds halves to even: 0.1 × 25 = 2.5 gives a limit of 2.
            int pagsup=(int)Math.Round((decimal)materiale.PercentualeAmmessa * BookBoxes.Count, 0);
            

            // True when one more page still fits: with a limit of 2, one page in use gives true
            // and two give false.
            return pagcount + 1 <= pagsup;
        }



        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Public, so outside code can raise change events for this view model's properties.
        /// </summary>
        public void Notifica(string propertyName)
        {
            RaisePropertyChangedEvent(propertyName);
        }


    }

    /// <summary>
    /// A single page tile, holding its image, its stored and computed order, and the materials that
    /// can be chosen for it.
    /// </summary>
    public class SeqPage: INotifyPropertyChanged
    {

        /// <summary>
        /// Visible while the page has no stored order (MMOrder zero or less); BoxPieno is its exact
        /// complement.
        /// </summary>
        public Visibility BoxVuoto
        {
            get
            {
                if (MMOrder <= 0) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }


        public Visibility BoxPieno
        {
            get
            {
                if (MMOrder > 0) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Collapsed both for no selection and for the placeholder with IDFormato 0 set by the
        /// constructor.
        /// </summary>
        public Visibility IsMaterialeCompiled
        {
            get
            {
                if (selectedMateriale == null) return Visibility.Collapsed;
                if (selectedMateriale.IDFormato == 0) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        public int IndexPagina { get; set; }
        public int MMOrder { get; set; }
        public int Sequenza { get; set; }
        public PageBase Pagina { get; set; }
        public BitmapImage Image { get; set; }

        MatPage selectedMateriale = new MatPage();

        double _ImageOpacity = 1;
        public double ImageOpacity
        {
            get { return _ImageOpacity; }
            set { _ImageOpacity = value; Notifica("ImageOpacity"); }
          
        }

        public MatPage SelectedMateriale
        {
            get { return selectedMateriale; }
            // Only tiles with a Pagina write the choice back, storing 0 when the selection is
            // cleared; the view model's totals are not refreshed from here.
            set
            {
                selectedMateriale = value;
                if (Pagina != null)
                {
                    if (selectedMateriale != null)
                    {
                        Pagina.Materiale = selectedMateriale.IDFormato;
                    }
                    else
                    {
                        Pagina.Materiale = 0;
                    }
                }
                Notifica("SelectedMateriale");
                // IsMaterialeCompiled is derived from the selection, so it has to be announced
                // along with it.
                Notifica("IsMaterialeCompiled");
            }
        }

        ObservableCollection<MatPage> _Materiali = new ObservableCollection<MatPage>();
        public ObservableCollection<MatPage> Materiali
        {
            get { return _Materiali; }
        }

        /// <summary>
        /// Choices are the store formats marked multi-material whose Tags contain the book format
        /// id as text.
        /// </summary>
        public SeqPage(int idformato, int idmateriale = 0)
        {

            foreach (ProductInfo pinfo in App.storeViewModel.AllFormati.Where(x => x.IsMultiMateriale && x.Tags.Contains(idformato.ToString())).ToList())
            {

                Materiali.Add(new MatPage()
                {
                    IDFormato = pinfo.ItemInfo.IDFormato,
                    Desbreve = pinfo.ItemInfo.DesBreve,
                    Descrizione = pinfo.ItemInfo.Descrizione,
                    PercentualeAmmessa = pinfo.PercentualePagineBiancheMMAmmesse,
                    Messaggio=pinfo.InfoPaginaMateria,
                    IsVuoto=pinfo.IsPaginaMMVuota
                });
            }

            // With no stored material, a prompt item with IDFormato 0 is selected, which keeps
            // IsMaterialeCompiled collapsed.
            if (idmateriale == 0)
            {
                selectedMateriale = new MatPage() { Desbreve = " Scegli il materiale della pagina" };
                return;
                
            }

          
            
            // No material is selected if the stored material is not among this format's choices.
            selectedMateriale = Materiali.Where(x => x.IDFormato == idmateriale).FirstOrDefault();

            
        }



        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Notifica(string property)
        {
            RaisePropertyChangedEvent(property);
        }


    }

    /// <summary>
    /// One material choice, copied from a store ProductInfo, with its allowed share and empty-page
    /// flag.
    /// </summary>
    public class MatPage: INotifyPropertyChanged
    {
        public int IDFormato { get; set; }
        public string Descrizione { get; set; }
        public string Desbreve { get; set; }
        public string Messaggio { get; set; }
        public double PercentualeAmmessa { get; set; }
        public bool IsVuoto { get; set; }

        public MatPage()
        {

        }

        /// <summary>
        /// A control that shows this item without a template displays Descrizione.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Notifica(string property)
        {
            RaisePropertyChangedEvent(property);
        }
    }




    /// <summary>
    /// Turns a ListBoxItem into its 1-based position in the owning ListBox; any other value gives
    /// 0, so the binding must pass the item container itself.
    /// </summary>
    public class OrdinalConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
          
            var item = value as ListBoxItem;
            int index = 0;
            
                if (item != null)
                    index = (ItemsControl.ItemsControlFromItemContainer(item) as ListBox).ItemContainerGenerator.IndexFromContainer(item) + 1;
              

            return index;

        }

        /// <summary>
        /// One-way only; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.InvalidOperationException();
        }
    }


}
