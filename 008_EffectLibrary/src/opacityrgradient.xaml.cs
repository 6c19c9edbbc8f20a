/*
 * Lets the user edit a radial opacity brush. Small ellipse markers on a canvas act as gradient
 * stops: each marker's horizontal position sets its offset, and its fill is black or transparent.
 * Dragging or adding a marker, a key press while a marker is selected, a slider change or a move
 * of the radius control all rebuild OpacityGradient from the markers. The mouse handlers share the
 * previous pointer position p and the selected marker currentEllipse, and a marker moves only
 * while it holds mouse capture.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;

namespace EffectLibrary
{
	public partial class UIOpacityRGradient
	{
		public static readonly DependencyProperty OpacityGradientProperty =
			DependencyProperty.Register("OpacityGradient",
										typeof(System.Windows.Media.Brush),
										typeof(UIOpacityRGradient));

		public UIOpacityRGradient()
		{
			this.InitializeComponent();
		}

		public System.Windows.UIElement Element
		{
			private get;
			set;
		}

		public System.Windows.Media.Brush OpacityGradient
		{
			get { return (System.Windows.Media.Brush)GetValue(OpacityGradientProperty); }
			set { SetValue(OpacityGradientProperty, value); }
		}

		/// <summary>
		/// currentEllipse is the marker last added or pressed, which Delete removes. p is the
		/// pointer position from the previous mouse event and is used to compute drag deltas.
		/// </summary>
		Ellipse currentEllipse;
		Point p, pAngle;
		Vector startVector;
		double initiaangle;

		#region RAGGIALE

		private void EllipseRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Capture sends later moves to this element, so EllipseRad_MouseMove accepts them even
			// after the pointer leaves it.
			Mouse.Capture((UIElement)sender);
			p = e.GetPosition(radptEllipse);
			e.Handled = true;
		}

		private void currentEllipseRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Mouse.Capture((UIElement)sender);
			p = e.GetPosition(radptEllipse);
			currentEllipse = (Ellipse)sender;
			// Keyboard focus moves to this control so that a following key press can act on the
			// selected marker.
			Keyboard.Focus(this);
			e.Handled = true;
		}

		private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Mouse.Capture(null);
			e.Handled = true;
		}

		private void EllipseRad_MouseMove(object sender, MouseEventArgs e)
		{
			if (Mouse.Captured != (UIElement)sender)
				return;

			// The new left is the old left minus the pointer's shift since the last event. For
			// example, left 50, p.X 100 and a pointer now at 110 give 60.
			double currentX = Canvas.GetLeft((UIElement)sender) - (p.X - e.GetPosition(radptEllipse).X);
			// p is updated before the bounds checks, so a rejected move does not build up an
			// offset.
			p = e.GetPosition(radptEllipse);

			// The limits keep the 12-pixel marker's centre (left + 6) between 0 and the band
			// width.
			if (currentX > radBands.ActualWidth - 6)
				return;

			if (currentX < -6)
				return;

			Canvas.SetLeft((UIElement)sender, currentX);
			UpdateGradientRad();
			e.Handled = true;
		}

		private void RiempiRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Color fillColor = Colors.Transparent;
			// A Tag of "Pieno" gives an opaque black stop and any other Tag gives a transparent
			// one. AddEllipseRad places the new stop at left 25.
			if (((Grid)sender).Tag.ToString() == "Pieno")
				fillColor = Colors.Black;

			AddEllipseRad(fillColor);
			UpdateGradientRad();
			e.Handled = true;
		}

		private void OpacityGradient_KeyDown(object sender, KeyEventArgs e)
		{
			if (currentEllipse != null)
			{
				// Delete or Cancel removes the selected marker from its canvas. Any other key only
				// rebuilds the gradient, and focus is then released.
				if (e.Key == Key.Delete || e.Key == Key.Cancel)
				{
					((Canvas)currentEllipse.Parent).Children.Remove(currentEllipse);
				}

				UpdateGradientRad();
			}

			Keyboard.Focus(null);

		}

		/// <summary>
		/// Maps an angle in degrees to a point on the edge of the unit square. The angle is shifted
		/// by -45 and wrapped into 0 to 360, then x and y each follow a piecewise ramp over quarter
		/// turns. For angle 90 the adjusted value is 45, so x is 0.5, and y, after the shift to
		/// 315, is 0, giving (0.5, 0).
		/// </summary>
		private Point AngleToPoint(double angle, bool fIsEnd)
		{
			double adjustedAngle = angle - 45;
			while (adjustedAngle > 360)
				adjustedAngle = adjustedAngle - 360;
			while (adjustedAngle < 0)
				adjustedAngle = adjustedAngle + 360;

			// For an end point the angle is moved half a turn, so the point lies on the opposite
			// side.
			if (fIsEnd)
			{
				if (adjustedAngle + 180 > 360)
					adjustedAngle = adjustedAngle - 180;
				else
					adjustedAngle = adjustedAngle + 180;
			}

			double x = 0;
			double y = 0;

			if (adjustedAngle >= 0 && adjustedAngle <= 90)
			{
				x = adjustedAngle / 90;
			}
			else if (adjustedAngle < 180)
			{
				x = 1;
			}
			else if (adjustedAngle < 270)
			{
				x = 1 + (adjustedAngle - 180) / 90 * -1;
			}
			else { x = 0; }

			if (adjustedAngle - 90 < 0)
			{
				adjustedAngle = 360 - adjustedAngle;
			}
			else
			{
				adjustedAngle = adjustedAngle - 90;
			}
			if (adjustedAngle >= 0 && adjustedAngle <= 90)
			{
				y = adjustedAngle / 90;
			}
			else if (adjustedAngle < 180)
			{
				y = 1;
			}
			else if (adjustedAngle < 270)
			{
				y = 1 + (adjustedAngle - 180) / 90 * -1;
			}
			else { y = 0; }

			return new Point(x, y);
		}

		public void UpdateGradientRad()
		{
			GradientStopCollection gsc = new GradientStopCollection();
			// Each Ellipse child becomes a stop whose offset is its left divided by the canvas
			// width, rounded to two places and clamped to 0 to 1. For example, left 50 on a
			// 200-wide canvas gives 0.25.
			foreach (Object e in radptEllipse.Children)
			{
				if (e is Ellipse)
				{
					Ellipse el = (Ellipse)e;
					Double offset = Canvas.GetLeft(el);
					offset = Math.Round(offset / radptEllipse.ActualWidth, 2);
					if (offset < 0)
						offset = 0;
					if (offset > 1)
						offset = 1;
					gsc.Add(new GradientStop(((SolidColorBrush)el.Fill).Color, offset));
				}
			}

			// A new brush is assigned on every rebuild, so anything bound to OpacityGradient sees
			// a new value rather than a changed one.
			OpacityGradient = new RadialGradientBrush();
			((RadialGradientBrush)OpacityGradient).GradientStops = gsc;

			// Before load the brush keeps the RadialGradientBrush defaults. After load, radius
			// supplies RadiusX and RadiusY, and outer and inner set the centre and origin.
			if (this.IsLoaded)
			{
				((RadialGradientBrush)OpacityGradient).RadiusX = radius.Center.X;
				((RadialGradientBrush)OpacityGradient).RadiusY = radius.Center.Y;
				((RadialGradientBrush)OpacityGradient).Center = outer.Center;
				((RadialGradientBrush)OpacityGradient).GradientOrigin = inner.Center;
			}
		}

		private void AddEllipseRad(Color c)
		{
			AddEllipseRad(c, 25);
		}
		private void AddEllipseRad(Color c, double left)
		{
			currentEllipse = new Ellipse();
			// Markers are 12 pixels wide, which is why the drag limits and the load placement use
			// 6 as half the width.
			currentEllipse.Width = currentEllipse.Height = 12;
			currentEllipse.Stroke = new SolidColorBrush(Colors.White);
			currentEllipse.StrokeThickness = 2;
			Canvas.SetTop(currentEllipse, 6);
			Canvas.SetLeft(currentEllipse, left);
			currentEllipse.Fill = new SolidColorBrush(c);
			// Each new marker gets the same selection and drag handlers as the others, so it can
			// be pressed, moved and deleted at once.
			currentEllipse.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(currentEllipseRad_MouseLeftButtonDown);
			currentEllipse.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_MouseLeftButtonUp);
			currentEllipse.PreviewMouseMove += new MouseEventHandler(EllipseRad_MouseMove);
			radptEllipse.Children.Add(currentEllipse);
		}

		#endregion

		#region RAGGIALE

		private void sldY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			UpdateGradientRad();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// On load the first canvas child moves to the right end and a black marker is added at
			// the left end. The default stops therefore run from black at 0 to the first child at
			// the far end.
			Canvas.SetLeft(radptEllipse.Children[0], radBands.Width - 6);
			AddEllipseRad(Colors.Black, -6);
		}

		#endregion RAGGIALE

		private void radius_CenterChanged(object sender, pointMap.EventArgs<Point> e)
		{
			// The IsLoaded guard skips rebuilds fired during initialisation, before the brush
			// geometry can be read.
			if (this.IsLoaded)
			{
				UpdateGradientRad();
			}
		}

	}
}
