/*
 * Builds a rotating 3D model of a printed page inside a Viewport3D. Show3DPreview clears the
 * previous scene, makes a thin box from six quads built by Faccia, and textures its front with a
 * bitmap from Fronte. Fronte draws the background and the photo in page units, then renders them
 * at no more than 1024 pixels on the longest side. The box is lit, framed by a perspective camera
 * and swung about its vertical axis by an endless animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace TorvoLin.Composer
{
    /// <summary>
    /// 3D preview of a photo print on a panel: a box as wide and high as the page (sizeall), thin
    /// in depth, whose front shows the page background (borderBrush, white when null) with the
    /// photo drawn in the rectangle sizein (masked by opacitymask when given); the box turns
    /// slowly left and right.
    /// </summary>
    public class ucPreview3D : UserControl
    {
        private readonly Viewport3D viewport = new Viewport3D();

        public ucPreview3D()
        {
            Background = Brushes.Transparent;
            Content = viewport;
        }

        public void Show3DPreview(BitmapSource source, Size sizeall, Rect sizein, Brush borderBrush, Image opacitymask)
        {
            viewport.Children.Clear();
            if (sizeall.Width <= 0 || sizeall.Height <= 0)
                return;

            // The box is measured in page widths: width is 1 and height is the page's aspect
            // ratio. A 2000×3000 page gives w = 1, h = 1.5 and depth d = 0.04 × min(1, 1.5) =
            // 0.04.
            double w = 1.0;
            double h = sizeall.Height / sizeall.Width;
            double d = 0.04 * Math.Min(w, h);
            Brush lati = borderBrush ?? Brushes.White;

            Model3DGroup box = new Model3DGroup();
            // Each face runs u then v so that u × v points out of the box: front +z, back −z,
            // right +x, left −x, top +y, bottom −y. No face has a back material, so each quad is
            // drawn only from the side its cross product points to.
            box.Children.Add(Faccia(new Point3D(-w / 2, -h / 2, d / 2), new Vector3D(w, 0, 0), new Vector3D(0, h, 0), new DiffuseMaterial(Fronte(source, sizeall, sizein, lati, opacitymask))));
            box.Children.Add(Faccia(new Point3D(w / 2, -h / 2, -d / 2), new Vector3D(-w, 0, 0), new Vector3D(0, h, 0), new DiffuseMaterial(Brushes.Gray)));
            box.Children.Add(Faccia(new Point3D(w / 2, -h / 2, d / 2), new Vector3D(0, 0, -d), new Vector3D(0, h, 0), new DiffuseMaterial(lati)));
            box.Children.Add(Faccia(new Point3D(-w / 2, -h / 2, -d / 2), new Vector3D(0, 0, d), new Vector3D(0, h, 0), new DiffuseMaterial(lati)));
            box.Children.Add(Faccia(new Point3D(-w / 2, h / 2, d / 2), new Vector3D(w, 0, 0), new Vector3D(0, 0, -d), new DiffuseMaterial(lati)));
            box.Children.Add(Faccia(new Point3D(-w / 2, -h / 2, -d / 2), new Vector3D(w, 0, 0), new Vector3D(0, 0, d), new DiffuseMaterial(lati)));

            AxisAngleRotation3D rotazione = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0);
            box.Transform = new RotateTransform3D(rotazione);

            Model3DGroup scena = new Model3DGroup();
            scena.Children.Add(new AmbientLight(Color.FromRgb(90, 90, 90)));
            scena.Children.Add(new DirectionalLight(Colors.White, new Vector3D(-0.3, -0.3, -1)));
            scena.Children.Add(box);
            viewport.Children.Add(new ModelVisual3D { Content = scena });

            // The camera sits on the z axis facing the origin with a 45° horizontal field. For the
            // 2000×3000 page, distanza = 1.5 × 1.6 + 0.04 = 2.44. At the front face, 2.42 away,
            // the view spans about 2 × 2.42 × tan 22.5° ≈ 2.0 units across the 1-wide page.
            double distanza = Math.Max(w, h) * 1.6 + d;
            viewport.Camera = new PerspectiveCamera(new Point3D(0, 0, distanza), new Vector3D(0, 0, -1), new Vector3D(0, 1, 0), 45);

            DoubleAnimation giro = new DoubleAnimation(-25, 25, new Duration(TimeSpan.FromSeconds(4)))
            {
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            };
            rotazione.BeginAnimation(AxisAngleRotation3D.AngleProperty, giro);
        }

        /// <summary>The page as a picture: background, then the photo in its rectangle.</summary>
        private static Brush Fronte(BitmapSource source, Size sizeall, Rect sizein, Brush sfondo, Image opacitymask)
        {
            // The bitmap's longest side is capped at 1024 pixels, and smaller pages keep scale 1.
            // For 2000×3000, scala = 1024/3000 ≈ 0.341, giving 682×1024 pixels. Math.Max(1, …)
            // keeps a tiny page from asking for a zero-sized bitmap.
            double scala = Math.Min(1.0, 1024.0 / Math.Max(sizeall.Width, sizeall.Height));
            int pw = Math.Max(1, (int)(sizeall.Width * scala));
            int ph = Math.Max(1, (int)(sizeall.Height * scala));
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                dc.PushTransform(new ScaleTransform(scala, scala));
                dc.DrawRectangle(sfondo, null, new Rect(sizeall));
                if (source != null && !sizein.IsEmpty)
                {
                    // The mask is stretched over exactly the photo rectangle, so its transparency
                    // cuts the photo's outline. It is pushed and popped under the same test, which
                    // keeps the push/pop stack balanced for the final Pop of the scale.
                    if (opacitymask != null && opacitymask.Source != null)
                        dc.PushOpacityMask(new ImageBrush(opacitymask.Source) { Viewport = sizein, ViewportUnits = BrushMappingMode.Absolute });
                    dc.DrawImage(source, sizein);
                    if (opacitymask != null && opacitymask.Source != null)
                        dc.Pop();
                }
                dc.Pop();
            }
            RenderTargetBitmap rtb = new RenderTargetBitmap(pw, ph, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(dv);
            rtb.Freeze();
            return new ImageBrush(rtb);
        }

        /// <summary>A rectangle from origin spanning u and v, with the texture laid top-left at origin+v.</summary>
        private static GeometryModel3D Faccia(Point3D origine, Vector3D u, Vector3D v, Material materiale)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions.Add(origine);
            mesh.Positions.Add(origine + u);
            mesh.Positions.Add(origine + u + v);
            mesh.Positions.Add(origine + v);
            // Texture y grows downward while v goes upward. So origin takes the bottom-left (0,1)
            // and origin + v the top-left (0,0), which keeps the page upright rather than mirrored
            // top to bottom.
            mesh.TextureCoordinates.Add(new Point(0, 1));
            mesh.TextureCoordinates.Add(new Point(1, 1));
            mesh.TextureCoordinates.Add(new Point(1, 0));
            mesh.TextureCoordinates.Add(new Point(0, 0));
            mesh.TriangleIndices.Add(0); mesh.TriangleIndices.Add(1); mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(0); mesh.TriangleIndices.Add(2); mesh.TriangleIndices.Add(3);
            return new GeometryModel3D(mesh, materiale);
        }
    }
}
