using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart
{
	/// <summary>
	/// The chart-list entry of an S-57 vector chart (a cell), read from the records of its data
	/// set file (ISO 8211): the cell's name, edition and update number (DSID), its compilation
	/// scale (DSPM CSCL) and the area its coordinates (SG2D, SG3D) cover. An update file read the
	/// same way is applied to its cell (the cell's update number goes up). Its picture is made by
	/// the thumbnail generator the program sets at start (the vector chart layer's).
	/// </summary>
	[Serializable]
	public class S57ChartInfo : SingleChartInfo
	{
		#region Fields
		private const byte UNIT_TERMINATOR = 0x1F;
		private const byte FIELD_TERMINATOR = 0x1E;
		private static IThumbnailGenerator mThumbnailGenerator;
		private int mEdition;
		private int mUpdateNumber;
		#endregion

		private S57ChartInfo(string fullFilename, string name, int scale, int edition, int updateNumber, double south, double west, double north, double east)
			: base(fullFilename, name, scale, "S-57", south, west, north, east)
		{
			mEdition = edition;
			mUpdateNumber = updateNumber;
		}

		#region Properties
		/// <summary>Makes the S-57 charts' pictures; null until the program sets it.</summary>
		public static IThumbnailGenerator ThumbnailGenerator
		{
			get { return mThumbnailGenerator; }
			set { mThumbnailGenerator = value; }
		}

		/// <summary>The cell's edition (DSID EDTN).</summary>
		public int Edition
		{
			get { return mEdition; }
		}

		/// <summary>The last update applied to the cell (DSID UPDN; 0 for none).</summary>
		public int UpdateNumber
		{
			get { return mUpdateNumber; }
		}
		#endregion

		#region Methods
		/// <summary>Records the update (read with Read) as applied to the cell.</summary>
		public void ApplyUpdate(S57ChartInfo update)
		{
			mUpdateNumber = update.mUpdateNumber;
			IncrementVersion();
		}

		protected override Bitmap MakeThumbnail(IMapView view)
		{
			return mThumbnailGenerator == null ? null : mThumbnailGenerator.Generate(view, new Size(128, 128));
		}

		/// <summary>
		/// The entry of an S-57 data set file, a cell (.000) or an update (.001, ...), from its
		/// records. Its name is the data set's name (DSID DSNM) without the extension, so an
		/// update is named as its cell; the coordinates are divided by the coordinate
		/// multiplication factor (DSPM COMF). Throws InvalidDataException when the file is no
		/// ISO 8211 file or has no data set identification (DSID).
		/// </summary>
		public static S57ChartInfo Read(string file)
		{
			Hashtable dsid = null, dspm = null;
			ArrayList latitudes = new ArrayList(), longitudes = new ArrayList();
			try
			{
				byte[] data = File.ReadAllBytes(file);
				// The data descriptive record (the first) says for each field its subfields'
				// labels and formats: tag -> { name, labels, formats }.
				Hashtable descriptions = null;
				for (int record = 0; record + 24 <= data.Length; )
				{
					string leader = Text(data, record, 24);
					int length = Int32.Parse(leader.Substring(0, 5)), fieldArea = record + Int32.Parse(leader.Substring(12, 5));
					int sizeLength = leader[20] - '0', sizePosition = leader[21] - '0', sizeTag = leader[23] - '0';
					if (length < 24 || sizeLength < 1 || sizePosition < 1 || sizeTag < 1)
						throw new InvalidDataException("No ISO 8211 leader.");
					Hashtable found = descriptions == null ? new Hashtable() : null;
					for (int entry = record + 24; data[entry] != FIELD_TERMINATOR; entry += sizeTag + sizeLength + sizePosition)
					{
						string tag = Text(data, entry, sizeTag);
						int start = fieldArea + Int32.Parse(Text(data, entry + sizeTag + sizeLength, sizePosition));
						int end = start + Int32.Parse(Text(data, entry + sizeTag, sizeLength)) - 1;
						if (found != null)
						{
							int controls = Int32.Parse(leader.Substring(10, 2));
							string[] description = Text(data, start + controls, end - start - controls).Split((char)UNIT_TERMINATOR);
							if (description.Length >= 3)
								found[tag] = description;
						}
						else if (descriptions.Contains(tag))
						{
							Hashtable values = Subfields(data, start, end, (string[])descriptions[tag]);
							if (tag == "DSID" && dsid == null)
								dsid = values;
							else if (tag == "DSPM" && dspm == null)
								dspm = values;
							else if (tag == "SG2D" || tag == "SG3D")
							{
								latitudes.AddRange((ArrayList)values["YCOO"]);
								longitudes.AddRange((ArrayList)values["XCOO"]);
							}
						}
					}
					if (found != null)
						descriptions = found;
					record += length;
				}
			}
			catch (Exception e)
			{
				throw new InvalidDataException(System.IO.Path.GetFileName(file) + " is not an S-57 data set (ISO 8211).", e);
			}
			if (dsid == null)
				throw new InvalidDataException(System.IO.Path.GetFileName(file) + " is not an S-57 data set: it has no data set identification (DSID).");

			double factor = Math.Max(dspm == null ? 0 : Number(First(dspm, "COMF")), 1);
			double south = 0, west = 0, north = 0, east = 0;
			for (int i = 0; i < latitudes.Count; i++)
			{
				double lat = (long)latitudes[i] / factor, lon = (long)longitudes[i] / factor;
				south = i == 0 ? lat : Math.Min(south, lat);
				north = i == 0 ? lat : Math.Max(north, lat);
				west = i == 0 ? lon : Math.Min(west, lon);
				east = i == 0 ? lon : Math.Max(east, lon);
			}
			string name = ((First(dsid, "DSNM") as string) ?? "").Trim();
			return new S57ChartInfo(file, System.IO.Path.GetFileNameWithoutExtension(name.Length > 0 ? name : file), dspm == null ? 0 : Number(First(dspm, "CSCL")),
				Number(First(dsid, "EDTN")), Number(First(dsid, "UPDN")), south, west, north, east);
		}
		#endregion

		#region Implementation
		private static string Text(byte[] data, int start, int length)
		{
			return Encoding.GetEncoding(28591).GetString(data, start, length);
		}

		private static object First(Hashtable values, string label)
		{
			ArrayList list = values[label] as ArrayList;
			return list != null && list.Count > 0 ? list[0] : null;
		}

		private static int Number(object value)
		{
			int number;
			return value is long ? (int)(long)value : Int32.TryParse(value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
		}

		/// <summary>
		/// The values of a field's subfields by label, each label's in order (a field whose labels
		/// start with * repeats them to its end): text for A, I and R subfields (fixed width, or
		/// ended by the unit terminator), numbers for the binary ones (b1n unsigned, b2n signed,
		/// n bytes, least significant first).
		/// </summary>
		private static Hashtable Subfields(byte[] data, int start, int end, string[] description)
		{
			bool repeats = description[1].StartsWith("*");
			string[] labels = description[1].TrimStart('*').Split('!');
			ArrayList formats = Formats(description[2]);
			Hashtable values = new Hashtable();
			foreach (string label in labels)
				values[label] = new ArrayList();
			int at = start, before;
			do
			{
				before = at;
				for (int i = 0; i < labels.Length && i < formats.Count && at < end; i++)
				{
					string format = (string)formats[i];
					object value;
					if (format[0] == 'b')
					{
						int size = format[2] - '0';
						long number = 0;
						for (int k = size - 1; k >= 0; k--)
							number = (number << 8) | data[at + k];
						if (format[1] == '2' && (number & (1L << (size * 8 - 1))) != 0)
							number -= 1L << (size * 8);
						value = number;
						at += size;
					}
					else if (format.IndexOf('(') > 0)
					{
						int width = Int32.Parse(format.Substring(format.IndexOf('(') + 1).TrimEnd(')'));
						if (format[0] == 'B')
							width /= 8;
						value = Text(data, at, width);
						at += width;
					}
					else
					{
						int stop = at;
						while (stop < end && data[stop] != UNIT_TERMINATOR)
							stop++;
						value = Text(data, at, stop - at);
						at = stop + 1;
					}
					((ArrayList)values[labels[i]]).Add(value);
				}
			} while (repeats && at < end && at > before);
			return values;
		}

		/// <summary>A field's format controls, one a subfield: "(2b11,A(8))" gives b11, b11, A(8).</summary>
		private static ArrayList Formats(string controls)
		{
			ArrayList formats = new ArrayList();
			controls = controls.Trim();
			if (controls.StartsWith("(") && controls.EndsWith(")"))
				controls = controls.Substring(1, controls.Length - 2);
			int depth = 0, from = 0;
			for (int i = 0; i <= controls.Length; i++)
			{
				if (i == controls.Length || (controls[i] == ',' && depth == 0))
				{
					string item = controls.Substring(from, i - from).Trim();
					from = i + 1;
					int digits = 0;
					while (digits < item.Length && Char.IsDigit(item[digits]))
						digits++;
					int count = digits > 0 ? Int32.Parse(item.Substring(0, digits)) : 1;
					item = item.Substring(digits);
					for (int n = 0; n < count && item.Length > 0; n++)
					{
						if (item.StartsWith("("))
							formats.AddRange(Formats(item));
						else
							formats.Add(item);
					}
				}
				else if (controls[i] == '(')
					depth++;
				else if (controls[i] == ')')
					depth--;
			}
			return formats;
		}
		#endregion
	}
}
