/*
 * A user control that exposes SelectedColor, a Brush dependency property with a null default that
 * bindings and styles can set; the constructor only loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoLin
{
	public partial class Colorpicker : UserControl
	{
		public static readonly DependencyProperty SelectedColorProperty =
		DependencyProperty.Register("SelectedColor", typeof(Brush), typeof(Colorpicker), new UIPropertyMetadata(null));
		public Brush SelectedColor
		{
			get { return (Brush)GetValue(SelectedColorProperty); }
			set { SetValue(SelectedColorProperty, value); }
		}

		public Colorpicker()
		{
			this.InitializeComponent();
		}
	}
}
