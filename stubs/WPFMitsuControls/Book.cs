// Stand-in for WPFMitsuControls.Book of the absent WPFMitsuControls assembly: the same open book as
// the BookControls.Book stand-in (stubs/WPFBookControls), which also raises OnEndChangePage with the
// new sheet index once a turn is done.
namespace WPFMitsuControls
{
    public class Book : BookControls.Book
    {
        public delegate void EndChangePage(int Index);

        public event EndChangePage OnEndChangePage;

        protected override void OnSheetTurned()
        {
            if (OnEndChangePage != null)
                OnEndChangePage(CurrentSheetIndex);
        }
    }
}
