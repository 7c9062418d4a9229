using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// Links to the notes of raster (BSB) charts, each a mark at the note's place, made while the
	/// charts are shown and kept for the session.
	/// </summary>
	public class BSBNoteLinkManager : ProjectedShapeManager
	{
		public BSBNoteLinkManager()
		{
		}

		public override string Name
		{
			get { return "BSB Note Link"; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Marker();
		}
	}
}
