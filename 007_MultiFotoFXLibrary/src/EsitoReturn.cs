/*
 * Carries the result of an effect: a status code, a message and the built canvas. The canvas is
 * kept only as a XAML string. Setting MyCanvas serializes it, and each read of MyCanvas parses
 * that string into a new Canvas and freezes the effects on its Border children and on Images
 * inside StackPanel and Grid children.
 */
using FxTool.DataModel;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace MultiFotoFXLibrary
{
    public class EsitoReturn
    {
        private string canvasXAML;

        public string CanvasXAML
        {
            get { return canvasXAML; }
        }

        /// <summary>
        /// Each get returns a new, separate object tree, so changes made to a returned canvas are
        /// not stored; unset XAML gives null.
        /// </summary>
        public Canvas MyCanvas
        {
            get
            {
                Canvas cnOut = DeserializeCanvas(canvasXAML);
                if (cnOut == null)
                    return null;
                for (int i = 0; i < cnOut.Children.Count; i++)
                {
                    if (cnOut.Children[i] is StackPanel)
                    {
                        StackPanel spActual = (StackPanel)cnOut.Children[i];
                        for (int k = 0; k < spActual.Children.Count; k++)
                        {
                            // Every child of a StackPanel is cast to Grid, so any other child type
                            // throws InvalidCastException.
                            Grid gdActual = (Grid)spActual.Children[k];
                            for (int j = 0; j < gdActual.Children.Count; j++)
                            {
                                if (gdActual.Children[j] is Image)
                                {
                                    Image imgActual = (Image)gdActual.Children[j];
                                    if (imgActual != null)
                                        if (imgActual.Effect != null)
                                            if (imgActual.Effect.CanFreeze)
                                                imgActual.Effect.Freeze();
                                }
                            }
                        }
                    }
                    else if (cnOut.Children[i] is Border)
                    {
                        Border borderActual = (Border)cnOut.Children[i];
                        if (borderActual != null)
                            if (borderActual.Effect != null)
                                if (borderActual.Effect.CanFreeze)
                                    borderActual.Effect.Freeze();
                    }
                }
                return cnOut;
            }
            set
            {
                // A null canvas is ignored, leaving any earlier XAML in place.
                if (value == null)
                    return;
                canvasXAML = XamlWriter.Save(value);
            }
        }

        /// <summary>
        /// Effect methods use -1 for a missing or empty list and -2 for a count outside the allowed
        /// range; a successful build leaves 0.
        /// </summary>
        public Int32 iEsito { get; set; }
        public string sEsito { get; set; }

        public EsitoReturn()
        {
        }

        /// <summary>
        /// The XAML is read as UTF-8 bytes; a root element that is not a Canvas makes the cast
        /// throw.
        /// </summary>
        public Canvas DeserializeCanvas(string xaml)
        {
            if (string.IsNullOrEmpty(xaml))
                return null;
            Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(xaml);
            Canvas tutor = null;
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                tutor = (Canvas)XamlReader.Load(stream);
                stream.Close();
                stream.Dispose();
            }
            return tutor;
        }
    }
}
