using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>
	/// The property control listing the points of a route or zone (name, latitude, longitude).
	/// The widths the user gives the columns are kept with the program state under the control's
	/// kind, and every table of that kind opens with them.
	/// </summary>
	public abstract class WaypointCollectionControl : ListView
	{
		#region Fields
		private ProjectedShape mShape;
		#endregion

		protected WaypointCollectionControl()
		{
			View = View.Details;
			FullRowSelect = true;
			Columns.Add("Name", 120);
			Columns.Add("Latitude", 110);
			Columns.Add("Longitude", 110);
		}

		#region Properties
		/// <summary>The route or zone listed.</summary>
		public ProjectedShape Shape
		{
			get { return mShape; }
			set { mShape = value; Fill(); }
		}

		/// <summary>The saved column widths of the kind (null until the user set some).</summary>
		protected abstract int[] Widths { get; set; }
		#endregion

		#region Methods
		/// <summary>The column widths kept in the state under the name, or null.</summary>
		protected static int[] LoadWidths(ProgramState ps, string name)
		{
			return ps.Contains(name) ? (int[])ps[name] : null;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			int[] widths = Widths;
			if (widths != null)
				for (int i = 0; i < widths.Length && i < Columns.Count; i++)
					Columns[i].Width = widths[i];
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			int[] widths = new int[Columns.Count];
			for (int i = 0; i < widths.Length; i++)
				widths[i] = Columns[i].Width;
			Widths = widths;
		}

		private void Fill()
		{
			Items.Clear();
			if (mShape == null)
				return;
			for (int i = 0; i < mShape.Count; i++)
			{
				Coordinate point = mShape[i];
				INameable named = point as INameable;
				string name = named != null && named.Name != null ? named.Name : (i + 1).ToString();
				Items.Add(new ListViewItem(new string[] { name, point.LatitudeD.ToString("0.00000"), point.LongitudeD.ToString("0.00000") }));
			}
		}
		#endregion
	}
}
