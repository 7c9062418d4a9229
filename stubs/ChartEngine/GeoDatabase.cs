// Stand-in for the chart engine's chart database (the COM classes behind LorveDex.GeoDatabase's
// IGeoDatabase, IGeoDatabaseDictionary(2), IGeoDataSet, IGeoObject and IGeoAttribute), which can't
// be had and doesn't run on Mono. It holds a dictionary of object and attribute classes that the
// caller fills, and plain datasets, objects and attributes that point at it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using LorveDex.GeoDatabase;

namespace ChartEngine
{
	/// <summary>
	/// A chart database with its dictionary. A code the dictionary doesn't know throws
	/// ArgumentException (E_INVALIDARG), as the engine fails the call.
	/// </summary>
	public class GeoDatabase : IGeoDatabase, IGeoDatabaseDictionary, IGeoDatabaseDictionary2
	{
		#region Dictionary entries
		private class ClassEntry
		{
			public string Acronym, Name;
			public int Flags, DescriptorAttribute, Priority;
			public int[] Attributes;
		}

		private class AttributeEntry
		{
			public string Acronym, Name, Format;
			public int Flags;
			public VarEnum Type;
			public double MinValue, MaxValue;
			public SortedDictionary<int, string> ValueNames;
		}

		private SortedDictionary<int, ClassEntry> mClasses = new SortedDictionary<int, ClassEntry>();
		private SortedDictionary<int, AttributeEntry> mAttributes = new SortedDictionary<int, AttributeEntry>();

		public void AddClass(int code, string acronym, string name, int flags, int[] attributes, int descriptorAttribute, int priority)
		{
			mClasses[code] = new ClassEntry { Acronym = acronym, Name = name, Flags = flags, Attributes = attributes, DescriptorAttribute = descriptorAttribute, Priority = priority };
		}

		/// <summary>
		/// valueNames may be null for an attribute without named values.
		/// </summary>
		public void AddAttribute(int code, string acronym, string name, int flags, VarEnum type, double minValue, double maxValue, string format, IDictionary<int, string> valueNames)
		{
			mAttributes[code] = new AttributeEntry { Acronym = acronym, Name = name, Flags = flags, Type = type, MinValue = minValue, MaxValue = maxValue, Format = format,
				ValueNames = new SortedDictionary<int, string>(valueNames ?? new Dictionary<int, string>()) };
		}

		private ClassEntry Class(int code)
		{
			ClassEntry entry;
			if (!mClasses.TryGetValue(code, out entry))
				throw new ArgumentException("Unknown object class " + code);
			return entry;
		}

		private AttributeEntry Attribute(int code)
		{
			AttributeEntry entry;
			if (!mAttributes.TryGetValue(code, out entry))
				throw new ArgumentException("Unknown attribute class " + code);
			return entry;
		}

		private string ValueName(int code, int value)
		{
			string name;
			if (!Attribute(code).ValueNames.TryGetValue(value, out name))
				throw new ArgumentException("Unknown value " + value + " of attribute class " + code);
			return name;
		}

		/// <summary>
		/// Writes s as ANSI with its terminator, cut to fit cbBuffer bytes.
		/// </summary>
		private static void Write(string s, int cbBuffer, IntPtr pBuffer)
		{
			byte[] ab = Encoding.Default.GetBytes(s);
			int n = Math.Min(ab.Length, cbBuffer - 1);
			Marshal.Copy(ab, 0, pBuffer, n);
			Marshal.WriteByte(pBuffer, n, 0);
		}

		private static void Codes(ICollection<int> codes, int nItemsRequested, int[] aCodes, out int nItemsFetched)
		{
			nItemsFetched = 0;
			foreach (int code in codes)
			{
				if (nItemsFetched == nItemsRequested)
					break;
				aCodes[nItemsFetched++] = code;
			}
		}
		#endregion

