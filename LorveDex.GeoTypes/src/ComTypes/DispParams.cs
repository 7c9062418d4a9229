using System;
using System.Runtime.InteropServices;

namespace LorveDex.ComTypes
{
    /// <summary>
    /// Arguments of a call to the chart engine, passed to it as a COM DISPPARAMS (positional
    /// arguments only) through the nested Marshaler.
    /// </summary>
    public class DispParams
    {
        private object[] m_aArgs;

        public DispParams(params object[] aArgs)
        {
            m_aArgs = aArgs ?? new object[0];
        }

        /// <summary>
        /// Custom marshaler building a native DISPPARAMS with its VARIANT array (last argument
        /// first, as IDispatch::Invoke expects) and freeing both after the call.
        /// </summary>
        public class Marshaler : ICustomMarshaler
        {
            private static Marshaler marshaler;
            private static readonly int m_cbVariant = IntPtr.Size == 8 ? 24 : 16;
            private Marshaler()
            {
            }

            public static ICustomMarshaler GetInstance(string cookie)
            {
                if (marshaler == null)
                    marshaler = new Marshaler();
                return marshaler;
            }

            public IntPtr MarshalManagedToNative(object ManagedObj)
            {
                DispParams dp = (DispParams)ManagedObj;
                if (dp == null)
                    return IntPtr.Zero;
                System.Runtime.InteropServices.ComTypes.DISPPARAMS native = new System.Runtime.InteropServices.ComTypes.DISPPARAMS();
                native.cArgs = dp.m_aArgs.Length;
                if (native.cArgs > 0)
                {
                    native.rgvarg = Marshal.AllocCoTaskMem(native.cArgs * m_cbVariant);
                    for (int i = 0; i < native.cArgs; i++)
                        Marshal.GetNativeVariantForObject(dp.m_aArgs[native.cArgs - 1 - i], new IntPtr(native.rgvarg.ToInt64() + i * m_cbVariant));
                }
                IntPtr p = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(System.Runtime.InteropServices.ComTypes.DISPPARAMS)));
                Marshal.StructureToPtr(native, p, false);
                return p;
            }

            /// <summary>
            /// DispParams go to the engine only ([In]); nothing comes back.
            /// </summary>
            public object MarshalNativeToManaged(IntPtr pNativeData)
            {
                return null;
            }

            public void CleanUpNativeData(IntPtr pNativeData)
            {
                if (pNativeData == IntPtr.Zero)
                    return;
                System.Runtime.InteropServices.ComTypes.DISPPARAMS native = (System.Runtime.InteropServices.ComTypes.DISPPARAMS)Marshal.PtrToStructure(pNativeData, typeof(System.Runtime.InteropServices.ComTypes.DISPPARAMS));
                if (native.rgvarg != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(native.rgvarg);
                Marshal.FreeCoTaskMem(pNativeData);
            }

            public void CleanUpManagedData(object ManagedObj)
            {
            }

            public int GetNativeDataSize()
            {
                return -1;
            }
        }
    }
}
