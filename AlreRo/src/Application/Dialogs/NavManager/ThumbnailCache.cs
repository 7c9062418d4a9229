using System;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Threading;

using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Viewable;

using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Orienteering.Locations;
using AlreRo.Common.Modeling.Orienteering;
using N = AlreRo.Common.Modeling;

using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Interactive.Objects;

using AlreRo.Application.Actions;

using GlacialComponents.Controls.GlacialListView;



namespace AlreRo.Application.Dialogs.NavManager	// This is a dependent class, so it belongs here.
{
	/// <summary>
	/// Builds list-view thumbnails on one background thread and caches them by viewable object
	/// through weak references, so the GC can reclaim unused bitmaps.
	/// </summary>
	public class ThumbnailCache
	{
		const int mPurgeLimit = 100;
		int mTextHeight = 20;
		/// <summary>
		/// The count is static, so purging is paced across all caches. Reads and writes happen
		/// under each instance's own mThumbnails lock.
		/// </summary>
		static int mPurgeCount;

		ArrayList mSubItemsList;
		Hashtable mThumbnails;
		Thread mThread;
		Size mThumbnailSize;
		Bitmap mTempBitmap = null;
		GlacialListView mListView;

		ProjectedShapePreview mPreview;

		public ThumbnailCache(Size thumbnailSize, int textHeight, GlacialListView listView) 
		{
			mSubItemsList = new ArrayList();
			mThumbnails = new Hashtable();

			mThumbnailSize = thumbnailSize;
			mListView = listView;

			mPreview = new ProjectedShapePreview((ProjectedShape) null);
			mTextHeight = textHeight;

			ApplicationManager.PrimaryDataSourceChanged += new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			
			((AlreRo.Common.Fundamental.Utility.Option)ComponentToolbox.GetComponent("GeneralOptions")).ColorModeChanged += new EventHandler(Instance_ColorModeChanged);
		}

		/// <summary>
		/// Static monitor that the worker holds while running and releases only inside
		/// Monitor.Wait; AddItem pulses it to wake the worker.
		/// </summary>
		static object mThreadSyncObject = new object();

		/// <summary>
		/// Set by the worker, under the mSubItemsList lock, when it found the list empty and is
		/// about to wait; AddItem clears it and wakes the worker.
		/// </summary>
		bool mWorkerIdle;

		public void Abort()
		{
			// Locks are taken in the order this, then mThreadSyncObject. Other code must take them
			// in the same order or risk deadlock.
			CriticalSection.Enter(this, "ThumbnailCache.Abort");
			try
			{
				CriticalSection.Enter(mThreadSyncObject, "ThumbnailCache.Abort");
				try
				{
					ApplicationManager.PrimaryDataSourceChanged -= new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
					((AlreRo.Common.Fundamental.Utility.Option)ComponentToolbox.GetComponent("GeneralOptions")).ColorModeChanged -= new EventHandler(Instance_ColorModeChanged);

					if (!object.ReferenceEquals(mPreview, null))
					{
						mPreview.Dispose();
					}

					if (mThread != null) 
					{
						mThread.Abort();
					}
					mThread = null;
				}
				finally
				{
					CriticalSection.Exit(mThreadSyncObject);
				}
			}
			finally
			{
				CriticalSection.Exit(this);
			}
		}

		public void AddItem(NSGLVSubItem subItem) 
		{
			// A busy worker picks up the new item itself. A worker that found the list empty is
			// woken; it releases mThreadSyncObject as it starts waiting, so this blocks only briefly.
			CriticalSection.Enter(this, "ThumbnailCache");
			try
			{
				bool workerIdle = false;
				CriticalSection.Enter(mSubItemsList, "ThumbnailCache");
				try
				{
					// Add the given item for thumbnail generation.
					mSubItemsList.Add(subItem);
					workerIdle = mWorkerIdle;
					mWorkerIdle = false;
				}
				finally
				{
					CriticalSection.Exit(mSubItemsList);
				}
	
				// Check if the thread needs to be started up.
				if (mThread == null) 
				{
					// Start a new thread.
					mThread = new Thread(new ThreadStart(Generate));
					// Invariant culture keeps any formatting on the worker independent of the
					// user's locale.
					mThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
					// NOTE: update IsBackgroundThread.cs if you rename the thread.
					mThread.IsBackground = true;
					mThread.Name = "GenerateThumbnails";
					mThread.Start();
				} 
				else if (workerIdle)
				{
					CriticalSection.Enter(mThreadSyncObject, "ThumbnailCache.AddItem wake idle worker");
					Monitor.Pulse(mThreadSyncObject);

					CriticalSection.Exit(mThreadSyncObject);
				}
			}
			finally
			{
				CriticalSection.Exit(this);
			}
		}

