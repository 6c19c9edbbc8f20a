/*
 * Exclamation-symbol control exposing CornerRadius, Stroke, Fill and StrokeThickness as dependency
 * properties with defaults for the markup to use. None registers a change callback, so this code
 * reacts to none of them.
 */
using System.Windows;
using System.Windows.Media;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per simboloesclamazione.xaml
    /// </summary>
    public partial class simboloesclamazione
    {
        /// <summary>
        /// The default rounds each corner by 10.
        /// </summary>
        public static DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius",
            typeof(CornerRadius), typeof(simboloesclamazione), new PropertyMetadata(new CornerRadius(10)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
         /// <summary>
         /// The default black brush is created once in the metadata and shared by every instance
         /// that keeps the default.
         /// </summary>
         public static DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke",
            typeof(Brush), typeof(simboloesclamazione), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

         public Brush Stroke
         {
             get { return (Brush)GetValue(StrokeProperty); }
             set { SetValue(StrokeProperty, value); }
         }

         public static DependencyProperty FillProperty = DependencyProperty.Register("Fill",
             typeof(Brush), typeof(simboloesclamazione), new PropertyMetadata(new SolidColorBrush(Colors.Black)));
         public Brush Fill
         {
             get { return (Brush)GetValue(FillProperty); }
             set { SetValue(FillProperty, value); }
         }

         /// <summary>
         /// Typed as Thickness rather than double, so each side can differ; the default is 2 on all
         /// four.
         /// </summary>
         public static DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness",
             typeof(Thickness), typeof(simboloesclamazione), new PropertyMetadata(new Thickness(2)));
         public Thickness StrokeThickness
         {
             get { return (Thickness)GetValue(StrokeThicknessProperty); }
             set { SetValue(StrokeThicknessProperty, value); }
         }
        public simboloesclamazione()
        {
            InitializeComponent();
        }
    }
}
