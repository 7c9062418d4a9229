using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Collections
{
	/// <summary>
	/// A list of names (the icon names the icon dialog shows).
	/// </summary>
	[Serializable]
	public class ArrayList_string_ : ArrayList
	{
		public new string this[int index]
		{
			get { return (string)base[index]; }
			set { base[index] = value; }
		}
	}
}
