using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Collections.Filters
{
	/// <summary>
	/// Passes the objects whose property has one of the chosen values of its domain (the list
	/// the user picks from). A TimeSpan value stands for "made within that time until now" when
	/// the property is a date (Today, Past week …).
	/// </summary>
	public class DomainFilter : Filter
	{
		#region Fields
		private ArrayList mTexts = new ArrayList();
		private ArrayList mValues = new ArrayList();
		private ArrayList mChosen = new ArrayList();
		#endregion

		public DomainFilter(string name, string property)
			: base(name, property)
		{
		}

		#region Properties
		public int Count
		{
			get { return mValues.Count; }
		}

		/// <summary>Whether the value at the index is chosen.</summary>
		public bool this[int index]
		{
			get { return (bool)mChosen[index]; }
			set { mChosen[index] = value; }
		}
		#endregion

		#region Methods
		/// <summary>Adds a value (not chosen) unless the domain has it; gives its index.</summary>
		public int Add(string text, object value)
		{
			int index = mValues.IndexOf(value);
			if (index >= 0)
				return index;
			mTexts.Add(text);
			mValues.Add(value);
			mChosen.Add(false);
			return mValues.Count - 1;
		}

		public string GetText(int index)
		{
			return (string)mTexts[index];
		}

		protected override bool Matches(object obj)
		{
			object value = GetValue(obj);
			for (int i = 0; i < mValues.Count; i++)
			{
				if (!this[i])
					continue;
				if (value is DateTime && mValues[i] is TimeSpan)
				{
					if (DateTime.Now - (DateTime)value <= (TimeSpan)mValues[i])
						return true;
				}
				else if (Equals(value, mValues[i]))
					return true;
			}
			return false;
		}
		#endregion
	}
}