		public void ClearItems()
		{
			CriticalSection.Enter(mSubItemsList, "ThumbnailCache.ClearItems");
			try
			{
				mSubItemsList.Clear();
			}
			finally
			{
				CriticalSection.Exit(mSubItemsList);
			}
		}

		void Generate() 
		{
			// The lock is held for the worker's whole life and released only while waiting, so a
			// pulse can only be delivered while the worker is idle.
			CriticalSection.Enter(mThreadSyncObject, "ThumbnailCache.Generate");
			try
			{
				while (true) 
				{
					NSGLVSubItem subItem = null;
					bool wait = false;

					CriticalSection.Enter(mSubItemsList, "ThumbnailCache.Generate");
					try
					{
						// Get the next NSGLVSubItem off the list.
						if (mSubItemsList.Count > 0) 
						{
							subItem = mSubItemsList[0] as NSGLVSubItem;

							mSubItemsList.RemoveAt(0);

							if (subItem == null)
							{
								// A null entry is skipped, and the finally block still releases
								// the list lock.
								continue;
							}
						}
						else
						{
							// Wait for more.
							wait = true;
							mWorkerIdle = true;
						}
					}
					finally
					{
						CriticalSection.Exit(mSubItemsList);
					}

					if (wait)
					{
						// Wait (and release mThreadSyncObject)
						Monitor.Wait(mThreadSyncObject);
						continue;
					}
		
					// Get the ObjectBinItem.
					ObjectBinItem item = subItem.Tag as ObjectBinItem;

					if (null == item)
					{
						continue;
					}

					// Look for an existing thumbnail in the cache first.
					if (GetThumbnail(item.ViewableObject) != null)
					{
						continue;
					}
					Bitmap bitmap;

					// Generate the thumbnail.
					bitmap = GenerateThumbnail(item);

					subItem.Image = bitmap;
					AddThumbnail(item, bitmap);
					// Called from the worker thread; only Invalidate is used on the list view.
					RefreshListView();
				}
			}
			finally
			{
				CriticalSection.Exit(mThreadSyncObject);
			}
		}

		Bitmap GenerateThumbnail(ObjectBinItem binItem)
		{
			return GenerateThumbnail(binItem, mThumbnailSize, mPreview, mTextHeight);
		}

