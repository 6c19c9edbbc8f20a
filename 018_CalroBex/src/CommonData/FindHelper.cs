using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;


namespace CommonData
{
    /// <summary>
    /// An object that contains utility methods for searching a visual tree.
    /// </summary>
    public static class FindHelper
    {
        /// <summary>
        /// Dopo aver trovato un elemento figlio cerca un elemento DependencyObject T tra i suoi parent
        /// Given a child of the visual tree, this method will attempt to search to the
        /// highest level of the tree (root node) to find the first object
        /// which meets the generic type requirement of the method
        ///
        /// Once the first instance of the object is found, it is returned
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public static T TryFindParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            // first, get the immediate parent so we can start looking up the visual tree
            DependencyObject parentObject = child.GetParentObject();

            // verify we have an actual Visual or Visual3D instance to work with
            if (parentObject == null)
            {
                // Reaching the root without finding a T returns null rather than throwing.
                return null;
            }

            T parent = parentObject as T; // try to cast the immediate parent to the specified type

            if (parent != null)
            {
                return parent; // if the cast succeeded, return it
            }
            // Each step moves one level up, so the recursion depth is at most the depth of the
            // tree.
            return TryFindParent<T>(parentObject); // otherwise continue the search from the parent
        }


        /// <summary>
        /// This method is an alternative to WPF's
        /// <see cref="VisualTreeHelper.GetParent"/> method, which also
        /// supports content elements. Do note, that for content elements,
        /// this method falls back to the logical tree of the element!
        /// </summary>
        /// <param name="child">The item to be processed.</param>
        /// <returns>The submitted item's parent, if available. Otherwise null.</returns>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            // A null child returns null, and that is what ends the upward search in TryFindParent.
            if (child == null)
                return null;
            //handle content elements separately
            var contentElement = child as ContentElement;
            if (contentElement != null)
            {
                // For a content element the content parent is tried first, then the logical parent
                // of a FrameworkContentElement; any other content element with no content parent
                // gives null.
                var parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                    return parent;

                var fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }
            //also try searching for parent in framework elements (such as DockPanel, etc)
            var frameworkElement = child as FrameworkElement;
            if (frameworkElement != null)
            {
                // The logical parent is preferred; elements created by a template have no logical
                // parent, so they fall through to the visual parent.
                var parent = frameworkElement.Parent;
                if (parent != null)
                    return parent;
            }
            //if it's not a ContentElement/FrameworkElement, rely on VisualTreeHelper
            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Questo metodo serve per trovare un oggetto all'interno del VisualTree
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source) where T : DependencyObject
        {
            // Find the child
            if (source != null)
            {
                // Depth-first, parent before children: a match is yielded before its descendants,
                // and the search continues inside matches, so nested matches are returned too.
                foreach (DependencyObject child in source.GetChildObjects())
                {
                    // Return the child as we find it
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Next, recurse through it
                    foreach (T descendant in FindChildren<T>(child))
                    {
                        yield return descendant;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// Given a DependencyObject, this method will do its best
        /// to return all childrenDependencyObjects by first checking
        /// if the item is a logical element, then a visual element.
        ///
        /// Note: To find elements which are part of a control's template,
        /// you need to use the VisualTreeHelper class directly.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent)
        {
            if (parent == null) yield break;
            // Framework and content elements are walked through the logical tree only, so parts
            // created by a control template are not reached from them.
            if (parent is ContentElement || parent is FrameworkElement)
            {
                //use the logical tree for content / framework elements
                foreach (object obj in LogicalTreeHelper.GetChildren(parent))
                {
                    var depObj = obj as DependencyObject;
                    // Logical children that are not DependencyObjects, such as plain strings, are
                    // skipped.
                    if (depObj != null) yield return (DependencyObject)obj;
                }
            }
            else
            {
                //use the visual tree per default
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    yield return VisualTreeHelper.GetChild(parent, i);
                }
            }
        }

        /// <summary>
        /// Hit-tests at a point relative to reference and returns the hit element if it is a T,
        /// otherwise its nearest T ancestor; returns null when nothing is hit.
        /// </summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point)
       where T : DependencyObject
        {
            DependencyObject element = reference.InputHitTest(point)
                                           as DependencyObject;
            if (element == null) return null;
            else if (element is T) return (T)element;
            else return TryFindParent<T>(element);
        }
    }
}
