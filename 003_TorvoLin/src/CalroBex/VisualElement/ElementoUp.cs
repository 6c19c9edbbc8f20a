/*
 * A Label implementing ElementoBase with four settable flags; ToString appends ", ElementoBase" to
 * the Label's own text.
 */
using System;
using System.Windows.Controls;

namespace CalroBex.VisualElement
{
    public class ElementoUp : Label, ElementoBase
    {
        public Boolean isSelect { get; set; }
        public Boolean isModified { get; set; }
        public Boolean isEdit { get; set; }
        public Boolean isBorder { get; set; }

        public override String ToString()
        {
            return base.ToString() + ", ElementoBase";
        }
    }
}
