/*
 * Implements a WPF colour picker user control. The Color dependency property is tied two-way
 * through a MultiBinding to four alpha, red, green and blue sliders, and each change of it flows
 * through OnColorPropertyChanged into OnColorChanged, which refreshes the previews, the hex text
 * and the pointer in the brightness area. Dragging on BWLayer or Rainbow, clicking a swatch button
 * or moving the alpha slider computes a new colour and assigns it through the Color setter, which
 * also raises ColorChanged. OK and cancel set ResultOk and close the hosting Popup or Window, and
 * two small binding converters follow the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;


namespace RenteTor
{
	public partial class ColorControl : System.Windows.Controls.UserControl
	{

		/// <summary>
		/// Raised only by the Color property setter, so changes arriving through the slider
		/// binding, which writes the dependency property directly, do not raise it; the setter
		/// raises it even when the value is unchanged.
		/// </summary>
		public event EventHandler<EventArgs<Color>> ColorChanged;

		/// <summary>
		/// Read only when the control loads, to show or hide brdTasti; later changes are not
		/// applied by the shown code.
		/// </summary>
		private static readonly DependencyProperty ButtonVisibleProperty =
		   DependencyProperty.Register("ButtonVisible", typeof(Visibility),
			 typeof(ColorControl), new FrameworkPropertyMetadata(Visibility.Visible,
				 FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		[System.ComponentModel.Browsable(false)]
		public static DependencyProperty ColorProperty =
		   DependencyProperty.Register("Color", typeof(Color),
			 typeof(ColorControl), new PropertyMetadata(Colors.White,
			 new PropertyChangedCallback(OnColorPropertyChanged)));

		public ColorControl()
		{
			InitializeComponent();

			((System.Windows.Controls.Border)this.Content).Background = SystemColors.ControlBrush;
			// The sliders feed the converter in alpha, red, green, blue order; two-way mode also
			// pushes a newly assigned Color back to the sliders.
			MultiBinding b = new MultiBinding();
			b.Converter = new RgbToColorConverter();
			b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			b.Mode = BindingMode.TwoWay;
			b.Bindings.Add(new Binding("Value") { ElementName = "SlAlpha", Mode = BindingMode.TwoWay });
			b.Bindings.Add(new Binding("Value") { ElementName = "SlRed", Mode = BindingMode.TwoWay });
			b.Bindings.Add(new Binding("Value") { ElementName = "SlGreen", Mode = BindingMode.TwoWay });
			b.Bindings.Add(new Binding("Value") { ElementName = "SlBlu", Mode = BindingMode.TwoWay });
			this.SetBinding( ColorProperty, b);

		}
		public Boolean ResultOk { get; set; }

		/// <summary>
		/// Maps a colour to the pointer position: Y from the largest component, X from the min/max
		/// ratio. Example: (200,100,50) in 120×120 gives X = 120 − 0.25·120 = 90 and Y = 120 −
		/// 200/255·120 ≈ 25.9.
		/// </summary>
		public Point PointFromColor(Color c, double w, double h)
		{
			Point q = new Point();
			Byte max = Math.Max(c.R, Math.Max(c.G, c.B));
			Byte min = Math.Min(c.R, Math.Min(c.G, c.B));

			q.X = w - ((min / (double)max) * w);
			q.Y = h - (((double)max / 255) * h);

			return q;
		}

		private void BWLayer_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;
			// Capture keeps MouseMove events arriving while dragging outside the layer, and
			// MouseMove acts only while captured.
			BWLayer.CaptureMouse();
			this.SetColorFromBWLayer(e);
		}

		private void BWLayer_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (BWLayer.IsMouseCaptured == false)
				return;
			this.SetColorFromBWLayer(e);
		}

		private void BWLayer_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;
			BWLayer.ReleaseMouseCapture();
		}

		/// <summary>
		/// Requires ColorLayer.Fill to be a LinearGradientBrush with at least two stops.
		/// </summary>
		private void SetColorFromBWLayer(System.Windows.Input.MouseEventArgs e)
		{
			LinearGradientBrush l = (LinearGradientBrush)ColorLayer.Fill;
			GradientStop gcolor = l.GradientStops[1];
			GradientStop gbw = l.GradientStops[0];

			// The top edge gives 1 and the bottom 0; this factor scales the whole result, so the
			// bottom edge yields black.
			float saturation = (float)(1 - (e.GetPosition(BWLayer).Y / BWLayer.ActualHeight));

			// The left edge gives 1, the pure stop 0 colour, and the right edge 0, the pure stop 1
			// colour; positions outside the layer are clamped below.
			float area = (float)(1 - (e.GetPosition(BWLayer).X / BWLayer.ActualWidth));


			if (saturation > 1)
				saturation = 1;

			if (saturation < 0)
				saturation = 0;

			if (area > 1)
				area = 1;

			if (area < 0)
				area = 0;

			// Example: stop 0 R 255, stop 1 R 0, pointer at the centre: 0.5 × (255·0.5 + 0) =
			// 63.75, truncated to 63.
			float r = saturation * ((gbw.Color.R - gcolor.Color.R) * area + gcolor.Color.R);
			float g = saturation * ((gbw.Color.G - gcolor.Color.G) * area + gcolor.Color.G);
			float b = saturation * ((gbw.Color.B - gcolor.Color.B) * area + gcolor.Color.B);
			// Alpha is taken from the slider, so picking leaves transparency unchanged.
			this.Color = Color.FromArgb((Byte)this.SlAlpha.Value, (Byte)r, (Byte)g, (Byte)b);
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Expects each swatch button's Background to be a SolidColorBrush.
			this.Color = ((SolidColorBrush)((Button)sender).Background).Color;
		}

		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set
			{
				SetValue(ColorProperty, value);
				if (ColorChanged != null)
					ColorChanged(this, new EventArgs<Color>(value));
			}
		}


		public System.Windows.Visibility ButtonVisible
		{
			get { return (System.Windows.Visibility)GetValue(ButtonVisibleProperty); }
			set
			{
				SetValue(ButtonVisibleProperty, value);
			}
		}


		private static void OnColorPropertyChanged(
		   DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ColorControl c = (ColorControl)o;
			Color newValue = (Color)e.NewValue;
			c.OnColorChanged(newValue);
		}

		private void OnColorChanged(Color colore)
		{
			this.PrevieColor.Background = new SolidColorBrush(colore);

			Byte[] l = new Byte[] { colore.R, colore.G, colore.B };
			Byte max =Math.Max(l[0], Math.Max(l[1], l[2]));
		    Byte min =Math.Min(l[0], Math.Min(l[1], l[2]));
			
			// Stretches the components so the largest becomes 255 and the smallest 0, leaving only
			// the hue: (200,100,50) gives (255,85,0). A grey has every component equal to max and
			// so becomes white.
			Byte[] color = new Byte[]{0,0,0};
			for (int i = 0; i < 3; i++)
			{
				if (l[i] == max)
					color[i] = 255;
				else if (l[i] == min)
					color[i] = 0;
				else
					color[i] = (Byte)(255d * (l[i] - min) / (max - min));
			}

			this.PreviewColor.Color =
			   Color.FromArgb((Byte)SlAlpha.Value, color[0], color[1], color[2]);


			string colortext = string.Empty;
			// Builds "#AARRGGBB" with two uppercase hex digits per channel.
			colortext += colore.A.ToString("X").PadLeft(2, '0');
			colortext += colore.R.ToString("X").PadLeft(2, '0');
			colortext += colore.G.ToString("X").PadLeft(2, '0');
			colortext += colore.B.ToString("X").PadLeft(2, '0');

			this.txtHEX.Text = "#" + colortext;

			// The pointer is centred on the point computed for a 120×120 area.
			Point p = PointFromColor(colore,120,120);

			Canvas.SetLeft(ColorPointer, p.X - (ColorPointer.Width / 2));
			Canvas.SetTop(ColorPointer, p.Y - (ColorPointer.Height / 2));
		}

		private void Rainbow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;
			Rainbow.CaptureMouse();
			this.SetColorFromRainbow(e);
		}

		private void Rainbow_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (Rainbow.IsMouseCaptured == false)
				return;
			this.SetColorFromRainbow(e);
		}

		private void Rainbow_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;
			if (Rainbow.IsMouseCaptured == false)
				return;

			Rainbow.ReleaseMouseCapture();
		}

		private void SetColorFromRainbow(System.Windows.Input.MouseEventArgs e)
		{
			// Maps the Y position to 0..1 and interpolates between the two stops around it; if no
			// stop offset reaches it, r, g and b stay 0.
			GradientStopCollection gl = ((LinearGradientBrush)Rainbow.Fill).GradientStops;
			float val = (float)(e.GetPosition(Rainbow).Y / Rainbow.ActualHeight);

			if (val > 1)
				val = 1;
			if (val < 0)
				val = 0;

			float r = 0;
			float g = 0;
			float b = 0;

			for (int i = 1; i < gl.Count; i++)
			{
				if (val <= gl[i].Offset)
				{
					// Rescales val to 0..1 within the found segment.
					val = (float)((val - gl[i - 1].Offset) / Math.Abs(gl[i].Offset - gl[i - 1].Offset));
					r = ((gl[i].Color.R - gl[i - 1].Color.R) * val) + gl[i - 1].Color.R;
					g = ((gl[i].Color.G - gl[i - 1].Color.G) * val) + gl[i - 1].Color.G;
					b = ((gl[i].Color.B - gl[i - 1].Color.B) * val) + gl[i - 1].Color.B;
					break;
				}
			}

			Color c = Color.FromRgb((Byte)r, (Byte)g, (Byte)b);

			Byte[] color = new Byte[] { c.R, c.G, c.B };

			// A grey has no hue to replace, so only the hue preview and the pointer move and Color
			// stays unchanged.
			if (this.Color.R == this.Color.G && this.Color.G == this.Color.B)
			{
				this.PreviewColor.Color = c;
				this.RainbowPointer.Margin = new Thickness(0, e.GetPosition(this.Rainbow).Y - (ColorPointer.Height / 2), 0, 0);
				return;
			}

			Byte max = Math.Max(this.Color.R, Math.Max(this.Color.G, this.Color.B));
			Byte min = Math.Min(this.Color.R, Math.Min(this.Color.G, this.Color.B));

			// Fits the hue colour into the current colour's min..max range, keeping its
			// brightness. Example: current (200,100,50) with hue (0,255,128) gives (50, 200, 50 +
			// 150·128/255 ≈ 125).
			for (int i = 0; i < 3; i++)
			{
				if (color[i] == 255)
					color[i] = max;
				else if (color[i] == 0)
					color[i] = min;
				else
				{
					Double percent = (Double)(color[i]) / 255;
					color[i] = (Byte)(min + ((max - min) * percent));
				}
			}

			this.Color = Color.FromArgb((Byte)this.SlAlpha.Value, color[0], color[1], color[2]);

			this.RainbowPointer.Margin = new Thickness(0, e.GetPosition(this.Rainbow).Y - (ColorPointer.Height / 2), 0, 0);
		}

		/// <summary>
		/// Rebuilds the colour from all four sliders through the setter, so ColorChanged is raised.
		/// </summary>
		private void SlAlpha_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
		{
			this.Color = Color.FromArgb((Byte)this.SlAlpha.Value, (Byte)this.SlRed.Value,
									(Byte)this.SlGreen.Value, (Byte)this.SlBlu.Value);

		}

		/// <summary>
		/// Closes the host only when it is a Popup or a Window; any other parent is left as is.
		/// </summary>
		private void chiudi()
		{
			if (this.Parent == null)
				return;
			if (this.Parent is Popup)
				((Popup)this.Parent).IsOpen = false;
			if (this.Parent is Window)
				((Window)this.Parent).Close();
		}

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			ResultOk = true;
			this.chiudi();
		}

		private void btnAnnulla_Click(object sender, RoutedEventArgs e)
		{
			ResultOk = false;
			this.chiudi();
		}

		/// <summary>
		/// Shows the initial colour and applies ButtonVisible once.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.PrevieColor.Background = new SolidColorBrush(this.Color);
			this.brdTasti.Visibility = this.ButtonVisible;
		}

	}

	/// <summary>
	/// Convert truncates the double to a byte; ConvertBack unboxes the value as a Double, so it
	/// expects a boxed double.
	/// </summary>
	[ValueConversion(typeof(Double), typeof(Byte))]
	public class DoubleToByteConverter : IValueConverter
	{

		public Object Convert(Object value, Type typeTarget, Object param, System.Globalization.CultureInfo culture)
		{
			return (Byte)((Double)value);
		}

		public Object ConvertBack(Object value, Type typeTarget, Object param, System.Globalization.CultureInfo culture)
		{
			return (Double)value;
		}

	}

	/// <summary>
	/// Wraps a Color in a new SolidColorBrush; ConvertBack needs a SolidColorBrush.
	/// </summary>
	[ValueConversion(typeof(Double), typeof(Byte))]
	public class ColorToBrushConverter : IValueConverter
	{

		public Object Convert(Object value, Type typeTarget, Object param, System.Globalization.CultureInfo culture)
		{
			return new SolidColorBrush((Color)value);

		}

		public Object ConvertBack(Object value, Type typeTarget, Object param, System.Globalization.CultureInfo culture)
		{
			return ((SolidColorBrush)value).Color;
		}

	}

}
