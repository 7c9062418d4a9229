using System;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;

namespace LorveDex.SafeNav
{
    /// <summary>
    /// A sector around the position where danger was found: from bearing dFrom clockwise to
    /// bearing dTo, in degrees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Sector
    {
        public double dFrom;
        public double dTo;

        /// <summary>
        /// Returns the engine's SAFEARRAY of sector records as a Sector[] and destroys the array.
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

            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                if (pNativeData == IntPtr.Zero)
                    return new Sector[0];
                SAFEARRAY sa = (SAFEARRAY)Marshal.PtrToStructure(pNativeData, typeof(SAFEARRAY));
                Sector[] aSectors = new Sector[sa.rgsabound.cElements];
                int cbSector = Marshal.SizeOf(typeof(Sector));
                for (int i = 0; i < aSectors.Length; i++)
                    aSectors[i] = (Sector)Marshal.PtrToStructure(new IntPtr(sa.pvData.ToInt64() + i * cbSector), typeof(Sector));
                return aSectors;
            }

            /// <summary>
            /// Sectors only come back from the engine; nothing is passed to it.
            /// </summary>
            public IntPtr MarshalManagedToNative(object ManagedObj)
            {
                return IntPtr.Zero;
            }

            public void CleanUpNativeData(IntPtr pNativeData)
            {
                if (pNativeData != IntPtr.Zero)
                    SafeArrayDestroy(pNativeData);
            }

            public void CleanUpManagedData(object ManagedObj)
            {
            }

            public int GetNativeDataSize()
            {
                return -1;
            }

            [DllImport("oleaut32.dll")]
            private static extern int SafeArrayDestroy(IntPtr psa);
        }
    }

    /// <summary>
    /// One chart object that the anti-grounding check found dangerous.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDangerObject
    {
    }
}
