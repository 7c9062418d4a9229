using System;
using System.Collections;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Fundamental.Collections
{
	/// <summary>
	/// A list of shapes (the shapes a manager has just deleted, for its DeleteAfterEvent).
	/// </summary>
	[Serializable]
	public class ArrayList_ProjectedShape_ : ArrayList
	{
		public new ProjectedShape this[int index]
		{
			get { return (ProjectedShape)base[index]; }
			set { base[index] = value; }
		}
	}
}
