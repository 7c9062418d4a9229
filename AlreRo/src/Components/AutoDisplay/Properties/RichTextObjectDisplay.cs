using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Components.AutoDisplay.Properties
{
	/// <summary>
	/// A read-only text of objects' properties, found automatically: for each object its name in
	/// bold, then one "Property: value" line for each public readable property of a plain kind
	/// (text, number, yes/no, date, enum, measure, position), formatted with the registered
	/// UnitSystem. A position given with the objects comes first.
	/// </summary>
	public class RichTextObjectDisplay : RichTextBox
	{
		#region Fields
		private Coordinate mLocation;
		private object[] mObjects;
		#endregion

		public RichTextObjectDisplay(Coordinate location, object[] objects)
		{
			ReadOnly = true;
			mLocation = location;
			mObjects = objects;
			Update();
		}

		/// <summary>The objects shown (null when none).</summary>
		public object[] Objects
		{
			get { return mObjects; }
		}

		/// <summary>Shows the objects (null: none) at the position (null: none).</summary>
		public void Update(Coordinate location, params object[] objects)
		{
			mLocation = location;
			mObjects = objects;
			Update();
		}

		/// <summary>Writes the text again from the objects as they are now.</summary>
		public new void Update()
		{
			Clear();
			if (!object.ReferenceEquals(mLocation, null))
				AppendLine(mLocation.ToString(), false);
			if (mObjects != null)
				foreach (object obj in mObjects)
				{
					if (obj == null)
						continue;
					INavManagerObject nav = obj as INavManagerObject;
					AppendLine(nav != null ? nav.ViewableName : obj.ToString(), true);
					foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
					{
						if (!property.CanRead || property.GetIndexParameters().Length > 0 || !IsPlain(property.PropertyType))
							continue;
						object value;
						try { value = property.GetValue(obj, null); }
						catch (Exception) { continue; }
						AppendLine(property.Name + ": " + Format(value), false);
					}
				}
			base.Update();
		}

		private static bool IsPlain(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
				|| typeof(Measure).IsAssignableFrom(type) || typeof(Coordinate).IsAssignableFrom(type);
		}

		private static string Format(object value)
		{
			UnitSystem units = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;
			if (units != null && (value is Measure || value is DateTime))
				return units.FormatObject(value);
			return value == null ? "" : value.ToString();
		}

		private void AppendLine(string text, bool bold)
		{
			SelectionStart = TextLength;
			SelectionFont = new Font(Font, bold ? FontStyle.Bold : FontStyle.Regular);
			AppendText(text + Environment.NewLine);
		}
	}
}