		/// <summary>
		/// Every bitmap gets textHeight extra rows under the image for the label. Track thumbnails
		/// already held by TrackInfo come back unchanged, with no border or label added.
		/// </summary>
		public static Bitmap GenerateThumbnail(ObjectBinItem binItem, Size thumbnailSize, ProjectedShapePreview preview, int textHeight)
			{
			Bitmap bitmap = null;

			Size size = thumbnailSize;
			TrackInfo ti = binItem.ViewableObject as TrackInfo;
			bool skip = false;

			if (binItem.ViewableObject is ISingleChartInfo)
			{
				ISingleChartInfo ci = binItem.ViewableObject as ISingleChartInfo;
				MapView mv = ActionHelpers.PrimaryView;

				// See if the existing thumbnail in the IChartInfo.
				if (ci.Thumbnail(mv) == null)
				{
					ci.GenerateThumbnail(mv);
					ci.IncrementVersion();

					if (ci.Thumbnail(mv) == null)
					{
						ErrorLog.Add("ERROR CREATING THUMBNAIL FOR CHARTINFO: " + ci.FullFilename);
					}
				}

				// Create a background bitmap.
				bitmap = new Bitmap(size.Width, size.Height + textHeight); // room for text
				
				// Special case... see if the thumbnail is not available.
				if (ci.Thumbnail(mv) == null)
				{
					// Show "N/A"

					// Obtain a graphics object for the background bitmap.
					Graphics graphics = Graphics.FromImage(bitmap);

					// Draw "N/A" on the background bitmap.
					graphics.DrawString("N/A", new Font("Arial", 9), Brushes.Black, 
						new RectangleF(0, 0, bitmap.Width, bitmap.Height));

					// Release the graphics object.
					graphics.Dispose();

					// Return now.
					return bitmap;
				}

				// Determine the scaling factor.
				float aspectRatio = ((float)ci.Thumbnail(mv).Width)/((float)ci.Thumbnail(mv).Height);

				float height, width;

				// Fits the chart thumbnail into the box while keeping its aspect ratio, e.g. a
				// 200x100 source in a 100x100 box draws 100x50 at y=25.
				if (aspectRatio < 1.0)
				{
					height = (float)size.Height;
					width = height * aspectRatio;
				}
				else
				{
					width = (float)size.Width;
					height = width/aspectRatio;
				}

				// Calculate the destination rectangle.
				int x, y;

				x = (size.Width - (int)width)/2;
				y = (size.Height - (int)height)/2;

				// Obtain a graphics object for the background bitmap.
				Graphics g = Graphics.FromImage(bitmap);

				// Draw the scaled image.
				g.DrawImage(ci.Thumbnail(mv), new Rectangle(x, y, (int)width, (int)height), 
					new Rectangle(0, 0, ci.Thumbnail(mv).Width, ci.Thumbnail(mv).Height),
					GraphicsUnit.Pixel);

				// Release the graphics object.
				g.Dispose();
			}
			else if (binItem.ViewableObject is ProjectedShape)
			{
				ProjectedShape shape = binItem.ViewableObject as ProjectedShape;

				// A TrackInfo reuses its stored thumbnail, or else previews its Track instead of
				// the info object.
				if (ti != null)
				{
					if ((bitmap = ti.Thumbnail) != null)
					{
						skip = true;
					}
					else if (ti.Track != null)
					{
						shape = ti.Track;
					}
				}

				if (!skip)
				{
					// Preview the item.
					preview.Shape = shape;

					// Create a background bitmap.
					bitmap = new Bitmap(size.Width, size.Height + textHeight); // room for text

					// Draw the preview to the background bitmap.
					preview.Draw(bitmap, size, /*orientation*/ 1);
				}
			}
			else if (binItem.ViewableObject is FishLocation)
			{
				FishLocation item = binItem.ViewableObject as FishLocation;

				// Create a temporary bitmap marker.
				TemporaryBitmapMarker marker = 
					new TemporaryBitmapMarker(item.Coordinate);

				marker.BitmapName = item.FullImagePath;
					
				// Preview the item.
				preview.Shape = marker;

				// Create a background bitmap.
				bitmap = new Bitmap(size.Width, size.Height + textHeight); // room for text

				// Draw the preview to the background bitmap.
				preview.Draw(bitmap, 1);
			}
			else if (binItem.ViewableObject is IFolder)
			{
				ViewableAttribute attr = ViewableAttribute.GetViewableAttribute(binItem.ViewableObject);

				// Create a background bitmap.
				bitmap = new Bitmap(size.Width, size.Height + textHeight); // room for text
					
				Bitmap folderIcon = ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).LoadBitmap(attr.LargeIcon);

				if (folderIcon != null)
				{
					// Obtain a graphics object for the background bitmap.
					Graphics g = Graphics.FromImage(bitmap);

					int offsetX = (size.Width/2) - (folderIcon.Width/2);
					int offsetY = (size.Height/2) - (folderIcon.Height/2);
					
					g.DrawImage(folderIcon, offsetX, offsetY);

					bitmap.MakeTransparent(folderIcon.GetPixel(0,0));

					// Release the graphics object.
					g.Dispose();
				}
			}

			// An object that matched none of the branches above has no bitmap: nothing to label.
			if (!skip && bitmap != null)
			{

				// Obtain a graphics object for the background bitmap.
				Graphics graphics = Graphics.FromImage(bitmap);

				// Draw a heavy border around the background bitmap.
				graphics.DrawRectangle(Pens.Gray, 0, 0, size.Width - 1, size.Height - 1);

				// Draw the background bitmap's label.
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;

				// label font size.
				graphics.DrawString(binItem.ViewableName, new System.Drawing.Font("Arial", 8), 
					new System.Drawing.SolidBrush(Color.Black), new RectangleF(0, size.Height, size.Width, 
					textHeight), sf);

				// Release the graphics object.
				graphics.Dispose();

				// Stores the finished bitmap on the track so later calls take the skip path.
				if ((null != ti) &&
					(!ti.ThumbnailExists) &&
					(ti.Track != null))
				{
					ti.Thumbnail = bitmap;
				}
			}

