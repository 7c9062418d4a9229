/*
 * Wraps a polygon whose vertices live in a native doubly linked list managed by CMGBase.dll. The
 * managed object keeps only the list's first node, last node and vertex count in an embedded
 * data_t, which is passed by ref to native functions that append vertices, free them, build
 * orthodromes and compute covers. Each path that grows the list also reports the added bytes to
 * the GC as memory pressure, and clear removes the same amount before freeing, so pressure tracks
 * m_cPoints. Objects built from a native pointer copy that header and are marked non-disposable,
 * so clear, Dispose and the finalizer leave their list alone.
 */
using System;
using System.Runtime.InteropServices;

namespace LorveDex.GeoTypes
{

	// public
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public class TGeoPolygon : IDisposable
	{
		// Параметры вершин
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		private struct TLGeoPoint
		{
			/// <summary>
			/// Node layout read directly by ToArray, which follows m_pNext from m_pFrst; it is
			/// sequential with Pack = 4 so the fields sit at the offsets the native list uses.
			/// </summary>
			internal unsafe TLGeoPoint *m_pNext;
			internal unsafe TLGeoPoint *m_pPrev;
			internal GeoPoint m_gpt;
		}

		// private Data
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		private struct data_t
		{
			// Фронт вершин
			internal unsafe TLGeoPoint *m_pFrst;
			// Тыл вершин
			internal unsafe TLGeoPoint *m_pLast;
			// Число вершин
			internal int m_cPoints;

			// Функции связи с C++

			[DllImport("CMGBase.dll", EntryPoint = "TGeoPolygone__clear", CallingConvention = CallingConvention.StdCall)]
			private static extern void              /*              */ clear(ref data_t pThis);
			[DllImport("CMGBase.dll", EntryPoint = "TGeoPolygone__add_GeoPoint", CallingConvention = CallingConvention.StdCall)]
			private static extern int               /*               */ add_GeoPoint(ref data_t pThis, ref GeoPoint pgpt);
			[DllImport("CMGBase.dll", EntryPoint = "TGeoPolygone__add_Fi_La", CallingConvention = CallingConvention.StdCall)]
			private  static extern int              /*               */ add_Fi_La(ref data_t pThis, double Fi, double La, int inRad);
			[DllImport("CMGBase.dll", EntryPoint = "TGeoPolygone__calcCover_GeoRect", CallingConvention = CallingConvention.StdCall)]
			private  static extern int              /*               */ calcCover(ref data_t pThis, out GeoRect grc);
			[DllImport("CMGBase.dll", EntryPoint = "TGeoPolygone__calcCover_GeoCover", CallingConvention = CallingConvention.StdCall)]
			private  static extern int              /*               */ calcCover(ref data_t pThis, out IntPtr gcvCover_pFrst, int isInner, IntPtr gcvBorder_pFrst);

			// функции
			internal void                           clear()
			{
				// Pressure is computed from m_cPoints as it stands before the native call, so the
				// amount removed matches the amount earlier added for these vertices; an empty
				// polygon skips both.
				if (m_cPoints > 0)
				{ 
					RemoveMemoryPressure();
					TGeoPolygon.data_t.clear(ref this); 
				}
			}
			internal void                           AddMemoryPressure()
			{
				AddMemoryPressure(m_cPoints);
			}
			internal void                           RemoveMemoryPressure()
			{
				RemoveMemoryPressure(m_cPoints);
			}
			internal static void                    AddMemoryPressure(int cAdded)
			{
				// Pressure is the vertex count times the marshaled node size, so three vertices
				// report three node sizes; the guard matters because GC.AddMemoryPressure and
				// RemoveMemoryPressure reject zero or negative amounts.
				if (cAdded > 0)
				    GC.AddMemoryPressure(cAdded * Marshal.SizeOf(typeof(TLGeoPoint)));
			}
			internal static void                    RemoveMemoryPressure(int cRemoved)
			{
				if (cRemoved > 0)
				    GC.RemoveMemoryPressure(cRemoved * Marshal.SizeOf(typeof(TLGeoPoint)));
			}
			//
			internal void                           _Add(ref GeoPoint gpt)
			{
				// Appends without reporting pressure; the array constructor uses it and reports
				// the whole count once afterwards.
				add_GeoPoint(ref this, ref gpt);
			}
			internal void                           Add(ref GeoPoint gpt)
			{
				add_GeoPoint(ref this, ref gpt);
				AddMemoryPressure(1);
			}
			internal void                           Add(double Fi, double La)
			{
				// Passes 0 for inRad, the same as the three-argument overload with false.
				TGeoPolygon.data_t.add_Fi_La         (ref this, Fi, La, 0);
				AddMemoryPressure(1);
			}
			internal void                           Add(double Fi, double La, bool inRad)
			{
				TGeoPolygon.data_t.add_Fi_La         (ref this, Fi, La, inRad ? 1 : 0);
				AddMemoryPressure(1);
			}
			internal bool                           calcCover(out GeoRect grcCover)
			{
				// The native call returns 0 on success; this overload reports failure as false
				// rather than throwing.
				return (0 == TGeoPolygon.data_t.calcCover(ref this, out grcCover));
			}
			// Вернуть ограничивающую фигуру, list может быть массивом CCoverage*
			internal GeoCover                       calcCover()
			{
				IntPtr ptrFrst;
				// Passes 0 for isInner and a null border pointer, so only the covering figure is
				// produced; a non-zero code throws and the returned first pointer is wrapped in a
				// GeoCover.
				int rc = TGeoPolygon.data_t.calcCover(ref this, out ptrFrst, 0, IntPtr.Zero);
				if (rc != 0) throw new InvalidOperationException("TGeoPolygon.calcCover");
				return new GeoCover(ptrFrst);
			}
			// Вернуть ограничивающую фигуру, list может быть массивом CCoverage*
			// isInner - вернуть внешнюю или внутреннюю(с дырами) ограничивающую фигуру
			internal GeoCover                       calcCover(bool isInner)
			{
				IntPtr ptrFrst;
				int rc = TGeoPolygon.data_t.calcCover(ref this, out ptrFrst, isInner ? 1 : 0, IntPtr.Zero);
				if (rc != 0) throw new InvalidOperationException("TGeoPolygon.calcCover");
				return new GeoCover(ptrFrst);
			}
			// Вернуть охватывающую и огибающую ограничивающую фигуру
			// isInner - вернуть внешнюю или внутреннюю(с дырами) ограничивающую фигуру
			// gcvBorder - огибающая ограничивающая фигура
			internal unsafe GeoCover                calcCover(bool isInner, out GeoCover gcvBorder)
			{
				IntPtr gcvCover_pFrst = IntPtr.Zero;
				IntPtr gcvBorder_pFrst = IntPtr.Zero;
				int rc;
				// The address of the stack local is passed so the native side can write the border
				// list's head into it; the value is read only after the call returns.
				IntPtr pgcvBorder_pFrst = new IntPtr(&gcvBorder_pFrst);
				rc = TGeoPolygon.data_t.calcCover(ref this, out gcvCover_pFrst, isInner ? 1 : 0, pgcvBorder_pFrst);
				if (rc != 0) throw new InvalidOperationException("TGeoPolygon.calcCover");
				gcvBorder = new GeoCover(gcvBorder_pFrst);
				return new GeoCover(gcvCover_pFrst);
			}
		}

		// Private
		private data_t                          m_data = new data_t();
		/// <summary>
		/// Set to 1 only by the IntPtr constructor; while set, clear and Dispose do not free the
		/// native list.
		/// </summary>
		private int                             m_non_disposable = 0;

		// Число вершин
		public int                              cPoints
		{
			get { return m_data.m_cPoints; }
		}

		// public
		public TGeoPolygon()
		{
		}
		/// <summary>
		/// Vertices go in through _Add, and pressure is reported once for the final count instead
		/// of once per vertex.
		/// </summary>
		public TGeoPolygon(GeoPoint[] agpt)
		{
			for (int i = 0; i < agpt.Length; i++)
				m_data._Add(ref agpt[i]);
			m_data.AddMemoryPressure();
		}
		/// <summary>
		/// Copies Marshal.SizeOf(data_t) bytes from ip into m_data one int at a time; with Pack = 4
		/// that is 12 bytes (3 ints) with 4-byte pointers or 20 bytes (5 ints) with 8-byte
		/// pointers. Finalization is suppressed because the finalizer's clear must not free a list
		/// this object does not own.
		/// </summary>
		public unsafe TGeoPolygon(IntPtr ip)
		{
			m_non_disposable = 1; 
			GC.SuppressFinalize(this);
			fixed (data_t* pm = &m_data)
			{
				byte* pdata = (byte*)ip.ToPointer();
				byte* pThis = (byte*)pm;
				for (int i = 0; i < Marshal.SizeOf(typeof(data_t)); i += sizeof(int)) 
				{
					*(int*)pThis = *(int*)pdata;
					pdata += sizeof(int);
					pThis += sizeof(int);
				}
			}
		}
		public void                             clear()
		{
			if (m_non_disposable == 0) 
				m_data.clear();
		}
		// override this method to dispose old memory allocated by unmanaged object
		~TGeoPolygon()
		{
			// Frees the native vertices if Dispose was never called; for owned polygons this goes
			// through data_t.clear.
			clear();
		}

		// class IDisposable
		public void                             Dispose()
		{
			// Only owned polygons free and suppress finalization here; non-disposable ones were
			// already suppressed in the constructor.
			if (m_non_disposable == 0) 
			{
				m_data.clear();
				GC.SuppressFinalize(this);
			}
		}

		// Функции
		public unsafe GeoPoint[]                ToArray()
		{
			// Walks exactly m_cPoints nodes from m_pFrst rather than testing for a null link; an
			// empty polygon yields an empty array.
			GeoPoint[] agpt = new GeoPoint[m_data.m_cPoints];
			if (m_data.m_cPoints > 0) 
			{
				TLGeoPoint *pgpt = m_data.m_pFrst;
				for (int i = 0; i < m_data.m_cPoints; i++) 
				{
					agpt[i] = pgpt->m_gpt;
					pgpt = pgpt->m_pNext;
				}
			}
			return agpt;
		}
		// Добавить точку к полигону
		public void                             Add(ref GeoPoint gpt)
		{
			m_data.Add(ref gpt);
		}
		// Добавить точку к полигону
		public void                             Add(double Fi, double La)
		{
			m_data.Add(Fi, La);
		}
		// Добавить точку к полигону
		public void                             Add(double Fi, double La, bool inRad)
		{
			m_data.Add(Fi, La, inRad);
		}

		// Покрытия
		public bool                             calcCover(out GeoRect grcCover)
		{
			return m_data.calcCover(out grcCover);
		}
		// Вернуть ограничивающую фигуру, list может быть массивом CCoverage*
		public GeoCover                         calcCover()
		{
			return m_data.calcCover();
		}
		// Вернуть ограничивающую фигуру, list может быть массивом CCoverage*
		// isInner - вернуть внешнюю или внутреннюю(с дырами) ограничивающую фигуру
		public GeoCover                         calcCover(bool isInner)
		{
			return m_data.calcCover(isInner);
		}
		// Вернуть ограничивающую фигуру, list может быть массивом CCoverage*
		// isInner - вернуть внешнюю или внутреннюю(с дырами) ограничивающую фигуру
		// gcvBorder - огибающая ограничивающая фигура
		public GeoCover                         calcCover(bool isInner, out GeoCover gcvBorder)
		{
			return m_data.calcCover(isInner, out gcvBorder);
		}

		// static Функции
		[DllImport("CMGBase.dll", EntryPoint = "getOrtodromia_GeoPoint_GeoPoint", CallingConvention = CallingConvention.StdCall)]
		private static extern int/*             */ getOrthodrome(ref GeoPoint gpt1, ref GeoPoint gpt2, double dblStep, ref data_t gpgDest);

		/// <summary>
		/// The native function fills the new polygon's data_t directly, so pressure is reported
		/// afterwards for however many vertices it produced.
		/// </summary>
		public static TGeoPolygon               getOrthodrome(GeoPoint gpt1, GeoPoint gpt2, double dblStep)
		{
			if (dblStep <= 0)
				throw new ArgumentException("dblStep");

			TGeoPolygon gpg = new TGeoPolygon();
			TGeoPolygon.getOrthodrome(ref gpt1, ref gpt2, dblStep, ref gpg.m_data);
			gpg.m_data.AddMemoryPressure();
			
			return gpg;
		}
		// confines
		public static bool                      calcCover(GeoPoint[] agpt, out GeoRect grcCover)
		{
			// Each static helper builds a temporary polygon and disposes it after computing,
			// freeing its vertices.
			using (TGeoPolygon gpg = new TGeoPolygon(agpt))
			{
				return gpg.calcCover(out grcCover);
			}
		}
		public static GeoCover                  calcCover(GeoPoint[] agpt)
		{
			using (TGeoPolygon gpg = new TGeoPolygon(agpt))
			{
				return gpg.calcCover();
			}
		}
		public static GeoCover                  calcCover(GeoPoint[] agpt, bool isInner)
		{
			using (TGeoPolygon gpg = new TGeoPolygon(agpt))
			{
				return gpg.calcCover(isInner);
			}
		}
		public static GeoCover                  calcCover(GeoPoint[] agpt, bool isInner, out GeoCover gcvBorder)
		{
			using (TGeoPolygon gpg = new TGeoPolygon(agpt))
			{
				return gpg.calcCover(isInner, out gcvBorder);
			}
		}
		
		/// <summary>
		/// The vertices are copied into a managed array before the using block disposes the native
		/// list.
		/// </summary>
		public static GeoPoint[]                getOrthodromeArray(GeoPoint gpt1, GeoPoint gpt2, double dblStep)
		{
			using (TGeoPolygon gpg = getOrthodrome(gpt1, gpt2, dblStep))
			{
				return gpg.ToArray();
			}
		}

		// class TGeoPolygon.Marshaler
		public class Marshaler : ICustomMarshaler
		{
			// Private
			public static Marshaler marshaler;
			private Marshaler() { }

			// Public
			public static ICustomMarshaler          GetInstance(string cookie)
			{
				// Lazily creates one shared instance; the cookie is ignored.
				if (marshaler == null) marshaler = new Marshaler();
				return marshaler;
			}
			public void                             CleanUpManagedData(object ManagedObj)
			{
				// Releases the pin taken in MarshalManagedToNative.
				ThreadSafePinner.Unpin();
			}
			public unsafe void                      CleanUpNativeData(IntPtr pNativeData)
			{
				if (pNativeData != IntPtr.Zero)
				{
					// Reads the data_t header at the native pointer and reports pressure for the
					// vertex count it now holds, balancing the removal made before the call.
					data_t* pdata = (data_t*)pNativeData.ToPointer();
					pdata->AddMemoryPressure();
				}
				//
				ThreadSafePinner.Unpin();
			}
			public int                              GetNativeDataSize()
			{
				// -1 tells the runtime the native size is not fixed.
				return -1;
			}
			public IntPtr                           MarshalManagedToNative(object ManagedObj)
			{
				TGeoPolygon gpg = (TGeoPolygon)ManagedObj;
				// Pressure is withdrawn before native code can change the list, then re-added for
				// the resulting count in CleanUpNativeData.
				gpg.m_data.RemoveMemoryPressure();
				IntPtr ptr = ThreadSafePinner.Pin(gpg, true);
				return ptr;
			}
			public object                           MarshalNativeToManaged(IntPtr pNativeData)
			{
				// Only managed-to-native marshaling is supported.
				throw new InvalidOperationException("Not implemented");
			}
		}
	}
}
