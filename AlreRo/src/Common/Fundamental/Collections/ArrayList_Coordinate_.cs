using System;
using System.Collections;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Fundamental.Collections
{
	/// <summary>
	/// A list of positions (the points a track is turned into a route from).
	/// </summary>
	[Serializable]
	public class ArrayList_Coordinate_ : ArrayList
	{
		public new Coordinate this[int index]
		{
			get { return (Coordinate)base[index]; }
			set { base[index] = value; }
		}
	}
}
