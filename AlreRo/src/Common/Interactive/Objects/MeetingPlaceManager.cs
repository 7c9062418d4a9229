using System;
using System.Collections;
using System.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The layer of meeting places: where the own ship meets each AIS target it closes with, drawn
	/// as a ring in the target's colour. While IsMovableMeetingPlace the planned meeting place is
	/// being moved by the user.
	/// </summary>
	public class MeetingPlaceManager : IViewableManager
	{
		#region Events
		public event VisibleHandler VisibleEvent;
		public event ModifiedHandler ModifiedEvent;
		#endregion

		#region Fields
		private bool mIsVisible = true;
		private bool mIsMovableMeetingPlace;
		#endregion

		public MeetingPlaceManager()
		{
		}

		#region Properties
		public bool IsVisible
		{
			get { return mIsVisible; }
			set
			{
				mIsVisible = value;
				if (VisibleEvent != null)
					VisibleEvent(this);
			}
		}

		public bool IsMovableMeetingPlace
		{
			get { return mIsMovableMeetingPlace; }
			set
			{
				mIsMovableMeetingPlace = value;
				if (ModifiedEvent != null)
					ModifiedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>The meeting places of the registered AIS manager's targets.</summary>
		public MeetingPlace[] MeetingPlaces
		{
			get
			{
				ArrayList places = new ArrayList();
				AISManager ais = ComponentToolbox.GetComponent("AISManager") as AISManager;
				if (ais != null)
				{
					foreach (ShipInfo ship in ais.Targets)
					{
						MeetingPlace place = ship.MeetingPlace;
						if (place != null)
							places.Add(place);
					}
				}
				return (MeetingPlace[])places.ToArray(typeof(MeetingPlace));
			}
		}
		#endregion

		/// <summary>Draws each meeting place on the view.</summary>
		public void Draw(Graphics graphics, IViewState viewState)
		{
			foreach (MeetingPlace place in MeetingPlaces)
			{
				PointF p = viewState.ToScreenPoint(place.Position);
				using (Pen pen = new Pen(place.Color, 2))
					graphics.DrawEllipse(pen, p.X - 6, p.Y - 6, 12, 12);
			}
		}
	}
}
