/*
 * Turns AIS VDM (targets) and VDO (own ship) sentences into ShipInfo updates and events. Process
 * joins a message's fragments across calls in the fragment fields, so the fragments of one message
 * must arrive consecutively and in order. Unarmour turns the joined payload into bits, and Decode
 * reads the type and MMSI and routes the message. Safety messages go out only as text. Other
 * messages update mOwnShip in place, or a target kept by MMSI in mTargets, which is locked here
 * and by AISManager.
 */
using System;
using System.Collections;
using System.Text;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// Decodes AIVDM (targets) and AIVDO (own ship) sentences: joins the fragments of a message,
	/// un-armours the 6-bit payload and reads the messages the program uses — position reports
	/// (1, 2, 3; class B 18, 19) and static data (5; class B 24 parts A and B).
	/// </summary>
	public class AISDataHandler
	{
		#region Delegates and events
		public delegate void ShipInfoHandler(ShipInfo ship);
		public delegate void OwnShipPositionHandler(ShipInfo ownShip);

		/// <summary>Raised when own-ship static data (AIVDO 5 or 24) came.</summary>
		public event AISManager.ShipInfoReceivedHandler OwnShipInfoReceived;

		/// <summary>Raised when an own-ship position (AIVDO 1–3, 18, 19) came.</summary>
		public event OwnShipPositionHandler OwnShipPositionReceived;

		public delegate void SafetyMessageHandler(string text);

		/// <summary>Raised with "MMSI: text" for a safety-related message (12 addressed, 14 broadcast).</summary>
		public event SafetyMessageHandler SafetyMessageReceived;

		/// <summary>Raised when a target was added or changed.</summary>
		public event ShipInfoHandler TargetUpdated;
		#endregion

		#region Fields
		/// <summary>
		/// Keys are boxed int MMSIs, added in Decode and removed in RemoveTargetsOlderThan, both
		/// under a lock on this table.
		/// </summary>
		private Hashtable mTargets = new Hashtable();
		/// <summary>
		/// The own ship is updated in place and is never put into mTargets.
		/// </summary>
		private ShipInfo mOwnShip = new ShipInfo(0);
		/// <summary>
		/// Payload so far, the last fragment number taken and the key of the message in progress; a
		/// null key means no message is open.
		/// </summary>
		private string mFragments = String.Empty;
		private int mFragmentNumber;
		private string mFragmentKey;
		private int mMaxTrackPoints = 10;
		#endregion

		#region Properties
		/// <summary>The targets by MMSI.</summary>
		public Hashtable Targets
		{
			get { return mTargets; }
		}

		public ShipInfo OwnShip
		{
			get { return mOwnShip; }
		}

		public int MaxTrackPoints
		{
			get { return mMaxTrackPoints; }
			set { mMaxTrackPoints = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Handles a VDM/VDO sentence; a fragment waits for the rest of its message (a fragment out
		/// of order drops the message).
		/// </summary>
		public void Process(NMEASentence s)
		{
			// Fields: 0 fragment count, 1 fragment number, 2 sequential message id, 4 payload, 5
			// fill bits.
			int count = s.GetInt(0);
			int number = s.GetInt(1);
			if (count < 1 || number < 1 || number > count)
				return;
			// Adding the type keeps VDM and VDO fragments with the same id apart.
			string key = s[2] + "/" + s.Type;
			// A first fragment always starts over, dropping any unfinished message.
			if (number == 1)
			{
				mFragments = String.Empty;
				mFragmentKey = key;
				mFragmentNumber = 0;
			}
			// After fragment 1 of 2 under "3/VDM", fragment 2 under "3/VDM" is joined. A fragment
			// 2 with no fragment 1 before it finds a null key and is dropped, and the key is
			// nulled so the rest of that message is dropped too.
			if (key != mFragmentKey || number != mFragmentNumber + 1)
			{
				mFragmentKey = null;
				return;
			}
			mFragments += s[4];
			mFragmentNumber = number;
			if (number < count)
				return;
			mFragmentKey = null;
			int fill = Math.Max(0, s.GetInt(5));
			bool[] bits = Unarmour(mFragments, fill);
			// 38 bits hold the type (6), repeat indicator (2) and MMSI (30) that Decode reads
			// first.
			if (bits != null && bits.Length >= 38)
				Decode(bits, s.Type == "VDO");
		}

		/// <summary>The bits of a 6-bit armoured payload; null for a character outside the armour.</summary>
		internal static bool[] Unarmour(string payload, int fillBits)
		{
			// The fill bits pad the last character and are cut off the end.
			int n = payload.Length * 6 - fillBits;
			if (n <= 0)
				return null;
			bool[] bits = new bool[payload.Length * 6];
			for (int i = 0; i < payload.Length; i++)
			{
				// '1' gives 1 and 'w' gives 119-48-8 = 63; any value left outside 0..63 rejects
				// the whole payload.
				int v = payload[i] - 48;
				if (v > 40)
					v -= 8;
				if (v < 0 || v > 63)
					return null;
				// Most significant bit first.
				for (int b = 0; b < 6; b++)
					bits[i * 6 + b] = ((v >> (5 - b)) & 1) != 0;
			}
			bool[] result = new bool[n];
			Array.Copy(bits, result, n);
			return result;
		}

		/// <summary>
		/// Big-endian read; bits past the end count as 0, so a short message yields zeros instead
		/// of an exception.
		/// </summary>
		internal static int UInt(bool[] bits, int start, int length)
		{
			int v = 0;
			for (int i = start; i < start + length; i++)
				v = (v << 1) | (i < bits.Length && bits[i] ? 1 : 0);
			return v;
		}

		/// <summary>
		/// Two's complement: the 8 bits 11111111 read as 255, minus 256, give -1.
		/// </summary>
		internal static int Int(bool[] bits, int start, int length)
		{
			int v = UInt(bits, start, length);
			if (start < bits.Length && bits[start])
				v -= 1 << length;
			return v;
		}

		/// <summary>6-bit text: values below 32 are '@'…'_'; trailing '@' and spaces dropped.</summary>
		internal static string Text(bool[] bits, int start, int chars)
		{
			StringBuilder sb = new StringBuilder();
			// Stops at the last whole 6-bit character. Value 1 gives 'A' and 32 gives a space.
			for (int i = 0; i < chars && start + i * 6 + 6 <= bits.Length; i++)
			{
				int v = UInt(bits, start + i * 6, 6);
				sb.Append((char)(v < 32 ? v + 64 : v));
			}
			return sb.ToString().TrimEnd('@', ' ').Replace('@', ' ').Trim();
		}

		private void Decode(bool[] bits, bool own)
		{
			int type = UInt(bits, 0, 6);
			int mmsi = UInt(bits, 8, 30);
			if (type == 12 || type == 14)
			{
				// Text starts after the destination fields in type 12 and right after the MMSI in
				// type 14.
				int start = type == 12 ? 72 : 40;
				if (SafetyMessageReceived != null && bits.Length > start)
					SafetyMessageReceived(mmsi + ": " + Text(bits, start, (bits.Length - start) / 6));
				return;
			}
			// For the own ship isNew is always false. A new target is stored only after its
			// message decodes, so a too-short message leaves no entry.
			ShipInfo ship = own ? mOwnShip : mTargets[mmsi] as ShipInfo;
			bool isNew = ship == null;
			if (isNew)
				ship = new ShipInfo(mmsi);
			switch (type)
			{
				case 1:
				case 2:
				case 3:
					if (bits.Length < 137)
						return;
					ship.NavigationStatus = UInt(bits, 38, 4);
					int rot = Int(bits, 42, 8);
					// -128 means no rate of turn. Raw 10 gives (10/4.733)^2 ≈ 4.46, keeping the
					// sign of the raw value.
					ship.RateOfTurn = rot == -128 ? Double.NaN : Math.Sign(rot) * Math.Pow(rot / 4.733, 2);
					SetMotion(ship, UInt(bits, 50, 10), Int(bits, 61, 28), Int(bits, 89, 27), UInt(bits, 116, 12), UInt(bits, 128, 9));
					break;
				case 18:
				case 19:
					if (bits.Length < 133)
						return;
					ship.IsClassB = true;
					SetMotion(ship, UInt(bits, 46, 10), Int(bits, 57, 28), Int(bits, 85, 27), UInt(bits, 112, 12), UInt(bits, 124, 9));
					if (type == 19 && bits.Length >= 301)
					{
						ShipStaticAndVoyageRelatedData data = StaticData(ship);
						data.Name = Text(bits, 143, 20);
						data.ShipType = UInt(bits, 263, 8);
						SetDimensions(data, bits, 271);
					}
					break;
				case 5:
					if (bits.Length < 420)
						return;
					ShipStaticAndVoyageRelatedData voyage = StaticData(ship);
					voyage.IMONumber = UInt(bits, 40, 30);
					voyage.CallSign = Text(bits, 70, 7);
					voyage.Name = Text(bits, 112, 20);
					voyage.ShipType = UInt(bits, 232, 8);
					SetDimensions(voyage, bits, 240);
					// Month 3, day 14, hour 8, minute 5 gives "03-14 08:05"; a zero month or day
					// leaves no ETA.
					int month = UInt(bits, 274, 4), day = UInt(bits, 278, 5), hour = UInt(bits, 283, 5), minute = UInt(bits, 288, 6);
					voyage.ETA = month == 0 || day == 0 ? null : String.Format("{0:00}-{1:00} {2:00}:{3:00}", month, day, hour, minute);
					// Tenths of a metre: 52 gives 5.2.
					voyage.Draught = UInt(bits, 294, 8) / 10.0;
					voyage.Destination = Text(bits, 302, 20);
					break;
				case 24:
					ShipStaticAndVoyageRelatedData data24 = StaticData(ship);
					ship.IsClassB = true;
					// Part number 0 is read as part A (name); any other value is read as part B.
					if (UInt(bits, 38, 2) == 0)
						data24.Name = Text(bits, 40, 20);
					else
					{
						data24.ShipType = UInt(bits, 40, 8);
						data24.CallSign = Text(bits, 90, 7);
						SetDimensions(data24, bits, 132);
					}
					break;
				default:
					return;
			}
			// Only decoded types reach this stamp, which RemoveTargetsOlderThan compares against.
			ship.LastUpdate = DateTime.UtcNow;
			if (own)
			{
				// Type 19 carries both position and static data, so it raises both own-ship
				// events.
				if (type == 5 || type == 24 || type == 19)
				{
					if (OwnShipInfoReceived != null)
						OwnShipInfoReceived(ship.StaticData);
				}
				if (type != 5 && type != 24 && OwnShipPositionReceived != null)
					OwnShipPositionReceived(ship);
				return;
			}
			if (isNew)
				lock (mTargets)
					mTargets[mmsi] = ship;
			if (TargetUpdated != null)
				TargetUpdated(ship);
		}

		private static ShipStaticAndVoyageRelatedData StaticData(ShipInfo ship)
		{
			if (ship.StaticData == null)
				ship.StaticData = new ShipStaticAndVoyageRelatedData(ship.MMSI);
			return ship.StaticData;
		}

		private static void SetDimensions(ShipStaticAndVoyageRelatedData data, bool[] bits, int start)
		{
			data.DimensionToBow = UInt(bits, start, 9);
			data.DimensionToStern = UInt(bits, start + 9, 9);
			data.DimensionToPort = UInt(bits, start + 18, 6);
			data.DimensionToStarboard = UInt(bits, start + 24, 6);
		}

		/// <summary>
		/// Speed (1/10 kn, 1023 n/a), position (1/10000 min; lon 181°, lat 91° n/a), course (1/10°,
		/// 3600 n/a), heading (511 n/a).
		/// </summary>
		private void SetMotion(ShipInfo ship, int sog, int lon, int lat, int cog, int heading)
		{
			ship.SOG = sog == 1023 ? null : new Speed.Knot(sog / 10.0);
			ship.COG = cog >= 3600 ? null : new Angle.Degree(cog / 10.0);
			ship.Heading = heading >= 360 ? null : new Angle.Degree(heading);
			// Raw 36000000 gives 60°. The unavailable value, 91° = 54600000, fails the check, so
			// the previous position stays.
			double latD = lat / 600000.0, lonD = lon / 600000.0;
			if (Math.Abs(latD) <= 90 && Math.Abs(lonD) <= 180)
				ship.SetPosition(new Coordinate(latD, lonD), mMaxTrackPoints);
		}

		/// <summary>Drops targets not heard of since the time given.</summary>
		public void RemoveTargetsOlderThan(DateTime time)
		{
			lock (mTargets)
			{
				// Keys are gathered first because a Hashtable cannot be changed while it is being
				// enumerated.
				ArrayList old = new ArrayList();
				foreach (ShipInfo ship in mTargets.Values)
					if (ship.LastUpdate < time)
						old.Add(ship.MMSI);
				foreach (int mmsi in old)
					mTargets.Remove(mmsi);
			}
		}
		#endregion
	}
}
