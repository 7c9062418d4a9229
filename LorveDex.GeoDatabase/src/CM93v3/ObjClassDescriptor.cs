/*
 * Builds descriptors of object classes and attribute classes from a geodatabase dictionary
 * interface. Each getDictionary or getDescriptors call asks the dictionary for a count, fetches
 * that many codes, and then loads one descriptor per code. It casts the dictionary to
 * IGeoDatabaseDictionary2 once and passes the result to every load. AttClassDescriptor.load
 * gathers flags, acronym, name and type. When the extended interface is available, it also gathers
 * range, format and named values, all through one unmanaged buffer that grows on demand and is
 * freed at the end. IntEqualityComparer supplies plain integer keying for the resulting
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace LorveDex.GeoDatabase.CM93v3
{
	/// <summary>
	/// Compares ints by value and uses the value itself as the hash code.
	/// </summary>
	sealed class IntEqualityComparer: System.Collections.Generic.IEqualityComparer<int>
	{
		private static IntEqualityComparer s_equalityComparer;
		public static System.Collections.Generic.IEqualityComparer<int> Default
		{
			get
			{
				// The single shared instance is created on first access; it holds no state, so
				// every instance behaves the same.
				if(s_equalityComparer == null)
				{
					s_equalityComparer = new IntEqualityComparer();
				}
				return s_equalityComparer;
			}
		}

		private IntEqualityComparer(){}


		#region IEqualityComparer<int> Members

		public bool Equals(int x, int y)
		{
			return x == y;
		}

		public int GetHashCode(int obj)
		{
			return obj;
		}
		#endregion
	}

	public partial struct ObjClassDescriptor
	{
		public int 					m_code;
		public ObjectClassFlags		m_flags;
		public string 				m_acro;
		public string 				m_name;
		public int[]				m_aAttClasses;
		public int					m_descriptorAttClassCode;
		public int					m_priority;
		public void load(IGeoDatabaseDictionary dic, int code)
		{
			// Passes null for the extended dictionary.
			load(dic, code, null);
		}
		public static IDictionary<int, ObjClassDescriptor> getDictionary(IGeoDatabaseDictionary dic)
		{
			int num = dic.GetClassesNum();
			if (num <= 0) 
			{
				return new Dictionary<int, ObjClassDescriptor>(IntEqualityComparer.Default);
			}

			int[] codes = new int[num];
			// The dictionary reports how many codes it actually wrote through num, and that count
			// then sizes the result and bounds the loop.
			dic.GetClassCodes(num, codes, out num);

			Dictionary<int, ObjClassDescriptor> dictionary = 
				new Dictionary<int, ObjClassDescriptor>(num, IntEqualityComparer.Default);
			// Null when the dictionary does not implement IGeoDatabaseDictionary2.
			IGeoDatabaseDictionary2 dic2 = dic as IGeoDatabaseDictionary2;
			for (int i = 0; i < num; i++)
			{
				ObjClassDescriptor descriptor = new ObjClassDescriptor();
				descriptor.load(dic, codes[i], dic2);
				// The indexer is used rather than Add, so a duplicate code overwrites the earlier
				// entry instead of throwing.
				dictionary[codes[i]] = descriptor;
			}
			return dictionary;
		}
		public static ObjClassDescriptor[] getDescriptors(IGeoDatabaseDictionary dic)
		{
			int num = dic.GetClassesNum();
			if (num <= 0) 
			{
				return new ObjClassDescriptor[]{};
			}

			int[] codes = new int[num];
			dic.GetClassCodes(num, codes, out num);

			ObjClassDescriptor[] descriptors = new ObjClassDescriptor[num];
			IGeoDatabaseDictionary2 dic2 = dic as IGeoDatabaseDictionary2;
			for (int i = 0; i < num; i++)
				descriptors[i].load(dic, codes[i], dic2);
			return descriptors;
		}
	}
	public struct AttClassDescriptor
	{
		public int 							m_code;
		public AttributeFlags  				m_flags;
		public string 						m_acro;
		public string 						m_name;
		public System.Runtime.InteropServices.VarEnum	m_type;
		public string[]						m_valueNames;
		public double 						m_minValue;
		public double 						m_maxValue;
		public string 						m_format;

		//! Load class description from database dictionary
		public void load(IGeoDatabaseDictionary dic, int code)
		{
			load(dic, code, null);
		}
		/// <summary>
		/// Fills every field for one attribute code. When dic2 is null, the extended interface is
		/// looked up from dic.
		/// </summary>
		public void load(IGeoDatabaseDictionary dic, int code, IGeoDatabaseDictionary2 dic2)
		{
			IntPtr p = new IntPtr();
			try
			{
				// Resets all fields so that nothing from an earlier load of this struct survives.
				this = new AttClassDescriptor();
				m_code = code;
				m_flags = (AttributeFlags)dic.GetAttributeFlags(code);
				// The buffer starts at 256 bytes and is reallocated only when a string plus its
				// terminator needs more; for example, an acronym of length 300 grows it to 301
				// bytes.
				int nBufferSize = 256, nLen;
				p = Marshal.AllocHGlobal((int)nBufferSize);
				nLen = dic.GetAttributeAcronymLength(code);
				if(nLen + 1 > nBufferSize)
				{
					nBufferSize = nLen + 1;
					p = Marshal.ReAllocHGlobal(p, new IntPtr(nBufferSize));
				}
				IntPtr pStr = p;
				// The length passed is nLen + 1, which leaves room for the terminating zero.
				dic.AttributeCode2Acronym(code, nLen + 1, (IntPtr)pStr);
				m_acro = Marshal.PtrToStringAnsi(pStr);
				nLen = dic.GetAttributeNameLength(code);
				if(nLen + 1 > nBufferSize)
				{
					nBufferSize = nLen + 1;
					p = Marshal.ReAllocHGlobal(p, new IntPtr(nBufferSize));
				}
				pStr = p;
				dic.GetAttributeName(code, nLen + 1, (IntPtr)pStr);
				m_name = Marshal.PtrToStringAnsi(pStr);
				m_type = dic.GetAttributeType(code);
				if(dic2 == null)
					dic2 = dic as IGeoDatabaseDictionary2;
				if(dic2 != null)
				{
					m_minValue = (double)dic2.get_AttributeProperty(code, (int)IGeoDatabaseDictionary2.enAttrPropertyType.APT_MINVALUE);
					m_maxValue = (double)dic2.get_AttributeProperty(code, (int)IGeoDatabaseDictionary2.enAttrPropertyType.APT_MAXVALUE);
					m_format = (string)dic2.get_AttributeProperty(code, (int)IGeoDatabaseDictionary2.enAttrPropertyType.APT_FORMAT);
					try
					{
						ushort[] aValsToName = null;
						// Named values are requested only for VT_UI2 types, with or without the
						// VT_ARRAY bit.
						if((m_type & ~VarEnum.VT_ARRAY) == VarEnum.VT_UI2)
							aValsToName = (ushort[])dic2.get_AttributeProperty(code, (int)IGeoDatabaseDictionary2.enAttrPropertyType.APT_NAMED_VALUES);
						if(aValsToName != null && aValsToName.Length > 0)
						{
							// The table is sized by the last listed value plus one, and the loop
							// assumes the values are ascending. For example, [1,3,4] gives five
							// slots: indexes 1, 3 and 4 get names, while 0 and 2 get "".
							m_valueNames = new string[aValsToName[aValsToName.Length - 1] + 1];
							for(int i = 0, n = 0; i < m_valueNames.Length; i++)
							{
								if(i == aValsToName[n])
								{
									n++;
									nLen = dic.GetAttributeValueNameLength(code, i);
									if(nLen + 1 > nBufferSize)
									{
										nBufferSize = nLen + 1;
										p = Marshal.ReAllocHGlobal(p, new IntPtr(nBufferSize));
									}
									pStr = p;
									dic.GetAttributeValueName(code, i, nLen + 1, pStr);
									m_valueNames[i] = Marshal.PtrToStringAnsi(pStr);
								}
								else
								{
									m_valueNames[i] = "";
								}
							}
						}
						else
						{
							m_valueNames = new string[]{};
							// Returning here skips the range override below, so min and max keep
							// the property values; the finally block still frees the buffer.
							return;
						}
					}
					catch(Exception)
					{
						// Any failure while reading named values leaves an empty table, and
						// execution falls through to the range override.
						m_valueNames = new string[]{};
					}
					// When a named-value table was built, or its reading failed, the range becomes
					// 1..count and replaces the property values; five names give 1..5, and a
					// failure gives 1..0.
					m_minValue = 1;
					m_maxValue = m_valueNames.Length;
				}
			}
			finally
			{
				// p stays zero only if AllocHGlobal never ran; otherwise the latest (possibly
				// reallocated) block is freed.
				if(p != new IntPtr())
					Marshal.FreeHGlobal(p);
			}
		}
		/// <summary>
		/// Same count, codes and load sequence as the object-class version, keyed by attribute
		/// code.
		/// </summary>
		public static IDictionary<int, AttClassDescriptor> getDictionary(IGeoDatabaseDictionary dic)
		{
			int num = dic.GetAttributesNum();
			if (num <= 0) 
			{
				return new Dictionary<int, AttClassDescriptor>(IntEqualityComparer.Default);
			}

			int[] codes = new int[num];
			dic.GetAttributesCodes(num, codes, out num);

			Dictionary<int, AttClassDescriptor> dictionary 
				= new Dictionary<int, AttClassDescriptor>(num, IntEqualityComparer.Default);
			IGeoDatabaseDictionary2 dic2 = dic as IGeoDatabaseDictionary2;
			for (int i = 0; i < num; i++)
			{
				AttClassDescriptor descriptor = new AttClassDescriptor();
				descriptor.load(dic, codes[i], dic2);
				dictionary[codes[i]] = descriptor;
			}
			return dictionary;
		}
		public static AttClassDescriptor[] getDescriptors(IGeoDatabaseDictionary dic)
		{
			int num = dic.GetAttributesNum();
			if (num <= 0) 
			{
				return new AttClassDescriptor[]{};
			}

			int[] codes = new int[num];
			dic.GetAttributesCodes(num, codes, out num);

			AttClassDescriptor[] descriptors = new AttClassDescriptor[num];
			IGeoDatabaseDictionary2 dic2 = dic as IGeoDatabaseDictionary2;
			for (int i = 0; i < num; i++)
				descriptors[i].load(dic, codes[i], dic2);
			return descriptors;
		}
	};
}
