using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// One of the vessel outlines a GPSShape is drawn with ("Ship", "Ship2" or "Boat"; they have 7,
	/// 9 and 11 corners, the docking points). The profiles store only its name and get the outline
	/// back with GetShape.
	/// </summary>
	[Serializable]
	public class BasePolygon
	{
		#region Fields
		private static readonly BasePolygon[] sShapes = { new BasePolygon("Ship"), new BasePolygon("Ship2"), new BasePolygon("Boat") };
		private string mName;
		#endregion

		private BasePolygon(string name)
		{
			mName = name;
		}

		public string Name
		{
			get { return mName; }
		}

		/// <summary>
		/// The outline of that name; an unknown or missing name gives the "Ship" outline.
		/// </summary>
		public static BasePolygon GetShape(string name)
		{
			foreach (BasePolygon shape in sShapes)
				if (shape.mName == name)
					return shape;
			return sShapes[0];
		}
	}
}
