using System;
using System.Collections;
using System.Reflection;

namespace AlreRo.Components.Widgets
{
	/// <summary>
	/// One property a PropertyBag offers for editing: its name, category, description and the
	/// value it is reset to.
	/// </summary>
	public interface IPropertySpec
	{
		string PropertyName { get; }
		Type PropertyType { get; }
		string Category { get; set; }
		string Description { get; set; }
		object DefaultValue { get; set; }
	}

	/// <summary>
	/// A property that no member holds: the owner supplies and stores its value by name.
	/// </summary>
	public class PropertySpec : IPropertySpec
	{
		#region Fields
		private string mName;
		private Type mType;
		private string mCategory;
		private string mDescription;
		private object mDefaultValue;
		#endregion

		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
		{
			mName = name;
			mType = type;
			mCategory = category;
			mDescription = description;
			mDefaultValue = defaultValue;
		}

		public string PropertyName { get { return mName; } }
		public Type PropertyType { get { return mType; } }
		public string Category { get { return mCategory; } set { mCategory = value; } }
		public string Description { get { return mDescription; } set { mDescription = value; } }
		public object DefaultValue { get { return mDefaultValue; } set { mDefaultValue = value; } }
	}

	/// <summary>
	/// A property of an object shown under a name of its own; category and description come from
	/// the member's attributes.
	/// </summary>
	public class PropertyInfoSpec : IPropertySpec
	{
		#region Fields
		private object mTarget;
		private PropertyInfo mProperty;
		private string mName;
		private string mCategory;
		private string mDescription;
		private object mDefaultValue;
		#endregion

		public PropertyInfoSpec(object target, string propertyName, string displayName)
		{
			mTarget = target;
			mProperty = target.GetType().GetProperty(propertyName);
			mName = displayName;
			System.ComponentModel.CategoryAttribute category = (System.ComponentModel.CategoryAttribute)
				Attribute.GetCustomAttribute(mProperty, typeof(System.ComponentModel.CategoryAttribute));
			System.ComponentModel.DescriptionAttribute description = (System.ComponentModel.DescriptionAttribute)
				Attribute.GetCustomAttribute(mProperty, typeof(System.ComponentModel.DescriptionAttribute));
			mCategory = category == null ? null : category.Category;
			mDescription = description == null ? null : description.Description;
		}

		public string PropertyName { get { return mName; } }
		public Type PropertyType { get { return mProperty.PropertyType; } }
		public string Category { get { return mCategory; } set { mCategory = value; } }
		public string Description { get { return mDescription; } set { mDescription = value; } }
		public object DefaultValue { get { return mDefaultValue; } set { mDefaultValue = value; } }
	}

	/// <summary>
	/// The spec and value of a property read or written by name.
	/// </summary>
	public class PropertyEventArgs : EventArgs
	{
		#region Fields
		private IPropertySpec mSpec;
		private object mValue;
		#endregion

		public PropertyEventArgs(IPropertySpec spec, object value)
		{
			mSpec = spec;
			mValue = value;
		}

		public IPropertySpec PropertySpec { get { return mSpec; } }

		public object Value
		{
			get { return mValue; }
			set { mValue = value; }
		}
	}

	/// <summary>
	/// The properties of a layout cell offered to a designer, each with its default value.
	/// </summary>
	public class PropertyBag
	{
		#region Fields
		private ArrayList mProperties = new ArrayList();
		#endregion

		public ArrayList Properties
		{
			get { return mProperties; }
		}

		/// <summary>Adds the property; false when the bag already has one of that name.</summary>
		public bool Add(IPropertySpec spec)
		{
			if (Find(spec.PropertyName) != null)
				return false;
			mProperties.Add(spec);
			return true;
		}

		/// <summary>Removes the property of that name; false when there is none.</summary>
		public bool RemoveProperty(string name)
		{
			IPropertySpec spec = Find(name);
			if (spec == null)
				return false;
			mProperties.Remove(spec);
			return true;
		}

		/// <summary>Removes every property of the category.</summary>
		public void RemoveCategory(string category)
		{
			for (int i = mProperties.Count - 1; i >= 0; i--)
				if (((IPropertySpec)mProperties[i]).Category == category)
					mProperties.RemoveAt(i);
		}

		private IPropertySpec Find(string name)
		{
			foreach (IPropertySpec spec in mProperties)
				if (spec.PropertyName == name)
					return spec;
			return null;
		}
	}
}
