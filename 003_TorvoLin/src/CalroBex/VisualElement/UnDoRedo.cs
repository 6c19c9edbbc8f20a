/*
 * Records undo snapshots of canvas elements: an element's position, its size and the kind of
 * change are put into a ChangeRepresentationObject, which is then pushed on a stack. The three
 * Make methods only build the record. Nothing is kept until the caller passes it to
 * InsertObjectforUndoRedo, so each snapshot must be built and then inserted.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalroBex.VisualElement
{
    /// <summary>
    /// Undo history of the editing canvas: each insert, move or resize is recorded before it
    /// happens, with the element's position and size at that moment.
    /// </summary>
    public class UnDoRedo
    {
        /// <summary>
        /// The stack keeps the most recently inserted record on top.
        /// </summary>
        private Stack<ChangeRepresentationObject> _UndoActionsCollection = new Stack<ChangeRepresentationObject>();

        public void InsertObjectforUndoRedo(ChangeRepresentationObject dataobject)
        {
            _UndoActionsCollection.Push(dataobject);
        }

        public ChangeRepresentationObject MakeChangeRepresentationObjectForInsert(FrameworkElement UIelement)
        {
            // The position comes from the Canvas.Left and Canvas.Top attached properties. If they
            // were never set, or Width and Height were not set explicitly, WPF reports NaN and the
            // record stores NaN.
            return new ChangeRepresentationObject() { Action = ActionType.Insert, Margin = new Point(Canvas.GetLeft(UIelement), Canvas.GetTop(UIelement)), Width = UIelement.Width, height = UIelement.Height, UiElement = UIelement };
        }

        public ChangeRepresentationObject MakeChangeRepresentationObjectForMove(Point pos, FrameworkElement UIelement)
        {
            // Only the position comes from the caller (pos). The size is read from the element as
            // it is now.
            return new ChangeRepresentationObject() { Action = ActionType.Move, Margin = pos, Width = UIelement.Width, height = UIelement.Height, UiElement = UIelement };
        }

        public ChangeRepresentationObject MakeChangeRepresentationObjectForResize(Point margin, double width, double height, FrameworkElement UIelement)
        {
            // Every value comes from the caller, so the size and position must be read before the
            // resize is applied.
            return new ChangeRepresentationObject() { Action = ActionType.Resize, Margin = margin, Width = width, height = height, UiElement = UIelement };
        }
    }
}
