using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Collections.Filters;

namespace AlreRo.Components.Dialogs.NavManager
{
    /// <summary>
    /// A domain filter of pictures shown as a check box and a list of the pictures to tick.
    /// </summary>
    public class ListViewFilter : CheckBoxFilter
    {
        #region Fields
        private ImageDomainFilter mDomainFilter;
        private ListView mListView;
        #endregion

        public ListViewFilter(ImageDomainFilter filter)
            : base(filter)
        {
            mDomainFilter = filter;
            mListView = new ListView();
            mListView.View = View.List;
            mListView.CheckBoxes = true;
            mListView.SmallImageList = filter.Images;
            for (int i = 0; i < filter.Count; i++)
            {
                ListViewItem item = mListView.Items.Add(filter.GetText(i), filter.GetImageIndex(i));
                item.Checked = filter[i];
            }
            mListView.ItemChecked += new ItemCheckedEventHandler(mListView_ItemChecked);
            AddChooser(mListView, 100);
        }

        private void mListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            mDomainFilter[e.Item.Index] = e.Item.Checked;
        }
    }
}
