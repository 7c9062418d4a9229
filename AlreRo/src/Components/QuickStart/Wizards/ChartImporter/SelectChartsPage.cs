/*
 * A chart import wizard page that lists the chart file names stored in the wizard's data under
 * "ChartFilenamesArrayList", all of them checked, and lets the user pick which ones to keep.
 * Activated rebuilds the list each time the page is shown. Next stores only the checked names back
 * under the same key before the wizard moves on to "ImportCharts". The Select All and Select None
 * buttons set every check box at once. The list and buttons are built by hand after the designer
 * part has set up the inherited controls.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AlreRo.Components.QuickStart.Wizards.Templates;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class SelectChartsPage : TopLogoWizardPage
	{
		private Label mLabel;
		private ListView mChartListView;
		private Button mSelectAllButton;
		private Button mSelectNoneButton;
		private System.ComponentModel.Container mComponents;

		public SelectChartsPage()
		{
			InitializeComponent();
			// Creates the list view and buttons that Activated, Next and SelectAll use, so it has
			// to run before the page is shown.
			InitializeManualComponents();
			Caption = "Chart Import Wizard: Select Charts to Import";
			LowerTitle = "Select Charts";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(mComponents != null)
				{
					mComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Wizard Overrides
		public override void Activated()
		{
			// Expects an ArrayList of strings; any entry that is not a string becomes an item with
			// null text through the "as" cast.
			ArrayList chartArray = (ArrayList) ParentWizard.GetData("ChartFilenamesArrayList");
			mChartListView.Items.Clear();
			mChartListView.Columns.Clear();
			// The column starts 5 pixels narrower than the view and widens to the widest measured
			// name plus one. For example, a view 480 wide starts the column at 475, and a name
			// measuring 600.3 widens it to 601.
			int width = mChartListView.Width-5;
			mChartListView.Columns.Add("Filename", width, HorizontalAlignment.Left);

            Font font = mChartListView.Font;
            Graphics g = CreateGraphics();

			for (int I = 0; I < chartArray.Count; ++I) 
			{
				string chart = chartArray[I] as string;
				ListViewItem item = new ListViewItem(chart);
				item.Checked = true;
				mChartListView.Items.Add(item);
                int computedWidth = (int) (g.MeasureString(chart, font).Width + 1);

                if (computedWidth > width) 
                {
					width = computedWidth;
				}
			}
			// The width is applied once, after every name has been measured.
			mChartListView.Columns[0].Width = width;
            g.Dispose();
		}

		protected override void Next()
		{
			ArrayList checkedChartsArray = new ArrayList();
			for (int I = 0; I < mChartListView.Items.Count; ++I) 
			{
				ListViewItem item = mChartListView.Items[I];

				if (item.Checked) 
				{
					checkedChartsArray.Add(item.Text);
				}
			}

			// With nothing checked, the page shows a message and returns without storing data or
			// advancing.
			if (checkedChartsArray.Count == 0) 
			{
				MessageBox.Show("Please select at least one chart to" +
					" import.", "Select a Chart");
				return;
			}

			// Uses the same key Activated reads from, so the checked subset replaces the role of
			// the full list for later pages.
			ParentWizard.AddData("ChartFilenamesArrayList", checkedChartsArray);

			base.Next();
		}
		#endregion Wizard Overrides


		#region Event Members
		private void mSelectAllButton_Click(object sender, System.EventArgs e)
		{
			SelectAll(true);
		}

		private void mSelectNoneButton_Click(object sender, System.EventArgs e)
		{
			SelectAll(false);
		}
		#endregion Event Members


		#region Properties
		public override WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage("ImportCharts");
				
			}
		}

		public override WizardPage PreviousPage
		{
			get
			{
				return ParentWizard.GetPage("SearchOptions");
			}
		}
		#endregion Properties


		#region Miscellaneous Methods
		/// <summary>
		/// Sets Checked on every item; true checks them all and false clears them.
		/// </summary>
		private void SelectAll(bool selectAll)
		{
			for (int I = 0; I < mChartListView.Items.Count; ++I) 
			{
				mChartListView.Items[I].Checked = selectAll;
			}
		}
		#endregion Miscellaneous Methods


		#region Windows Form Designer generated code
		void InitializeComponent()
		{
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
			// SelectChartsPage
			// 
			this.Name = "SelectChartsPage";
			this.Controls.SetChildIndex(this.mLogoBox, 0);
			this.Controls.SetChildIndex(this.mCaptionLabel, 0);
			this.Controls.SetChildIndex(this.mNextButton, 0);
			this.Controls.SetChildIndex(this.mBackButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mBottomLine, 0);
			this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The label sits above the list and both buttons sit below it at y 320; SetChildIndex 0
		/// moves each new control to the front of the z-order.
		/// </summary>
		void InitializeManualComponents()
		{
			this.SuspendLayout();
			// 
			// mLabel
			// 
			mLabel = new Label();
			mLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			mLabel.Location = new Point(8, 64);
			mLabel.Name = "mLabel";
			mLabel.Size = new Size(480, 40);
			mLabel.TabIndex = 6;
			mLabel.Text = "The following charts have been located. Please select the" +
				" charts you wish to import and click Next to continue.";
			this.Controls.Add(mLabel);
			this.Controls.SetChildIndex(mLabel, 0);

			// 
			// mChartListView
			//
			mChartListView = new ListView();
			mChartListView.AutoArrange = false;
			mChartListView.CheckBoxes = true;
			mChartListView.FullRowSelect = true;
			mChartListView.GridLines = true;
			mChartListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			mChartListView.Location = new Point(8, 104);
			mChartListView.Name = "mChartListView";
			mChartListView.Size = new Size(480, 208);
			mChartListView.TabIndex = 7;
			mChartListView.View = View.Details;
			this.Controls.Add(mChartListView);
			this.Controls.SetChildIndex(mChartListView, 0);

			//
			//mSelectAllButton
			//
			mSelectAllButton = new Button();
			mSelectAllButton.Location = new Point(8, 320);
			mSelectAllButton.Name = "mSelectAllButton";
			mSelectAllButton.TabIndex = 8;
			mSelectAllButton.Text = "Select All";
			mSelectAllButton.Click += new System.EventHandler(mSelectAllButton_Click);
			this.Controls.Add(mSelectAllButton);
			this.Controls.SetChildIndex(mSelectAllButton, 0);

			//
			// mSelectNoneButton
			//
			mSelectNoneButton = new Button();
			mSelectNoneButton.Location = new Point(88, 320);
			mSelectNoneButton.Name = "mSelectNoneButton";
			mSelectNoneButton.TabIndex = 9;
			mSelectNoneButton.Text = "Select None";
			mSelectNoneButton.Click += new System.EventHandler(mSelectNoneButton_Click);
			this.Controls.Add(mSelectNoneButton);
			this.Controls.SetChildIndex(mSelectNoneButton, 0);
            this.ResumeLayout(false);
		}
		#endregion Windows Form Designer generated code

	}
}
