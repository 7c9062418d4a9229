using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Collections.Filters;

namespace AlreRo.Components.Dialogs.NavManager
{
    /// <summary>
    /// A filter of the NavManager's search shown as a check box: the filter applies while it is
    /// checked (not checked at first).
    /// </summary>
    public class CheckBoxFilter : UserControl
    {
        #region Fields
        private Filter mFilter;
        private CheckBox mCheckBox;
        #endregion

        public CheckBoxFilter(Filter filter)
        {
            mFilter = filter;
            mFilter.Enabled = false;
            mCheckBox = new CheckBox();
            mCheckBox.Text = filter.Name;
            mCheckBox.Dock = DockStyle.Top;
            mCheckBox.CheckedChanged += new EventHandler(mCheckBox_CheckedChanged);
            Controls.Add(mCheckBox);
            Height = mCheckBox.Height;
        }

        public Filter Filter
        {
            get { return mFilter; }
        }

        /// <summary>Shows the control that chooses the filter's values under the check box.</summary>
        protected void AddChooser(Control chooser, int height)
        {
            chooser.Dock = DockStyle.Fill;
            Controls.Add(chooser);
            chooser.BringToFront();
            Height = mCheckBox.Height + height;
        }

        private void mCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            mFilter.Enabled = mCheckBox.Checked;
        }
    }
}
