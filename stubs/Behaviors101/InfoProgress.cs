// Stand-in for Behaviors101.InfoProgress of the absent Behaviors101 assembly: the state handed to
// BusyIndicatorBehavior.SetBusyState.
namespace Behaviors101
{
    public class InfoProgress
    {
        public InfoProgress(bool isBusy)
            : this(isBusy, false)
        {
        }

        /// <summary>
        /// isModal: while busy, the element is covered by a veil that takes the mouse clicks.
        /// </summary>
        public InfoProgress(bool isBusy, bool isModal)
        {
            Message = string.Empty;
            IsBusy = isBusy;
            IsModal = isModal;
        }

        public InfoProgress(string message, bool isBusy)
        {
            Message = message ?? string.Empty;
            IsBusy = isBusy;
        }

        /// <summary>
        /// Text shown under the spinning wheel; empty for none.
        /// </summary>
        public string Message { get; private set; }

        public bool IsBusy { get; private set; }

        public bool IsModal { get; private set; }
    }
}