		#region IGeoDatabaseDictionary
		public int GetClassesNum() { return mClasses.Count; }
		public void GetClassCodes(int nItemsRequested, int[] aCodes, out int nItemsFetched) { Codes(mClasses.Keys, nItemsRequested, aCodes, out nItemsFetched); }
		public int GetClassFlags(int code) { return Class(code).Flags; }
		public int GetClassAcronymLength(int code) { return Class(code).Acronym.Length; }
		public void ClassCode2Acronym(int code, int cbBuffer, IntPtr pBuffer) { Write(Class(code).Acronym, cbBuffer, pBuffer); }
		public int GetClassNameLength(int code) { return Class(code).Name.Length; }
		public void GetClassName(int code, int cbBuffer, IntPtr pBuffer) { Write(Class(code).Name, cbBuffer, pBuffer); }
		public int GetClassAttributesNum(int code) { return Class(code).Attributes.Length; }
		public void GetClassAttributesCodes(int code, int nItemsRequested, int[] aCodes, out int nItemsFetched) { Codes(Class(code).Attributes, nItemsRequested, aCodes, out nItemsFetched); }
		public int GetAttributesNum() { return mAttributes.Count; }
		public void GetAttributesCodes(int nItemsRequested, int[] aCodes, out int nItemsFetched) { Codes(mAttributes.Keys, nItemsRequested, aCodes, out nItemsFetched); }
		public int GetAttributeFlags(int code) { return Attribute(code).Flags; }
		public int GetAttributeAcronymLength(int code) { return Attribute(code).Acronym.Length; }
		public void AttributeCode2Acronym(int code, int cbBuffer, IntPtr pBuffer) { Write(Attribute(code).Acronym, cbBuffer, pBuffer); }
		public int GetAttributeNameLength(int code) { return Attribute(code).Name.Length; }
		public void GetAttributeName(int code, int cbBuffer, IntPtr pBuffer) { Write(Attribute(code).Name, cbBuffer, pBuffer); }
		public VarEnum GetAttributeType(int code) { return Attribute(code).Type; }
		public int GetAttributeValueNameLength(int code, int value) { return ValueName(code, value).Length; }
		public void GetAttributeValueName(int code, int value, int cbBuffer, IntPtr pBuffer) { Write(ValueName(code, value), cbBuffer, pBuffer); }
		#endregion

		#region IGeoDatabaseDictionary2
		public object get_AttributeProperty(int code, int idProperty)
		{
			AttributeEntry entry = Attribute(code);
			switch ((IGeoDatabaseDictionary2.enAttrPropertyType)idProperty)
			{
				case IGeoDatabaseDictionary2.enAttrPropertyType.APT_MINVALUE:
					return entry.MinValue;
				case IGeoDatabaseDictionary2.enAttrPropertyType.APT_MAXVALUE:
					return entry.MaxValue;
				case IGeoDatabaseDictionary2.enAttrPropertyType.APT_FORMAT:
					return entry.Format;
				case IGeoDatabaseDictionary2.enAttrPropertyType.APT_NAMED_VALUES:
					return new List<int>(entry.ValueNames.Keys).ConvertAll(v => (ushort)v).ToArray();
			}
			throw new ArgumentException("Unknown attribute property " + idProperty);
		}

		public object get_ClassProperty(int code, int idProperty)
		{
			ClassEntry entry = Class(code);
			switch ((IGeoDatabaseDictionary2.enClassPropertyType)idProperty)
			{
				case IGeoDatabaseDictionary2.enClassPropertyType.CPT_DESCRIPTOR_ATTRIBUTE:
					return entry.DescriptorAttribute;
				case IGeoDatabaseDictionary2.enClassPropertyType.CPT_PRIORITY:
					return entry.Priority;
			}
			throw new ArgumentException("Unknown class property " + idProperty);
		}
		#endregion
	}

	/// <summary>
	/// A dataset of a database.
	/// </summary>
	public class GeoDataSet : IGeoDataSet
	{
		private IGeoDatabase mOwner;
		public GeoDataSet(IGeoDatabase owner) { mOwner = owner; }
		public IGeoDatabase Owner { get { return mOwner; } }
	}

	/// <summary>
	/// A chart object of a dataset.
	/// </summary>
	public class GeoObject : IGeoObject
	{
		private IGeoDataSet mOwner;
		private int mClassCode;
		public GeoObject(IGeoDataSet owner, int classCode) { mOwner = owner; mClassCode = classCode; }
		public int ClassCode { get { return mClassCode; } }
		public IGeoDataSet Owner { get { return mOwner; } }
	}

	/// <summary>
	/// An attribute of a chart object.
	/// </summary>
	public class GeoAttribute : IGeoAttribute
	{
		private int mClassCode;
		public GeoAttribute(int classCode) { mClassCode = classCode; }
		public int ClassCode { get { return mClassCode; } }
	}
}
