/*
 * Shows a task's prerequisites by name in a modal dialog and reports the user's choice. The caller
 * builds it with a task, shows it, then reads DialogResult and SelectedTask. Double-clicking a
 * single list entry stores that prerequisite and closes with OK. Continue closes with OK and no
 * task, and Cancel or Escape closes with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Components.QuickStart
{
	/// <summary>
	/// Summary description for PrerequisiteMenu.
	/// </summary>
	public class PrerequisiteMenu : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label mTopLabel;
		private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.ListView mTaskListView;
		private System.Windows.Forms.Button mContinueButton;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Source of the list entries. The double-click handler indexes back into its
		/// Prerequisites.
		/// </summary>
		private Task mMenuItem;
		/// <summary>
		/// Set only by the double-click handler, so it stays null after Continue or Cancel.
		/// </summary>
		private Task mSelectedTask;

		public PrerequisiteMenu(Task menuItem)
		{
			InitializeComponent();

			// With a null task the list stays empty, so no task can be picked and SelectedTask
			// stays null.
			if (menuItem != null)
			{
				mMenuItem = menuItem;
				
				// This replaces the default label text, so InitializeComponent must run first.
				mTopLabel.Text = "The task '" + mMenuItem.Name + "' has prerequisites.  You may wish to " +
					"complete some of these before moving on to this task.  Double click the task in the list to do it.";

				FillList();
			}
		}

		/// <summary>
		/// Making mCancelButton the form's CancelButton lets Escape close the dialog with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.mTopLabel = new System.Windows.Forms.Label();
			this.mContinueButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
            this.mTaskListView = new System.Windows.Forms.ListView();
			this.SuspendLayout();

			// mTopLabel

			this.mTopLabel.Location = new System.Drawing.Point( 8, 8 );
			this.mTopLabel.Name = "mTopLabel";
			this.mTopLabel.Size = new System.Drawing.Size( 272, 56 );
			this.mTopLabel.TabIndex = 0;
			this.mTopLabel.Text = "This task has prerequisites.";

			// mContinueButton

			this.mContinueButton.Location = new System.Drawing.Point( 128, 296 );
			this.mContinueButton.Name = "mContinueButton";
			this.mContinueButton.TabIndex = 2;
			this.mContinueButton.Text = "Continue";
			this.mContinueButton.Click += new System.EventHandler( this.mContinueButton_Click );

			// mCancelButton

			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point( 208, 296 );
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 3;
			this.mCancelButton.Text = "Cancel";
			this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);

			// mTaskListView

			this.mTaskListView.Location = new System.Drawing.Point( 8, 72 );
			this.mTaskListView.Name = "mTaskListView";
			this.mTaskListView.Size = new System.Drawing.Size( 272, 184 );
			this.mTaskListView.TabIndex = 4;
			this.mTaskListView.View = System.Windows.Forms.View.List;
			this.mTaskListView.DoubleClick += new System.EventHandler(this.mTaskListView_DoubleClick);

			// PrerequisiteMenu

			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 292, 326 );
			this.Controls.Add( this.mTaskListView );
			this.Controls.Add( this.mCancelButton );
			this.Controls.Add( this.mContinueButton );
			this.Controls.Add( this.mTopLabel );
			this.CancelButton = this.mCancelButton;
			this.Name = "PrerequisiteMenu";
			this.Text = "PrerequisiteDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );
		}

		public Task SelectedTask
		{
			get	{	return mSelectedTask;	}
		}

		protected override void Dispose( bool disposing )
		{
            if ( disposing && components != null )
            {
                components.Dispose();
            }
			base.Dispose( disposing );
		}

		private void FillList()
		{
			// Items are added in Prerequisites order, so a list index equals the array index the
			// double-click handler reads.
			for (int i = 0; i < mMenuItem.Prerequisites.Length; i++)
			{
				// Each element is cast to Task, so an element of any other type throws
				// InvalidCastException.
				Task task = (Task) mMenuItem.Prerequisites[i];
                ListViewItem item = mTaskListView.Items.Add(task.Name);
			}
		}

		/// <summary>
		/// Closes with OK but sets no task, so SelectedTask is null here and callers must allow for
		/// that.
		/// </summary>
		private void mContinueButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void mCancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void mTaskListView_DoubleClick(object sender, System.EventArgs e)
		{
			// Only one selected item picks a task. Otherwise the dialog stays open.
			if (mTaskListView.SelectedItems.Count != 1)
				return;
            
			int index = mTaskListView.SelectedItems[0].Index;

			Task task = (Task) mMenuItem.Prerequisites[index];
			mSelectedTask = task;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
