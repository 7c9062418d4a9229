using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;

namespace AlreRo.Products.MapCruiser.Views.Mapping
{
	/// <summary>
	/// The program's chart view, as StartupManager makes the primary and the secondary one. A
	/// layout's "Chart" item (binder Custom.Views.Primary) shows the primary view; the view lives
	/// on when the layout lets go of it.
	/// </summary>
	[CustomBinder("Custom.Views.Primary", Create = "PrimaryView", Destroy = null)]
	public class Primary : MapView
	{
		public Primary(bool primary, ViewManager viewManager)
			: base(primary, viewManager)
		{
		}

		/// <summary>The primary view's control.</summary>
		public static Control PrimaryView
		{
			get { return ViewManager.Instance.PrimaryView.ToControl(); }
		}
	}

	/// <summary>
	/// A layout's "Chart2" item (binder Custom.Views.Secondary) shows the secondary view.
	/// </summary>
	[CustomBinder("Custom.Views.Secondary", Create = "SecondaryView", Destroy = null)]
	public sealed class Secondary
	{
		private Secondary()
		{
		}

		/// <summary>The secondary view's control.</summary>
		public static Control SecondaryView
		{
			get { return ViewManager.Instance.SecondaryView.ToControl(); }
		}
	}
}
