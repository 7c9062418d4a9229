/*
 * Shows, as checked rows, the filenames an earlier wizard step stored under the wizard data key
 * ObjectFilenamesArrayList, and lets the user narrow them down. Next writes only the checked names
 * back under the same key and moves to the ImportObjects page. Activated therefore needs that key
 * to hold a list before it runs, and each activation rebuilds the view from whatever the key holds
 * at that moment.
 */
namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
	using AlreRo.Components.QuickStart.Wizards;
	using AlreRo.Components.QuickStart.Wizards.Templates;
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Type of page which is shown at the beginning of the Object Import Wizard.
	/// </summary>
	public class SelectObjectsPage : TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel;
		private System.Windows.Forms.ListView mObjectListView;
		private System.Windows.Forms.Button mSelectAllButton;
		private System.Windows.Forms.Button mSelectNoneButton;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates a new <see cref="SelectObjectsPage"/> instance.
		/// </summary>
		public SelectObjectsPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.Caption = "Object Import Wizard: Select Objects to Import";
			this.LowerTitle = "Select Objects";

			// The Back button is taken off the page, so from here the user can only go forward or
			// cancel.
			this.Controls.Remove(this.mBackButton);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mLabel = new System.Windows.Forms.Label();
			this.mObjectListView = new System.Windows.Forms.ListView();
			this.mSelectAllButton = new System.Windows.Forms.Button();
			this.mSelectNoneButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mLogoBox
			// 
			this.mLogoBox.Name = "mLogoBox";
			// 
			// mCaptionLabel
			// 
			this.mCaptionLabel.Name = "mCaptionLabel";
			// 
			// mNextButton
			// 
			this.mNextButton.Name = "mNextButton";
			// 
			// mBackButton
			// 
			this.mBackButton.Name = "mBackButton";
			// 
			// mCancelButton
			// 
			this.mCancelButton.Name = "mCancelButton";
			// 
			// mBottomLine
			// 
			this.mBottomLine.Name = "mBottomLine";
			// 
			// mLowerTitleLabel
			// 
			this.mLowerTitleLabel.Name = "mLowerTitleLabel";
			// 
			// mLabel
			// 
			this.mLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mLabel.Location = new System.Drawing.Point(8, 64);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(480, 40);
			this.mLabel.TabIndex = 6;
            this.mLabel.Text = "The following objects have been located. Please select the objects you wish to import and click Next to continue.";
			// 
			// mObjectListView
			// 
			this.mObjectListView.AutoArrange = false;
			this.mObjectListView.CheckBoxes = true;
			this.mObjectListView.FullRowSelect = true;
			this.mObjectListView.GridLines = true;
			this.mObjectListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mObjectListView.Location = new System.Drawing.Point(8, 104);
			this.mObjectListView.Name = "mObjectListView";
			this.mObjectListView.Size = new System.Drawing.Size(480, 208);
			this.mObjectListView.TabIndex = 7;
			this.mObjectListView.View = System.Windows.Forms.View.Details;
			// 
			// mSelectAllButton
			// 
			this.mSelectAllButton.Location = new System.Drawing.Point(8, 320);
			this.mSelectAllButton.Name = "mSelectAllButton";
            this.mSelectAllButton.TabIndex = 8;
			this.mSelectAllButton.Text = "Select All";
			this.mSelectAllButton.Click += new System.EventHandler(this.mSelectAllButton_Click);
			// 
			// mSelectNoneButton
			// 
			this.mSelectNoneButton.Location = new System.Drawing.Point(88, 320);
			this.mSelectNoneButton.Name = "mSelectNoneButton";
			this.mSelectNoneButton.Size = new System.Drawing.Size(96, 23);
			this.mSelectNoneButton.TabIndex = 9;
			this.mSelectNoneButton.Text = "Select None";
			this.mSelectNoneButton.Click += new System.EventHandler(this.mSelectNoneButton_Click);
			// 
			// SelectObjectsPage
			// 
			this.Controls.Add(this.mSelectNoneButton);
			this.Controls.Add(this.mSelectAllButton);
			this.Controls.Add(this.mObjectListView);
			this.Controls.Add(this.mLabel);
			this.Name = "SelectObjectsPage";
			this.Controls.SetChildIndex(this.mLabel, 0);
			this.Controls.SetChildIndex(this.mObjectListView, 0);
			this.Controls.SetChildIndex(this.mSelectAllButton, 0);
			this.Controls.SetChildIndex(this.mSelectNoneButton, 0);
			this.Controls.SetChildIndex(this.mLogoBox, 0);
			this.Controls.SetChildIndex(this.mCaptionLabel, 0);
			this.Controls.SetChildIndex(this.mNextButton, 0);
			this.Controls.SetChildIndex(this.mBackButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mBottomLine, 0);
			this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Gets the next wizard page.
		/// </summary>
		/// <value>The next wizard page.</value>
		public override WizardPage NextPage
		{
			get
			{
				return this.ParentWizard.GetPage("ImportObjects");	
			}
		}// end of NextPage

		/// <summary>
		/// Next handler.
		/// </summary>
		protected override void Next()
		{
			// Collects the text of the checked rows in list order.
			ArrayList objectFilenamesToImport = new ArrayList();
			for (int i = 0; i < this.mObjectListView.Items.Count; ++i)
			{
				ListViewItem item = this.mObjectListView.Items[i];
				if (item.Checked)
				{
					objectFilenamesToImport.Add(item.Text);
				}
			}
			// With nothing checked, the page shows a message and stays put, and the stored list is
			// left unchanged.
			if (objectFilenamesToImport.Count == 0)
			{
				MessageBox.Show("Please select at least one object to import.","Select one object");
				return;
			}
			// This overwrites the list the page was built from. For example, with five files of
			// which two are unchecked, the key then holds three, and a later activation shows only
			// those three, all checked.
			this.ParentWizard.AddData("ObjectFilenamesArrayList",objectFilenamesToImport);
			base.Next ();
		}// end of Next

		/// <summary>
		/// Called when the WizardPage is activated.
		/// </summary>
		public override void Activated()
		{
			ArrayList objectFilenamesArrayList = 
				(ArrayList) this.ParentWizard.GetData("ObjectFilenamesArrayList");
			// ListView.Clear removes the columns as well as the items, so the single Filename
			// column is added again on each activation.
			this.mObjectListView.Clear();
			// The column starts 5 pixels narrower than the view and grows to fit the widest
			// filename. For example, a 480-pixel view gives 475, and a name measuring 600.4 gives
			// (int)600.4 + 1 = 601, so the column becomes 601 and the view scrolls sideways.
			int allColumnsWidth = this.mObjectListView.Width - 5;
			this.mObjectListView.Columns.Add("Filename",allColumnsWidth,HorizontalAlignment.Left);
			Font font = this.mObjectListView.Font;
			Graphics graphics = this.CreateGraphics();
			for (int i=0;i<objectFilenamesArrayList.Count;i++)
			{
				string filename = objectFilenamesArrayList[i] as string;
				ListViewItem newItem = new ListViewItem(filename);
				newItem.Checked = true;
				ListViewItem newItemAdded = this.mObjectListView.Items.Add(newItem);
				int filenameWidth = 
					(int) graphics.MeasureString(filename,font).Width + 1;
				if (filenameWidth > allColumnsWidth)
				{
					allColumnsWidth = filenameWidth;
				}
			}
			this.mObjectListView.Columns[0].Width = allColumnsWidth;
			graphics.Dispose();
		}// end of Activated

		/// <summary>
		/// Selects all items.
		/// </summary>
		/// <param name="selectAll">Specifies whether to check all items or uncheck all items.</param>
		private void SelectAll(bool selectAll)
		{
			// Sets every row to the same checked state: true for Select All, false for Select
			// None.
			for (int i=0;i<this.mObjectListView.Items.Count;i++)
			{
				this.mObjectListView.Items[i].Checked = selectAll;
			}
		}// end of SelectAll

		private void mSelectAllButton_Click(object sender, System.EventArgs e)
		{
			this.SelectAll(true);
		}// end of mSelectAllButton_Click

		private void mSelectNoneButton_Click(object sender, System.EventArgs e)
		{
			this.SelectAll(false);
		}// end of mSelectNoneButton_Click
	}// end of SelectObjectsPage
}// end of AlreRo.Components.QuickStart.Wizards.ObjectImporter
