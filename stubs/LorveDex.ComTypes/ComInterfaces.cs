// Stand-in for the chart engine's COM types (LorveDex.ComTypes type library), which no package
// registry serves: only the types and fields the interop parts use.
using System;
using System.Runtime.InteropServices;

namespace LorveDex.ComTypes
{
    /// <summary>
    /// COM structured storage (IStorage), as the chart engine hands it out.
    /// </summary>
    [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
    }

    /// <summary>
    /// COM enumerator of GUIDs (IEnumGUID), as the chart engine's events pass it.
    /// </summary>
    [ComImport, Guid("0002E000-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumGUID
    {
    }

    /// <summary>
    /// COM result code.
    /// </summary>
    public enum HRESULT
    {
        S_OK = 0,
        S_FALSE = 1
    }
}
