/*
 * Wraps one DependencyObject so ILinqTree queries can walk the WPF visual tree. Children and the
 * parent are read through VisualTreeHelper on each call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Markup;
using System.Windows.Media;

namespace LinqToVisualTree
{
	public class VisualTreeAdapter : ILinqTree<DependencyObject>
	{
		private DependencyObject _item;
		public VisualTreeAdapter(DependencyObject item)
		{
			_item = item;
		}

        #region ILinqTree Members

        /// <summary>
        /// Children are yielded lazily by index. The count is read once when enumeration starts.
        /// </summary>
        public IEnumerable<DependencyObject> Children()
        {
            int count = VisualTreeHelper.GetChildrenCount(_item);            
			for (int i = 0; i < count; i++)
            yield return VisualTreeHelper.GetChild(_item, i);
        }

		public DependencyObject Parent
		{
			get
			{
				return VisualTreeHelper.GetParent(_item);
			}
		}

        #endregion

    }
}
