using System;
using System.Collections;
using System.Text;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.GPS.Garmin
{
	/// <summary>
	/// Garmin's binary protocol (link L001, commands A010) with the capabilities the GPS announces
	/// (A001 protocol array: A100 waypoints → markers, A200/A201 routes, A300–A302 tracks). When the
	/// port opens it asks for the product; every packet received is acknowledged, every packet sent
	/// waits for its acknowledgement (resent when mACKTimeout elapses, three tries). Waypoints
	/// (D100–D110), routes and tracks received are handed at the end of the transfer to the
	/// registered MarkerManager, RouteManager and TrackManager when asked for or the options take
	/// what the GPS sends unasked; markers and routes are sent as D108 waypoints.
	/// </summary>
	public class ProtocolCapabilityProtocol : IGPSProtocol, IPacketProtocol
	{
		#region Events
		/// <summary>Raised when the GPS told its product (ProductDescription).</summary>
		public event EventHandler ProductFound;
		#endregion

		#region Fields
		public System.Timers.Timer mACKTimeout;
		private GPSManager mGPS;
		private GarminPacket mDecoder = new GarminPacket();
		private ArrayList mQueue = new ArrayList();
		private int mTries;
		private ProtocolCapabilites mCapabilities = ProtocolCapabilites.None;
		private int mWaypointType = 108;
		private string mProductDescription;
		private bool mRequested;
		private ArrayList mMarkers = new ArrayList();
		private ArrayList mRoutes = new ArrayList();
		private ArrayList mTracks = new ArrayList();
		private static readonly DateTime GarminEpoch = new DateTime(1989, 12, 31, 0, 0, 0, DateTimeKind.Utc);
		#endregion

		public ProtocolCapabilityProtocol(GPSManager gps)
		{
			mGPS = gps;
			mACKTimeout = new System.Timers.Timer(1000);
			mACKTimeout.AutoReset = false;
			mACKTimeout.Elapsed += delegate { Resend(); };
			gps.Listener.Connected += new ConnectedDelegate(Listener_Connected);
		}

		#region Properties
		public virtual string Name
		{
			get { return "Garmin"; }
		}

		public ProtocolCapabilites ProtocolCapabilites
		{
			get { return mCapabilities; }
		}

		/// <summary>The product the GPS told; null until it did.</summary>
		public string ProductDescription
		{
			get { return mProductDescription; }
		}
		#endregion

		#region Methods
		private void Listener_Connected()
		{
			if (mGPS.Listener.Protocol == this)
				RequestProduct();
		}

		/// <summary>Asks the GPS for its product and protocol array.</summary>
		public void RequestProduct()
		{
			Enqueue(new GarminPacket(GarminPacket.Pid_Product_Rqst, new byte[0]));
		}

		public void Request(GPSManager manager, Type type)
		{
			mRequested = true;
			byte command = type == typeof(Marker) ? GarminPacket.Cmnd_Transfer_Wpt : type == typeof(Route) ? GarminPacket.Cmnd_Transfer_Rte : GarminPacket.Cmnd_Transfer_Trk;
			Enqueue(new GarminPacket(GarminPacket.Pid_Command_Data, new byte[] { command, 0 }));
		}

		public bool Send(GPSManager manager, ProjectedShape shape)
		{
			Marker marker = shape as Marker;
			Route route = shape as Route;
			if (marker != null && (mCapabilities & ProtocolCapabilites.Markers) != 0)
			{
				Enqueue(new GarminPacket(GarminPacket.Pid_Records, new byte[] { 1, 0 }));
				Enqueue(new GarminPacket(GarminPacket.Pid_Wpt_Data, Waypoint(marker.Coordinate, marker.Name)));
				Enqueue(new GarminPacket(GarminPacket.Pid_Xfer_Cmplt, new byte[] { GarminPacket.Cmnd_Transfer_Wpt, 0 }));
				return true;
			}
			if (route == null || route.Count == 0 || (mCapabilities & ProtocolCapabilites.Routes) == 0)
				return false;
			Enqueue(new GarminPacket(GarminPacket.Pid_Records, new byte[] { (byte)(route.Count + 1), (byte)((route.Count + 1) >> 8) }));
			byte[] header = new byte[21];
			Encoding.ASCII.GetBytes(Truncate(NMEA.Protocol.Clean(route.Name), 20)).CopyTo(header, 1);
			Enqueue(new GarminPacket(GarminPacket.Pid_Rte_Hdr, header));
			for (int i = 0; i < route.Count; i++)
				Enqueue(new GarminPacket(GarminPacket.Pid_Rte_Wpt_Data, Waypoint(route[i], NMEA.Protocol.WaypointName(route.Name, i))));
			Enqueue(new GarminPacket(GarminPacket.Pid_Xfer_Cmplt, new byte[] { GarminPacket.Cmnd_Transfer_Rte, 0 }));
			return true;
		}

		public bool Process(GPSManager manager, NMEASentence sentence)
		{
			return false;
		}

		/// <summary>The listener's bytes: acknowledgements move the send queue on; other packets are acknowledged and handled.</summary>
		public void Receive(byte[] data, int count)
		{
			foreach (GarminPacket packet in mDecoder.Feed(data, count))
			{
				if (packet.Id == GarminPacket.Pid_Ack_Byte)
				{
					Acknowledged();
					continue;
				}
				if (packet.Id == GarminPacket.Pid_Nak_Byte)
				{
					Resend();
					continue;
				}
				mGPS.Listener.Write(new GarminPacket(GarminPacket.Pid_Ack_Byte, new byte[] { packet.Id, 0 }).ToBytes());
				try
				{
					Handle(packet);
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "Garmin packet " + packet.Id);
				}
			}
		}

		private void Handle(GarminPacket packet)
		{
			byte[] d = packet.Data;
			switch (packet.Id)
			{
				case GarminPacket.Pid_Product_Data:
					if (d.Length > 4)
						mProductDescription = Encoding.ASCII.GetString(d, 4, d.Length - 4).Split('\0')[0];
					if (ProductFound != null)
						ProductFound(this, EventArgs.Empty);
					break;
				case GarminPacket.Pid_Protocol_Array:
					ReadProtocolArray(d);
					// Set again so ProtocolChange tells the request actions the new capabilities.
					if (mGPS.Protocol == this)
						mGPS.Protocol = this;
					break;
				case GarminPacket.Pid_Records:
					mMarkers.Clear();
					mRoutes.Clear();
					mTracks.Clear();
					break;
				case GarminPacket.Pid_Wpt_Data:
					Marker marker = new Marker();
					marker.Coordinate = ReadWaypoint(d, out string name);
					marker.Name = name;
					mMarkers.Add(marker);
					break;
				case GarminPacket.Pid_Rte_Hdr:
					Route route = new Route();
					route.Name = d.Length > 1 ? Encoding.ASCII.GetString(d, 1, d.Length - 1).Split('\0')[0].Trim() : "GPS Route";
					mRoutes.Add(route);
					break;
				case GarminPacket.Pid_Rte_Wpt_Data:
					if (mRoutes.Count > 0)
						((Route)mRoutes[mRoutes.Count - 1]).Add(ReadWaypoint(d, out name));
					break;
				case GarminPacket.Pid_Trk_Hdr:
					mTracks.Add(NewTrack(d.Length > 2 ? Encoding.ASCII.GetString(d, 2, d.Length - 2).Split('\0')[0] : null));
					break;
				case GarminPacket.Pid_Trk_Data:
					// posn, time (s since 1989-12-31), … new_trk (D300 byte 12, D301/D302 byte 20)
					if (d.Length < 12)
						break;
					int newTrack = d.Length > 20 ? 20 : 12;
					if (mTracks.Count == 0 || (d.Length > newTrack && d[newTrack] != 0 && ((Trajectory)mTracks[mTracks.Count - 1]).Count > 0))
						mTracks.Add(NewTrack(null));
					uint seconds = BitConverter.ToUInt32(d, 8);
					((Trajectory)mTracks[mTracks.Count - 1]).Add(Position(d, 0), seconds == 0xFFFFFFFF ? DateTime.UtcNow : GarminEpoch.AddSeconds(seconds));
					break;
				case GarminPacket.Pid_Xfer_Cmplt:
					Finish(mRequested || mGPS.Options.AutoAccept);
					break;
			}
		}

		private static Trajectory NewTrack(string name)
		{
			Trajectory track = new Trajectory();
			track.Name = String.IsNullOrEmpty(name) ? "GPS Track" : name;
			return track;
		}

		/// <summary>A001: tag ('P', 'L', 'A', 'D') and number, 3 bytes each; the data types follow their A protocol.</summary>
		private void ReadProtocolArray(byte[] d)
		{
			ProtocolCapabilites capabilities = ProtocolCapabilites.None;
			int lastA = 0, dataIndex = 0;
			for (int i = 0; i + 2 < d.Length; i += 3)
			{
				int number = BitConverter.ToUInt16(d, i + 1);
				if (d[i] == 'A')
				{
					lastA = number;
					dataIndex = 0;
					if (number == 100)
						capabilities |= ProtocolCapabilites.Markers;
					else if (number == 200 || number == 201)
						capabilities |= ProtocolCapabilites.Routes;
					else if (number >= 300 && number <= 302)
						capabilities |= ProtocolCapabilites.Tracks;
				}
				else if (d[i] == 'D')
				{
					if (lastA == 100 && dataIndex == 0)
						mWaypointType = number;
					dataIndex++;
				}
			}
			mCapabilities = capabilities;
		}

		/// <summary>Position (semicircles) and name of a waypoint in the GPS's waypoint type.</summary>
		private Coordinate ReadWaypoint(byte[] d, out string name)
		{
			int position = mWaypointType < 108 ? 6 : 24;
			int ident = mWaypointType < 108 ? 0 : mWaypointType == 108 ? 48 : mWaypointType == 109 ? 52 : 62;
			name = d.Length > ident ? Encoding.ASCII.GetString(d, ident, Math.Min(mWaypointType < 108 ? 6 : d.Length - ident, d.Length - ident)).Split('\0')[0].Trim() : String.Empty;
			return Position(d, position);
		}

		private static Coordinate Position(byte[] d, int offset)
		{
			const double semicircle = 180.0 / 2147483648.0;
			return new Coordinate(BitConverter.ToInt32(d, offset) * semicircle, BitConverter.ToInt32(d, offset + 4) * semicircle);
		}

		/// <summary>A D108 waypoint: user waypoint, default colour and symbol, no altitude, depth or distance.</summary>
		private static byte[] Waypoint(ICoordinate c, string name)
		{
			byte[] d = new byte[48];
			d[1] = 0xFF;
			d[3] = 0x60;
			d[4] = 18;
			for (int i = 12; i < 24; i++)
				d[i] = 0xFF;
			BitConverter.GetBytes((int)Math.Round(c.LatitudeD / 180.0 * 2147483648.0)).CopyTo(d, 24);
			BitConverter.GetBytes((int)Math.Round(c.LongitudeD / 180.0 * 2147483648.0)).CopyTo(d, 28);
			for (int i = 32; i < 44; i += 4)
				BitConverter.GetBytes(1.0e25f).CopyTo(d, i);
			d[44] = d[45] = d[46] = d[47] = (byte)' ';
			byte[] strings = Encoding.ASCII.GetBytes(Truncate(NMEA.Protocol.Clean(name), 50) + "\0\0\0\0\0\0");
			byte[] all = new byte[d.Length + strings.Length];
			d.CopyTo(all, 0);
			strings.CopyTo(all, d.Length);
			return all;
		}

		private static string Truncate(string s, int length)
		{
			return s.Length > length ? s.Substring(0, length) : s;
		}

		/// <summary>The transfer ended: what came goes to the managers when it is to be taken.</summary>
		private void Finish(bool accept)
		{
			mRequested = false;
			if (accept)
			{
				foreach (Marker marker in mMarkers)
					AddTo("MarkerManager", marker);
				foreach (Route route in mRoutes)
					if (route.Count > 1)
						AddTo("RouteManager", route);
				foreach (Trajectory track in mTracks)
					if (track.Count > 0)
						AddTo("TrackManager", track);
			}
			mMarkers.Clear();
			mRoutes.Clear();
			mTracks.Clear();
		}

		private static void AddTo(string managerName, ProjectedShape shape)
		{
			ProjectedShapeManager manager = ComponentToolbox.GetComponent(managerName) as ProjectedShapeManager;
			if (manager != null)
				manager.Add(shape);
		}

		#region Send queue
		private void Enqueue(GarminPacket packet)
		{
			bool idle;
			lock (mQueue)
			{
				idle = mQueue.Count == 0;
				mQueue.Add(packet);
			}
			if (idle)
				SendFirst();
		}

		private void SendFirst()
		{
			GarminPacket packet;
			lock (mQueue)
			{
				if (mQueue.Count == 0)
					return;
				packet = (GarminPacket)mQueue[0];
				mTries++;
			}
			mGPS.Listener.Write(packet.ToBytes());
			if (mACKTimeout != null)
				mACKTimeout.Start();
		}

		private void Acknowledged()
		{
			if (mACKTimeout != null)
				mACKTimeout.Stop();
			lock (mQueue)
			{
				if (mQueue.Count > 0)
					mQueue.RemoveAt(0);
				mTries = 0;
			}
			SendFirst();
		}

		/// <summary>No acknowledgement (or a NAK): the packet again, at most three times; then the queue is dropped.</summary>
		private void Resend()
		{
			lock (mQueue)
			{
				if (mTries >= 3)
				{
					mQueue.Clear();
					mTries = 0;
					return;
				}
			}
			SendFirst();
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// The Garmin protocol on a USB Garmin: the USB driver (garmin_gps on Linux, Garmin's on Windows)
	/// gives the same link packets on the port it makes.
	/// </summary>
	public class GarminUSBProtocolCapabilityProtocol : ProtocolCapabilityProtocol
	{
		public GarminUSBProtocolCapabilityProtocol(GPSManager gps)
			: base(gps)
		{
		}

		public override string Name
		{
			get { return "Garmin USB"; }
		}
	}
}
