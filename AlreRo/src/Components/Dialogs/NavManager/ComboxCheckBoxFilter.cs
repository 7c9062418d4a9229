using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Collections.Filters;

namespace AlreRo.Components.Dialogs.NavManager
{
    /// <summary>
    /// A domain filter shown as a check box and a list to choose one of its values from.
    /// </summary>
    public class ComboxCheckBoxFilter : CheckBoxFilter
    {
        #region Fields
        private DomainFilter mDomainFilter;
        private ComboBox mComboBox;
        #endregion

        public ComboxCheckBoxFilter(DomainFilter filter)
            : base(filter)
        {
            mDomainFilter = filter;
            mComboBox = new ComboBox();
            mComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            for (int i = 0; i < filter.Count; i++)
                mComboBox.Items.Add(filter.GetText(i));
            mComboBox.SelectedIndexChanged += new EventHandler(mComboBox_SelectedIndexChanged);
            AddChooser(mComboBox, mComboBox.Height);
            if (filter.Count > 0)
                mComboBox.SelectedIndex = 0;
        }

        private void mComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < mDomainFilter.Count; i++)
                mDomainFilter[i] = i == mComboBox.SelectedIndex;
        }
    }
}
