/*
 * Wizard page that lets the user pick one of three ways to find objects to import: search
 * everywhere, search chosen locations, or browse manually. EnableLocations keeps the location
 * controls' Enabled state in step with the radio buttons and the include box. It is called from
 * the constructor and from each CheckedChanged handler. On Next, ValidatePageData checks the
 * inputs, SavePageData writes lists into the parent wizard's data store, and base.Next then
 * navigates. NextPage picks the following page by name from the same radio-button state.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Utility.IO;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
	/// <summary>
	/// Summary description for SearchOptions.
	/// </summary>
	public class SearchOptionsPage : AlreRo.Components.QuickStart.Wizards.Templates.TopLogoWizardPage
	{
		private System.Windows.Forms.Label mTopLabel;
		/// <summary>
		/// The three radio buttons select the mode; mSearchLocationsButton starts checked.
		/// </summary>
		private System.Windows.Forms.RadioButton mSearchAllButton;
		private System.Windows.Forms.RadioButton mSearchLocationsButton;
		private System.Windows.Forms.RadioButton mNoSearchButton;
		/// <summary>
		/// The three checkboxes only have an effect in the locations mode; search-all ignores them
		/// and adds every fixed and CD drive.
		/// </summary>
		private System.Windows.Forms.CheckBox mMyComputerCheckBox;
		private System.Windows.Forms.CheckBox mCDRomCheckBox;
		private System.Windows.Forms.CheckBox mIncludeCheckBox;
		/// <summary>
		/// Enabled only when both the locations mode and mIncludeCheckBox are checked.
		/// </summary>
		private System.Windows.Forms.TextBox mLocationTextBox;
		private System.Windows.Forms.Button mBrowseButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		///<summary>
		///Constructor
		///</summary>
		public SearchOptionsPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Caption    = "Object Import Wizard: Search Options";
			LowerTitle = "Search Options";
			// Must follow InitializeComponent, because it reads the Checked values the designer
			// code sets. At start, locations mode is on and include is off, so the checkboxes are
			// enabled while the text box and Browse are disabled.
			EnableLocations();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            this.mTopLabel = new System.Windows.Forms.Label();
            this.mSearchAllButton = new System.Windows.Forms.RadioButton();
            this.mSearchLocationsButton = new System.Windows.Forms.RadioButton();
            this.mNoSearchButton = new System.Windows.Forms.RadioButton();
            this.mMyComputerCheckBox = new System.Windows.Forms.CheckBox();
            this.mCDRomCheckBox = new System.Windows.Forms.CheckBox();
            this.mIncludeCheckBox = new System.Windows.Forms.CheckBox();
            this.mLocationTextBox = new System.Windows.Forms.TextBox();
            this.mBrowseButton = new System.Windows.Forms.Button();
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
            // mTopLabel
            // 
            this.mTopLabel.Location = new System.Drawing.Point(8, 72);
            this.mTopLabel.Name = "mTopLabel";
            this.mTopLabel.Size = new System.Drawing.Size(344, 23);
            this.mTopLabel.TabIndex = 6;
            this.mTopLabel.Text = "Please choose your search and importing options.";
            // 
            // mSearchAllButton
            // 
            this.mSearchAllButton.Checked = false;
            this.mSearchAllButton.Location = new System.Drawing.Point(24, 112);
            this.mSearchAllButton.Name = "mSearchAllButton";
            this.mSearchAllButton.Size = new System.Drawing.Size(368, 24);
            this.mSearchAllButton.TabIndex = 7;
            this.mSearchAllButton.TabStop = true;
            this.mSearchAllButton.Text = "Search for all objects in all locations and import all.";
            this.mSearchAllButton.CheckedChanged += new System.EventHandler(this.mSearchAllButton_CheckedChanged);
            // 
            // mSearchLocationsButton
            // 
            this.mSearchLocationsButton.Checked = true;
            this.mSearchLocationsButton.Location = new System.Drawing.Point(24, 152);
            this.mSearchLocationsButton.Name = "mSearchLocationsButton";
            this.mSearchLocationsButton.Size = new System.Drawing.Size(352, 24);
            this.mSearchLocationsButton.TabIndex = 8;
            this.mSearchLocationsButton.Text = "Search for objects in the following locations:";
            this.mSearchLocationsButton.CheckedChanged += new System.EventHandler(this.mSearchLocationsButton_CheckedChanged);
            // 
            // mNoSearchButton
            // 
            this.mNoSearchButton.Location = new System.Drawing.Point(24, 320);
            this.mNoSearchButton.Name = "mNoSearchButton";
            this.mNoSearchButton.Size = new System.Drawing.Size(416, 24);
            this.mNoSearchButton.TabIndex = 9;
            this.mNoSearchButton.Text = "Do not search, I will browse and select the objects to install.";
            this.mNoSearchButton.CheckedChanged += new System.EventHandler(this.mNoSearchButton_CheckedChanged);
            // 
            // mMyComputerCheckBox
            // 
            this.mMyComputerCheckBox.Checked = false;
            this.mMyComputerCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.mMyComputerCheckBox.Location = new System.Drawing.Point(48, 176);
            this.mMyComputerCheckBox.Name = "mMyComputerCheckBox";
            this.mMyComputerCheckBox.Size = new System.Drawing.Size(280, 24);
            this.mMyComputerCheckBox.TabIndex = 11;
            this.mMyComputerCheckBox.Text = "My Computer";
            // 
            // mCDRomCheckBox
            // 
            this.mCDRomCheckBox.Checked = false;
            this.mCDRomCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.mCDRomCheckBox.Location = new System.Drawing.Point(48, 200);
            this.mCDRomCheckBox.Name = "mCDRomCheckBox";
            this.mCDRomCheckBox.Size = new System.Drawing.Size(256, 24);
            this.mCDRomCheckBox.TabIndex = 12;
            this.mCDRomCheckBox.Text = "CD/DVD Drive(s)";
            // 
            // mIncludeCheckBox
            // 
            this.mIncludeCheckBox.Location = new System.Drawing.Point(48, 224);
            this.mIncludeCheckBox.Name = "mIncludeCheckBox";
            this.mIncludeCheckBox.Size = new System.Drawing.Size(264, 24);
            this.mIncludeCheckBox.TabIndex = 13;
            this.mIncludeCheckBox.Text = "Include this location in the search:";
            this.mIncludeCheckBox.CheckedChanged += new System.EventHandler(this.mIncludeCheckBox_CheckedChanged);
            // 
            // mLocationTextBox
            // 
            this.mLocationTextBox.Location = new System.Drawing.Point(64, 248);
            this.mLocationTextBox.Name = "mLocationTextBox";
            this.mLocationTextBox.Size = new System.Drawing.Size(424, 22);
            this.mLocationTextBox.TabIndex = 14;
            this.mLocationTextBox.Text = "";
            // 
            // mBrowseButton
            // 
            this.mBrowseButton.Location = new System.Drawing.Point(64, 272);
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.Size = new System.Drawing.Size(72, 23);
            this.mBrowseButton.TabIndex = 15;
            this.mBrowseButton.Text = "Browse";
            this.mBrowseButton.Click += new System.EventHandler(this.mBrowseButton_Click);
            // 
            // SearchOptionsPage
            // 
            this.Controls.Add(this.mBrowseButton);
            this.Controls.Add(this.mLocationTextBox);
            this.Controls.Add(this.mIncludeCheckBox);
            this.Controls.Add(this.mCDRomCheckBox);
            this.Controls.Add(this.mMyComputerCheckBox);
            this.Controls.Add(this.mNoSearchButton);
            this.Controls.Add(this.mSearchLocationsButton);
            this.Controls.Add(this.mSearchAllButton);
            this.Controls.Add(this.mTopLabel);
            this.Name = "SearchOptionsPage";
            this.Controls.SetChildIndex(this.mTopLabel, 0);
            this.Controls.SetChildIndex(this.mSearchAllButton, 0);
            this.Controls.SetChildIndex(this.mSearchLocationsButton, 0);
            this.Controls.SetChildIndex(this.mNoSearchButton, 0);
            this.Controls.SetChildIndex(this.mMyComputerCheckBox, 0);
            this.Controls.SetChildIndex(this.mCDRomCheckBox, 0);
            this.Controls.SetChildIndex(this.mIncludeCheckBox, 0);
            this.Controls.SetChildIndex(this.mLocationTextBox, 0);
            this.Controls.SetChildIndex(this.mBrowseButton, 0);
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
		/// Determine if we allow the user to specify locations to look for object files based on the selected search option.
		/// </summary>
		private void EnableLocations()
		{
			// Recomputed from scratch on every call, so the result never depends on which control
			// changed or on how often it runs.
			bool check = mSearchLocationsButton.Checked;

			mMyComputerCheckBox.Enabled = check;
			mCDRomCheckBox.Enabled = check;
			mIncludeCheckBox.Enabled = check;
			// For example, in locations mode with include unchecked, check && false gives false,
			// so the path controls stay disabled.
			mLocationTextBox.Enabled = check && mIncludeCheckBox.Checked;
			mBrowseButton.Enabled = check && mIncludeCheckBox.Checked;
		}

		/// <summary>
		/// Validates all checkboxes on the radio button selections.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mSearchAllButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// A radio button raises CheckedChanged when it is checked and when it is unchecked, so
			// a mode switch runs EnableLocations twice; this is harmless because the method is
			// idempotent.
			EnableLocations();
		}

		/// <summary>
		/// Validates all checkboxes on the radio button selections.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mSearchLocationsButton_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableLocations();
		}

		/// <summary>
		/// Validates all checkboxes on the radio button selections.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mNoSearchButton_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableLocations();
		}

		/// <summary>
		/// Validates all checkboxes on the radio button selections.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mIncludeCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// The include box only affects the path text box and the Browse button.
			EnableLocations();
		}
		/// <summary>
		/// Opens the folder browsing dialog.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mBrowseButton_Click(object sender, System.EventArgs e)
		{		
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			
			// Only an OK result overwrites the text; Cancel leaves the earlier path in place.
			if (fbd.ShowDialog() == DialogResult.OK)
			{
				mLocationTextBox.Text = fbd.SelectedPath;
			}
		}

		/// <summary>
		/// Prepares data in the Wizard's memory structure based on what the user has selected on this WizardPage.
		/// </summary>
		private void SavePageData()
		{
			// Locations mode stores only the location list; no extension list is written, and
			// NextPage sends this mode to the ObjectFormats page.
			if (mSearchLocationsButton.Checked)
			{
                System.Collections.ArrayList locations = new System.Collections.ArrayList();

                #region Search Locations

                if (mMyComputerCheckBox.Checked)
                {
                    // This DriveInfo is the application's own IO helper, called with a drive-type
                    // filter; its string results are appended as they are.
                    string[] drives = DriveInfo.GetDrives(DriveType.Fixed);
                    locations.AddRange(drives);
                }

                if (mCDRomCheckBox.Checked)
                {
                    string[] drives = DriveInfo.GetDrives(DriveType.CDRom);
                    locations.AddRange(drives);
                }

                if (mIncludeCheckBox.Checked)
                {
                    // The path is stored as typed; ValidatePageData has already rejected an empty
                    // or missing directory before this runs.
                    locations.Add(mLocationTextBox.Text);
                }
                #endregion
                // The return keeps this mode out of the search-all branch below.
                base.ParentWizard.AddData("LocationArrayList", locations);
                return;
            }

            // Search-all stores a fixed extension list plus every fixed and CD drive, whatever the
            // checkboxes say; browse mode stores nothing on this page.
            if (mSearchAllButton.Checked)
            {
                // ArrayList to store the object file extensions
                System.Collections.ArrayList extensions = new System.Collections.ArrayList();
                #region Object File Extensions Array List

                // Nso extension
                int nsi = extensions.Add("nso");

                // Environmental extensions
                extensions.Add("rxf");

                // Lidar extensions
                int lidar = extensions.Add("mxf");

                // Offshore Race Routing extensions
                int route = extensions.Add("routes32_txt");
                // Extensions are stored without a leading dot, and some formats contribute two
                // entries.
                extensions.Add("marks32_txt");

                // Wind extensions
                int wind = extensions.Add("csv");
                extensions.Add("mff");

                // AIS extensions
                extensions.Add("geo");

                // Bar Reading extensions
                int bar = extensions.Add("oph");

                // Marker extensions
                int marker = extensions.Add("mrk");

                // Tide sonde extensions
                int tide = extensions.Add("t_d1");

                // Current sonde extensions
                int current = extensions.Add("c_d1");

                #endregion

                // ArrayList to store the object file locations
                System.Collections.ArrayList locations = new System.Collections.ArrayList();

                #region Object File Locations Array List

                // My computer location
                string[] drives = DriveInfo.GetDrives(DriveType.Fixed);
                // Adds the drives in the order they were returned, with fixed drives placed before
                // CD drives.
                for (int i = 0; i < drives.Length; i++)
                {
                    int typeIndex = locations.Add(drives[i]);
                }

                // CD Rom location
                drives = DriveInfo.GetDrives(DriveType.CDRom);
                for (int i = 0; i < drives.Length; i++)
                {
                    int typeIndex = locations.Add(drives[i]);
                }

                #endregion

                // If we don't want to search any specific locations then
                //		we will just add all possible file extensions as parameters
                //		and place everything in the memory structure.
                this.ParentWizard.AddData("ObjectExtensionsArrayList", extensions);
                // Writes the same key as the locations branch, so later pages read the list the
                // same way whichever mode produced it.
                this.ParentWizard.AddData("LocationArrayList", locations);
            }
        }

		/// <summary>
		/// Ensures that the data on this wizard page has validity.
		/// </summary>
		/// <returns></returns>
		private bool ValidatePageData()
		{
			// Only locations mode is validated; the other two modes always pass.
			if (mSearchLocationsButton.Checked)
			{
				if (mIncludeCheckBox.Checked)
				{
					string filePath = mLocationTextBox.Text;
					// Only the exact empty string is caught here, so a path made only of spaces
					// goes on to the DirectoryInfo check.
					if(filePath == "")
					{
						MessageBox.Show("You have selected to include other locations, you must name a location to continue.", "Invalid location");
                        return false;
					}

					try
					{
						// The DirectoryInfo constructor throws for malformed or too-long paths;
						// those three exception types become the same message as a missing
						// directory, and any other exception propagates.
						System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(filePath);

						if(!dirInfo.Exists)
						{
							DialogResult dlgRes = MessageBox.Show("Invalid path to include for other locations.  Please enter a valid path.", "Invalid location");
                            return false;
						}
					}
					catch(Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is System.IO.PathTooLongException)
					{
						DialogResult dlgRes = MessageBox.Show("Invalid path to include for other locations.  Please enter a valid path.", "Invalid location");
                        return false;
					}
				}

				// Non-short-circuit | on bools; at least one source must be ticked. An include
				// path that has passed validation is enough on its own.
				bool cbChecked = mMyComputerCheckBox.Checked | mCDRomCheckBox.Checked | mIncludeCheckBox.Checked;

				if(!cbChecked)
				{
					DialogResult dlgRes = MessageBox.Show("You must select a location to search.", "Choose a Location");
                    return false;
				}
			}

            return true;
		}

		/// <summary>
		/// Over loaded method for clicking of "Next" Button.
		/// </summary>
		protected override void Next()
		{
			// Validation runs first, so invalid input leaves the page in place with no data
			// written.
			if (!ValidatePageData())
			{
				return;
			}

			// Data is saved before base.Next, so the wizard's store is filled before the next page
			// is reached.
			SavePageData();
			base.Next ();
		}

		/// <summary>
		/// Determine what page to display next.  This is based on what the user selected for a seach option.
		/// </summary>
		public override WizardPage NextPage
		{
			get	
			{			
				string nextPage;
	         
                // Checked in this order, and the else branch covers the no-search mode.
                if (mSearchAllButton.Checked)
                {
                    //Searching all drives, then install everything found.
                    nextPage = "FindAllObjects";
                }
                else if (mSearchLocationsButton.Checked)
                {
                    //Searching locations, let then select which formats to search for.
                    nextPage = "ObjectFormats";
                }
                else
                {
                    //Browsing for objects, let then find the object(s) themselves.
                    nextPage = "BrowseForObject";
                }
				
				// Page names here must match the names the wizard registered its pages under.
				return this.ParentWizard.GetPage(nextPage);
			}
		}
	}
}
