using System;
using System.IO;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The program's corridors: lanes along two or more points (registered as "CorridorManager").
	/// </summary>
	public class CorridorManager : ProjectedShapeManager
	{
		public CorridorManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Corridor"; }
		}

		public new Corridor this[int index]
		{
			get { return (Corridor)base[index]; }
		}

		/// <summary>
		/// Writes the corridor to a file of its own (its name, .nso) in the folder, to be imported
		/// again later; an existing file is replaced only when overwrite. False when not written.
		/// </summary>
		public bool ExportCorridor(Corridor corridor, bool overwrite, string folder)
		{
			string file = Path.Combine(folder, CloudSync.CloudSync.GetFilename(corridor.Name));
			if (!overwrite && File.Exists(file))
				return false;
			return ExportBin.ExportBin.Export(corridor, file);
		}

		protected override ProjectedShape CreateShape()
		{
			return new Corridor();
		}
	}
}
