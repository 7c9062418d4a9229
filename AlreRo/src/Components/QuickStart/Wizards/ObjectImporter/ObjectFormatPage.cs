/*
 * Wizard page that lets the user tick which object file formats to import and hands the chosen set
 * to the wizard. All boxes start checked, and the Select All and Select None buttons tick or clear
 * them together through SetEnabled. When the user presses Next, Next refuses to continue unless at
 * least one box is ticked. SavePageData then stores an ArrayList of extension tokens under
 * "ObjectExtensionsArrayList" in the parent wizard, and the wizard moves on to the "FindObjects"
 * page.
 */
using System;
using System.Collections;

using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using AlreRo.Common.Interactive.Dialogs;
using AlreRo.Common.Interactive.Dialogs.LayoutTools;
using AlreRo.Common.Fundamental.Utility;

using AlreRo.Components.QuickStart.Wizards.Templates;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
 public class ObjectFormatPage : TopLogoWizardPage
 {

  private Label mLabel;
  private Panel mPanel;
  private Button mSelectAllButton;
  private Button mSelectNoneButton;

  /// <summary>
  /// Each format checkbox appears in SavePageData, ValidatePageData and SetEnabled as well as
  /// InitializeComponent, so adding or removing a format means changing all four.
  /// </summary>
  private CheckBox mMaptechRouteCheckBox;
  private CheckBox mAlreRoCheckBox;
  private CheckBox mMaptechMarkerCheckBox;
  private CheckBox mMaptechRoutes32CheckBox;
  private CheckBox mMaptechMarks32CheckBox;
  private CheckBox mCSVCheckBox;
  private CheckBox mMarinaCheckBox;
  private CheckBox mGeoCheckBox;
  private CheckBox mPhotoCheckBox;
  private CheckBox mFishingCheckBox;
  private CheckBox mTidalCheckBox;
  private CheckBox mCurrentCheckBox;
  private CheckBox mGPXFileCheckBox;
  private CheckBox mKMLFileCheckBox;
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.Container components = null;

  public ObjectFormatPage() : base()
  {
   // This call is required by the Windows.Forms Designer.
   InitializeComponent();
   this.Caption = "Object Import Wizard: Object Formats";
   this.LowerTitle = "Object Formats";
   SetEnabled(true);
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   if (disposing)
   {
    if (components != null)
    {
     components.Dispose();
    }
   }
   base.Dispose(disposing);
  }

  #region Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
   this.mLabel = new System.Windows.Forms.Label();
   this.mPanel = new System.Windows.Forms.Panel();
   this.mCurrentCheckBox = new System.Windows.Forms.CheckBox();
   this.mTidalCheckBox = new System.Windows.Forms.CheckBox();
   this.mFishingCheckBox = new System.Windows.Forms.CheckBox();
   this.mPhotoCheckBox = new System.Windows.Forms.CheckBox();
   this.mGeoCheckBox = new System.Windows.Forms.CheckBox();
   this.mMarinaCheckBox = new System.Windows.Forms.CheckBox();
   this.mCSVCheckBox = new System.Windows.Forms.CheckBox();
   this.mMaptechMarks32CheckBox = new System.Windows.Forms.CheckBox();
   this.mMaptechRoutes32CheckBox = new System.Windows.Forms.CheckBox();
   this.mMaptechMarkerCheckBox = new System.Windows.Forms.CheckBox();
   this.mMaptechRouteCheckBox = new System.Windows.Forms.CheckBox();
   this.mAlreRoCheckBox = new System.Windows.Forms.CheckBox();
   this.mGPXFileCheckBox = new System.Windows.Forms.CheckBox();
   this.mKMLFileCheckBox = new System.Windows.Forms.CheckBox();
   this.mSelectAllButton = new System.Windows.Forms.Button();
   this.mSelectNoneButton = new System.Windows.Forms.Button();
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
   this.mLabel.Location = new System.Drawing.Point(16, 80);
   this.mLabel.Name = "mLabel";
   this.mLabel.Size = new System.Drawing.Size(464, 48);
   this.mLabel.TabIndex = 6;
   this.mLabel.Text = "Select the format of objects you wish to import.";
   // 
   // mPanel
   // 
   this.mPanel.Controls.Add(this.mCurrentCheckBox);
   this.mPanel.Controls.Add(this.mTidalCheckBox);
   this.mPanel.Controls.Add(this.mFishingCheckBox);
   this.mPanel.Controls.Add(this.mPhotoCheckBox);
   this.mPanel.Controls.Add(this.mGeoCheckBox);
   this.mPanel.Controls.Add(this.mMarinaCheckBox);
   this.mPanel.Controls.Add(this.mCSVCheckBox);
   this.mPanel.Controls.Add(this.mMaptechMarks32CheckBox);
   this.mPanel.Controls.Add(this.mMaptechRoutes32CheckBox);
   this.mPanel.Controls.Add(this.mMaptechMarkerCheckBox);
   this.mPanel.Controls.Add(this.mMaptechRouteCheckBox);
   this.mPanel.Controls.Add(this.mAlreRoCheckBox);
   this.mPanel.Controls.Add(this.mGPXFileCheckBox);
   this.mPanel.Controls.Add(this.mKMLFileCheckBox);
   this.mPanel.Location = new System.Drawing.Point(56, 144);
   this.mPanel.Name = "mPanel";
   this.mPanel.Size = new System.Drawing.Size(376, 160);
   this.mPanel.TabIndex = 15;
   // 
   // mCurrentCheckBox
   // 
   this.mCurrentCheckBox.Location = new System.Drawing.Point(200, 104);
   this.mCurrentCheckBox.Name = "mCurrentCheckBox";
   this.mCurrentCheckBox.Size = new System.Drawing.Size(128, 24);
   this.mCurrentCheckBox.TabIndex = 11;
   this.mCurrentCheckBox.Text = "Current Stations (d1)";
   // 
   // mTidalCheckBox
   // 
   this.mTidalCheckBox.Location = new System.Drawing.Point(200, 80);
   this.mTidalCheckBox.Name = "mTidalCheckBox";
   this.mTidalCheckBox.Size = new System.Drawing.Size(128, 24);
   this.mTidalCheckBox.TabIndex = 10;
   this.mTidalCheckBox.Text = "Tidal Stations (d1)";
   // 
   // mFishingCheckBox
   // 
   this.mFishingCheckBox.Location = new System.Drawing.Point(200, 128);
   this.mFishingCheckBox.Name = "mFishingCheckBox";
   this.mFishingCheckBox.Size = new System.Drawing.Size(144, 24);
   this.mFishingCheckBox.TabIndex = 9;
   this.mFishingCheckBox.Text = "Fishing Locations (mrk)";
   // 
   // mPhotoCheckBox
   // 
   this.mPhotoCheckBox.Location = new System.Drawing.Point(200, 56);
   this.mPhotoCheckBox.Name = "mPhotoCheckBox";
   this.mPhotoCheckBox.Size = new System.Drawing.Size(144, 24);
   this.mPhotoCheckBox.TabIndex = 8;
   this.mPhotoCheckBox.Text = "Photo Locations (oph)";
   // 
   // mGeoCheckBox
   // 
   this.mGeoCheckBox.Location = new System.Drawing.Point(200, 32);
   this.mGeoCheckBox.Name = "mGeoCheckBox";
   this.mGeoCheckBox.Size = new System.Drawing.Size(168, 24);
   this.mGeoCheckBox.TabIndex = 7;
   this.mGeoCheckBox.Text = "Geographic Locations (geo)";
   // 
   // mMarinaCheckBox
   // 
   this.mMarinaCheckBox.Location = new System.Drawing.Point(200, 8);
   this.mMarinaCheckBox.Name = "mMarinaCheckBox";
   this.mMarinaCheckBox.Size = new System.Drawing.Size(144, 24);
   this.mMarinaCheckBox.TabIndex = 6;
   this.mMarinaCheckBox.Text = "Marina Locations (mff)";
   // 
   // mCSVCheckBox
   // 
   this.mCSVCheckBox.Location = new System.Drawing.Point(8, 128);
   this.mCSVCheckBox.Name = "mCSVCheckBox";
   this.mCSVCheckBox.Size = new System.Drawing.Size(128, 24);
   this.mCSVCheckBox.TabIndex = 5;
   this.mCSVCheckBox.Text = "AlreRo/Nobeltec Object (csv)";
   // 
   // mMaptechMarks32CheckBox
   // 
   this.mMaptechMarks32CheckBox.Location = new System.Drawing.Point(8, 104);
   this.mMaptechMarks32CheckBox.Name = "mMaptechMarks32CheckBox";
   this.mMaptechMarks32CheckBox.Size = new System.Drawing.Size(184, 24);
   this.mMaptechMarks32CheckBox.TabIndex = 4;
   this.mMaptechMarks32CheckBox.Text = "Maptech Markers (marks32.txt)";
   // 
   // mMaptechRoutes32CheckBox
   // 
   this.mMaptechRoutes32CheckBox.Location = new System.Drawing.Point(8, 80);
   this.mMaptechRoutes32CheckBox.Name = "mMaptechRoutes32CheckBox";
   this.mMaptechRoutes32CheckBox.Size = new System.Drawing.Size(176, 24);
   this.mMaptechRoutes32CheckBox.TabIndex = 3;
   this.mMaptechRoutes32CheckBox.Text = "Maptech Routes (routes32.txt)";
   // 
   // mMaptechMarkerCheckBox
   // 
   this.mMaptechMarkerCheckBox.Location = new System.Drawing.Point(8, 56);
   this.mMaptechMarkerCheckBox.Name = "mMaptechMarkerCheckBox";
   this.mMaptechMarkerCheckBox.Size = new System.Drawing.Size(136, 24);
   this.mMaptechMarkerCheckBox.TabIndex = 2;
   this.mMaptechMarkerCheckBox.Text = "Maptech Marker (mxf)";
   // 
   // mMaptechRouteCheckBox
   // 
   this.mMaptechRouteCheckBox.Location = new System.Drawing.Point(8, 32);
   this.mMaptechRouteCheckBox.Name = "mMaptechRouteCheckBox";
   this.mMaptechRouteCheckBox.Size = new System.Drawing.Size(128, 24);
   this.mMaptechRouteCheckBox.TabIndex = 1;
   this.mMaptechRouteCheckBox.Text = "Maptech Route (rxf)";
   // 
   // mAlreRoCheckBox
   // 
   this.mAlreRoCheckBox.Location = new System.Drawing.Point(8, 8);
   this.mAlreRoCheckBox.Name = "mAlreRoCheckBox";
   this.mAlreRoCheckBox.Size = new System.Drawing.Size(136, 24);
   this.mAlreRoCheckBox.TabIndex = 0;
   this.mAlreRoCheckBox.Text = "AlreRo Object (nso)";
   // 
   // mGPXFileCheckBox
   // 
   this.mGPXFileCheckBox.Location = new System.Drawing.Point(8, 152);
   this.mGPXFileCheckBox.Name = "mGPXFileCheckBox";
   this.mGPXFileCheckBox.Size = new System.Drawing.Size(136, 24);
   this.mGPXFileCheckBox.TabIndex = 0;
   this.mGPXFileCheckBox.Text = "GPX Object (gpx)";
   // 
   // mKMLFileCheckBox
   // 
   this.mKMLFileCheckBox.Location = new System.Drawing.Point(8, 160);
   this.mKMLFileCheckBox.Name = "mKMLFileCheckBox";
   this.mKMLFileCheckBox.Size = new System.Drawing.Size(136, 24);
   this.mKMLFileCheckBox.TabIndex = 0;
   this.mKMLFileCheckBox.Text = "Google Object (kml)";
   // 
   // mSelectAllButton
   // 
   this.mSelectAllButton.Location = new System.Drawing.Point(72, 312);
   this.mSelectAllButton.Name = "mSelectAllButton";
   this.mSelectAllButton.TabIndex = 16;
   this.mSelectAllButton.Text = "Select All";
   this.mSelectAllButton.Click += new System.EventHandler(this.mSelectAllButton_Click);
   // 
   // mSelectNoneButton
   // 
   this.mSelectNoneButton.Location = new System.Drawing.Point(152, 312);
   this.mSelectNoneButton.Name = "mSelectNoneButton";
   this.mSelectNoneButton.Size = new System.Drawing.Size(96, 23);
   this.mSelectNoneButton.TabIndex = 17;
   this.mSelectNoneButton.Text = "Select None";
   this.mSelectNoneButton.Click += new System.EventHandler(this.mSelectNoneButton_Click);
   // 
   // ObjectFormatPage
   // 
   this.Controls.Add(this.mSelectNoneButton);
   this.Controls.Add(this.mSelectAllButton);
   this.Controls.Add(this.mPanel);
   this.Controls.Add(this.mLabel);
   this.Name = "ObjectFormatPage";
   this.Controls.SetChildIndex(this.mLabel, 0);
   this.Controls.SetChildIndex(this.mPanel, 0);
   this.Controls.SetChildIndex(this.mSelectAllButton, 0);
   this.Controls.SetChildIndex(this.mSelectNoneButton, 0);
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
  #endregion

  public override WizardPage NextPage
  {
   get { return ParentWizard.GetPage("FindObjects"); }
  }

  private void SavePageData()
  {
   // Tokens are added in this fixed order, not the on-screen order, and are extension-like keys
   // rather than literal extensions. The Maptech text files use an underscore for the dot, and
   // tidal and current stations, which share d1, are told apart by a t_ or c_ prefix.
   ArrayList extensionList = new ArrayList();

   if (mAlreRoCheckBox.Checked)
    extensionList.Add("nso");

   if (mMaptechRouteCheckBox.Checked)
    extensionList.Add("rxf");

   if (mMaptechMarkerCheckBox.Checked)
    extensionList.Add("mxf");

   if (mMaptechRoutes32CheckBox.Checked)
    extensionList.Add("routes32_txt");

   if (mMaptechMarks32CheckBox.Checked)
    extensionList.Add("marks32_txt");

   if (mCSVCheckBox.Checked)
    extensionList.Add("csv");

   if (mGPXFileCheckBox.Checked)
    extensionList.Add("gpx");

   if (mKMLFileCheckBox.Checked)
    extensionList.Add("kml");

   if (mMarinaCheckBox.Checked)
    extensionList.Add("mff");

   if (mGeoCheckBox.Checked)
    extensionList.Add("geo");

   if (mPhotoCheckBox.Checked)
    extensionList.Add("oph");

   if (mFishingCheckBox.Checked)
    extensionList.Add("mrk");

   if (mTidalCheckBox.Checked)
    extensionList.Add("t_d1");

   if (mCurrentCheckBox.Checked)
    extensionList.Add("c_d1");

   // Runs only after ValidatePageData succeeded, so the stored list always has at least one entry.
   ParentWizard.AddData("ObjectExtensionsArrayList", extensionList);
  }

  private bool ValidatePageData()
  {
   bool retVal = ( mMaptechRouteCheckBox.Checked   || 
      mAlreRoCheckBox.Checked   ||
      mMaptechMarkerCheckBox.Checked   ||
      mMaptechRoutes32CheckBox.Checked   ||
      mMaptechMarks32CheckBox.Checked   ||
      mCSVCheckBox.Checked   ||
      mMarinaCheckBox.Checked   ||
      mGeoCheckBox.Checked   ||
      mPhotoCheckBox.Checked   ||
      mFishingCheckBox.Checked   ||
      mTidalCheckBox.Checked   ||
      mCurrentCheckBox.Checked   ||
      mGPXFileCheckBox.Checked   ||
      mKMLFileCheckBox.Checked   );

   return retVal;
  }

  protected override void Next()
  {
   if (ValidatePageData() == false)
   {
    // A failed validation keeps the user on this page and saves nothing.
    MessageBox.Show("You must select at least one object format to continue.",
       "Select a format" );
    return;
   }

   SavePageData();
   // Saving comes first so the list is already in the wizard before navigation happens.
   base.Next ();
  }

  public override void Activated()
  {
   // Resizes the checkbox panel to fit its contents each time the page becomes active.
   Size newSize = FormLayoutTable.ResizeAndAdjust(mPanel, new FormLayoutOptions());
   mPanel.Size = newSize;
  }

  private void mSelectAllButton_Click(object sender, System.EventArgs e)
  {
   SetEnabled(true);
  }

  private void mSelectNoneButton_Click(object sender, System.EventArgs e)
  {
   SetEnabled(false);
  }

  private void SetEnabled(bool enabled)
  {
   mMaptechRouteCheckBox.Checked = enabled;
   mAlreRoCheckBox.Checked = enabled;
   mMaptechMarkerCheckBox.Checked = enabled;
   mMaptechRoutes32CheckBox.Checked = enabled;
   mMaptechMarks32CheckBox.Checked = enabled;
   mCSVCheckBox.Checked = enabled;
   mMarinaCheckBox.Checked = enabled;
   mGeoCheckBox.Checked = enabled;
   mPhotoCheckBox.Checked = enabled;
   mFishingCheckBox.Checked = enabled;
   mTidalCheckBox.Checked = enabled;
   mCurrentCheckBox.Checked = enabled;
   mGPXFileCheckBox.Checked = enabled;
   mKMLFileCheckBox.Checked = enabled;
  }
 }
}
