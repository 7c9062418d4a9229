using System;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The general options' part for the NavManager: whether its summary shows a thumbnail of
	/// the selected object (kept in the profile).
	/// </summary>
	public partial class Option
	{
		#region Fields
		private bool mShowThumbnailPreviewInNavManager = true;
		#endregion

		#region Properties
		public bool ShowThumbnailPreviewInNavManager
		{
			get { return mShowThumbnailPreviewInNavManager; }
			set { mShowThumbnailPreviewInNavManager = value; }
		}
		#endregion
	}
}
