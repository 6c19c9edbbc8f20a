/*
 * Records edits to elements on a Canvas and reverses or reapplies them using two stacks of
 * ChangeRepresentationObject snapshots. Callers record each edit through InsertObjectforUndoRedo,
 * which empties the redo stack. Undo pops an entry, puts the element back, removes it or restores
 * its geometry, and pushes a matching entry onto the redo stack. Redo does the reverse and pushes
 * a fresh snapshot back onto the undo stack. Container must be set before any undo or redo that
 * adds or removes elements. EnableDisableUndoRedoFeature signals that the stacks changed, and
 * UnReDoAdd and UnReDoRemove report each element's PathSource as it goes onto or off the canvas.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.ComponentModel;


namespace GarbeRel
{
    /// <summary>
    /// Members that UnReDo implements; the interface is internal, so only the assembly sees it.
    /// </summary>
    internal interface IUndoRedo
    {
        void Undo(int level);
        void Redo(int level);
        void InsertObjectforUndoRedo(ChangeRepresentationObject dataobject);
    }

    public class UnReDo :IUndoRedo
    {
        #region Primary Property
        private Canvas _Container;
        /// <summary>
        /// Entries that Undo consumes; the top is the most recently recorded or redone edit.
        /// </summary>
        private Stack<ChangeRepresentationObject> _UndoActionsCollection = new Stack<ChangeRepresentationObject>();
        /// <summary>
        /// Entries that Redo consumes; only Undo fills it, through RedoPushInUnDo, and each
        /// InsertObjectforUndoRedo or clearUnRedo empties it.
        /// </summary>
        private Stack<ChangeRepresentationObject> _RedoActionsCollection = new Stack<ChangeRepresentationObject>();

        /// <summary>
        /// Canvas whose Children the Delete and Insert cases add to and remove from; while it is
        /// null those cases throw and the empty catch in Undo or Redo stops the run.
        /// </summary>
        public Canvas Container
        {
            get { return _Container; }
            set { _Container = value; }
        }
        /// <summary>
        /// Raised with a null sender and null arguments after the stacks change, so listeners can
        /// reread IsUndoPossible and IsRedoPossible.
        /// </summary>
        public event EventHandler EnableDisableUndoRedoFeature;

        public delegate void DropExecuteDelegate(DragInfoEventArgs e);
        /// <summary>
        /// UnReDoAdd fires when an element goes back onto the canvas and UnReDoRemove when one is
        /// taken off; each passes DragInfoType.Foto and a list holding one two-item string array,
        /// both items the element's PathSource.
        /// </summary>
        public event DropExecuteDelegate UnReDoAdd;
        public event DropExecuteDelegate UnReDoRemove;
        #endregion



        /// <summary>
        /// Reverses up to level recorded edits, newest first; a level of zero or less changes
        /// nothing but still raises EnableDisableUndoRedoFeature.
        /// </summary>
        public void Undo(int level)
        {
            try
            {
                for (int i = 1; i <= level; i++)
                {
                    // Running out of entries returns from inside the try, so on this path
                    // EnableDisableUndoRedoFeature is not raised; for example, level 3 with 2
                    // entries undoes both and returns without the event.
                    if (_UndoActionsCollection.Count == 0)
                        return;


                    // The entry leaves the stack before anything can throw, so an exception later
                    // in this step drops it from both stacks.
                    ChangeRepresentationObject UndoStruct = _UndoActionsCollection.Pop();
                    // Snapshot of the element's state before this undo; it becomes the redo entry
                    // for Move, Resize and Rotation.
                    ChangeRepresentationObject RedoStruct = new ChangeRepresentationObject();
                    // The casts run before the type checks below, so an entry whose element is not
                    // a ZentazoElement throws here and the empty catch ends the whole undo.
                    RedoStruct.Position = ((ZentazoElement)UndoStruct.UiElement).Position;
                    RedoStruct.Angle = ((ZentazoElement)UndoStruct.UiElement).Angle;
                    RedoStruct.NomeSegnaPosto = ((ZentazoElement)UndoStruct.UiElement).NomeSegnaposto;
                    // The popped entry takes the element's current placeholder name, so for Insert
                    // the redo entry keeps it even though the name is cleared below; Redo's Insert
                    // case puts it back.
                    UndoStruct.NomeSegnaPosto = ((ZentazoElement)UndoStruct.UiElement).NomeSegnaposto;
                    RedoStruct.Width = ((ZentazoElement)UndoStruct.UiElement).WidthContent;
                    RedoStruct.Height = ((ZentazoElement)UndoStruct.UiElement).HeightContent;
                    RedoStruct.UiElement = UndoStruct.UiElement;

                    switch (UndoStruct.Action)
                    {
                        case ActionType.Delete:
                            // Undoing a delete only re-adds the element; its stored position, size
                            // and angle are not written back.
                            Container.Children.Add(UndoStruct.UiElement);
                            if (UndoStruct.UiElement is ZentazoElement && UnReDoAdd != null)
                                UnReDoAdd(new DragInfoEventArgs(DragInfoType.Foto, new List<object>() { new string[] { ((ZentazoElement)UndoStruct.UiElement).PathSource, ((ZentazoElement)UndoStruct.UiElement).PathSource } }));
                            // The redo entry is a copy of the popped entry, still marked Delete,
                            // so Redo removes the element again.
                            RedoPushInUnDo(UndoStruct);
                            continue;

                        case ActionType.Move:
                        case ActionType.Resize:
                        case ActionType.Rotation:
                            // The redo entry holds the state from before this undo, so a later
                            // Redo returns the element to where it was.
                            RedoStruct.Action = UndoStruct.Action;
                            RedoPushInUnDo(RedoStruct);
                            if (UndoStruct.UiElement is ZentazoElement)
                            {
                                ((ZentazoElement)UndoStruct.UiElement).Position = UndoStruct.Position;
                                // RuotaElement receives the difference between the stored angle
                                // and the current one; a stored 30 with a current 75 gives -45.
                                double angle = UndoStruct.Angle - ((ZentazoElement)UndoStruct.UiElement).Angle;
                                ((ZentazoElement)UndoStruct.UiElement).RuotaElement(angle);
                                ((ZentazoElement)UndoStruct.UiElement).WidthContent = UndoStruct.Width;
                                ((ZentazoElement)UndoStruct.UiElement).HeightContent = UndoStruct.Height;
                            }
                            continue;

                        case ActionType.Insert:
                            if (UndoStruct.UiElement is ZentazoElement)
                            {
                                ((ZentazoElement)UndoStruct.UiElement).IsSelected = false;
                                ((ZentazoElement)UndoStruct.UiElement).NomeSegnaposto = "";
                            }
                            Container.Children.Remove(UndoStruct.UiElement);
                            if (UndoStruct.UiElement is ZentazoElement && UnReDoRemove != null)
                                UnReDoRemove(new DragInfoEventArgs(DragInfoType.Foto, new List<object>() { new string[] { ((ZentazoElement)UndoStruct.UiElement).PathSource, ((ZentazoElement)UndoStruct.UiElement).PathSource } }));
                            RedoPushInUnDo(UndoStruct);
                            continue;
                        // Any other action value is dropped, and nothing goes onto the redo stack.
                        default:
                            continue;
                    }
                }
            }
            catch { }

            // Also reached after an exception, because the empty catch falls through to here.
            if (EnableDisableUndoRedoFeature != null)
                EnableDisableUndoRedoFeature(null, null);
        }

        /// <summary>
        /// Reapplies up to level undone edits, most recently undone first; as in Undo, running out
        /// of entries returns before the event is raised.
        /// </summary>
        public void Redo(int level)
        {
            try
            {
                for (int i = 1; i <= level; i++)
                {
                    if (_RedoActionsCollection.Count == 0)
                        return;

                    ChangeRepresentationObject Datastruct = _RedoActionsCollection.Pop();
                    // Snapshot of the element before it changes; it is pushed onto the undo stack
                    // at the end, so a later Undo can reverse this redo.
                    ChangeRepresentationObject RedoStruct = MakeChangeRepresentationObject(Datastruct.UiElement, Datastruct.Action);
                    switch (Datastruct.Action)
                    {
                        case ActionType.Delete:
                            if (Datastruct.UiElement is ZentazoElement)
                            {
                                ((ZentazoElement)Datastruct.UiElement).IsSelected = false;
                                ((ZentazoElement)Datastruct.UiElement).NomeSegnaposto = "";
                            }
                            // Redoing a delete follows the same steps as undoing an insert:
                            // deselect, clear the name, take the element off the canvas, then
                            // raise UnReDoRemove.
                            Container.Children.Remove(Datastruct.UiElement);
                            if (Datastruct.UiElement is ZentazoElement && UnReDoRemove != null)
                                UnReDoRemove(new DragInfoEventArgs(DragInfoType.Foto, new List<object>() { new string[] { ((ZentazoElement)Datastruct.UiElement).PathSource, ((ZentazoElement)Datastruct.UiElement).PathSource } }));
                            break;

                        case ActionType.Insert:
                            // The name restored below is the one Undo copied into the entry before
                            // it cleared it, so the element gets its placeholder back.
                            Container.Children.Add(Datastruct.UiElement);
                            // The cast here has no type check, so a non-ZentazoElement entry
                            // throws and the empty catch ends the redo.
                            if (Datastruct.NomeSegnaPosto != null && Datastruct.NomeSegnaPosto != "")
                            {
                                ((ZentazoElement)Datastruct.UiElement).NomeSegnaposto = Datastruct.NomeSegnaPosto;
                                ((ZentazoElement)Datastruct.UiElement).AdattaSegnaPostoInner();
                            }
                            // Unlike the checks elsewhere, this raises UnReDoAdd without testing
                            // the element type.
                            if(UnReDoAdd != null)
                                UnReDoAdd(new DragInfoEventArgs(DragInfoType.Foto, new List<object>() { new string[] { ((ZentazoElement)Datastruct.UiElement).PathSource, ((ZentazoElement)Datastruct.UiElement).PathSource } }));
                            break;

                        case ActionType.Move:
                        case ActionType.Resize:
                        case ActionType.Rotation:
                            if (Datastruct.UiElement is ZentazoElement)
                            {
                                ((ZentazoElement)Datastruct.UiElement).Position = Datastruct.Position;
                                double angle = Datastruct.Angle - ((ZentazoElement)Datastruct.UiElement).Angle;
                                ((ZentazoElement)Datastruct.UiElement).RuotaElement(angle);
                                ((ZentazoElement)Datastruct.UiElement).WidthContent = Datastruct.Width;
                                ((ZentazoElement)Datastruct.UiElement).HeightContent = Datastruct.Height;
                            }
                            break;
                    }
                    // Pushed directly rather than through InsertObjectforUndoRedo, so the
                    // remaining redo entries survive; every popped entry, even one whose action
                    // has no case, gets an undo entry.
                    _UndoActionsCollection.Push(RedoStruct);
                }
            }
            catch { }

            if (EnableDisableUndoRedoFeature != null)
                EnableDisableUndoRedoFeature(null, null);
        }

        /// <summary>
        /// Records a new edit and clears the redo stack, so edits undone before it can no longer be
        /// redone; the entry object is stored as given.
        /// </summary>
        public void InsertObjectforUndoRedo(ChangeRepresentationObject dataobject)
        {
            _UndoActionsCollection.Push(dataobject);
            _RedoActionsCollection.Clear();
            if (EnableDisableUndoRedoFeature != null)
                EnableDisableUndoRedoFeature(null, null);
        }

        /// <summary>
        /// Captures the element's current position, content size, angle and placeholder name
        /// together with the given action; other element types keep default values for those
        /// fields.
        /// </summary>
        public ChangeRepresentationObject MakeChangeRepresentationObject(FrameworkElement UIelement, ActionType action)
        {
            ChangeRepresentationObject dataobject = new ChangeRepresentationObject();
            dataobject.Action = action;
            if (UIelement is ZentazoElement)
            {
                dataobject.Position = ((ZentazoElement)UIelement).Position;
                dataobject.Width = ((ZentazoElement)UIelement).WidthContent;
                dataobject.Height = ((ZentazoElement)UIelement).HeightContent;
                dataobject.Angle = ((ZentazoElement)UIelement).Angle;
                dataobject.NomeSegnaPosto = ((ZentazoElement)UIelement).NomeSegnaposto;                
            }
            dataobject.UiElement = UIelement;

            return dataobject;
        }

        /// <summary>
        /// Empties both stacks, so IsUndoPossible and IsRedoPossible both turn false.
        /// </summary>
        public void clearUnRedo()
        {
            _UndoActionsCollection.Clear();
            _RedoActionsCollection.Clear();
            if (EnableDisableUndoRedoFeature != null)
                EnableDisableUndoRedoFeature(null, null);
        }

        /// <summary>
        /// Pushes a field-by-field copy, so the redo entry is a separate object from the argument,
        /// while UiElement still refers to the same element.
        /// </summary>
        public void RedoPushInUnDo(ChangeRepresentationObject UndoStruct)
        {
            ChangeRepresentationObject Datastruct = new ChangeRepresentationObject();
            Datastruct.Position = UndoStruct.Position;
            Datastruct.Angle = UndoStruct.Angle;
            Datastruct.NomeSegnaPosto = UndoStruct.NomeSegnaPosto;
            Datastruct.Height = UndoStruct.Height;
            Datastruct.Width = UndoStruct.Width;
            Datastruct.UiElement = UndoStruct.UiElement;
            Datastruct.Action = UndoStruct.Action;

            _RedoActionsCollection.Push(Datastruct);
        }

        /// <summary>
        /// True while at least one edit is waiting for Undo.
        /// </summary>
        public bool IsUndoPossible
        {
            get
            {
                if (_UndoActionsCollection.Count != 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True while at least one undone edit is waiting for Redo.
        /// </summary>
        public bool IsRedoPossible
        {
            get
            {
                if (_RedoActionsCollection.Count != 0)
                    return true;

                return false;
            }
        }

    }

    /// <summary>
    /// Classe per la gestione dell'undo/redo
    /// </summary>
    public class ChangeRepresentationObject
    {
        /// <summary>
        /// Chooses which case Undo and Redo run for this entry.
        /// </summary>
        public ActionType Action;
        /// <summary>
        /// Position, content Width and Height, and Angle are the element's values when the entry
        /// was made; Undo and Redo write them back for Move, Resize and Rotation.
        /// </summary>
        public Point Position;
        public double Width;
        public double Height;
        public double Angle;
        /// <summary>
        /// Placeholder name; Redo's Insert case restores it only when it is neither null nor empty.
        /// </summary>
        public string NomeSegnaPosto;
        /// <summary>
        /// The element itself; every entry for it points to the same instance, so restoring changes
        /// that element in place.
        /// </summary>
        public FrameworkElement UiElement;
    }
}
