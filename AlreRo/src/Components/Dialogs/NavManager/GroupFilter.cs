using System;
using System.Collections;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Collections.Filters;

namespace AlreRo.Components.Dialogs.NavManager
{
    /// <summary>
    /// The advanced part of the NavManager's search: the filters' controls one under the other;
    /// a search passes the objects all checked filters pass.
    /// </summary>
    public class GroupFilter : UserControl
    {
        #region Fields
        private ArrayList mFilters = new ArrayList();
        #endregion

        public GroupFilter()
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>A new filter of every shown filter (one that is not checked passes all).</summary>
        public AndFilter Filter
        {
            get
            {
                AndFilter filter = new AndFilter();
                foreach (CheckBoxFilter control in mFilters)
                    filter.AddFilter(control.Filter);
                return filter;
            }
        }

        /// <summary>Shows the filter's control below the others.</summary>
        public void AddFilter(CheckBoxFilter filter)
        {
            filter.Dock = DockStyle.Top;
            Controls.Add(filter);
            filter.BringToFront();
            mFilters.Add(filter);
        }

        /// <summary>Forgets the filters shown.</summary>
        public void Clear()
        {
            mFilters.Clear();
            Controls.Clear();
        }
    }
}
