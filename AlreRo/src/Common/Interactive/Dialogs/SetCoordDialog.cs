namespace AlreRo.Common.Interactive.Dialogs
{
	using System;
	using AlreRo.Common.Modeling;
	using System.Windows.Forms;
	using AlreRo.Common.Modeling.Orienteering;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Resources;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Modeling.Mapping.View;
	using AlreRo.Common.Interactive.Mapping.View;
	using AlreRo.Common.Fundamental.Foundation;

	/// <summary>
	/// Dialog that sets one coordinate of a projected shape.
	/// </summary>
	public class SetCoordDialog : GoToDialog
	{
		private ProjectedShape mShape;
		private int mIndex;

		/// <summary>
		/// Constructor for the dialog. 
		/// </summary>
		/// <param name="shape">ProjectedShape whose coordinate to edit.</param>
		/// <param name="index">Index of the coordinate to edit.</param>
		public SetCoordDialog(ProjectedShape shape, int index)
		{
			this.mPlaceMarker.Visible = false;
			this.mShape = shape;
			this.mIndex = index;
			
			FormatDialog();

			// index must address an existing point of shape. The dialog opens showing that point.
			this.SetCoord(shape[index]);

			// The base constructor already ran FormatForm. It runs again here, after FormatDialog
			// changed texts and layout.
			ProjectAppearance.FormatForm(this);
		}// end of constructor


		private void FormatDialog()
		{

			this.Name = "SetCoordDialog";
			this.Text = "Set Coordinate";
			this.mGotoButton.Text = "Set Coordinate";
			this.mGotoButton.Left = 60;
			this.mGotoButton.Width = 100;
			this.mPlaceMarker.Visible = true;
			// The Place Marker box is reused. When it is ticked, the focused view moves to the new
			// point once the point is set.
			this.mPlaceMarker.Text = "Go To Location";
			this.mPlaceMarker.Location = new System.Drawing.Point(62, 158);
			this.mPlaceMarker.Width = 100;
		}
		/// <summary>
		/// Submit button handler.
		/// </summary>
		/// <param name="sender">Object that has send the event.</param>
		/// <param name="e">System event args</param>
		protected override void button1_Click(object sender, System.EventArgs e)
		{
			if (this.mRadCoord.Checked)
			{
				Coordinate c = this.mCoordinateUpDown.Value.GetCoordinate();
				// The point is replaced in place, so the count and order of points stay the same.
				this.mShape[mIndex] = c;
				this.Close();
				
				((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw();
				if (mPlaceMarker.Checked)
					((ViewManager)ComponentToolbox.GetComponent("ViewManager")).GoToLocation((IMapView)(MapView)Binder.ExecuteAction("Action.GetFocusedView"), c);
			}
			else
				listView1_DoubleClick_1(sender, e);
		}// end of button1_Click

		protected override void listView1_DoubleClick_1(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedItems.Count == 0)
				return;

			if (listView1.SelectedItems[0].Text.StartsWith("No Locations Found") == true)
				return;

			string Lat = this.listView1.SelectedItems[0].SubItems[1].Text;
			string Long = this.listView1.SelectedItems[0].SubItems[2].Text;
			// Removing and then inserting at the same index keeps count and order. With 4 points
			// and index 2, RemoveAt leaves 3 and Insert puts the new point back at 2.
			this.mShape.RemoveAt(mIndex);
			
			// Double.Parse reads the list text with the current culture and throws FormatException
			// on text that is not a number.
			CoordinateF c = new CoordinateF(Double.Parse(Lat), Double.Parse(Long));
			mShape.Insert(mIndex,  c.Coordinate);
			this.Close();	

		}// end of listView1_DoubleClick
		

		protected override void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The base handler calls the virtual double-click handler, so Return on the list runs
			// the override above.
			base.listView1_KeyDown (sender, e);
		}
	}// End of SetCoordDialog
}// End of AlreRo.Common.Interactive.Dialogs
