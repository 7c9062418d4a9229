/*
 * Shows a summary of the selected navigation bin item, with a rich-text view filling the panel
 * and, when the GeneralOptions component enables it, a thumbnail docked on the right. Update is
 * called on each selection change. It moves the ModifiedEvent subscription from the previously
 * shown object to the new one, so edits to the shown object refresh the text. On each call the
 * thumbnail control is added or removed to match the current option, and the thumbnail is dimmed
 * in the night colour modes. One shared preview renderer draws every thumbnail and is disposed
 * with the panel.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Dialogs.NavManager
{
	public class NavManagerSummaryPanel: System.Windows.Forms.Panel
	{
		ThumbnailDisplay mThumbnailDisplay;
		/// <summary>
		/// Reused by every GenerateThumbnail call instead of being created per update.
		/// </summary>
		ProjectedShapePreview mPreview = new ProjectedShapePreview(null);
		RichTextObjectDisplay mRichTextObjectDisplay;

		public NavManagerSummaryPanel()
		{
			mRichTextObjectDisplay = new RichTextObjectDisplay(null, null);
            mRichTextObjectDisplay.Size = new System.Drawing.Size(100, 100);
			mRichTextObjectDisplay.Dock = System.Windows.Forms.DockStyle.Fill;

			this.Controls.Add(mRichTextObjectDisplay);
		

			// Created here but only added to Controls once Update sees the thumbnail option turned
			// on.
			mThumbnailDisplay = new ThumbnailDisplay();
			mThumbnailDisplay.Dock = DockStyle.Right;
			mThumbnailDisplay.Size = new System.Drawing.Size(200,200);

		}

        #region Update

        public void Update(ObjectBinItem binItem)
        {
            ISelectable[] selectables = null;

            if(binItem != null )
            {
                // If the item's object is not ISelectable, this array holds one null, so nothing
                // is hooked but the text view is still updated.
                selectables = new ISelectable[] { binItem.ViewableObject as ISelectable };

				// Assumes a non-null Objects array has at least one element.
				if(mRichTextObjectDisplay.Objects != null)
				{
					var prevObj = mRichTextObjectDisplay.Objects[0] as ISelectable;
					// Unhook the old object only when the selection changed; a re-selected object
					// is unhooked by the add below before it is hooked again.
					if(!object.ReferenceEquals(prevObj, selectables[0]))	// check for change
					{
						if(prevObj != null)
						{
							prevObj.ModifiedEvent -= new EventHandler(NavManagerSummaryPanel_ModifiedEvent);
						}
					}
				}

				if(selectables[0] != null)
				{
					// Delegates built from the same instance method compare equal, so this removes
					// any earlier subscription and keeps at most one.
					selectables[0].ModifiedEvent -= new EventHandler(NavManagerSummaryPanel_ModifiedEvent);
					selectables[0].ModifiedEvent += new EventHandler(NavManagerSummaryPanel_ModifiedEvent);
				}
            }

        
            else
            {
				// A null item clears the display by unhooking the old object and passing null
				// selectables below.
				if(mRichTextObjectDisplay.Objects != null)
				{
					var prevObj = mRichTextObjectDisplay.Objects[0] as ISelectable;
					if(prevObj != null)
					{
						prevObj.ModifiedEvent -= new EventHandler(NavManagerSummaryPanel_ModifiedEvent);
					}
				}
				
			}

			this.mRichTextObjectDisplay.Font = new System.Drawing.Font("Courier", 15);
            mRichTextObjectDisplay.Update(null, selectables);
			

			Bitmap thumbnail = null;
            Option GeneralOptions = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			if(GeneralOptions != null)
			{
				if(GeneralOptions.ShowThumbnailPreviewInNavManager)
				{
					if (!this.Controls.Contains(mThumbnailDisplay))
					{
						this.Controls.Add(mThumbnailDisplay);
					}
				}
				if (!GeneralOptions.ShowThumbnailPreviewInNavManager)
				{
					if (this.Controls.Contains(mThumbnailDisplay))
					{
						this.Controls.Remove(mThumbnailDisplay);
					}
				}
			}

			// Otherwise the thumbnail stays null, which clears the thumbnail display.
			if(binItem != null && GeneralOptions != null && GeneralOptions.ShowThumbnailPreviewInNavManager)
			{
                thumbnail = ThumbnailCache.GenerateThumbnail(binItem, new Size(150, 150), mPreview, 0);
				try
				{
					// Alpha dims the thumbnail: 100 of 255 in Night (dusk) mode, 50 in Night_2, and
					// left opaque in any other mode.
					int alpha = 255;
                    if ((ComponentToolbox.GetComponent("GeneralOptions") as Option).ApplicationColorMode == ApplicationColorMode.Night)
						alpha = 100;
                    else if ((ComponentToolbox.GetComponent("GeneralOptions") as Option).ApplicationColorMode == ApplicationColorMode.Night_2)
						alpha = 50;
					// Color.FromArgb(alpha, pixel) keeps the RGB and replaces only alpha, so with
					// alpha 100 a pixel (255, 200, 10, 10) becomes (100, 200, 10, 10).
					if(alpha < 255)
					{
						for (int x = 0; x < thumbnail.Width; x++)
						{
							for (int y = 0; y < thumbnail.Height; y++)
							{
								Color pixelColor = thumbnail.GetPixel(x, y);
								Color newColor = Color.FromArgb(alpha, pixelColor);
								thumbnail.SetPixel(x, y, newColor);
							}
						}
					}
				}
				catch
				{
					// Any exception here, including a null thumbnail in a night mode, is logged
					// and the unshaded thumbnail is still shown.
					ErrorLog.Add("NavmanagerControls.Update", "Error shading" +
						" thumbnail");
				}
			}
		
			mThumbnailDisplay.Thumbnail = thumbnail;
        }

		void NavManagerSummaryPanel_ModifiedEvent(object sender, EventArgs e)
		{
			// ModifiedEvent may be raised off the UI thread, and BeginInvoke queues the refresh
			// there without blocking the sender.
			if (mRichTextObjectDisplay.InvokeRequired)
			{
				mRichTextObjectDisplay.BeginInvoke(new MethodInvoker(delegate { mRichTextObjectDisplay.Update(); }));
			}
			else
			{
				mRichTextObjectDisplay.Update();
			}
		}

        #endregion Update

		protected override void Dispose(bool disposing)
		{
			// The preview is disposed whatever the value of disposing.
			mPreview.Dispose();
			base.Dispose (disposing);
		}
	}
}
