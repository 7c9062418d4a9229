// Stand-in for the chart engine's chart control (the ActiveX class behind LorveDex.GeoControl's
// ICMapGeoControl), which draws the charts and can't be had or hosted on Mono. It keeps what it
// is told (view parameters, properties, presentation parameters, databases, the vessel) and
// counts the scene redraws; it draws nothing. Its chart objects are those the caller adds
// (AddObject): SearchGeoObjects hands back those within the radius of the point, each as
// { class code, latitude, longitude, text } (the text one "ACRONYM=value" line an attribute).
using System;
using System.Collections.Generic;
using LorveDex.GeoControl;

namespace ChartEngine
{
	public class GeoControl : ICMapGeoControl
	{
		private Dictionary<PropertyType, int> mProperties = new Dictionary<PropertyType, int>();
		private Dictionary<PresentationParamType, object> mPresentation = new Dictionary<PresentationParamType, object>();
		private Dictionary<string, object> mDatabases = new Dictionary<string, object>();
		private Dictionary<string, object> mFilters = new Dictionary<string, object>();
		private Dictionary<InterfaceType, object> mInterfaces = new Dictionary<InterfaceType, object>();
		private string mWorkObject = "";
		private List<object[]> mObjects = new List<object[]>();

		/// <summary>Last view parameters put: scale denominator, longitude, latitude, azimuth (degrees).</summary>
		public double Scale, Longitude, Latitude, Azimuth;
		/// <summary>Scene redraws asked for.</summary>
		public int Redraws;
		/// <summary>Last vessel set: latitude, longitude, course, speed, heading, speed through water.</summary>
		public double[] Vessel;

		public void set_Interface(InterfaceType type, object pIUnknown) { mInterfaces[type] = pIUnknown; }
		public object get_Interface(InterfaceType type) { object o; return mInterfaces.TryGetValue(type, out o) ? o : null; }
		public void set_Property(PropertyType type, int value) { mProperties[type] = value; }
		public int get_Property(PropertyType type) { int v; return mProperties.TryGetValue(type, out v) ? v : 0; }
		public void LockControl() { }
		public void UnlockControl() { }
		/// <summary>Adds a chart object: its class code, position in degrees and attribute text.</summary>
		public void AddObject(int classCode, double lat, double lon, string text) { mObjects.Add(new object[] { classCode, lat, lon, text }); }

		/// <summary>
		/// The objects within offset metres of the point (la, fi: longitude and latitude in
		/// millionths of a degree), great-circle distance on the mean earth radius; all of them
		/// when offset is negative.
		/// </summary>
		public void SearchGeoObjects(int la, int fi, int offset, out object value)
		{
			double lat1 = fi / 1e6 * Math.PI / 180, lon1 = la / 1e6 * Math.PI / 180;
			List<object> found = new List<object>();
			foreach (object[] o in mObjects)
			{
				double lat2 = (double)o[1] * Math.PI / 180, lon2 = (double)o[2] * Math.PI / 180;
				double a = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin((lon2 - lon1) / 2), 2);
				if (offset < 0 || 2 * 6371008.8 * Math.Asin(Math.Min(1.0, Math.Sqrt(a))) <= offset)
					found.Add(o);
			}
			value = found.ToArray();
		}
		public string WorkObject { set { mWorkObject = value; } }
		public void PrintPage(int hPrintDC, int nClipLeft, int nClipTop, int nClipRight, int nClipBottom, double resolution) { }
		public void Overview() { }

		public void PutParams(object scale, object la, object fi, object azimuth, object dataScale)
		{
			if (scale != null) Scale = Convert.ToDouble(scale);
			if (la != null) Longitude = Convert.ToDouble(la);
			if (fi != null) Latitude = Convert.ToDouble(fi);
			if (azimuth != null) Azimuth = Convert.ToDouble(azimuth);
		}

		public void GetParams(out double scale, out int la, out int fi, out int azimuth, out int sataScale)
		{
			scale = Scale; la = (int)Longitude; fi = (int)Latitude; azimuth = (int)Azimuth; sataScale = 0;
		}

		public void Back() { }
		public void PutVesselCenter(double lon, double lat, double course, double speed) { Longitude = lon; Latitude = lat; }
		public void Dev2GeoNorm(int x, int y, out int fi, out int la) { fi = (int)Latitude; la = (int)Longitude; }
		public void Dev2Geo(int x, int y, out double lat, out double lon) { lat = Latitude; lon = Longitude; }
		public void GeoNorm2Dev(int fi, int la, out int x, out int y) { x = 0; y = 0; }
		public void Geo2Dev(double lat, double lon, out int x, out int y) { x = 0; y = 0; }
		public void PutPresentationParam(PresentationParamType index, object value) { mPresentation[index] = value; }
		public object GetPresentationParam(PresentationParamType index) { object o; return mPresentation.TryGetValue(index, out o) ? o : null; }
		public string Name { get; set; }
		public string RegTopic { get; set; }
		public void OverviewRect(double sw_lat, double sw_lon, double ne_lat, double ne_lon) { Latitude = (sw_lat + ne_lat) / 2; Longitude = (sw_lon + ne_lon) / 2; }
		public void SetPalette(int newVal, int palette) { mProperties[PropertyType.GCP_PALETTE] = palette; }
		public void AddDatabase(string databaseName, object pIGeoDatabase) { mDatabases[databaseName] = pIGeoDatabase; }
		public object _3DPoints { get { return null; } }
		public string GetDataSetUnderPos(double lon, double lat, out object pIGeoDatabase) { pIGeoDatabase = null; return ""; }
		public ScaleState GetScaleState(double lon, double lat) { return ScaleState.GC_NORMAL_SCALE; }
		public void SetManualCenter(int x, int y) { }
		public void SearchMarinerObjects(int la, int fi, int offset, out object objectsArray) { objectsArray = new object[0]; }
		public object GetDataSetsUnderPos(double lon, double lat) { return new object[0]; }
		public void MarkPosition(double lon, double lat) { }
		public void EnsureVisible(string satabaseName, string datasetName) { }
		public void Geo23D(double lat, double lon, out double x, out double y) { x = lon; y = lat; }
		public void DrawGrid(object pIGeoSymbolization, object pIGeoProjection, int hDC, int left, int top, int right, int bottom, int bMapMargins = 0) { }
		public string GetWorkObject() { return mWorkObject; }
		public string GetDataSetUnderPos2(double lon, double lat, out object pIGeoDatabase) { pIGeoDatabase = null; return ""; }
		public void Draw(LorveDex.GeoControl.DrawElementType element, object pIGeoSymbolization, object Canvas) { }
		public string PalettePathName { set { } }
		public void set_DataSetFilter(string databaseName, object filter) { mFilters[databaseName] = filter; }
		public object get_DataSetFilter(string DatabaseName) { object o; return mFilters.TryGetValue(DatabaseName, out o) ? o : null; }
		public void SetResolution(int xResolutionDPM, int yResolutionDPM) { }
		public void SetVessel(double lat, double lon, double COG, double SOG, double HDG, double STW) { Vessel = new double[] { lat, lon, COG, SOG, HDG, STW }; }
		public int IsOnScreen(double lat, double lon) { return 0; }
		public void InvalidateScene(ref object pvarLayers) { }
		public void RedrawScene() { Redraws++; }
		public void ClearScene() { }
	}
}
