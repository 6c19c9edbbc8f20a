/*
 * Holds one layout element's data as settable auto-properties: a type, a XAML string, X and Y
 * position, width, Rotate, Rapporto and an IsUnderBack flag, with no behaviour or validation of
 * its own.
 */
namespace CalroBex.LayoutElement
{
    using System;

    /// <summary>
    /// A new instance leaves Type and Xaml null, every double at zero and IsUnderBack false until
    /// callers set them.
    /// </summary>
    public class LYElement
    {
        // Methods
        public LYElement()
        {
        }


        // Properties
        public ILYType Type
        {
            get;
            set;
        }

        public string Xaml
        {
            get;
            set;
        }

        public double Rapporto
        {
            get;
            set;
        }

        public double X
        {
            get;
            set;
        }

        public double Y
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }

        public double Rotate
        {
            get;
            set;
        }

        public bool IsUnderBack
        {
            get;
            set;
        }
    }
}
