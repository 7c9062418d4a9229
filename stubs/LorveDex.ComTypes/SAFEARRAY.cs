// Stand-in for the chart engine's COM types (LorveDex.ComTypes type library), which no package
// registry serves: only the types and fields the interop parts use.
using System;
using System.Runtime.InteropServices;

namespace LorveDex.ComTypes
{
    /// <summary>
    /// Bound of one dimension of a SAFEARRAY.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SAFEARRAYBOUND
    {
        public uint cElements;
        public int lLbound;
    }

    /// <summary>
    /// Header of a one-dimensional COM SAFEARRAY, read in place where the engine hands it over
    /// by reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SAFEARRAY
    {
        private const ushort FADF_HAVEVARTYPE = 0x0080;

        public ushort Dim;
        public ushort fFeatures;
        public uint cbElements;
        public uint cLocks;
        public IntPtr pvData;
        public SAFEARRAYBOUND rgsabound;

        /// <summary>
        /// The element type, which COM keeps in the four bytes before the header when
        /// FADF_HAVEVARTYPE is set; VT_EMPTY otherwise.
        /// </summary>
        public unsafe VarEnum Vartype
        {
            get
            {
                if ((fFeatures & FADF_HAVEVARTYPE) == 0)
                    return VarEnum.VT_EMPTY;
                fixed (SAFEARRAY* p = &this)
                {
                    return (VarEnum)(((int*)p)[-1]);
                }
            }
        }
    }
}
