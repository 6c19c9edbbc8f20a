// Stand-in for IRibbonControl of the absent RibbonControlsLibrary assembly: the marker interface of
// the controls that sit in a ribbon (the program's groupbutton implements it; no member is used).
namespace Microsoft.Windows.Controls.Ribbon
{
    public interface IRibbonControl
    {
    }
}
