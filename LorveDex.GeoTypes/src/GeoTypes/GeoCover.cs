// GeoCover.cs
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
namespace LorveDex.GeoTypes
{
    /// <summary>
    /// Geographic cover class
    /// GeoCover is based on the opaque structure exactly as the most of other ZenriTixInterop classes,
    /// but also supports direct operations with native code!
    /// </summary>
    /// <remarks>
    /// The following P/Invokes are performed directly to the intrinsic public native SDK routines
    /// Thus no GeoCover member should be exported as P/Invoke entry point by itself!
    /// </remarks>
    [Serializable()]
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    sealed public class GeoCover : IEquatable<GeoCover>, IEnumerable<GeoRect>, IDisposable, ICloneable
    {
        /// <summary>
        /// The head of a native singly linked list of LGeoRect nodes; zero means the empty cover,
        /// and the native calls may replace it through ref.
        /// </summary>
        internal IntPtr pFrst;
        private int m_non_disposable; // in 99% of cases, GeoCover should not be non-disposable, but ok

        #region P/Invoke methods
        [DllImport("CMGBase.dll")]
        private static extern void GeoCover__clear(
            ref IntPtr pFrst);

        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__asn_GeoRect(
            ref IntPtr pFrst,
            ref GeoRect grc);

        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__copy(
            ref IntPtr pFrstD,
            [In] ref IntPtr pFrstS);

        // comparisons
        [DllImport("CMGBase.dll")]
        private static extern Int32 egu__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2);

        // add
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__add_GeoRect(
            [In, Out] ref IntPtr pFrst,
            [In] ref GeoRect pgr);

        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__add_GeoCover(
            [In, Out] ref IntPtr pFrst,
            [In] ref IntPtr pFrstS,
            Int32 KillSource);

        [DllImport("CMGBase.dll")]
        private static extern Int32 add__GeoRect_GeoCover(
            [In] ref GeoRect grc1,
            [In] ref IntPtr pFrst,
            [In, Out] ref IntPtr pFrstR);

