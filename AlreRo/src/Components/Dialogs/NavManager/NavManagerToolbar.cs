using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Actions;

using AlreRo.Application.Actions;

namespace AlreRo.Components.Dialogs.NavManager
{
    /// <summary>
    /// Side toolbar for the navigation manager, docked to the right edge with room for a single
    /// 32-pixel item.
    /// </summary>
    public class NavManagerToolbar : Toolbar
    {
        /// <summary>
        /// Resource name prefix for the 32-pixel toolbar images; nothing in this class reads it.
        /// </summary>
        private const string mPrefix = "bc_toolbar.bc_toolbar_32_";

        private System.ComponentModel.IContainer components;    
  
        /// <summary>
        /// Construct the NavManager toolbar.
        /// </summary>
        public NavManagerToolbar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Actually initialize the toolbar
            SuspendLayout();

            // Zero border spacing keeps the one item flush with the toolbar edge.
            base.HorizontalBorderSpacing = 0;
            base.VerticalBorderSpacing = 0;

            // Item height and width must stay in step with the 32-pixel images named by mPrefix.
            base.ItemHeight = 32;
            base.ItemSpacing = 3;
            base.ItemWidth = 32;


            // Name this for the layout manager.
            Name = "mToolbar";

            // Make sure we dock to the right 
            Dock = DockStyle.Right;

            ResourceManager resources = (ResourceManager)ComponentToolbox.GetComponent("ResourceManager");

            // One item slot; raise this before adding more buttons or they will not be laid out.
            base.ItemCount = 1;
            
            //set toolbar size or it's invisible
            Size = new System.Drawing.Size(38, 38);

            // Paired with SuspendLayout above so the spacing, docking and size settings produce a
            // single layout pass.
            ResumeLayout();
        }

        /// <summary>
        /// This is required by Windows.Forms UserControl
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Any failure in the base dispose is logged and swallowed so closing the manager
            // cannot throw from here.
            try
            {
                // Only dispose if the handle has
                // already been created.  The *component*
                // can be disposed multiple times.  the *handle*
                // cannot.
                if (IsHandleCreated)
                {
                    base.Dispose(disposing);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "NavManagerToolbar.Dispose(bool disposing): Error disposing NavManager toolbar.");
            }
        }
        

        /// <summary>
        /// Initialize the form...
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
             

        /// <summary>
        /// A "business logic" handler called when the NavManager close button is clicked.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            // Closing is delegated to the application manager rather than done by the toolbar
            // itself.
            ApplicationManager.CloseNavManager();
        }
    }
}
