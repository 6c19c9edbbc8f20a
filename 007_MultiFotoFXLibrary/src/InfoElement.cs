/*
 * Groups a photo's type, position, size, rotation and an attached object into one value.
 */
using System.Windows;

namespace MultiFotoFXLibrary
{
    public struct InfoElement
    {
        public System.Type type;
        public System.Windows.Point posizione;
        public int wFoto;
        public int hFoto;
        public double rotazione;
        public object objType;
    }//Fine strInfoElement
}
