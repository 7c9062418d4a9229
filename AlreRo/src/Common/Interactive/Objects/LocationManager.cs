using System;
using System.Collections;
using System.Globalization;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// A layer of places shipped as data (chart notes, marinas, photos, geographic names): read
	/// at OnLoad from the data folder's locations file, one place a line "name;latitude;longitude"
	/// in decimal degrees (lines starting with # and bad lines are skipped), held for the session
	/// as marks and searchable by name.
	/// </summary>
	public abstract class LocationManager : ProjectedShapeManager
	{
		#region Fields
		private string mLocationsFile;
		#endregion

		protected LocationManager()
		{
		}

		#region Properties
		/// <summary>The file name of the layer's places in the data folder.</summary>
		protected abstract string LocationsFileName { get; }

		/// <summary>The file the places are read from (settable; default in the data folder).</summary>
		public string LocationsFile
		{
			get
			{
				if (mLocationsFile == null)
					mLocationsFile = Path.Combine(ProductInfo.DataPath, LocationsFileName);
				return mLocationsFile;
			}
			set { mLocationsFile = value; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}
		#endregion

		#region Methods
		/// <summary>Restores the layer's visibility and reads its places.</summary>
		public override void OnLoad(ProgramState ps)
		{
			base.OnLoad(ps);
			for (int i = Count - 1; i >= 0; i--)
				Remove(this[i]);
			if (!File.Exists(LocationsFile))
				return;
			foreach (string line in File.ReadAllLines(LocationsFile))
			{
				string[] fields = line.Split(';');
				double latitude, longitude;
				if (line.StartsWith("#") || fields.Length < 3 ||
					!double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) ||
					!double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
					continue;
				Coordinate position = new Coordinate(latitude, longitude);
				if (!position.IsValid())
					continue;
				Marker place = (Marker)CreateShape();
				place.Name = fields[0].Trim();
				place.Coordinate = position;
				ReadDetails(place, fields);
				Add(place);
			}
		}

		/// <summary>Reads what a layer's places hold beyond name and position from the line's further fields.</summary>
		protected virtual void ReadDetails(Marker place, string[] fields)
		{
		}

		/// <summary>The places whose name holds the text (any case).</summary>
		public object[] Search(string text)
		{
			ArrayList found = new ArrayList();
			for (int i = 0; i < Count; i++)
				if (this[i].Name != null && this[i].Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
					found.Add(this[i]);
			return found.ToArray();
		}

		protected override ProjectedShape CreateShape()
		{
			return new Marker();
		}
		#endregion
	}
}
