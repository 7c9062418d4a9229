// Stand-in for the rows of GlacialComponents' list view (GlacialComponents.Controls.GlacialListView),
// a third-party control that no package registry serves: an item (one row), its cells
// (sub-items, one per column) and the cell collection.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GlacialComponents.Controls.GlacialListView
{
    #region GLVItem

    /// <summary>
    /// One row of the list: its cells, colours, font, selection state and a caller's tag.
    /// </summary>
    public class GLVItem
    {
        private GLVSubItemCollection mSubItems;
        private object mTag;
        private bool mSelected;
        private Color mBackColor = Color.Empty;
        private Color mForeColor = Color.Empty;
        private Font mFont;
        private GlacialListView mListView;

        public GLVItem()
        {
            mSubItems = new GLVSubItemCollection(this);
        }

        /// <summary>
        /// A row with one cell per text, in column order.
        /// </summary>
        public GLVItem(string[] texts) : this()
        {
            foreach (string text in texts)
            {
                GLVSubItem subItem = new GLVSubItem();
                subItem.Text = text;
                mSubItems.Add(subItem);
            }
        }

        #region Properties

        public GLVSubItemCollection SubItems
        {
            get { return mSubItems; }
        }

        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        /// <summary>
        /// Selecting or deselecting a row that is in a list raises the list's
        /// SelectedIndexChanged.
        /// </summary>
        public bool Selected
        {
            get { return mSelected; }
            set
            {
                if (mSelected == value)
                {
                    return;
                }

                mSelected = value;

                if (mListView != null)
                {
                    mListView.OnItemSelected(this, value);
                }
            }
        }

        /// <summary>
        /// Background of the row's cells that set none of their own; empty uses the list's.
        /// </summary>
        public Color BackColor
        {
            get { return mBackColor; }
            set { mBackColor = value; Changed(); }
        }

        /// <summary>
        /// Text colour of the row's cells that set none of their own; empty uses the list's.
        /// </summary>
        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; Changed(); }
        }

        /// <summary>
        /// Font of the row's text; null uses the list's.
        /// </summary>
        public Font Font
        {
            get { return mFont; }
            set { mFont = value; Changed(); }
        }
        #endregion

        #region Internal

        /// <summary>
        /// The list holding this row, set and cleared by its item collection.
        /// </summary>
        internal GlacialListView ListView
        {
            get { return mListView; }
            set { mListView = value; }
        }

        /// <summary>
        /// Sets the state without telling the list, for selection changes the list reports
        /// itself.
        /// </summary>
        internal void SetSelected(bool selected)
        {
            mSelected = selected;
        }

        /// <summary>
        /// Repaints the list after a change to this row or one of its cells.
        /// </summary>
        internal void Changed()
        {
            if (mListView != null)
            {
                mListView.ContentChanged();
            }
        }
        #endregion
    }
    #endregion

    #region GLVSubItem

    /// <summary>
    /// One cell of a row: text, an image (its own or an index into the list's ImageList),
    /// colours and a caller's tag.
    /// </summary>
    public class GLVSubItem
    {
        private string mText;
        private int mImageIndex = -1;
        private Image mImage;
        private HorizontalAlignment mImageAlignment = HorizontalAlignment.Left;
        private Color mBackColor = Color.Empty;
        private Color mForeColor = Color.Empty;
        private object mTag;
        private GLVItem mItem;

        public GLVSubItem()
        {
            mText = "";
        }

        #region Properties

        public string Text
        {
            get { return mText; }
            set { mText = value; Changed(); }
        }

        /// <summary>
        /// Index into the list's ImageList; -1 for none. An <see cref="Image"/> takes precedence.
        /// </summary>
        public int ImageIndex
        {
            get { return mImageIndex; }
            set { mImageIndex = value; Changed(); }
        }

        public Image Image
        {
            get { return mImage; }
            set { mImage = value; Changed(); }
        }

        /// <summary>
        /// Where the image sits in the cell. Left puts the text after it; Center and Right leave
        /// the text out when there is an image.
        /// </summary>
        public HorizontalAlignment ImageAlignment
        {
            get { return mImageAlignment; }
            set { mImageAlignment = value; Changed(); }
        }

        /// <summary>
        /// Background of the cell; empty uses the row's.
        /// </summary>
        public Color BackColor
        {
            get { return mBackColor; }
            set { mBackColor = value; Changed(); }
        }

        /// <summary>
        /// Text colour of the cell; empty uses the row's.
        /// </summary>
        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; Changed(); }
        }

        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
        #endregion

        /// <summary>
        /// The row holding this cell, set by its cell collection.
        /// </summary>
        internal GLVItem Item
        {
            get { return mItem; }
            set { mItem = value; }
        }

        private void Changed()
        {
            if (mItem != null)
            {
                mItem.Changed();
            }
        }
    }
    #endregion

    #region GLVSubItemCollection

    /// <summary>
    /// The cells of a row in column order. A column the row has no cell for reads as null.
    /// </summary>
    public class GLVSubItemCollection : CollectionBase
    {
        private GLVItem mItem;

        internal GLVSubItemCollection(GLVItem item)
        {
            mItem = item;
        }

        public GLVSubItem this[int index]
        {
            get
            {
                if (index < 0 || index >= InnerList.Count)
                {
                    return null;
                }

                return (GLVSubItem) InnerList[index];
            }
        }

        public int Add(GLVSubItem subItem)
        {
            return List.Add(subItem);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((GLVSubItem) value).Item = mItem;
            mItem.Changed();
        }
    }
    #endregion
}
