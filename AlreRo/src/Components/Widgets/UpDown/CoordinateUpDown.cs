using System;
using System.Windows.Forms;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Components.Widgets.UpDown
{
	/// <summary>
	/// A box for a position as text (47° 36' 12" N, 122° 20' 27" W). The arrows move the latitude
	/// (caret before the comma) or the longitude by one minute of arc. Text that is no position
	/// leaves the last valid one as the value.
	/// </summary>
	public class CoordinateUpDown : UpDownBase
	{
		#region Fields
		private Coordinate mValue = new Coordinate(0.0, 0.0);
		private bool mShowUpDownButtons = true;
		private bool mUpdating;
		#endregion

		public CoordinateUpDown()
		{
			Text = mValue.ToString();
		}

		#region Properties
		/// <summary>The position the box shows.</summary>
		public ICoordinate Value
		{
			get
			{
				ValidateEditText();
				return mValue;
			}
			set
			{
				mValue = new Coordinate(value);
				UpdateEditText();
			}
		}

		public bool ShowUpDownButtons
		{
			get { return mShowUpDownButtons; }
			set
			{
				mShowUpDownButtons = value;
				foreach (Control c in Controls)
					if (!(c is TextBox))
						c.Visible = value;
			}
		}
		#endregion

		#region Overrides
		public override void UpButton()
		{
			Step(1);
		}

		public override void DownButton()
		{
			Step(-1);
		}

		/// <summary>Shows the value; setting the text may ask the box to check it again.</summary>
		protected override void UpdateEditText()
		{
			if (mUpdating)
				return;
			mUpdating = true;
			Text = mValue.ToString();
			UserEdit = false;
			mUpdating = false;
		}

		/// <summary>
		/// Takes what the user typed as typed (the text stays, its position unrounded); text that
		/// is no position leaves the value as it was.
		/// </summary>
		protected override void ValidateEditText()
		{
			if (mUpdating || !UserEdit)
				return;
			try
			{
				mValue = Coordinate.Parse(Text);
			}
			catch (FormatException)
			{
			}
		}
		#endregion

		/// <summary>
		/// Moves the part under the caret by the minutes, the latitude within ±90° and the
		/// longitude round the date line.
		/// </summary>
		private void Step(int minutes)
		{
			ValidateEditText();
			int comma = Text.IndexOf(',');
			TextBox box = null;
			foreach (Control c in Controls)
				if (c is TextBox)
					box = (TextBox)c;
			bool latitude = box == null || comma < 0 || box.SelectionStart <= comma;
			if (latitude)
				mValue = new Coordinate(Math.Max(-90.0, Math.Min(90.0, mValue.LatitudeD + minutes / 60.0)), mValue.LongitudeD);
			else
			{
				double lon = mValue.LongitudeD + minutes / 60.0;
				mValue = new Coordinate(mValue.LatitudeD, lon > 180.0 ? lon - 360.0 : lon < -180.0 ? lon + 360.0 : lon);
			}
			int caret = box == null ? 0 : box.SelectionStart;
			UpdateEditText();
			if (box != null)
				box.SelectionStart = caret;
		}
	}
}
