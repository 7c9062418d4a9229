/*
 * Wizard page where the user picks the serial ports and baud rates a device search should try, and
 * whether to include Garmin devices. The constructor fills the port list from the enumerated COM
 * ports and the rate list from six fixed rates, and selects every entry by default. On Next, the
 * selections are stored in the parent wizard under ComPorts, BaudRates and SearchGarmin before the
 * wizard moves on. The next page is always the one named AutoFind.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Components.QuickStart.Wizards; 
using AlreRo.Components.QuickStart.Wizards.Templates; 
using AlreRo.Common.Utility.SerialComm; 
using AlreRo.Common.Interactive.Dialogs.LayoutTools;



namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
	public class DeviceOptionsPage : TopLogoWizardPage
	{
		
		private Label										mLabel;
		private Panel										mPanel;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.ListBox mComPorts;
		private System.Windows.Forms.ListBox mBaudRates;
		private System.Windows.Forms.Label	mCPLabel;
		private System.Windows.Forms.Label	 mBRLabel;
		private System.Windows.Forms.CheckBox mSearchGarmin;

	
		public DeviceOptionsPage() : base()
		{
			InitializeComponent();	
			
			Caption = "Device Finding Wizard : Device Options";
			LowerTitle = "Device Options";

			int i;
			// The rate list is not sorted, so the rates appear in this order, from 4800 up to
			// 115200.
			int[] bauds = new int[6] {4800, 9600, 19200, 38400, 57600, 115200};
			// A null result disables Next, while an empty array leaves Next enabled with an empty
			// port list.
			PortInfo[] ports = EnumComPorts.EnumerateComPorts();

			// Populate
			if (ports != null)
			{
				foreach (PortInfo port in ports)
				{
					int j = this.mComPorts.Items.Add(port);
				}
			}
			else
			{
				// no ports, disable the next button
				mNextButton.Enabled = false;
			}


			foreach (int br in bauds)
			{
				mBaudRates.Items.Add(br);
			}

			// Defaults
			if (ports != null)
			{
				for (i = 0; i < this.mComPorts.Items.Count; i++)
				{
					// Every port and every rate starts selected, so pressing Next without changes
					// stores all of them.
					this.mComPorts.SetSelected(i,true);
				}
			}
			for	(i = 0; i < this.mBaudRates.Items.Count; i++)
			{
				this.mBaudRates.SetSelected(i,true);
			}
		


		}

		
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

		private void InitializeComponent()
		{
			this.mLabel = new System.Windows.Forms.Label();
			this.mCPLabel = new System.Windows.Forms.Label();
			this.mBRLabel = new System.Windows.Forms.Label();
			this.mComPorts = new System.Windows.Forms.ListBox();
			this.mBaudRates = new System.Windows.Forms.ListBox();
			this.mSearchGarmin = new System.Windows.Forms.CheckBox();
			this.mPanel = new System.Windows.Forms.Panel();
			this.mPanel.SuspendLayout();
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
			this.mLabel.Location = new System.Drawing.Point(10, 80);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(464, 30);
			this.mLabel.TabIndex = 6;
			this.mLabel.Text = "Select COM ports and baud rates to search.";


			//
			// mCPLabel
			//
			mCPLabel.Text = "COM Ports";
			mCPLabel.Location = new System.Drawing.Point(0,0);
			mCPLabel.AutoSize = true;


			// 
			// mComPorts
			//
			mComPorts.Location = new System.Drawing.Point(0, mCPLabel.Height);
			mComPorts.Size = new System.Drawing.Size(350,170);
			mComPorts.Sorted = true;
			mComPorts.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			
			//
			// mBRLabel
			//
			mBRLabel.Text = "Baud Rates";
			mBRLabel.Location = new System.Drawing.Point(210,0);
			mBRLabel.AutoSize = true;

			// 
			// bauds
			//
			mBaudRates.Location = new System.Drawing.Point(360, mBRLabel.Height);
			mBaudRates.Size = new System.Drawing.Size(100,170);
			
			mBaudRates.Sorted = false;
			mBaudRates.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;

			// 
			// mSearchGarmin
			//
			mSearchGarmin.Text = "Search for Garmin Devices";
			mSearchGarmin.Size = new System.Drawing.Size(150,20);
			mSearchGarmin.Location = new System.Drawing.Point(0, mComPorts.Location.Y + mComPorts.Height + 10);
			mSearchGarmin.Checked = false;

			this.mPanel.Location = new System.Drawing.Point(10, 120);
			this.mPanel.Name = "mPanel";
			this.mPanel.Size = new System.Drawing.Size(460, 230);
			this.mPanel.TabIndex = 15;
			// 
			// mPanel
			// 
			this.mPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 mCPLabel, mBRLabel, mComPorts, mBaudRates, mSearchGarmin});
			this.Controls.Add(this.mPanel);
			this.Controls.Add(this.mLabel);
			// 
			// ChartFormatPage
			// 
			this.Name = "ChartFormatPage";
			this.Controls.SetChildIndex(this.mLabel, 0);
			this.Controls.SetChildIndex(this.mPanel, 0);
			this.Controls.SetChildIndex(this.mLogoBox, 0);
			this.Controls.SetChildIndex(this.mCaptionLabel, 0);
			this.Controls.SetChildIndex(this.mNextButton, 0);
			this.Controls.SetChildIndex(this.mBackButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mBottomLine, 0);
			this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
			this.mPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		public override WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage("AutoFind");
			}
		}

		//
		// Method: SavePageData
		//
		private void SavePageData()
		{
			ArrayList ports =  new ArrayList();
			foreach (PortInfo port in mComPorts.SelectedItems)
			{
				ports.Add(port);
			}
			
			// SelectedItems come back in list order; choosing 9600 and 38400 gives the array
			// {9600, 38400}.
			int[] bauds = new int[mBaudRates.SelectedItems.Count];
			for	(int i = 0; i < mBaudRates.SelectedItems.Count; i++)
			{
				int val = (int)mBaudRates.SelectedItems[i];
				bauds[i] = val;
			}

			ParentWizard.AddData("ComPorts" , ports);
			ParentWizard.AddData("BaudRates", bauds);
			ParentWizard.AddData("SearchGarmin", mSearchGarmin.Checked);
		}


	
		///////////////////////////////////////////////////////////////////////////
		//
		//	Event Handlers
		//
		///////////////////////////////////////////////////////////////////////////
		protected override void Next()
		{
			// save the page data
			SavePageData();
			// The data is saved before base.Next so it is already in the wizard when the page
			// changes.
			base.Next();
		}

		///////////////////////////////////////////////////////
		//
		//	Event Handler: Activated
		//
		//	Type:	Windows Event	
		//
		//	Reason:	Called before this page is shown, should update
		//			the page to be shown.
		//
		//
		public override void Activated()
		{
			// Each time the page is shown, the panel is resized to the layout its controls need.
			Size size = FormLayoutTable.ResizeAndAdjust(mPanel, new FormLayoutOptions());

			mPanel.Size = size;
		}



		//
		// Method: SelectAllButton Click
		//
		private void mSelectAllButton_Click(object sender, EventArgs e)
		{
			SetEnabled(true);
		}

		//
		// Method: uncheck  all the button clicked
		//
		private void mSelectNoneButton_Click(object sender, EventArgs e)
		{
			SetEnabled(false);
		}

		//
		// Method: SetEnabled
		//
		private void SetEnabled(bool enabled)
		{
		}
	}
}
