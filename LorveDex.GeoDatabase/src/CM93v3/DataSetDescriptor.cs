/*
 * Decodes a fixed-layout binary record held in a one-dimensional COM safe array of single bytes
 * into public fields describing a data set: a coverage rectangle, scale, level, edition and update
 * numbers, two timestamps, agency and specification codes, two ANSI strings, flags, an
 * intended-usage byte and a GUID. The static load checks the array's shape and length, and the
 * instance load then reads each field at a fixed byte offset. Any bytes past the fixed part are
 * handed to GeoMetrics.load_COV as coverage metrics.
 */
using System;
using System.Runtime.InteropServices;
using LorveDex.GeoTypes;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase.CM93v3
{
	public class DataSetDescriptor
	{
		/// <summary>
		/// Size of the fixed part of the record: the last field, the GUID, fills offsets 576 to
		/// 591, so 576 + 16 = 592 bytes.
		/// </summary>
		const uint					MinSize = 592;
		public GeoRect				m_grcCover;
		public uint					m_ulScale;
		public uint					m_ulLevel;
		public ushort				m_usEditionNumber;
		public ushort				m_usUpdateNumber;
		public DateTime				m_ftUpdateTime;
		public DateTime				m_ftIssueTime;
		public uint					m_ulSourceType;
		public uint					m_ulProducingAgency;
		public uint					m_ulSourceProducingAgency;
		public uint					m_ulProductSpecification;
		public string				m_sSourceIdentificationCode;
		public uint					m_ulFlags;
		public string				m_sFileName;
		public byte					m_bIntendedUsage;
		public Guid					m_Guid;
		public GeoMetrics			m_COV;

		#region Public methods
		/// <summary>
		/// Returns null unless the array holds VT_I1 elements, has one dimension and has at least
		/// 592 elements; since each element is one byte, cElements doubles as the byte length.
		/// </summary>
		internal static object load(ref SAFEARRAY psa)
		{
			DataSetDescriptor descriptor = null; 
			if(psa.Vartype == VarEnum.VT_I1 && psa.Dim == 1 && psa.rgsabound.cElements >= MinSize)
			{
				descriptor = new DataSetDescriptor();
				descriptor.load(psa.pvData, (int)psa.rgsabound.cElements);
			}

			return descriptor;
		}

		unsafe void load(IntPtr pData, int cbLength)
		{
			m_grcCover.SW.La = Marshal.ReadInt32(pData, 0);
			m_grcCover.SW.Fi = Marshal.ReadInt32(pData, 4);
			m_grcCover.NE.La = Marshal.ReadInt32(pData, 8);
			m_grcCover.NE.Fi = Marshal.ReadInt32(pData, 12);
			m_ulScale = (uint)Marshal.ReadInt32(pData, 16);
			m_ulLevel = (uint)Marshal.ReadInt32(pData, 20);
			m_usEditionNumber = (ushort)Marshal.ReadInt16(pData, 24);
			m_usUpdateNumber = (ushort)Marshal.ReadInt16(pData, 26);
			// The 8 bytes are copied straight into the DateTime's storage with no conversion, so
			// the stored value is whatever bit pattern the record holds.
			fixed(DateTime* pDT = &m_ftUpdateTime)
				*((long*)pDT) = Marshal.ReadInt64(pData, 28);
			fixed(DateTime* pDT = &m_ftIssueTime)
				*((long*)pDT) = Marshal.ReadInt64(pData, 36);
			m_ulSourceType = (uint)Marshal.ReadInt32(pData, 44);
			m_ulProducingAgency = (uint)Marshal.ReadInt32(pData, 48);
			m_ulSourceProducingAgency = (uint)Marshal.ReadInt32(pData, 52);
			m_ulProductSpecification = (uint)Marshal.ReadInt32(pData, 56);
			// Reads ANSI characters from offset 60 up to the first zero byte; the next field
			// starts at 312.
			m_sSourceIdentificationCode = Marshal.PtrToStringAnsi(new IntPtr(pData.ToInt64() + 60));
			m_ulFlags = (uint)Marshal.ReadInt32(pData, 312);
			m_sFileName = Marshal.PtrToStringAnsi(new IntPtr(pData.ToInt64() + 316));
			// Four bytes are read at 572, but only the low byte is kept.
			m_bIntendedUsage = (byte)Marshal.ReadInt32(pData, 572);
			// The 16-byte GUID is filled as two 64-bit halves, read from offsets 576 and 584.
			fixed(Guid* pGuid = &m_Guid)
			{
				*((long*)pGuid) = Marshal.ReadInt64(pData, 576);
				*(((long*)pGuid) + 1) = Marshal.ReadInt64(pData, 584);
			}
			// Coverage is parsed only when data follows the fixed 592 bytes; otherwise m_COV is
			// left unset.
			if(cbLength > MinSize)			// Coverage
			{
				m_COV = new GeoMetrics(MapMetricsType.MetricsType_Coverage);
				IntPtr pCOV = new IntPtr(pData.ToInt64() + MinSize);
				m_COV.load_COV(ref pCOV, 1);
			}
		}
		#endregion
	}
}
