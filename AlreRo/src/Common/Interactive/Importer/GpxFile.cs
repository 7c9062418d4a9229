/*
 * Reads and writes GPX XML. Read loads the document, checks that the root element is gpx, and
 * turns each wpt, rte and trk child into a Marker, Route or Trajectory, using Children, Name,
 * Point and Time to find and parse their child elements. Write makes three passes over the same
 * collection so the output keeps the GPX order, writing each point through WritePoint. A point
 * with a bad position makes Read throw, so one bad point rejects the whole file.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Importer
{
	/// <summary>
	/// GPX 1.1 files (the GPS exchange format): waypoints are marks, routes are routes, tracks are
	/// tracks (every segment's points, with their times).
	/// </summary>
	public class GpxFile
	{
		#region Fields
		/// <summary>
		/// Write puts this namespace on the root. Read never checks it, because elements are
		/// matched by local name alone.
		/// </summary>
		public const string Namespace = "http://www.topografix.com/GPX/1/1";
		#endregion

		private GpxFile()
		{
		}

		/// <summary>
		/// The marks, routes and tracks in the file. A file that isn't GPX throws FormatException.
		/// </summary>
		public static ArrayList Read(string fileName)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.Load(fileName);
			}
			catch (XmlException e)
			{
				// The XML error is rethrown as the documented FormatException, and the parser's
				// exception is kept as the inner exception.
				throw new FormatException(fileName + " is not a GPX file: " + e.Message, e);
			}
			XmlElement root = document.DocumentElement;
			if (root == null || root.LocalName != "gpx")
				throw new FormatException(fileName + " is not a GPX file.");

			ArrayList shapes = new ArrayList();
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				// Only direct children of the root are looked at, so other elements such as
				// metadata or extensions are skipped silently.
				switch (element.LocalName)
				{
					case "wpt":
						Marker marker = new Marker();
						marker.Name = Name(element);
						marker.Coordinate = Point(element);
						shapes.Add(marker);
						break;
					case "rte":
						Route route = new Route();
						route.Name = Name(element);
						foreach (XmlElement point in Children(element, "rtept"))
							route.Add(new Waypoint(Point(point)));
						shapes.Add(route);
						break;
					case "trk":
						Trajectory track = new Trajectory();
						track.Name = Name(element);
						// The points of all segments go into one trajectory in document order, so
						// the breaks between segments are lost. Write emits a single trkseg, so a
						// track read with two segments is written back with one.
						foreach (XmlElement segment in Children(element, "trkseg"))
							foreach (XmlElement point in Children(segment, "trkpt"))
								track.Add(Point(point), Time(point));
						shapes.Add(track);
						break;
				}
			}
			return shapes;
		}

		/// <summary>
		/// Writes the marks, routes and tracks among the objects; other objects have no GPX form and
		/// are left out. Returns how many objects were written.
		/// </summary>
		public static int Write(string fileName, ICollection objects)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			int count = 0;
			using (XmlWriter writer = XmlWriter.Create(fileName, settings))
			{
				writer.WriteStartElement("gpx", Namespace);
				writer.WriteAttributeString("version", "1.1");
				writer.WriteAttributeString("creator", "AlreRo");
				// GPX wants waypoints, then routes, then tracks.
				foreach (object o in objects)
				{
					Marker marker = o as Marker;
					// A marker with no coordinate is skipped and not counted. Routes and tracks
					// are written and counted even when they have no points.
					if (marker != null && marker.Coordinate != null)
					{
						WritePoint(writer, "wpt", marker.Coordinate, marker.Name, null);
						count++;
					}
				}
				foreach (object o in objects)
				{
					Route route = o as Route;
					if (route == null)
						continue;
					writer.WriteStartElement("rte");
					writer.WriteElementString("name", route.Name);
					for (int i = 0; i < route.Count; i++)
						WritePoint(writer, "rtept", route[i], null, null);
					writer.WriteEndElement();
					count++;
				}
				foreach (object o in objects)
				{
					Trajectory track = o as Trajectory;
					if (track == null)
						continue;
					writer.WriteStartElement("trk");
					writer.WriteElementString("name", track.Name);
					writer.WriteStartElement("trkseg");
					for (int i = 0; i < track.Count; i++)
						WritePoint(writer, "trkpt", track[i], null, track.GetTime(i));
					writer.WriteEndElement();
					writer.WriteEndElement();
					count++;
				}
				writer.WriteEndElement();
			}
			return count;
		}

		#region Implementation
		private static void WritePoint(XmlWriter writer, string tag, ICoordinate point, string name, object time)
		{
			writer.WriteStartElement(tag);
			// The "R" format with the invariant culture gives a value that reads back to the same
			// double and always uses a dot as the decimal separator, whatever the machine's
			// locale.
			writer.WriteAttributeString("lat", point.LatitudeD.ToString("R", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("lon", point.LongitudeD.ToString("R", CultureInfo.InvariantCulture));
			// The time is written before the name because the GPX schema orders time ahead of name
			// inside a point. In Utc mode a local time is converted to UTC first.
			if (time != null)
				writer.WriteElementString("time", XmlConvert.ToString((DateTime)time, XmlDateTimeSerializationMode.Utc));
			if (name != null)
				writer.WriteElementString("name", name);
			writer.WriteEndElement();
		}

		private static ArrayList Children(XmlElement parent, string name)
		{
			ArrayList children = new ArrayList();
			foreach (XmlNode node in parent.ChildNodes)
				if (node is XmlElement && node.LocalName == name)
					children.Add(node);
			return children;
		}

		private static string Name(XmlElement element)
		{
			ArrayList names = Children(element, "name");
			// A missing name element gives an empty string, and surrounding whitespace is trimmed.
			return names.Count > 0 ? ((XmlElement)names[0]).InnerText.Trim() : "";
		}

		/// <summary>The point's position; missing or bad lat/lon throws FormatException.</summary>
		private static Coordinate Point(XmlElement element)
		{
			double latitude, longitude;
			// For example, lat="91" or a missing lon attribute fails this check and throws, even
			// when the other value is valid.
			if (!Double.TryParse(element.GetAttribute("lat"), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
				|| !Double.TryParse(element.GetAttribute("lon"), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)
				|| Math.Abs(latitude) > 90 || Math.Abs(longitude) > 180)
				throw new FormatException("A GPX " + element.LocalName + " has no valid lat/lon.");
			return new Coordinate(latitude, longitude);
		}

		private static DateTime Time(XmlElement element)
		{
			ArrayList times = Children(element, "time");
			// A point with no time element gets DateTime.MinValue. Time text that can't be parsed
			// makes XmlConvert throw FormatException.
			return times.Count > 0 ? XmlConvert.ToDateTime(((XmlElement)times[0]).InnerText, XmlDateTimeSerializationMode.Utc) : DateTime.MinValue;
		}
		#endregion
	}
}
