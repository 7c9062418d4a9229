using System;
using System.Reflection;

namespace AlreRo.Common.Fundamental.Collections.Filters
{
	/// <summary>
	/// A test the NavManager's search puts objects through, by one property of theirs (read by
	/// name, so one filter serves every kind of object that has the property). This plain filter
	/// passes objects whose property is true (e.g. IsVisible); a disabled filter passes all.
	/// </summary>
	public class Filter
	{
		#region Fields
		private string mName;
		private string mProperty;
		private bool mEnabled = true;
		#endregion

		/// <summary>A filter shown as name, reading the object's property of that name.</summary>
		public Filter(string name, string property)
		{
			mName = name;
			mProperty = property;
		}

		#region Properties
		/// <summary>The name shown in the search's advanced part (and matched across managers).</summary>
		public string Name
		{
			get { return mName; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
		#endregion

		#region Methods
		/// <summary>Whether the object passes: a disabled filter passes every object.</summary>
		public bool Accept(object obj)
		{
			return !mEnabled || Matches(obj);
		}

		protected virtual bool Matches(object obj)
		{
			object value = GetValue(obj);
			return value is bool && (bool)value;
		}

		/// <summary>The object's property the filter reads; null when it has none.</summary>
		protected object GetValue(object obj)
		{
			if (obj == null || mProperty == null)
				return null;
			// A class hiding a property of its base has two of that name: the first found is read.
			foreach (PropertyInfo property in obj.GetType().GetProperties())
				if (property.Name == mProperty && property.GetIndexParameters().Length == 0)
					return property.GetValue(obj, null);
			return null;
		}
		#endregion
	}
}
