using System;
using System.Text.RegularExpressions;

namespace AlreRo.Common.Fundamental.Collections.Filters
{
	/// <summary>
	/// Passes the objects whose text property matches the search string, a regular expression
	/// (case ignored); a string that is no valid expression is looked for as plain text.
	/// </summary>
	public class RegularExpressionFilter : Filter
	{
		#region Fields
		private string mSearchString = "";
		#endregion

		public RegularExpressionFilter(string name, string property)
			: base(name, property)
		{
		}

		public string SearchString
		{
			get { return mSearchString; }
			set { mSearchString = value == null ? "" : value; }
		}

		protected override bool Matches(object obj)
		{
			object value = GetValue(obj);
			if (value == null)
				return false;
			try
			{
				return Regex.IsMatch(value.ToString(), mSearchString, RegexOptions.IgnoreCase);
			}
			catch (ArgumentException)
			{
				return value.ToString().IndexOf(mSearchString, StringComparison.OrdinalIgnoreCase) >= 0;
			}
		}
	}
}
