using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Shoals
{
	/// <summary>
	/// The chart's layer of shoals of the St. Lawrence: areas read from GML files (an outer ring
	/// of each gml:Polygon; gml:coordinates as "lon,lat" pairs, gml:posList as "lat lon"). The
	/// files are kept in the data folder's Shoals folder and read again with the program. The
	/// three sectors (Montréal–Trois-Rivières, Trois-Rivières–Québec, Québec–Les Escoumins) are
	/// downloaded from the server of the appSettings key "ShoalServerUrl" (default 127.0.0.1);
	/// a sector's last update is its file's time.
	/// </summary>
	public class ShoalManager : ProjectedShapeManager
	{
		#region Fields
		private const string DEFAULT_SERVER_URL = "http://127.0.0.1/shoals/";
		private const string QUEBEC_TO_LES_ESCOUMINS = "QuebecToLesEscoumins.gml";
		private const string TROIS_RIVIERES_TO_QUEBEC = "TroisRiveresToQuebec.gml";
		private const string MONTREAL_TO_TROIS_RIVIERES = "MontrealToTroisRiveres.gml";
		private static readonly string[] sSectorFiles = { QUEBEC_TO_LES_ESCOUMINS, TROIS_RIVIERES_TO_QUEBEC, MONTREAL_TO_TROIS_RIVIERES };

		private static ShoalManager mInstance;
		/// <summary>The shoals read from each file (by file name).</summary>
		private Hashtable mShoalsByFile = new Hashtable();
		#endregion

		private ShoalManager()
		{
		}

		public static ShoalManager Instance
		{
			get
			{
				if (mInstance == null)
					mInstance = new ShoalManager();
				return mInstance;
			}
		}

		#region Properties
		public override string Name
		{
			get { return "Shoal"; }
		}

		protected override int MinimumPoints
		{
			get { return 3; }
		}

		protected override int MaximumPoints
		{
			get { return int.MaxValue; }
		}

		public DateTime QuebecToLesEscouminsLastUpdate
		{
			get { return GetLastUpdate(QUEBEC_TO_LES_ESCOUMINS); }
		}

		public DateTime TroisRiveresToQuebecLastUpdate
		{
			get { return GetLastUpdate(TROIS_RIVIERES_TO_QUEBEC); }
		}

		public DateTime MontrealToTroisRiveresLastUpdate
		{
			get { return GetLastUpdate(MONTREAL_TO_TROIS_RIVIERES); }
		}

		private static string ShoalsPath
		{
			get
			{
				string path = Path.Combine(ProductInfo.DataPath, "Shoals");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		#endregion

		#region Methods
		protected override ProjectedShape CreateShape()
		{
			return new Zone();
		}

		/// <summary>Restores whether the layer is shown and reads the shoal files kept.</summary>
		public override void OnLoad(ProgramState ps)
		{
			base.OnLoad(ps);
			foreach (string file in Directory.GetFiles(ShoalsPath, "*.gml"))
				ImportShoalFile(file);
		}

		/// <summary>The time the sector's file was written; MinValue when there is none.</summary>
		private static DateTime GetLastUpdate(string sectorFile)
		{
			string path = Path.Combine(ShoalsPath, sectorFile);
			return File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
		}

		/// <summary>
		/// Shows the shoals of the GML file instead of those read before from a file of that name;
		/// the file is kept in the Shoals folder. A file that can't be read is logged.
		/// </summary>
		public void ImportShoalFile(string file)
		{
			string name = Path.GetFileName(file);
			ArrayList shoals = new ArrayList();
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(file);
				foreach (XmlElement polygon in doc.GetElementsByTagName("Polygon", "http://www.opengis.net/gml"))
				{
					ArrayList points = ReadOuterRing(polygon);
					if (points.Count >= MinimumPoints)
						shoals.Add(points);
				}
				string kept = Path.Combine(ShoalsPath, name);
				if (!string.Equals(Path.GetFullPath(file), Path.GetFullPath(kept), StringComparison.OrdinalIgnoreCase))
					File.Copy(file, kept, true);
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "ShoalManager.ImportShoalFile " + file);
				return;
			}
			ArrayList old = mShoalsByFile[name] as ArrayList;
			if (old != null)
				foreach (ProjectedShape shape in old)
					Remove(shape);
			ArrayList zones = new ArrayList();
			foreach (ArrayList points in shoals)
			{
				ProjectedShape zone = CreateAndAddProjectedShape();
				foreach (Coordinate point in points)
					zone.Add(point);
				zones.Add(zone);
			}
			mShoalsByFile[name] = zones;
		}

		/// <summary>The points of the polygon's outer ring (its first coordinate list).</summary>
		private static ArrayList ReadOuterRing(XmlElement polygon)
		{
			ArrayList points = new ArrayList();
			XmlNodeList lists = polygon.GetElementsByTagName("coordinates", "http://www.opengis.net/gml");
			bool lonFirst = lists.Count > 0;
			if (!lonFirst)
				lists = polygon.GetElementsByTagName("posList", "http://www.opengis.net/gml");
			if (lists.Count == 0)
				return points;
			string[] numbers = lists[0].InnerText.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i + 1 < numbers.Length; i += 2)
			{
				double a = double.Parse(numbers[i], CultureInfo.InvariantCulture);
				double b = double.Parse(numbers[i + 1], CultureInfo.InvariantCulture);
				points.Add(lonFirst ? new Coordinate(b, a) : new Coordinate(a, b));
			}
			return points;
		}

		/// <summary>
		/// Downloads the three sectors' files from the shoal server and shows them; a sector that
		/// fails keeps what it had (logged).
		/// </summary>
		public void DownloadShoalFiles()
		{
			string server = ConfigurationSettings.AppSettings["ShoalServerUrl"];
			if (string.IsNullOrEmpty(server))
				server = DEFAULT_SERVER_URL;
			if (!server.EndsWith("/"))
				server += "/";
			foreach (string sectorFile in sSectorFiles)
			{
				string download = Path.Combine(Path.GetTempPath(), sectorFile);
				try
				{
					using (WebClient client = new WebClient())
						client.DownloadFile(server + sectorFile, download);
					ImportShoalFile(download);
				}
				catch (WebException e)
				{
					ErrorLog.Add(e, "ShoalManager.DownloadShoalFiles " + sectorFile);
				}
				finally
				{
					if (File.Exists(download))
						File.Delete(download);
				}
			}
		}
		#endregion
	}
}
