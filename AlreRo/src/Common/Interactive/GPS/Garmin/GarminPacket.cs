using System;
using System.Collections;

namespace AlreRo.Common.Interactive.GPS.Garmin
{
	/// <summary>
	/// Garmin's serial link packets: DLE, packet id, size, data, checksum (two's complement of the sum
	/// of id, size and data), DLE, ETX; a DLE among size, data or checksum is sent twice. Feed reads
	/// the bytes as they come and gives each whole packet with a right checksum.
	/// </summary>
	public class GarminPacket
	{
		#region Constants
		public const byte DLE = 0x10;
		public const byte ETX = 0x03;
		public const byte Pid_Ack_Byte = 6;
		public const byte Pid_Command_Data = 10;
		public const byte Pid_Xfer_Cmplt = 12;
		public const byte Pid_Nak_Byte = 21;
		public const byte Pid_Records = 27;
		public const byte Pid_Rte_Hdr = 29;
		public const byte Pid_Rte_Wpt_Data = 30;
		public const byte Pid_Trk_Data = 34;
		public const byte Pid_Wpt_Data = 35;
		public const byte Pid_Rte_Link_Data = 98;
		public const byte Pid_Trk_Hdr = 99;
		public const byte Pid_Protocol_Array = 253;
		public const byte Pid_Product_Rqst = 254;
		public const byte Pid_Product_Data = 255;
		public const byte Cmnd_Transfer_Rte = 4;
		public const byte Cmnd_Transfer_Trk = 6;
		public const byte Cmnd_Transfer_Wpt = 7;
		#endregion

		#region Fields
		private byte mId;
		private byte[] mData;
		private ArrayList mIncoming = new ArrayList();
		private bool mInPacket;
		private bool mAfterDLE;
		#endregion

		public GarminPacket()
		{
		}

		public GarminPacket(byte id, byte[] data)
		{
			mId = id;
			mData = data;
		}

		public byte Id { get { return mId; } }
		public byte[] Data { get { return mData; } }

		/// <summary>The packet as sent on the line.</summary>
		public byte[] ToBytes()
		{
			ArrayList bytes = new ArrayList();
			bytes.Add(DLE);
			bytes.Add(mId);
			int sum = mId + mData.Length;
			Stuff(bytes, (byte)mData.Length);
			foreach (byte b in mData)
			{
				sum += b;
				Stuff(bytes, b);
			}
			Stuff(bytes, (byte)(-sum & 0xFF));
			bytes.Add(DLE);
			bytes.Add(ETX);
			return (byte[])bytes.ToArray(typeof(byte));
		}

		private static void Stuff(ArrayList bytes, byte b)
		{
			bytes.Add(b);
			if (b == DLE)
				bytes.Add(b);
		}

		/// <summary>
		/// Takes the bytes read; the whole packets among them (checksum right), in order.
		/// </summary>
		public GarminPacket[] Feed(byte[] data, int count)
		{
			ArrayList packets = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				byte b = data[i];
				if (!mInPacket)
				{
					if (mAfterDLE && b != DLE && b != ETX)
					{
						mInPacket = true;
						mIncoming.Clear();
						mIncoming.Add(b);
						mAfterDLE = false;
					}
					else
						mAfterDLE = b == DLE && !mAfterDLE;
					continue;
				}
				if (mAfterDLE)
				{
					mAfterDLE = false;
					if (b == ETX)
					{
						mInPacket = false;
						GarminPacket packet = Unpack(mIncoming);
						if (packet != null)
							packets.Add(packet);
						continue;
					}
					if (b != DLE)
					{
						// A lone DLE starts a new packet: the one before was broken.
						mIncoming.Clear();
						mIncoming.Add(b);
						continue;
					}
					mIncoming.Add(b);
				}
				else if (b == DLE)
					mAfterDLE = true;
				else
					mIncoming.Add(b);
			}
			return (GarminPacket[])packets.ToArray(typeof(GarminPacket));
		}

		/// <summary>id, size, data, checksum → the packet; null when size or checksum is wrong.</summary>
		private static GarminPacket Unpack(ArrayList bytes)
		{
			if (bytes.Count < 3)
				return null;
			int size = (byte)bytes[1];
			if (bytes.Count != size + 3)
				return null;
			int sum = 0;
			foreach (byte b in bytes)
				sum += b;
			if ((sum & 0xFF) != 0)
				return null;
			byte[] data = new byte[size];
			for (int i = 0; i < size; i++)
				data[i] = (byte)bytes[i + 2];
			return new GarminPacket((byte)bytes[0], data);
		}
	}
}
