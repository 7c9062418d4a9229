// Stand-in for the event types of GlacialComponents' list view (GlacialComponents.Controls.GlacialListView),
// a third-party control that no package registry serves: the delegates and argument classes of
// the list's and its collections' events, and the hit-test result.
using System;
using System.Collections;

namespace GlacialComponents.Controls.GlacialListView
{
    #region Collection changes

    /// <summary>
    /// What changed in an item or column collection.
    /// </summary>
    public enum GLVChangedTypes
    {
        ItemAdded,
        ItemRemoved,
        ColumnClicked
    }

    public delegate void GLVChangedEventHandler(object source, GLVChangedEventArgs e);

    /// <summary>
    /// An item added to or removed from the items, or a column whose header was clicked.
    /// </summary>
    public class GLVChangedEventArgs : EventArgs
    {
        private GLVChangedTypes mChangedType;
        private GLVItem mItem;
        private int mColumnIndex;

        public GLVChangedEventArgs(GLVChangedTypes changedType, GLVItem item, int columnIndex)
        {
            mChangedType = changedType;
            mItem = item;
            mColumnIndex = columnIndex;
        }

        public GLVChangedTypes ChangedType
        {
            get { return mChangedType; }
        }

        /// <summary>
        /// The item added or removed; null for a column change.
        /// </summary>
        public GLVItem Item
        {
            get { return mItem; }
        }

        /// <summary>
        /// The column clicked; -1 for an item change.
        /// </summary>
        public int ColumnIndex
        {
            get { return mColumnIndex; }
        }
    }
    #endregion

    #region List events

    public delegate void GLVEventHandler(object source, GLVEventArgs e);

    /// <summary>
    /// A column header click: the index of the column.
    /// </summary>
    public class GLVEventArgs : EventArgs
    {
        private int mColumnIndex;

        public GLVEventArgs(int columnIndex)
        {
            mColumnIndex = columnIndex;
        }

        public int ColumnIndex
        {
            get { return mColumnIndex; }
        }
    }

    public delegate void GLVClickedEventHandler(object source, GLVClickedEventArgs e);

    /// <summary>
    /// A click on an item: the item and the column under the pointer (-1 past the last column).
    /// </summary>
    public class GLVClickedEventArgs : EventArgs
    {
        private GLVItem mItem;
        private int mColumn;

        public GLVClickedEventArgs(GLVItem item, int column)
        {
            mItem = item;
            mColumn = column;
        }

        public GLVItem Item
        {
            get { return mItem; }
        }

        public int Column
        {
            get { return mColumn; }
        }
    }

    public delegate void GLVDragEventHandler(object source, GLVDragEventArgs e);

    /// <summary>
    /// The start of a drag from the list: the items selected when it began.
    /// </summary>
    public class GLVDragEventArgs : EventArgs
    {
        private ArrayList mItems;

        public GLVDragEventArgs(ArrayList items)
        {
            mItems = items;
        }

        public ArrayList Items
        {
            get { return mItems; }
        }
    }

    /// <summary>
    /// A change of selection: the item whose state changed (null when the whole selection was
    /// replaced or cleared) and its new and old state.
    /// </summary>
    public class GLVItemSelectionEventArgs : EventArgs
    {
        private GLVItem mItem;
        private bool mNewValue;
        private bool mOldValue;

        public GLVItemSelectionEventArgs(GLVItem item, bool newValue, bool oldValue)
        {
            mItem = item;
            mNewValue = newValue;
            mOldValue = oldValue;
        }

        public GLVItem Item
        {
            get { return mItem; }
        }

        public bool NewValue
        {
            get { return mNewValue; }
        }

        public bool OldValue
        {
            get { return mOldValue; }
        }
    }
    #endregion

    /// <summary>
    /// What lies under a point of the list: the row's item (null off the rows) and the column
    /// (-1 outside the columns).
    /// </summary>
    public struct GLVCoords
    {
        private GLVItem mItem;
        private int mColumnIndex;

        public GLVCoords(GLVItem item, int columnIndex)
        {
            mItem = item;
            mColumnIndex = columnIndex;
        }

        public GLVItem Item
        {
            get { return mItem; }
        }

        public int ColumnIndex
        {
            get { return mColumnIndex; }
        }
    }
}
