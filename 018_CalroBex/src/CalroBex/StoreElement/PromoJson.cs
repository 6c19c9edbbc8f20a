/*
 * Holds the display texts of a promotion. All three start as empty strings, so a new instance
 * reports itself as not visible.
 */
namespace CalroBex.StoreElement
{
    public class PromoJson
    {
        private string forecolor = "";
        private string backcolor = "";
        private string title = "";

        public string Forecolor
        {
            get { return forecolor; }
            set { forecolor = value; }
        }

        public string Backcolor
        {
            get { return backcolor; }
            set { backcolor = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public bool IsVisible
        {
            // Visibility depends on Title alone: it is false for null or empty, whatever the
            // colours hold.
            get { return !string.IsNullOrEmpty(title); }
        }
    }
}
