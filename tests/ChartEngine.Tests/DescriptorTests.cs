/*
 * Checks that chart descriptors decode a dataset header and the object and attribute dictionaries
 * of a TestDatabase. Load puts a header byte array into a native SAFEARRAY and passes it to the
 * private static load of DataSetDescriptor through reflection. Header fills a buffer with distinct
 * values at fixed offsets so that each decoded field can be told apart. The tests then compare
 * fields, coverage and rejection cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using LorveDex.ComTypes;
using LorveDex.GeoDatabase.CM93v3;
using Xunit;

public class DescriptorTests
{
	/// <summary>
	/// This signature lets CreateDelegate bind the private static load method. The descriptor is
	/// passed by reference.
	/// </summary>
	delegate object LoadDescriptor(ref SAFEARRAY psa);

	/// <summary>
	/// Decodes a dataset header held in a native VT_I1 SAFEARRAY (with its VARTYPE before the
	/// header) through DataSetDescriptor's own entry point.
	/// </summary>
	static unsafe DataSetDescriptor Load(VarEnum vt, byte[] data)
	{
		// CreateDelegate throws if load is missing or its signature differs, so the tests fail at
		// this point rather than later.
		LoadDescriptor load = (LoadDescriptor)Delegate.CreateDelegate(typeof(LoadDescriptor),
			typeof(DataSetDescriptor).GetMethod("load", BindingFlags.NonPublic | BindingFlags.Static));
		// The block holds four bytes for the VARTYPE, followed by the SAFEARRAY itself. The
		// descriptor pointer is set four bytes in.
		IntPtr pBlock = Marshal.AllocHGlobal(4 + sizeof(SAFEARRAY));
		IntPtr pData = Marshal.AllocHGlobal(data.Length);
		try
		{
			Marshal.Copy(data, 0, pData, data.Length);
			Marshal.WriteInt32(pBlock, (int)vt);
			SAFEARRAY* psa = (SAFEARRAY*)(pBlock + 4);
			psa->Dim = 1;
			// 0x0080 is the SAFEARRAY feature flag meaning a VARTYPE is stored in the four bytes
			// just before the descriptor, which is why vt is written there.
			psa->fFeatures = 0x0080;
			psa->cbElements = 1;
			psa->cLocks = 0;
			psa->pvData = pData;
			psa->rgsabound.cElements = (uint)data.Length;
			psa->rgsabound.lLbound = 0;
			return (DataSetDescriptor)load(ref *psa);
		}
		finally
		{
			// Both native blocks are freed even if load throws.
			Marshal.FreeHGlobal(pData);
			Marshal.FreeHGlobal(pBlock);
		}
	}

	static byte[] Header(int cbLength)
	{
		// Each field gets its own value, so a decoder reading the wrong offset fails the equality
		// checks.
		byte[] ab = new byte[cbLength];
		Action<int, byte[]> put = (offset, bytes) => Array.Copy(bytes, 0, ab, offset, bytes.Length);
		put(0, BitConverter.GetBytes(100));
		put(4, BitConverter.GetBytes(200));
		put(8, BitConverter.GetBytes(300));
		put(12, BitConverter.GetBytes(400));
		put(16, BitConverter.GetBytes(50000));
		put(20, BitConverter.GetBytes(3));
		put(24, BitConverter.GetBytes((short)7));
		put(26, BitConverter.GetBytes((short)2));
		put(28, BitConverter.GetBytes(new DateTime(2008, 3, 1).Ticks));
		put(36, BitConverter.GetBytes(new DateTime(2007, 1, 15).Ticks));
		put(48, BitConverter.GetBytes(540));
		put(60, Encoding.ASCII.GetBytes("US5XX10M"));
		put(312, BitConverter.GetBytes(0x11));
		put(316, Encoding.ASCII.GetBytes("US5XX10M.000"));
		put(572, BitConverter.GetBytes(5));
		put(576, new Guid("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0").ToByteArray());
		return ab;
	}

	[Fact]
	public void DataSetHeaderIsDecodedWithItsCoverage()
	{
		// A full header of 592 bytes is followed by the coverage: a count of 3 points (4 bytes)
		// and then three pairs of ints (3 × 8 bytes), 620 bytes in all.
		byte[] ab = Header(592 + 4 + 3 * 8);
		int[] cov = { 3, 100, 200, 300, 200, 300, 400 };
		for (int i = 0; i < cov.Length; i++)
			Array.Copy(BitConverter.GetBytes(cov[i]), 0, ab, 592 + 4 * i, 4);

		DataSetDescriptor d = Load(VarEnum.VT_I1, ab);

		Assert.Equal(new double[] { 100, 200, 300, 400 }, new double[] { d.m_grcCover.SW.La, d.m_grcCover.SW.Fi, d.m_grcCover.NE.La, d.m_grcCover.NE.Fi });
		Assert.Equal(new uint[] { 50000, 3, 540, 0x11 }, new uint[] { d.m_ulScale, d.m_ulLevel, d.m_ulProducingAgency, d.m_ulFlags });
		Assert.Equal(7, d.m_usEditionNumber);
		Assert.Equal(2, d.m_usUpdateNumber);
		Assert.Equal(new DateTime(2008, 3, 1), d.m_ftUpdateTime);
		Assert.Equal(new DateTime(2007, 1, 15), d.m_ftIssueTime);
		Assert.Equal("US5XX10M", d.m_sSourceIdentificationCode);
		Assert.Equal("US5XX10M.000", d.m_sFileName);
		Assert.Equal(5, d.m_bIntendedUsage);
		Assert.Equal(new Guid("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0"), d.m_Guid);
		Assert.Single(d.m_COV.aPolygons);
		Assert.Equal(new double[] { 100, 200, 300, 200, 300, 400 },
			d.m_COV.aPolygons[0].SelectMany(p => new[] { p.La, p.Fi }).ToArray());
	}

	[Fact]
	public void OnlyAByteArrayOfAFullHeaderIsDecoded()
	{
		// A byte array with the other element type, or one a byte shorter than 592, decodes to
		// null.
		Assert.Null(Load(VarEnum.VT_UI1, Header(592)));
		byte[] abShort = Header(592);
		Array.Resize(ref abShort, 591);
		Assert.Null(Load(VarEnum.VT_I1, abShort));
		DataSetDescriptor d = Load(VarEnum.VT_I1, Header(592));
		Assert.Equal("US5XX10M.000", d.m_sFileName);
		// A header with no bytes after it decodes without coverage.
		Assert.Null(d.m_COV);
	}

	[Fact]
	public void ObjectClassesAreDescribedFromTheDictionary()
	{
		IDictionary<int, ObjClassDescriptor> classes = ObjClassDescriptor.getDictionary(TestDatabase.Create());

		// The test database describes two object classes, BOYLAT and LNDMRK.
		Assert.Equal(2, classes.Count);
		ObjClassDescriptor boylat = classes[TestDatabase.BOYLAT];
		Assert.Equal("BOYLAT", boylat.m_acro);
		Assert.Equal("Buoy, lateral", boylat.m_name);
		Assert.Equal(ObjectClassFlags.OF_POINT | ObjectClassFlags.OF_GEOOBJECT, boylat.m_flags);
		Assert.Equal(new[] { TestDatabase.COLOUR, TestDatabase.VALSOU }, boylat.m_aAttClasses);
		Assert.Equal(TestDatabase.COLOUR, boylat.m_descriptorAttClassCode);
		Assert.Equal(8, boylat.m_priority);
		Assert.Empty(classes[TestDatabase.LNDMRK].m_aAttClasses);
	}

	[Fact]
	public void AttributeClassesAreDescribedFromTheDictionary()
	{
		AttClassDescriptor[] atts = AttClassDescriptor.getDescriptors(TestDatabase.Create());

		// Named values make a table indexed by value, with empty names in the gaps, and the
		// range 1..table length.
		AttClassDescriptor colour = Array.Find(atts, a => a.m_code == TestDatabase.COLOUR);
		Assert.Equal("COLOUR", colour.m_acro);
		// The names for values 1 and 3 fill their slots, and the gaps hold empty strings, so the
		// table is four long and the range is 1 to 4.
		Assert.Equal(new[] { "", "white", "", "red" }, colour.m_valueNames);
		Assert.Equal(1, colour.m_minValue);
		Assert.Equal(4, colour.m_maxValue);

		// Without named values the dictionary's range and format stay; a name longer than the
		// first buffer is read whole.
		AttClassDescriptor valsou = Array.Find(atts, a => a.m_code == TestDatabase.VALSOU);
		Assert.Equal(TestDatabase.LongName, valsou.m_name);
		Assert.Equal(VarEnum.VT_R8, valsou.m_type);
		Assert.Empty(valsou.m_valueNames);
		Assert.Equal(-10, valsou.m_minValue);
		Assert.Equal(12000, valsou.m_maxValue);
		Assert.Equal("%.1f", valsou.m_format);
	}
}
