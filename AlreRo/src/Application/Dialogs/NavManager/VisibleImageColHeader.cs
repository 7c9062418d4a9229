/*
 * Column header that shows a visibility icon on rows whose object is a visible IDrawable. Icons
 * for the header and for rows come from the IconManager component at construction, and a
 * VisibleComparer is installed as the custom sort. IsValid accepts any item whose object is
 * IDrawable.
 */
using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping;
using System.Windows.Forms;



namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// Summary description for VisibleImageColHeader.
	/// </summary>
	public class VisibleImageColHeader: GLVColumn, IColumnableImage
	{
		private int		mVisibleImageIndex;

		public VisibleImageColHeader() : base()
		{
			Width = 40;
			Text = "";
			// Resolved once; the cast throws if the registered component is not an IconManager.
			mVisibleImageIndex = ((IconManager)ComponentToolbox.GetComponent("IconManager")).GetSmallIconIndex("mc_ob_16_visible");
			ItemComparerType = ItemComparerTypes.Custom;
			this.ImageIndex = ((IconManager)ComponentToolbox.GetComponent("IconManager")).GetSmallIconIndex("mc_ob_16_visible_grayscale");
			this.ComparerHelper = new VisibleComparer();
		}

		#region IColumnable
		public bool IsValid(ObjectBinItem obj)
		{
			// A null obj throws NullReferenceException here.
			return  obj.ViewableObject is IDrawable;
		}

		public int GetImageIndex(ObjectBinItem obj)
		{			
			IDrawable vis = obj.ViewableObject as IDrawable;
			// -1 means no image, so hidden drawables and non-drawables show an empty cell.
			return (vis != null && vis.IsVisible)  ? mVisibleImageIndex : -1;						
		}  
		#endregion
	}
	

}
