/*
 * Modal grid of icons from which the user picks one, optionally with a button to load an image
 * file instead. Instances come only from CreateChooser or CreateBrowser, which differ in
 * AllowBrowse. The two DialogBinder attributes name these as the dialog's creators, IconNames as
 * its data and Result as its result. Setting IconNames builds the icon grid and then the buttons,
 * which the Load handler expects to exist. Clicking an icon or loading a file records the
 * selection and closes with OK; Cancel clears it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Collections;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Products.MapCruiser.Dialogs.Components;

using Xenocode.Client.Attributes;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Products.MapCruiser.Dialogs
{
 [AlreRo.Common.Fundamental.Binders.DialogBinder("Dialogs.Inputs.IconBrowser", Modal = true,
                                                 Result = "Result",
                                                 Control = "CreateBrowser",
                                                 Data = "IconNames"
                                                 )]
 [AlreRo.Common.Fundamental.Binders.DialogBinder("Dialogs.Inputs.IconChooser", Modal = true,
                                                 Result = "Result",
                                                 Control = "CreateChooser",
                                                 Data = "IconNames"
                                                 )]
 public class IconDialog : System.Windows.Forms.Form
 {
  /// <summary>
  /// The grid is always seven icons wide, and each cell is 32 pixels square, doubled in tablet
  /// mode.
  /// </summary>
  private int mNumColumns = 7;
  private int mIconSize = 32;

  private System.ComponentModel.IContainer components;
  private PushButton mBrowseButton;
  private PushButton mCancelButton;
  private int mNumRows;
  private System.Collections.ArrayList mIconBoxList;
  private Bitmap mSelectedBitmap = null;
  private string mSelectedBitmapName = "";
  /// <summary>
  /// A value of -1 with an empty name means nothing is selected; Cancel restores these values.
  /// </summary>
  private int mSelectedBitmapIndex = -1;
  private ToolTip mToolTip;

  private IconDialog()
  {
   InitializeComponent();
   ProjectAppearance.FormatForm(this);
   this.StartPosition = FormStartPosition.CenterScreen;
   Load += new EventHandler(IconDialog_Load);
  }

  [RenameSymbol(false)]
  public static IconDialog CreateChooser
  {
   get
   {
    return new IconDialog
    {
     AllowBrowse = false
    };
   }
  }

  [RenameSymbol(false)]
  public static IconDialog CreateBrowser
  {
   get
   {
    return new IconDialog
    {
     AllowBrowse = true
    };
   }
  }

  [RenameSymbol(false)]
  public ArrayList_string_ IconNames
  {
   // Reading gives null; only the setter matters, and each set builds a grid from the names.
   get { return null; }
   set { InitializeResources(value); }
  }

  [RenameSymbol(false)]
  public static bool TabletMode
  {
   get
   {
    // False when no GeneralOptions component exists or it is not an Option.
    Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
    if (option != null)
     return option.TabletMode;
    return false;
   }
  }

  public void InitializeResources(ArrayList_string_ names)
  {
   ProgramColors colors = ComponentToolbox.GetComponent("ProgramColors") as ProgramColors;
   this.BackColor = colors.BackColor;

   ImageList imageList = null;
   // Images are expected to line up with names by index, since each box below takes its image from
   // imageList and its name and tool tip from names.
   imageList = ((IconManager)ComponentToolbox.GetComponent("IconManager")).
    GetIcons(names);

   // Integer division counts only full rows, so 10 names give 1 and 14 give 2; SetupDialog adds
   // one row of height to this.
   mNumRows = names.Count / mNumColumns;

   this.SuspendLayout();
  
   mIconBoxList = new ArrayList();

   try
   {
    int iconSizeMultiplier = 1;
    if (TabletMode)
     iconSizeMultiplier = 2;

    int columnPosition = 0;
    int rowPosition = 0;
    for (int i = 0, iEnd = imageList.Images.Count; i < iEnd; ++i)
    {
     IconBox newIconBox = new Components.IconBox();
     newIconBox.BackColor = colors.BackColor;
     // Cells fill left to right and wrap after mNumColumns. With 32-pixel icons the ninth (i = 8)
     // sits at column 1, row 1, at (32, 32), or (64, 64) in tablet mode.
     newIconBox.Location = new Point(columnPosition * mIconSize * iconSizeMultiplier, rowPosition * mIconSize * iconSizeMultiplier);
     newIconBox.Size = new Size(mIconSize * iconSizeMultiplier, mIconSize * iconSizeMultiplier);
     // Equals i, so tab order follows the grid order.
     newIconBox.TabIndex = rowPosition * mNumColumns + columnPosition;
     newIconBox.Click += new EventHandler(iconBox_Click);
     newIconBox.Image = imageList.Images[i];
     // Drops the last four characters, meant as a dot and three-letter extension, so "anchor.bmp"
     // becomes "anchor"; shorter names throw.
     newIconBox.ImageName = (names[i]).Substring(0, names[i].Length - 4);
     newIconBox.Index = i;
     newIconBox.ToolTip = ((IconManager)ComponentToolbox.GetComponent("IconManager")).GetSmallToolTip(names[i]);

     int index = mIconBoxList.Add(newIconBox);

     this.Controls.Add(newIconBox);

     ++columnPosition;

     if (columnPosition >= mNumColumns)
     {
      columnPosition = 0;
      ++rowPosition;
     }
    }
   }
   catch (System.Exception ex)
   {
    // An exception ends the loop, leaving only the boxes added so far, and setup still continues
    // below.
    ErrorLog.Add(ex, "IconDialog.InitializedResources");
   }

   this.ResumeLayout();

   SetupDialog();
  }

  [RenameSymbol(false)]
  public object[] Result
  {
   get
   {
    if (DialogResult == DialogResult.OK)
     return new object[] { mSelectedBitmapName, mSelectedBitmapIndex, mSelectedBitmap };

    return null;
   }
  }

  public Bitmap SelectedBitmap
  {
   get { return mSelectedBitmap; }
  }

  public string SelectedBitmapName
  {
   get { return mSelectedBitmapName; }
  }

  public int SelectedBitmapIndex
  {
   get { return mSelectedBitmapIndex; }
  }

  private bool mAllowBrowse = true;
  public bool AllowBrowse
  {
   get { return mAllowBrowse; }
   set { mAllowBrowse = value; }
  }

  private void InitializeComponent()
  {
   this.components = new System.ComponentModel.Container();
   mToolTip = new ToolTip(components);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
   this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
   this.BackColor = System.Drawing.SystemColors.ControlLight;
   this.AutoSize = true;
   this.MaximumSize = new System.Drawing.Size(225, 250);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
   this.MaximizeBox = false;
   this.MinimizeBox = false;
   this.Name = "IconDialog";
   this.ShowInTaskbar = false;
   this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
   this.Text = "Icon Chooser";
  }

  private void SetupDialog()
  {
   ProgramColors colors = ComponentToolbox.GetComponent("ProgramColors") as ProgramColors;

   // Check for Tablet Mode
   int iconSizeMultiplier = 1;
   if (TabletMode)
   {
    iconSizeMultiplier = 2;
    // Removes the 225 by 250 size cap set in InitializeComponent so the doubled grid can fit.
    this.MaximumSize = Size.Empty;
   }
   // Set size of dialog - allowing for 28 px at the bottom for the buttons

   int dialogWidth = mNumColumns * mIconSize * iconSizeMultiplier;
   // One extra icon row plus 28 pixels for the buttons: 10 names give (1 + 1) * 32 + 28 = 92, with
   // a width of 7 * 32 = 224.
   int dialogHeight = (mNumRows + 1) * mIconSize * iconSizeMultiplier + 28;

   this.ClientSize = new Size(dialogWidth, dialogHeight);

   // Add Cancel Button
   mCancelButton = new PushButton();
   // Half the form's outer width. Cancel is right-aligned and Browse sits at the left edge on the
   // same bottom line.
   mCancelButton.Width = (this.Width / 2);
   mCancelButton.Height = 23;
   mCancelButton.Location = new Point(dialogWidth - mCancelButton.Width, dialogHeight - mCancelButton.Height);
   mCancelButton.Name = "Cancel";
   mCancelButton.Text = "Cancel";
   mCancelButton.TabIndex = 0;
   mCancelButton.ForeColor = colors.ForeColor;
   mCancelButton.BackColor = colors.TextBackColor;
   mCancelButton.BorderColor = Color.Black;
   mCancelButton.DrawBorderOnHover = false;
   mCancelButton.CenterImage = false;
   mCancelButton.CenterImage = false;
   mCancelButton.AlwaysDrawBorder = false;
   mCancelButton.Click += new EventHandler(mCancelButton_Click);
   mToolTip.SetToolTip(mCancelButton, "Cancel");

   // Add Browse Button
   mBrowseButton = new PushButton();
   mBrowseButton.Width = (this.Width / 2);
   mBrowseButton.Height = 23;
   mBrowseButton.Location = new Point(0, dialogHeight - mCancelButton.Height);
   mBrowseButton.Name = "Additional...";
   mBrowseButton.Text = "Additional...";
   mBrowseButton.TabIndex = 1;
   mBrowseButton.ForeColor = colors.ForeColor;
   mBrowseButton.BackColor = colors.TextBackColor;
   mBrowseButton.BorderColor = Color.Black;
   mBrowseButton.DrawBorderOnHover = false;
   mBrowseButton.CenterImage = false;
   mBrowseButton.CenterImage = false;
   mBrowseButton.AlwaysDrawBorder = false;
   mBrowseButton.Click += new EventHandler(mBrowseButton_Click);
   mToolTip.SetToolTip(mBrowseButton, "Browse for icon");

   this.Controls.Add(mCancelButton);
   this.Controls.Add(mBrowseButton);

   this.ResumeLayout();
  }

  protected override void Dispose(bool disposing)
  {
   if (disposing && (components != null))
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  private void iconBox_Click(object sender, EventArgs e)
  {
   IconBox iconBox = (IconBox)sender;
   mSelectedBitmap = (Bitmap)iconBox.Image;
   mSelectedBitmapName = iconBox.ImageName;
   mSelectedBitmapIndex = iconBox.Index;
   this.DialogResult = DialogResult.OK;
   this.Close();
  }

  private void mCancelButton_Click(object sender, EventArgs e)
  {
   mSelectedBitmap = null;
   mSelectedBitmapName = "";
   mSelectedBitmapIndex = -1;
   this.DialogResult = DialogResult.Cancel;
   this.Close();
  }

  private void IconDialog_Load(object sender, EventArgs e)
  {
   // Applied on Load, by which time SetupDialog has created mBrowseButton. Because mAllowBrowse is
   // read here, changing AllowBrowse after the dialog loads has no effect.
   if (mAllowBrowse)
   {
    this.mBrowseButton.Visible = true;
   }
   else
   {
    this.mBrowseButton.Visible = false;
   }
  }

  private void mBrowseButton_Click(object sender, EventArgs e)
  {
   OpenFileDialog fd = new OpenFileDialog();
   fd.Multiselect = false;
   fd.Filter = "Image Files(*.BMP;*.JPG)|*.BMP;*.JPG|All files (*.*)|*.*";
   if (fd.ShowDialog() == DialogResult.OK)
   {
    string strFilename = fd.FileName;
    Bitmap bitmap = null;
    try
    {
     // A file that fails to load is ignored and the dialog stays open.
     bitmap = (Bitmap)Bitmap.FromFile(strFilename);
    }
    catch
    {
     bitmap = null;
    }

    if (bitmap != null)
    {
     // Whatever colour the top-left pixel has becomes transparent throughout the image.
     bitmap.MakeTransparent(bitmap.GetPixel(0, 0));
     mSelectedBitmap = bitmap;
     // The selection name becomes the full file path, and the index is left as it was, which is -1
     // in a dialog that has had no icon chosen.
     mSelectedBitmapName = strFilename;
     this.DialogResult = DialogResult.OK;
     this.Close();
    }
   }
  }
 }
}
