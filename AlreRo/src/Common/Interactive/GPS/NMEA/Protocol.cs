using System;
using System.Text;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.GPS.NMEA
{
	/// <summary>
	/// Plain NMEA 0183: nothing can be asked of the GPS; a marker is sent as a WPL sentence, a route
	/// as the WPL of each point followed by RTE sentences listing them.
	/// </summary>
	public class Protocol : IGPSProtocol
	{
		public string Name
		{
			get { return "NMEA"; }
		}

		public ProtocolCapabilites ProtocolCapabilites
		{
			get { return ProtocolCapabilites.None; }
		}

		public void Request(GPSManager manager, Type type)
		{
		}

		public bool Send(GPSManager manager, ProjectedShape shape)
		{
			Marker marker = shape as Marker;
			if (marker != null)
				return manager.SendSentence(Waypoint("GPWPL", marker.Coordinate, marker.Name));
			Route route = shape as Route;
			if (route == null || route.Count == 0)
				return false;
			string[] names = new string[route.Count];
			for (int i = 0; i < route.Count; i++)
			{
				names[i] = WaypointName(route.Name, i);
				if (!manager.SendSentence(Waypoint("GPWPL", route[i], names[i])))
					return false;
			}
			// RTE sentences hold as many names as fit in the 82 characters of a sentence.
			System.Collections.ArrayList parts = new System.Collections.ArrayList();
			StringBuilder part = new StringBuilder();
			foreach (string name in names)
			{
				if (part.Length > 0 && part.Length + name.Length + 1 > 50)
				{
					parts.Add(part.ToString());
					part.Length = 0;
				}
				part.Append(',').Append(name);
			}
			parts.Add(part.ToString());
			for (int i = 0; i < parts.Count; i++)
				if (!manager.SendSentence(String.Format("GPRTE,{0},{1},c,{2}{3}", parts.Count, i + 1, Clean(route.Name), parts[i])))
					return false;
			return true;
		}

		public bool Process(GPSManager manager, NMEASentence sentence)
		{
			return false;
		}

		/// <summary>A waypoint's name in a route: the route's name and its number, at most 10 characters.</summary>
		internal static string WaypointName(string route, int index)
		{
			string number = (index + 1).ToString("000");
			string name = Clean(route);
			return (name.Length > 7 ? name.Substring(0, 7) : name) + number;
		}

		/// <summary>A name without the characters a sentence reserves.</summary>
		internal static string Clean(string name)
		{
			if (name == null)
				return String.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (char c in name)
				if (c >= ' ' && c < 127 && c != ',' && c != '*' && c != '$' && c != '!')
					sb.Append(c);
			return sb.ToString();
		}

		/// <summary>"address,ddmm.mmmm,N,dddmm.mmmm,E,name".</summary>
		internal static string Waypoint(string address, ICoordinate c, string name)
		{
			return address + "," + FormatDegrees(c.LatitudeD, 2, "N", "S") + "," + FormatDegrees(c.LongitudeD, 3, "E", "W") + "," + Clean(name);
		}

		internal static string FormatDegrees(double value, int digits, string positive, string negative)
		{
			double a = Math.Abs(value);
			int degrees = (int)Math.Floor(a);
			double minutes = Math.Round((a - degrees) * 60.0, 4);
			if (minutes >= 60)
			{
				degrees++;
				minutes -= 60;
			}
			return degrees.ToString(new string('0', digits)) + minutes.ToString("00.0000", System.Globalization.CultureInfo.InvariantCulture)
				+ "," + (value < 0 ? negative : positive);
		}
	}
}
