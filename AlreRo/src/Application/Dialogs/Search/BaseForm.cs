/*
 * Sets the caption and program icon for a search dialog, and clears the view manager's vector
 * chart StarLocation whenever the dialog closes.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Orienteering;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Application.Actions;
using AlreRo.Common.Fundamental.Foundation;


namespace AlreRo.Application.Dialogs.Search
{
    public abstract class BaseForm : Form
    {
        public BaseForm(string caption)
        {
            this.Text = caption;
            Icon = ProjectAppearance.ProgramIcon;
            Closed += new EventHandler(BaseForm_Closed);
        }

        /// <summary>
        /// Resolves the ViewManager through ComponentToolbox at close time, so the star marker is
        /// removed however the dialog was closed.
        /// </summary>
        private void BaseForm_Closed(object sender, EventArgs e)
        {
            (ComponentToolbox.GetComponent("ViewManager") as ViewManager).
                VectorChartManager.StarLocation = null;
        }
    }
}
