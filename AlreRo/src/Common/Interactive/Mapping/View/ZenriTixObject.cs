using System;
using System.Globalization;
using LorveDex.GeoDatabase;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// One chart object as the chart engine's search hands it over: its object class (label), its
	/// position in degrees and its text, one "ACRONYM=value" line per attribute (the name is the
	/// OBJNAM line).
	/// </summary>
	public class ZenriTixObjectPtr
	{
		public int label;
		public double lat;
		public double lon;
		public string objStr;

		/// <summary>
		/// An entry of the engine's search reply: { class code, latitude, longitude, text }.
		/// </summary>
		public ZenriTixObjectPtr(object[] hit)
		{
			label = Convert.ToInt32(hit[0], CultureInfo.InvariantCulture);
			lat = Convert.ToDouble(hit[1], CultureInfo.InvariantCulture);
			lon = Convert.ToDouble(hit[2], CultureInfo.InvariantCulture);
			objStr = hit[3] as string;
		}

		/// <summary>The value of the attribute from the object's text; null when it has none.</summary>
		public string ExtractAttributeValue(ZenriTixObject.AttributeLabel attribute)
		{
			if (objStr == null)
				return null;
			string prefix = ZenriTixObject.Acronym(attribute) + "=";
			foreach (string line in objStr.Split('\n'))
				if (line.StartsWith(prefix))
					return line.Substring(prefix.Length).Trim();
			return null;
		}
	}

	/// <summary>
	/// A chart object found by a search of a ZenriTix view (ZenriTixViewState).
	/// </summary>
	public class ZenriTixObject
	{
		#region Types
		/// <summary>An object class of the charts: its label (class code) and descriptor.</summary>
		public struct ObjectClass
		{
			public int label;
			public string desc;
		}

		/// <summary>The attributes the program reads; the acronym is the name after "AT".</summary>
		public enum AttributeLabel
		{
			ATOBJNAM,
			ATOBJCAT,
			ATCATSCF
		}
		#endregion

		#region Fields
		private ZenriTixObjectPtr mPtr;
		#endregion

		public ZenriTixObject(ZenriTixObjectPtr ptr)
		{
			mPtr = ptr;
		}

		#region Properties
		/// <summary>The engine's data of the object.</summary>
		public ZenriTixObjectPtr Ptr
		{
			get { return mPtr; }
		}

		/// <summary>The object's attributes as the engine gave them.</summary>
		public string Description
		{
			get { return mPtr.objStr; }
		}
		#endregion

		#region Methods
		internal static string Acronym(AttributeLabel attribute)
		{
			return attribute.ToString().Substring(2);
		}

		/// <summary>
		/// The object classes of the chart engine's dictionary, in class-code order; none without
		/// a dictionary.
		/// </summary>
		public static ObjectClass[] GetAvaliableObjectClasses()
		{
			IGeoDatabaseDictionary dictionary = ZenriTixViewState.Dictionary;
			if (dictionary == null)
				return new ObjectClass[0];
			int[] codes = new int[dictionary.GetClassesNum()];
			int fetched;
			dictionary.GetClassCodes(codes.Length, codes, out fetched);
			ObjectClass[] classes = new ObjectClass[fetched];
			for (int i = 0; i < fetched; i++)
			{
				classes[i].label = codes[i];
				classes[i].desc = ZenriTixViewState.GetObjectDescriptor(codes[i]);
			}
			return classes;
		}

		/// <summary>The object's name, else its descriptor.</summary>
		public override string ToString()
		{
			string name = mPtr.ExtractAttributeValue(AttributeLabel.ATOBJNAM);
			return name != null ? name : ZenriTixViewState.GetObjectDescriptor(mPtr.label);
		}
		#endregion
	}
}
