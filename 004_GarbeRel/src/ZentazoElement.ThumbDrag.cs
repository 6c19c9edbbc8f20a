/*
 * Handles the drag thumbs of a page element in WPF, which resize it from any of four corners and
 * rotate it about its RenderTransformOrigin. The change applies to every element in
 * Manager.SelectedElement. Each gesture runs as started, delta, completed. DragStarted records an
 * undo entry and saves the current Effect into DropShadowEffect. Each delta clears Effect and
 * changes grid size, Position or Angle. DragCompleted puts the saved effect back and refreshes the
 * bitmap, grid sizes or margin-cut state. SetFristElement is called before each loop over
 * Manager.SelectedElement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CommonData;
using Point = System.Windows.Point;
using MessageBox = System.Windows.MessageBox;

namespace GarbeRel
{
	public partial class ZentazoElement : UserControl
	{
		/// <summary>
		/// Sets item.TaglioMargini from where the content's four corners fall against the manager's
		/// green and red inner areas, tells the manager whether any cut is flagged, and writes a
		/// position and angle label into brdUp.TXTXY.Tag.
		/// </summary>
		private void TestTaglioMargini(ZentazoElement item)
		{
			// A TextPathDorso element leaves here flagged None, and the manager is not notified.
			item.TaglioMargini = TypeTaglio.None;
			if (item.TypeElement == ZentazoElementType.TextPathDorso)
			{
				return;
			}
			// Forces layout on both the grid and the element so that TransformToAncestor reflects
			// the size and rotation just applied.
			item.grid.InvalidateMeasure();
			item.grid.InvalidateArrange();
			item.grid.UpdateLayout();
			item.InvalidateMeasure();
			item.InvalidateArrange();
			item.UpdateLayout();
			// Each corner of the WidthContent × HeightContent box is mapped from grid space into
			// the element's space, which includes the rotation, and then offset by Position.
			Point topLeft = item.grid.TransformToAncestor(item).Transform(new Point(0.0, 0.0));
			topLeft = new Point(item.Position.X + topLeft.X, item.Position.Y + topLeft.Y);
			Point topRight = item.grid.TransformToAncestor(item).Transform(new Point(item.WidthContent, 0.0));
			topRight = new Point(item.Position.X + topRight.X, item.Position.Y + topRight.Y);
			Point bottomLeft = item.grid.TransformToAncestor(item).Transform(new Point(0.0, item.HeightContent));
			bottomLeft = new Point(item.Position.X + bottomLeft.X, item.Position.Y + bottomLeft.Y);
			Point bottomRight = item.grid.TransformToAncestor(item).Transform(new Point(item.WidthContent, item.HeightContent));
			bottomRight = new Point(item.Position.X + bottomRight.X, item.Position.Y + bottomRight.Y);
			item.TaglioMargini = TypeTaglio.None;
			// A corner outside AreaInnerVerde marks the cut as Probabile. The AreaInnerRossa tests
			// run afterwards, so any corner outside the red area overrides this with Sicuro.
			if (!Manager.AreaInnerVerde.Contains(topLeft))
			{
				item.TaglioMargini = TypeTaglio.Probabile;
			}
			if (!Manager.AreaInnerVerde.Contains(topRight))
			{
				item.TaglioMargini = TypeTaglio.Probabile;
			}
			if (!Manager.AreaInnerVerde.Contains(bottomLeft))
			{
				item.TaglioMargini = TypeTaglio.Probabile;
			}
			if (!Manager.AreaInnerVerde.Contains(bottomRight))
			{
				item.TaglioMargini = TypeTaglio.Probabile;
			}
			if (!Manager.AreaInnerRossa.Contains(topLeft))
			{
				item.TaglioMargini = TypeTaglio.Sicuro;
			}
			if (!Manager.AreaInnerRossa.Contains(topRight))
			{
				item.TaglioMargini = TypeTaglio.Sicuro;
			}
			if (!Manager.AreaInnerRossa.Contains(bottomLeft))
			{
				item.TaglioMargini = TypeTaglio.Sicuro;
			}
			if (!Manager.AreaInnerRossa.Contains(bottomRight))
			{
				item.TaglioMargini = TypeTaglio.Sicuro;
			}
			// A locked element always reports no cut, whatever its corners are.
			if (LockElement)
			{
				item.TaglioMargini = TypeTaglio.None;
			}
			Manager.InvokeInfomarginiActive(item.TaglioMargini != TypeTaglio.None);
			// The label uses the smallest X and smallest Y over the four rotated corners, which is
			// the top-left of the bounding box.
			double minX = double.MaxValue;
			double minY = double.MaxValue;
			minX = Math.Min(topLeft.X, minX);
			minY = Math.Min(topLeft.Y, minY);
			minX = Math.Min(topRight.X, minX);
			minY = Math.Min(topRight.Y, minY);
			minX = Math.Min(bottomLeft.X, minX);
			minY = Math.Min(bottomLeft.Y, minY);
			minX = Math.Min(bottomRight.X, minX);
			minY = Math.Min(bottomRight.Y, minY);
			// Pixels are converted to centimetres as px / DPIBase × 2.54. For example, 96 px with
			// a DPIBase of 96 gives 2.54, shown as "2.5". A negative Angolo is shown as a positive
			// angle, so -30 becomes 330°.
			item.brdUp.TXTXY.Tag = "x: " + Math.Round(minX / DPIBase * 2.54, 1).ToString("N1") + " cm; y: " + Math.Round(minY / DPIBase * 2.54, 1).ToString("N1") + " cm - Angolo " + ((Angolo < 0.0) ? (360.0 + Angolo).ToString("N0") : Angolo.ToString("N0")) + "°";
		}

		/// <summary>
		/// Ends a rotation. For each selected element it restores the shadow effect saved at drag
		/// start, copies the final angle onto its segnaposto and shows that border again, then
		/// reclassifies the margin cut.
		/// </summary>
		private void TRotazione_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			SetFristElement();
			foreach (ZentazoElement element in Manager.SelectedElement)
			{
				element.Effect = element.DropShadowEffect;
				if (ElementManager.BoxFotoUnLock && element.GetSegnaposto() != null)
				{
					element.GetSegnaposto().Angle = element.Angolo;
					element.GetSegnaposto().ShowExternalBorder(Visibility.Visible);
				}
				this.TestTaglioMargini(element);
			}
			ShowInfo(false);
		}

		/// <summary>
		/// Shared start handler for the resize thumbs. It saves each element's Effect so that it
		/// can be restored after ResizeThumb clears it, and records a Resize undo entry before
		/// anything changes.
		/// </summary>
		private void T_DragStarted(object sender, DragStartedEventArgs e)
		{
			SetFristElement();
			foreach (ZentazoElement element in Manager.SelectedElement)
			{
				element.DropShadowEffect = element.Effect;
				element.CreaUnDo(ActionType.Resize);
			}
			ShowInfo(true);
		}

		/// <summary>
		/// Each corner handler passes its own (v, h) pair: top-right is 1,1, top-left is 1,0,
		/// bottom-right is 0,1 and bottom-left is 0,0. It marks the event handled so that it does
		/// not bubble further.
		/// </summary>
		private void TTopRight_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ResizeThumb(e, 1, 1);
			e.Handled = true;
		}

		private void TTopLeft_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ResizeThumb(e, 1, 0);
			e.Handled = true;
		}

		private void TBottomRight_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ResizeThumb(e, 0, 1);
			e.Handled = true;
		}

		/// <summary>
		/// Ends a resize. In free-ratio or unlocked-box mode it only syncs from the segnaposto and
		/// restores this element's effect. Otherwise, unless the layout is locked Inner, it reloads
		/// each image and fits its grid to the image's aspect ratio.
		/// </summary>
		private void T_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			if (ElementManager.NoRatio || (ElementManager.BoxFotoUnLock && GetSegnaposto() != null))
			{
				if (ElementManager.BoxFotoUnLock && GetSegnaposto() != null)
				{
					this.CopyFromSegnaPosto(GetSegnaposto(), false, "");
				}
				this.Effect = this.DropShadowEffect;
				ShowInfo(false);
			}
			else
			{
				SetFristElement();
				if (LockLayout != LockType.Inner)
				{
					foreach (ZentazoElement element in Manager.SelectedElement)
					{
						// An element with a null PathSource is skipped completely, keeping its
						// grid size and cleared effect. An empty PathSource skips only the bitmap
						// reload.
						if (element.PathSource == null)
						{
							continue;
						}
						if (element.PathSource != "")
						{
							// PathShow is preferred, and PathSource is used when PathShow is
							// empty.
							string path = element.PathShow;
							if (path == "")
							{
								path = element.PathSource;
							}
							BitmapImage bitmapImage = new BitmapImage();
							bitmapImage.BeginInit();
							bitmapImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
							bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
							if (Manager != null)
							{
								// Decodes at roughly the on-screen width plus a 100 px margin. For
								// example, a width of 300 at ZoomFactor 2 gives DecodePixelWidth
								// 700.
								bitmapImage.DecodePixelWidth = (int)(element.DesiredSize.Width * Manager.ZoomFactor) + 100;
							}
							// ritaglioEseguito receives the bitmap between BeginInit and EndInit,
							// before UriSource is set, so anything it configures applies to this
							// load.
							element.ritaglioEseguito(bitmapImage);
							bitmapImage.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
							bitmapImage.EndInit();
							if (bitmapImage.CanFreeze)
							{
								bitmapImage.Freeze();
							}
							element.ElementoImage.Source = bitmapImage;
						}
						if (element.TypeElement == ZentazoElementType.Foto || element.TypeElement == ZentazoElementType.FotoText)
						{
							// Counts as uncropped when, on each axis, the crop either starts at 0
							// or spans the full width of 1.
							if ((element.rectCrop.X == 0.0 || element.rectCrop.Width == 1.0) && (element.rectCrop.Y == 0.0 || element.rectCrop.Height == 1.0))
							{
								// Aspect ratios are compared after rounding to one decimal. For
								// example, 1.48 and 1.52 both round to 1.5, so the desired size is
								// kept. On a mismatch the height is derived from the width and the
								// stored ratio.
								if (Math.Round(element.grid.Width / element.grid.Height, 1) == Math.Round(element.WidthPxReali / element.HeightPxReali, 1))
								{
									element.grid.Width = Utility.DimSafe(element.DesiredSize.Width);
									element.grid.Height = Utility.DimSafe(element.DesiredSize.Height);
								}
								else
								{
									element.grid.Width = Utility.DimSafe(element.DesiredSize.Width);
									element.grid.Height = Utility.DimSafe(element.DesiredSize.Width / element.ratio);
								}
							}
							else
							{
								// The visible pixel size is the full size minus the leading crop
								// and the trailing crop. For example, WidthPxReali 1000, Left 0.1
								// and Width 0.8 give 1000 − (100 + 200) = 700.
								double croppedWidth = (int)(element.WidthPxReali - (element.WidthPxReali * element.rectCrop.Left + element.WidthPxReali * Math.Abs(1.0 - element.rectCrop.Width)));
								double croppedHeight = (int)(element.HeightPxReali - (element.HeightPxReali * element.rectCrop.Top + element.HeightPxReali * Math.Abs(1.0 - element.rectCrop.Height)));
								Int32Rect cropRect = new Int32Rect((int)(rectCrop.X * WidthPxReali), (int)(element.rectCrop.Y * element.HeightPxReali), (int)croppedWidth, (int)croppedHeight);
								double cropRatio = (double)cropRect.Width / cropRect.Height;
								if (Math.Round(element.grid.Width / element.grid.Height, 1) == Math.Round(cropRatio, 1))
								{
									element.grid.Width = Utility.DimSafe(element.DesiredSize.Width);
									element.grid.Height = Utility.DimSafe(element.DesiredSize.Height);
								}
								else
								{
									element.grid.Width = Utility.DimSafe(element.DesiredSize.Width);
									element.grid.Height = Utility.DimSafe(element.DesiredSize.Width / cropRatio);
								}
							}
							// The stored ratio is refreshed from the real pixel size only when the
							// crop is the full 0,0,1,1 rectangle.
							if ((element.TypeElement == ZentazoElementType.Foto || element.TypeElement == ZentazoElementType.FotoText) && element.rectCrop.X == 0.0 && element.rectCrop.Width == 1.0 && element.rectCrop.Y == 0.0 && element.rectCrop.Height == 1.0)
							{
								element.ratio = element.WidthPxReali / element.HeightPxReali;
							}
						}
						else
						{
							element.grid.Width = Utility.DimSafe(element.DesiredSize.Width);
							element.grid.Height = Utility.DimSafe(element.DesiredSize.Height);
						}
						element.Effect = this.DropShadowEffect;
					}
					ShowInfo(false);
				}
			}
		}

		private void TBottomLeft_DragDelta(object sender, DragDeltaEventArgs e)
		{
			ResizeThumb(e, 0, 0);
			e.Handled = true;
		}

		/// <summary>
		/// The casts require grid.RenderTransform to be a RotateTransform. Any other transform
		/// throws InvalidCastException.
		/// </summary>
		private Point GetPointRotate()
		{
			Point topLeft = ((RotateTransform)grid.RenderTransform).Transform(Position);
			Point topRight = ((RotateTransform)grid.RenderTransform).Transform(new Point(Position.X + grid.Width, Position.Y));
			Point bottomLeft = ((RotateTransform)grid.RenderTransform).Transform(new Point(Position.X, Position.Y + grid.Height));
			Point bottomRight = ((RotateTransform)grid.RenderTransform).Transform(new Point(Position.X + grid.Width, Position.Y + grid.Height));
			Point minPoint = new System.Windows.Point(double.MaxValue, double.MaxValue);
			if (minPoint.X > topLeft.X)
			{
				minPoint.X = topLeft.X;
			}
			if (minPoint.X > topRight.X)
			{
				minPoint.X = topRight.X;
			}
			if (minPoint.X > bottomLeft.X)
			{
				minPoint.X = bottomLeft.X;
			}
			if (minPoint.X > bottomRight.X)
			{
				minPoint.X = bottomRight.X;
			}
			if (minPoint.Y > topLeft.Y)
			{
				minPoint.Y = topLeft.Y;
			}
			if (minPoint.Y > topRight.Y)
			{
				minPoint.Y = topRight.Y;
			}
			if (minPoint.Y > bottomLeft.Y)
			{
				minPoint.Y = bottomLeft.Y;
			}
			if (minPoint.Y > bottomRight.Y)
			{
				minPoint.Y = bottomRight.Y;
			}
			return Position;
		}

		/// <summary>
		/// Rotates the selection by the signed angle between the start vector and the current
		/// pointer vector, both measured from the pivot. For example, going from (10,0) to (0,10)
		/// gives +90°. Each item's new angle is its own startAngle plus this delta, truncated to an
		/// int.
		/// </summary>
		private void TRotazione_DragDelta(object sender, DragDeltaEventArgs e)
		{
			Vector currentVector = System.Windows.Point.Subtract(Mouse.GetPosition((UIElement)Parent), centerPoint);
			Manager.Modified = true;
			Manager.LastIDFinalize = -100;
			double deltaAngle = Vector.AngleBetween(startVector, currentVector);
			SetFristElement();
			foreach (ZentazoElement item in Manager.SelectedElement)
			{
				// TextPathDorso and TextPathTitle items are never rotated.
				if (item.TypeElement != ZentazoElementType.TextPathDorso && item.TypeElement != ZentazoElementType.TextPathTitle)
				{
					item.Effect = null;
					int newAngle = (int)(deltaAngle + item.startAngle);
					// Angolo is the value TestTaglioMargini prints. It is set on this element, so
					// after the loop it holds the last processed item's angle.
					Angolo = newAngle;
					// A zero-duration animation from the current Angle to newAngle applies the
					// angle at once through the Angle property.
					Storyboard storyboard = new Storyboard();
					DoubleAnimation doubleAnimation = new DoubleAnimation();
					doubleAnimation.Duration = TimeSpan.FromSeconds(0.0);
					doubleAnimation.From = item.Angle;
					doubleAnimation.To = newAngle;
					Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("Angle"));
					storyboard.Children.Add(doubleAnimation);
					item.BeginStoryboard(storyboard);
					if (ElementManager.BoxFotoUnLock && item.GetSegnaposto() != null)
					{
						item.GetSegnaposto().ShowExternalBorder(Visibility.Collapsed);
					}
				}
			}
			ShowInfo(true);
		}

		/// <summary>
		/// Captures the pivot, which is the grid's RenderTransformOrigin scaled to its size, in
		/// parent coordinates. It also captures the vector from that pivot to the pointer;
		/// TRotazione_DragDelta measures every later angle against this vector.
		/// </summary>
		private void TRotazione_DragStarted(object sender, DragStartedEventArgs e)
		{
			centerPoint = TranslatePoint(new System.Windows.Point(grid.Width * grid.RenderTransformOrigin.X, grid.Height * grid.RenderTransformOrigin.Y), (UIElement)Parent);
			startPoint = Mouse.GetPosition((UIElement)Parent);
			startVector = System.Windows.Point.Subtract(startPoint, centerPoint);
			SetFristElement();
			foreach (ZentazoElement item in Manager.SelectedElement)
			{
				// TextPathDorso items still get an undo entry and a startAngle here, even though
				// the delta handler skips them.
				if (item.TypeElement != ZentazoElementType.TextPathTitle)
				{
					item.CreaUnDo(ActionType.Rotation);
					item.DropShadowEffect = item.Effect;
					item.startAngle = item.Angle;
				}
			}
			ShowInfo(true);
		}

		/// <summary>
		/// Resizes every selected element from one corner. v = 1 moves the top edge, v = 0 the
		/// bottom, h = 1 the right edge and h = 0 the left. Any return inside the loop also skips
		/// the remaining items, ShowInfo, the modified flags and e.Handled.
		/// </summary>
		private void ResizeThumb(DragDeltaEventArgs e, int v, int h)
		{
			if (LockElement || TypeElement == ZentazoElementType.TextPathTitle)
			{
				return;
			}
			bool canResize = true;
			// An Inner layout lock blocks resizing unless the box is unlocked and a segnaposto
			// exists. When blocked and Manager.Pocket is false, the selection's segnaposti are
			// detached instead.
			if (LockLayout == LockType.Inner && (!ElementManager.BoxFotoUnLock || GetSegnaposto() == null))
			{
				canResize = false;
			}
			if (canResize)
			{
				Effect = null;
				SetFristElement();
				foreach (ZentazoElement item in Manager.SelectedElement)
				{
					if (item.TypeElement == ZentazoElementType.TextPathDorso || item.TypeElement == ZentazoElementType.TextPathTitle)
					{
						continue;
					}
					if (item.TypeElement == ZentazoElementType.TextPathInfo)
					{
						// A TextPathInfo element keeps the proportions of its minimum size.
						item.ratio = item.grid.MinWidth / item.grid.MinHeight;
					}
					if (ElementManager.NoRatio || (ElementManager.BoxFotoUnLock && GetSegnaposto() != null))
					{
						ElementoImage.Stretch = Stretch.Fill;
					}
					else
					{
						ElementoImage.Stretch = Stretch.Uniform;
					}
					double angleRad = item.Angle;
					angleRad = angleRad * Math.PI / 180.0;
					// An element with a non-empty NomeLink cannot be resized. A message is shown
					// and the whole method returns.
					if (item.NomeLink != null && item.NomeLink != "")
					{
						MessageBox.Show("Con l'effetto applicato è possibile solo spostare l'immagine.\nPer ridimensionare l'immagine eliminare l'effetto");
						return;
					}
					else
					{
						item.TaglioMargini = TypeTaglio.None;
						double deltaHeight;
						double deltaWidth;
						double offsetX;
						double offsetY;
						System.Windows.Point checkPoint = default(System.Windows.Point);
						// The case key joins v and h, for example v = 1 and h = 0 gives "10".
						switch (v.ToString() + h)
						{
							case "00":
								{
									// Dragging down by 10 gives deltaHeight -10, and Height -=
									// deltaHeight grows the element by 10. Shrinking is clamped to
									// the room above MinHeight. For example, with ActualHeight 100
									// and MinHeight 20, even a delta of 200 shrinks by only 80.
									deltaHeight = Math.Min(0.0 - e.VerticalChange, item.grid.ActualHeight - item.grid.MinHeight);
									deltaWidth = Math.Min(e.HorizontalChange, item.grid.ActualWidth - item.grid.MinWidth);
									// With a locked ratio and no unlocked segnaposto, the width
									// change follows the height change, and the horizontal drag is
									// ignored.
									if (item.ratio != 0.0 && !ElementManager.NoRatio && (!ElementManager.BoxFotoUnLock || GetSegnaposto() == null))
									{
										deltaWidth = deltaHeight * item.ratio;
									}
									// At angle 0 both offsets are 0, so only the bottom edge
									// moves. At other angles, terms scaled by
									// RenderTransformOrigin shift Position because the rotation
									// pivot moves with the size.
									offsetY = item.grid.RenderTransformOrigin.Y * deltaHeight * (1.0 - Math.Cos(0.0 - angleRad));
									offsetX = deltaHeight * item.grid.RenderTransformOrigin.Y * Math.Sin(0.0 - angleRad);
									if (item.TypeElement == ZentazoElementType.Text)
									{
										// For Text elements the shifted corner must stay inside
										// Manager.AreaInner; otherwise the resize stops.
										checkPoint = new System.Windows.Point(item.Position.X - offsetX, item.Position.Y + offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X - offsetX, item.Position.Y + offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X, item.Position.Y + (item.grid.Height - deltaHeight))))
									{
										return;
									}
									item.grid.Height -= deltaHeight;
									// At angle 0 this gives offsetX = deltaWidth and offsetY = 0,
									// so the left edge moves by the same amount the width shrinks.
									offsetY = deltaWidth * Math.Sin(angleRad) - item.grid.RenderTransformOrigin.X * deltaWidth * Math.Sin(angleRad);
									offsetX = deltaWidth * Math.Cos(angleRad) + item.grid.RenderTransformOrigin.X * deltaWidth * (1.0 - Math.Cos(angleRad));
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X + (item.grid.Width - deltaWidth), item.Position.Y)))
									{
										return;
									}
									item.grid.Width -= deltaWidth;
									break;
								}
							case "01":
								{
									// Bottom-right: a positive horizontal drag grows the width,
									// and at angle 0 the width offsets are 0, so Position stays
									// put.
									deltaHeight = Math.Min(0.0 - e.VerticalChange, item.grid.ActualHeight - item.grid.MinHeight);
									deltaWidth = Math.Min(0.0 - e.HorizontalChange, item.grid.ActualWidth - item.grid.MinWidth);
									if (item.ratio != 0.0 && !ElementManager.NoRatio && (!ElementManager.BoxFotoUnLock || GetSegnaposto() == null))
									{
										deltaWidth = deltaHeight * item.ratio;
									}
									offsetY = item.grid.RenderTransformOrigin.Y * deltaHeight * (1.0 - Math.Cos(0.0 - angleRad));
									offsetX = deltaHeight * item.grid.RenderTransformOrigin.Y * Math.Sin(0.0 - angleRad);
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X - offsetX, item.Position.Y + offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X - offsetX, item.Position.Y + offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X, item.Position.Y + (item.grid.Height - deltaHeight))))
									{
										return;
									}
									item.grid.Height -= deltaHeight;
									offsetY = item.grid.RenderTransformOrigin.X * deltaWidth * Math.Sin(angleRad);
									offsetX = deltaWidth * item.grid.RenderTransformOrigin.X * (1.0 - Math.Cos(angleRad));
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y - offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y - offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X + (item.grid.Width - deltaWidth), item.Position.Y)))
									{
										return;
									}
									item.grid.Width -= deltaWidth;
									break;
								}
							case "10":
								{
									// Top-left: dragging down shrinks the height. At angle 0,
									// offsetY equals deltaHeight, so the top edge follows the
									// pointer.
									deltaHeight = Math.Min(e.VerticalChange, item.grid.ActualHeight - item.grid.MinHeight);
									deltaWidth = Math.Min(e.HorizontalChange, item.grid.ActualWidth - item.grid.MinWidth);
									if (item.ratio != 0.0 && !ElementManager.NoRatio && (!ElementManager.BoxFotoUnLock || GetSegnaposto() == null))
									{
										deltaWidth = deltaHeight * item.ratio;
									}
									offsetY = deltaHeight * Math.Cos(0.0 - angleRad) + item.grid.RenderTransformOrigin.Y * deltaHeight * (1.0 - Math.Cos(0.0 - angleRad));
									offsetX = deltaHeight * Math.Sin(0.0 - angleRad) - item.grid.RenderTransformOrigin.Y * deltaHeight * Math.Sin(0.0 - angleRad);
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X, item.Position.Y + (item.grid.Height - deltaHeight))))
									{
										return;
									}
									item.grid.Height -= deltaHeight;
									offsetY = deltaWidth * Math.Sin(angleRad) - item.grid.RenderTransformOrigin.X * deltaWidth * Math.Sin(angleRad);
									offsetX = deltaWidth * Math.Cos(angleRad) + item.grid.RenderTransformOrigin.X * deltaWidth * (1.0 - Math.Cos(angleRad));
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X + (item.grid.Width - deltaWidth), item.Position.Y)))
									{
										return;
									}
									item.grid.Width -= deltaWidth;
									break;
								}
							case "11":
								{
									// Top-right: this combines the top-edge height step of "10"
									// with the right-edge width step of "01".
									deltaWidth = Math.Min(0.0 - e.HorizontalChange, item.grid.ActualWidth - item.grid.MinWidth);
									deltaHeight = Math.Min(e.VerticalChange, item.grid.ActualHeight - item.grid.MinHeight);
									if (item.ratio != 0.0 && !ElementManager.NoRatio && (!ElementManager.BoxFotoUnLock || GetSegnaposto() == null))
									{
										deltaWidth = deltaHeight * item.ratio;
									}
									offsetY = deltaHeight * Math.Cos(0.0 - angleRad) + item.grid.RenderTransformOrigin.Y * deltaHeight * (1.0 - Math.Cos(0.0 - angleRad));
									offsetX = deltaHeight * Math.Sin(0.0 - angleRad) - item.grid.RenderTransformOrigin.Y * deltaHeight * Math.Sin(0.0 - angleRad);
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y + offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X, item.Position.Y + (item.grid.Height - deltaHeight))))
									{
										return;
									}
									item.grid.Height -= deltaHeight;
									offsetY = item.grid.RenderTransformOrigin.X * deltaWidth * Math.Sin(angleRad);
									offsetX = deltaWidth * item.grid.RenderTransformOrigin.X * (1.0 - Math.Cos(angleRad));
									if (item.TypeElement == ZentazoElementType.Text)
									{
										checkPoint = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y - offsetY);
										if (!Manager.AreaInner.Contains(checkPoint))
										{
											return;
										}
									}
									item.Position = new System.Windows.Point(item.Position.X + offsetX, item.Position.Y - offsetY);
									if (item.TypeElement == ZentazoElementType.Text && !Manager.AreaInner.Contains(new System.Windows.Point(item.Position.X + (item.grid.Width - deltaWidth), item.Position.Y)))
									{
										return;
									}
									item.grid.Width -= deltaWidth;
									break;
								}
						}
						item.Modified = true;
						// Border thickness is rescaled from borderThick as a percentage of the new
						// grid size. For example, Left 5 on a width of 200 gives 10.
						item.BorderThick = new Thickness(0.0);
						item.BorderThick = new Thickness(item.borderThick.Left * item.grid.Width / 100.0, item.borderThick.Top * item.grid.Height / 100.0, item.borderThick.Right * item.grid.Width / 100.0, item.borderThick.Bottom * item.grid.Height / 100.0);
						// The frame, the text and the segnaposto are kept at the new content size,
						// and the segnaposto also follows Position.
						item.CorniceUp.Width = Utility.DimSafe(item.WidthContent);
						item.CorniceUp.Height = Utility.DimSafe(item.HeightContent);
						if (item.ElementoTesto != null)
						{
							item.ElementoTesto.Width = Utility.DimSafe(item.WidthContent);
							item.ElementoTesto.Height = Utility.DimSafe(item.HeightContent);
						}
						if (ElementManager.BoxFotoUnLock && item.GetSegnaposto() != null)
						{
							item.GetSegnaposto().Position = item.Position;
							item.GetSegnaposto().Width = Utility.DimSafe(item.WidthContent);
							item.GetSegnaposto().Height = Utility.DimSafe(item.HeightContent);
						}
					}
				}
				ShowInfo(true);
				Manager.LastIDFinalize = -100;
				Manager.Modified = true;
			}
			else if (!Manager.Pocket)
			{
				SetFristElement();
				foreach (ZentazoElement element in Manager.SelectedElement)
				{
					element.StaccaSegnaPosto();
				}
			}
			e.Handled = true;
		}

		/// <summary>
		/// Restores the stored aspect ratio along one axis. Vertical derives the width from the
		/// height, for example height 200 × ratio 1.5 gives width 300. Otherwise the height is
		/// width / ratio. A ratio of 0 leaves the grid unchanged.
		/// </summary>
		public void ArrangeElement(bool Vertical)
		{
			if (Vertical)
			{
				if (ratio != 0.0)
				{
					grid.Width = Utility.DimSafe(grid.Height * ratio);
				}
			}
			else if (ratio != 0.0)
			{
				grid.Height = Utility.DimSafe(grid.Width / ratio);
			}
		}

		/// <summary>
		/// Records an undo step of the given kind for this element. It does nothing when there is
		/// no Manager or no UnRedoManager, so callers need not check.
		/// </summary>
		public void CreaUnDo(ActionType Action)
		{
			if (Manager != null && Manager.UnRedoManager != null)
			{
				ChangeRepresentationObject what = Manager.UnRedoManager.MakeChangeRepresentationObject(this, Action);
				Manager.UnRedoManager.InsertObjectforUndoRedo(what);
			}
		}
	}
}
