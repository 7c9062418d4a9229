using System;
using System.Collections;
using AlreRo.Common.Fundamental.Collections.Filters;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The program's marks (registered as "MarkerManager"), among them the anchor mark and the
	/// man-overboard mark. A mark is placed with one click.
	/// </summary>
	public class MarkerManager : ProjectedShapeManager
	{
		#region Fields
		public const string AnchorBitmapName = "mc_markers_16_anchor";
		public const string ManOverboardBitmapName = "mc_markers_16_mob";
		/// <summary>The name that makes a mark the home mark.</summary>
		public const string HomeName = "Home";

		private Marker mHome;
		#endregion

		/// <summary>Raised after another mark (or none) became the home mark.</summary>
		public event EventHandler HomeChanged;

		public MarkerManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
			mHome = Home;
			CollectionModifiedEvent += new CollectionModifiedHandler(Marks_Changed);
			ModifiedEvent += new ModifiedHandler(Marks_Changed);
		}

		/// <summary>The home mark: the first mark named Home; null when there is none.</summary>
		public Marker Home
		{
			get
			{
				for (int i = 0; i < Count; i++)
					if (string.Compare(this[i].Name, HomeName, true) == 0)
						return this[i];
				return null;
			}
		}

		public override string Name
		{
			get { return "Mark"; }
		}

		public new Marker this[int index]
		{
			get { return (Marker)base[index]; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Marker();
		}

		private void Marks_Changed(ProjectedShapeManager manager)
		{
			Marks_Changed(manager, EventArgs.Empty);
		}

		private void Marks_Changed(object sender, EventArgs e)
		{
			Marker home = Home;
			if (home == mHome)
				return;
			mHome = home;
			if (HomeChanged != null)
				HomeChanged(this, EventArgs.Empty);
		}

		/// <summary>Makes the mark the anchor mark: named and drawn as the anchor.</summary>
		public void SetToAnchor(Marker marker)
		{
			marker.Name = "Anchor";
			marker.BitmapName = AnchorBitmapName;
		}

		/// <summary>
		/// Drops a man-overboard mark at the vessel's position from the real-time devices and
		/// selects it; false without a valid position.
		/// </summary>
		public bool ManOverboard()
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navigation == null || !navigation.RealTimeNavigationController.ValidPosition)
				return false;
			Marker marker = (Marker)CreateAndAddProjectedShape();
			marker.Name = "Man Overboard " + DateTime.Now.ToString("HH:mm:ss");
			marker.BitmapName = ManOverboardBitmapName;
			marker.Coordinate = new Coordinate(navigation.RealTimeNavigationController.Position);
			return true;
		}

		#region Search
		/// <summary>The search's filters, and the marks' symbols as a filter of pictures ("Type").</summary>
		protected override void AddFilters(ArrayList filters)
		{
			base.AddFilters(filters);
			IconManager icons = IconManager.Instance;
			ImageDomainFilter type = new ImageDomainFilter("Type", "BitmapName", icons != null ? icons.SmallIconList : null);
			filters.Add(type);
			AddSymbols(type);
		}

		/// <summary>Adds the symbols of marks made since to the Type filter.</summary>
		public override void UpdateFilters()
		{
			foreach (object filter in Filters)
				if (filter is ImageDomainFilter)
					AddSymbols((ImageDomainFilter)filter);
		}

		private void AddSymbols(ImageDomainFilter type)
		{
			IconManager icons = IconManager.Instance;
			if (icons == null)
				return;
			for (int i = 0; i < Count; i++)
			{
				string symbol = this[i].BitmapName;
				type.Add(symbol.Length > 0 ? icons.GetSmallToolTip(symbol) : Name, symbol, ViewableTreeNode.GetSmallIcon(this[i], icons));
			}
		}
		#endregion
	}
}
