using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Collections
{
	/// <summary>
	/// A map from whole numbers to objects (the GPS manager keys its satellites in view by PRN).
	/// </summary>
	[Serializable]
	public class HashMap_int_object_ : Hashtable
	{
		public object this[int key]
		{
			get { return base[key]; }
			set { base[key] = value; }
		}
	}
}
