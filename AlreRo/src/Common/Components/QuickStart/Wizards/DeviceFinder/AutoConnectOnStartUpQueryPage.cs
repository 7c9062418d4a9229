/*
 * Wizard page that lists the serial devices stored under the wizard's "NMEADevicesFound" data as
 * checkable rows. On Next, it sets ConnectOnStartUp on the listener options of each checked
 * device's manager. Activated adds the rows in the ArrayList's order, and Next depends on that
 * order. The ItemCheck handler allows at most one checked row per manager, which decides which
 * rows stay checked after the bulk check loops.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AlreRo.Common.Interactive.NMEA;

namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
	public class AutoConnectOnStartUpQueryPage : AlreRo.Components.QuickStart.Wizards.Templates.TopLogoWizardPage
	{
		protected System.Windows.Forms.Label mQueryLabel;
		private System.Windows.Forms.Button mCheckAll;
		private System.Windows.Forms.Button mUncheckAll;
		protected System.Windows.Forms.ListView mDeviceList;
		private System.Windows.Forms.ColumnHeader mDevice;
		private System.Windows.Forms.ColumnHeader mBaudRate;
		private System.Windows.Forms.ColumnHeader mCOMPort;
		private System.Windows.Forms.ColumnHeader mProtocol;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AutoConnectOnStartUpQueryPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Caption = "Device Finding Wizard : Auto Connect";
			LowerTitle = "Auto Connect";
            
			mQueryLabel.Text = "Would you like AlreRo Argus to attempt to connect to these devices on start up?";
			// Subclass constructors run after this one, so they inherit the disabled Back button.
			mBackButton.Enabled = false;

			mDeviceList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(mDeviceList_ItemCheck);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mQueryLabel = new System.Windows.Forms.Label();
            this.mCheckAll = new System.Windows.Forms.Button();
			this.mUncheckAll = new System.Windows.Forms.Button();
			this.mDeviceList = new System.Windows.Forms.ListView();
			this.mDevice = new System.Windows.Forms.ColumnHeader();
			this.mCOMPort = new System.Windows.Forms.ColumnHeader();
			this.mBaudRate = new System.Windows.Forms.ColumnHeader();
			this.mProtocol = new System.Windows.Forms.ColumnHeader();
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
			// mQueryLabel
			// 
			this.mQueryLabel.Font = new System.Drawing.Font("Arial", 12F);
			this.mQueryLabel.Location = new System.Drawing.Point(24, 72);
			this.mQueryLabel.Name = "mQueryLabel";
			this.mQueryLabel.Size = new System.Drawing.Size(456, 40);
			this.mQueryLabel.TabIndex = 9;
			this.mQueryLabel.Text = "label1";
			// 
			// mCheckAll
			// 
			this.mCheckAll.Location = new System.Drawing.Point(320, 328);
			this.mCheckAll.Name = "mCheckAll";
			this.mCheckAll.TabIndex = 11;
			this.mCheckAll.Text = "Check All";
			this.mCheckAll.Visible = false;
			this.mCheckAll.Click += new System.EventHandler(this.mCheckAll_Click);
			// 
			// mUncheckAll
			// 
			this.mUncheckAll.Location = new System.Drawing.Point(400, 328);
			this.mUncheckAll.Name = "mUncheckAll";
			this.mUncheckAll.TabIndex = 12;
			this.mUncheckAll.Text = "Uncheck All";
			this.mUncheckAll.Visible = false;
			this.mUncheckAll.Click += new System.EventHandler(this.mUncheckAll_Click);
			// 
			// mDeviceList
			// 
			this.mDeviceList.CheckBoxes = true;
			this.mDeviceList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.mDevice,
																						  this.mCOMPort,
																						  this.mBaudRate,
																						  this.mProtocol});
			this.mDeviceList.Location = new System.Drawing.Point(24, 120);
			this.mDeviceList.Name = "mDeviceList";
			this.mDeviceList.Size = new System.Drawing.Size(448, 216);
			this.mDeviceList.TabIndex = 13;
			this.mDeviceList.View = System.Windows.Forms.View.Details;
			// 
			// mDevice
			// 
			this.mDevice.Text = "Device";
			this.mDevice.Width = 81;
			// 
			// mCOMPort
			// 
			this.mCOMPort.Text = "COM Port";
			// 
			// mBaudRate
			// 
			this.mBaudRate.Text = "Baud Rate";
			this.mBaudRate.Width = 70;
			// 
			// mProtocol
			// 
			this.mProtocol.Text = "Protocol";
			this.mProtocol.Width = 233;
			// 
			// AutoConnectOnStartUpQueryPage
			// 
			this.Controls.Add(this.mUncheckAll);
			this.Controls.Add(this.mCheckAll);
			this.Controls.Add(this.mDeviceList);
			this.Controls.Add(this.mQueryLabel);
			this.Name = "AutoConnectOnStartUpQueryPage";
			this.Controls.SetChildIndex(this.mQueryLabel, 0);
			this.Controls.SetChildIndex(this.mDeviceList, 0);
			this.Controls.SetChildIndex(this.mLogoBox, 0);
			this.Controls.SetChildIndex(this.mCaptionLabel, 0);
			this.Controls.SetChildIndex(this.mNextButton, 0);
			this.Controls.SetChildIndex(this.mBackButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mBottomLine, 0);
			this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
			this.Controls.SetChildIndex(this.mCheckAll, 0);
			this.Controls.SetChildIndex(this.mUncheckAll, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region go back & next

		public override void Activated()
		{
			ArrayList dev = ParentWizard.GetData("NMEADevicesFound") as ArrayList;
			
			for (int i=0; i<dev.Count; ++i)
			{
				// Each row's Tag keeps its SerialDeviceDescription so mDeviceList_ItemCheck can
				// compare managers. The COM Port column shows the friendly name when one is set.
				SerialDeviceDescription desc = dev[i] as SerialDeviceDescription;
				string[] newDev = new string[4];
				newDev[0] = desc.Manager.Name;
				if (desc.Options.FriendlyName != null)
				{
					newDev[1] = desc.Options.FriendlyName;
				}
				else
				{
					newDev[1] = desc.Options.COMPort;
				}
				newDev[2] = desc.Options.Baudrate.ToString();
				newDev[3] = desc.Protocol.Name;
				ListViewItem item = new ListViewItem(newDev);
				item.Tag = desc;
				mDeviceList.Items.Add(item);
			}

			// select all the devices found in the list
			for (int i=mDeviceList.Items.Count-1; i>=0; --i)
			{
				// Checking runs from the last row back, so the lowest-index row of each manager
				// wins. If rows 0 and 1 share a manager, row 1 is checked first; checking row 0
				// then unchecks row 1, leaving only row 0 checked.
				mDeviceList.Items[i].Checked = true;
			}

			base.Activated ();
		}

		public override AlreRo.Components.QuickStart.Wizards.WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage("Finish");
			}
		}

		protected override void Next()
		{
			ArrayList autoConnectOnStartUpNMEADevicesFound = (ArrayList)ParentWizard.GetData("NMEADevicesFound");

			// CheckedIndices are row positions used directly as ArrayList indices, which is only
			// correct while the rows follow the ArrayList's order.
			foreach (int testIndex in mDeviceList.CheckedIndices)
			{
				SerialDeviceDescription item = (SerialDeviceDescription)autoConnectOnStartUpNMEADevicesFound[testIndex];
				item.Manager.Listener.Options.ConnectOnStartUp = true;
			}

			base.Next ();
		}

		#endregion

		#region list clicked events

		private void mCheckAll_Click(object sender, System.EventArgs e)
		{
			// Checking in ascending order means, through mDeviceList_ItemCheck, that the
			// highest-index row of each manager stays checked.
			for (int i=0; i<mDeviceList.Items.Count; ++i)
			{
				mDeviceList.Items[i].Checked = true;
			}
		}

		private void mUncheckAll_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<mDeviceList.Items.Count; ++i)
			{
				mDeviceList.Items[i].Checked = false;
			}
		}

		private void mDeviceList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Only checking is restricted. Every row with the same Manager, the clicked one
			// included, is set unchecked. The clicked row then takes e.NewValue after this handler
			// returns, so it ends up as that manager's only checked row.
			if (e.NewValue == CheckState.Checked)
			{
				for (int i=0; i<mDeviceList.Items.Count; ++i)
				{
					if (((SerialDeviceDescription)mDeviceList.Items[i].Tag).Manager == ((SerialDeviceDescription)mDeviceList.Items[e.Index].Tag).Manager)
					{
						mDeviceList.Items[i].Checked = false;
					}
				}
			}
		}

		#endregion
	}
}
