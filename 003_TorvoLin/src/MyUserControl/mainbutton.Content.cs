using System.Windows;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// The members the project list (listaprogetti.xaml) sets on its buttons: ButtonContent takes the
    /// place of the icon, TaskButton marks a button that stands for a project.
    /// </summary>
    public partial class mainbutton
    {
        public object ButtonContent
        {
            get { return GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        public static DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(object), typeof(mainbutton),
                new PropertyMetadata(null, (d, e) =>
                {
                    ((mainbutton)d).bico.Child = e.NewValue as UIElement;
                    // The content's own buttons and links take the clicks: the overlay lets them through.
                    ((mainbutton)d).btop.IsHitTestVisible = e.NewValue == null;
                }));

        public int TaskButton
        {
            get { return (int)GetValue(TaskButtonProperty); }
            set { SetValue(TaskButtonProperty, value); }
        }

        public static DependencyProperty TaskButtonProperty =
            DependencyProperty.Register("TaskButton", typeof(int), typeof(mainbutton), new PropertyMetadata(0));
    }
}
