using System;
using System.Globalization;
using AlreRo.Common.Fundamental;

namespace AlreRo.Common.Interactive.NMEA
{
	/// <summary>
	/// One NMEA 0183 sentence: "$" (or "!" for encapsulated data such as AIVDM), a talker (GP, AI,
	/// HE …) and type (RMC, GGA …) then comma-separated fields, and "*hh", the XOR of every character
	/// between the start and the "*". Parse refuses a malformed line and one whose checksum is
	/// wrong (unless HiddenSettings.IgnoreNMEAChecksum); a sentence without checksum is accepted.
	/// </summary>
	public class NMEASentence
	{
		#region Fields
		private string mTalker;
		private string mType;
		private string[] mFields;
		#endregion

		#region Constructor
		private NMEASentence(string talker, string type, string[] fields)
		{
			mTalker = talker;
			mType = type;
			mFields = fields;
		}
		#endregion

		#region Properties
		/// <summary>The talker id: GP, GN, AI, HE … ("P" for proprietary sentences).</summary>
		public string Talker
		{
			get { return mTalker; }
		}

		/// <summary>The sentence type: RMC, GGA, VDM … (the rest of the address for proprietary ones).</summary>
		public string Type
		{
			get { return mType; }
		}

		/// <summary>The number of data fields (the address not counted).</summary>
		public int Count
		{
			get { return mFields.Length; }
		}

		/// <summary>Data field i (0 = the first after the address); empty when missing.</summary>
		public string this[int i]
		{
			get { return i < mFields.Length ? mFields[i] : String.Empty; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The checksum of the text between the start character and the "*" (two hex digits).
		/// </summary>
		public static string ComputeChecksum(string body)
		{
			int sum = 0;
			foreach (char c in body)
				sum ^= c;
			return sum.ToString("X2");
		}

		/// <summary>
		/// Builds a sentence line: "$" + body + "*" + checksum.
		/// </summary>
		public static string Build(string body)
		{
			return "$" + body + "*" + ComputeChecksum(body);
		}

		/// <summary>
		/// Parses a line; null when it isn't a sentence or its checksum doesn't match.
		/// </summary>
		public static NMEASentence Parse(string line)
		{
			if (line == null)
				return null;
			line = line.Trim();
			if (line.Length < 6 || (line[0] != '$' && line[0] != '!'))
				return null;
			string body = line.Substring(1);
			int star = body.LastIndexOf('*');
			if (star >= 0)
			{
				string sum = body.Substring(star + 1);
				body = body.Substring(0, star);
				if (sum.Length != 2)
					return null;
				if (!HiddenSettings.IgnoreNMEAChecksum && String.Compare(sum, ComputeChecksum(body), StringComparison.OrdinalIgnoreCase) != 0)
					return null;
			}
			string[] parts = body.Split(',');
			string address = parts[0];
			if (address.Length < 3 || address.IndexOfAny(new char[] { '$', '!', '*' }) >= 0)
				return null;
			string talker = address[0] == 'P' ? "P" : address.Substring(0, 2);
			string type = address.Substring(talker.Length);
			string[] fields = new string[parts.Length - 1];
			Array.Copy(parts, 1, fields, 0, fields.Length);
			return new NMEASentence(talker, type, fields);
		}

		/// <summary>Field i as a number; NaN when empty or not a number.</summary>
		public double GetDouble(int i)
		{
			double d;
			if (Double.TryParse(this[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return d;
			return Double.NaN;
		}

		/// <summary>Field i as a whole number; -1 when empty or not a number.</summary>
		public int GetInt(int i)
		{
			int n;
			if (Int32.TryParse(this[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				return n;
			return -1;
		}

		/// <summary>
		/// Decimal degrees from a (d)ddmm.mmmm field and its hemisphere field (N/S or E/W); NaN when
		/// either is missing or out of range.
		/// </summary>
		public double GetDegrees(int i, int hemisphere)
		{
			double v = GetDouble(i);
			string h = this[hemisphere];
			if (Double.IsNaN(v) || h.Length != 1)
				return Double.NaN;
			double degrees = Math.Floor(v / 100.0);
			double minutes = v - degrees * 100.0;
			if (minutes >= 60.0)
				return Double.NaN;
			degrees += minutes / 60.0;
			if (h == "S" || h == "W")
				degrees = -degrees;
			else if (h != "N" && h != "E")
				return Double.NaN;
			return degrees;
		}

		/// <summary>
		/// UTC time from an hhmmss(.ss) field on the given date; null when malformed.
		/// </summary>
		public DateTime? GetTime(int i, DateTime date)
		{
			string s = this[i];
			double secs;
			if (s.Length < 6 || !Double.TryParse(s.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture, out secs))
				return null;
			int hh, mm;
			if (!Int32.TryParse(s.Substring(0, 2), out hh) || !Int32.TryParse(s.Substring(2, 2), out mm) || hh > 23 || mm > 59 || secs >= 60)
				return null;
			return DateTime.SpecifyKind(date.Date, DateTimeKind.Utc).AddHours(hh).AddMinutes(mm).AddSeconds(secs);
		}
		#endregion
	}

	/// <summary>
	/// The kind of position fix a device reports (GSA mode 1, 2, 3).
	/// </summary>
	public enum FixType
	{
		typeNoFix,
		type2D,
		type3D
	}

	/// <summary>
	/// A device that gives the vessel's position: whether it is the primary positioning device and
	/// the fix it has (the status bar warns of a missing fix on the primary one).
	/// </summary>
	public interface IPositionFixWarning
	{
		bool PrimaryPositioningDevice { get; }
		FixType PositionFixType { get; }
	}
}