			return bitmap; // after drawing the border and label and cleanup
		}

		delegate void RefreshDelegate();

		void RefreshListView()
		{
			mListView.Invalidate();
		}

		public Size ThumbnailSize
		{
			get { return mThumbnailSize; }
			set 
			{ 
				mThumbnailSize = value;

				CriticalSection.Enter(mThumbnails, "ThumbnailGenerator.get_ThumbnailSize");
				try
				{
					// Since mThumbnailSize has changed, clear existing thumbnails.
					mThumbnails.Clear();
				}
				finally
				{
					CriticalSection.Exit(mThumbnails);
				}
			}
		}

		public Bitmap TempBitmap 
		{
			get 
			{
				if (mTempBitmap == null) 
				{
					// Uses a fixed 20 rather than mTextHeight, and is built only once, so a later
					// ThumbnailSize change does not resize it.
					int textHeight = 20;
					mTempBitmap = new Bitmap(mThumbnailSize.Width, 
											mThumbnailSize.Height + textHeight);

					// Get a graphics context and fill the temporary bitmap.
					Graphics graphics = Graphics.FromImage(mTempBitmap);

					// Draw the loading text on the temporary bitmap.
					graphics.DrawString("LOADING...", new System.Drawing.Font("Arial", 9), 
						Brushes.Black, 
						new RectangleF(0, 0, mTempBitmap.Width, mTempBitmap.Height));

					// Release the graphics context.
					graphics.Dispose();
				}
				return mTempBitmap;
			}
		}

		private void AddThumbnail(ObjectBinItem item, Bitmap bitmap) 
		{
			WeakReference wr = new WeakReference(bitmap);

			CriticalSection.Enter(mThumbnails, "ThumbnailGenerator.AddThumbnail");
			try
			{
				if (mThumbnails.Contains(item.ViewableObject)) 
				{
					mThumbnails[item.ViewableObject] = wr;
				} 
				else 
				{
					mThumbnails.Add(item.ViewableObject, wr);
				}

				// Clear out objects that have no reference.
				if (mPurgeCount >= mPurgeLimit)
				{
					mPurgeCount = 0;

					// Create the array.
					ArrayList purge = new ArrayList(100);

					// Walk using an iterator.
					IDictionaryEnumerator iter = mThumbnails.GetEnumerator();

					while(iter.MoveNext())
					{
						wr = iter.Value as WeakReference;

						if (! wr.IsAlive)
						{
							purge.Add(iter.Key);
						}
					}

					ErrorLog.Add("mThumbnails Length Before Purge " + mThumbnails.Count);

					foreach (object key in purge)
					{
						mThumbnails.Remove(key);
					}

					ErrorLog.Add("mThumbnails Length After Purge " + mThumbnails.Count);
				}
				else
				{
					mPurgeCount ++;
				}
			}
			finally
			{
				CriticalSection.Exit(mThumbnails);
			}
		}

		public Bitmap GetThumbnail(INavManagerObject obj)
		{
			CriticalSection.Enter(mThumbnails, "ThumbnailCache.GetThumbnail");
			try
			{
				WeakReference wr;

				if ((wr = mThumbnails[obj] as WeakReference) != null)
				{
					if (wr.IsAlive)
					{
						// Target can still be null if the bitmap is collected right after the
						// IsAlive check; callers must handle a null result.
						return wr.Target as Bitmap;
					}
				}
			}
			finally
			{
				CriticalSection.Exit(mThumbnails);
			}
			return null;
		}

		void ApplicationManager_DataSourceChanged(string source)
		{
			Reset();
		}
		
		/// <summary>
		/// The thread is aborted, cached bitmaps and pending items are dropped, and the next
		/// AddItem starts a new thread. Called when the data source or colour mode changes.
		/// </summary>
		public void Reset()
		{
			CriticalSection.Enter(this, "ThumbnailCache.Reset");
			try
			{
				if (mThread != null) 
				{
					mThread.Abort();
					mThread = null;
				}

				CriticalSection.Enter(mThumbnails, "ThumbnailCache.Reset");
				try
				{
					// Clear existing thumbnails.
					mThumbnails.Clear();
				}
				finally
				{
					CriticalSection.Exit(mThumbnails);
				}

				ClearItems();
			}
			finally
			{
				CriticalSection.Exit(this);
			}
		}

		void Instance_ColorModeChanged(object sender, EventArgs e)
		{
			Reset();
		}
	}
}
