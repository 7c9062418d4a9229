/*
 * Defines a rectangle value type stored as two corner points and a managed wrapper around a
 * fixed-layout geometry record that is passed to and from a native library. MapMetrics keeps one
 * data_t inline, tagged by egt, and exposes typed views (points, polylines or areas, 3D points).
 * Those views read the record live, or copy from its native pointers into managed arrays that are
 * cached through WeakReference. Three custom marshalers move the record across the native
 * boundary: two pin the instance and pass the address of m_data, unpinning in their cleanup
 * callbacks, and the third wraps a native pointer in a copied, non-finalized instance. GC memory
 * pressure follows the size of the native buffers the record points to, and it is removed and
 * re-added around marshaling and clearing.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using System.Security.Permissions;
using System.Diagnostics;
using System.Globalization;
using System;

namespace LorveDex
{
    /// <summary>
    /// Sequential with Pack = 4, so the layout is four ints in the order x1, y1, x2, y2: a
    /// left-top-right-bottom rectangle, not origin plus size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct RECT
    {
        /// <summary>
        /// All four coordinates are zero. Intersect returns this value when its inputs do not
        /// overlap, and IsEmpty is true for it.
        /// </summary>
        public static readonly RECT Empty = new RECT();

        /// <summary>
        /// p1 is the inclusive corner and p2 the exclusive one for point tests: RECT(0,0,10,10)
        /// contains (9,9) but not (10,10). Nothing keeps p1 above and to the left of p2.
        /// </summary>
        public Point p1;
        public Point p2;
        
        public int x1
        {
            get { return p1.X; }
            set { p1.X = value; }
        }
        
        public int y1
        {
            get { return p1.Y; }
            set { p1.Y = value; }
        }
        
        public int x2
        {
            get { return p2.X; }
            set { p2.X = value; }
        }
        
        public int y2
        {
            get { return p2.Y; }
            set { p2.Y = value; }
        }
        
        /// <summary>
        /// X and Y alias p1 alone, so setting them moves one corner and changes the size:
        /// RECT(0,0,10,10) with X = 4 has Width 6.
        /// </summary>
        public int X
        {
            get { return p1.X; }
            set { p1.X = value; }
        }
        
        public int Y
        {
            get { return p1.Y; }
            set { p1.Y = value; }
        }
        
        /// <summary>
        /// Derived from the corners. The setter keeps p1 fixed and moves p2, and the result is
        /// negative when p2 lies left of p1.
        /// </summary>
        public int Width
        {
            get { return p2.X - p1.X; }
            set { p2.X = p1.X + value; }
        }
        
        public int Height
        {
            get { return p2.Y - p1.Y; }
            set { p2.Y = p1.Y + value; }
        }

        /// <summary>
        /// Same arithmetic as Width and Height. These are alternative names for the same corner
        /// differences.
        /// </summary>
        public int dX
        {
            get { return p2.X - p1.X; }
            set { p2.X = p1.X + value; }
        }

        public int dY
        {
            get { return p2.Y - p1.Y; }
            set { p2.Y = p1.Y + value; }
        }

        public int Left
        {
            get { return p1.X; }
        }
        
        public int Top
        {
            get { return p1.Y; }
        }
        
        public int Right
        {
            get { return p2.X; }
        }

        public int Bottom
        {
            get { return p2.Y; }
        }
        
        /// <summary>
        /// Replaces p1 only, so p2 stays where it was and the size changes.
        /// </summary>
        public Point Location
        {
            get { return p1; }
            set { p1 = value; }
        }
        
        /// <summary>
        /// Width is applied before Height, and both are measured from the current p1.
        /// </summary>
        public Size Size
        {
            get { return new Size(Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// True only for the all-zero rectangle. RECT(5,5,5,5) has no area but is not empty,
        /// because X is 5.
        /// </summary>
        public bool IsEmpty
        {
            get { return (X == 0) && (Y == 0) && (dX == 0) && (dY == 0); }
        }
        
        /// <summary>
        /// Converts size form to corner form: Rectangle(2,3,4,5) gives p1 (2,3) and p2 (6,8).
        /// </summary>
        public RECT(Rectangle rc)
        {
            p1 = new Point(rc.X, rc.Y);
            p2 = new Point(rc.X + rc.Width, rc.Y + rc.Height);
        }

        public RECT(Point p, Size s)
        {
            p1 = p;
            p2 = new Point(p.X + s.Width, p.Y + s.Height);
        }

        public RECT(Point p1, Point p2)
        {
            this.p1 = p1;
            this.p2 = p2;
        }

        public RECT(int x1, int y1, int x2, int y2)
        {
            p1 = new Point(x1, y1);
            p2 = new Point(x2, y2);
        }

        /// <summary>
        /// Same result as the Point/Size constructor, with the size given as two separate ints.
        /// </summary>
        public RECT(Point p, int dx, int dy)
        {
            p1 = p;
            p2 = new Point(p.X + dx, p.Y + dy);
        }

        /// <summary>
        /// Back to size form. Width and Height are recomputed from the corners, so a RECT converted
        /// to a Rectangle and back keeps its corners.
        /// </summary>
        public static implicit operator Rectangle(RECT This)
        {
            return new Rectangle(This.X, This.Y, This.Width, This.Height);
        }
        
        public static implicit operator RECT(Rectangle This)
        {
            return new RECT(This);
        }

        /// <summary>
        /// Each edge is rounded up on its own, after the right and bottom edges are computed as
        /// doubles. X = 0.5 and Width = 1.0 give x1 = 1 and x2 = ceil(1.5) = 2.
        /// </summary>
        public static RECT Ceiling(RectangleF value)
        {
            return new RECT(
                (int)Math.Ceiling((double)value.X), (int)Math.Ceiling((double)value.Y), 
                (int)Math.Ceiling((double)value.X + (double)value.Width), (int)Math.Ceiling((double)value.Y + (double)value.Height));
        }

        /// <summary>
        /// Half-open test: the left and top edges are inside, the right and bottom edges are
        /// outside.
        /// </summary>
        public bool Contains(int x, int y)
        {
            return (p1.X <= x) && (x < p2.X) && (p1.Y <= y) && (y < p2.Y);
        }
        
        public bool Contains(Point pt)
        {
            return Contains(pt.X, pt.Y);
        }

        /// <summary>
        /// All edges are compared inclusively, so a rectangle contains itself and any rectangle
        /// that shares its edges.
        /// </summary>
        public bool Contains(RECT rect)
        {
            return (p1.X <= rect.p1.X) && (rect.p2.X <= p2.X) && (p1.Y <= rect.p1.Y) && (rect.p2.Y <= p2.Y);
        }

        /// <summary>
        /// Same inclusive test as the RECT overload, with the right and bottom edges computed from
        /// the Rectangle's size.
        /// </summary>
        public bool Contains(Rectangle rect)
        {
            return (p1.X <= rect.X) && (rect.X + rect.Width <= p2.X) && (p1.Y <= rect.Y) && (rect.Y + rect.Height <= p2.Y);
        }

        /// <summary>
        /// Compares all four corner coordinates. != is its exact negation, and Equals applies the
        /// same test to boxed RECTs.
        /// </summary>
        public static bool operator ==(RECT left, RECT right)
        {
            return (left.p1.X == right.p1.X) && (left.p1.Y == right.p1.Y) && (left.p2.X == right.p2.X) && (left.p2.Y == right.p2.Y);
        }
        
        public static bool operator !=(RECT left, RECT right)
        {
            return (left.p1.X != right.p1.X) || (left.p1.Y != right.p1.Y) || (left.p2.X != right.p2.X) || (left.p2.Y != right.p2.Y);
        }
        
        public override bool Equals(object obj)
        {
            if (obj is RECT)
            {
                RECT a = (RECT)obj;
                return (p1.X == a.p1.X) && (p1.Y == a.p1.Y) && (p2.X == a.p2.X) && (p2.Y == a.p2.Y);
            }
            return false;
        }
        
        /// <summary>
        /// Combines X, Y, Width and Height with shift pairs of 13/19, 26/6 and 7/25 bits. Every
        /// input derives from p1 and p2, so rectangles that compare equal produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return X ^ ((Y << 13) | (Y >> 0x13)) ^ ((Width << 0x1a) | (Width >> 6)) ^
                ((Height << 7) | (Height >> 0x19));
        }
        
        /// <summary>
        /// The arguments are already corner coordinates, so they pass straight to the corner
        /// constructor.
        /// </summary>
        public static RECT FromLTRB(int left, int top, int right, int bottom)
        {
            return new RECT(left, top, right, bottom);
        }

        /// <summary>
        /// Moves each edge outward by the given amount, so the total width grows by twice width:
        /// (10,10,20,20) inflated by (2,3) becomes (8,7,22,23). Negative amounts shrink the
        /// rectangle.
        /// </summary>
        public void Inflate(int width, int height)
        {
            p1.X -= width;
            p1.Y -= height;
            p2.X += width;
            p2.Y += height;
        }
        
        public void Inflate(Size size)
        {
            Inflate(size.Width, size.Height);
        }

        /// <summary>
        /// RECT is a struct, so result is a copy. The argument is left unchanged.
        /// </summary>
        public static RECT Inflate(RECT rect, int x, int y)
        {
            RECT result = rect;
            result.Inflate(x, y);
            return result;
        }
        
        /// <summary>
        /// Overwrites this rectangle with the overlap. When the two do not overlap it becomes
        /// Empty, which moves it to the origin.
        /// </summary>
        public void Intersect(RECT rect)
        {
            RECT result = RECT.Intersect(rect, this);
            x1 = result.x1;
            y1 = result.y1;
            x2 = result.x2;
            y2 = result.y2;
        }
        
        /// <summary>
        /// Edges that only touch give a zero-width result rather than Empty: (0,0,5,5) and
        /// (5,0,10,5) give (5,0,5,5). Empty is returned only when the overlap would have negative
        /// size.
        /// </summary>
        public static RECT Intersect(RECT a, RECT b)
        {
            int x1 = Math.Max(a.x1, b.x1);
            int y1 = Math.Max(a.y1, b.y1);
            int x2 = Math.Min(a.x2, b.x2);
            int y2 = Math.Min(a.y2, b.y2);

            if ((x2 >= x1) && (y2 >= y1)) return new RECT(x1, y1, x2, y2);
            return Empty;
        }
        
        /// <summary>
        /// Uses strict comparisons, so rectangles that only share an edge do not intersect here,
        /// even though Intersect returns a zero-width rectangle for them.
        /// </summary>
        public bool IntersectsWith(RECT rect)
        {
            return (rect.p1.X < p2.X) && (p1.X < rect.p2.X) && (rect.p1.Y < p2.Y) && (p1.Y < rect.p2.Y);
        }
        
        public void Offset(Point pos)
        {
            Offset(pos.X, pos.Y);
        }
        
        /// <summary>
        /// Shifts both corners by the same amount, so the size is preserved.
        /// </summary>
        public void Offset(int x, int y)
        {
            p1.X += x;
            p1.Y += y;
            p2.X += x;
            p2.Y += y;
        }

        /// <summary>
        /// Math.Round with no mode rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
        /// Each edge is rounded independently.
        /// </summary>
        public static RECT Round(RectangleF value)
        {
            return new RECT(
                (int)Math.Round((double)value.X), (int)Math.Round((double)value.Y), 
                (int)Math.Round((double)value.X + (double)value.Width), (int)Math.Round((double)value.Y + (double)value.Height));
        }

        /// <summary>
        /// Prints the corner form {x1,y1,x2,y2}, not position and size.
        /// </summary>
        public override string ToString()
        {
            return "{" + x1.ToString(CultureInfo.CurrentCulture) + "," + y1.ToString(CultureInfo.CurrentCulture) + "," +
                x2.ToString(CultureInfo.CurrentCulture) + "," + y2.ToString(CultureInfo.CurrentCulture) + "}";
        }

        /// <summary>
        /// The float casts truncate toward zero. The right and bottom edges are summed in float
        /// before truncation.
        /// </summary>
        public static RECT Truncate(RectangleF value)
        {
            return new RECT((int)value.X, (int)value.Y, (int)(value.X + value.Width), (int)(value.Y + value.Height));
        }

        /// <summary>
        /// Bounding box of both rectangles. An Empty argument still counts as a rectangle at the
        /// origin: Union(Empty, (5,5,10,10)) gives (0,0,10,10).
        /// </summary>
        public static RECT Union(RECT a, RECT b)
        {
            int x1 = Math.Min(a.x1, b.x1);
            int x2 = Math.Max(a.x2, b.x2);
            int y1 = Math.Min(a.y1, b.y1);
            int y2 = Math.Max(a.y2, b.y2);
            return new RECT(x1, y1, x2 , y2);
        }
    }

    /// <summary>
    /// Wraps one data_t record. The debugger shows its egt tag, and DebugView shows the matching
    /// typed view.
    /// </summary>
    [DebuggerTypeProxy(typeof(DebugView))]
    [DebuggerDisplay("{egt}")]
    public sealed class MapMetrics : IDisposable
    {
        /// <summary>
        /// Debugger proxy. It exposes the tag and whichever typed view the tag selects.
        /// </summary>
        private class DebugView
        {
            private MapMetrics mm;
            public DebugView(MapMetrics mm)
            {
                this.mm = mm;
            }
            public MapMetricsType egt { get { return mm.m_data.egt; } }
            public Object value
            {
                get
                {
                    // Spline, not-spatial and unknown tags have no typed view, so the debugger
                    // shows an empty string for them.
                    switch (mm.egt)
                    {
                        case MapMetricsType.egtPoint:
                            return mm.point;
                        case MapMetricsType.egtLine:
                        case MapMetricsType.egtArea:
                            return mm.polyPolygon;
                        case MapMetricsType.egt3DPoints:
                            return mm.points3d;
                        default:
                            return string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the record's address to native code and, after the call, re-counts the native
        /// buffers the record points to. GetInstance returns the same shared instance whatever the
        /// cookie.
        /// </summary>
        public class Marshaler : ICustomMarshaler
        {
            private static Marshaler marshaler;
            private Marshaler()
            {
            }

            public static ICustomMarshaler GetInstance(string cookie)
            {
                if (marshaler == null)
                    marshaler = new Marshaler();

                return marshaler;
            }

            /// <summary>
            /// Both cleanup callbacks call Unpin, pairing with the Pin done in
            /// MarshalManagedToNative.
            /// </summary>
            public void CleanUpManagedData(object ManagedObj)
            {
                ThreadSafePinner.Unpin();
            }

            public void CleanUpNativeData(IntPtr pNativeData)
            {
                ThreadSafePinner.Unpin();
            }

            /// <summary>
            /// -1 is the ICustomMarshaler value for data that is not a value type.
            /// </summary>
            public int GetNativeDataSize()
            {
                return -1;
            }
            
            /// <summary>
            /// Removes the pressure counted for the current buffers and drops the cached point
            /// array before the call. MarshalNativeToManaged then adds pressure for whatever
            /// buffers the record holds afterwards. The returned address outlives the fixed block,
            /// so it depends on the Pin call to keep the object from moving until cleanup.
            /// </summary>
            public IntPtr MarshalManagedToNative(object ManagedObj)
            {
                MapMetrics mm = (MapMetrics)ManagedObj;
                mm.m_data.RemoveMemoryPressure();
                mm.m_aPoints = null;
                ThreadSafePinner.Pin(mm, false);
                unsafe
                {
                    fixed (data_t* p = &mm.m_data)
                    {
                        return new IntPtr(p);
                    }
                }
            }

            /// <summary>
            /// Works on the record in place through the returned pointer and returns null. Its only
            /// effect is to re-add memory pressure for the buffers the record now references.
            /// </summary>
            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                if (pNativeData != IntPtr.Zero)
                {
                    unsafe
                    {
                        data_t* p = (data_t*)pNativeData.ToPointer();
                        p->AddMemoryPressure();
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Pins and passes the address like Marshaler, but leaves the memory pressure and the
        /// cached points as they are, and does nothing on return.
        /// </summary>
        public class InMarshaler : ICustomMarshaler
        {
            private static InMarshaler marshaler;
            private InMarshaler()
            {
            }

            public static ICustomMarshaler GetInstance(string cookie)
            {
                if (marshaler == null)
                    marshaler = new InMarshaler();

                return marshaler;
            }

            public void CleanUpManagedData(object ManagedObj)
            {
                ThreadSafePinner.Unpin();
            }

            public void CleanUpNativeData(IntPtr pNativeData)
            {
                ThreadSafePinner.Unpin();
            }

            public int GetNativeDataSize()
            {
                return -1;
            }

            public IntPtr MarshalManagedToNative(object ManagedObj)
            {
                MapMetrics mm = (MapMetrics)ManagedObj;
                //should not irritate garbage collector for in parameters
                ThreadSafePinner.Pin(mm, false);
                unsafe
                {
                    fixed (data_t* p = &mm.m_data)
                    {
                        return new IntPtr(p);
                    }
                }
            }

            public object MarshalNativeToManaged(IntPtr pNativeData)
            {

                return null;
            }
        }
        /// <summary>
        /// Works in the native-to-managed direction only. The managed-to-native call yields a null
        /// pointer, and neither cleanup callback does anything.
        /// </summary>
        public class MarshalerNonFinalized : ICustomMarshaler
        {
            private static MarshalerNonFinalized marshaler;
            private MarshalerNonFinalized()
            {
            }

            public static ICustomMarshaler GetInstance(string cookie)
            {
                if (marshaler == null)
                    marshaler = new MarshalerNonFinalized();
                return marshaler;
            }

            public void CleanUpManagedData(object ManagedObj)
            {
            }

            public void CleanUpNativeData(IntPtr pNativeData)
            {
            }

            public int GetNativeDataSize()
            {
                return -1;
            }

            public IntPtr MarshalManagedToNative(object ManagedObj)
            {
                return IntPtr.Zero;
            }

            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                if (pNativeData == IntPtr.Zero)
                    return null;

                // The IntPtr constructor copies the record's bytes and marks the instance
                // non-disposable, so neither Dispose nor the finalizer clears the native buffers
                // it shares with the source.
                MapMetrics mm = new MapMetrics(pNativeData);
                GC.SuppressFinalize(mm);
                return mm;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WeakReference m_aPoints;
        /// <summary>
        /// Stored inline, so its address is the one the marshalers hand to native code.
        /// </summary>
        private data_t m_data;
        /// <summary>
        /// When true, clear does nothing. The Point and IntPtr constructors set it because those
        /// instances hold no buffers of their own.
        /// </summary>
        private bool m_non_disposable;
        public MapMetricsType egt
        {
            get
            {
                return m_data.egt;
            }
        }
        /// <summary>
        /// Builds a new view on each call. The view reads ppc from this instance, so it reflects
        /// later changes to the record.
        /// </summary>
        public PolyPolygon_t polyPolygon 
        {
            get 
            {
                switch (egt)
                {
                    case MapMetricsType.egtLine:
                    case MapMetricsType.egtArea:
                        return new PolyPolygon_t(this);
                    default:
                        return null;
                }
            }
        }

        public Point_t point
        {
            get
            {
                if (egt == MapMetricsType.egtPoint)
                    return new Point_t(this);

                return null;
            }
        }

        public Points3D_t points3d
        {
            get
            {
                if (egt == MapMetricsType.egt3DPoints)
                    return new Points3D_t(this);

                return null;
            }
        }
        /// <summary>
        /// Flattens the record into 2D points. A cached array is returned as the same instance
        /// until the GC collects it, so changes a caller makes to it are seen by later callers.
        /// </summary>
        public Point[] aPoints
        {
            get
            {
                if (m_aPoints == null)
                    m_aPoints = new WeakReference(null);

                Point[] value = (Point[])m_aPoints.Target;
                if (value == null)
                {
                    unsafe
                    {
                        switch (m_data.egt)
                        {
                            case MapMetricsType.egtNotSpatial:
                                value = new Point[0];
                                break;
                            case MapMetricsType.egtPoint:
                                value = new Point[]{m_data.pnt.P};
                                break;
                            case MapMetricsType.egtLine:
                            case MapMetricsType.egtArea:
                                // nPoints is the sum of the per-polygon counts, and it is zero
                                // when the count or point pointer is null.
                                int nPoints = m_data.ppc.nPoints;
                                if (nPoints > 0)
                                {
                                    value = new Point[nPoints];
                                    // Reads that many consecutive Points from the native buffer,
                                    // relying on the counts matching the buffer's length.
                                    Point* p = m_data.ppc.aPoints;
                                    for (int i = 0; i < nPoints; i++)
                                        value[i] = p[i];
                                }
                                break;
                            // Spline geometries have no point list in this record, so they yield
                            // an empty array.
                            case MapMetricsType.egtLineSpline:
                            case MapMetricsType.egtAreaSpline:
                                value = new Point[0];
                                break;
                            case MapMetricsType.egt3DPoints:
                                int nPoints3d = m_data.p3d.nPoints;
                                if (nPoints3d > 0)
                                {
                                    // The 3D case keeps only each point's 2D part and drops Z.
                                    // Points3D_t.aPoints keeps it.
                                    value = new Point[nPoints3d];
                                    data_t.T3D.POINT* p3 = m_data.p3d.aPoints;
                                    for (int i = 0; i < nPoints3d; i++)
                                        value[i] = p3[i].P;
                                }
                                break;
                            default:
                                value = new Point[0];
                                break;
                        }
                    }
                    m_aPoints.Target = value;
                }
                return value;
            }
        }
        /// <summary>
        /// Not spatial, with no native buffers. The instance is still finalizable and disposable.
        /// </summary>
        public MapMetrics()
        {
            m_data = new data_t(MapMetricsType.egtNotSpatial);
        }

        /// <summary>
        /// A single point lives entirely inside the record, so there is nothing to clear and
        /// finalization is switched off.
        /// </summary>
        public MapMetrics(Point pt)
        {
            m_data = new data_t(MapMetricsType.egtPoint);
            m_data.pnt.P = pt;
            m_non_disposable = true;
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Copies a native data_t into this instance four bytes at a time. The loop runs while n
        /// &lt; Marshal.SizeOf(data_t), 40 in a 32-bit process (10 ints) and 52 in a 64-bit one. The pointers
        /// inside the payload are copied as they stand, so the copy refers to the same native
        /// buffers as the source.
        /// </summary>
        internal MapMetrics(IntPtr ip)
        {
            // Marked non-disposable before the copy because the copied pointers belong to the
            // source record, so this instance never passes them to the native clear.
            m_non_disposable = true;
            GC.SuppressFinalize(this);
            unsafe
            {
                fixed (data_t* p = &m_data)
                {
                    int* b = (int*)ip.ToPointer();
                    int* d = (int*)p;
                    for (int n = 0; n < Marshal.SizeOf(typeof(data_t)); n += 4)
                    {
                        *d = *b;
                        b++;
                        d++;
                    }
                }
            }
        }

        /// <summary>
        /// Only records owned by this instance are released.
        /// </summary>
        private void clear()
        {
            if (!m_non_disposable)
                m_data.clear();
        }

        /// <summary>
        /// Calls clear, then suppresses finalization so the finalizer does not clear again.
        /// Non-disposable instances do nothing here.
        /// </summary>
        public void Dispose()
        {
            if (!m_non_disposable)
            {
                clear();
                GC.SuppressFinalize(this);
            }
        }
        
        /// <summary>
        /// Goes through the same guard as Dispose, so non-disposable instances are skipped here
        /// too.
        /// </summary>
        ~MapMetrics()
        {
            clear();
        }
        
        /// <summary>
        /// View over the polyline or area payload. It holds a reference to its MapMetrics, which
        /// stays reachable while the view is.
        /// </summary>
        public class PolyPolygon_t
        {
            /// <summary>
            /// Holds a raw pointer into the owner's polygon buffer and no reference to the owner.
            /// Because it is a struct, the lazily created cache lives in whichever copy the getter
            /// runs on, and a copy made before the first read gets a cache of its own.
            /// </summary>
            public struct Polygon
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal unsafe data_t.TPC.Polygon* p;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private WeakReference m_aChains;
                public unsafe Chain[] aChains 
                {
                    get
                    {
                        if (m_aChains == null)
                            m_aChains = new WeakReference(null);

                        Chain[] value = (Chain[])m_aChains.Target;
                        if (value == null)
                        {
                            // A zero count or a null chain pointer yields an empty array instead
                            // of reading through the pointer.
                            if (p->nChains > 0 && p->aChains != null)
                            {
                                value = new Chain[p->nChains];
                                for (int i = 0; i < value.Length; i++)
                                    value[i].p = p->aChains + i;
                            }
                            else
                                value = new Chain[0];
                            m_aChains.Target = value;
                        }
                        return value;
                    }
                }

                public unsafe RECT rcCover
                {
                    get { return p->rcCover; }
                }
                /// <summary>
                /// Read-only accessors that dereference the chain pointer on every read.
                /// </summary>
                public struct Chain
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal unsafe data_t.TPC.Polygon.Chain* p;
                    public unsafe int nPoints
                    {
                        get { return p->nPoints; }
                    }
                    public unsafe MapMetricsChainFlags flags
                    {
                        get { return p->dwFlags; }
                    }
                    public unsafe RECT rcCover
                    {
                        get { return p->rcCover; }
                    }
                    public unsafe System.Guid id
                    {
                        get { return p->id; }
                    }
                    public unsafe ulong reserved
                    {
                        get { return p->abReserved; }
                    }
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MapMetrics mm;
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private WeakReference m_aPolygons;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private WeakReference m_anPolyPoints;
            internal PolyPolygon_t(MapMetrics mm)
            {
                this.mm = mm;
            }
            
            public RECT rcCover
            {
                get { return mm.m_data.ppc.rcCover; }
            }
            
            /// <summary>
            /// Copies the per-polygon point counts into a managed array. Counts {4,3} mean aPoints
            /// holds 7 points, and the first 4 belong to polygon 0.
            /// </summary>
            public unsafe int[] anPolyPoints
            {
                get
                {
                    if (m_anPolyPoints == null)
                        m_anPolyPoints = new WeakReference(null);

                    int[] value = (int[])m_anPolyPoints.Target;
                    if (value == null)
                    {
                        // Both a positive polygon count and a non-null pointer are needed before
                        // Marshal.Copy reads nPolygons ints.
                        if (mm.m_data.ppc.nPolygons > 0 && unchecked((int*)mm.m_data.ppc.anPolyPoints) != null)
                        {
                            value = new int[mm.m_data.ppc.nPolygons];
                            Marshal.Copy(new IntPtr(mm.m_data.ppc.anPolyPoints), value, 0, value.Length);
                        }
                        else
                            value = new int[0];
                        m_anPolyPoints.Target = value;
                    }
                    return value;
                }
            }
            
            /// <summary>
            /// Returns Polygon wrappers that point into the native array. They are not copies.
            /// </summary>
            public unsafe Polygon[] aPolygons
            {
                get
                {
                    if (m_aPolygons == null)
                        m_aPolygons = new WeakReference(null);

                    Polygon[] value = (Polygon[])m_aPolygons.Target;
                    if (value == null)
                    {
                        if (mm.m_data.ppc.nPolygons > 0 && unchecked((int*)mm.m_data.ppc.aPolygons) != null)
                        {
                            value = new Polygon[mm.m_data.ppc.nPolygons];
                            for (int i = 0; i < value.Length; i++)
                                value[i].p = mm.m_data.ppc.aPolygons + i;
                        }
                        else
                            value = new Polygon[0];
                        m_aPolygons.Target = value;
                    }
                    return value;
                }
            }
            
            /// <summary>
            /// Delegates to the owner, so it shares the owner's weak cache.
            /// </summary>
            public Point[] aPoints
            {
                get { return mm.aPoints; }
            }
        }

        /// <summary>
        /// View over the single-point payload. It reads the record through its owner each time.
        /// </summary>
        public class Point_t
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MapMetrics mm;
            
            internal Point_t(MapMetrics mm)
            {
                this.mm = mm;
            }
            public Point P 
            {
                get
                {
                    return mm.m_data.pnt.P;
                }
            }
            
            public ulong reserved 
            {
                get {
                    return mm.m_data.pnt.abReserved;
                }
            }
        }

        /// <summary>
        /// View over the 3D payload. Unlike MapMetrics.aPoints, it keeps each point's Z.
        /// </summary>
        public class Points3D_t
        {
            public struct Point3D
            {
                public Point P;
                public double Z;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private MapMetrics mm;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private WeakReference m_aPoints;
            internal Points3D_t(MapMetrics mm)
            {
                this.mm = mm;
            }
            
            public RECT rcCover
            {
                get { return mm.m_data.p3d.rcCover; }
            }
            
            public unsafe Point3D[] aPoints
            {
                get 
                {
                    if (m_aPoints == null)
                        m_aPoints = new WeakReference(null);

                    Point3D[] value = (Point3D[])m_aPoints.Target;
                    if (value == null)
                    {
                        // A zero count or a null pointer gives an empty array.
                        if (mm.m_data.p3d.nPoints > 0 && unchecked((int*)mm.m_data.p3d.aPoints) != null)
                        {
                            value = new Point3D[mm.m_data.p3d.nPoints];
                            for (int i = 0; i < value.Length; i++)
                            {
                                value[i].P = mm.m_data.p3d.aPoints[i].P;
                                value[i].Z = mm.m_data.p3d.aPoints[i].Z;
                            }
                        }
                        else
                            value = new Point3D[0];
                        m_aPoints.Target = value;
                    }
                    return value;
                }
            }
            
            public ulong reserved
            {
                get { return mm.m_data.p3d.abReserved; }
            }
        }
        
        /// <summary>
        /// 40-byte layout (52 with 64-bit pointers) shared with the native engine: a tag at 0, a count at
        /// offset 4, and one of three payloads overlaid at offset 8. The union is read according to
        /// egt, so only the member matching egt holds meaningful data.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 4, Size=40)]
        [DebuggerDisplay("{egt}, cRef={cRef}")]
        internal struct data_t{
            /// <summary>
            /// The tag that decides which member at offset 8 holds meaningful data.
            /// </summary>
            [FieldOffset(0)]
            internal MapMetricsType egt;

            [FieldOffset(4)]
            internal int cRef;

            /// <summary>
            /// pnt, ppc and p3d share the same bytes, starting at offset 8.
            /// </summary>
            [FieldOffset(8)]
            internal PNT pnt;
            
            [FieldOffset(8)]
            internal TPC ppc;
            
            [FieldOffset(8)]
            internal T3D p3d;

            /// <summary>
            /// Zeroes the whole record, including every payload pointer, before setting the tag.
            /// cRef starts at int.MaxValue &gt;&gt; 1, which is 1073741823.
            /// </summary>
            internal data_t(MapMetricsType egt)
            {
                this = new data_t();
                this.egt = egt;
                cRef = (int.MaxValue >> 1);
            }
            
            /// <summary>
            /// Point is two ints, so with the ulong the payload is 16 bytes, and the record ends at
            /// byte 24.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            internal struct PNT
            {
                internal Point P;
                internal ulong abReserved;
            }
            
            /// <summary>
            /// rcCover (16 bytes), the count (4) and three pointers: 32 bytes in a 32-bit process,
            /// which fills the 40-byte record from offset 8, and 44 bytes with 8-byte pointers.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            internal struct TPC
            {
                [StructLayout(LayoutKind.Sequential, Pack = 4)]
                internal unsafe struct Polygon
                {
                    [StructLayout(LayoutKind.Sequential, Pack = 4)]
                    internal unsafe struct Chain
                    {
                        internal int nPoints;
                        internal MapMetricsChainFlags dwFlags;
                        internal RECT rcCover;
                        internal Guid id;
                        internal ulong abReserved;
                    }
                    internal int nChains;
                    internal Chain* aChains;
                    internal RECT rcCover;
                }
                internal RECT rcCover;
                internal int nPolygons;
                internal unsafe int* anPolyPoints; //! n polyogns, sum must be nPoint
                internal unsafe Polygon* aPolygons; //! n polyogns
                internal unsafe Point* aPoints; //! n point
                /// <summary>
                /// Sums the counts in anPolyPoints: {4,3} gives 7. It returns 0 if either aPoints
                /// or anPolyPoints is null, even when nPolygons is positive.
                /// </summary>
                internal unsafe int nPoints
                {
                    get
                    {
                        int nPoints = 0;
                        if (nPolygons > 0 && unchecked((int*)aPoints) != null && unchecked((int*)anPolyPoints) != null)
                        {
                            int* p = anPolyPoints;
                            for (int i = 0; i < nPolygons; i++)
                                nPoints += p[i];
                        }
                        return nPoints;
                    }
                }
                /// <summary>
                /// Adds the bytes of every buffer the record points to: counts at 4 bytes each,
                /// points at 8, then polygon and chain records. Point bytes are counted only when
                /// anPolyPoints is non-null. Example, 32-bit: counts {4,3} with one chain per
                /// polygon give 8 + 56 + 2·24 bytes, plus two chain records.
                /// </summary>
                internal unsafe int calculate_allocated_size()
                { 
                    int size = 0;
                    if (nPolygons > 0)
                    {
                        if(unchecked((int*)anPolyPoints) != null)
                        {
                            size = nPolygons*Marshal.SizeOf(typeof(int));
                            if (unchecked((int*)aPoints) != null)
                            {
                                int nPoints = 0;
                                int* p = anPolyPoints;
                                for (int i = 0; i < nPolygons; i++)
                                    nPoints += p[i];
                                size += nPoints * Marshal.SizeOf(typeof(Point));
                            }
                        }
                        if (unchecked((int*)aPolygons) != null)
                        {
                            size += nPolygons * Marshal.SizeOf(typeof(Polygon));
                            int nChains = 0;
                            Polygon* p = aPolygons;
                            for (int i = 0; i < nPolygons; i++)
                                nChains += p[i].nChains;
                            size += nChains * Marshal.SizeOf(typeof(Polygon.Chain));
                        }
                    }
                    return size;
                }

            }
            
            /// <summary>
            /// POINT is an 8-byte Point plus an 8-byte double, 16 bytes in all. The payload is
            /// rcCover (16), nPoints (4), a pointer and a ulong.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            internal struct T3D
            {
                [StructLayout(LayoutKind.Sequential, Pack = 4)]
                internal unsafe struct POINT
                {
                    internal Point P;
                    internal double Z;
                }
                internal RECT rcCover;
                internal int nPoints;
                internal unsafe POINT* aPoints;
                internal ulong abReserved;
                /// <summary>
                /// nPoints times the POINT size: 10 points give 160 bytes. A null pointer counts as
                /// nothing.
                /// </summary>
                internal unsafe int calculate_allocated_size()
                {
                    int size = 0;
                    if (nPoints > 0 && unchecked((int*)aPoints) != null)
                        size = nPoints * Marshal.SizeOf(typeof(POINT));
                    return size;
                }
            }
            
            /// <summary>
            /// Native clear for the record, passed by reference and called with the StdCall
            /// convention.
            /// </summary>
            [DllImport("CMGBase.dll", EntryPoint = "TMapMetrics__clear", CallingConvention = CallingConvention.StdCall)]
            private static extern Int32 clear(ref data_t data);
            
            /// <summary>
            /// Pressure is removed first because the size is computed from the record's current
            /// counts and pointers. Computing it after the native call would use whatever that call
            /// leaves in the record.
            /// </summary>
            internal void clear()
            {
                RemoveMemoryPressure();
                clear(ref this);
            }
            
            /// <summary>
            /// Only polyline, area and 3D records point to native buffers. Every other tag reports
            /// 0.
            /// </summary>
            internal int calculate_allocated_size()
            {
                int size = 0;
                switch (egt)
                {
                    case MapMetricsType.egtLine:
                    case MapMetricsType.egtArea:
                        size = ppc.calculate_allocated_size();
                        break;
                    case MapMetricsType.egt3DPoints:
                        size = p3d.calculate_allocated_size();
                        break;
                    case MapMetricsType.egtNotSpatial:
                    case MapMetricsType.egtPoint:
                    default:
                        break;
                }
                return size;
            }

            /// <summary>
            /// GC.AddMemoryPressure throws for a non-positive value, so records without buffers are
            /// skipped.
            /// </summary>
            internal void AddMemoryPressure()
            {
                int size = calculate_allocated_size();
                if (size > 0)
                    GC.AddMemoryPressure(size);
            }

            /// <summary>
            /// Uses the same size computation as AddMemoryPressure, so the two balance only if the
            /// record's buffers have not changed in between.
            /// </summary>
            internal void RemoveMemoryPressure()
            {
                int size = calculate_allocated_size();
                if (size > 0)
                    GC.RemoveMemoryPressure(size);
            }
        }
    }
}
