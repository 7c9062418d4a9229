using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;
using NMEAProtocol = AlreRo.Common.Interactive.GPS.NMEA.Protocol;

namespace AlreRo.Common.Interactive.GPS.Magellan
{
	/// <summary>
	/// Magellan's NMEA extension: PMGNCMD asks the GPS for its waypoints, routes or track; it answers
	/// with PMGNWPL (waypoint: position, altitude, name), PMGNRTE (a route's waypoint names) and
	/// PMGNTRK (track points) and ends with "PMGNCMD,END". Waypoints received become marks, routes
	/// routes over those waypoints, the track a trajectory, each given to the registered manager
	/// (MarkerManager, RouteManager, TrackManager). Objects sent go as PMGNWPL / PMGNRTE.
	/// </summary>
	public class Protocol : IGPSProtocol
	{
		#region Fields
		private Hashtable mWaypoints = new Hashtable();
		private ArrayList mRoutes = new ArrayList();
		private Trajectory mTrack;
		private bool mRequested;
		#endregion

		public string Name
		{
			get { return "Magellan"; }
		}

		public ProtocolCapabilites ProtocolCapabilites
		{
			get { return ProtocolCapabilites.Markers | ProtocolCapabilites.Routes | ProtocolCapabilites.Tracks; }
		}

		public void Request(GPSManager manager, Type type)
		{
			mRequested = true;
			manager.SendSentence(type == typeof(Marker) ? "PMGNCMD,WAYPOINT" : type == typeof(Route) ? "PMGNCMD,ROUTE" : "PMGNCMD,TRACK");
		}

		public bool Send(GPSManager manager, ProjectedShape shape)
		{
			Marker marker = shape as Marker;
			if (marker != null)
				return manager.SendSentence(Waypoint(marker.Coordinate, marker.Name));
			Route route = shape as Route;
			if (route == null || route.Count == 0)
				return false;
			string[] names = new string[route.Count];
			for (int i = 0; i < route.Count; i++)
			{
				names[i] = NMEAProtocol.WaypointName(route.Name, i);
				if (!manager.SendSentence(Waypoint(route[i], names[i])))
					return false;
			}
			// Two waypoints (name, icon) a PMGNRTE sentence.
			int total = (names.Length + 1) / 2;
			for (int i = 0; i < total; i++)
			{
				string body = String.Format("PMGNRTE,{0},{1},c,1", total, i + 1);
				for (int j = i * 2; j < Math.Min(names.Length, i * 2 + 2); j++)
					body += "," + names[j] + ",a";
				if (!manager.SendSentence(body))
					return false;
			}
			return true;
		}

		public bool Process(GPSManager manager, NMEASentence s)
		{
			if (s.Talker != "P" || !s.Type.StartsWith("MGN"))
				return false;
			switch (s.Type)
			{
				case "MGNWPL":
					double lat = s.GetDegrees(0, 1), lon = s.GetDegrees(2, 3);
					if (!Double.IsNaN(lat) && !Double.IsNaN(lon))
						mWaypoints[s[6]] = new Coordinate(lat, lon);
					break;
				case "MGNRTE":
					if (s.GetInt(1) == 1)
						mRoutes.Add(new ArrayList());
					if (mRoutes.Count > 0)
						for (int i = 4; i < s.Count; i += 2)
							if (s[i].Length > 0)
								((ArrayList)mRoutes[mRoutes.Count - 1]).Add(s[i]);
					break;
				case "MGNTRK":
					double tlat = s.GetDegrees(0, 1), tlon = s.GetDegrees(2, 3);
					if (Double.IsNaN(tlat) || Double.IsNaN(tlon))
						break;
					if (mTrack == null)
					{
						mTrack = new Trajectory();
						mTrack.Name = "GPS Track";
					}
					DateTime? time = s.GetTime(6, DateTime.UtcNow);
					mTrack.Add(new Coordinate(tlat, tlon), time.HasValue ? time.Value : DateTime.UtcNow);
					break;
				case "MGNCMD":
					if (s[0] == "END")
						Finish(mRequested || manager.Options.AutoAccept);
					break;
			}
			return true;
		}

		/// <summary>
		/// The transfer ended: hands what came to the managers when it was asked for or the options
		/// take what the GPS sends unasked. Waypoints that a route names make the route; the others
		/// become marks.
		/// </summary>
		private void Finish(bool accept)
		{
			mRequested = false;
			if (!accept)
				mWaypoints.Clear();
			ArrayList used = new ArrayList();
			foreach (ArrayList names in mRoutes)
			{
				Route route = new Route();
				route.Name = "GPS Route";
				foreach (string name in names)
				{
					Coordinate c = mWaypoints[name] as Coordinate;
					if (c != null)
					{
						route.Add(c);
						used.Add(name);
					}
				}
				if (accept && route.Count > 1)
					AddTo("RouteManager", route);
			}
			foreach (DictionaryEntry entry in mWaypoints)
			{
				if (used.Contains(entry.Key))
					continue;
				Marker marker = new Marker();
				marker.Name = (string)entry.Key;
				marker.Coordinate = (Coordinate)entry.Value;
				AddTo("MarkerManager", marker);
			}
			if (accept && mTrack != null && mTrack.Count > 0)
				AddTo("TrackManager", mTrack);
			mWaypoints.Clear();
			mRoutes.Clear();
			mTrack = null;
		}

		private static void AddTo(string managerName, ProjectedShape shape)
		{
			ProjectedShapeManager manager = ComponentToolbox.GetComponent(managerName) as ProjectedShapeManager;
			if (manager != null)
				manager.Add(shape);
		}

		/// <summary>"PMGNWPL,ddmm.mmmm,N,dddmm.mmmm,E,altitude,M,name,comment,icon".</summary>
		private static string Waypoint(ICoordinate c, string name)
		{
			return "PMGNWPL," + NMEAProtocol.FormatDegrees(c.LatitudeD, 2, "N", "S") + "," + NMEAProtocol.FormatDegrees(c.LongitudeD, 3, "E", "W")
				+ ",0,M," + NMEAProtocol.Clean(name) + ",,a";
		}
	}
}
