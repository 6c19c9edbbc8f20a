/*
 * A tree node for a category hierarchy meant for data binding. Each node holds a name, a path
 * string, a link to its parent and an observable list of children. Its selection and expansion
 * state raise change notifications through the inherited OnPropertyChanged, and selecting a node
 * also expands it. The parent link and the child list are set separately: a node built with a
 * parent is not in that parent's SubCategories until a caller adds it.
 */
using System;
using System.Collections.ObjectModel;

namespace TorvoLin.ViewModel
{
    public class GraficheCategory : ViewModelBase
    {
        /// <summary>
        /// Created once and exposed read-only, so bindings on SubCategories keep the same
        /// collection. Children are added to it or removed from it, never swapped for a new list.
        /// </summary>
        private readonly ObservableCollection<GraficheCategory> subCategories = new ObservableCollection<GraficheCategory>();
        private string categoryName = string.Empty;
        private GraficheCategory parentCategory;
        private string categoryPath = string.Empty;

        public ObservableCollection<GraficheCategory> SubCategories { get { return this.subCategories; } }

        public string CategoryName { get { return categoryName; } set { this.categoryName = value; } }
        public string CategoryPath { get { return categoryPath; } set { this.categoryPath = value; } }

        public GraficheCategory ParentCategory { get { return this.parentCategory; } set { this.parentCategory = value; } }

        public GraficheCategory(string categoryName) : this(categoryName, null)
        {
        }

        /// <summary>
        ///  Creates a new category with the specified name and parent category. This should be used internally (and recursively) only since
        ///  it doesn't hook up the new category to the parent.
        /// </summary>
        public GraficheCategory(string categoryName, GraficheCategory parentCategory)
        {
            this.categoryName = categoryName;
            this.parentCategory = parentCategory;
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Any assignment, true or false, expands a collapsed node and never collapses one,
                // so selection always leaves the node expanded.
                if (false == IsExpanded)
                    IsExpanded = true;

                OnPropertyChanged("IsSelected");
            }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                try
                {
                    // Skipping equal values means setting the current state again raises no
                    // notification.
                    if (_isExpanded != value)
                    {
                        _isExpanded = value;
                        OnPropertyChanged("IsExpanded");
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by PropertyChanged handlers are traced and swallowed here;
                    // by then _isExpanded already holds the new value.
                    System.Diagnostics.Trace.TraceError("Errore IsExpanded: "+Environment.NewLine+ex.Message+Environment.NewLine+ex.StackTrace);
                }
            }
        }

        /// <summary>
        ///	Just display the assigned name of this category.
        /// </summary>
        /// <returns>The simple name of this category.</returns>
        public override string ToString()
        {
            return "Category: " + categoryName;
        }
    }
}
