// Stand-in for the chart engine's object-inspector control (the ActiveX class behind
// LorveDex.CMInfo's IXObjectInspector), which can't be had and can't be hosted on Mono. It names
// hydrographic-office codes from a table the caller fills and keeps the info it is given.
using System;
using System.Collections.Generic;
using LorveDex.CMInfo;

namespace ChartEngine
{
	/// <summary>
	/// An unknown hydrographic-office code throws ArgumentException (E_INVALIDARG).
	/// </summary>
	public class ObjectInspector : IXObjectInspector
	{
		private Dictionary<int, string[]> mHOs = new Dictionary<int, string[]>();
		private List<object> mInfo = new List<object>();

		public void AddHO(int code, string name, string abbreviation)
		{
			mHOs[code] = new string[] { name, abbreviation };
		}

		public void HOCode2Name(int code, out string retVal, out string abbreviation)
		{
			string[] ho;
			if (!mHOs.TryGetValue(code, out ho))
				throw new ArgumentException("Unknown hydrographic office " + code);
			retVal = ho[0];
			abbreviation = ho[1];
		}

		public void SetInfo(object info)
		{
			mInfo.Clear();
			mInfo.Add(info);
		}

		public void AddInfo(object info)
		{
			mInfo.Add(info);
		}

		public object DataSet
		{
			get { return null; }
		}

		public void GetSelectedObject(out string guid, out object owner)
		{
			guid = null;
			owner = null;
		}

		public string FormatAttributes(object pIGeoDatabase, string guid)
		{
			return string.Empty;
		}
	}
}
