/*
 * Tree node view model for a clip-art category: each node holds a name, a path, a parent link,
 * plain flags and counters, and an observable list of child nodes. Only IsSelected and IsExpanded
 * raise change notifications, so a tree view can bind selection and expansion two-way. The other
 * properties are plain fields, and bindings will not see later changes to them.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace TorvoLin.ViewModel
{
    public class ClipArtCategory : ViewModelBase
    {
        bool isFotoAction = false;
        public bool IsFotoAction
        {
            get { return isFotoAction; }
            set { isFotoAction = value; }
        }

        ClipArtCategory parentCategory;
        bool isEncrypt = false;
        bool isFraseFamosa = false;
        int numGrafiche = 0;
        bool _isSelected;
        bool _isExpanded;

        #region Proprieta
        /// <summary>
        /// Read-only reference to a readonly collection: callers add and remove children on it but
        /// cannot replace it. Adding a child here does not set that child's ParentCategory; the
        /// parent link comes only from the constructor or the ParentCategory setter.
        /// </summary>
        public ObservableCollection<ClipArtCategory> SubCategories
        {
            get { return subCategories; }
        }

        public string CategoryName
        {
            get
            {               
                return categoryName;
            }
            set
            {
                categoryName = value;
            }
        }
        public bool IsEncrypt
        {
            get { return isEncrypt; }
            set { isEncrypt = value; }
        }

        public bool IsFraseFamosa
        {
            get { return isFraseFamosa; }
            set { isFraseFamosa = value; }
        }

        public int NumGrafiche
        {
            get { return numGrafiche; }
            set { numGrafiche = value; }
        }

        
        public string CategoryPath
        {
            get { return categoryPath; }
            set { categoryPath = value; }
        }

        public ClipArtCategory ParentCategory
        {
            get { return parentCategory; }
            set { parentCategory = value; }
        }


        #endregion

        #region Lifetime
        /// <summary>
        /// Creates a root node by chaining to the two-argument constructor with a null parent.
        /// </summary>
        public ClipArtCategory(string categoryName) : this(categoryName, null) { }
        #endregion

        /// <summary>
        /// Selecting a node also expands it, so this setter never leaves a node selected and
        /// collapsed. IsSelected is announced on every set, even when the value did not change, and
        /// deselecting leaves expansion as it is.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (!IsExpanded)
                {
                    IsExpanded = true;
                }
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Notifies only on an actual change. An exception thrown by a change handler is caught
            // and written to the trace with its stack, so it never reaches the caller setting the
            // value.
            set
            {
                try
                {
                    if (_isExpanded != value)
                    {
                        _isExpanded = value;
                        OnPropertyChanged("IsExpanded");
                    }


                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("Errore IsExpanded: {0}{1}{2}{3}",
                                                        Environment.NewLine,
                                                        ex.Message,
                                                        Environment.NewLine,
                                                        ex.StackTrace));

                }
            }
        }

        #region Data
        readonly ObservableCollection<ClipArtCategory> subCategories = new ObservableCollection<ClipArtCategory>();

        private string categoryName = string.Empty;
        private string categoryPath = string.Empty;
        #endregion // Data

        #region Lifetime
        public ClipArtCategory(string categoryName, ClipArtCategory parentCategory)
        {
            this.categoryName = categoryName;
            this.parentCategory = parentCategory;
        }
        #endregion

        #region Debugging Aides

        public override string ToString()
        {
            return "Category: " + categoryName;
        }

        #endregion // Debugging Aides

    }
}
