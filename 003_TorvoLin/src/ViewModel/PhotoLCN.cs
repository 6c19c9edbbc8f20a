/*
 * Adds per-photo flags to PhotoPrint for LoCreiamoNoiVM, and each setter announces its change
 * through NotifyPropertyChanged from PhotoPrint. The nullable flags allow a third, null state,
 * which NotificaSceltaCopertina gives IsCopertina when no cover is chosen.
 */
using System;
using CommonData;

namespace TorvoLin.ViewModel
{
    public class PhotoLCN : PhotoPrint
    {
        private Boolean importante = false;

        public bool Importante { get { return importante; } set { importante = value; NotifyPropertyChanged("Importante"); } }

        private Boolean? paginaintera = false;

        public Boolean? PaginaIntera { get { return paginaintera; } set { paginaintera = value; NotifyPropertyChanged("PaginaIntera"); } }

        private Boolean? iscopertina = false;

        public Boolean? IsCopertina { get { return iscopertina; } set { iscopertina = value; NotifyPropertyChanged("IsCopertina"); } }

        private Boolean iscopertinacheck = false;

        public Boolean IsCopertinaCheck { get { return iscopertinacheck; } set { iscopertinacheck = value; NotifyPropertyChanged("IsCopertinaCheck"); } }

        private Boolean? hascopertina = false;

        public Boolean? HasCopertina { get { return hascopertina; } set { hascopertina = value; NotifyPropertyChanged("HasCopertina"); } }


    }
}
