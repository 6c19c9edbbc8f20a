/*
 * Pairs a DragInfoType kind (Tipo) with an untyped object list (Info) describing a drag; both
 * remain settable.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GarbeRel
{
    public class DragInfoEventArgs
    {
        public DragInfoType Tipo { get; set; }

        public List<object> Info { get; set; }

        public DragInfoEventArgs(DragInfoType Tipo, List<object> Info)
        {
            this.Tipo = Tipo;
            this.Info = Info;
        }
    }
}
