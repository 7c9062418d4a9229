// Stand-in for the GRIB weather-file decoder the weather module used (GRIB decoding is outside
// what a served package does). It reads only what the program shows of a file: that it is GRIB,
// its edition, its number of messages and the latitude/longitude box of the first message's grid
// (GRIB 1 and GRIB 2 regular lat/lon grids). The weather values themselves are not decoded.
using System;
using System.IO;

namespace GribDecoder
{
	public class GribFile
	{
		public int Edition;
		public int Messages;
		/// <summary>The first grid's corners in degrees (NaN when its grid is no lat/lon grid).</summary>
		public double Latitude1 = double.NaN, Longitude1 = double.NaN, Latitude2 = double.NaN, Longitude2 = double.NaN;

		/// <summary>Reads the file; an InvalidDataException when it holds no GRIB message.</summary>
		public static GribFile Open(string path)
		{
			byte[] data = File.ReadAllBytes(path);
			GribFile file = new GribFile();
			long at = 0;
			while (at + 16 <= data.Length && data[at] == 'G' && data[at + 1] == 'R' && data[at + 2] == 'I' && data[at + 3] == 'B')
			{
				int edition = data[at + 7];
				long length = edition == 1 ? Unsigned(data, at + 4, 3) : Unsigned(data, at + 8, 8);
				if (length < 16 || at + length > data.Length)
					break;
				if (file.Messages++ == 0)
				{
					file.Edition = edition;
					if (edition == 1)
						file.ReadGrid1(data, at);
					else
						file.ReadGrid2(data, at, length);
				}
				at += length;
			}
			if (file.Messages == 0)
				throw new InvalidDataException(path + " is no GRIB file.");
			return file;
		}

		private static long Unsigned(byte[] data, long at, int count)
		{
			long value = 0;
			for (int i = 0; i < count; i++)
				value = (value << 8) | data[at + i];
			return value;
		}

		/// <summary>A sign-and-magnitude number, as GRIB keeps its coordinates.</summary>
		private static long Signed(byte[] data, long at, int count)
		{
			long value = Unsigned(data, at, count);
			long sign = 1L << (8 * count - 1);
			return (value & sign) != 0 ? -(value & (sign - 1)) : value;
		}

		private static double Longitude(double degrees)
		{
			return degrees > 180 ? degrees - 360 : degrees;
		}

		private void ReadGrid1(byte[] data, long message)
		{
			long pds = message + 8;
			if ((data[pds + 7] & 0x80) == 0)
				return;
			long gds = pds + Unsigned(data, pds, 3);
			if (data[gds + 5] != 0)
				return;
			Latitude1 = Signed(data, gds + 10, 3) / 1000.0;
			Longitude1 = Longitude(Signed(data, gds + 13, 3) / 1000.0);
			Latitude2 = Signed(data, gds + 17, 3) / 1000.0;
			Longitude2 = Longitude(Signed(data, gds + 20, 3) / 1000.0);
		}

		private void ReadGrid2(byte[] data, long message, long length)
		{
			long at = message + 16;
			while (at + 5 <= message + length)
			{
				long sectionLength = Unsigned(data, at, 4);
				if (sectionLength < 5)
					return;
				if (data[at + 4] == 3)
				{
					if (Unsigned(data, at + 12, 2) != 0)
						return;
					Latitude1 = Signed(data, at + 46, 4) / 1e6;
					Longitude1 = Longitude(Unsigned(data, at + 50, 4) / 1e6);
					Latitude2 = Signed(data, at + 55, 4) / 1e6;
					Longitude2 = Longitude(Unsigned(data, at + 59, 4) / 1e6);
					return;
				}
				at += sectionLength;
			}
		}
	}
}
