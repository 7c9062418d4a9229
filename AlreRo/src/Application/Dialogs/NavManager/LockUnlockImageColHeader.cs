/*
 * Column header that shows a lock icon on rows whose object is a locked ProjectedShape. The
 * constructor resolves two icons from the IconManager component, a grayscale one for the header
 * and a locked one for rows, and installs a LockComparer as a custom comparer so the column sorts
 * by locked state. IsValid limits the column to items whose object is a ProjectedShape.
 */
using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// Summary description for LockUnlockImageColHeader.
	/// </summary>
	public class LockUnlockImageColHeader : GLVColumn, IColumnableImage
	{
		private int		mLockImageIndex;

		public LockUnlockImageColHeader() : base()
		{
			Text = "";
			this.Width = 40;
			// Icon index is resolved once here; the cast throws if the registered component is not
			// an IconManager.
			mLockImageIndex = ((IconManager)ComponentToolbox.GetComponent("IconManager")).GetSmallIconIndex("mc_ob_16_locked");
			this.ComparerHelper = new LockComparer();
			this.ItemComparerType = ItemComparerTypes.Custom;
			this.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.ImageIndex = ((IconManager)ComponentToolbox.GetComponent("IconManager")).GetSmallIconIndex("mc_ob_16_lock_grayscale");
		}

		#region IColumnable
		public bool IsValid(ObjectBinItem obj)
		{
			// A null obj throws NullReferenceException here.
			if( obj.ViewableObject is ProjectedShape)
			{
				return true;
			}
			return false;
		}

		public int GetImageIndex(ObjectBinItem obj)
		{			
			ProjectedShape shape = obj.ViewableObject as ProjectedShape;

			if (shape != null) 	
				if (shape.IsLocked) 
					return  mLockImageIndex;				
			// -1 means no image: unlocked shapes and non-shapes show an empty cell.
			return -1;				
		}   
		#endregion
	}



}
