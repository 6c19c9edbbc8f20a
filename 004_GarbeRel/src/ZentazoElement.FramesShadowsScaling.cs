/*
 * Handles a photo element's frame, shadow and blur, and changes its size and position on a Canvas:
 * it can scale it, resize it, or fit it into a rectangle. It also caches rotated copies of the
 * source image on disk. Frame thickness, shadow size and the canvas position are all worked out
 * from WidthContent and HeightContent. Sizes reach the visual tree through a fixed path: Content
 * is a Grid, its first child is a Grid, that Grid's first child is a Border, and the Border holds
 * a Grid. The effect and frame methods toggle: calling one while its item is shown removes the
 * item.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media.Animation;
using CommonData;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using System.Xml.Schema;
using FolderBrowser;
using System.Diagnostics;
using System.Windows.Media.TextFormatting;
namespace GarbeRel
{
	/// <summary>
	/// Logica di interazione per Element.xaml
	/// </summary>
	public partial class ZentazoElement : System.Windows.Controls.UserControl
	{
		#region Metodi pubblici
		/// <summary>
		/// Shows or hides the frame of the given Tipologia, kept in CorniceUp.Tag. Thickness values
		/// are percentages of the larger content side. For example, Left 5 on a 400x300 element
		/// gives 5*400/100 = 20.
		/// </summary>
		public void CreaCornice(Thickness borderThickness, CornerRadius CornerRadius, System.Windows.Media.Brush BorderBrush, CorniciType Type, string Tipologia)
		{
			// On first use the tag is seeded with the requested type, so the comparison below
			// treats the call as a toggle of that type.
			if (CorniceUp.Tag==null)
			{
				CorniceUp.Tag = Tipologia;
			}
			// Same type as shown means toggle. A different type always makes the frame visible and
			// restyles it for the new type.
			if (CorniceUp.Tag.ToString() == Tipologia)
			{
				if (CorniceUp.Visibility == Visibility.Collapsed)
				{
					CorniceUp.Visibility = Visibility.Visible;
				}
				else
				{
					// Hiding returns at once, so the styling and the Manager flags below are left
					// unchanged.
					CorniceUp.Visibility = Visibility.Collapsed;
					return;
				}
			}
			else
			{
				CorniceUp.Visibility = Visibility.Visible;
			}
			CorniceUp.Tag = Tipologia;
			// The larger of width and height is the base for the percentages.
			double dimContent = WidthContent>HeightContent ? WidthContent : HeightContent;
			Thickness newbordo =new Thickness(borderThickness.Left * dimContent / 100,borderThickness.Top * dimContent / 100, borderThickness.Right * dimContent / 100,borderThickness.Bottom * dimContent / 100);
			CorniceUp.getInnerFirst().Effect = new System.Windows.Media.Effects.DropShadowEffect( ) { Color = Colors.DimGray };
			CorniceUp.getInnerFirst().BorderBrush = BorderBrush;
			CorniceUp.getInnerFirst().BorderThickness = newbordo;
			CorniceUp.getFirst().CornerRadius = CornerRadius;
			CorniceUp.getInnerFirst().Background = new SolidColorBrush( ) { Color = Colors.Transparent };
			CorniceUp.getInnerSecond().Background = new SolidColorBrush( ) { Color = Colors.Transparent };
			// Both outer lines are divided by ZoomFactor. For example, a ZoomFactor of 2 gives a
			// thickness of 0.5.
			CorniceUp.getFirst().BorderThickness = new Thickness(1.000 / Manager.ZoomFactor);
			CorniceUp.getInnerSecond().BorderThickness = new Thickness(1.000 / Manager.ZoomFactor);
			// Marks the document as changed and sets LastIDFinalize to -100, as the other toggles
			// here do.
			Manager.Modified = true;
			Manager.LastIDFinalize = -100;
		}
		
		/// <summary>
		/// Sets an absolute frame thickness and brush and sizes the frame to the content.
		/// Visibility and CorniceAttiva follow from whether any side is thicker than zero.
		/// </summary>
		public void CreaBordo(Thickness borderThickness, CornerRadius CornerRadius, System.Windows.Media.Brush BorderBrush)
		{
			CorniceUp.Width= CommonData.Utility.DimSafe(this.WidthContent);
			CorniceUp.Height = CommonData.Utility.DimSafe(this.HeightContent);
			CorniceUp.getInnerFirst().BorderThickness = borderThickness;
			CorniceUp.getInnerFirst().BorderBrush = BorderBrush;
			// A thickness of zero on all four sides collapses the frame and clears CorniceAttiva.
			if (CorniceUp.getInnerFirst().BorderThickness.Left + CorniceUp.getInnerFirst().BorderThickness.Top + CorniceUp.getInnerFirst().BorderThickness.Right + CorniceUp.getInnerFirst().BorderThickness.Bottom > 0)
			{
				CorniceUp.Visibility = Visibility.Visible;
				CorniceAttiva = true;
			}
			else
			{
				CorniceUp.Visibility = Visibility.Collapsed;
				CorniceAttiva = false;
			}
			Manager.Modified = true;
			Manager.LastIDFinalize = -100;
		}
		
		/// <summary>
		/// Gives this element the source's frame thickness, brush, visibility and active flag. The
		/// frame size comes from this element's own content size. Manager.Modified is not set here.
		/// </summary>
		public void CopiaBordo(ZentazoElement source)
		{
			CorniceUp.Width = CommonData.Utility.DimSafe(this.WidthContent);
			CorniceUp.Height = CommonData.Utility.DimSafe(this.HeightContent);
			CorniceUp.getInnerFirst().BorderThickness = source.CorniceUp.getInnerFirst().BorderThickness;
			CorniceUp.getInnerFirst().BorderBrush = source.CorniceUp.getInnerFirst().BorderBrush;
			CorniceUp.Visibility = source.CorniceUp.Visibility;
			this.CorniceAttiva = source.CorniceAttiva;
		}
		
		/// <summary>
		/// The effect goes on TextPathInfo, not on the element itself.
		/// </summary>
		public void ApplicaEffettoTextpath(System.Windows.Media.Effects.Effect eff) 
		{
			TextPathInfo.Effect = eff;
		}
		
		/// <summary>
		/// Toggles a drop shadow on the element. Any existing Effect, of whatever kind, is removed
		/// instead of replaced. Blur and depth are divided by ZoomFactor. For example, BlurRadius
		/// 10 at ZoomFactor 2 becomes 5.
		/// </summary>
		public void CreaOmbra(double BlurRadius, System.Windows.Media.Color Colore, double ShadowDepth, Active attiva, bool all)
		{
			if (Effect == null)
			{
				Effect = new System.Windows.Media.Effects.DropShadowEffect( ) { BlurRadius = BlurRadius / Manager.ZoomFactor, Color = Colore, ShadowDepth = ShadowDepth / Manager.ZoomFactor };
				EffettoAttivo = true;
			}
			else
			{
				EffettoAttivo = false;
				Effect = null;
			}
			Manager.Modified = true;
			Manager.LastIDFinalize = -100;
		}
		
		/// <summary>
		/// Same toggle as the overload above, but it also sets the shadow's opacity.
		/// </summary>
		public void CreaOmbra(double BlurRadius, System.Windows.Media.Color Colore, double ShadowDepth, double Opacity, Active attiva, bool all)
		{
			if (Effect == null)
			{
				Effect = new System.Windows.Media.Effects.DropShadowEffect( ) { Opacity = Opacity, BlurRadius = BlurRadius/Manager.ZoomFactor, Color = Colore, ShadowDepth = ShadowDepth/Manager.ZoomFactor };
				EffettoAttivo = true;
			}
			else
			{
				EffettoAttivo=false;
				Effect = null;
			}
			Manager.Modified = true;
			Manager.LastIDFinalize = -100;
		}
		
		/// <summary>
		/// Toggles a blur on the parent of ElementoImage, which must be a FrameworkElement.
		/// EffettoAttivo is the same flag the shadow toggles use.
		/// </summary>
		public void CreaSfocatura(double BlurRadius, Active attiva, bool all)
		{
			if (((FrameworkElement)ElementoImage.Parent).Effect == null)
			{
				((FrameworkElement)ElementoImage.Parent).Effect = new System.Windows.Media.Effects.BlurEffect( ) { Radius = (BlurRadius / Manager.ZoomFactor)};
				EffettoAttivo=true;
			}
			else
			{
				EffettoAttivo=false;
				((FrameworkElement)ElementoImage.Parent).Effect = null;
			}
			Manager.Modified =true;
			Manager.LastIDFinalize = -100;
		}
		
		/// <summary>
		/// Scales the element by the factor scale. This covers font sizes, content size, frame
		/// thickness, the shown rectangle, drop-shadow size and canvas position. The new position
		/// is OffSet plus the old position times scale.
		/// </summary>
		public void ScalaElemento(double scale, Point OffSet , bool refresh, double zoom)
		{
			Trace.TraceInformation("Dati scale scale:" + scale.ToString() +" offset:" +OffSet.ToString() + " zoom per testo" + zoom.ToString() );
			// A scale of exactly 1 changes nothing.
			if (scale == 1) return;
			var eles=CommonData.ExtractHelper.ExtractAllElement<TextElement>(this);
			// If zoom were 0, the font formula below would compute 0/0 and give NaN.
			if (zoom==0)
			{
				zoom=1;
			}
			foreach (var t in eles)
			{
				// An element is scaled only if its parent is not a TextElement or its font size
				// differs from its parent's.
				if (!(t.Parent is TextElement) || ((TextElement)t.Parent).FontSize != t.FontSize)
				{
					// zoom cancels out, so the new size is FontSize*scale. For example, 12 with
					// zoom 2 and scale 1.5 gives 24 / (2/1.5) = 18.
					var newsize =t.FontSize * zoom;
					var weightscale = (zoom / scale);
					newsize /= weightscale;
					t.FontSize = newsize;

				}
			}
			
			Grid gidx;
			Trace.TraceInformation("rectCrop prima" +rectCrop.ToString());
			Trace.TraceInformation("rectCrop dopo" + rectCrop.ToString());
			Trace.TraceInformation("Dim content prima" +WidthContent.ToString() + ";" + HeightContent.ToString() );
			WidthContent = WidthContent * scale;
			HeightContent = HeightContent * scale;
			Trace.TraceInformation("Dim content dopo" +WidthContent.ToString() + ";" + HeightContent.ToString() );
			// The casts follow the fixed tree path and throw if the layout differs.
			gidx = (Grid)((Grid)Content).Children[0];
			Trace.TraceInformation("Dim gidx prima" + gidx.Width.ToString() + ";" +gidx.Height.ToString() );
			gidx.Width = Utility.DimSafe(WidthContent);
			gidx.Height =Utility.DimSafe(HeightContent);
			gidx.ClipToBounds = true;
			Trace.TraceInformation("Dim gidx dopo" + gidx.Width.ToString() + ";" +gidx.Height.ToString() );
			var border = (Border)gidx.Children[0];
			var borderContainer =(Grid)border.Child;
			foreach (var e in borderContainer.Children)
			{
				if (e is BordoCornice){
					var thick = ((BordoCornice)e).getInnerFirst().BorderThickness;
					
					// For example, a side of 4 with scale 1.5 becomes 6.
					thick = new Thickness(thick.Left*scale, thick.Top*scale, thick.Right*scale, thick.Bottom*scale);
					((BordoCornice)e).getInnerFirst().BorderThickness = thick;		
					((BordoCornice)e).Width = Utility.DimSafe(WidthContent);
					((BordoCornice)e).Height =Utility.DimSafe(HeightContent);
				}
				
				if (e is RichTextBox){
					((RichTextBox)e).Width =Utility.DimSafe(WidthContent);
					((RichTextBox)e).Height =Utility.DimSafe(HeightContent);
				}
			}
			Trace.TraceInformation("rect show prima" + XPxShow.ToString() + ";" + YPxShow.ToString() + ";" + WidthPxShow.ToString() + ";" + HeightPxShow.ToString() );
			// The shown rectangle is scaled by the same factor as the content.
			XPxShow = XPxShow * scale;
			YPxShow = YPxShow * scale;
			WidthPxShow = WidthPxShow * scale;
			HeightPxShow = HeightPxShow * scale;
			Trace.TraceInformation("rect show dopo" +XPxShow.ToString() + ";" + YPxShow.ToString() + ";" + WidthPxShow.ToString() + ";" + HeightPxShow.ToString() );
			// Only a DropShadowEffect on the element is scaled. A blur on the image's parent keeps
			// its radius.
			if (Effect is System.Windows.Media.Effects.DropShadowEffect)
			{
				((System.Windows.Media.Effects.DropShadowEffect)this.Effect).ShadowDepth *= scale;
				((System.Windows.Media.Effects.DropShadowEffect)this.Effect).BlurRadius *= scale;
			}
			Trace.TraceInformation("position prima" + Canvas.GetLeft(this).ToString() +";" + Canvas.GetTop(this).ToString());
			// For example, Left 100 with scale 2 and OffSet.X 10 gives 210.
			Canvas.SetLeft(this, OffSet.X + Canvas.GetLeft(this)*scale);
			Canvas.SetTop(this, OffSet.Y + Canvas.GetTop(this)*scale);
			
			// Measure and Arrange lay the element out at its new size right away.
			Measure(Utility.SizeSafe(WidthContent, HeightContent));
			Arrange(new Rect(0, 0,WidthContent, HeightContent ));
			Trace.TraceInformation("position prima" + Canvas.GetLeft(this).ToString() +";" + Canvas.GetTop(this).ToString());
			// refresh decides whether DirtySource(false) runs after scaling.
			if (refresh)
				DirtySource(false);
		}
		
		/// <summary>
		/// Sets an absolute content size and canvas position. Unlike ScalaElemento, it leaves
		/// fonts, frame thickness, effects and the shown rectangle as they are.
		/// </summary>
		public void ResizeElemento(Size dim, Point pos)
		{
			WidthContent = dim.Width;
			HeightContent = dim.Height;

			Grid gidx;
			gidx = (Grid)((Grid)Content).Children[0];
			gidx.Width = Utility.DimSafe(WidthContent);
			gidx.Height =Utility.DimSafe(HeightContent);
			
			// MinHeight is lowered to the new height so it cannot keep the grid taller than the
			// content. MinWidth is not changed.
			if (gidx.MinHeight > HeightContent) {
				gidx.MinHeight = CommonData.Utility.DimSafe(HeightContent);
			}
			gidx.ClipToBounds = true;
			var border = (Border)gidx.Children[0];
			var borderContainer =(Grid)border.Child;
			foreach (var e in borderContainer.Children)
			{
				
				if (e is RichTextBox){
					((RichTextBox)e).Width =Utility.DimSafe(WidthContent);
					((RichTextBox)e).Height =Utility.DimSafe(HeightContent);
				}
			}
			
			Canvas.SetLeft(this, pos.X );
			Canvas.SetTop(this, pos.Y );
			Measure(Utility.SizeSafe(WidthContent, HeightContent));
			Arrange(new Rect(0, 0,WidthContent, HeightContent ));
		}
		
		/// <summary>
		/// Fits the image's real pixel size into rect less Margin, keeping the aspect ratio, then
		/// centres it in rect.
		/// </summary>
		public void DrawInRectElemento(Rect rect , double Margin)
		{
			Size dimOriginal = CommonData.Utility.SizeSafe(WidthPxReali,HeightPxReali) ;
			// If the real size is unknown, it is read from the file and stored. A read failure is
			// rethrown as an ArgumentException with the original message only.
			if (dimOriginal.Height == 0 || dimOriginal.Width ==0)
			{
				try {
					dimOriginal = FolderBrowser.ImageHelper.GetDimensions(this.PathSource,IdClipArt);
					WidthPxReali = dimOriginal.Width;
					HeightPxReali = dimOriginal.Height;
				}
				catch (Exception exc)
				{
					throw new ArgumentException(exc.Message);
				};
			
			}
			
			// Margin is subtracted once from the full width and once from the full height, not
			// once per side.
			double? ratio1 = (rect.Width- Margin)/dimOriginal.Width;
			double? ratio2 = (rect.Height- Margin)/dimOriginal.Height;
			
			var x = (ratio1 ?? ratio2).Value;
			// The smaller ratio wins. For example, 800x600 into 410x210 with Margin 10 gives
			// ratios 0.5 and 0.333, so the size becomes 266.7x200.
			x=Math.Min(x, (ratio2 ?? ratio1).Value);
			
			var newDim = CommonData.Utility.SizeSafe(dimOriginal.Width * x, dimOriginal.Height * x );
			
			WidthContent = newDim.Width;
			HeightContent = newDim.Height;
			
			Grid gidx;
			gidx = (Grid)((Grid)Content).Children[0];
			gidx.Width =Utility.DimSafe(WidthContent);
			gidx.Height =Utility.DimSafe(HeightContent);
			if (gidx.MinHeight > HeightContent) {
				gidx.MinHeight = CommonData.Utility.DimSafe(HeightContent);
			}
			gidx.ClipToBounds = true;
			var border = (Border)gidx.Children[0];
			var borderContainer =(Grid)border.Child;
			foreach (var e in borderContainer.Children)
			{
				if (e is RichTextBox){
					((RichTextBox)e).Width = Utility.DimSafe(WidthContent);
					((RichTextBox)e).Height = Utility.DimSafe(HeightContent);
				}
			}

			// Centring example: rect.X + (410 - 266.7)/2 adds 71.65 to the left edge.
			Canvas.SetLeft(this, rect.X + (rect.Width - WidthContent)/2 );
			Canvas.SetTop(this, rect.Y + (rect.Height - HeightContent)/2 );


		}
		#endregion

		#region Metodi privati
		
		/// <summary>
		/// Replaces PathSource with a rotated copy of the image cached on disk. Nothing happens for
		/// Rotate0.
		/// </summary>
		private void RotateSource()
		{
			if (rotation == System.Windows.Media.Imaging.Rotation.Rotate0) return;
			if (ElementManager.PathRotated == null) ElementManager.PathRotated="";
			
			// The cache folder is PathRotated if set, otherwise a Rotated subfolder of an existing
			// PathActiveOrdine, otherwise a fixed temp folder.
			if (ElementManager.PathRotated == "") {
				if (ElementManager.PathActiveOrdine == null) ElementManager.PathActiveOrdine ="";
				if (ElementManager.PathActiveOrdine != "" && System.IO.Directory.Exists(ElementManager.PathActiveOrdine))  {
					ElementManager.PathRotated = System.IO.Path.Combine(ElementManager.PathActiveOrdine,"Rotated");

				}
			}
			if (ElementManager.PathRotated == "") {
				ElementManager.PathRotated = "C:\\temp\\"+("Rotated");
			}
			
			if (!System.IO.Directory.Exists(ElementManager.PathRotated))  {
				System.IO.Directory.CreateDirectory(ElementManager.PathRotated);
			}			
			
			// The name is the source file name plus a code from its full path plus ".tmp" plus the
			// rotation name, so each rotation of a file gets its own cache file.
			string ftmp = System.IO.Path.Combine(ElementManager.PathRotated,System.IO.Path.GetFileNameWithoutExtension(this.PathSource) + "_" + System.IO.Path.GetFullPath(this.PathSource).ToLowerInvariant().GetHashCode().ToString("X8") + ".tmp" +  rotation.ToString() );
			
			// A cached rotation is reused without loading or rotating the image.
			if (System.IO.File.Exists(ftmp))
			{
				PathSource = ftmp;
				return ;
			}			
			using (System.Drawing.Image sourceImg = System.Drawing.Image.FromFile(PathSource))
			{
				// The file is saved as JPEG unless its extension is png, gif, tif or tiff. The
				// extension check ignores case.
				System.Drawing.Imaging.ImageFormat formato = System.Drawing.Imaging.ImageFormat.Jpeg;
				if (System.IO.Path.GetExtension(this.PathSource).ToLower() == ".png")
				{
					formato =  System.Drawing.Imaging.ImageFormat.Png;
				}
				if (System.IO.Path.GetExtension(this.PathSource).ToLower() == ".gif")
				{
					formato =  System.Drawing.Imaging.ImageFormat.Gif;
				}
				if (System.IO.Path.GetExtension(this.PathSource).ToLower() == ".tif")
				{
					formato =  System.Drawing.Imaging.ImageFormat.Tiff;
				}
				if (System.IO.Path.GetExtension(this.PathSource).ToLower() == ".tiff")
				{
					formato =  System.Drawing.Imaging.ImageFormat.Tiff;
				}
				if (rotation == System.Windows.Media.Imaging.Rotation.Rotate90)
				{
					sourceImg.RotateFlip( System.Drawing.RotateFlipType.Rotate90FlipNone );
				}
				if (rotation == System.Windows.Media.Imaging.Rotation.Rotate180)
				{
					sourceImg.RotateFlip( System.Drawing.RotateFlipType.Rotate180FlipNone );
				}
				
				if (rotation == System.Windows.Media.Imaging.Rotation.Rotate270)
				{
					sourceImg.RotateFlip( System.Drawing.RotateFlipType.Rotate270FlipNone );
				}
				// PathSource points at the cache file before the save writes it.
				PathSource = ftmp;
				sourceImg.Save(PathSource, formato);
				sourceImg.Dispose();
			}
		}
		
		/// <summary>
		/// Writes the path, real size, shown rectangle, canvas position, content size and ratio to
		/// Trace as one multi-line entry.
		/// </summary>
		private void logme(string msg)
		{
			string s = msg + Environment.NewLine;
			s += "\t - " + this.PathSource + Environment.NewLine;
			s += "\t - " + "DimReali :" + this.WidthPxReali.ToString()+ ";" + this.HeightPxReali.ToString() + Environment.NewLine;
			s += "\t - " + "DiminLay :" + this.XPxShow.ToString() + ";" + XPxShow.ToString() + " - " + WidthPxShow.ToString() + ";" + HeightPxShow.ToString() + Environment.NewLine;
			s += "\t - " + "PosObj :" + Canvas.GetLeft(this).ToString()+ ";" + Canvas.GetTop(this).ToString()+ Environment.NewLine;
			s += "\t - " + "DimObj :" + WidthContent.ToString() + ";" + HeightContent.ToString() + Environment.NewLine;
			s += "\t - " + "Ratio :" + this.ratio.ToString() + Environment.NewLine;
			Trace.TraceInformation(s);
			
		}
		
		/// <summary>
		/// Negative values leave MinHeight or MinWidth untouched, but the content size is always
		/// set from DimSafe of the value.
		/// </summary>
		public void ImpostaHW(double w, double h)
		{
			if (h>=0){
				grid.MinHeight =CommonData.Utility.DimSafe(h);
			}
			if (w>=0){
				grid.MinWidth =CommonData.Utility.DimSafe(w);
			}
			this.HeightContent = CommonData.Utility.DimSafe(h);
			this.WidthContent = CommonData.Utility.DimSafe(w);
		}
		
		/// <summary>
		/// Returns the first child of Datario's WrapPanel that is a ucDatario, ucMonthHorizontal or
		/// ucMonthVertical. It returns null if Datario is null or not visible, or if no such child
		/// is found.
		/// </summary>
		public IDatario GetDatario()
		{
			if (Datario == null) {
				return null;
			}
			if (!Datario.IsVisible) return null;
			foreach (var child in ((WrapPanel)Datario.Content).Children)
			{
				if (child is ucDatario) return (ucDatario)child;
				if (child is ucMonthHorizontal) return (ucMonthHorizontal)child;
				if (child is ucMonthVertical) return (ucMonthVertical)child;
			}
			return null;
		}
		
		/// <summary>
		/// Sets IsMultiFoto when the source is an existing file ending exactly in ".png" with a
		/// ".tmb" file of the same name beside it. The flag is never cleared here.
		/// </summary>
		private void verificaIaMultifoto()
		{
			
			if (!IsMultiFoto &&
			    this.PathSource !="" &&
			    File.Exists(this.PathSource) &&
			    System.IO.Path.GetExtension(this.PathSource) == ".png" &&
			    File.Exists(System.IO.Path.ChangeExtension(this.PathSource,".tmb")))
			{
				
				IsMultiFoto = true;
			}
		}
		
		#endregion

		/// <summary>
		/// Rebuilds the text path from testo and tema, keeping TextPathInfo's current stroke
		/// thickness and type.
		/// </summary>
		public void setAnnodatario(string testo, int tema, int type)
		{
			InitTextPath(testo, TextPathInfo.StrokeThickness, tema, TextPathInfo.Type);
		}
	}

}
