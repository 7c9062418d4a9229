using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LorveDex
{
    /// <summary>
    /// Holds objects handed to native code by the custom marshalers for the length of one call.
    /// Each thread keeps its own stack of handles, so a marshaler's Pin and the cleanup's Unpin
    /// pair up on the thread that makes the call.
    /// </summary>
    public static class ThreadSafePinner
    {
        [ThreadStatic]
        private static Stack<GCHandle> m_handles;

        private static Stack<GCHandle> Handles
        {
            get
            {
                if (m_handles == null)
                    m_handles = new Stack<GCHandle>();
                return m_handles;
            }
        }

        /// <summary>
        /// With bAddress true the object (it must be blittable) is pinned and the address of its
        /// data is returned. Otherwise the object is only held alive and IntPtr.Zero is returned;
        /// the caller takes the address itself.
        /// </summary>
        public static IntPtr Pin(object obj, bool bAddress)
        {
            GCHandle h = GCHandle.Alloc(obj, bAddress ? GCHandleType.Pinned : GCHandleType.Normal);
            Handles.Push(h);
            return bAddress ? h.AddrOfPinnedObject() : IntPtr.Zero;
        }

        /// <summary>
        /// Stands for a pin where nothing was pinned, so the next Unpin has its pair.
        /// </summary>
        public static void FakePin()
        {
            Handles.Push(new GCHandle());
        }

        /// <summary>
        /// Releases the latest pin of this thread.
        /// </summary>
        public static void Unpin()
        {
            if (Handles.Count == 0)
                return;
            GCHandle h = Handles.Pop();
            if (h.IsAllocated)
                h.Free();
        }
    }
}
