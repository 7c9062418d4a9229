using System;
using System.Runtime.InteropServices;

namespace LorveDex.GeoDatabase.CM93v3
{
	public partial struct ObjClassDescriptor
	{
		/// <summary>
		/// Resets every field, then fills them from the dictionary; the descriptor attribute class
		/// and the priority come from dic2 (or dic queried for it) and stay 0 without it.
		/// </summary>
		public void load(IGeoDatabaseDictionary dic, int code, IGeoDatabaseDictionary2 dic2)
		{
			this = new ObjClassDescriptor();
			m_code = code;
			m_flags = (ObjectClassFlags)dic.GetClassFlags(code);
			int nAcroLen = dic.GetClassAcronymLength(code), nNameLen = dic.GetClassNameLength(code);
			// One buffer, sized for the longer string plus its terminator, serves both.
			IntPtr p = Marshal.AllocHGlobal(Math.Max(nAcroLen, nNameLen) + 1);
			try
			{
				dic.ClassCode2Acronym(code, nAcroLen + 1, p);
				m_acro = Marshal.PtrToStringAnsi(p);
				dic.GetClassName(code, nNameLen + 1, p);
				m_name = Marshal.PtrToStringAnsi(p);
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
			int num = dic.GetClassAttributesNum(code);
			m_aAttClasses = new int[Math.Max(num, 0)];
			if(num > 0)
			{
				// num is replaced by the count actually returned.
				dic.GetClassAttributesCodes(code, num, m_aAttClasses, out num);
				Array.Resize(ref m_aAttClasses, num);
			}
			if(dic2 == null)
				dic2 = dic as IGeoDatabaseDictionary2;
			if(dic2 != null)
			{
				m_descriptorAttClassCode = (int)dic2.get_ClassProperty(code, (int)IGeoDatabaseDictionary2.enClassPropertyType.CPT_DESCRIPTOR_ATTRIBUTE);
				m_priority = (int)dic2.get_ClassProperty(code, (int)IGeoDatabaseDictionary2.enClassPropertyType.CPT_PRIORITY);
			}
		}
	}
}
