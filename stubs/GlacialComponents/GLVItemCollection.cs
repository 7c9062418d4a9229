// Stand-in for the item collections of GlacialComponents' list view (GlacialComponents.Controls.GlacialListView),
// a third-party control that no package registry serves: the list's rows and the read-only set
// of its selected rows.
using System.Collections;

namespace GlacialComponents.Controls.GlacialListView
{
    #region GLVItemCollection

    /// <summary>
    /// The list's rows, top to bottom. ChangedEvent reports each row added and removed, Clear
    /// included.
    /// </summary>
    public class GLVItemCollection : CollectionBase
    {
        private GlacialListView mListView;

        public event GLVChangedEventHandler ChangedEvent;

        internal GLVItemCollection(GlacialListView listView)
        {
            mListView = listView;
        }

        public GLVItem this[int index]
        {
            get { return (GLVItem) InnerList[index]; }
        }

        /// <summary>
        /// Adds a row at the end and returns its index.
        /// </summary>
        public int Add(GLVItem item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Adds the rows in order; null entries are passed over.
        /// </summary>
        public void AddRange(GLVItem[] items)
        {
            mListView.BeginUpdate();
            try
            {
                foreach (GLVItem item in items)
                {
                    if (item != null)
                    {
                        List.Add(item);
                    }
                }
            }
            finally
            {
                mListView.EndUpdate();
            }
        }

        public int IndexOf(GLVItem item)
        {
            return InnerList.IndexOf(item);
        }

        /// <summary>
        /// Puts the rows in the given order (a permutation of the current rows), without add or
        /// remove notices.
        /// </summary>
        internal void Reorder(GLVItem[] items)
        {
            InnerList.Clear();
            InnerList.AddRange(items);
            mListView.ContentChanged();
        }

        #region CollectionBase hooks

        protected override void OnInsertComplete(int index, object value)
        {
            GLVItem item = (GLVItem) value;
            item.ListView = mListView;
            OnChanged(GLVChangedTypes.ItemAdded, item);
            mListView.ContentChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            GLVItem item = (GLVItem) value;
            item.ListView = null;
            OnChanged(GLVChangedTypes.ItemRemoved, item);
            mListView.ContentChanged();
        }

        /// <summary>
        /// Each row is reported removed before the collection empties.
        /// </summary>
        protected override void OnClear()
        {
            foreach (GLVItem item in InnerList)
            {
                item.ListView = null;
                OnChanged(GLVChangedTypes.ItemRemoved, item);
            }
        }

        protected override void OnClearComplete()
        {
            mListView.ContentChanged();
        }
        #endregion

        private void OnChanged(GLVChangedTypes changedType, GLVItem item)
        {
            if (ChangedEvent != null)
            {
                ChangedEvent(this, new GLVChangedEventArgs(changedType, item, -1));
            }
        }
    }
    #endregion

    #region SelectedGLVItemCollection

    /// <summary>
    /// The rows selected when it was taken, top to bottom.
    /// </summary>
    public class SelectedGLVItemCollection : ReadOnlyCollectionBase
    {
        internal SelectedGLVItemCollection(GLVItemCollection items)
        {
            foreach (GLVItem item in items)
            {
                if (item.Selected)
                {
                    InnerList.Add(item);
                }
            }
        }

        public GLVItem this[int index]
        {
            get { return (GLVItem) InnerList[index]; }
        }
    }
    #endregion
}
