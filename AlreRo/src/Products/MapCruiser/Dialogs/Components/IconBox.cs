using System;
using System.Windows.Forms;

namespace AlreRo.Products.MapCruiser.Dialogs.Components
{
 /// <summary>
 /// One icon of the icon dialog's grid: the image centred, its name and index in the list, and
 /// its tool tip. Clicking it chooses the icon.
 /// </summary>
 public class IconBox : PictureBox
 {
  private string mImageName = "";
  private int mIndex = -1;
  private System.Windows.Forms.ToolTip mToolTip = new System.Windows.Forms.ToolTip();

  public IconBox()
  {
   SizeMode = PictureBoxSizeMode.CenterImage;
   Cursor = Cursors.Hand;
  }

  /// <summary>The icon's name (its file name without the extension).</summary>
  public string ImageName
  {
   get { return mImageName; }
   set { mImageName = value; }
  }

  /// <summary>The icon's index in the dialog's list of names.</summary>
  public int Index
  {
   get { return mIndex; }
   set { mIndex = value; }
  }

  public string ToolTip
  {
   get { return mToolTip.GetToolTip(this); }
   set { mToolTip.SetToolTip(this, value); }
  }

  protected override void Dispose(bool disposing)
  {
   if (disposing)
    mToolTip.Dispose();
   base.Dispose(disposing);
  }
 }
}
