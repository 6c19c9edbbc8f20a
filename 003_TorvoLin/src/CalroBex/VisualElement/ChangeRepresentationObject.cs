/*
 * Plain data holder that pairs an action with a UI element's position, width, height and the
 * element itself.
 */
using System.Windows;

namespace CalroBex.VisualElement
{
    public class ChangeRepresentationObject
    {
        public ActionType Action;
        public Point Margin;
        public double Width;
        public double height;
        public FrameworkElement UiElement;
    }
}