        [DllImport("CMGBase.dll")]
        private static extern Int32 add__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2,
            [In, Out] ref IntPtr pFrstR);

        // multiply
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__mul_GeoRect(
            [In, Out] ref IntPtr pFrst,
            [In] ref GeoRect pgr);

        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__mul_GeoCover(
            [In, Out] ref IntPtr pFrst,
            [In] ref IntPtr pFrstS,
            Int32 KillSource);

        [DllImport("CMGBase.dll")]
        private static extern Int32 mul__GeoRect_GeoCover(
            [In] ref GeoRect grc1,
            [In] ref IntPtr pFrst,
            [In, Out] ref IntPtr pFrstR);

        [DllImport("CMGBase.dll")]
        private static extern Int32 mul__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2,
            [In, Out] ref IntPtr pFrstR);

        // substract
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__sub_GeoRect(
            [In, Out] ref IntPtr pFrst,
            [In] ref GeoRect pgr);

        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__sub_GeoCover(
            [In, Out] ref IntPtr pFrst,
            [In] ref IntPtr pFrstS,
            Int32 KillSource);

        [DllImport("CMGBase.dll")]
        private static extern Int32 sub__GeoRect_GeoCover(
            [In] ref GeoRect grc1,
            [In] ref IntPtr pFrst,
            [In, Out] ref IntPtr pFrstR);

        [DllImport("CMGBase.dll")]
        private static extern Int32 sub__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2,
            [In, Out] ref IntPtr pFrstR);

        // xor
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__xor_GeoRect(
            [In, Out] ref IntPtr pFrst,
            [In] ref GeoRect pgr);

        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__xor_GeoCover(
            [In, Out] ref IntPtr pFrst,
            [In] ref IntPtr pFrstS,
            Int32 KillSource);

        [DllImport("CMGBase.dll")]
        private static extern Int32 xor__GeoRect_GeoCover(
            [In] ref GeoRect grc1,
            [In] ref IntPtr pFrst,
            [In, Out] ref IntPtr pFrstR);

        [DllImport("CMGBase.dll")]
        private static extern Int32 xor__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2,
            [In, Out] ref IntPtr pFrstR);

        // not
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__not(
            [In] ref IntPtr pFrst,
            [In, Out] ref IntPtr pFrstR);

        // include
        [DllImport("CMGBase.dll")]
        private static extern Int32 include__GeoCover_GeoRect(
            [In] ref IntPtr pFrst,
            [In] ref GeoRect grc);

        [DllImport("CMGBase.dll")]
        private static extern Int32 include__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2);
    
        // cross
        [DllImport("CMGBase.dll")]
        private static extern Int32 cross__GeoCover_GeoCover(
            [In] ref IntPtr pFrst1,
            [In] ref IntPtr pFrst2);

        [DllImport("CMGBase.dll")]
        private static extern Int32 cross__GeoCover_GeoRect(
            [In] ref IntPtr pFrst1,
            [In] ref GeoRect grc2);

        // AllTheWorld
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__AllTheWorld(
            [In, Out] ref IntPtr pFrst);

        // calc
        [DllImport("CMGBase.dll")]
        private static extern Int32 GeoCover__calc_GeoRect(
            [In] ref IntPtr pFrst,
            [Out] out GeoRect grc);
        #endregion // P/Invoke methods

        #region ctors & dispose
        private void SuppressFinalize()
        {
            // A non-zero m_non_disposable makes both the finalizer and Dispose skip clear, so the
            // native list is then left for its other owner to free.
            m_non_disposable = 1;
            GC.SuppressFinalize(this);
        }
        private void clear()
        {
            // The lock keeps two callers, such as Dispose on one thread and another clear, from
            // measuring and freeing the same list at the same time.
            lock (this)
            {
                // Pressure is removed before the native clear, since after it pFrst no longer
                // leads to the nodes that were counted when they were added.
                RemoveMemoryPressure();
                GeoCover__clear(ref pFrst);
            }
        }
        private int asn(ref GeoRect grc)
        {
            return GeoCover__asn_GeoRect(ref pFrst, ref grc);
        }

        /// <summary>
        /// Covers built this way take ownership of the native list and will free it when disposed
        /// or finalized.
        /// </summary>
        internal GeoCover(IntPtr pFrst)
            : this(pFrst, false)
        { }
        /// <summary>
        /// With non_disposable true the cover wraps native memory it does not own: no pressure is
        /// added and it is never freed here.
        /// </summary>
        internal GeoCover(IntPtr pFrst, bool non_disposable)
        {
            this.pFrst = pFrst;
            if (non_disposable)
            {
                SuppressFinalize();
            }
            else
            {
                // A zero pointer stands for the empty cover, so no pressure is added for it.
                if (pFrst != IntPtr.Zero)
                    AddMemoryPressure();
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GeoCover()
        {
            this.pFrst = IntPtr.Zero;
        }
        /// <summary>
        /// Conversion constructor
        /// </summary>
        /// <param name="grc">GeoRect to convert</param>
        public GeoCover(GeoRect grc)
        {
            this.pFrst = IntPtr.Zero;
            // The native assignment builds the list into pFrst through the ref parameter, so pFrst
            // must start at zero for a fresh cover.
            asn(ref grc);
            AddMemoryPressure();
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="gcv">Main coverage list to copy of</param>
        public GeoCover(GeoCover gcv)
        {
            this.pFrst = IntPtr.Zero;
            // Copying an empty source is skipped, leaving this cover empty with zero pointer and
            // no pressure.
            if (gcv.pFrst != IntPtr.Zero)
            {
                GeoCover__copy(ref pFrst, ref gcv.pFrst);
                AddMemoryPressure();
            }
        }
        /// <summary>
        /// Conversion constructor
        /// </summary>
        /// <param name="agrc">Main array of GeoRects to convert</param>
        public GeoCover(GeoRect[] agrc)
        {
            this.pFrst = IntPtr.Zero;
            // An empty array gives an empty cover; a null array throws on Length.
            if (agrc.Length > 0)
            {
                int i = agrc.Length;
                // Rectangles are added from the last to the first; each _Add goes straight to
                // native code without pressure bookkeeping, and pressure is added once at the end
                // for the final list.
                while (--i >= 0)
                {
                    this._Add(ref agrc[i]);
                }
                AddMemoryPressure();
            }
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~GeoCover()
        {
            // The finalizer frees the native list only for covers that own it; covers built with
            // non_disposable true are left alone.
            if (0 == m_non_disposable)
            {
                clear();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            if (0 == m_non_disposable)
            {
                clear();
                // After an explicit clear the finalizer is suppressed and the flag set, so a
                // second Dispose or the finalizer never frees the list again.
                SuppressFinalize();
            }
        }
        #endregion // ctors & dispose

        #region equality
        /// <summary>
        /// Overloaded operator ==
        /// As comparison performed by native code, it also useful not depending on this or that IntPtr is IntPtr.Zero
        /// </summary>
        /// <param name="This">GeoCover to compare of</param>
        /// <param name="That">GeoCover to compare with</param>
        /// <returns>True if both coverage lists are exactly equal</returns>
        public static bool operator ==(GeoCover This, GeoCover That)
        {
            // Reference equality first also makes two null references equal, before any field of
            // either is read.
            if (Object.ReferenceEquals(This, That))
            {
                return true;
            }
            else if (null == (object)This || null == (object)That)
            {
                return false;
            }
            else
            {
                // The native routine compares the lists themselves, so two different objects with
                // equal areas are equal even when their pointers differ.
                return 0 != egu__GeoCover_GeoCover(ref This.pFrst, ref That.pFrst);
            }
        }
        /// <summary>
        /// Overloaded operator !=
        /// </summary>
        /// <param name="This">GeoCover to compare of</param>
        /// <param name="That">GeoCover to compare with</param>
        /// <returns>True if both coverage lists are NOT exactly equal</returns>
        public static bool operator !=(GeoCover This, GeoCover That)
        {
            return !(This == That);
        }
        /// <summary>
        /// Another form of equality, specified by the IEquatable interface
        /// just in dertermenistic way
        /// </summary>
        /// <param name="that">GeoCover to compare with</param>
        /// <returns>True if this coverage is exactly equal with that</returns>
        public bool Equals(GeoCover that)
        {
            return this == that;
        }
        /// <summary>
        /// Yet another form of equality, specified by overloading equals
        /// </summary>
        /// <param name="obj">Any object, as maybe null, GeoCover or any other</param>
        /// <returns>True if this coverage is exactly equal with obj</returns>
        public override bool Equals(object obj)
        {
            GeoCover that = obj as GeoCover;
            // Anything that is not a GeoCover, including null, is unequal.
            if ((object)that == (GeoCover)null)
            {
                return false;
            }
            return Equals(that);
        }
        /// <summary>
        /// Overriden GetHashCode
        /// </summary>
        /// <returns>Hash code based on the bounding GeoRect</returns>
        public override int GetHashCode()
        {
            // The hash comes from the bounding rectangle, so two covers that compare equal through
            // native code (equal areas) have equal hash codes.
            GeoRect grc;
            ToGeoRect(out grc);
            return grc.GetHashCode();
        }
        #endregion //equality

        #region factory methods
        /// <summary>
        /// Make exactly copy of this GeoCover
        /// </summary>
        /// <returns>Clone as object (not exactly GeoCover!)</returns>
        public object Clone()
        {
            return new GeoCover(this);
        }
        #endregion // factory methods

        #region Logical operations
        /// <summary>
        /// Add
        /// </summary>
        internal bool _Add(ref GeoRect That)
        {
            return 0 == GeoCover__add_GeoRect(ref this.pFrst, ref That);
        }
        internal bool _Add(GeoCover That)
        {
            // KillSource 0 leaves That's list in place, so That keeps owning and later frees its
            // own memory.
            return 0 == GeoCover__add_GeoCover(ref this.pFrst, ref That.pFrst, 0);
        }
        internal bool Add(ref GeoRect That)
        {
            // The pressure is removed for the old size and added again for the new size, because
            // the native call can grow or shrink the list in place and the two GC calls must stay
            // balanced.
            RemoveMemoryPressure();
            bool ret = _Add(ref That);
            AddMemoryPressure();
            return ret;
        }
        internal bool Add(GeoCover That)
        {
            RemoveMemoryPressure();
            bool ret = _Add(That);
            AddMemoryPressure();
            return ret;
        }
        /// <summary>
        /// Overloaded binary operator +
        /// Add (combine) two coverages
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoCover to combine of</param>
        /// <returns>GeoCover with coordinates combined</returns>
        public static GeoCover Add(GeoCover This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            // The result is built into a fresh list through pFrst; the return code is not checked,
            // so on failure the result is whatever pFrst holds, possibly empty.
            add__GeoCover_GeoCover(ref This.pFrst, ref That.pFrst, ref pFrst);
            // The new cover takes ownership of the result list and reports its size as pressure.
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator +
        /// Add (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoRect to combine of</param>
        /// <returns>GeoCover with coordinates combined</returns>
        public static GeoCover Add(GeoCover This, ref GeoRect That)
        {
            IntPtr pFrst = IntPtr.Zero;
            // The rectangle comes first in the native call for both operand orders, since union
            // does not depend on order.
            add__GeoRect_GeoCover(ref That, ref This.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator +
        /// Add (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoRect to combine with</param>
        /// <param name="That">GeoCover combine of</param>
        /// <returns>GeoCover with coordinates combined</returns>
        public static GeoCover Add(ref GeoRect This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            add__GeoRect_GeoCover(ref This, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator +
        /// Add (combine) two coverages
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoCover to combine of</param>
        /// <returns>GeoCover with coordinates combined</returns>
        public static GeoCover operator +(GeoCover This, GeoCover That)
        {
            return GeoCover.Add(This, That);
        }
        /// <summary>
        /// Overloaded binary operator +
        /// Add (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoRect to combine of</param>
        /// <returns>GeoCover with coordinates combined</returns>
        public static GeoCover operator +(GeoCover This, GeoRect That)
        {
            return GeoCover.Add(This, ref That);
        }
        /// <summary>
        /// Overloaded binary operator +
        /// Add (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoRect to combine with</param>
        /// <param name="That">GeoCover combine of</param>
        /// <returns>GeoCover with coordinates combined</returns>
        public static GeoCover operator +(GeoRect This, GeoCover That)
        {
            return GeoCover.Add(ref This, That);
        }

        /// <summary>
        /// Multiply
        /// </summary>
        internal bool _Mul(ref GeoRect That)
        {
            return 0 == GeoCover__mul_GeoRect(ref this.pFrst, ref That);
        }
        internal bool _Mul(GeoCover That)
        {
            return 0 == GeoCover__mul_GeoCover(ref this.pFrst, ref That.pFrst, 0);
        }
        internal bool Mul(ref GeoRect That)
        {
            RemoveMemoryPressure();
            bool ret = _Mul(ref That);
            AddMemoryPressure();
            return ret;
        }
        internal bool Mul(GeoCover That)
        {
            RemoveMemoryPressure();
            bool ret = _Mul(That);
            AddMemoryPressure();
            return ret;
        }
        /// <summary>
        /// Overloaded binary operator *
        /// Multiply (combine) two coverages
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoCover to combine of</param>
        /// <returns>GeoCover with coordinates multiplied</returns>
        public static GeoCover Mul(GeoCover This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            mul__GeoCover_GeoCover(ref This.pFrst, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator *
        /// Multiply (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoRect to combine of</param>
        /// <returns>GeoCover with coordinates multiplied</returns>
        public static GeoCover Mul(GeoCover This, ref GeoRect That)
        {
            IntPtr pFrst = IntPtr.Zero;
            mul__GeoRect_GeoCover(ref That, ref This.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator *
        /// Multiply (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoRect to combine with</param>
        /// <param name="That">GeoCover combine of</param>
        /// <returns>GeoCover with coordinates multiplied</returns>
        public static GeoCover Mul(ref GeoRect This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            mul__GeoRect_GeoCover(ref This, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator *
        /// Multiply (combine) two coverages
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoCover to combine of</param>
        /// <returns>GeoCover with coordinates multiplied</returns>
        public static GeoCover operator *(GeoCover This, GeoCover That)
        {
            return GeoCover.Mul(This, That);
        }
        /// <summary>
        /// Overloaded binary operator *
        /// Multiply (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoCover to combine with</param>
        /// <param name="That">GeoRect to combine of</param>
        /// <returns>GeoCover with coordinates multiplied</returns>
        public static GeoCover operator *(GeoCover This, GeoRect That)
        {
            return GeoCover.Mul(This, ref That);
        }
        /// <summary>
        /// Overloaded binary operator *
        /// Multiply (combine) a coverage with GeoRect
        /// </summary>
        /// <param name="This">GeoRect to combine with</param>
        /// <param name="That">GeoCover combine of</param>
        /// <returns>GeoCover with coordinates multiplied</returns>
        public static GeoCover operator *(GeoRect This, GeoCover That)
        {
            return GeoCover.Mul(ref This, That);
        }

        /// <summary>
        /// Substract
        /// </summary>
        internal bool _Sub(ref GeoRect That)
        {
            return 0 == GeoCover__sub_GeoRect(ref this.pFrst, ref That);
        }
        internal bool _Sub(GeoCover That)
        {
            return 0 == GeoCover__sub_GeoCover(ref this.pFrst, ref That.pFrst, 0);
        }
        internal bool Sub(ref GeoRect That)
        {
            RemoveMemoryPressure();
            bool ret = _Sub(ref That);
            AddMemoryPressure();
            return ret;
        }
        internal bool Sub(GeoCover That)
        {
            RemoveMemoryPressure();
            bool ret = _Sub(That);
            AddMemoryPressure();
            return ret;
        }
        /// <summary>
        /// Overloaded binary operator -
        /// Substract a coverage from another coverage
        /// </summary>
        /// <param name="This">GeoCover to substract from</param>
        /// <param name="That">GeoCover to substract</param>
        /// <returns>GeoCover with coordinates substracted</returns>
        public static GeoCover Sub(GeoCover This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            sub__GeoCover_GeoCover(ref This.pFrst, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator -
        /// Substract GeoRect from a coverage
        /// </summary>
        /// <param name="This">GeoCover to substract from</param>
        /// <param name="That">GeoRect to substract</param>
        /// <returns>GeoCover with coordinates substracted</returns>
        public static GeoCover Sub(GeoCover This, ref GeoRect That)
        {
            IntPtr pFrst = IntPtr.Zero;
            // The cover is copied and the rectangle cut out of the copy.
            GeoCover__copy(ref pFrst, ref This.pFrst);
            GeoCover__sub_GeoRect(ref pFrst, ref That);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator -
        /// Substract a coverage from GeoRect
        /// </summary>
        /// <param name="This">GeoRect to substract from</param>
        /// <param name="That">GeoCover to substract</param>
        /// <returns>GeoCover with coordinates substracted</returns>
        public static GeoCover Sub(ref GeoRect This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            sub__GeoRect_GeoCover(ref This, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator -
        /// Substract a coverage from another coverage
        /// </summary>
        /// <param name="This">GeoCover to substract from</param>
        /// <param name="That">GeoCover to substract</param>
        /// <returns>GeoCover with coordinates substracted</returns>
        public static GeoCover operator -(GeoCover This, GeoCover That)
        {
            return GeoCover.Sub(This, That);
        }
        /// <summary>
        /// Overloaded binary operator -
        /// Substract GeoRect from a coverage
        /// </summary>
        /// <param name="This">GeoCover to substract from</param>
        /// <param name="That">GeoRect to substract</param>
        /// <returns>GeoCover with coordinates substracted</returns>
        public static GeoCover operator -(GeoCover This, GeoRect That)
        {
            return GeoCover.Sub(This, ref That);
        }
        /// <summary>
        /// Overloaded binary operator -
        /// Substract a coverage from GeoRect
        /// </summary>
        /// <param name="This">GeoRect to substract from</param>
        /// <param name="That">GeoCover to substract</param>
        /// <returns>GeoCover with coordinates substracted</returns>
        public static GeoCover operator -(GeoRect This, GeoCover That)
        {
            return GeoCover.Sub(ref This, That);
        }

        /// <summary>
        /// Xor
        /// </summary>
        internal bool _Xor(ref GeoRect That)
        {
            return 0 == GeoCover__xor_GeoRect(ref this.pFrst, ref That);
        }
        internal bool _Xor(GeoCover That)
        {
            return 0 == GeoCover__xor_GeoCover(ref this.pFrst, ref That.pFrst, 0);
        }
        internal bool Xor(ref GeoRect That)
        {
            RemoveMemoryPressure();
            bool ret = _Xor(ref That);
            AddMemoryPressure();
            return ret;
        }
        internal bool Xor(GeoCover That)
        {
            RemoveMemoryPressure();
            bool ret = _Xor(That);
            AddMemoryPressure();
            return ret;
        }
        /// <summary>
        /// Overloaded binary operator ^
        /// Xor one coverage from another coverage
        /// </summary>
        /// <param name="This">GeoCover to Xor to</param>
        /// <param name="That">GeoCover to Xor</param>
        /// <returns>GeoCover with coordinates Xored</returns>
        public static GeoCover Xor(GeoCover This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            xor__GeoCover_GeoCover(ref This.pFrst, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator ^
        /// Xor GeoRect by a coverage
        /// </summary>
        /// <param name="This">GeoCover to Xor from</param>
        /// <param name="That">GeoRect to Xor</param>
        /// <returns>GeoCover with coordinates Xored</returns>
        public static GeoCover Xor(GeoCover This, ref GeoRect That)
        {
            IntPtr pFrst = IntPtr.Zero;
            // Xor does not depend on order, so both operand orders reach the same native call
            // with the rectangle first.
            xor__GeoRect_GeoCover(ref That, ref This.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator ^
        /// Xor a GeoCover by GeoRect
        /// </summary>
        /// <param name="This">GeoRect to Xor from</param>
        /// <param name="That">GeoCover to Xor</param>
        /// <returns>GeoCover with coordinates Xored</returns>
        public static GeoCover Xor(ref GeoRect This, GeoCover That)
        {
            IntPtr pFrst = IntPtr.Zero;
            xor__GeoRect_GeoCover(ref This, ref That.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded binary operator ^
        /// Xor one coverage from another coverage
        /// </summary>
        /// <param name="This">GeoCover to Xor to</param>
        /// <param name="That">GeoCover to Xor</param>
        /// <returns>GeoCover with coordinates Xored</returns>
        public static GeoCover operator ^(GeoCover This, GeoCover That)
        {
            return GeoCover.Xor(This, That);
        }
        /// <summary>
        /// Overloaded binary operator ^
        /// Xor GeoRect by a coverage
        /// </summary>
        /// <param name="This">GeoCover to Xor from</param>
        /// <param name="That">GeoRect to Xor</param>
        /// <returns>GeoCover with coordinates Xored</returns>
        public static GeoCover operator ^(GeoCover This, GeoRect That)
        {
            return GeoCover.Xor(This, ref That);
        }
        /// <summary>
        /// Overloaded binary operator ^
        /// Xor a GeoCover by GeoRect
        /// </summary>
        /// <param name="This">GeoRect to Xor from</param>
        /// <param name="That">GeoCover to Xor</param>
        /// <returns>GeoCover with coordinates Xored</returns>
        public static GeoCover operator ^(GeoRect This, GeoCover That)
        {
            return GeoCover.Xor(ref This, That);
        }

        /// <summary>
        /// Not
        /// </summary>
        /// <param name="gcv">GeoCover to complement</param>
        /// <returns>Complemented GeoCover</returns>
        public static GeoCover Not(GeoCover gcv)
        {
            IntPtr pFrst = IntPtr.Zero;
            // The complement is written into a new list, so gcv is left unchanged.
            GeoCover__not(ref gcv.pFrst, ref pFrst);
            return new GeoCover(pFrst);
        }
        /// <summary>
        /// Overloaded unary operator ~ (complement)
        /// </summary>
        /// <param name="gcv">GeoCover to complement</param>
        /// <returns>Complemented GeoCover</returns>
        public static GeoCover operator ~(GeoCover gcv)
        {
            return GeoCover.Not(gcv);
        }
        /// <summary>
        /// A unary operator to convert a coverage to boolean value that indicates 
        /// if this coverage is "true", e.g. not empty
        /// </summary>
        /// <param name="This">GeoCover to convert to a bool</param>
        /// <returns>Boolean "truthness" of the coverage</returns>
        public static implicit operator bool(GeoCover This)
        {
            // The bool conversion and true/false operators test only for a non-null list pointer,
            // so an empty cover is false; a null GeoCover reference throws.
            return This.pFrst != IntPtr.Zero;
        }
        /// <summary>
        /// Complementary to the unary operator bool this operator indicates if this coverage is "true"
        /// </summary>
        /// <param name="This">The coverage to check</param>
        /// <returns>Boolean "truthness" of the coverage</returns>
        public static bool operator true(GeoCover This)
        {
            return This.pFrst != IntPtr.Zero;
        }
        /// <summary>
        /// Complementary to the unary operator bool this operator indicates if this coverage is "false"
        /// </summary>
        /// <param name="This">The coverage to check</param>
        /// <returns>Boolean "falseness" of the coverage</returns>
        public static bool operator false(GeoCover This)
        {
            return This.pFrst == IntPtr.Zero;
        }
        #endregion // Logical Operations

        #region Binary predicates
        /// <summary>
        /// Evaluate if this coverage is completely inside the given GeoRect
        /// </summary>
        /// <param name="that">GeoRect to check this coverage in</param>
        /// <returns>True if this coverage is completely inside the given GeoRect</returns>
        public bool ContainedIn(GeoRect that)
        {
            {
                return 0 != include__GeoCover_GeoRect(ref this.pFrst, ref that);
            }
        }
        /// <summary>
        /// Evaluate if this coverage is completely inside the given GeoRect
        /// </summary>
        /// <param name="This">This GeoCover</param>
        /// <param name="That">GeoRect to check this coverage in</param>
        /// <returns>True if this coverage is completely inside the given GeoRect</returns>
        public static bool operator <= (GeoCover This, GeoRect That)
        {
            return This.ContainedIn(That);
        }
        /// <summary>
        /// Evaluate if the given GeoRect is completely inside this coverage
        /// </summary>
        /// <param name="This">This GeoCover</param>
        /// <param name="That">GeoRect to check in this coverage</param>
        /// <returns>True if the given GeoRect is completely inside this coverage</returns>
        public static bool operator >= (GeoCover This, GeoRect That)
        {
            // The reversed test uses GeoRect.ContainedIn with this cover, so it is decided by
            // GeoRect's own code.
            return That.ContainedIn(This);
        }

        /// <summary>
        /// Evaluate if this coverage is completely inside the given GeoCover
        /// </summary>
        /// <param name="that">GeoCover to check this coverage in</param>
        /// <returns>True if this coverage is completely inside the given GeoCover</returns>
        public bool ContainedIn(GeoCover that)
        {
            {
                return 0 != include__GeoCover_GeoCover(ref this.pFrst, ref that.pFrst);
            }
        }
        /// <summary>
        /// Evaluate if this coverage is completely inside the given GeoCover
        /// </summary>
        /// <param name="This">This GeoCover</param>
        /// <param name="That">GeoCover to check this coverage in</param>
        /// <returns>True if this coverage is completely inside the given GeoCover</returns>
        public static bool operator <=(GeoCover This, GeoCover That)
        {
            return This.ContainedIn(That);
        }
        /// <summary>
        /// Evaluate if the given GeoCover is completely inside this coverage
        /// </summary>
        /// <param name="This">This GeoCover</param>
        /// <param name="That">GeoCover to check in this coverage</param>
        /// <returns>True if the given GeoCover is completely inside this coverage</returns>
        public static bool operator >=(GeoCover This, GeoCover That)
        {
            // A >= B is worked out as B contained in A, by swapping the operands.
            return That.ContainedIn(This);
        }

        /// <summary>
        /// Evaluate if there's an intersection area between this and given coverage
        /// </summary>
        /// <param name="that">GeoCover to check this coverage with</param>
        /// <returns>True if this GeoCover crosses the given GeoCover</returns>
        public bool CrossedWith(GeoCover that)
        {
            return 0 != cross__GeoCover_GeoCover(ref pFrst, ref that.pFrst);
        }
        /// <summary>
        /// Evaluate if there's an intersection area between this and given coverage
        /// </summary>
        /// <param name="This">This GeoCover</param>
        /// <param name="That">GeoCover to check this coverage with</param>
        /// <returns>True if this GeoCover crosses the given GeoCover</returns>
        public static bool operator &(GeoCover This, GeoCover That)
        {
            // This & returns bool, an overlap test, not an intersection cover; the intersection is
            // given by *.
            return This.CrossedWith(That);
        }
        /// <summary>
        /// Evaluate if there's an intersection area between this and given GeoRect
        /// </summary>
        /// <param name="that">GeoRect to check this coverage in</param>
        /// <returns>True if this GeoCover crosses the GeoRect</returns>
        public bool CrossedWith(ref GeoRect that)
        {
            {
                return 0 != cross__GeoCover_GeoRect(ref pFrst, ref that);
            }
        }
        /// <summary>
        /// Evaluate if there's an intersection area between this and given GeoRect
        /// </summary>
        /// <param name="This">This GeoCover</param>
        /// <param name="That">GeoRect to check this coverage with</param>
        /// <returns>True if this GeoCover crosses the GeoRect</returns>
        public static bool operator &(GeoCover This, GeoRect That)
        {
            return This.CrossedWith(ref That);
        }
        /// <summary>
        /// Evaluate if there's an intersection area between this coverage and given GeoRect
        /// </summary>
        /// <param name="This">GeoRect to check this coverage in</param>
        /// <param name="That">This GeoCover</param>
        /// <returns>True if this GeoCover crosses the GeoRect</returns>
        public static bool operator &(GeoRect This, GeoCover That)
        {
            return That.CrossedWith(ref This);
        }
        #endregion // Binary predicates

        #region Compime methods
        /// <summary>
        /// Set complete coverage - covering the whole IGeo surface!
        /// </summary>
        public static GeoCover AllTheWorld
        {
            get
            {
                IntPtr pFrst = IntPtr.Zero;
                // Each read of this property builds a new list in native code and a new owning
                // GeoCover, so every result should be disposed.
                GeoCover__AllTheWorld(ref pFrst);
                return new GeoCover(pFrst);
            }
        }
        /// <summary>
        /// Calculate the simplest GeoRect of this coverage
        /// </summary>
        /// <param name="grc">Resulting GeoRect</param>
        /// <returns>Content kind of this coverage</returns>
        public GCV_CONTENT ToGeoRect(out GeoRect grc)
        {
            // The native integer result is cast straight to the flags enum, where 0 means error
            // and the rest can be combined bit flags.
            return (GCV_CONTENT)GeoCover__calc_GeoRect(ref pFrst, out grc);
        }
        #endregion // Complex methods

        #region Memory
        /// <summary>
        /// Calculate count of GeoRects inside this GeoCover
        /// </summary>
        public unsafe int cGeoRects
        {
            get
            {
                int c = 0;
                // The count walks the native singly linked list node by node through pNext, so it
                // costs one step per rectangle, and a zero pFrst gives 0.
                LGeoRect* pCurr = (LGeoRect*)pFrst.ToPointer();
                while (null != pCurr)
                {
                    ++c;
                    pCurr = pCurr->pNext;
                }
                return c;
            }
        }

        /// <summary>
        /// Prepare to calculate the number of bytes by this GeoCover
        /// </summary>
        internal int calculate_allocated_size()
        {
            // The byte figure is the node count times the managed size of one LGeoRect; with 3
            // rectangles and a node of 4 + s bytes on a 32-bit process (pointer plus GeoRect of s
            // bytes, Pack 4) it reports 3 * (4 + s).
            return this.cGeoRects * Marshal.SizeOf(typeof(LGeoRect));
        }

        /// <summary>
        /// Operation to perform some memory pressure
        /// </summary>
        internal void AddMemoryPressure()
        {
            // An empty cover owns no nodes, so nothing is reported to the garbage collector for
            // it.
            if (pFrst != IntPtr.Zero)
            {
                int cb = this.calculate_allocated_size();
                if (cb > 0)
                    GC.AddMemoryPressure((long)cb);
            }
        }

        /// <summary>
        /// Operation to remove memory pressure
        /// </summary>
        internal void RemoveMemoryPressure()
        {
            // This must be called while pFrst still holds the same list that AddMemoryPressure
            // measured, or the amounts removed and added will not match.
            if (pFrst != IntPtr.Zero)
            {
                int cb = this.calculate_allocated_size();
                if (cb > 0)
                    GC.RemoveMemoryPressure((long)cb);
            }
        }
        #endregion // Other

        #region GeoCover Enumerator
        /// <summary>
        /// Special structure to iterate GeoCover simplified -
        /// ready to work in background thread as long as treats only unsafe list of unmanaged memory
        /// So it's unsafe in two senses:
        /// 1) at common memory model,
        /// 2) in the sense of multithread model, in terms of iterations and modifications
        /// </summary>
        public struct iterator : IDisposable, IEnumerator<GeoRect>
        {
            GeoCover m_gcv;
            /// <summary>
            /// A list pointer of -1 marks "not started", so the first call to next or MoveNext
            /// reads the head of the list, and a GeoCover changed after the iterator was made is
            /// still walked from its head of that moment.
            /// </summary>
            private unsafe static readonly LGeoRect* Minus1 = (LGeoRect*)(-1);
            private unsafe LGeoRect* pCurr;
            /// <summary>
            /// Simple caller class constructor
            /// </summary>
            public unsafe iterator(GeoCover gcv)
            {
                m_gcv = gcv;
                pCurr = Minus1;
            }
            /// <summary>
            /// If you revisiting list, reset it to the first one
            /// </summary>
            public unsafe void reset()
            {
                pCurr = Minus1;
            }
            /// <summary>
            /// Get next GeoRect in the list
            /// </summary>
            public unsafe bool next(out GeoRect grc)
            {
                // Fetching the head lazily lets an iterator made over an empty cover (pFrst zero)
                // fall straight to the null check and report the end at once.
                if (Minus1 == pCurr)
                {
                    pCurr = (LGeoRect*)this.m_gcv.pFrst.ToPointer();
                }
                if (null == pCurr)
                {
                    // At the end of the list grc is still set, because an out parameter must be
                    // assigned; callers should test the return value, not grc.
                    grc = GeoRect.Invalid;
                    return false;
                }
                // The rectangle is copied out before moving on, so after the last node pCurr
                // becomes null and the next call returns false.
                grc = pCurr->GR;
                pCurr = pCurr->pNext;
                return true;
            }

            #region IEnumerator<GeoRect>
            #region IEnumerator<GeoCover>
            /// <summary>
            /// Current GeoRect of the iteration
            /// </summary>
            public unsafe GeoRect Current
            {
                get
                {
                    // Before the first MoveNext and after the end, Current gives GeoRect.Invalid
                    // instead of reading through a null or -1 pointer.
                    if (null == pCurr || Minus1 == pCurr)
                    {
                        return GeoRect.Invalid;
                    }
                    return pCurr->GR;
                }
            }
            #endregion // IEnumerator<GeoCover>

            #region IEnumerator
            /// <summary>
            /// Current GeoRect of the iteration as object
            /// </summary>
            unsafe object System.Collections.IEnumerator.Current
            {
                get
                {
                    if (null == pCurr || Minus1 == pCurr)
                    {
                        return GeoRect.Invalid as object;
                    }
                    return pCurr->GR as object;
                }
            }
            /// <summary>
            /// IEnumerator::MoveNext asks iterator to go to the next GeoRect in GeoCover
            /// </summary>
            /// <returns>True is the next GeoRect was successfully got,
            /// or false if the end of the list was reached</returns>
            public unsafe bool MoveNext()
            {
                // Unlike next, MoveNext leaves pCurr on the node it reports, so Current reads that
                // same node until the following MoveNext.
                if (Minus1 == pCurr)
                {
                    pCurr = (LGeoRect*)this.m_gcv.pFrst.ToPointer();
                }
                else if (null != pCurr)
                {
                    // Once pCurr is null it stays null, so repeated MoveNext calls after the end
                    // keep returning false without touching memory.
                    pCurr = pCurr->pNext;
                }
                return null != pCurr;
            }
            #endregion // IEnumerator

            #region IDisposable
            /// <summary>
            /// IEnumerator::Reset asks iterator to go to the first GcRect in GeoCover
            /// </summary>
            public void Reset()
            {
                reset();
            }
            /// <summary>
            /// Unbind this iterator from GeoCover
            /// </summary>
            public void Dispose()
            {
                // Only the reference to the cover is dropped; pCurr keeps its value, and a
                // MoveNext after Dispose from the not-started state would dereference the null
                // m_gcv.
                m_gcv = null;
            }
            #endregion // IDisposable
            #endregion // IEnumerator<GeoRect>
        } // struct iterator
        #endregion // iterator inner struct

        #region IEnumerator<GeoRect>
        /// <summary>
        /// IEnumerator
        /// </summary>
        /// <returns>All in one: IEnumerator + IEnumerator<iterator>, or iterator actually</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new iterator(this);
        }
        /// <summary>
        /// IEnumerator<GeoCover>::GetEnumerator
        /// </summary>
        /// <returns>Generic IEnumerator, in our case iterator of the main GeoCover</returns>
        public IEnumerator<GeoRect> GetEnumerator()
        {
            return new iterator(this);
        }
        #endregion // IEnumerator<GeoRect>

        #region Marshalers
        /// <summary>
        /// Custom Marshaler to use in managed source code to pass GeoCover as ByValClass
        /// </summary>
        public class Marshaler : ICustomMarshaler
        {
            #region Data
            /// <summary>
            /// The lazy singleton is not locked, so two threads can each build an instance; either
            /// one works, as the marshaler keeps no state of its own.
            /// </summary>
            static public Marshaler marshaler;
            #endregion // Data

            #region Construction
            /// <summary>
            /// Enclosed constructor
            /// </summary>
            private Marshaler() { }
            /// <summary>
            /// GetInstance
            /// </summary>
            public static ICustomMarshaler GetInstance(String cookie)
            {
                if (null == marshaler)
                {
                    marshaler = new Marshaler();
                }
                return marshaler;
            }
            #endregion // Construction

            #region ICustomMarshaler
            /// <summary>
            /// ICustomMarshaler::MarshalNativeToManaged
            /// </summary>
            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                // Native data coming back is wrapped as an owning cover, so the managed side takes
                // charge of freeing that list.
                GeoCover gcv = new GeoCover(pNativeData);
                ThreadSafePinner.FakePin();
                return gcv;
            }
            /// <summary>
            /// ICustomMarshaler::CleanUpNativeData
            /// </summary>
            public void CleanUpNativeData(IntPtr pNativeData)
            {
                ThreadSafePinner.Unpin();
            }
            /// <summary>
            /// ICustomMarshaler::MarshalManagedToNative
            /// </summary>
            public IntPtr MarshalManagedToNative(Object ManagedObj)
            {
                GeoCover gcv = (GeoCover)ManagedObj;
                // The pin made here is undone in CleanUpManagedData, so each marshal to native
                // must be matched by one cleanup.
                IntPtr pgcv = ThreadSafePinner.Pin(gcv, true);
                return pgcv;
            }
            /// <summary>
            /// ICustomMarshaler::CleanUpManagedData
            /// </summary>
            public void CleanUpManagedData(Object ManagedObj)
            {
                ThreadSafePinner.Unpin();
            }
            /// <summary>
            /// ICustomMarshaler::GetNativeDataSize
            /// </summary>
            public int GetNativeDataSize()
            {
                // -1 tells the marshaler the native size is not fixed, since the list length
                // varies.
                return -1; // returns -1 since the size of the array changes
            }
            #endregion // ICustomMarshaler
        } // class Marshaler

        /// <summary>
        /// Special marshaler for GeoCover to use in in-out
        /// </summary>
        public class MarshalerNonFinalized : ICustomMarshaler
        {
            static public MarshalerNonFinalized marshaler;

            private MarshalerNonFinalized() { }
            public static ICustomMarshaler GetInstance(String cookie)
            {
                if (null == marshaler)
                {
                    marshaler = new MarshalerNonFinalized();
                }
                return marshaler;
            }

            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                // In-out results are wrapped as non-disposable, so the native side keeps ownership
                // and this wrapper never frees them.
                GeoCover gcv = new GeoCover(pNativeData, true);
                return gcv;
            }

            public void CleanUpNativeData(IntPtr pNativeData) { }

            public IntPtr MarshalManagedToNative(Object ManagedObj)
            {
                // A zero pointer is passed in, so nothing managed goes to native through this
                // marshaler.
                return IntPtr.Zero; // nothing to do here as it's in-out parameter
            }

            public void CleanUpManagedData(Object ManagedObj) { }

            public int GetNativeDataSize()
            {
                return -1; // returns -1 since the size of the array changes
            }
        } // class MarshalerNonFinalized - GeoCover variant
        #endregion // Marshalers

        #region Euxillary data structures
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct LGeoRect
        {
            /// <summary>
            /// The field order and Pack 4 must match the native node, next pointer first then the
            /// rectangle, because the iterator and cGeoRects read these nodes directly.
            /// </summary>
            public unsafe LGeoRect* pNext;
            public GeoRect GR;
        } // struct LGeoRect

        /// <summary>
        /// GeoCover content
        /// </summary>
        [Flags,Serializable()]
        public enum GCV_CONTENT { GCV_ERROR = 0, GCV_EMPTY = 1, GCV_SIMPLE = 2, GCV_COMPACT = 4, GCV_COMPLEX = 8, GCV_OVERLAP = 16 }

        /// <summary>
        /// GeoRect roundation instructions
        /// GRND_TRUNC - trunc anyway - hence the result will be not less in arae than GeoRect
        /// GRND_ZOOM - try to be closer to the rounded by observation paint rectangle
        /// GRND_EXPAND - expand anyway - hence the result will be not narrower than the GeoRect
        /// </summary>
        [Serializable()]
        public enum EGeoRectRoundation { GRND_TRUNC = 0, GRND_ZOOM = 1, GRND_EXPAND = 2 }
        #endregion // Euxillary data structures
    } // class GeoCover
} // namespace LorveDex.GeoTypes
