using System;
using System.Runtime.InteropServices;
using LorveDex.GeoDatabase;

namespace LorveDex.Utils
{
    /// <summary>
    /// Reads the names of object classes, attributes and attribute values from a database's
    /// dictionary; a code the dictionary doesn't know throws its error.
    /// </summary>
    public class CGeoDatabaseDictionary
    {
        private IGeoDatabaseDictionary m_pIGeoDatabaseDictionary;

        public CGeoDatabaseDictionary(IGeoDatabaseDictionary pIGeoDatabaseDictionary)
        {
            m_pIGeoDatabaseDictionary = pIGeoDatabaseDictionary;
        }

        //---------------------------------------------------------------------------
        public string GetClassName(int ClassCode)
        {
            IGeoDatabaseDictionary dic = m_pIGeoDatabaseDictionary;
            return ReadString(dic.GetClassNameLength(ClassCode),
                delegate(int cbBuffer, IntPtr pBuffer) { dic.GetClassName(ClassCode, cbBuffer, pBuffer); });
        }
        //---------------------------------------------------------------------------
        public string GetAttributeName(int AttrCode)
        {
            IGeoDatabaseDictionary dic = m_pIGeoDatabaseDictionary;
            return ReadString(dic.GetAttributeNameLength(AttrCode),
                delegate(int cbBuffer, IntPtr pBuffer) { dic.GetAttributeName(AttrCode, cbBuffer, pBuffer); });
        }
        //---------------------------------------------------------------------------
        public string GetAttributeValueName(int AttrCode, int AttrValue)
        {
            IGeoDatabaseDictionary dic = m_pIGeoDatabaseDictionary;
            return ReadString(dic.GetAttributeValueNameLength(AttrCode, AttrValue),
                delegate(int cbBuffer, IntPtr pBuffer) { dic.GetAttributeValueName(AttrCode, AttrValue, cbBuffer, pBuffer); });
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// nLen is the length without the terminator; the dictionary writes an ANSI string into a
        /// native buffer one byte longer.
        /// </summary>
        private static string ReadString(int nLen, Action<int, IntPtr> read)
        {
            IntPtr p = Marshal.AllocHGlobal(nLen + 1);
            try
            {
                read(nLen + 1, p);
                return Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
        //---------------------------------------------------------------------------
    }
}
