/*
 * Holds the notification list the UI shows. Each incoming entry is copied into a display-ready
 * Notifica, and the count-based properties are announced after every change. The public update and
 * reset methods first try the change on the calling thread; if that throws, they queue the same
 * change on the dispatcher of App.h5Main. CanShowNotifiche, NumNotifiche and ShowNumNotifiche are
 * all worked out from the collection's count, so they are re-raised whenever the collection is
 * cleared or refilled.
 */
using IxtaVo.SolviMex;
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;



namespace TorvoLin.ViewModel
{
    public class NotificheViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once, then only cleared and refilled and never replaced, so bindings to
        /// Notifiche always see the same instance; Notifiche itself never raises a change
        /// notification.
        /// </summary>
        private ObservableCollection<Notifica> notifiche = new ObservableCollection<Notifica>();

        /// <summary>
        /// Costruttore
        /// </summary>
        public NotificheViewModel()
        {
            
        }

        public ObservableCollection<Notifica> Notifiche
        {
            get
            {
                return notifiche;
            }
        }

        #region Notifiche
        /// <summary>
        /// Aggiorna l'elenco delle notifiche e il numero delle notifiche
        /// </summary>
        private void aggiornaNotifiche(List<IxtaVo.SolviMex.Notifica> ls)
        {
            notifiche.Clear();
            foreach (IxtaVo.SolviMex.Notifica d in ls)
            {
                // Each source entry is copied into the view-model subclass so DesNotifica can be
                // bound; the source objects themselves are not kept.
                notifiche.Add(new Notifica { Occorrenza = d.Occorrenza, Descrizione = d.Descrizione, Url = d.Url });
            }
            // Raised after the loop because all three values come from notifiche.Count; for
            // example, filling 3 entries gives NumNotifiche "3" and makes both visibilities
            // Visible.
            RaisePropertyChangedEvent("CanShowNotifiche");
            RaisePropertyChangedEvent("NumNotifiche");
            RaisePropertyChangedEvent("ShowNumNotifiche");
        }
        /// <summary>
        /// Pulisce l'elenco delle notifiche e aggiorna il rispettivo numero
        /// </summary>
        private void resetNotifiche()
        {
            notifiche.Clear();
            RaisePropertyChangedEvent("CanShowNotifiche");
            RaisePropertyChangedEvent("NumNotifiche");
            RaisePropertyChangedEvent("ShowNumNotifiche");
        }
        /// <summary>
        /// Pulisce l'elenco delle notifiche
        /// </summary>
        public void ResetNotifiche()
        {
            try
            {
                resetNotifiche();
            }
            catch
            {
                // The catch swallows the first attempt's exception and queues the reset on the
                // dispatcher, so it runs later rather than before this method returns.
                App.h5Main.Dispatcher.BeginInvoke(new Action(() =>
                {
                    resetNotifiche();
                }));
            }
        }

        /// <summary>
        /// Aggiorna l'elenco delle notifiche e il numero delle notifiche
        /// </summary>
        public void AggiornaNotifiche(List<IxtaVo.SolviMex.Notifica> ls)
        {
            // A null list is ignored and leaves the current notifications as they are, while an
            // empty list clears them.
            if (ls == null) return;
            try
            {
                //Se siamo in uso da parte del codice principale aggiorna direttamente
                aggiornaNotifiche(ls);
            }
            catch
            {
                //Se non siamo in uso da parte del codice principale attendiamo
                App.h5Main.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The queued lambda keeps the same list reference, so it reads the list's
                    // contents when it runs, not when AggiornaNotifiche was called.
                    aggiornaNotifiche(ls);
                }));
            }

        }
        #endregion

        #region PropertyChangedEvent
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChangedEvent(string propertyName)
        {
            // Skips raising when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region InterfazzaUtente

        public Visibility CanShowNotifiche
        {
            get
            {
                if (notifiche.Count > 0)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns an empty string rather than "0" when there are no notifications;
        /// ShowNumNotifiche relies on this.
        /// </summary>
        public string NumNotifiche
        {
            get
            {
                if (notifiche.Count > 0)
                    return notifiche.Count.ToString();
                else
                    return "";
            }
        }

        public Visibility ShowNumNotifiche
        {
            get
            {
                // Compares against the empty string from NumNotifiche, so it is Visible exactly
                // when the count is above zero, the same as CanShowNotifiche.
                if (NumNotifiche != "")
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        #endregion
    }
}
