using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// The chart-list entry of a raster (picture) chart, read from the text header of its BSB
	/// file (.kap): the chart's name (BSB/NA), its size in pixels (BSB/RA), its scale (KNP/SC)
	/// and the area its border (the PLY corners) covers. The picture itself is the chart
	/// engine's to draw.
	/// </summary>
	[Serializable]
	public class RasterChartInfo : SingleChartInfo, IRasterChartInfo
	{
		#region Fields
		private const byte END_OF_HEADER = 0x1A;
		private Size mSize;
		#endregion

		private RasterChartInfo(string fullFilename, string name, int scale, Size size, double south, double west, double north, double east)
			: base(fullFilename, name, scale, "BSB", south, west, north, east)
		{
			mSize = size;
		}

		#region Properties
		public Size Size
		{
			get { return mSize; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The entry of a BSB chart file, from its text header (the lines before the Ctrl-Z that
		/// ends it; a line starting with blanks goes on with the line before it, one starting
		/// with ! is a comment). Throws InvalidDataException when the header lacks the chart's
		/// name, size, scale or border.
		/// </summary>
		public static RasterChartInfo ReadBsb(string file)
		{
			StringBuilder header = new StringBuilder();
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				int b;
				while ((b = stream.ReadByte()) >= 0 && b != END_OF_HEADER)
					header.Append((char)b);
			}
			ArrayList records = new ArrayList();
			foreach (string line in header.ToString().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if ((line[0] == ' ' || line[0] == '\t') && records.Count > 0)
					records[records.Count - 1] = ((string)records[records.Count - 1]).TrimEnd(',') + "," + line.Trim();
				else
					records.Add(line.Trim());
			}

			// The records' fields by record and key ("BSB/NA"); a field without a key goes on with
			// the one before it (RA=width,height).
			Hashtable values = new Hashtable();
			double south = 90, west = 180, north = -90, east = -180;
			foreach (string record in records)
			{
				int slash = record.IndexOf('/');
				if (slash < 0 || record.StartsWith("!"))
					continue;
				string type = record.Substring(0, slash).ToUpper();
				string[] fields = record.Substring(slash + 1).Split(',');
				if (type == "PLY" && fields.Length >= 3)
				{
					double lat = Double.Parse(fields[1], CultureInfo.InvariantCulture);
					double lon = Double.Parse(fields[2], CultureInfo.InvariantCulture);
					south = Math.Min(south, lat);
					north = Math.Max(north, lat);
					west = Math.Min(west, lon);
					east = Math.Max(east, lon);
					continue;
				}
				string key = null;
				foreach (string field in fields)
				{
					int equals = field.IndexOf('=');
					if (equals > 0)
					{
						key = (type == "NOS" ? "BSB" : type) + "/" + field.Substring(0, equals).Trim();
						values[key] = field.Substring(equals + 1);
					}
					else if (key != null)
						values[key] += "," + field;
				}
			}
			string name = values["BSB/NA"] as string, scale = values["KNP/SC"] as string;
			string[] size = ((values["BSB/RA"] as string) ?? "").Split(',');
			if (name == null || scale == null || size.Length < 2 || north < south)
				throw new InvalidDataException(System.IO.Path.GetFileName(file) + " is not a BSB chart: its header lacks the chart's name, size, scale or border.");
			return new RasterChartInfo(file, name.Trim(), Int32.Parse(scale.Trim(), CultureInfo.InvariantCulture),
				new Size(Int32.Parse(size[0].Trim(), CultureInfo.InvariantCulture), Int32.Parse(size[1].Trim(), CultureInfo.InvariantCulture)), south, west, north, east);
		}
		#endregion
	}
}
