/*
 * At initialization, moves whatever content the control holds into a ContentPresenter inside a new
 * Grid, which then becomes the Content. OnInitialized runs after the markup has assigned Content.
 * That lets the original content be read here before it is replaced.
 */
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per ucContainer.xaml
    /// </summary>
    public partial class ucContainer : UserControl
    {
        public ucContainer()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            var newgrid = new Grid();

            var presenter = new ContentPresenter
            {
                Content = Content
            };

            newgrid.Children.Add(presenter);

            Content = newgrid;
        }
    }
}
