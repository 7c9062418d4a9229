// Stand-in for the columns of GlacialComponents' list view (GlacialComponents.Controls.GlacialListView),
// a third-party control that no package registry serves: a column (header text and image, width,
// how it sorts) and the column collection.
using System.Collections;
using System.Windows.Forms;

using GlacialComponents.Controls.GLVCommon;

namespace GlacialComponents.Controls.GlacialListView
{
    #region GLVColumn

    /// <summary>
    /// One column: header text and image, width and how its header click sorts the rows.
    /// </summary>
    public class GLVColumn
    {
        private string mText;
        private int mWidth = 100;
        private int mImageIndex = -1;
        private HorizontalAlignment mImageAlignment = HorizontalAlignment.Left;
        private ItemComparerTypes mItemComparerType = ItemComparerTypes.String;
        private IComparerHelper mComparerHelper;
        private SortTypes mSortType = SortTypes.Ascending;
        private GlacialListView mListView;
        private int mAutoWidth;

        public GLVColumn()
        {
            mText = "";
        }

        public GLVColumn(string text)
        {
            mText = text;
        }

        #region Properties

        public string Text
        {
            get { return mText; }
            set { mText = value; Changed(); }
        }

        /// <summary>
        /// Width in pixels. A negative width (-2, as a Windows list view takes it) sizes the
        /// column to fit its header and cells.
        /// </summary>
        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; Changed(); }
        }

        /// <summary>
        /// Index into the list's ImageList of the header image; -1 for none.
        /// </summary>
        public int ImageIndex
        {
            get { return mImageIndex; }
            set { mImageIndex = value; Changed(); }
        }

        public HorizontalAlignment ImageAlignment
        {
            get { return mImageAlignment; }
            set { mImageAlignment = value; Changed(); }
        }

        /// <summary>
        /// String sorts by cell text; the custom kinds sort through <see cref="ComparerHelper"/>
        /// (by text while it is null).
        /// </summary>
        public ItemComparerTypes ItemComparerType
        {
            get { return mItemComparerType; }
            set { mItemComparerType = value; }
        }

        public IComparerHelper ComparerHelper
        {
            get { return mComparerHelper; }
            set { mComparerHelper = value; }
        }

        /// <summary>
        /// Direction of the next sort by this column; each header click sorts this way and then
        /// turns it round.
        /// </summary>
        public SortTypes SortType
        {
            get { return mSortType; }
            set { mSortType = value; }
        }
        #endregion

        #region Internal

        internal GlacialListView ListView
        {
            get { return mListView; }
            set { mListView = value; }
        }

        /// <summary>
        /// The fitted width of a column with a negative <see cref="Width"/>; it grows as wider
        /// content is drawn.
        /// </summary>
        internal int AutoWidth
        {
            get { return mAutoWidth; }
            set { mAutoWidth = value; }
        }

        private void Changed()
        {
            if (mListView != null)
            {
                mListView.ContentChanged();
            }
        }
        #endregion
    }
    #endregion

    #region GLVColumnCollection

    /// <summary>
    /// The list's columns, left to right. ChangedEvent reports header clicks.
    /// </summary>
    public class GLVColumnCollection : CollectionBase
    {
        private GlacialListView mListView;

        public event GLVChangedEventHandler ChangedEvent;

        internal GLVColumnCollection(GlacialListView listView)
        {
            mListView = listView;
        }

        public GLVColumn this[int index]
        {
            get { return (GLVColumn) InnerList[index]; }
        }

        /// <summary>
        /// Adds a column with the given header text and returns it.
        /// </summary>
        public GLVColumn Add(string text)
        {
            GLVColumn column = new GLVColumn(text);
            List.Add(column);
            return column;
        }

        public int Add(GLVColumn column)
        {
            return List.Add(column);
        }

        public void AddRange(GLVColumn[] columns)
        {
            if (columns == null)
            {
                return;
            }

            foreach (GLVColumn column in columns)
            {
                List.Add(column);
            }
        }

        public int IndexOf(GLVColumn column)
        {
            return InnerList.IndexOf(column);
        }

        /// <summary>
        /// Tells subscribers that the header of a column was clicked.
        /// </summary>
        internal void OnColumnClicked(int columnIndex)
        {
            if (ChangedEvent != null)
            {
                ChangedEvent(this, new GLVChangedEventArgs(GLVChangedTypes.ColumnClicked, null, columnIndex));
            }
        }

        #region CollectionBase hooks

        protected override void OnInsertComplete(int index, object value)
        {
            ((GLVColumn) value).ListView = mListView;
            mListView.ContentChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((GLVColumn) value).ListView = null;
            mListView.ContentChanged();
        }

        protected override void OnClear()
        {
            foreach (GLVColumn column in InnerList)
            {
                column.ListView = null;
            }
        }

        protected override void OnClearComplete()
        {
            mListView.ContentChanged();
        }
        #endregion
    }
    #endregion
}
