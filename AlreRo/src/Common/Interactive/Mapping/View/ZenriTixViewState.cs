using System;
using System.Collections;
using System.Runtime.InteropServices;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using LorveDex.GeoControl;
using LorveDex.GeoDatabase;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// The view state of a view on the ZenriTix data sources: the chart engine's control draws the
	/// vector charts. Each redraw hands the control the view's scale (1 : Scale),
	/// centre and rotation, then has it redraw its scene; the vessel's moves are handed on too. The perspective (tilt) angle runs from 0
	/// (looking straight down) to 80°.
	/// The chart objects are searched through the engine: it is given a point (longitude and
	/// latitude in millionths of a degree) and a radius in metres (a negative one: no limit) and
	/// hands back the objects around it; the searches here keep those of a class or name, nearest first. The engine's
	/// dictionary (its database interface) names the object classes, attributes and values.
	/// On the MaxPro source it is the view's IModuleViewState: its tide stations are the engine's.
	/// </summary>
	public class ZenriTixViewState : ViewState, IModuleViewState
	{
		#region Fields
		private ICMapGeoControl mControl;
		private Angle mPerspectiveAngle = Angle.Default;
		private static ICMapGeoControl mEngine;
		#endregion

		/// <summary>The engine's units of latitude and longitude in a degree.</summary>
		private const double GeoNormPerDegree = 1e6;

		/// <summary>The acronyms of the tide station classes (harmonic, non-harmonic, time series).</summary>
		private static readonly string[] TideStationClasses = { "T_HMON", "T_NHMN", "T_TIMS" };

		/// <summary>The engine's label of the points of interest (ZenriTixObjectCollectionCtrl._TAPOI).</summary>
		private const int PointsOfInterestLabel = 384;

		/// <summary>The class of the small craft (port) facilities; their category attribute names the services.</summary>
		private const string PortFacilityClass = "SMCFAC";

		/// <summary>Raised after the perspective angle of any ZenriTix view changed.</summary>
		public static event EventHandler PerspectiveAngleChanged;

		/// <summary>
		/// A state over a new chart control of the engine.
		/// </summary>
		public ZenriTixViewState()
			: this(new ChartEngine.GeoControl())
		{
		}

		public ZenriTixViewState(ICMapGeoControl control)
		{
			mControl = control;
			mEngine = control;
			mControl.SetResolution((int)DotsPerMeter, (int)DotsPerMeter);
		}

		#region Properties
		/// <summary>The chart engine's control.</summary>
		public ICMapGeoControl Control
		{
			get { return mControl; }
		}

		/// <summary>The tilt, kept within 0 to 80°.</summary>
		public Angle PerspectiveAngle
		{
			get { return mPerspectiveAngle; }
			set
			{
				Angle max = AngleMeasure.PIOverTwo * 8 / 9;
				mPerspectiveAngle = value.BaseValue < 0 ? Angle.Default : value.BaseValue > max.BaseValue ? max : value;
				if (PerspectiveAngleChanged != null)
					PerspectiveAngleChanged(this, EventArgs.Empty);
				InvokeModified();
			}
		}

		/// <summary>The engine's dictionary (null while it has no database).</summary>
		internal static IGeoDatabaseDictionary Dictionary
		{
			get { return mEngine == null ? null : mEngine.get_Interface(InterfaceType.GCI_DATABASE) as IGeoDatabaseDictionary; }
		}

		/// <summary>The radius searched for the nearest objects: the ground the view's larger side spans (metres).</summary>
		private int SearchRadius
		{
			get { return (int)Math.Min(int.MaxValue, MetersPerPixel * Math.Cos(CenterCoordinate.LatitudeD * Math.PI / 180.0) * Math.Max(Width, Height)); }
		}
		#endregion

		#region Search
		/// <summary>
		/// The engine's objects within the radius (metres; negative: any distance) of the point,
		/// nearest first.
		/// </summary>
		private ArrayList Search(Coordinate at, int radius)
		{
			ArrayList found = new ArrayList();
			if (mControl == null)
				return found;
			object value;
			mControl.SearchGeoObjects((int)Math.Round(at.LongitudeD * GeoNormPerDegree), (int)Math.Round(at.LatitudeD * GeoNormPerDegree), radius, out value);
			object[] hits = value as object[];
			if (hits == null)
				return found;
			ArrayList distances = new ArrayList();
			foreach (object[] hit in hits)
			{
				ZenriTixObject obj = new ZenriTixObject(new ZenriTixObjectPtr(hit));
				distances.Add(at.TrueDistanceTo(new Coordinate(obj.Ptr.lat, obj.Ptr.lon)).BaseValue);
				found.Add(obj);
			}
			object[] keys = distances.ToArray();
			object[] items = found.ToArray();
			Array.Sort(keys, items);
			return new ArrayList(items);
		}

		/// <summary>The found objects of the classes, nearest first; null when none.</summary>
		private ZenriTixObject[] Search(Coordinate at, int radius, params int[] labels)
		{
			ArrayList found = new ArrayList();
			foreach (ZenriTixObject obj in Search(at, radius))
				if (Array.IndexOf(labels, obj.Ptr.label) >= 0)
					found.Add(obj);
			return found.Count == 0 ? null : (ZenriTixObject[])found.ToArray(typeof(ZenriTixObject));
		}

		/// <summary>The objects of the class around the position, nearest first; null when none.</summary>
		public ZenriTixObject[] FindNearestObjects(ushort label, Coordinate position)
		{
			return Search(position, SearchRadius, label);
		}

		/// <summary>The points of interest around the position (degrees), nearest first; null when none.</summary>
		public ZenriTixObject[] GetNearestPointsOfInterest(double latitude, double longitude)
		{
			return Search(new Coordinate(latitude, longitude), SearchRadius, PointsOfInterestLabel);
		}

		/// <summary>The tide station nearest the position within the view's reach; null when none.</summary>
		public ZenriTixObjectPtr GetNearestTideStation(Coordinate position)
		{
			int[] labels = new int[TideStationClasses.Length];
			for (int i = 0; i < labels.Length; i++)
				labels[i] = ClassCode(TideStationClasses[i]);
			ZenriTixObject[] found = Search(position, SearchRadius, labels);
			return found == null ? null : found[0].Ptr;
		}

		/// <summary>The tide station nearest the view's centre; null when none.</summary>
		public ITideInfo GetNearestTideStation()
		{
			ZenriTixObjectPtr ptr = GetNearestTideStation(CenterCoordinate);
			return ptr == null ? null : new ZenriTixTideInfo(ptr);
		}

		/// <summary>None: the engine's chart objects carry no ids.</summary>
		public ITideInfo GetTideInfo(Guid id)
		{
			return null;
		}

		/// <summary>
		/// The port facilities around the position grouped by the services they offer (one
		/// PortServiceSearchResults a service, in service order); max is set to the number of
		/// facilities found.
		/// </summary>
		public ArrayList FindNearestPorts(Coordinate position, ref int max)
		{
			ZenriTixObject[] ports = Search(position, SearchRadius, ClassCode(PortFacilityClass));
			max = ports == null ? 0 : ports.Length;
			SortedList services = new SortedList();
			if (ports != null)
				foreach (ZenriTixObject port in ports)
				{
					string categories = port.Ptr.ExtractAttributeValue(ZenriTixObject.AttributeLabel.ATCATSCF);
					if (categories == null)
						continue;
					foreach (string category in categories.Split(','))
					{
						int service;
						if (!int.TryParse(category.Trim(), out service))
							continue;
						if (!services.ContainsKey(service))
							services[service] = new ArrayList();
						((ArrayList)services[service]).Add(port);
					}
				}
			ArrayList results = new ArrayList();
			foreach (DictionaryEntry entry in services)
			{
				PortService service = new PortService();
				service.service = (int)entry.Key;
				service.desc = AttributeValueName(ZenriTixObject.AttributeLabel.ATCATSCF, service.service);
				results.Add(new PortServiceSearchResults(service, (ZenriTixObject[])((ArrayList)entry.Value).ToArray(typeof(ZenriTixObject))));
			}
			return results;
		}

		/// <summary>The charts' objects whose name holds the (upper-case) text, nearest the centre first.</summary>
		public object[] Find(string text)
		{
			ArrayList found = new ArrayList();
			foreach (ZenriTixObject obj in Search(CenterCoordinate, -1))
			{
				string name = obj.Ptr.ExtractAttributeValue(ZenriTixObject.AttributeLabel.ATOBJNAM);
				if (name != null && name.ToUpper().IndexOf(text) >= 0)
					found.Add(obj);
			}
			return found.ToArray();
		}
		#endregion

		#region Dictionary
		/// <summary>The name of the object class; its code when the dictionary doesn't know it.</summary>
		public static string GetObjectDescriptor(int label)
		{
			IGeoDatabaseDictionary dictionary = Dictionary;
			try
			{
				if (dictionary != null)
					return ReadString(dictionary.GetClassNameLength(label), delegate(int cb, IntPtr p) { dictionary.GetClassName(label, cb, p); });
			}
			catch (ArgumentException)
			{
			}
			catch (COMException)
			{
			}
			return label.ToString();
		}

		/// <summary>The code of the object class of the acronym; -1 when the dictionary has none.</summary>
		private static int ClassCode(string acronym)
		{
			IGeoDatabaseDictionary dictionary = Dictionary;
			if (dictionary == null)
				return -1;
			int[] codes = new int[dictionary.GetClassesNum()];
			int fetched;
			dictionary.GetClassCodes(codes.Length, codes, out fetched);
			for (int i = 0; i < fetched; i++)
			{
				int code = codes[i];
				if (ReadString(dictionary.GetClassAcronymLength(code), delegate(int cb, IntPtr p) { dictionary.ClassCode2Acronym(code, cb, p); }) == acronym)
					return code;
			}
			return -1;
		}

		/// <summary>The name of the attribute's value; the value itself when the dictionary has no name.</summary>
		private static string AttributeValueName(ZenriTixObject.AttributeLabel attribute, int value)
		{
			IGeoDatabaseDictionary dictionary = Dictionary;
			if (dictionary != null)
			{
				string acronym = ZenriTixObject.Acronym(attribute);
				int[] codes = new int[dictionary.GetAttributesNum()];
				int fetched;
				dictionary.GetAttributesCodes(codes.Length, codes, out fetched);
				for (int i = 0; i < fetched; i++)
				{
					int code = codes[i];
					if (ReadString(dictionary.GetAttributeAcronymLength(code), delegate(int cb, IntPtr p) { dictionary.AttributeCode2Acronym(code, cb, p); }) != acronym)
						continue;
					try
					{
						return ReadString(dictionary.GetAttributeValueNameLength(code, value), delegate(int cb, IntPtr p) { dictionary.GetAttributeValueName(code, value, cb, p); });
					}
					catch (ArgumentException)
					{
					}
					catch (COMException)
					{
					}
				}
			}
			return value.ToString();
		}

		/// <summary>
		/// A string the dictionary writes as ANSI into a buffer one byte longer than its length.
		/// </summary>
		private static string ReadString(int length, Action<int, IntPtr> read)
		{
			IntPtr buffer = Marshal.AllocHGlobal(length + 1);
			try
			{
				read(length + 1, buffer);
				return Marshal.PtrToStringAnsi(buffer);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}
		#endregion

		/// <summary>
		/// Hands the engine the vessel it draws: position, course and speed (knots) over ground,
		/// the course standing in for the heading and the speed for the speed through water.
		/// </summary>
		public void SetVessel(Step step)
		{
			double knots = step.Speed.BaseValue / Speed.MPS_PER_KNOT;
			double course = step.TrueCourse.ToDegree();
			if (mControl != null)
				mControl.SetVessel(step.LatitudeD, step.LongitudeD, course, knots, course, knots);
		}

		public override void Redraw(bool full)
		{
			if (mControl != null && DrawingOn)
			{
				mControl.PutParams(Scale, CenterCoordinate.LongitudeD, CenterCoordinate.LatitudeD, RotationAngle.ToDegree(), null);
				if (full)
					mControl.ClearScene();
				mControl.RedrawScene();
			}
			base.Redraw(full);
		}

		public override void Dispose()
		{
			mControl = null;
		}
	}
}
